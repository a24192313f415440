/*
 * Holds one nesting relationship in an IfcDatabase: a single relating object id and a collection
 * of related object ids, each wrapped in an Entry whose Data flag says whether a value is present.
 * Instances come from parsing attribute strings, from Spawn for new objects, from AddCopyTo into
 * another database, or from RespawnRelationship. Each of these paths goes through the public
 * constructor, which computes a content hash and then calls AddToDatabase. SameData, SameContent,
 * DeepHash and DeepEquals compare instances at growing depth, and the deep pair also folds in the
 * add-on lists keyed by IfcId.
 */
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelNests : IfcRelDecomposes
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelNests;
        }
        public readonly Entry<IfcId> RelatingObject;
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedObjects;
        /// <summary>
        /// The content hash is computed from the arguments before any field is set, so it is passed
        /// down to the base through the private constructor. AddToDatabase runs only after both
        /// fields are assigned.
        /// </summary>
        public IfcRelNests(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only assigns fields and does not call AddToDatabase, so it is reached only through the
        /// public constructor.
        /// </summary>
        private IfcRelNests(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingObject = relatingObject_5;
            RelatedObjects = relatedObjects_6;
        }
        /// <summary>
        /// Rejects a GlobalId already in db and gives the new object the next free number: if
        /// MaxIfcId() returns 41, the object becomes #42.
        /// </summary>
        public static IfcRelNests Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcRelNests.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelNests(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }
		/// <summary>
		/// data[0] is skipped because the GlobalId arrives already parsed. Any missing position
		/// reads as "$". A field that fails to parse is logged, replaced by a Null entry (or an
		/// empty id collection), and makes success false. The object is still built and added to
		/// the database, so callers must check the bool, not only the result.
		/// </summary>
		public static System.ValueTuple<bool, IfcBase?> TryRelNestsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool success = true;
			string str = 1 < data.Count ? data[1] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelNests " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelNests " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelNests " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingObject_5)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelNests " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatingObject_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!(ImportIO.TryFromIfcString(str, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelNests " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				relatedObjects_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
            return (success, new IfcRelNests(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6));
		}
        public override string ToString()
        {
            // Name and Description are written with SelectToIfcString against Database, while the
            // id-only fields use plain ToIfcString.
            return this.IfcId.ToIfcString() + "= IFCRELNESTS(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingObject.ToIfcString() + "," + RelatedObjects.ToIfcString() + ");";
        }
        public override IfcId GetRelatingObjectId()
        {
            return RelatingObject.Value;
        }
        public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields nothing when the entry is unset or its collection is null, and it filters
            // Null ids out of the list.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) foreach (var id in RelatedObjects.Value.Where((id) => !id.IsNull)) yield return id;
        }
        /// <summary>
        /// Yields the base references first, then the relating id, then the related ids. Duplicates
        /// are not removed, so an id listed twice is yielded twice.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (RelatingObject.Data == DataEntry.Value) { var id = RelatingObject.Value; if (!id.IsNull) yield return RelatingObject.Value; }
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) foreach (var id in RelatedObjects.Value.Where((id) => !id.IsNull)) yield return id;
        }
        /// <summary>
        /// Every reference and this object's own id are translated through map. GlobalId is kept
        /// unchanged, and the copy registers itself in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatingObject_5 = RelatingObject.IfcIdCopy(map);
            var relatedObjects_6 = RelatedObjects.IfcIdCopy(map);
            new IfcRelNests(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
        }
        /// <summary>
        /// There are three outcomes. It returns IfcId.Null after removing the relationship when the
        /// relating id is unset, Null or deprecated, or when the related list is unset, empty or
        /// fully deprecated. It returns null when nothing changed. Otherwise it returns the id of a
        /// replacement. Example: related {5,6,7} with deprecations {6} removes this object and
        /// builds one holding {5,7}.
        /// </summary>
        public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
        {
            var relatedObjectsChanged = false;
            if (RelatingObject.Data != DataEntry.Value || RelatingObject.Value.IsNull || deprecations.Contains(RelatingObject.Value)){ Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6;
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value is null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id))) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
            relatedObjects_6 = RelatedObjects;
            // The filter keeps the order of the survivors. The new Entry is marked as Value
            // because at least one id is left after the earlier check.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id))) { relatedObjects_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray())); relatedObjectsChanged = true; }
            if (!(relatedObjectsChanged)) return null;
            // The old object is removed before the replacement, which reuses the same GlobalId, is
            // constructed.
            Database.RemoveObject(IfcId);
            return new IfcRelNests(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingObject, relatedObjects_6).IfcId;
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the checks that SameContent makes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if ((item as IfcRelNests) is not IfcRelNests r) return false;
            if (GlobalId != r.GlobalId) return false;
            if (OwnerHistory != r.OwnerHistory) return false;
            return SameContent(r);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if ((item as IfcRelNests) is not IfcRelNests r) return false;
            if (Name != r.Name) return false;
            if (Description != r.Description) return false;
            if (RelatingObject != r.RelatingObject) return false;
            // The related ids go through ContentEquals, which matches the plain Add used for them
            // in ComputeContentHash. Equal content must hash alike, so any change here must also
            // be made there.
            if (!RelatedObjects.ContentEquals(r.RelatedObjects)) return false;
            return true;
        }
        /// <summary>
        /// Covers the same four fields as SameContent and leaves out GlobalId and OwnerHistory, so
        /// two objects that differ only in identity share a hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)
        {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(relatingObject_5);
			hash.Add(relatedObjects_6);
			return hash.Inverse;
        }
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            // The relating object is the single target this relationship attaches to as an add-on.
            // It is returned only when it is set and not Null.
            if (RelatingObject.Data == DataEntry.Value) { var id = RelatingObject.Value; if (!id.IsNull) return new IfcId[] { RelatingObject.Value }; }
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var deepHash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(deepHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Description, addOns);
            // When hashing as an add-on, the relating object is skipped because it is the object
            // this relationship attaches to. DeepEquals skips it under the same flag, which keeps
            // hash and equality consistent.
            if (!(callAsAddOn)) ImportDeepComparison.AddDeepHash(deepHash, Database, RelatingObject, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, RelatedObjects, addOns);
            var addOnList = addOns is not null && addOns.TryGetValue(this.IfcId, out var r) ? r : null;
            // The add-ons registered under this object's id are folded in with the set variant, so
            // their order does not change the hash. A missing entry is passed on as null.
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return deepHash.Inverse;
        }
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if ((item as IfcRelNests) is not IfcRelNests r) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, r.Database, r.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, r.Database, r.Description, itemAddOns)) return false;
            if (!(callAsAddOn) && !ImportDeepComparison.DeepEquals(Database, RelatingObject, thisAddOns, r.Database, r.RelatingObject, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatedObjects, thisAddOns, r.Database, r.RelatedObjects, itemAddOns)) return false;
            // Each side looks up its own add-ons under its own IfcId in its own dictionary,
            // because the two objects can live in different databases with different numbering.
            var addOnList_1 = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var r_1) ? r_1 : null;
            var addOnList_2 = itemAddOns is not null && itemAddOns.TryGetValue(r.IfcId, out var r_2) ? r_2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList_1, thisAddOns, r.Database, addOnList_2, itemAddOns, true)) return false;
            return true;
        }
    }
}
