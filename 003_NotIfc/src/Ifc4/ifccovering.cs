/*
 * Holds a covering entity in an IFC database: the inherited root and product references plus a
 * predefined-type enum. It parses the entity from a split STEP record, writes it back as a STEP
 * line, and copies it into other databases. The public constructor computes a CRC32 content hash
 * and registers the object in its database. The private constructor skips registration, so it can
 * build lookup templates, and the deep copy registers explicitly instead. Three levels of
 * comparison are offered: same data, same content, and deep equality that follows referenced
 * entities and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcCovering : IfcBuildingElement
	{
		public readonly Entry<Ifc4.IfcCoveringTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcCovering; }

		/// <summary>
		/// Every object built through this constructor is added to the given database right away,
		/// so callers must not add it again.
		/// </summary>
		public IfcCovering(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcCoveringTypeEnum> predefinedType_9)
	   : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object; used for the unregistered lookup template and for deep
		/// copies, which call AddToDatabase themselves.
		/// </summary>
		private IfcCovering(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcCoveringTypeEnum> predefinedType_9, uint contentHash)
	   : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static Ifc4.IfcCovering Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcCoveringTypeEnum> predefinedType_9)
		{
			// A GUID may appear only once per database; otherwise the new id is one past the
			// current maximum, for example 41 becomes 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcCovering.Spawn : database already contains guid " + globalId_1.IfcGuid);
			else
                return new Ifc4.IfcCovering(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Element 0 of data is skipped because the GUID arrives already parsed; attributes are
		/// read from indices 1 to 8.
		/// </summary>
		public static (bool, IfcBase) TryCoveringFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// parse IfcRoot
			bool success = true;
			string s;
			// A missing trailing field reads as "$"; for example, with five elements, indices 5 to
			// 8 all parse from "$".
			s = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				// A parse failure is logged, clears success and substitutes a Null entry, so the
				// covering is still built and registered, and the caller learns of the failure
				// only from the returned flag.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// parse IfcCovering
			s = data.Count > 8 ? data[8] : "$";
			// The predefined type sits at index 8, after the seven references inherited from the
			// root and product levels.
			if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcCoveringTypeEnum> predefinedType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCoveringTypeEnum> from " + s);
				// The enum's NULL member fills the value of the Null entry, matching how Null
				// references use IfcId.Null.
				predefinedType_9 = new Entry<Ifc4.IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL);
			}

			// construct new Ifc4.IfcCovering
			return (success, new IfcCovering(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Field order must match the indices read by TryCoveringFromIfcString. Name,
			// Description, ObjectType and Tag are written with SelectToIfcString and the database;
			// the other references use plain ToIfcString.
			return this.IfcId.ToIfcString() + "= IFCCOVERING("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ ObjectType.SelectToIfcString(Database) + ","
				+ ObjectPlacement.ToIfcString() + ","
				+ Representation.ToIfcString() + ","
				+ Tag.SelectToIfcString(Database) + ","
				+ PredefinedType.ToIfcString() + ");";
		}

		public override Ifc4.IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Builds a new covering that keeps this id and every attribute except placement and
			// representation. A Null id yields an entry in the Null state, and any other id yields
			// a Value entry.
			return new Ifc4.IfcCovering(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The enum attribute holds no id, so the references are exactly those the base class
			// reports.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id is translated through map by IfcIdCopy, while GlobalId and PredefinedType
			// carry over unchanged.
			var new_ifcId = this.IfcId.IfcIdCopy(map);
			var new_ownerHistory = OwnerHistory.IfcIdCopy(map);
			var new_name = Name.IfcIdCopy(map);
			var new_description = Description.IfcIdCopy(map);
			var new_objectType = ObjectType.IfcIdCopy(map);
			var new_objectPlacement = ObjectPlacement.IfcIdCopy(map);
			var new_representation = Representation.IfcIdCopy(map);
			var new_tag = Tag.IfcIdCopy(map);
			// The public constructor registers the copy in other, so the local needs no further
			// handling.
			IfcCovering obj = new IfcCovering(other, new_ifcId, GlobalId, new_ownerHistory, new_name, new_description, new_objectType, new_objectPlacement, new_representation, new_tag, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already mapped means already copied, so shared or repeated references resolve to one
			// target object.
			if (map.ContainsKey(this.IfcId))
				return;
			// Referenced entities are spawned first, so the new_* entries hold target-database ids
			// before the hash and lookup use them.
			var new_ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The source GUID is kept unless the target already uses it, in which case the target
			// issues a fresh one.
			Obtevia.QGuid spawnedGuid = target.GetIfcIdForGuid(GlobalId).HasValue?target.SpawnGuid():GlobalId;
			uint contentHash = ComputeContentHash(new_name, new_description, new_objectType, new_objectPlacement, new_representation, new_tag, PredefinedType);
			// The template has no database and a Null id. It exists only so the target can find
			// candidates with the same content hash.
			IfcBase template = new Ifc4.IfcCovering(null, NotIfc.IfcId.Null, spawnedGuid, new_ownerHistory, new_name, new_description, new_objectType, new_objectPlacement, new_representation, new_tag, PredefinedType, contentHash);
			var existing = target.ExistingIfcId(template);
			if (existing != null)
			{
				// Candidates are checked in ascending id order, so the lowest-id deep-equal match
				// is reused and the result is deterministic.
				foreach (var item in existing.OrderBy(x => x.Id)) 
				{
					Ifc4.IfcCovering copy = (Ifc4.IfcCovering) target.GetObject(item);
					if (this.DeepEquals(thisAddOns, copy, targetAddOns, false))
					{
						map.Add(this.IfcId, item);
						return;
					}
				}
			}
			// A new covering is created only when no candidate matches; it gets the next free id
			// and is registered explicitly because the private constructor does not do so.
			Ifc4.IfcCovering newElement = new Ifc4.IfcCovering(target, new IfcId(target.MaxIfcId() + 1), spawnedGuid, new_ownerHistory, new_name, new_description, new_objectType, new_objectPlacement, new_representation, new_tag, PredefinedType, contentHash);
			newElement.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so add-ons that refer back to
			// this covering resolve to the new id.
			map.Add(this.IfcId, newElement.IfcId);
			if (thisAddOns.TryGetValue(this.IfcId, out var list))
			{
				if (list != null)
				{
					// Add-on ids are looked up in the source database, and ones that resolve to
					// null are skipped. Each remaining add-on is attached to the new element's id.
					foreach (var addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newElement.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Spawning a covering as an add-on of another element does nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			var e = item as Ifc4.IfcCovering;
			// SameData compares GlobalId and OwnerHistory on top of every field that SameContent
			// checks.
			return (e != null && this.GlobalId == e.GlobalId && this.OwnerHistory == e.OwnerHistory && this.SameContent(e));
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			var e = item as Ifc4.IfcCovering;
			// References are compared as entries, not as the entities they point to. Two coverings
			// naming distinct but identical entities differ here, yet can still be DeepEquals.
			return (e != null && this.Name == e.Name && this.Description == e.Description && this.ObjectType == e.ObjectType && this.ObjectPlacement == e.ObjectPlacement && this.Representation == e.Representation && this.Tag == e.Tag && this.PredefinedType == e.PredefinedType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out, so the hash covers the same fields as
		/// SameContent, and coverings differing only in those share a hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcCoveringTypeEnum> predefinedType_9)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			// The state byte is always hashed, but the value only when the state is Value, so
			// every Null entry hashes alike whatever value it stores.
			crc32.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_9.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// A covering is never an add-on of another entity.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc32 = new Obtevia.Crc32();
			// Each reference contributes the deep hash of the entity it points to, so equal
			// structures in different databases hash alike despite different ids.
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			// With no add-on dictionary or no entry for this id, a null list is passed on as the
			// add-on set.
			var list = addOns == null || !addOns.TryGetValue(this.IfcId, out var y) ? null : y;
			crc32.Add(Database.DeepHashExpressSet(list, addOns, true));
			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is Ifc4.IfcCovering cast))
				return false;
			// The checks run in the same order as the hash and stop at the first difference; each
			// reference is resolved in its own database.
			if (ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, cast.Database, cast.Name, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, cast.Database, cast.Description, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, this.ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, this.ObjectPlacement, thisAddOns, cast.Database, cast.ObjectPlacement, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, this.Representation, thisAddOns, cast.Database, cast.Representation, itemAddOns) == false)
				return false;
			if (ImportDeepComparison.DeepEquals(Database, this.Tag, thisAddOns, cast.Database, cast.Tag, itemAddOns) == false)
				return false;
			// The enum holds no reference, so it is compared directly.
			if (this.PredefinedType != cast.PredefinedType)
				return false;
			List<IfcId> x = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var x_) ? x_ : null;
			List<IfcId> y = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out var y_) ? y_ : null;
			// Add-on lists are compared as sets across the two databases, so their order does not
			// matter.
			if (Database.DeepEqualsExpressSet(x, thisAddOns, cast.Database, y, itemAddOns, true) == false)
				return false;
			return true;
		}

		public IEnumerable<IfcRelCoversSpaces> CoversSpaces
		{
			get
			{
				// Evaluated lazily; each enumeration scans every IfcRelCoversSpaces in the
				// database and keeps those whose set RelatedCoverings contains this id.
				return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => x.RelatedCoverings.Data == DataEntry.Value && x.RelatedCoverings.Value != null && x.RelatedCoverings.Value.Contains(this.IfcId));
			}
		}

		public IEnumerable<IfcRelCoversBldgElements> CoversElements
		{
			get
			{
				// Same scan over IfcRelCoversBldgElements; the cost grows with the number of such
				// relationships each time the result is enumerated.
				return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x).Where(x => x.RelatedCoverings.Data == DataEntry.Value && x.RelatedCoverings.Value != null && x.RelatedCoverings.Value.Contains(this.IfcId));
			}
		}

	}
}
