/*
 * Models an association relationship that links a set of related objects to a single relating
 * applied-value entry, and moves it through its lifecycle. Objects are built from parsed file
 * fields, created fresh by Spawn, or copied into another database; the public constructor
 * registers each one with its database. Once built, the object can be written back as a file line,
 * compared shallowly through its content hash, SameData and SameContent, or deeply through
 * DeepHash and DeepEquals with add-on maps. RespawnRelationship prunes deprecated ids and either
 * keeps, removes or rebuilds the relationship.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssociatesAppliedValue : IfcRelAssociates
    {
        /// <summary>
        /// Id of the relating applied value; it is only meaningful when its Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingAppliedValue;

        /// <summary>
        /// The hash covers Name, Description, RelatedObjects and RelatingAppliedValue, which are
        /// the same fields SameContent compares; GlobalId and OwnerHistory are left out.
        /// AddToDatabase runs only after the private constructor has set RelatingAppliedValue, so
        /// the object is complete when it is registered.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesAppliedValue; }

        public IfcRelAssociatesAppliedValue(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingAppliedValue_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingAppliedValue_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingAppliedValue_6)) { AddToDatabase(); }

        private IfcRelAssociatesAppliedValue(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingAppliedValue_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingAppliedValue = relatingAppliedValue_6;
        }

        /// <summary>
        /// Creates a new relationship with a fresh id, one above the database's current maximum: if
        /// MaxIfcId() returns 41, the new object gets 42. It throws if the database already holds
        /// an object with this GlobalId.
        /// </summary>
        public static IfcRelAssociatesAppliedValue Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingAppliedValue_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRelAssociatesAppliedValue.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelAssociatesAppliedValue(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingAppliedValue_6);
        }

        /// <summary>
        /// Parses fields 1 to 5 of data; field 0 is not read here, because the GlobalId arrives
        /// already parsed. A missing field is read as "$". If data has 4 elements, fields 4 and 5
        /// both become "$". A field that fails to parse is logged as an error and replaced with a
        /// Null entry, and the object is still constructed and registered. The returned bool tells
        /// the caller whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesAppliedValueFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string parse;
            parse = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesAppliedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesAppliedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesAppliedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            parse = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesAppliedValue " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parse);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            parse = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(parse, out Entry<IfcId> relatingAppliedValue_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcRelAssociatesAppliedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
                relatingAppliedValue_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (success, new IfcRelAssociatesAppliedValue(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingAppliedValue_6));
        }

        /// <summary>
        /// Writes one file line in attribute order. Name and Description go through
        /// SelectToIfcString with the database, while the other fields use plain ToIfcString.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCRELASSOCIATESAPPLIEDVALUE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + "," + RelatingAppliedValue.ToIfcString() + ");"; }

        /// <summary>
        /// Returns Value without checking Data, so a non-Value entry gives whatever id it holds.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingAppliedValue.Value; }

        /// <summary>
        /// Yields nothing unless RelatedObjects holds a value, and skips null ids inside the
        /// collection.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) { foreach (IfcId value in RelatedObjects.Value.Where(id => !id.IsNull)) { yield return value; } } }

        /// <summary>
        /// Adds the relating applied value to the base class's references, but only when it is set
        /// and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId result in base.ReferencedIfcIds())
                yield return result;
            if (RelatingAppliedValue.Data == DataEntry.Value) { IfcId id = RelatingAppliedValue.Value; if (!id.IsNull) { yield return RelatingAppliedValue.Value; } }
        }

        /// <summary>
        /// Each id, including this object's own, is translated through map, while GlobalId is
        /// carried over unchanged. The public constructor registers the copy in other, not in this
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId i0 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> i1 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> i3 = Name.IfcIdCopy(map);
            Entry<IfcId> i4 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> i5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> i6 = RelatingAppliedValue.IfcIdCopy(map);
            new IfcRelAssociatesAppliedValue(other, i0, GlobalId, i1, i3, i4, i5, i6);
        }

        /// <summary>
        /// Has three outcomes. It returns IfcId.Null when it removes the relationship, null when it
        /// leaves it untouched, and the new id when it rebuilds it. For example, with related
        /// {#5,#6} and deprecations {#6}, the object is removed and rebuilt with {#5}. With
        /// deprecations {#5,#6}, it is removed.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            // Filter RelatedObjects against deprecations.
            bool adjustTemplate = false;
            // An unset, empty or fully deprecated related set leaves nothing to relate, so the
            // relationship is deleted.
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId); return IfcId.Null;
            }
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                adjustTemplate = true;
            }
            // Filter the relationship object against deprecations.
            if (RelatingAppliedValue.Data != DataEntry.Value || RelatingAppliedValue.Value.IsNull || deprecations.Contains(RelatingAppliedValue.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
            // Finalize.
            if (!adjustTemplate) return null;
            // The old object is removed first, and its replacement keeps the same GlobalId,
            // OwnerHistory, Name and Description under a new id.
            Database.RemoveObject(IfcId);
            return new IfcRelAssociatesAppliedValue(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingAppliedValue).IfcId;
        }

        /// <summary>
        /// Strictest comparison. It is SameContent plus equal GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item) { return item is IfcRelAssociatesAppliedValue && GlobalId == ((IfcRelAssociatesAppliedValue)item).GlobalId && OwnerHistory == ((IfcRelAssociatesAppliedValue)item).OwnerHistory && SameContent(((IfcRelAssociatesAppliedValue)item)); }

        /// <summary>
        /// RelatedObjects is compared as an EXPRESS set, through ContentEqualsExpressSet, rather
        /// than with ==, unlike the single-id fields.
        /// </summary>
        public override bool SameContent(IIfcBase item) { return item is IfcRelAssociatesAppliedValue && Name == ((IfcRelAssociatesAppliedValue)item).Name && Description == ((IfcRelAssociatesAppliedValue)item).Description && RelatedObjects.ContentEqualsExpressSet(((IfcRelAssociatesAppliedValue)item).RelatedObjects) && RelatingAppliedValue == ((IfcRelAssociatesAppliedValue)item).RelatingAppliedValue; }

        /// <summary>
        /// Returns the inverted CRC-32 over the content fields, with the related objects added
        /// through the set-specific AddExpressSet.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingAppliedValue_6)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3); crc32.Add(description_4); crc32.AddExpressSet(relatedObjects_5); crc32.Add(relatingAppliedValue_6);
            return crc32.Inverse;
        }

        /// <summary>
        /// Gives the ids this relationship is attached to as an add-on, which are its non-null
        /// related objects, or an empty sequence when none are set.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ? RelatedObjects.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// When callAsAddOn is true, RelatedObjects is left out of the hash. The final step mixes
        /// in the hash of this object's own add-on list, looked up by its IfcId, and an absent list
        /// is passed on as null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32(); crc32.AddDeepHash(Database, Name, addOns); crc32.AddDeepHash(Database, Description, addOns); if (!callAsAddOn) crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns); crc32.AddDeepHash(Database, RelatingAppliedValue, addOns);
            List<IfcId> addOn0 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> r0) ? r0 : null; crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn0, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field, so objects that compare equal here also hash alike
        /// there. It returns false on the first mismatch, and each side's add-on list is looked up
        /// by its own IfcId in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null || !(item is IfcRelAssociatesAppliedValue)) return false;
            var i = (IfcRelAssociatesAppliedValue)item;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, i.Database, i.RelatedObjects, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingAppliedValue, thisAddOns, i.Database, i.RelatingAppliedValue, itemAddOns)) return false;
            List<IfcId> thisAddOn0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> r0) ? r0 : null;
            List<IfcId> itemAddOn0 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> r1) ? r1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn0, thisAddOns, i.Database, itemAddOn0, itemAddOns, true);
        }
    }
}
