/*
 * Models a relationship that assigns a set of objects to one process, with an optional quantity
 * reference, and stores it in an IfcDatabase. Every instance registers itself in its database
 * through the public constructor, which is reached directly, through Spawn (fresh id, duplicate
 * guid rejected) or through the string parser. A stored instance can be written back as an IFC
 * entity line, copied into another database through an id map, or rebuilt when some of its
 * referenced ids are deprecated. It can also be compared or hashed, either by field values or
 * deeply through the database, including add-on objects listed under its own id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// The IfcRelAssignsToProcess is used to associate objects to a process, where there are specific process operational parameter concerns.
	/// </summary>
	public sealed class IfcRelAssignsToProcess : IfcRelAssigns
	{
		/// <summary>
		/// Reference to the process to which the assignment is made. Assigned object(s) is/are referenced through the objectified relationship IfcRelAssigns.
		/// </summary>
		public readonly Entry<IfcId> RelatingProcess;
		/// <summary>
		/// Allows the specification of the quantity in which the process is applied. The representation of the quantity depends on the type of assigned object.<hr><dl><dt>HISTORY</dt> <dd>New attribute at IFC4.</dd></dl>
		/// </summary>
		public readonly Entry<IfcId> QuantityInProcess;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToProcess; }



		/// <summary>
		/// Computes the content hash from every field except GlobalId and OwnerHistory, then chains
		/// to the private constructor, so the fields are assigned before the object registers
		/// itself.
		/// </summary>
		public IfcRelAssignsToProcess(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8))
		{
			// Runs after the chained constructor has set RelatingProcess and QuantityInProcess, so
			// the database receives a fully populated object.
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes the precomputed hash so it can be handed to the base constructor while the
		/// readonly fields are still assigned here.
		/// </summary>
		private IfcRelAssignsToProcess(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
		{
			RelatingProcess = relatingProcess_7;
			QuantityInProcess = quantityInProcess_8;
		}
		
		/// <summary>IfcRelAssignsToProcess constructor helper. Makes a unique identifier and assigns sequential values starting at 1.</summary>
		/// <exception cref="Exception">Guid already exist.</exception>
		public static IfcRelAssignsToProcess Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
		{
			// A guid that already maps to an id in this database aborts creation before any id is
			// allocated.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception($"{nameof(IfcRelAssignsToProcess)}.Spawn : database already contains guid {globalId_1.IfcGuid}");
			
			// The new id is one above the current maximum, for example 121 when the highest
			// existing id is 120.
			return new IfcRelAssignsToProcess(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8);
		}
		
		/// <summary>
		/// Field parts start at index 1, and the global id arrives separately as globalId_1.
		/// Missing trailing parts are read as "$". Each part that fails to parse sets success to
		/// false, logs a warning and falls back to a null entry. Relating process falls back to
		/// IfcId.Null, and related objects fall back to an empty collection marked as null.
		/// </summary>
		public static (bool success, IfcBase value) TryRelAssignsToProcessFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true; string part;
			part = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + part); relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			part = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<bool> relatedObjectsType_6)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from " + part); relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false); }
			// RelatingProcess is the only field read with the select parser, which receives the
			// database.
			part = data.Count > 6 ? data[6] : "$"; if (!ImportIO.TrySelectFromIfcString(part, database, out Entry<IfcId> relatingProcess_7)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from " + part); relatingProcess_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			part = data.Count > 7 ? data[7] : "$"; if (!ImportIO.TryFromIfcString(part, out Entry<IfcId> quantityInProcess_8)) { success = false; Messages.Handle(Messages.Type.Warning, $"{nameof(IfcRelAssignsToProcess)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + part); quantityInProcess_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			// The object is built and added to the database even when success is false, using
			// whatever fallbacks replaced the failed fields.
			return (success, new IfcRelAssignsToProcess(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProcess_7, quantityInProcess_8));
		}
		
		public override string ToString()
		{
			// Writes the fields in the same order the parser reads them. Name, Description and
			// RelatingProcess go through the select writer with the database, mirroring how
			// RelatingProcess is parsed.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOPROCESS(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatedObjects) + "," +
				ImportIO.ToIfcString(RelatedObjectsType) + "," +
				ImportIO.SelectToIfcString(RelatingProcess, Database) + "," +
				ImportIO.ToIfcString(QuantityInProcess) + ");";
		}


		/// <summary>
		/// Returns the stored value without checking whether the entry is marked as set.
		/// </summary>
		public override IfcId GetRelatingObjectId() { return RelatingProcess.Value; }
		
		/// <summary>
		/// Yields nothing unless the related set is present, and skips null ids inside it.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) yield return id; }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			// Appends the two process-specific references after the base references, but only when
			// each entry is set and its id is not null.
			if (RelatingProcess.Data == DataEntry.Value) { var id = RelatingProcess.Value; if (!id.IsNull) yield return RelatingProcess.Value; }
			if (QuantityInProcess.Data == DataEntry.Value) { var id = QuantityInProcess.Value; if (!id.IsNull) yield return QuantityInProcess.Value; }
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id reference, including this object's own id, is translated through map.
			// GlobalId and RelatedObjectsType are carried over unchanged, and the constructor
			// registers the copy in other.
			var idCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			var nameCopy = Name.IfcIdCopy(map);
			var descriptionCopy = Description.IfcIdCopy(map);
			var relatedObjectsCopy = RelatedObjects.IfcIdCopy(map);
			var relatingProcessCopy = RelatingProcess.IfcIdCopy(map);
			var quantityInProcessCopy = QuantityInProcess.IfcIdCopy(map);
			new IfcRelAssignsToProcess(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, RelatedObjectsType, relatingProcessCopy, quantityInProcessCopy);
		}
		
		/// <summary>
		/// Returns IfcId.Null when the relationship is removed, and null (the default) when nothing
		/// referenced is deprecated. Otherwise it returns the id of a rebuilt replacement.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool changed = false;
			// A related set that is unset, empty or made up only of deprecated ids leaves nothing
			// to assign, so the relationship is dropped.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			var relatedObjectsUpdate = RelatedObjects;
			// A partial overlap keeps only the surviving ids. For example, related {#5, #6} with
			// deprecations {#6} becomes {#5}.
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				relatedObjectsUpdate = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				changed = true;
			}
			
			// Without a usable relating process the relationship is dropped, even if the related
			// set was just filtered.
			if (RelatingProcess.Data != DataEntry.Value || RelatingProcess.Value.IsNull || deprecations.Contains(RelatingProcess.Value))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			
			var quantityInProcessUpdate = QuantityInProcess;
			// A deprecated quantity is cleared to a null entry rather than removing the whole
			// relationship.
			if (QuantityInProcess.Data == DataEntry.Value && deprecations.Contains(QuantityInProcess.Value))
			{
				changed = true;
				quantityInProcessUpdate = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			if (!changed) return default;
			// The old object is removed before its replacement is constructed, which reuses the
			// same GlobalId with a new id of the maximum plus one.
			Database.RemoveObject(IfcId);
			return new IfcRelAssignsToProcess(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjectsUpdate, RelatedObjectsType, RelatingProcess, quantityInProcessUpdate).IfcId;
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content comparison.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcRelAssignsToProcess other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);

		/// <summary>
		/// Compares the same fields the content hash covers, so objects equal here also hash alike.
		/// RelatedObjects goes through the set comparison helper, matching AddExpressSet in the
		/// hash.
		/// </summary>
		public override bool SameContent(IIfcBase item) => item is IfcRelAssignsToProcess other &&
			Name == other.Name &&
			Description == other.Description &&
			RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) &&
			RelatedObjectsType == other.RelatedObjectsType &&
			RelatingProcess == other.RelatingProcess &&
			QuantityInProcess == other.QuantityInProcess;
		
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingProcess_7, Entry<IfcId> quantityInProcess_8)
		{
#pragma warning disable CA1307 // Specify StringComparison for clarity
			// Fields are fed in a fixed order, with the related objects added through the set
			// routine.
			var crc = new Crc32(); crc.Add(name_3); crc.Add(description_4); crc.AddExpressSet(relatedObjects_5); crc.Add(relatedObjectsType_6); crc.Add(relatingProcess_7); crc.Add(quantityInProcess_8); return crc.Inverse;
#pragma warning restore CA1307 // Specify StringComparison for clarity
		}
		
		/// <summary>
		/// Always empty, so this relationship is never counted as an add-on of another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		/// <summary>
		/// Referenced entities are hashed through the database rather than by raw id, while
		/// RelatedObjectsType is hashed directly as a flag.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			crc.Add(RelatedObjectsType);
			crc.AddDeepHash(Database, RelatingProcess, addOns);
			crc.AddDeepHash(Database, QuantityInProcess, addOns);
			
			// For Addons, RelatedObjects is restricted to a single element.
			var addOnFilter = addOns?.TryGetValue(IfcId, out var addOnObjects) == true ? addOnObjects : null;
			// Add-on objects listed under this id are hashed as a set, with a null filter when
			// addOns is null or has no entry for this id.
			crc.Add(Database.DeepHashExpressSet(addOnFilter, addOns, true));
			
			return crc.Inverse;
		}
		
		/// <summary>
		/// Checks fields in the same order as DeepHash and returns false at the first mismatch. It
		/// ends by comparing both sides' add-on lists, each looked up under its own object's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcRelAssignsToProcess other) return false;
			
			// Compare Name
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			
			// Compare Description
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			
			// Compare RelatedObjects
			if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) return false;
			
			// Compare RelatedObjectsType
			if (RelatedObjectsType != other.RelatedObjectsType) return false;
			
			// Compare RelatingProcess
			if (!Database.DeepEquals(RelatingProcess, thisAddOns, other.Database, other.RelatingProcess, itemAddOns)) return false;
			
			// Compare QuantityInProcess
			if (!Database.DeepEquals(QuantityInProcess, thisAddOns, other.Database, other.QuantityInProcess, itemAddOns)) return false;
			
			// For Addons, RelatedObjects is restricted to a single element.
			var thisAddOnFilter = thisAddOns?.TryGetValue(IfcId, out var thisAddOnObjects) == true ? thisAddOnObjects : null;
			var otherAddOnFilter = itemAddOns?.TryGetValue(other.IfcId, out var otherAddOnObjects) == true ? otherAddOnObjects : null;
			return Database.DeepEqualsExpressSet(thisAddOnFilter, thisAddOns, other.Database, otherAddOnFilter, itemAddOns, true);
		}
	}
}
