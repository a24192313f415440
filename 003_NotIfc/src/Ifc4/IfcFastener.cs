/*
 * Represents a fastener entity in an IFC database and carries it through parsing, creation,
 * copying, comparison and STEP output. A content hash is built from every attribute except
 * GlobalId and OwnerHistory and handed to the base class. The public constructor registers the new
 * object with AddToDatabase, while the private one leaves it unregistered. SpawnDeepCopyTo uses
 * the private constructor to build an unregistered probe for duplicate lookup in a target
 * database, and registers a real copy itself only when no deep-equal match exists. Hashing and
 * equality exist in shallow (id-based) and deep (structure-following) forms, each with add-ons.
 */
using System.Collections.Generic;
using System.Linq;
using QMessages = Obtevia.Messages;

namespace NotIfc.Ifc4 {
	public sealed class IfcFastener : IfcElementComponent {

		/// <summary>
		/// Ninth STEP attribute, held here rather than in the base. It takes part in the content
		/// hash, SameContent, DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcFastenerTypeEnum> PredefinedType; // : IfcFastenerTypeEnum;

		public override IfcClassId ClassId() => IfcClassId.IfcFastener;

		/// <summary>
		/// Computes the content hash first, then chains to the private constructor so
		/// PredefinedType is already set when AddToDatabase runs.
		/// </summary>
		public IfcFastener(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFastenerTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. This lets SpawnDeepCopyTo
		/// build a lookup probe with a null database and reuse one hash for the probe and the real
		/// copy.
		/// </summary>
		IfcFastener(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFastenerTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Rejects a guid the database already knows. The new id is MaxIfcId() + 1, so if the
		/// highest id is 41, the fastener gets 42.
		/// </summary>
		public static IfcFastener Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFastenerTypeEnum> predefinedType_9) {
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFastener(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read, because the guid arrives already as globalId_1. Indexes 1
		/// to 8 map to attributes 2 to 9. With only 5 items, indexes 5 to 8 are read as "$".
		/// </summary>
		public static (bool, IfcBase) TryFastenerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			// Any parse failure sets ok to false, logs an error and substitutes a Null entry, so
			// an object is built in every case.
			bool ok = true;

			string s0 = 1 < data.Count ? data[1] : "$";
			if (!s0.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s0}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s1 = 2 < data.Count ? data[2] : "$";
			if (!s1.TryFromIfcString(out Entry<IfcId> name_3)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s1}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s2 = 3 < data.Count ? data[3] : "$";
			if (!s2.TryFromIfcString(out Entry<IfcId> description_4)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s2}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s3 = 4 < data.Count ? data[4] : "$";
			if (!s3.TryFromIfcString(out Entry<IfcId> objectType_5)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s3}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s4 = 5 < data.Count ? data[5] : "$";
			if (!s4.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s4}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s5 = 6 < data.Count ? data[6] : "$";
			if (!s5.TryFromIfcString(out Entry<IfcId> representation_7)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s5}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s6 = 7 < data.Count ? data[7] : "$";
			if (!s6.TryFromIfcString(out Entry<IfcId> tag_8)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s6}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string s7 = 8 < data.Count ? data[8] : "$";
			if (!s7.TryFromIfcString(out Entry<IfcFastenerTypeEnum> predefinedType_9)) {
				ok = false;
				QMessages.Handle(QMessages.Type.Error, $"{nameof(IfcFastener)} {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcFastenerTypeEnum> from {s7}");
				// The enum fallback uses IfcFastenerTypeEnum.NULL instead of IfcId.Null.
				predefinedType_9 = new Entry<IfcFastenerTypeEnum>(DataEntry.Null, IfcFastenerTypeEnum.NULL);
			}

			// Uses the public constructor, so the fastener is added to the database even when ok
			// is false. Callers must check the flag.
			return (ok, new IfcFastener(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Attribute order matches the parse indexes. Name, Description, ObjectType and Tag are
		/// written through SelectToIfcString with the database, the other attributes directly.
		/// </summary>
		public sealed override string ToString() => $"{IfcId.ToIfcString()}= IFCFASTENER({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";

		/// <summary>
		/// A null id yields an entry marked Null rather than Value, so ToString writes "$" for that
		/// attribute. The constructor stores the new instance in place of this one, under the same id.
		/// </summary>
		public sealed override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) =>
			new IfcFastener(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);

		/// <summary>
		/// PredefinedType is an enum, not a reference, so only the base references are reported.
		/// </summary>
		public sealed override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Remaps this id and every reference through map with IfcIdCopy. GlobalId and
		/// PredefinedType pass through unchanged, and the public constructor recomputes the hash
		/// and registers in other.
		/// </summary>
		public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> owner = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation = Representation.IfcIdCopy(map);
			Entry<IfcId> tag = Tag.IfcIdCopy(map);
			new IfcFastener(other, id, GlobalId, owner, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
		}

		/// <summary>
		/// The map doubles as a visited set, so a fastener already copied is skipped. Referenced
		/// entities are spawned into the target first so their target ids are known.
		/// </summary>
		public sealed override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(IfcId)) {
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already holds this GlobalId, a fresh guid from SpawnGuid is used
				// so the target never gets a duplicate.
				Obtevia.QGuid guid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				uint hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

				// The probe has a null database and a Null id and is never registered; it only
				// asks the target for candidates with matching content.
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcFastener(null, NotIfc.IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
				if (existing != null)
					foreach (NotIfc.IfcId id in existing.OrderBy((IfcId x) => x.Id)) {
						IfcFastener item = (IfcFastener)target.GetObject(id);
						if (DeepEquals(thisAddOns, item, targetAddOns, false)) {
							map.Add(IfcId, id);
							return;
						}
					}

				// The private constructor does not register, so AddToDatabase is called
				// explicitly. The id follows the MaxIfcId() + 1 rule used by Spawn.
				IfcFastener spawn = new IfcFastener(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
				spawn.AddToDatabase();

				// The mapping is recorded before add-ons are spawned, and each add-on receives
				// spawn.IfcId as its hook.
				map.Add(IfcId, spawn.IfcId);

				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null) {
					// Add-on ids that no longer resolve to an object are skipped.
					foreach (IfcBase item in addOns.Select((id) => Database.GetObject(id)).Where((x) => x != null))
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
				}
			}
		}

		/// <summary>
		/// Does nothing when reached as an add-on. This fits AddOnTo returning an empty set.
		/// </summary>
		public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {

		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory on top of SameContent. Both checks compare stored
		/// entries, so references are matched by id, not by following them.
		/// </summary>
		public sealed override bool SameData(IIfcBase item) {
			if (item is IfcFastener other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
				return SameContent(other);
			return false;
		}

		public sealed override bool SameContent(IIfcBase item) {
			if (item is IfcFastener other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag)
				return PredefinedType == other.PredefinedType;
			return false;
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so fasteners that differ only there share a hash,
		/// matching SameContent.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFastenerTypeEnum> predefinedType_9) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
				// The Data tag byte is always added and the value byte only when Data is Value, so
				// a Null entry hashes the same whatever its Value holds.
				hash.Add((byte)predefinedType_9.Data);
				if (predefinedType_9.Data == DataEntry.Value)
					hash.Add((byte)predefinedType_9.Value);
			return hash.Inverse;
		}

		/// <summary>
		/// A fastener is never attached to a host as an add-on.
		/// </summary>
		public sealed override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

		/// <summary>
		/// Each reference is hashed by following it into Database, not by its id. Equal structures
		/// stored under different ids in different databases can therefore hash alike.
		/// </summary>
		public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
				hash.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value)
					hash.Add((byte)PredefinedType.Value);
			// If there is no add-on map or no entry for this id, null is passed to
			// DeepHashExpressSet for the add-on set.
			List<IfcId> exists = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			hash.Add(Database.DeepHashExpressSet(exists, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Follows the same attribute order as DeepHash and returns at the first difference. Each
		/// side resolves its references in its own database.
		/// </summary>
		public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcFastener other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// Add-on lists are looked up under each object's own id and compared as sets, with
			// null standing for no entry.
			List<IfcId> aaddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> alist) ? alist : null;
			List<IfcId> baddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> blist) ? blist : null;
			return Database.DeepEqualsExpressSet(aaddOns, thisAddOns, other.Database, baddOns, itemAddOns, true);
		}
	}
}
