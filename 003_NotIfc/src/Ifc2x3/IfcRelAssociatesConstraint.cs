/*
 * Stores a relationship that ties a list of related object ids to one constraint id and an
 * optional intent id inside an IfcDatabase. The public constructor hashes the content fields and
 * registers the object. Spawn and the string parser both lead into that constructor, and AddCopyTo
 * rebuilds the object in another database through a map of ids. Because the fields are readonly,
 * RespawnRelationship handles deprecated ids by deleting the object or replacing it with a rebuilt
 * one. Shallow comparison uses SameData, SameContent and the content hash, and deep comparison
 * uses DeepHash and DeepEquals with add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssociatesConstraint : IfcRelAssociates
    {
        /// <summary>
        /// Optional intent id; a Null entry here does not cause RespawnRelationship to delete the
        /// relationship.
        /// </summary>
        public readonly Entry<IfcId> Intent;
        /// <summary>
        /// Id of the constraint; RespawnRelationship deletes the relationship when this holds no
        /// usable id.
        /// </summary>
        public readonly Entry<IfcId> RelatingConstraint;

        public override IfcClassId ClassId() => IfcClassId.IfcRelAssociatesConstraint;

        //------------------------------------

        public IfcRelAssociatesConstraint(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
            intent_6, relatingConstraint_7, ComputeContentHash(name_3, description_4, relatedObjects_5, intent_6, relatingConstraint_7))
        {
            // By this point the chained constructor has already set Intent and RelatingConstraint,
            // so registration sees a complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Private overload that receives the hash precomputed from the arguments and only assigns
        /// fields; it does not register the object.
        /// </summary>
        IfcRelAssociatesConstraint(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            Intent = intent_6;
            RelatingConstraint = relatingConstraint_7;
        }

        public static IfcRelAssociatesConstraint Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7)
        {
            // Spawning with a guid the database already knows throws instead of adding a second
            // object with that guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelAssociatesConstraint.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The id is MaxIfcId plus one, so with ids up to 40 the new object becomes #41.
            return new IfcRelAssociatesConstraint(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
                intent_6, relatingConstraint_7);
        }

        /// <summary>
        /// Reads fields 1 to 6 of data by position; the global id arrives separately, so index 0 is
        /// skipped. The flag turns false on any failed field, but an object is returned and
        /// registered either way.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesConstraintFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool good = true;

            // Reading past the end of data yields "$", so missing trailing fields count as unset
            // rather than failing the bounds check.
            string get = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!get.TryFromIfcString(out ownerHistory_2))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                // On a parse failure the warning goes through Messages and the field falls back to
                // a Null entry, so the remaining fields are still read.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!get.TryFromIfcString(out name_3))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!get.TryFromIfcString(out description_4))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 4 < data.Count ? data[4] : "$";
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            if (!get.TryFromIfcString(out relatedObjects_5))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {get}");
                // The failed list falls back to a Null entry holding ImportIO.EmptyIfcIdCollection
                // rather than a null collection.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            get = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> intent_6;
            if (!get.TryFromIfcString(out intent_6))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                intent_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            get = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> relatingConstraint_7;
            // Here the relating constraint is parsed with the plain entry routine, not the select
            // routine.
            if (!get.TryFromIfcString(out relatingConstraint_7))
            {
                good = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelAssociatesConstraint {id.ToIfcString()} : Cannot parse Entry<IfcId> from {get}");
                relatingConstraint_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            return (good, new IfcRelAssociatesConstraint(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
                intent_6, relatingConstraint_7));
        }

        //------------------------------------

        public override string ToString()
        {
            // Intent is written through SelectToIfcString with the database, whereas
            // RelatingConstraint uses plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCRELASSOCIATESCONSTRAINT(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                RelatedObjects.ToIfcString() + "," +
                Intent.SelectToIfcString(Database) + "," +
                RelatingConstraint.ToIfcString() +
                ");";
        }

        /// <summary>
        /// Data is not checked, so a Null entry yields whatever id it stores, which is IfcId.Null
        /// after a failed parse.
        /// </summary>
        public override IfcId GetRelatingObjectId() => RelatingConstraint.Value;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Only a present list contributes, and null ids within it are dropped.
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value is object)
                foreach (IfcId id in RelatedObjects.Value.Where(id => !id.IsNull)) yield return id;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // After the base references, intent and constraint are each yielded only when they
            // hold a non-null value.
            foreach (IfcId refId in base.ReferencedIfcIds()) yield return refId;
            if (Intent.Data == DataEntry.Value && !Intent.Value.IsNull) yield return Intent.Value;
            if (RelatingConstraint.Data == DataEntry.Value && !RelatingConstraint.Value.IsNull) yield return RelatingConstraint.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is looked up in map, including this object's own id, so the caller must have
            // filled map for every referenced object first.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> intent_6 = Intent.IfcIdCopy(map);
            Entry<IfcId> relatingConstraint_7 = RelatingConstraint.IfcIdCopy(map);
            // The copy keeps GlobalId, gets a fresh content hash from the mapped ids, and is
            // registered in other by the constructor.
            new IfcRelAssociatesConstraint(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5,
                intent_6, relatingConstraint_7);
        }

        /// <summary>
        /// Result: IfcId.Null means deleted, null means left as is, and any other id is the rebuilt
        /// replacement.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool request = false;
            // An unset, empty or fully deprecated related list leaves nothing to relate, so the
            // object is deleted at once.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value is null || RelatedObjects.Value.Count == 0 ||
                RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            Entry<ReadOnlyCollection<IfcId>> setRelatedObjects_5 = RelatedObjects;
            // For example, {#7, #8, #9} with deprecations {#8} becomes {#7, #9} and requests a
            // rebuild.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                setRelatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                request = true;
            }
            // A deprecated intent becomes a Null entry, and this forces a rebuild.
            Entry<IfcId> setIntent = Intent;
            if (Intent.Data == DataEntry.Value && deprecations.Contains(Intent.Value))
            {
                request = true;
                setIntent = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // This check comes after the related list and intent are processed, yet a missing or
            // deprecated constraint still deletes the whole relationship.
            if (RelatingConstraint.Data != DataEntry.Value || RelatingConstraint.Value.IsNull || deprecations.Contains(RelatingConstraint.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            // When nothing among the related objects or the intent was deprecated, the object is
            // left untouched.
            if (!request) return null;
            // The old object is removed first. The replacement reuses GlobalId, OwnerHistory, Name
            // and Description but takes a new id from MaxIfcId.
            Database.RemoveObject(IfcId);
            return new IfcRelAssociatesConstraint(Database, new IfcId(Database.MaxIfcId() + 1),
                GlobalId, OwnerHistory, Name, Description, setRelatedObjects_5, setIntent, RelatingConstraint).IfcId;
        }

        //------------------------------------

        public override bool SameData(IIfcBase item) => item is IfcRelAssociatesConstraint o &&
            GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);

        /// <summary>
        /// GlobalId and OwnerHistory are left out, the same fields ComputeContentHash skips, while
        /// Intent and RelatingConstraint are compared directly.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRelAssociatesConstraint o && Name == o.Name && Description == o.Description &&
            RelatedObjects.ContentEqualsExpressSet(o.RelatedObjects) && Intent == o.Intent &&
            RelatingConstraint == o.RelatingConstraint;

        //------------------------------------

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> intent_6, Entry<IfcId> relatingConstraint_7)
        {
            // The Add order is part of the hash, so reordering the calls changes every value.
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.AddExpressSet(relatedObjects_5);
            hash.Add(intent_6);
            hash.Add(relatingConstraint_7);
            return hash.Inverse;
        }

        // ------------------------------------

        public override IEnumerable<IfcId> AddOnTo() => RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value is object ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>();

        /// <summary>
        /// With callAsAddOn true the related-object set is dropped from the hash. The add-on list
        /// stored under this object's IfcId, if any, is hashed as a set at the end.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedObjects, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Intent, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RelatingConstraint, addOns);
            List<IfcId> ids = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field, including skipping related objects when callAsAddOn is
        /// true.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
        {
            if (!(item is IfcRelAssociatesConstraint o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Intent, thisAddOns, o.Database, o.Intent, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingConstraint, thisAddOns, o.Database, o.RelatingConstraint, itemAddOns)) return false;
            List<IfcId> thisIds = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemIds = (itemAddOns is object && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> itemList)) ? itemList : null;
            // Ends by comparing both objects' add-on lists, each null when its dictionary lacks an
            // entry.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, o.Database, itemIds, itemAddOns, true);
        }
    }
}
