/*
 * Holds one constraint association in an in-memory model database: a set of related object ids, an
 * optional intent reference and a mandatory relating constraint id, plus the name, description and
 * owner fields kept by the base class. Records come from Spawn, the import parser, AddCopyTo or
 * RespawnRelationship, and the public constructor hashes the content fields and then calls
 * AddToDatabase. RespawnRelationship prunes deprecated ids by removing the record and rebuilding
 * it under a new id. SameData, SameContent and the DeepHash/DeepEquals pair compare records at
 * rising depth.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelAssociatesConstraint : IfcRelAssociates
	{
		/// <summary>
		/// Optional: when it is deprecated, RespawnRelationship clears it to a null entry and keeps
		/// the record.
		/// </summary>
		public readonly Entry<IfcId> Intent;
		/// <summary>
		/// Mandatory for RespawnRelationship: if it is missing, null or deprecated, the whole
		/// record is removed.
		/// </summary>
		public readonly Entry<IfcId> RelatingConstraint;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelAssociatesConstraint;
		}
		/// <summary>
		/// The content hash covers name, description, related objects, intent and relating
		/// constraint, but not global id or owner history; AddToDatabase runs after all fields are
		/// assigned.
		/// </summary>
		public IfcRelAssociatesConstraint(IfcDatabase database, IfcId id,
			QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> intent_6
,Entry<IfcId> relatingConstraint_7
			)
			: this(database, id,
			globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,intent_6
,relatingConstraint_7
			, ComputeContentHash(
			name_3,description_4,relatedObjects_5,intent_6,relatingConstraint_7)) { AddToDatabase(); }
		/// <summary>
		/// Takes the precomputed hash so it exists before the base constructor runs; Intent and
		/// RelatingConstraint are set after that.
		/// </summary>
		private IfcRelAssociatesConstraint(IfcDatabase database, IfcId id, 
			QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> intent_6
,Entry<IfcId> relatingConstraint_7
			,uint contentHash)
			: base(database, id, 
			globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,contentHash)
		{
			Intent = intent_6;
			RelatingConstraint = relatingConstraint_7;
		}
		public static IfcRelAssociatesConstraint Spawn(IfcDatabase db
			,QGuid globalId_1
,Entry<IfcId> ownerHistory_2
,Entry<IfcId> name_3
,Entry<IfcId> description_4
,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5
,Entry<IfcId> intent_6
,Entry<IfcId> relatingConstraint_7
			)
		{
			// A guid already in the database throws; otherwise the id is the current maximum plus
			// one.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new System.Exception("IfcRelAssociatesConstraint.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcRelAssociatesConstraint(db , new IfcId(db.MaxIfcId() + 1), globalId_1
,ownerHistory_2
,name_3
,description_4
,relatedObjects_5
,intent_6
,relatingConstraint_7
			);
		}
		/// <summary>
		/// data[0] is the global id, already parsed, and positions 1 to 6 are owner history, name,
		/// description, related objects, intent and relating constraint. A short list reads its
		/// missing positions as "$". An attribute that fails to parse is logged and nulled, and the
		/// result flag becomes false, but an object is still returned.
		/// </summary>
		public static (bool, IfcBase) TryRelAssociatesConstraintFromIfcString(IfcDatabase database, IfcId id
, QGuid globalId_1
,List<string> data
			)
		{
			string s; bool good = true;
s = 1 < data.Count ? data[1] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute1)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 2 < data.Count ? data[2] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute2)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 3 < data.Count ? data[3] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute3)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 4 < data.Count ? data[4] : "$";
// The fallback is a null entry holding an empty collection.
if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> attribute4)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); attribute4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
s = 5 < data.Count ? data[5] : "$";
// Intent and relating constraint are parsed as plain ids, like the inline text of name and
// description; only related objects are select-parsed.
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute5)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
s = 6 < data.Count ? data[6] : "$";
if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> attribute6)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesConstraint " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); attribute6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			return (good, new IfcRelAssociatesConstraint(database, id,
			globalId_1
,attribute1
,attribute2
,attribute3
,attribute4
,attribute5
,attribute6
			));
		}
		public override string ToString()
		{
			// Fields are written in parser order, prefixed with this record's id.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESCONSTRAINT("
			+ string.Join(",",
			global::ImportIO.ToIfcString(GlobalId)
,ImportIO.ToIfcString(OwnerHistory)
,ImportIO.SelectToIfcString(Name,Database)
,ImportIO.SelectToIfcString(Description,Database)
,ImportIO.SelectToIfcString(RelatedObjects,Database)
,ImportIO.SelectToIfcString(Intent,Database)
,ImportIO.ToIfcString(RelatingConstraint)
			)
			+ ");";
		}
		/// <summary>
		/// Returns RelatingConstraint.Value whatever its Data state.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingConstraint.Value;
		}
		/// <summary>
		/// Yields lazily and skips null ids; it is empty when the entry holds no collection.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
{
	foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull )) { yield return id; }
}
		}
		/// <summary>
		/// Adds intent and relating constraint to the base references, each only when it is a
		/// non-null value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
			{
				yield return id;
			}
IfcId value;
if (Intent.Data == DataEntry.Value){
value = Intent.Value;
if (!value.IsNull) {yield return Intent.Value;}
}
if (RelatingConstraint.Data == DataEntry.Value){
value = RelatingConstraint.Value;
if (!value.IsNull) {yield return RelatingConstraint.Value;}
}
		}
		/// <summary>
		/// Ids are remapped through map and GlobalId is kept; the constructor registers the copy in
		/// other, so the local variable is not used again.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> attribute1 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> attribute2 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> attribute3 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<ReadOnlyCollection<IfcId>> attribute4 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
			Entry<IfcId> attribute5 = ImportExtensions.IfcIdCopy(Intent, map);
			Entry<IfcId> attribute6 = ImportExtensions.IfcIdCopy(RelatingConstraint, map);
			IfcRelAssociatesConstraint test = new IfcRelAssociatesConstraint(other, id,
			GlobalId,attribute1,attribute2,attribute3,attribute4,attribute5,attribute6
			);
		}
		/// <summary>
		/// Returns IfcId.Null when the record is removed, null when nothing changed, or the new id.
		/// Example: related {3,4} and intent 9, with deprecations {9}: related is unchanged, intent
		/// becomes null, changes is true, and the record is rebuilt at maximum id plus one.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
bool changes = false;
// The record is removed when it has no related collection, an empty one, or only deprecated
// members.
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
// A deprecated intent is nulled rather than removing the record, because the intent is optional.
Entry<IfcId> m_75 = Intent;
if (Intent.Data == DataEntry.Value && deprecations.Contains(Intent.Value))
{
m_75 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
changes = true;
}
// This check comes after the intent step, so a missing relating constraint removes the record even
// if other fields were pruned.
if (RelatingConstraint.Data != DataEntry.Value || RelatingConstraint.Value.IsNull || deprecations.Contains(RelatingConstraint.Value))
{
Database.RemoveObject(IfcId);
return NotIfc.IfcId.Null;
}
			if(!changes) { return null; }
			// The old record is removed before the new one is created, so they never share the
			// GlobalId in the database.
			Database.RemoveObject(IfcId);
			IfcRelAssociatesConstraint inward = new IfcRelAssociatesConstraint(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId
		,OwnerHistory,Name,Description,m_74,m_75,RelatingConstraint
			);
			return inward.IfcId;
		}
		/// <summary>
		/// Adds the global id and owner history checks on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcRelAssociatesConstraint other)
			{
				if (GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				) { return SameContent(other); }
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcRelAssociatesConstraint other)
			{
				// Related objects use the EXPRESS set comparison, and the other fields use entry
				// equality.
				if (Name == other.Name
				&& Description == other.Description
				&& RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects)
				&& Intent == other.Intent
				&& RelatingConstraint == other.RelatingConstraint
				) { return true; }
			}
			return false;
		}
		/// <summary>
		/// Must cover exactly the fields SameContent compares, so that records with equal content
		/// get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcId> intent_6,Entry<IfcId> relatingConstraint_7)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportExtensions.AddExpressSet(crc, relatedObjects_5);
			ImportIO.Add(crc, intent_6);
			ImportIO.Add(crc, relatingConstraint_7);
			return crc.Inverse;
		}
		/// <summary>
		/// Returns the non-null related ids, or an empty sequence when no collection is held.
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
		/// Related objects are skipped when callAsAddOn is true; intent and relating constraint are
		/// always hashed, and any add-on list stored under this id is hashed last as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
if (!callAsAddOn){ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);}
			crc.AddDeepHash(Database, Intent, addOns);
			crc.AddDeepHash(Database, RelatingConstraint, addOns);
			List<IfcId> ifcIdsThis = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ifcIdsThisOut) ? ifcIdsThisOut : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdsThis, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks fields in the same order as DeepHash across two possibly different databases, and
		/// returns false at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcRelAssociatesConstraint i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
if (!callAsAddOn){if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, i.Database, i.RelatedObjects, itemAddOns)) { return false; }}
			if (!ImportDeepComparison.DeepEquals(Database, Intent, thisAddOns, i.Database, i.Intent ,itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, RelatingConstraint, thisAddOns, i.Database, i.RelatingConstraint ,itemAddOns)) { return false; }
			// An add-on list that is missing on either side is passed as null to the final set
			// comparison.
			List<IfcId> ifcIdsThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ifcIdsThisOut) ? ifcIdsThisOut : null;
			List<IfcId> ifcIdsItem = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> ifcIdsItemOut) ? ifcIdsItemOut : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ifcIdsThis, thisAddOns, i.Database, ifcIdsItem, itemAddOns, true);
		}
	}
}
