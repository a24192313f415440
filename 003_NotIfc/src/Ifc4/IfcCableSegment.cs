/*
 * Models a cable segment entity in an IFC-style database, adding one enum attribute to the flow
 * segment base and supplying parsing, text output, copying, equality and hashing. The public
 * constructor computes a content hash over every attribute except GlobalId and OwnerHistory and
 * registers the object. The private constructor only builds it, which lets SpawnDeepCopyTo make
 * unregistered probe objects. TryCableSegmentFromIfcString reads attributes by position, and
 * ToString writes them back in the same order. SpawnDeepCopyTo uses the content hash to find
 * candidates in a target database and DeepEquals to confirm them, so it reuses an existing equal
 * entity before creating a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
using static NotIfc.ImportExtensions;
using NotIfc;

/// <summary>
/// A <i>cable segment</i> is a run of cable that occurs between end connections, <i>junctions</i>, end fittings , <i>transitions</i>
/// or <i>cable carrier fittings</i> , and it has some specific predefined function.
/// </summary>
namespace NotIfc.Ifc4
{
	public sealed class IfcCableSegment : IfcFlowSegment
	{
		/// <summary>
		/// Entry pairs a data state (DataEntry) with the value. This field takes part in ToString,
		/// both hashes, SameContent and DeepEquals, but not in ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcCableSegmentTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCableSegment;
		}

		/// <summary>
		/// Creates a new IfcCableSegment entity and adds it to the database.
		/// <br/>
		/// NOTE: This will not check if an entity with the same values already exists in the database.
		/// </summary>
		public IfcCableSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registration happens only here and not in the private constructor, so code that
			// calls the private constructor directly must call AddToDatabase itself.
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed content hash and does not register the object. SpawnDeepCopyTo
		/// calls it with a null database to build a lookup probe.
		/// </summary>
		private IfcCableSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcCableSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9)
		{
			// A guid may appear only once per database, so a duplicate throws instead of producing
			// a second entity with the same GlobalId.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcCableSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum; with a maximum of 120 the segment gets
			// 121. The public constructor then adds it to db.
			return new IfcCableSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Returns (true, IfcCableSegment(...)) if it successfully parsed the data, otherwise (false, IfcCableSegment(...))
		/// with the attributes that could not be parsed set to null.
		/// </summary>
		public static (bool, IfcBase) TryCableSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// One failed attribute sets this to false, but parsing goes on, so every bad attribute
			// gets its own warning and a usable object is still returned.
			var flag = true;
			string text;
			Entry<IfcId> ownerHistory_2;
			Entry<IfcId> name_3;
			Entry<IfcId> description_4;
			Entry<IfcId> objectType_5;
			Entry<IfcId> objectPlacement_6;
			Entry<IfcId> representation_7;
			Entry<IfcId> tag_8;
			Entry<IfcCableSegmentTypeEnum> predefinedType_9;
			// Index 0 is not read here because the global id arrives separately as globalId_1.
			// Missing trailing entries become "$", the STEP unset token; with five entries,
			// indices 5 to 8 all read as "$".
			text = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out ownerHistory_2))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				// A null entry replaces the unparsable value so that construction below can still
				// go ahead.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out name_3))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out description_4))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(text, out objectType_5))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(text, out objectPlacement_6))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(text, out representation_7))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(text, out tag_8))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(text, out predefinedType_9))
			{
				flag = false;
				Messages.Handle(Messages.Type.Warning, "IfcCableSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCableSegmentTypeEnum> from " + text);
				// The enum fallback pairs DataEntry.Null with the NULL member of the enum.
				predefinedType_9 = new Entry<IfcCableSegmentTypeEnum>(DataEntry.Null, IfcCableSegmentTypeEnum.NULL);
			}
			// The public constructor is used, so the object is added to the database even when
			// flag is false.
			return (flag, new IfcCableSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// The attribute order must match the indices read by TryCableSegmentFromIfcString.
			// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
			// database, and the other attributes through ToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCCABLESEGMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Creates a new IfcCableSegment entity with the same Id, GlobalId and attributes as this one, but with the
		/// given representation and object placement, and adds it to the database.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// A null id becomes an entry in the Null state rather than a Value entry. The
			// replacement keeps this IfcId and is registered by the public constructor.
			return new IfcCableSegment(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		/// <summary>
		/// PredefinedType is an enum and holds no entity ids, so the base list is complete.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this entity's own, is translated through map, while GlobalId and
			// PredefinedType are carried over unchanged. The public constructor registers the copy
			// in other.
			IfcId id_ = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcCableSegment(other, id_, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override void SpawnDeepCopyTo(
			Dictionary<IfcId,IfcId> map,
			Dictionary<IfcId,List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId,List<IfcId>> targetAddOns)
		{
			// map doubles as a visited set. An entity that is already mapped is skipped, so a
			// shared reference is copied or matched only once.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced entities are spawned first, depth first, so their target ids are
				// known before the content hash and the lookup use them.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already holds this GlobalId, a fresh guid is generated to keep
				// guids unique there.
				QGuid guid_1 = target.GetIfcIdForGuid(GlobalId) is {} ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// The probe has no database and a null id and is never registered. It only carries
				// the content hash for ExistingIfcId to look up.
				var similarItems = target.ExistingIfcId(
					new IfcCableSegment(null, IfcId.Null, guid_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
				if (similarItems != null)
				{
					// Ordering by id makes the choice deterministic: the lowest-numbered
					// deep-equal candidate wins.
					foreach (var id in similarItems.OrderBy(x => x.Id))
					{
						var candidate = (IfcCableSegment)target.GetObject(id);
						// Equal content hashes can collide, so each candidate is confirmed with a
						// full DeepEquals across the two databases, including add-ons.
						if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				// No match was found, so a new entity is created with the next free id. It is
				// built with the private constructor, which is why AddToDatabase is called
				// explicitly.
				var item =
					new IfcCableSegment(target, new IfcId(target.MaxIfcId() + 1), guid_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
				item.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can resolve this
				// entity through map.
				map.Add(this.IfcId, item.IfcId);
				// Add-ons listed for this id in thisAddOns are spawned after the entity itself and
				// hooked to the new item's id. Ids with no object in Database are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns!=null)
				{
					foreach (var add in addOns.Select(id => Database.GetObject(id)).Where(x=>x!=null))
					{
						add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// The body is empty, which matches AddOnTo returning no hooks for this entity.
		/// </summary>
		public override void SpawnAddOnTo(
			Dictionary<IfcId,IfcId> map,
			Dictionary<IfcId,List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId,List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}

		/// <summary>
		/// SameData adds GlobalId and OwnerHistory to the checks in SameContent. An object of any
		/// other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcCableSegment otheritem)
			{
				return (this.GlobalId == otheritem.GlobalId) && (this.OwnerHistory == otheritem.OwnerHistory) && this.SameContent(otheritem);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCableSegment otheritem)
			{
				// Entries are compared with ==, so references to different ids differ even if the
				// entities they point to hold equal data. DeepEquals compares by referenced
				// content instead.
				return (this.Name == otheritem.Name) && (this.Description == otheritem.Description) && (this.ObjectType == otheritem.ObjectType) && (this.ObjectPlacement == otheritem.ObjectPlacement) && (this.Representation == otheritem.Representation) && (this.Tag == otheritem.Tag) && (this.PredefinedType == otheritem.PredefinedType);
			}
			return false;
		}

		/// <summary>
		/// The hash covers the same attributes as SameContent, so equal content always gives an
		/// equal hash. GlobalId and OwnerHistory are left out, so copies with new guids can still
		/// match.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableSegmentTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			crc32.Add((byte)(predefinedType_9.Data));
			// The data state is always hashed, but the enum value only in the Value state, so two
			// null entries hash alike whatever value they store.
			if (predefinedType_9.Data==DataEntry.Value) crc32.Add((byte)(predefinedType_9.Value));
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Works like ComputeContentHash, except that referenced entities contribute the hash of
		/// their content in this database. The add-on set of this entity is mixed in at the end.
		/// </summary>
		public override uint DeepHash(
			Dictionary<IfcId,List<IfcId>> addOns,
			bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(this.Database, Name, addOns);
			hash.AddDeepHash(this.Database, Description, addOns);
			hash.AddDeepHash(this.Database, ObjectType, addOns);
			hash.AddDeepHash(this.Database, ObjectPlacement, addOns);
			hash.AddDeepHash(this.Database, Representation, addOns);
			hash.AddDeepHash(this.Database, Tag, addOns);
			hash.Add((byte)(PredefinedType.Data));
			if (PredefinedType.Data==DataEntry.Value) hash.Add((byte)(PredefinedType.Value));
			// A null dictionary, or one with no entry for this id, passes null as the add-on set.
			var securedAddOns = addOns is {} && addOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
			hash.Add(this.Database.DeepHashExpressSet(securedAddOns, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(
			Dictionary<IfcId,List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId,List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			// Attributes are checked in the same order as DeepHash, and the method returns false
			// at the first difference.
			if (item==null) return false;
			if (!(item is IfcCableSegment otherItem)) return false;
			if (!this.Database.DeepEquals(Name, thisAddOns, otherItem.Database, otherItem.Name, itemAddOns)) return false;
			if (!this.Database.DeepEquals(Description, thisAddOns, otherItem.Database, otherItem.Description, itemAddOns)) return false;
			if (!this.Database.DeepEquals(ObjectType, thisAddOns, otherItem.Database, otherItem.ObjectType, itemAddOns)) return false;
			if (!this.Database.DeepEquals(ObjectPlacement, thisAddOns, otherItem.Database, otherItem.ObjectPlacement, itemAddOns)) return false;
			if (!this.Database.DeepEquals(Representation, thisAddOns, otherItem.Database, otherItem.Representation, itemAddOns)) return false;
			if (!this.Database.DeepEquals(Tag, thisAddOns, otherItem.Database, otherItem.Tag, itemAddOns)) return false;
			if (PredefinedType!=otherItem.PredefinedType) return false;
			// Each side looks up its add-ons under its own id, and a missing dictionary or entry
			// gives null. The two add-on lists are compared last.
			var securedThisAddOns = thisAddOns is {} && thisAddOns.TryGetValue(this.IfcId, out var thisAddOns_) ? thisAddOns_ : null;
			var securedItemAddOns = itemAddOns is {} && itemAddOns.TryGetValue(otherItem.IfcId, out var itemAddOns_) ? itemAddOns_ : null;
			return this.Database.DeepEqualsExpressSet(securedThisAddOns, thisAddOns, otherItem.Database, securedItemAddOns, itemAddOns, true);
		}
	}
}
