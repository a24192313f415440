using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelCoversSpaces : IfcRelConnects
    {
        #region IfcRelCoversSpaces Attributes

        /// <summary>
        /// Single space reference; most readers check that Data is DataEntry.Value and that the id
        /// is not null before using Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingSpace;
        /// <summary>
        /// Covering references; the collection itself may be null and may hold null ids, which
        /// every enumerator below skips.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedCoverings;

        #endregion IfcRelCoversSpaces Attributes

        #region IfcElement Implementation

        public override IfcClassId ClassId() { return IfcClassId.IfcRelCoversSpaces; }

        #endregion IfcElement Implementation

        #region IfcRelCoversSpaces Constructor

        /// <summary>
        /// Computes the content hash before the base constructor runs, then calls AddToDatabase
        /// only after both fields are assigned, so the object is complete when the database sees
        /// it.
        /// </summary>
        public IfcRelCoversSpaces(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedCoverings_6)) { AddToDatabase(); }
        /// <summary>
        /// Stores fields only and does not touch the database; the hash covers Name, Description
        /// and both relationship fields but not GlobalId or OwnerHistory, matching what SameContent
        /// compares.
        /// </summary>
        private IfcRelCoversSpaces(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingSpace = relatingSpace_5;
            RelatedCoverings = relatedCoverings_6;
        }

        public static IfcRelCoversSpaces Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
        {
            // A guid already in the database throws before any id is allocated, so a failed Spawn
            // leaves the database unchanged.
            if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcRelCoversSpaces.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one past the current maximum, e.g. a maximum of 41 gives id 42.
            return new IfcRelCoversSpaces(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6);
        }

        /// <summary>
        /// Index 0 of data is not read; the global id arrives already parsed as globalId_1. Fields
        /// past the end of data are read as "$", e.g. with data.Count of 5 the coverings come from
        /// "$". A field that fails to parse logs a warning, falls back to a Null entry and clears
        /// success, but the object is still built and added.
        /// </summary>
        public static (bool success, IfcBase) TryRelCoversSpacesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifcDataStr;
            bool success = true;
            ifcDataStr = 1 < data.Count ? data[1] : "$";                               // OwnerHistory
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelCoversSpaces {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 2 < data.Count ? data[2] : "$";                               // Name
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelCoversSpaces {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 3 < data.Count ? data[3] : "$";                               // Description
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelCoversSpaces {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 4 < data.Count ? data[4] : "$";                               // RelatingSpace
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> relatingSpace_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelCoversSpaces {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 5 < data.Count ? data[5] : "$";                               // RelatedCoverings
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelCoversSpaces {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {ifcDataStr}");
                // The fallback keeps a non-null empty collection under a Null flag, so code that
                // skips the Data check still sees no coverings.
                relatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }


            return (success, new IfcRelCoversSpaces(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6));
        }

        /// <summary>
        /// Name and Description go through SelectToIfcString with the database, the other fields
        /// through ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRELCOVERSSPACES(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                               + ImportIO.ToIfcString(OwnerHistory) + ","
                                               + ImportIO.SelectToIfcString(Name, Database) + ","
                                               + ImportIO.SelectToIfcString(Description, Database) + ","
                                               + ImportIO.ToIfcString(RelatingSpace) + ","
                                               + ImportIO.ToIfcString(RelatedCoverings) + ");";
        }
        #endregion IfcRelCoversSpaces Constructor

        #region IfcRelConnects Implementation
        /// <summary>
        /// Returns Value without checking Data, so an entry from the parse fallback yields
        /// IfcId.Null.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingSpace.Value; }

        /// <summary>
        /// Yields nothing unless the entry holds a value and a non-null collection; duplicate ids
        /// are yielded as many times as they appear.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedCoverings.Data == DataEntry.Value)
                if (RelatedCoverings.Value != null)
                    foreach (var element in RelatedCoverings.Value.Where(id => !id.IsNull))
                        yield return element;
        }

        /// <summary>
        /// Yields the base ids first, then the space, then the coverings, leaving out null ids at
        /// each step.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (RelatingSpace.Data == DataEntry.Value)
            {
                var value = RelatingSpace.Value;
                if (!value.IsNull) yield return RelatingSpace.Value;
            }
            if (RelatedCoverings.Data == DataEntry.Value)
                if (RelatedCoverings.Value != null)
                    foreach (var element in RelatedCoverings.Value.Where(id => !id.IsNull))
                        yield return element;
        }

        /// <summary>
        /// Every reference, including this object's own id, is remapped through map; GlobalId is
        /// kept, and the constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatingSpace_5 = RelatingSpace.IfcIdCopy(map);
            var relatedCoverings_6 = RelatedCoverings.IfcIdCopy(map);
            new IfcRelCoversSpaces(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedCoverings_6);
        }

        /// <summary>
        /// Returns IfcId.Null after removing this object when the space or all coverings are gone,
        /// null when nothing changed, or the id of a rebuilt object. Example: coverings {5,6,7}
        /// with deprecations {6} removes this object and creates one with {5,7}, a new max+1 id and
        /// the same GlobalId.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool changed = false;
            if (RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull || deprecations.Contains(RelatingSpace.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }

            Entry<ReadOnlyCollection<IfcId>> newRelatedCoverings = RelatedCoverings;
            if (RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null || RelatedCoverings.Value.Count == 0 || RelatedCoverings.Value.All(id => deprecations.Contains(id))) { Database.RemoveObject(IfcId); return IfcId.Null; }
            else if (RelatedCoverings.Value.Any(id => deprecations.Contains(id))) { newRelatedCoverings = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedCoverings.Value.Where(id => !deprecations.Contains(id)).ToArray())); changed = true; }

            // No covering was deprecated, so the object stays as it is.
            if (!changed) return null;

            Database.RemoveObject(IfcId);
            return new IfcRelCoversSpaces(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingSpace, newRelatedCoverings).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality to the content check of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelCoversSpaces itemCast)
                    if (GlobalId == itemCast.GlobalId && OwnerHistory == itemCast.OwnerHistory) return SameContent(itemCast);
            return false;
        }

        /// <summary>
        /// The coverings go through ContentEqualsExpressSet, the comparison counterpart of
        /// AddExpressSet in ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelCoversSpaces itemCast)
                    if (Name == itemCast.Name && Description == itemCast.Description)
                        if (RelatingSpace == itemCast.RelatingSpace)
                            return RelatedCoverings.ContentEqualsExpressSet(itemCast.RelatedCoverings);
            return false;
        }

        /// <summary>
        /// Hashes the same four fields that SameContent compares, in the same order, and returns
        /// crc.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingSpace_5);
            crc.AddExpressSet(relatedCoverings_6);
            return crc.Inverse;
        }

        #endregion IfcRelConnects Implementation

        #region IfcProduct Implementation
        /// <summary>
        /// Yields nothing: this relationship lists no object it is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        #endregion IfcProduct Implementation

        #region DeepComparer Methods

        /// <summary>
        /// Hashes the referenced objects through Database rather than the raw ids, then mixes in
        /// the hash of the add-ons recorded for this id; callAsAddOn does not change the result
        /// here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, RelatingSpace, addOns);
            hash.AddDeepHashExpressSet(Database, RelatedCoverings, addOns);
            // A null map or no entry for this id passes null as the add-on list.
            var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order DeepHash hashes them and stops at the first mismatch;
        /// each side resolves its references in its own database with its own add-on map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcRelCoversSpaces itemCast)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, itemCast.Database, itemCast.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemCast.Database, itemCast.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingSpace, thisAddOns, itemCast.Database, itemCast.RelatingSpace, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(RelatedCoverings, thisAddOns, itemCast.Database, itemCast.RelatedCoverings, itemAddOns)) return false;
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
            var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(itemCast.IfcId, out var addOns2_) ? addOns2_ : null;
            return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, itemCast.Database, itemAddOns2, itemAddOns, true);
        }
        #endregion DeepComparer Methods
    }
}
