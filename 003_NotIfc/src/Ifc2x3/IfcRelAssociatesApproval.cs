/*
 * Models an association relationship that ties a set of related objects to one relating approval,
 * and keeps it consistent as the database changes. Instances come from file parsing, from Spawn,
 * or from copying into another database; the public constructor computes the content hash and then
 * registers the object. After construction, the object serves export, shallow and deep comparison,
 * and deprecation handling. The deep comparisons take add-on maps keyed by object id.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssociatesApproval : IfcRelAssociates
    {
        /// <summary>
        /// Id of the relating approval; Data tells whether a value is actually set.
        /// </summary>
        public readonly Entry<IfcId> RelatingApproval;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesApproval; }

        /// <summary>
        /// The content hash is built from the same four fields that SameContent compares. The
        /// object is added to the database only once the private constructor has stored
        /// RelatingApproval.
        /// </summary>
        public IfcRelAssociatesApproval(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingApproval_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingApproval_6)) { AddToDatabase(); }

        private IfcRelAssociatesApproval(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingApproval_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingApproval = relatingApproval_6;
        }

        /// <summary>
        /// Duplicate GlobalIds are refused with an exception. Otherwise, the new id is one past the
        /// database's current maximum, so a maximum of 99 yields id 100.
        /// </summary>
        public static IfcRelAssociatesApproval Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingApproval_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRelAssociatesApproval.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelAssociatesApproval(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
        }

        /// <summary>
        /// Reads indices 1 to 5 of data, with any index at or past data.Count taken as "$". Each
        /// failed parse logs an error, clears success and falls back to a Null entry, or to an
        /// empty collection for RelatedObjects. The object is built either way, so callers must
        /// check the returned flag.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesApprovalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string parse;
            parse = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesApproval " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parse);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            parse = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> relatingApproval_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                relatingApproval_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new IfcRelAssociatesApproval(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6));
        }

        /// <summary>
        /// Emits the attributes in file order. Only Name and Description are resolved through the
        /// database with SelectToIfcString.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCRELASSOCIATESAPPROVAL(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + "," + RelatingApproval.ToIfcString() + ");"; }

        /// <summary>
        /// Reads Value directly, even when RelatingApproval has no value set.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingApproval.Value; }

        /// <summary>
        /// Lazily yields the non-null related ids, and yields none when the collection is unset or
        /// null.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) { foreach (IfcId value in RelatedObjects.Value.Where(id => !id.IsNull)) { yield return value; } } }

        /// <summary>
        /// The base class's referenced ids come first, and then RelatingApproval is added only when
        /// it holds a non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId result in base.ReferencedIfcIds())
                yield return result;
            if (RelatingApproval.Data == DataEntry.Value) { IfcId id = RelatingApproval.Value; if (!id.IsNull) { yield return RelatingApproval.Value; } }
        }

        /// <summary>
        /// Remaps every id through map, keeps GlobalId unchanged, and lets the constructor add the
        /// copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId i0 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> i1 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> i3 = Name.IfcIdCopy(map);
            Entry<IfcId> i4 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> i5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> i6 = RelatingApproval.IfcIdCopy(map);
            new IfcRelAssociatesApproval(other, i0, GlobalId, i1, i3, i4, i5, i6);
        }

        /// <summary>
        /// Result convention: IfcId.Null means the relationship was deleted, null means nothing
        /// changed, and any other id is the rebuilt replacement. For example, related {#7,#8,#9}
        /// with deprecations {#8} becomes a new object with {#7,#9}.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            // Filter RelatedObjects against deprecations.
            bool adjustTemplate = false;
            // No related objects would remain, so the relationship is removed.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId); return IfcId.Null;
            }
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects;
            // Some but not all related ids are deprecated. The survivors are kept in their
            // original order, and the object is marked for rebuilding.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                adjustTemplate = true;
            }
            // Filter the relationship object against deprecations.
            if (RelatingApproval.Data != DataEntry.Value || RelatingApproval.Value.IsNull || deprecations.Contains(RelatingApproval.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
            // Finalize.
            if (!adjustTemplate) return null;
            // Removal happens before the replacement is constructed, and the replacement carries
            // the same GlobalId and descriptive fields under a new id.
            Database.RemoveObject(IfcId);
            return new IfcRelAssociatesApproval(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingApproval).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality on top of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) { return item is IfcRelAssociatesApproval && GlobalId == ((IfcRelAssociatesApproval)item).GlobalId && OwnerHistory == ((IfcRelAssociatesApproval)item).OwnerHistory && SameContent(((IfcRelAssociatesApproval)item)); }

        /// <summary>
        /// Single-id fields use ==, while RelatedObjects uses the EXPRESS-set content comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item) { return item is IfcRelAssociatesApproval && Name == ((IfcRelAssociatesApproval)item).Name && Description == ((IfcRelAssociatesApproval)item).Description && RelatedObjects.ContentEqualsExpressSet(((IfcRelAssociatesApproval)item).RelatedObjects) && RelatingApproval == ((IfcRelAssociatesApproval)item).RelatingApproval; }

        /// <summary>
        /// Inverted CRC-32 over Name, Description, the related set through AddExpressSet, and
        /// RelatingApproval.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingApproval_6)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3); crc32.Add(description_4); crc32.AddExpressSet(relatedObjects_5); crc32.Add(relatingApproval_6);
            return crc32.Inverse;
        }

        /// <summary>
        /// The non-null related ids, meaning the objects this relationship hangs off as an add-on,
        /// or an empty sequence when unset.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// An add-on call skips RelatedObjects. The hash of this object's own add-on list, found
        /// under its IfcId in addOns, is always mixed in, with null when the list is absent.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32(); crc32.AddDeepHash(Database, Name, addOns); crc32.AddDeepHash(Database, Description, addOns); if (!callAsAddOn) crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns); crc32.AddDeepHash(Database, RelatingApproval, addOns);
            List<IfcId> addOn0 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> r0) ? r0 : null; crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn0, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Follows the same field order and callAsAddOn rule as DeepHash. It stops at the first
        /// unequal field, then compares the two objects' add-on lists, each looked up in its own
        /// map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null || !(item is IfcRelAssociatesApproval)) return false;
            var i = (IfcRelAssociatesApproval)item;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, i.Database, i.RelatedObjects, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingApproval, thisAddOns, i.Database, i.RelatingApproval, itemAddOns)) return false;
            List<IfcId> thisAddOn0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> r0) ? r0 : null;
            List<IfcId> itemAddOn0 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> r1) ? r1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn0, thisAddOns, i.Database, itemAddOn0, itemAddOns, true);
        }
    }
}
