/*
 * Represents an association relationship holding only a list of related object ids, with Spawn,
 * string parsing, printing and copying following the usual relationship pattern, and a CRC32
 * content hash over name, description and the related-id set. The related ids count both as
 * references and as the objects this relationship is attached to as an add-on. When DeepHash or
 * DeepEquals is called with callAsAddOn, the related set is skipped and only name, description and
 * the object's own add-ons take part. RespawnRelationship deletes the record on every call.
 * SameContent and DeepEquals also require the exact IfcRelAssociates class id, so a subclass
 * instance never matches a plain one.
 */
using Obtevia;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcRelAssociates : IfcRelationship, IRelAssociates
    {
        /// <summary>
        /// Ids of the associated objects; read by GetRelatedObjectIds, ReferencedIfcIds, AddOnTo
        /// and the hashes.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public override IfcClassId ClassId() => IfcClassId.IfcRelAssociates;

        #region Methods of IRelAssociates
        /// <summary>
        /// Resolves each id through Database.GetObject lazily during enumeration and keeps only
        /// IRoot results; returns null rather than an empty sequence when the entry is not a Value.
        /// </summary>
        public IEnumerable<IRoot> GetRelatedObjects => RelatedObjects.Data == DataEntry.Value ? RelatedObjects.Value.Select(new Func<IfcId, IfcBase>(Database.GetObject)).OfType<IRoot>() : null;
        #endregion

        /// <summary>
        /// Hashes name, description and the related set, then registers the object in the database.
        /// </summary>
        public IfcRelAssociates(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, ComputeContentHash(name_3, description_4, relatedObjects_5)) { AddToDatabase(); }
        /// <summary>
        /// Protected so subclasses can pass their own hash; it neither hashes nor registers.
        /// </summary>
        protected IfcRelAssociates(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { RelatedObjects = relatedObjects_5; }

        public static IfcRelAssociates Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)
        {
            // Rejects a guid the database already holds; the new id is one past the current
            // maximum.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelAssociates.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelAssociates(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5);
        }

        /// <summary>
        /// Reads attributes 1 to 4 from data, treating missing positions as "$"; on a failed parse
        /// it logs, substitutes a Null entry, clears parsedOk and still builds and registers the
        /// object.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var parsedOk = true;
            Entry<IfcId> ownerHistory_2;
            {
                var strg = 1 < data.Count ? data[1] : "$";
                if (!strg.TryFromIfcString(out ownerHistory_2))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssociates " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> name_3;
            {
                var strg = 2 < data.Count ? data[2] : "$";
                if (!strg.TryFromIfcString(out name_3))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssociates " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<IfcId> description_4;
            {
                var strg = 3 < data.Count ? data[3] : "$";
                if (!strg.TryFromIfcString(out description_4))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssociates " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strg);
                    description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
            }
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            {
                var strg = 4 < data.Count ? data[4] : "$";
                if (!strg.TryFromIfcString(out relatedObjects_5))
                {
                    parsedOk = false;
                    Messages.Handle(Messages.Type.Error, "IfcRelAssociates " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strg);
                    relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, NotIfc.ImportIO.EmptyIfcIdCollection);
                }
            }
            return (parsedOk, new IfcRelAssociates(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5));
        }

        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATES(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatedObjects) + ");";

        /// <summary>
        /// An association has no single relating object, so this is always IfcId.Null.
        /// </summary>
        public override IfcId GetRelatingObjectId() => NotIfc.IfcId.Null;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {

            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var it in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return it;
        }

        /// <summary>
        /// Unlike GetRelatedObjectIds alone, this adds the non-null related ids after the base
        /// references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var it in base.ReferencedIfcIds())
                yield return it;
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                foreach (var ifcId in RelatedObjects.Value.Where(id => !id.IsNull))
                    yield return ifcId;
        }

        /// <summary>
        /// Translates the object's own id and every id attribute through map; the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var relAssociates_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            new IfcRelAssociates(other, relAssociates_1, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5);
        }

        /// <summary>
        /// Ignores deprecations: the record is removed and IfcId.Null returned every time.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            Database.RemoveObject(IfcId);
            return NotIfc.IfcId.Null;
        }

        public override bool SameData(IIfcBase item) => item is IfcRelAssociates sp && GlobalId == sp.GlobalId && OwnerHistory == sp.OwnerHistory && SameContent(sp);

        /// <summary>
        /// The ClassId test narrows the type check to exactly this class, because the is-pattern
        /// also matches subclasses.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRelAssociates sp && IfcClassId.IfcRelAssociates == sp.ClassId() && Name == sp.Name && Description == sp.Description && RelatedObjects.ContentEqualsExpressSet(sp.RelatedObjects);

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)
        {
            Crc32 total = new Crc32();
            total.Add(name_3);
            total.Add(description_4);
            total.AddExpressSet(relatedObjects_5);
            return total.Inverse;
        }

        /// <summary>
        /// Declares this relationship an add-on of each non-null related object; an absent entry or
        /// null list yields an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 total = new Crc32();
            total.AddDeepHash(Database, Name, addOns);
            total.AddDeepHash(Database, Description, addOns);
            // Hashed as an add-on of one of its related objects, the hash leaves out the related
            // set and keeps name, description and its own add-ons.
            if (!callAsAddOn)
                total.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            // A null addOns map or a missing key passes null as this object's add-on list.
            var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var myAddOn)) ? myAddOn : null;
            total.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return total.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: the exact class id, name and description always count, the related set
        /// only when not called as an add-on, and finally each side's add-ons looked up under its
        /// own IfcId.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcRelAssociates isItem)
                return false;
            if (IfcClassId.IfcRelAssociates != isItem.ClassId())
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, isItem.Database, isItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, isItem.Database, isItem.Description, itemAddOns))
                return false;
            if (!callAsAddOn)
                if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, isItem.Database, isItem.RelatedObjects, itemAddOns))
                    return false;
            var thisMyAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisMyAddOn)) ? thisMyAddOn : null;
            var itemMyAddOns = (itemAddOns != null && itemAddOns.TryGetValue(isItem.IfcId, out var itemMyAddOn)) ? itemMyAddOn : null;
            return Database.DeepEqualsExpressSet(thisMyAddOns, thisAddOns, isItem.Database, itemMyAddOns, itemAddOns, true);
        }
    }
}
