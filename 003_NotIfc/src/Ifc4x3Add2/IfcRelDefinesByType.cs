/*
 * Models a relationship entity that links one type id to a set of object ids, each stored as an
 * Entry holding a data state and a value. Parsing, Spawn, copying and respawning all create
 * instances through the public constructor, which computes a content hash and then calls
 * AddToDatabase. The content hash, SameContent, DeepHash and DeepEquals all cover Name,
 * Description, the object set and the type, while SameData adds GlobalId and OwnerHistory.
 * Navigation and respawn treat the object set as the related side and the type as the relating
 * side.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	// populating/accessing members

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelDefinesByType;
		}
		/// <summary>
		/// Read by navigation and add-on code only when Data is DataEntry.Value and Value is not
		/// null; otherwise the entity reports no related objects.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedObjects;
		/// <summary>
		/// GetRelatingObjectId returns this Value without looking at Data; after a failed parse the
		/// value is IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId> RelatingType;
	}

	// instantiating

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		// Constructor
		public IfcRelDefinesByType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingType_6))
		{
			// The private constructor stores fields and hash without registering; registration
			// happens only here, once the entity is complete.
			AddToDatabase();
		}

		// Construction
		private IfcRelDefinesByType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatedObjects = relatedObjects_5;
			RelatingType = relatingType_6;
		}
		/// <summary>
		/// Fails with an exception when the GlobalId already maps to an id; otherwise the new
		/// entity gets MaxIfcId()+1, for example 8 when the maximum is 7.
		/// </summary>
		public static IfcRelDefinesByType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6)
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelDefinesByType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelDefinesByType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6);
		}
	}


	// parsing

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		/// <summary>
		/// Parses fields 1 to 5 of the split argument list, with field 0 skipped because the
		/// GlobalId is passed in already parsed. Each unparsable field is logged and replaced by a
		/// null entry and turns success to false, yet the entity is still constructed and
		/// registered, so the caller decides what a false result means.
		/// </summary>
		public static (bool success,IfcBase entity) TryRelDefinesByTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string dataStr;
			// Absent fields read as "$"; a two-item list leaves fields 2 to 5 at this default.
			dataStr = data.Count>1 ? data[1] : "$";

			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(dataStr, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>2 ? data[2] : "$";

			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(dataStr, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>3 ? data[3] : "$";

			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(dataStr, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			dataStr = data.Count>4 ? data[4] : "$";

			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5;
			if (!ImportIO.TryFromIfcString(dataStr, out relatedObjects_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+dataStr);
				// The set falls back to an empty collection instead of null.
				relatedObjects_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			Entry<IfcId> relatingType_6;
			dataStr = data.Count>5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataStr, out relatingType_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+dataStr);
				relatingType_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (success,new IfcRelDefinesByType(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingType_6));
		}
	}

	// exporting

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		public override string ToString()
		{
			// Writes the own id, "= IFCRELDEFINESBYTYPE(", the six attributes in parse order and
			// ");"; only Name and Description are written via SelectToIfcString with the database.
			return IfcId.ToIfcString()+"= IFCRELDEFINESBYTYPE("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+RelatedObjects.ToIfcString()+","+RelatingType.ToIfcString()+");";
		}
	}

	// navigation

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		public override IfcId GetRelatingObjectId()
		{
			return RelatingType.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Null ids inside the set are skipped, and an unset or null set yields nothing.
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
			{
				foreach(var id in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Order is base references, then non-null related object ids, then the type id when it
			// is set and not null.
			foreach(var id in base.ReferencedIfcIds())
				yield return id;
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
			{
				foreach(var id in RelatedObjects.Value.Where(id => !id.IsNull))
					yield return id;
			}
			if (RelatingType.Data == DataEntry.Value)
			{
				var id = RelatingType.Value;
				if (!id.IsNull) yield return RelatingType.Value;
			}
		}
	}

	// copying

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// The own id and every referenced id go through IfcIdCopy with map, GlobalId is kept
			// as is, and constructing the copy registers it in other.
			var cpy_IfcId = IfcId.IfcIdCopy(map);
			var cpy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var cpy_Name = Name.IfcIdCopy(map);
			var cpy_Description = Description.IfcIdCopy(map);
			var cpy_RelatedObjects = RelatedObjects.IfcIdCopy(map);
			var cpy_RelatingType = RelatingType.IfcIdCopy(map);
			new IfcRelDefinesByType(other, cpy_IfcId, GlobalId, cpy_OwnerHistory, cpy_Name, cpy_Description, cpy_RelatedObjects, cpy_RelatingType);
		}
		/// <summary>
		/// Removes deprecated ids from the relationship. IfcId.Null means the entity was removed
		/// with nothing left to relate, null means no id was deprecated and nothing changed, and
		/// any other id is that of a rebuilt entity. Example: objects {p,q} with q deprecated
		/// yields a new entity holding {p} with the same GlobalId, OwnerHistory, Name and
		/// Description.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool hasRespawn = false;
			// An unset, null or empty set, or a set made only of deprecated ids, leads to removal.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id=>deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> respawned_RelatedObjects = RelatedObjects;
			// Only a partial overlap produces a filtered copy; the current collection is left
			// unchanged.
			if (RelatedObjects.Value.Any(id=>deprecations.Contains(id)))
			{
				respawned_RelatedObjects = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
				hasRespawn = true;
			}

			// This check runs after filtering, so a missing or deprecated type still removes the
			// entity when some objects survived.
			if (RelatingType.Data != DataEntry.Value || RelatingType.Value.IsNull || deprecations.Contains(RelatingType.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var respawned_RelatingType = RelatingType;

			// No object was filtered out, so the entity is kept and the caller gets null.
			if (!hasRespawn)
			{
				return null;
			}
			// The old entity is removed before the new id is computed from MaxIfcId.
			Database.RemoveObject(IfcId);
			return new IfcRelDefinesByType(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, respawned_RelatedObjects, respawned_RelatingType).IfcId;
		}
	}

	// same data

	public sealed partial class IfcRelDefinesByType : IfcRelDefines
	{
		public override bool SameData(IIfcBase item)
		{
			// GlobalId and OwnerHistory are compared here, and the remaining fields are left to
			// SameContent.
			if (!(item is IfcRelDefinesByType typed)) return false;
			if (GlobalId != typed.GlobalId) return false;
			if (OwnerHistory != typed.OwnerHistory) return false;
			return SameContent(typed);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcRelDefinesByType typed)) return false;
			if (Name != typed.Name) return false;
			if (Description != typed.Description) return false;
			// Uses ContentEqualsExpressSet for the set instead of ==, matching AddExpressSet in
			// ComputeContentHash.
			if (!RelatedObjects.ContentEqualsExpressSet(typed.RelatedObjects)) return false;
			if (RelatingType != typed.RelatingType) return false;
			return true;
		}
		/// <summary>
		/// Covers the same four fields as SameContent, with the set added through AddExpressSet;
		/// identity fields are excluded.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingType_6)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedObjects_5);
			crc.Add(relatingType_6);
			return crc.Inverse;
		}
	}

	// deep comparison
	public partial class IfcRelDefinesByType : IfcRelDefines
	{
		/// <summary>
		/// Yields the non-null related object ids, the set that the deep hash and deep comparison
		/// skip when callAsAddOn is true.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
				return RelatedObjects.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Folds deep hashes of the content fields together with a hash of the add-on list for this
		/// id, which is treated as null when addOns is null or has no entry for it. The object set
		/// is skipped when callAsAddOn is true.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			if (!callAsAddOn)
				crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			crc.AddDeepHash(Database, RelatingType, addOns);
			var list = addOns != null && addOns.TryGetValue(IfcId, out var addOn_list) ? addOn_list : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash field by field, including the callAsAddOn rule, and returns false at
		/// the first mismatch; add-on lists are looked up by each side's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcRelDefinesByType typed)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, typed.Database, typed.RelatedObjects, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingType, thisAddOns, typed.Database, typed.RelatingType, itemAddOns)) return false;
			var list0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn_list0) ? addOn_list0 : null;
			var list1 = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var addOn_list1) ? addOn_list1 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, list0, thisAddOns, typed.Database, list1, itemAddOns, true)) return false;
			return true;
		}
	}
}
