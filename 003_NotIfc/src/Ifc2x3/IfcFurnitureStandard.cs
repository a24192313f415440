/*
 * Models a furniture-standard entity held in an IfcDatabase; it adds no fields to those it passes
 * to IfcControl. The public constructor hashes the content fields and then registers the entity.
 * Spawn picks a new id and rejects a GUID already in use. The import routine builds an entity from
 * positional string fields, and ToString writes it back in the same order. AddCopyTo rebuilds it
 * in another database with remapped ids. SameData and SameContent compare fields directly, while
 * DeepHash and DeepEquals follow references and add-ons through the databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcFurnitureStandard : IfcControl
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFurnitureStandard;
		}

		/// <summary>
		/// Hashes name, description and object type only, passes the hash down through the private
		/// constructor, and calls AddToDatabase after every base field is set. GlobalId and owner
		/// history never enter this hash, so two entities that differ only in those get the same
		/// hash.
		/// </summary>
		public IfcFurnitureStandard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
		{
			AddToDatabase();
			
		}

		private IfcFurnitureStandard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
		}

		/// <summary>
		/// The new id follows the current maximum: with MaxIfcId() at 41, the entity gets 42. A
		/// GUID that db already maps throws before any entity is built.
		/// </summary>
		public static IfcFurnitureStandard Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcFurnitureStandard.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFurnitureStandard(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
		}

		/// <summary>
		/// Reads positions 1 to 4 of data, and a missing position is read as "$". A list of three
		/// items therefore parses data[1] and data[2] and treats positions 3 and 4 as "$". A field
		/// that fails to parse is logged, marks the result as failed and becomes a null entry.
		/// Parsing then goes on, so each bad field gets its own message, and the entity is still
		/// built and added to the database.
		/// </summary>
		public static (bool, IfcBase) TryFurnitureStandardFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			var ifcString = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureStandard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureStandard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureStandard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFurnitureStandard " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var retVal = new IfcFurnitureStandard(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
			return (success, retVal);
		}
		
		/// <summary>
		/// Writes the fields in the order the import routine reads them. Name, Description and
		/// ObjectType go through SelectToIfcString with the database, while the GUID and owner
		/// history do not.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCFURNITURESTANDARD(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name, Database) + "," + 
				ImportIO.SelectToIfcString(Description, Database) + "," + 
				ImportIO.SelectToIfcString(ObjectType, Database) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps this entity's id and each id-valued entry through map, keeps GlobalId as it is, and
		/// builds the copy in other through the public constructor, which registers it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> copyName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> copyDescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> copyObjectType_5 = ObjectType.IfcIdCopy(map);
			new IfcFurnitureStandard(other, copyIfcId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5);
		}

		/// <summary>
		/// Adds the identity fields, GlobalId and owner history, to the content check.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureStandard;
			if ((other == null) || GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory)
				return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares exactly the three fields that ComputeContentHash covers.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureStandard;
			if ((other == null) || Name != other.Name || Description != other.Description || ObjectType != other.ObjectType)
				return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
		{
			var retVal = new Crc32();
			retVal.Add(name_3);
			retVal.Add(description_4);
			retVal.Add(objectType_5);
			return retVal.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what the three fields refer to, then the add-ons listed under this id. If addOns
		/// is null or has no entry for this id, DeepHashExpressSet gets a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var retVal = new Crc32();
			retVal.AddDeepHash(Database, Name, addOns);
			retVal.AddDeepHash(Database, Description, addOns);
			retVal.AddDeepHash(Database, ObjectType, addOns);
			var addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out var ns)) ? ns : (List<IfcId>)null;
			retVal.Add(Database.DeepHashExpressSet(addOnsToThis, addOns, true));
			return retVal.Inverse;
		}

		/// <summary>
		/// Compares the three fields deeply across both databases and returns false at the first
		/// mismatch. It then compares the add-on lists that each entity has under its own id in its
		/// own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other = item as IfcFurnitureStandard;
			if (other == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			var addOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ns)) ? ns : (List<IfcId>)null;
			var addOnsToOther = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oth)) ? oth : (List<IfcId>)null;
			return Database.DeepEqualsExpressSet(addOnsToThis, thisAddOns, other.Database, addOnsToOther, itemAddOns, true);
		}
	}
}
