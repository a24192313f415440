/*
 * Models a system entity, derived from IfcGroup, as a record held in an IfcDatabase. The public
 * constructor computes a CRC32 content hash over Name, Description and ObjectType and then
 * registers the new object in the database. Spawn, TrySystemFromIfcString and AddCopyTo each
 * create instances through that constructor: the first assigns a fresh id, the second builds one
 * from parsed text fields, and the third rebuilds one in another database with its ids remapped.
 * Comparison works in layers: SameData adds GlobalId and OwnerHistory to SameContent's field
 * checks, while DeepHash and DeepEquals resolve references through the database and fold in each
 * entity's add-on list. The two reverse-association properties scan the whole database for
 * relations that point back at this system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcSystem : IfcGroup
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSystem;
		}
		/// <summary>
		/// The hash covers only Name, Description and ObjectType, so GlobalId and OwnerHistory do
		/// not affect it. AddToDatabase runs after the protected constructor has finished, so every
		/// object built through this constructor is registered in the given database as a side
		/// effect.
		/// </summary>
		public IfcSystem(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
		{ AddToDatabase(); }
		/// <summary>
		/// Takes an already computed content hash and does not call AddToDatabase. Derived types
		/// can pass their own hash through it.
		/// </summary>
		protected IfcSystem(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{ }
		/// <summary>
		/// Throws if the GlobalId is already known to the database. Otherwise the next id is taken
		/// as one above the current maximum: if MaxIfcId returns 41, the new system gets id 42.
		/// </summary>
		public static IfcSystem Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
				{
					if (db.GetIfcIdForGuid(globalId_1).HasValue)
					{
						throw new Exception("IfcSystem.Spawn : database already contains guid " + globalId_1.IfcGuid);
					}
					return new IfcSystem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
				}
		/// <summary>
		/// Index 0 of data is not read, because the GlobalId arrives as its own argument. Any field
		/// past the end of the list is read as the text "$". When a field fails to parse, the
		/// method logs it at Info level, replaces it with a null entry and clears success. The
		/// entity is still constructed and registered, so callers must check the returned bool. For
		/// example, a list of three items makes ObjectType and Description fall back to "$".
		/// </summary>
		public static (bool, IfcBase) TrySystemFromIfcString(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			List<string> data)
				{
					var success = true;
					string tmp;
					
					tmp = data.Count > 1 ? data[1] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 2 ? data[2] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> name_3))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 3 ? data[3] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> description_4))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 4 ? data[4] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> objectType_5))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystem " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					return (success, new IfcSystem(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
				}
		/// <summary>
		/// Name, Description and ObjectType are written with SelectToIfcString against the owning
		/// database, while OwnerHistory uses plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return $"{IfcId.ToIfcString()}= IFCSYSTEM({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)});";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Every id reference, including this entity's own id, is translated through the map with
		/// IfcIdCopy. GlobalId is reused unchanged. The constructor registers the copy in the other
		/// database, which is why the new object is not stored here.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_id = IfcId.IfcIdCopy(map);
			var OwnerHistory_copy_id = OwnerHistory.IfcIdCopy(map);
			var Name_copy_id = Name.IfcIdCopy(map);
			var Description_copy_id = Description.IfcIdCopy(map);
			var ObjectType_copy_id = ObjectType.IfcIdCopy(map);
			new IfcSystem(
				other,
				copy_id,
				GlobalId,
				OwnerHistory_copy_id,
				Name_copy_id,
				Description_copy_id,
				ObjectType_copy_id);
		}
		/// <summary>
		/// Stricter than SameContent, because it also requires an equal GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcSystem casted))
			{
				return false;
			}
			if(GlobalId != casted.GlobalId){return false;}
			if(OwnerHistory != casted.OwnerHistory){return false;}
			return SameContent(casted);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcSystem casted))
			{
				return false;
			}
			// The is test accepts derived types. This class-id check rejects any of those that
			// report a different ClassId.
			if(IfcClassId.IfcSystem != casted.ClassId()){return false;}
			if(Name != casted.Name){return false;}
			if(Description != casted.Description){return false;}
			if(ObjectType != casted.ObjectType){return false;}
			return true;
		}
		/// <summary>
		/// Hashes exactly the fields that SameContent compares, so two systems that are equal under
		/// SameContent get the same content hash.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5)
				{
					var checksum = new Crc32();
					checksum.Add(name_3);
					checksum.Add(description_4);
					checksum.Add(objectType_5);
					return checksum.Inverse;
				}
				
		public override IEnumerable<IfcId> AddOnTo()
				{
					return Enumerable.Empty<IfcId>();
				}
		/// <summary>
		/// Referenced fields are hashed through the database rather than by raw id. The method then
		/// adds the hash of this entity's add-on set, which is null when the map is null or has no
		/// entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			var tmp_addOns = addOns != null && addOns.TryGetValue(IfcId, out var addOns_result) ? addOns_result : null;
			hash.Add(Database.DeepHashExpressSet(tmp_addOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Compares the three referenced fields across the two databases, then compares the add-on
		/// sets that each map holds for its own entity's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcSystem other))
			{
				return false;
			}
			if(IfcClassId.IfcSystem != other.ClassId()){return false;}
			if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
			{return false;}
			return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns_result) ? thisAddOns_result : null, thisAddOns, other.Database, itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn_result) ? otherAddOn_result : null, itemAddOns, true);
		}

		// Reverse associations. These will find all entities that reference this one
		public IEnumerable<IfcRelServicesBuildings> ServicesBuildings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (IfcRelServicesBuildings)x).Where(x => x.RelatingSystem.Data == DataEntry.Value && x.RelatingSystem.Value == IfcId);
		/// <summary>
		/// Matches relation entities whose RelatedElements list holds a value that contains this
		/// system's id.
		/// </summary>
		public IEnumerable<IfcRelReferencedInSpatialStructure> ServicesFacilities => Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));


	}
}
