/*
 * Defines the relationship object that links a set of element ids to one spatial-structure id
 * inside an IfcDatabase, and registers each instance with that database when it is built.
 * Instances come from three places: Spawn for new objects, the parse routine for STEP attribute
 * strings, and AddCopyTo or RespawnRelationship for copies and rebuilt versions. The content hash
 * computed at construction covers the same four attributes that SameContent compares. DeepHash and
 * DeepEquals walk those attributes in the same order and then fold in any add-on list stored for
 * this object's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
		//all  : GlobalId, OwnerHistory, Name, Description

		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedElements; public readonly Entry<IfcId> RelatingStructure;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelReferencedInSpatialStructure; }
		/// <summary>
		/// The hash is computed from Name, Description, RelatedElements and RelatingStructure only,
		/// so two objects that differ only in GlobalId or OwnerHistory get the same content hash.
		/// </summary>
		public IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6))
		{
			// AddToDatabase runs after the chained constructor has assigned both fields, so
			// registration sees a fully populated object.
			AddToDatabase();
		}
		/// <summary>
		/// Takes the precomputed hash and does not register the object; callers reach it only
		/// through the public constructor.
		/// </summary>
		IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			//  TYPE ATTRIBUTES
			RelatedElements = relatedElements_5;
			RelatingStructure = relatingStructure_6;
		}
		public static IfcRelReferencedInSpatialStructure Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			// A GlobalId that is already in the database is rejected with an exception instead of
			// producing a second object with the same id.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRelReferencedInSpatialStructure.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one past the current maximum, e.g. a database whose highest id is 41
			// gives the new object 42.
			return new IfcRelReferencedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
		}
		public static (bool, IfcBase) TryRelReferencedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var result = true;
			// Index 0 is not read here because the GlobalId arrives already parsed; a missing
			// position is read as "$", the STEP unset marker.
			var text = 1 < data.Count ? data[1] : "$";
			// A parse failure is logged, the attribute falls back to a Null entry, and parsing
			// continues, so one bad attribute does not stop the rest.
			if (!text.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 2 < data.Count ? data[2] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 3 < data.Count ? data[3] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			text = 4 < data.Count ? data[4] : "$";
			if (!text.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> relatedElements_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + id.ToIfcString() + " : " + "Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			text = 5 < data.Count ? data[5] : "$";
			if (!text.TryFromIfcString(out Entry<IfcId> relatingStructure_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + text); relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The entity is constructed and registered even when some attribute failed, and the
			// false flag is the caller's only sign that fallbacks were used.
			IfcBase entity = new IfcRelReferencedInSpatialStructure(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
			return (result, entity);
		}
		public override string ToString()
		{
			// Name and Description are written through SelectToIfcString with the database, while
			// the other attributes format themselves.
			return IfcId.ToIfcString() + "= IFCRELREFERENCEDINSPATIALSTRUCTURE("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ RelatedElements.ToIfcString() + ","
				+ RelatingStructure.ToIfcString() + ");"; ;
		}
		public override IfcId GetRelatingObjectId()
		{
			// Returns the stored id without checking the Data flag, so an unset entry yields
			// whatever id it holds.
			return RelatingStructure.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields nothing unless the entry holds a value, and skips null ids inside the
			// collection.
			if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
				foreach (var item in RelatedElements.Value.Where(id => !id.IsNull))
					yield return item;
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, then related elements, then the relating structure, with
			// null ids and unset entries skipped; an id that appears twice is yielded twice.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
				foreach (var item in RelatedElements.Value.Where(id => !id.IsNull))
					yield return item;
			if (RelatingStructure.Data == DataEntry.Value)
			{
				var id = RelatingStructure.Value;
				if (!id.IsNull) yield return RelatingStructure.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-bearing attribute, including this object's own id, is translated through
			// map, and the GlobalId is kept unchanged.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var relatedElements_5 = RelatedElements.IfcIdCopy(map);
			var relatingStructure_6 = RelatingStructure.IfcIdCopy(map);
			// The public constructor registers the copy in the other database, so building it is
			// the whole effect.
			var copy = new IfcRelReferencedInSpatialStructure(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
		}
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var removedSomeAttributes = false;
			// Returns IfcId.Null when the relationship is removed, null when it is left unchanged,
			// and the new id when it is rebuilt; an unset, empty or fully deprecated element set
			// removes the relationship.
			if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId); return IfcId.Null;
			}
			var relatedElements_5 = RelatedElements;
			if (RelatedElements.Value.Any(id => deprecations.Contains(id)))
			{
				// For example, elements {5,7,9} with deprecations {7} become {5,9}.
				relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				removedSomeAttributes = true;
			}
			// A missing or deprecated relating structure removes the whole relationship, even if
			// its element list survived filtering.
			if (RelatingStructure.Data != DataEntry.Value || RelatingStructure.Value.IsNull || deprecations.Contains(RelatingStructure.Value))
			{
				Database.RemoveObject(IfcId); return IfcId.Null;
			}
			if (!removedSomeAttributes) { return null; }
			// The old object is removed before the replacement is built, so the replacement, which
			// reuses this GlobalId, never coexists with it.
			Database.RemoveObject(IfcId);
			var spawn = new IfcRelReferencedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedElements_5, RelatingStructure);
			return spawn.IfcId;
		}
		public override bool SameData(IIfcBase item)
		{
			// Matches GlobalId and OwnerHistory first, then defers to SameContent for the
			// remaining attributes.
			if (item != null && item is IfcRelReferencedInSpatialStructure o)
				if (GlobalId == o.GlobalId) if (OwnerHistory == o.OwnerHistory)
						return SameContent(o);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// RelatedElements is compared with the set helper rather than ==, matching the
			// set-based hashing in ComputeContentHash.
			if (item != null && item is IfcRelReferencedInSpatialStructure o)
				if (Name == o.Name) if (Description == o.Description) if (RelatedElements.ContentEqualsExpressSet(o.RelatedElements))
							return RelatingStructure == o.RelatingStructure;
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportExtensions.AddExpressSet(crc, relatedElements_5);
			ImportIO.Add(crc, relatingStructure_6);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// This relationship never attaches itself as an add-on to another object.
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedElements, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingStructure, addOns);
			// An object with no entry in addOns, or a null addOns map, still hashes a null add-on
			// list, keeping the hash shape fixed.
			var list = addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> add) ? null : add;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			// The attribute checks follow the same order and helpers as DeepHash, so objects that
			// compare equal here also hash equally there.
			var o = item as IfcRelReferencedInSpatialStructure;
			if (o == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedElements, thisAddOns, o.Database, o.RelatedElements, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingStructure, thisAddOns, o.Database, o.RelatingStructure, itemAddOns)) return false;
			var thisAddOn = thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAdd) ? null : thisAdd;
			var thatAddOn = itemAddOns == null || !itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemAdd) ? null : itemAdd;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, o.Database, thatAddOn, itemAddOns, true);
		}
	}
}
