/*
 * Holds one classification association in an in-memory model database: a set of related object ids
 * and one relating classification id, plus the name, description and owner fields kept by the base
 * class. Objects come from Spawn (fresh id, guid checked), from the import parser working on split
 * attribute strings, from AddCopyTo into another database, or from RespawnRelationship, which
 * replaces the record after deprecated ids are pruned. The public constructor computes a CRC
 * content hash and calls AddToDatabase. Equality has three levels: SameData, SameContent, and the
 * DeepHash/DeepEquals pair that follows references and add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelAssociatesClassification : IfcRelAssociates, IRelAssociatesClassification
	{
		/// <summary>
		/// An Entry keeps an unset or null attribute apart from a real value; only the
		/// DataEntry.Value state carries a usable id.
		/// </summary>
		public readonly Entry<IfcId> RelatingClassification;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelAssociatesClassification;
		}
		/// <summary>
		/// Resolves the id through the owning database and returns null when the entry is not a
		/// value or when the object found does not implement IClassificationSelect.
		/// </summary>
		public IClassificationSelect GetRelatingClassification
		{
			get { return RelatingClassification.Data == DataEntry.Value ? Database.GetObject(RelatingClassification.Value) as IClassificationSelect : null; }
		}
		/// <summary>
		/// The content hash covers name, description, related objects and relating classification,
		/// not global id or owner history; AddToDatabase runs only after the private constructor
		/// has set every field.
		/// </summary>
		public IfcRelAssociatesClassification(IfcDatabase database, IfcId id,
			QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> relatingClassification_6
			)
			: this(database, id,
			globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,relatingClassification_6
			, ComputeContentHash(
			name_3,description_4,relatedObjects_5,relatingClassification_6)) { AddToDatabase(); }
		/// <summary>
		/// Takes the hash as a parameter so it can be computed before the base constructor runs;
		/// RelatingClassification is set afterwards.
		/// </summary>
		private IfcRelAssociatesClassification(IfcDatabase database, IfcId id, 
			QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> relatingClassification_6
			,uint contentHash)
			: base(database, id, 
			globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,contentHash)
		{
			RelatingClassification = relatingClassification_6;
		}
		public static IfcRelAssociatesClassification Spawn(IfcDatabase db
			,QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> relatingClassification_6
			)
		{
			// A duplicate global id throws; otherwise the new record takes the current maximum id
			// plus one, so a maximum of 41 gives 42.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new System.Exception("IfcRelAssociatesClassification.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcRelAssociatesClassification(db , new IfcId(db.MaxIfcId() + 1), globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,relatingClassification_6
			);
		}
		/// <summary>
		/// Index 0 of data is the global id, already parsed into globalId_1, and missing trailing
		/// positions are read as "$". An unparseable attribute is logged, replaced by a null entry
		/// and sets the first tuple element to false, but an object is still built and returned.
		/// </summary>
		public static (bool, IfcBase) TryRelAssociatesClassificationFromIfcString(IfcDatabase database, IfcId id
, QGuid globalId_1
,List<string> data
			)
		{
			string s; bool good = true;
s = 1 < data.Count ? data[1] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute1)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 2 < data.Count ? data[2] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute2)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 3 < data.Count ? data[3] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute3)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 4 < data.Count ? data[4] : "$";
// The fallback is a null entry with an empty collection, not a null collection.
if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> attribute4)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); attribute4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
s = 5 < data.Count ? data[5] : "$";
if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> attribute5)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); attribute5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			return (good, new IfcRelAssociatesClassification(database, id,
			globalId_1
,attribute1
,attribute2
,attribute3
,attribute4
,attribute5
			));
		}
		public override string ToString()
		{
			// Attributes are written in the order the parser reads them, after the record's own
			// id.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESCLASSIFICATION("
			+ string.Join(",",
			global::ImportIO.ToIfcString(GlobalId)
,ImportIO.ToIfcString(OwnerHistory)
,ImportIO.SelectToIfcString(Name,Database)
,ImportIO.SelectToIfcString(Description,Database)
,ImportIO.SelectToIfcString(RelatedObjects,Database)
,ImportIO.SelectToIfcString(RelatingClassification,Database)
			)
			+ ");";
		}
		/// <summary>
		/// Returns RelatingClassification.Value without looking at its Data state.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingClassification.Value;
		}
		/// <summary>
		/// Yields lazily and skips null ids; a non-value entry or a null collection gives an empty
		/// sequence.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
{
	foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull )) { yield return id; }
}
		}
		/// <summary>
		/// Adds the relating classification to the base class references, but only when it is a
		/// non-null value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
			{
				yield return id;
			}
IfcId value;
if (RelatingClassification.Data == DataEntry.Value){
value = RelatingClassification.Value;
if (!value.IsNull) {yield return RelatingClassification.Value;}
}
		}
		/// <summary>
		/// Every id is remapped through map, while GlobalId is reused as it is; nothing is
		/// returned, and the new object's constructor calls AddToDatabase on other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> attribute1 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> attribute2 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> attribute3 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<ReadOnlyCollection<IfcId>> attribute4 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
			Entry<IfcId> attribute5 = ImportExtensions.IfcIdCopy(RelatingClassification, map);
			IfcRelAssociatesClassification test = new IfcRelAssociatesClassification(other, id,
			GlobalId,attribute1,attribute2,attribute3,attribute4,attribute5
			);
		}
		/// <summary>
		/// Returns IfcId.Null when the record is removed with no replacement, null when nothing
		/// changed, or the id of the replacement. Example: related {5,6,7} with deprecations {6}
		/// becomes {5,7}, the old record is removed and a new one with the same GlobalId is created
		/// at maximum id plus one.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
bool changes = false;
// The record is dropped when no related object would survive, which includes the case where every
// related id is deprecated.
if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
{
Database.RemoveObject(IfcId);
return NotIfc.IfcId.Null;
}
Entry<ReadOnlyCollection<IfcId>> m_74 = RelatedObjects;
if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
{
m_74 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
changes = true;
}
// The relating classification is mandatory: if it is unset, null or deprecated, the record is
// removed with no replacement.
if (RelatingClassification.Data != DataEntry.Value || RelatingClassification.Value.IsNull || deprecations.Contains(RelatingClassification.Value))
{
Database.RemoveObject(IfcId);
return NotIfc.IfcId.Null;
}
			if(!changes) { return null; }
			// The old record is removed before the replacement is built, so the two never sit in
			// the database together with the same GlobalId.
			Database.RemoveObject(IfcId);
			IfcRelAssociatesClassification inward = new IfcRelAssociatesClassification(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId
		,OwnerHistory,Name,Description,m_74,RelatingClassification
			);
			return inward.IfcId;
		}
		/// <summary>
		/// Compares the identity fields (global id and owner history) first, then everything
		/// SameContent compares.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcRelAssociatesClassification other)
			{
				if (GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				) { return SameContent(other); }
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcRelAssociatesClassification other)
			{
				// Related objects go through the EXPRESS set comparison rather than entry
				// equality.
				if (Name == other.Name
				&& Description == other.Description
				&& RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects)
				&& RelatingClassification == other.RelatingClassification
				) { return true; }
			}
			return false;
		}
		/// <summary>
		/// Hashes the same fields that SameContent compares, with related objects added through the
		/// set routine; the two must change together.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcId> relatingClassification_6)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportExtensions.AddExpressSet(crc, relatedObjects_5);
			ImportIO.Add(crc, relatingClassification_6);
			return crc.Inverse;
		}
		/// <summary>
		/// Lists the related objects, skipping null ids, and returns an empty sequence when no
		/// collection is held.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
{
	return RelatedObjects.Value.Where(id => !id.IsNull);
}
return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Related objects are left out when callAsAddOn is true. The add-on list stored under this
		/// record's id, if present, is hashed last as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
if (!callAsAddOn){ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);}
			crc.AddDeepHash(Database, RelatingClassification, addOns);
			List<IfcId> ifcIdsThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ifcIdsThisOut) ? ifcIdsThisOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdsThis, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Follows DeepHash field by field across two databases that may differ, and returns false
		/// at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcRelAssociatesClassification i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
if (!callAsAddOn){if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, i.Database, i.RelatedObjects, itemAddOns)) { return false; }}
			if (!ImportDeepComparison.DeepEquals(Database, RelatingClassification, thisAddOns, i.Database, i.RelatingClassification ,itemAddOns)) { return false; }
			// When either side has no add-on list, null is passed to the set comparison.
			List<IfcId> ifcIdsThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ifcIdsThisOut) ? ifcIdsThisOut : null;
			List<IfcId> ifcIdsItem = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> ifcIdsItemOut) ? ifcIdsItemOut : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ifcIdsThis, thisAddOns, i.Database, ifcIdsItem, itemAddOns, true);
		}
	}
}
