/*
 * Represents an IFC2x3 relationship that assigns a set of related objects to one process, with an
 * optional quantity reference, stored in an IfcDatabase. Records are created in three ways: Spawn
 * for a new record, the string importer, and AddCopyTo, which remaps ids into another database.
 * Each of these goes through the public constructor, which hashes the content and registers the
 * record. Serialization, reference listing and respawning after deprecations all read the same
 * Entry fields. Equality has three levels: SameData, SameContent, and a deep hash and deep
 * equality that follow references and add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	////////////////////////////////////////////////////////////////////////////////
	// http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifckernel/lexical/ifcrelassignstoprocess.htm
	public sealed class IfcRelAssignsToProcess : IfcRelAssigns
	{
		/// <summary>
		/// The process the related objects are assigned to. RespawnRelationship removes the whole
		/// record when this is unset, null or deprecated.
		/// </summary>
		public readonly Entry<IfcId> RelatingProcess;
		/// <summary>
		/// Optional quantity reference. Unlike the process, a deprecated value is cleared and the
		/// record is kept.
		/// </summary>
		public readonly Entry<IfcId> QuantityInProcess;
		public override IfcClassId ClassId() => IfcClassId.IfcRelAssignsToProcess;

		/// <summary>
		/// Computes the content hash from every attribute except the guid and owner history, passes
		/// it through the private constructor, then registers the instance. Every record built
		/// here, whether by Spawn, import, copy or respawn, ends up in the given database.
		/// </summary>
		public IfcRelAssignsToProcess(
			IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
			Entry<IfcObjectTypeEnum> relatedObjectsType_6,
			Entry<IfcId> relatingProcess_7,
			Entry<IfcId> quantityInProcess_8) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8,
				ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8))
		{
			// Runs after both fields are assigned, so the record is fully initialised when it is
			// registered.
			AddToDatabase();
		}

		/// <summary>
		/// Receives the hash already computed in the chained call, because the base constructor
		/// needs it.
		/// </summary>
		private IfcRelAssignsToProcess(
			IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
			Entry<IfcObjectTypeEnum> relatedObjectsType_6,
			Entry<IfcId> relatingProcess_7,
			Entry<IfcId> quantityInProcess_8,
			uint contentHash) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
		{
			RelatingProcess = relatingProcess_7;
			QuantityInProcess = quantityInProcess_8;
		}

		/// <summary>
		/// Creates a new record under the next free id: if the current maximum is 120, the new id
		/// is 121.
		/// </summary>
		public static IfcRelAssignsToProcess Spawn(
			IfcDatabase db,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
			Entry<IfcObjectTypeEnum> relatedObjectsType_6,
			Entry<IfcId> relatingProcess_7,
			Entry<IfcId> quantityInProcess_8)
		{
			// A guid that is already present causes an exception rather than a merge.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcRelAssignsToProcess.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			var id = new IfcId(db.MaxIfcId() + 1);
			return new IfcRelAssignsToProcess(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8);
		}

		/// <summary>
		/// Parses positional attribute strings. Index 0 is not read here because the guid arrives
		/// already parsed. A failed attribute logs an error, clears the success flag and falls back
		/// to a null entry, so the record is still built and registered and the caller gets the
		/// flag with it.
		/// </summary>
		public static (bool, IfcBase) TryRelAssignsToProcessFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool ret = true;
			string str;
			Entry<IfcId> ownerHistory_2, name_3, description_4, relatingProcess_7, quantityInProcess_8;
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
			Entry<IfcObjectTypeEnum> relatedObjectsType_6;

			// ownerHistory_2
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// name_3
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// description_4
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// relatedObjects_5
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out relatedObjects_5))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
				// On failure this falls back to the shared empty id collection rather than null.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// relatedObjectsType_6
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out relatedObjectsType_6))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from {str}");
				relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
			}

			// relatingProcess_7
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out relatingProcess_7))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				relatingProcess_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// quantityInProcess_8
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out quantityInProcess_8))
			{
				ret = false;
				Obtevia.Messages.Handle(Messages.Type.Error, $"IfcRelAssignsToProcess {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
				quantityInProcess_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// The record is constructed, and so registered, even when ret is false.
			return (ret,
				new IfcRelAssignsToProcess(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8));
		}

		public override string ToString()
		{
			// Writes attributes in the same positional order the importer reads them. Name and
			// Description go through SelectToIfcString with the database; the other fields use
			// ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOPROCESS("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.ToIfcString(RelatedObjects) + ","
				+ ImportIO.ToIfcString(RelatedObjectsType) + ","
				+ ImportIO.ToIfcString(RelatingProcess) + ","
				+ ImportIO.ToIfcString(QuantityInProcess) + ");";
		}

		/// <summary>
		/// Returns RelatingProcess.Value without checking whether the entry holds a value.
		/// </summary>
		public override IfcId GetRelatingObjectId() => RelatingProcess.Value;

		/// <summary>
		/// Yields ids only when the collection holds a non-null value, skipping null ids. Otherwise
		/// the sequence is empty.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
			{
				foreach (var item in RelatedObjects.Value.Where(id => !id.IsNull))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Yields the base class references first, then the process and the quantity, each only
		/// when it is set and not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (RelatingProcess.Data == DataEntry.Value)
			{
				var id = RelatingProcess.Value;
				if (!id.IsNull)
				{
					yield return RelatingProcess.Value;
				}
			}
			if (QuantityInProcess.Data == DataEntry.Value)
			{
				var id = QuantityInProcess.Value;
				if (!id.IsNull)
				{
					yield return QuantityInProcess.Value;
				}
			}
		}

		/// <summary>
		/// Translates every id-bearing attribute through map. The guid and RelatedObjectsType are
		/// carried over unchanged. The constructor registers the copy in other, so the new instance
		/// needs no variable.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var mIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var mOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var mName = Name.IfcIdCopy(map);
			var mDescription = Description.IfcIdCopy(map);
			var mRelatedObjects = RelatedObjects.IfcIdCopy(map);
			var mRelatingProcess = RelatingProcess.IfcIdCopy(map);
			var mQuantityInProcess = QuantityInProcess.IfcIdCopy(map);
			new IfcRelAssignsToProcess(other, mIfcId, GlobalId, mOwnerHistory, mName, mDescription, mRelatedObjects, RelatedObjectsType, mRelatingProcess, mQuantityInProcess);
		}

		/// <summary>
		/// Returns IfcId.Null when the record was removed, null when nothing changed, or the id of
		/// a replacement record. Example: with related {5,6,7} and deprecations {6}, a replacement
		/// holds {5,7}; with deprecations {5,6,7}, the record is removed.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var changed = false;
			// The record is removed when no related objects would survive: the collection is
			// unset, null, empty, or fully deprecated.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || 
				RelatedObjects.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var relatedObjects = RelatedObjects;
			// Filters the related objects only when at least one is deprecated, so an untouched
			// set keeps its original entry.
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
					new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				changed = true;
			}

			// The process is mandatory, so a missing or deprecated process removes the record
			// instead of clearing it.
			if (RelatingProcess.Data != DataEntry.Value || RelatingProcess.Value.IsNull || deprecations.Contains(RelatingProcess.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var quantityInProcess = QuantityInProcess;
			// The quantity is optional, so a deprecated one is replaced by an unset entry and the
			// record is kept.
			if (QuantityInProcess.Data == DataEntry.Value && deprecations.Contains(QuantityInProcess.Value))
			{
				changed = true;
				quantityInProcess = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// When nothing changed, the existing record stays in place untouched.
			if (!changed)
			{
				return null;
			}

			// Removes the old record, then builds a replacement with the same guid and a new id
			// one above the current maximum. The constructor registers the replacement.
			Database.RemoveObject(IfcId);
			return new IfcRelAssignsToProcess(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatedObjectsType,
				RelatingProcess, quantityInProcess).IfcId;
		}

		/// <summary>
		/// Adds the guid and owner history to the SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcRelAssignsToProcess other
				&& GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				&& SameContent(other);
		}

		/// <summary>
		/// Compares RelatedObjects with ContentEqualsExpressSet and every other field with ==. The
		/// guid and owner history are excluded here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcRelAssignsToProcess other
				&& Name == other.Name
				&& Description == other.Description
				&& RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects)
				&& RelatedObjectsType == other.RelatedObjectsType
				&& RelatingProcess == other.RelatingProcess
				&& QuantityInProcess == other.QuantityInProcess;
		}

		/// <summary>
		/// Covers the same attributes as SameContent. The enum adds its data-state byte, and its
		/// value byte only when set, so an unset entry and each value hash differently. The result
		/// is read from hash.Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportExtensions.AddExpressSet(hash, relatedObjects_5);
			hash.Add((byte)relatedObjectsType_6.Data);
			if (relatedObjectsType_6.Data == DataEntry.Value)
			{
				hash.Add((byte)relatedObjectsType_6.Value);
			}
			ImportIO.Add(hash, relatingProcess_7);
			ImportIO.Add(hash, quantityInProcess_8);
			return hash.Inverse;
		}

		/// <summary>
		/// This relationship contributes no add-on links.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows the same field order as the content hash, but each reference is hashed through
		/// the database and addOns rather than as a raw id. When addOns has a list for this
		/// record's id, that list is hashed as a set and added last; otherwise null is passed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedObjects, addOns);
			hash.Add((byte)RelatedObjectsType.Data);
			if (RelatedObjectsType.Data == DataEntry.Value)
			{
				hash.Add((byte)RelatedObjectsType.Value);
			}
			ImportDeepComparison.AddDeepHash(hash, Database, RelatingProcess, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, QuantityInProcess, addOns);
			List<IfcId> addOnHash = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var hashes))
			{
				addOnHash = hashes;
			}
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnHash, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Checks fields in the same order as DeepHash and returns false at the first difference.
		/// RelatedObjectsType is compared directly because it holds no reference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			var other = item as IfcRelAssignsToProcess;
			if (other == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns))
			{
				return false;
			}
			if (RelatedObjectsType != other.RelatedObjectsType)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RelatingProcess, thisAddOns, other.Database, other.RelatingProcess, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, QuantityInProcess, thisAddOns, other.Database, other.QuantityInProcess, itemAddOns))
			{
				return false;
			}
			List<IfcId> thisAddOnHash = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var hashes))
			{
				thisAddOnHash = hashes;
			}
			List<IfcId> itemAddOnHash = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemHashes))
			{
				itemAddOnHash = itemHashes;
			}
			// Compares the add-on lists, each looked up by its own record's id in its own
			// dictionary. A missing list or dictionary is passed as null.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnHash, thisAddOns, other.Database, itemAddOnHash, itemAddOns, true);
		}
	}
}
