/*
 * Models a relationship that references a set of elements to one spatial structure, keeping
 * RelatedElements as a read-only id collection and RelatingStructure as a single id on top of the
 * inherited global id, owner history, name and description. Instances are built through the public
 * constructor, which hashes the content fields and registers the object, from Spawn, the
 * IFC-string parser, AddCopyTo and RespawnRelationship. The collection is hashed and compared
 * through set helpers, both in the shallow content hash and in the deep comparison.
 * RespawnRelationship prunes deprecated ids from the collection and replaces the object when
 * anything was pruned. The relationship names no add-on target, and its deep hash and deep
 * comparison cover every field.
 */
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelReferencedInSpatialStructure : IfcRelConnects
    {
        /// <summary>
        /// Ids of the referenced elements; after a failed parse the entry is marked null but its
        /// Value is an empty collection rather than null.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RelatedElements;
        public readonly Entry<IfcId> RelatingStructure;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelReferencedInSpatialStructure; }

        /// <summary>
        /// Hashes the four content fields, then registers the object once the private constructor
        /// has assigned them.
        /// </summary>
        public IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering; only the public constructor calls it.
        /// </summary>
        private IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            this.RelatedElements = relatedElements_5;
            this.RelatingStructure = relatingStructure_6;
        }

        /// <summary>
        /// Throws when the global id is already in use; otherwise takes the id after the current
        /// maximum, e.g. 100 when MaxIfcId returns 99.
        /// </summary>
        public static IfcRelReferencedInSpatialStructure Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6) { 
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception("IfcRelReferencedInSpatialStructure.Spawn : database already contains guid "+globalId_1.IfcGuid);
            }
            return new IfcRelReferencedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
        }

        /// <summary>
        /// Reads data[1] to data[5], treating any position past the end as "$"; data[0] is not read
        /// because the global id is passed in decoded. Position 4 is a collection parsed with
        /// TrySelectFromIfcString and the database, not a single reference. Failures are logged and
        /// replaced by null entries so the object is still built and registered, and the returned
        /// flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryRelReferencedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            string param;
            bool noerrors = true;
            param = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_ownerHistory_2))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_name_3))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_description_4))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            param = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TrySelectFromIfcString(param, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> p_relatedElements_5))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + param);
                p_relatedElements_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            param = (5 < data.Count ? data[5] : "$");
            if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> p_relatingStructure_6))
            {
                noerrors = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
                p_relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (noerrors, new IfcRelReferencedInSpatialStructure(database, id, globalId_1, p_ownerHistory_2, p_name_3, p_description_4, p_relatedElements_5, p_relatingStructure_6));
        }

        /// <summary>
        /// Emits attributes in parse order, with RelatedElements written through SelectToIfcString
        /// using the database, as the parser reads it.
        /// </summary>
        public override string ToString() { 
            return
            ImportIO.ToIfcString(IfcId) + "= " + "IFCRELREFERENCEDINSPATIALSTRUCTURE" + "(" +
            global::ImportIO.ToIfcString(GlobalId) + "," +
            ImportIO.ToIfcString(OwnerHistory) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(RelatedElements, Database) + "," + 
            ImportIO.ToIfcString(RelatingStructure) + ");";
        }

        /// <summary>
        /// Returns the stored value without checking Data, so an unset entry yields whatever id it
        /// holds.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return RelatingStructure.Value;
        }

        /// <summary>
        /// Yields the related ids in stored order, skipping null ids, and nothing when the
        /// collection entry is unset or its Value is null.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
            {
                foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Inherited references come first, then the non-null related elements, then the structure
        /// if set.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) { yield return id; }

            if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
            {
                foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }

            if (RelatingStructure.Data == DataEntry.Value && !RelatingStructure.Value.IsNull) { yield return RelatingStructure.Value; }
        }

        /// <summary>
        /// Translates this object's id and each reference, including the RelatedElements
        /// collection, through map into the other database while keeping the same GlobalId.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            var copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var copyName = ImportExtensions.IfcIdCopy(Name, map);
            var copyDescription = ImportExtensions.IfcIdCopy(Description, map);
            var copyRelatedElements = ImportExtensions.IfcIdCopy(RelatedElements, map);
            var copyRelatingStructure = ImportExtensions.IfcIdCopy(RelatingStructure, map);
            new IfcRelReferencedInSpatialStructure(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyRelatedElements, copyRelatingStructure);
        }

        /// <summary>
        /// Returns IfcId.Null after removing this object, null when nothing changes, or the id of a
        /// replacement. Example: related [5, 7, 9] with deprecations {7} and a live structure
        /// removes this object and creates one holding [5, 9] with the same GlobalId; related [7]
        /// alone removes it and returns IfcId.Null.
        /// </summary>
        public override System.Nullable<IfcId> RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
        {
            bool change = false;

            // An unset, null or empty collection, or one whose ids are all deprecated, leaves
            // nothing to relate, so the object is removed.
            if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            // The pruned collection stays local until the structure check passes, so a removal for
            // a bad RelatingStructure discards it without building anything.
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newitem_RelatedElements = RelatedElements;
            if (RelatedElements.Value.Any(id => deprecations.Contains(id))) 
            {
                // Keeps the surviving ids in their original order and marks the new entry as set.
                newitem_RelatedElements = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                change = true;
            }

            // Checked after pruning, but a missing or deprecated structure still removes the
            // object even when related elements remain.
            if (RelatingStructure.Data != DataEntry.Value || RelatingStructure.Value.IsNull || deprecations.Contains(RelatingStructure.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (!change)
            {
                return null;
            }

            // The old object is removed before the replacement is built, so the database holds
            // only one object with this GlobalId at a time, and the new id comes from MaxIfcId
            // after that removal.
            Database.RemoveObject(IfcId);

            var newitem = new IfcRelReferencedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, newitem_RelatedElements, RelatingStructure);
            return newitem.IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcRelReferencedInSpatialStructure other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
            return false;
        }
        /// <summary>
        /// RelatedElements is compared with ContentEqualsExpressSet rather than ==, the same set
        /// helper family ComputeContentHash uses through AddExpressSet.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcRelReferencedInSpatialStructure other && Name == other.Name && Description == other.Description && ImportExtensions.ContentEqualsExpressSet(RelatedElements, other.RelatedElements) && RelatingStructure == other.RelatingStructure)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the content fields in field order, with the collection added through
        /// AddExpressSet; GlobalId and OwnerHistory do not affect it.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportExtensions.AddExpressSet(crc, relatedElements_5);
            ImportIO.Add(crc, relatingStructure_6);
            return crc.Inverse;
        }

        /// <summary>
        /// Not attached to any object as an add-on, so DeepHash and DeepEquals ignore callAsAddOn
        /// and include RelatingStructure in every call.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows each referenced object, including the related elements through the set helper,
        /// then adds a hash of the add-ons recorded under this object's id.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();

            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedElements, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RelatingStructure, addOns);

            var thisaddons = addOns != null && addOns.TryGetValue(IfcId, out var referencingAddons) ? referencingAddons : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisaddons, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Checks the fields in DeepHash's order and stops at the first mismatch; the collection
        /// goes through DeepEqualsExpressSet, and the add-on lists of both sides are compared last,
        /// each looked up in its own dictionary.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcRelReferencedInSpatialStructure typeditem))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typeditem.Database, typeditem.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typeditem.Database, typeditem.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedElements, thisAddOns, typeditem.Database, typeditem.RelatedElements, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RelatingStructure, thisAddOns, typeditem.Database, typeditem.RelatingStructure, itemAddOns))
            {
                return false;
            }

            var thisaddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var referencingThisAddons) ? referencingThisAddons : null;
            var otheraddons = itemAddOns != null && itemAddOns.TryGetValue(typeditem.IfcId, out var referencingItemAddons) ? referencingItemAddons : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisaddons, thisAddOns, typeditem.Database, otheraddons, itemAddOns, true);
        }
    }
}
