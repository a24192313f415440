/*
 * Models a relationship that links a list of related object ids to one classification id, stored
 * in an IfcDatabase. Objects are created through the public constructor, which computes a content
 * hash and registers the object. Spawn adds a fresh id and a guid check on top of it, and the
 * string parser builds one from positional fields with Null fallbacks. ToString writes the object
 * back out as a record, and SameData, SameContent, the content hash, DeepHash and DeepEquals give
 * shallow and deep comparison. RespawnRelationship prunes deprecated ids by deleting the object or
 * rebuilding it, since its fields are readonly.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssociatesClassification : IfcRelAssociates, IRelAssociatesClassification
    {
        /// <summary>
        /// Id of the classification this relationship points to; it only counts as set when its
        /// Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingClassification;

        public override IfcClassId ClassId() => IfcClassId.IfcRelAssociatesClassification;

        /// <summary>
        /// Resolves the id through the owning database. It yields null when the entry holds no
        /// value, or when the looked-up object is not an IClassificationSelect because of the as
        /// cast.
        /// </summary>
        public IClassificationSelect GetRelatingClassification => (RelatingClassification.Data == DataEntry.Value) ? Database.GetObject(RelatingClassification.Value) as IClassificationSelect : null;

        //------------------------------------

        public IfcRelAssociatesClassification(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingClassification_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
            relatingClassification_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingClassification_6))
        {
            // Runs after the chained private constructor has assigned RelatingClassification, so
            // the object is fully populated when it is registered.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the already computed hash so the base constructor receives it; this overload does
        /// not call AddToDatabase itself.
        /// </summary>
        IfcRelAssociatesClassification(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingClassification_6, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingClassification = relatingClassification_6;
        }

        public static IfcRelAssociatesClassification Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> relatingClassification_6)
        {
            // A guid already in the database aborts the spawn with an exception instead of adding
            // a second object with it.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelAssociatesClassification.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, so a database whose highest id is 120
            // gives 121.
            return new IfcRelAssociatesClassification(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
                relatingClassification_6);
        }

        /// <summary>
        /// data holds the record's fields by position, and index 0 is never read here because the
        /// global id arrives already parsed. The first item is false if any field failed, but a
        /// constructed object is returned either way.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesClassificationFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool good = true;

            // A field beyond the end of data is treated as "$", so a short record parses as unset
            // fields instead of throwing.
            string get = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!get.TryFromIfcString(out ownerHistory_2))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesClassification {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                // A failed field is logged as a warning and replaced by a Null entry, so
                // construction can still go ahead.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!get.TryFromIfcString(out name_3))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesClassification {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!get.TryFromIfcString(out description_4))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesClassification {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 4 < data.Count ? data[4] : "$";
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            if (!get.TryFromIfcString(out relatedObjects_5))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesClassification {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {get}");
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            get = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> relatingClassification_6;
            // Unlike the other fields, the relating classification is parsed through the select
            // routine, which is given the database.
            if (!get.TrySelectFromIfcString(database, out relatingClassification_6))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesClassification {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {get}");
                relatingClassification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Constructing here also registers the object in the database, even when good is
            // false.
            return (good, new IfcRelAssociatesClassification(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
                relatingClassification_6));
        }

        //------------------------------------

        public override string ToString()
        {
            // Name, Description and RelatingClassification go through SelectToIfcString with the
            // database. The global id, owner history and related objects use plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCRELASSOCIATESCLASSIFICATION(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                RelatedObjects.ToIfcString() + "," +
                RelatingClassification.SelectToIfcString(Database) +
                ");";
        }

        /// <summary>
        /// Returns the stored value without checking Data; an entry filled in by a failed parse
        /// gives IfcId.Null.
        /// </summary>
        public override IfcId GetRelatingObjectId() => RelatingClassification.Value;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Nothing is yielded unless the list is present, and null ids inside it are skipped.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value is object)
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then the relating classification when it holds a
            // non-null id.
            foreach (IfcId refId in base.ReferencedIfcIds()) yield return refId;
            if (RelatingClassification.Data == DataEntry.Value && !RelatingClassification.Value.IsNull) yield return RelatingClassification.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including the object's own, is translated through map, so map must already
            // hold entries for all of them.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> relatingClassification_6 = RelatingClassification.IfcIdCopy(map);
            // GlobalId is kept unchanged, and the public constructor recomputes the content hash
            // from the mapped ids and registers the copy in other.
            new IfcRelAssociatesClassification(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5,
                relatingClassification_6);
        }
        
        /// <summary>
        /// Returns IfcId.Null when the relationship was deleted, null when nothing changed, and the
        /// id of a rebuilt replacement otherwise.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool request = false;
            // With no usable related ids left the relationship has nothing to link, so it is
            // removed. For example, list {#5} with deprecations {#5} is removed.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value is null || RelatedObjects.Value.Count == 0 ||
                RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            Entry<ReadOnlyCollection<IfcId>> setRelatedObjects_5 = RelatedObjects;
            // Example: list {#5, #6} with deprecations {#6} becomes {#5} and marks a rebuild.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                setRelatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                request = true;
            }
            // A missing or deprecated classification removes the relationship even when the
            // related list was fine.
            if (RelatingClassification.Data != DataEntry.Value || RelatingClassification.Value.IsNull || deprecations.Contains(RelatingClassification.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            if (!request) return null;
            // The old object is removed before the replacement with the same GlobalId is
            // constructed, and the replacement gets a new id from MaxIfcId.
            Database.RemoveObject(IfcId);
            return new IfcRelAssociatesClassification(Database, new IfcId(Database.MaxIfcId() + 1),
                GlobalId, OwnerHistory, Name, Description, setRelatedObjects_5, RelatingClassification).IfcId;
        }

        //------------------------------------

        public override bool SameData(IIfcBase item) => item is IfcRelAssociatesClassification o &&
            GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, the same fields ComputeContentHash leaves out, so
        /// the two cover matching data. Related objects go through the set comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRelAssociatesClassification o && Name == o.Name && Description == o.Description &&
            RelatedObjects.ContentEqualsExpressSet(o.RelatedObjects) &&
            RelatingClassification == o.RelatingClassification;

        //------------------------------------

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingClassification_6)
        {
            // Adds the fields in a fixed order, and reordering the Add calls changes every hash.
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.AddExpressSet(relatedObjects_5);
            hash.Add(relatingClassification_6);
            return hash.Inverse;
        }

        // ------------------------------------

        public override IEnumerable<IfcId> AddOnTo() => RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value is object ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>();

        /// <summary>
        /// With callAsAddOn true the related-object set is left out of the hash. The add-on ids
        /// stored for this object's IfcId, if any, are hashed as a set last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedObjects, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RelatingClassification, addOns);
            List<IfcId> ids = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks the fields in the same order and under the same callAsAddOn rule as DeepHash,
        /// keeping the two in step.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (!(item is IfcRelAssociatesClassification o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingClassification, thisAddOns, o.Database, o.RelatingClassification, itemAddOns)) return false;
            List<IfcId> thisIds = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemIds = (itemAddOns is object && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemList)) ? itemList : null;
            // Finishes by comparing both objects' add-on lists, either of which is null when its
            // dictionary has no entry.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, o.Database, itemIds, itemAddOns, true);
        }
    }
}
