/*
 * Represents a valve entity whose data is the inherited product fields plus a valve type enum,
 * tied to an IfcDatabase. Instances come from Spawn, from parsed text fields, from geometry
 * updates, or from copies into another database, and ToString writes them back as an IFCVALVE
 * line. A content hash over every field except GlobalId and OwnerHistory lets a target database
 * find candidate duplicates cheaply. DeepHash and DeepEquals then compare the referenced entities
 * and add-on sets themselves, so SpawnDeepCopyTo can reuse an equal valve instead of creating a
 * second one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
	public sealed class IfcValve : IfcFlowController
	{
		/// <summary>
		/// Readonly and part of the content hash, SameContent, DeepHash and DeepEquals, so changing
		/// it means building a new instance.
		/// </summary>
		public readonly Entry<IfcValveTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcValve;
		/// <summary>
		/// Computes the content hash from the given fields, then registers the new object through
		/// AddToDatabase, so every object built with this overload ends up in the database.
		/// </summary>
		public IfcValve(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcValveTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) => AddToDatabase();
		/// <summary>
		/// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo relies on
		/// this both for an unregistered lookup probe and for an item it registers itself.
		/// </summary>
		private IfcValve(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcValveTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) => PredefinedType = predefinedType_9;
		public static IfcValve Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcValveTypeEnum> predefinedType_9)
		{
			// A guid already present in the database is rejected with an exception rather than
			// replaced.
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcValve.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, e.g. a maximum of 41 gives 42; the
			// public constructor then adds the object.
			return new IfcValve(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads fields 1 to 8 of data as owner history through predefined type; the global id
		/// arrives separately, so data[0] is never read here.
		/// </summary>
		public static (bool, IfcBase) TryValveFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// A list shorter than the index is padded with the STEP unset marker "$", so a record
			// with 5 fields parses indices 5 to 8 from "$".
			var str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				// A parse failure is reported, clears success and substitutes a null entry, so
				// later fields are still parsed and every error is reported.
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcValveTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle (Messages.Type.Error, "IfcValve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcValveTypeEnum> from " + str);
				predefinedType_9 = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL);
			}
			// The valve is built and registered even when success is false; callers must check the
			// flag to know some fields were replaced.
			return (success, new IfcValve(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Name, Description, ObjectType and Tag go through SelectToIfcString with the database,
		/// while the other fields are written directly.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCVALVE("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		/// <summary>
		/// Returns a new valve with the same IfcId and GlobalId, and only placement and
		/// representation replaced; a null id gives a null entry instead of a value entry.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcValve(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		/// <summary>
		/// The enum refers to no entity, so the references are the inherited ones.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Remaps this valve and each referenced id through map, keeps GlobalId and PredefinedType,
		/// and registers the copy in other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcValve(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// map records source ids already copied, so a second call for the same valve does
			// nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are copied first, so their target ids exist before the
				// content hash and lookup are computed.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the guid already exists in the target, a fresh guid is used so the copy does
				// not clash.
				var globalId_1 = target.GetIfcIdForGuid (GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// The probe has no database and a null id, and the private constructor does not
				// register it; it only carries the hash and fields for ExistingIfcId.
				var existing = target.ExistingIfcId(new IfcValve(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order, so the lowest-id match wins and
					// the result is repeatable.
					foreach (var opt in existing.OrderBy(x => x.Id))
					{
						var item = (IfcValve)target.GetObject(opt);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							// Reuses the matching target valve; no new item is created and add-ons
							// are not copied again.
							map.Add(IfcId, opt);
							return;
						}
					}
				}
				var newItem = new IfcValve(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
				// This constructor does not register the object, hence the explicit AddToDatabase.
				newItem.AddToDatabase();
				// The mapping is recorded before add-ons are copied, so add-ons that refer back to
				// this valve can find its target id.
				map.Add(IfcId, newItem.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
				{
					// Each add-on of the source valve that resolves to an object is copied and
					// hooked onto the new target id.
					foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
				}
			}
		}
		/// <summary>
		/// Empty, matching AddOnTo, which lists no hosts for a valve.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the field comparisons made by SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) => item switch { IfcValve other when GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory => SameContent(other), _ => false };
		public override bool SameContent(IIfcBase item) => item switch { IfcValve other when Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType => true, _ => false };
		/// <summary>
		/// Hashes referenced ids as they stand, not the entities behind them, so this hash only
		/// narrows candidates in one database.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcValveTypeEnum> predefinedType_9)
		{
			var crc = new Crc32();
			crc.Add (name_3);
			crc.Add (description_4);
			crc.Add (objectType_5);
			crc.Add (objectPlacement_6);
			crc.Add (representation_7);
			crc.Add (tag_8);
			crc.Add ((byte)predefinedType_9.Data);
			// The enum value is hashed only when the entry holds a value, so null entries hash the
			// same whatever value they carry.
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Follows each reference into the database through AddDeepHash instead of hashing raw ids,
		/// so equal structures in different databases can hash alike. The add-on set is hashed
		/// last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add ((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			var addOnEntries = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
			crc.Add(Database.DeepHashExpressSet(addOnEntries, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the type, compares each referenced field deeply across the two databases,
		/// compares the enum directly, and then the add-on sets. It stops at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcValve other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// A missing add-on dictionary or a missing entry for this id gives null, which
			// DeepEqualsExpressSet receives as the add-on set.
			var thisAddOnEntries = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
			var otherAddOnEntries = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
			return Database.DeepEqualsExpressSet (thisAddOnEntries, thisAddOns, other.Database, otherAddOnEntries, itemAddOns, true);
		}
	}
}
