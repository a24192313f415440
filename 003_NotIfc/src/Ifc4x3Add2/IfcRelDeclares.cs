/*
 * Models a relationship from one context id to a set of definition ids, held as readonly entries
 * of an IfcDatabase. Objects come from Spawn for new data, from TryRelDeclaresFromIfcString for
 * parsed records, or from AddCopyTo when copying into another database; each path ends in the
 * public constructor, which hashes the content fields and then calls AddToDatabase. Unlike a
 * relationship with plain id lists, the definitions are parsed and written as SELECT values using
 * the database. AddOnTo marks every definition as carrying this relationship as an add-on, and the
 * deep comparison leaves the definitions out when called in that add-on role.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcRelDeclares : IfcRelationship
    {
        #region IfcRelDeclares Attributes

        /// <summary>
        /// Single context reference; most readers check that Data is DataEntry.Value and that the
        /// id is not null before using Value.
        /// </summary>
        public readonly Entry<IfcId> RelatingContext;
        /// <summary>
        /// Definition references; the collection may be null and may hold null ids, which every
        /// enumerator below skips.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedDefinitions;

        #endregion IfcRelDeclares Attributes

        #region IfcElement Implementation

        public override IfcClassId ClassId() { return IfcClassId.IfcRelDeclares; }

        #endregion IfcElement Implementation

        #region IfcRelDeclares Constructor

        /// <summary>
        /// Computes the content hash before the base constructor runs, then calls AddToDatabase
        /// only after both fields are assigned.
        /// </summary>
        public IfcRelDeclares(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingContext_5, Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6, ComputeContentHash(name_3, description_4, relatingContext_5, relatedDefinitions_6)) { AddToDatabase(); }
        /// <summary>
        /// Stores fields only and does not touch the database; the hash leaves out GlobalId and
        /// OwnerHistory, matching SameContent.
        /// </summary>
        private IfcRelDeclares(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingContext_5, Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingContext = relatingContext_5;
            RelatedDefinitions = relatedDefinitions_6;
        }

        public static IfcRelDeclares Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingContext_5, Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6)
        {
            // A guid already in the database throws before any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcRelDeclares.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one past the current maximum, e.g. a maximum of 99 gives id 100.
            return new IfcRelDeclares(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6);
        }

        /// <summary>
        /// Index 0 of data is not read; the global id arrives as globalId_1. Fields past the end of
        /// data are read as "$". Each failed field logs a warning, falls back to a Null entry and
        /// clears success, yet the object is still built and added.
        /// </summary>
        public static (bool success, IfcBase) TryRelDeclaresFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifcDataStr;
            bool success = true;
            ifcDataStr = 1 < data.Count ? data[1] : "$";                               // OwnerHistory
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelDeclares {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 2 < data.Count ? data[2] : "$";                               // Name
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelDeclares {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 3 < data.Count ? data[3] : "$";                               // Description
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelDeclares {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 4 < data.Count ? data[4] : "$";                               // RelatingContext
            if (!ImportIO.TryFromIfcString(ifcDataStr, out Entry<IfcId> relatingContext_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelDeclares {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcDataStr}");
                relatingContext_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            ifcDataStr = 5 < data.Count ? data[5] : "$";                               // RelatedDefinitions
            // Parsed as a SELECT with the database, unlike the other fields, and written back with
            // SelectToIfcString in ToString.
            if (!ImportIO.TrySelectFromIfcString(ifcDataStr, database, out Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcRelDeclares {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcDataStr}");
                // The fallback keeps a non-null empty collection under a Null flag.
                relatedDefinitions_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }


            return (success, new IfcRelDeclares(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6));
        }

        /// <summary>
        /// Field order matches the parser; Name, Description and the definitions are written
        /// through SelectToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRELDECLARES(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                               + ImportIO.ToIfcString(OwnerHistory) + ","
                                               + ImportIO.SelectToIfcString(Name, Database) + ","
                                               + ImportIO.SelectToIfcString(Description, Database) + ","
                                               + ImportIO.ToIfcString(RelatingContext) + ","
                                               + ImportIO.SelectToIfcString(RelatedDefinitions, Database) + ");";
        }
        #endregion IfcRelDeclares Constructor

        #region IfcRelConnects Implementation
        /// <summary>
        /// Returns Value without checking Data, so an entry from the parse fallback yields
        /// IfcId.Null.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingContext.Value; }

        /// <summary>
        /// Yields nothing unless the entry holds a value and a non-null collection; duplicates are
        /// yielded as they appear.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedDefinitions.Data == DataEntry.Value)
                if (RelatedDefinitions.Value != null)
                    foreach (var element in RelatedDefinitions.Value.Where(id => !id.IsNull))
                        yield return element;
        }

        /// <summary>
        /// Yields base ids first, then the context, then the definitions, leaving out null ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (RelatingContext.Data == DataEntry.Value)
            {
                var value = RelatingContext.Value;
                if (!value.IsNull) yield return RelatingContext.Value;
            }
            if (RelatedDefinitions.Data == DataEntry.Value)
                if (RelatedDefinitions.Value != null)
                    foreach (var element in RelatedDefinitions.Value.Where(id => !id.IsNull))
                        yield return element;
        }

        /// <summary>
        /// Every reference and this object's own id are remapped through map; GlobalId is kept, and
        /// the constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var relatingContext_5 = RelatingContext.IfcIdCopy(map);
            var relatedDefinitions_6 = RelatedDefinitions.IfcIdCopy(map);
            new IfcRelDeclares(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, relatingContext_5, relatedDefinitions_6);
        }

        /// <summary>
        /// Returns IfcId.Null after removing this object when the context or all definitions are
        /// gone, null when nothing changed, or the id of a rebuilt object. Example: definitions
        /// {8,9} with deprecations {9} removes this object and creates one holding {8} under a new
        /// max+1 id with the same GlobalId.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool changed = false;
            if (RelatingContext.Data != DataEntry.Value || RelatingContext.Value.IsNull || deprecations.Contains(RelatingContext.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }

            Entry<ReadOnlyCollection<IfcId>> newRelatedDefinitions = RelatedDefinitions;
            if (RelatedDefinitions.Data != DataEntry.Value || RelatedDefinitions.Value == null || RelatedDefinitions.Value.Count == 0 || RelatedDefinitions.Value.All(id => deprecations.Contains(id))) { Database.RemoveObject(IfcId); return IfcId.Null; }
            else if (RelatedDefinitions.Value.Any(id => deprecations.Contains(id))) { newRelatedDefinitions = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedDefinitions.Value.Where(id => !deprecations.Contains(id)).ToArray())); changed = true; }

            // No definition was deprecated, so the object stays as it is.
            if (!changed) return null;

            Database.RemoveObject(IfcId);
            return new IfcRelDeclares(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingContext, newRelatedDefinitions).IfcId;
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality to the content check of SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelDeclares itemCast)
                    if (GlobalId == itemCast.GlobalId && OwnerHistory == itemCast.OwnerHistory) return SameContent(itemCast);
            return false;
        }

        /// <summary>
        /// The definitions go through ContentEqualsExpressSet, the comparison counterpart of
        /// AddExpressSet in ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcRelDeclares itemCast)
                    if (Name == itemCast.Name && Description == itemCast.Description)
                        if (RelatingContext == itemCast.RelatingContext)
                            return RelatedDefinitions.ContentEqualsExpressSet(itemCast.RelatedDefinitions);
            return false;
        }

        /// <summary>
        /// Hashes the same four fields that SameContent compares, in the same order, and returns
        /// crc.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingContext_5, Entry<ReadOnlyCollection<IfcId>> relatedDefinitions_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingContext_5);
            crc.AddExpressSet(relatedDefinitions_6);
            return crc.Inverse;
        }

        #endregion IfcRelConnects Implementation

        #region IfcRelationship Overrides
        /// <summary>
        /// Each non-null definition id is reported as an object this relationship is an add-on to;
        /// a Null entry or null collection yields none.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedDefinitions.Data != DataEntry.Value) { yield break; }
            if (RelatedDefinitions.Value == null) { yield break; }
            foreach (var id in RelatedDefinitions.Value.Where(id => !id.IsNull)) yield return id;
        }

        #endregion IfcRelationship Overrides

        #region IfcObjectDefinition Implementation
        // AddOnTo in IfcRelDeclares.
        #endregion IfcObjectDefinition Implementation

        #region DeepComparer Methods

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Hashes referenced objects through Database rather than raw ids.
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, RelatingContext, addOns);
            // When hashed in the add-on role, the definitions are left out, so the hash depends on
            // name, description, context and this object's own add-ons only.
            if (!callAsAddOn) hash.AddDeepHashExpressSet(Database, RelatedDefinitions, addOns);
            // A null map or no entry for this id passes null as the add-on list.
            var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order DeepHash hashes them and stops at the first mismatch;
        /// each side uses its own database and add-on map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcRelDeclares itemCast)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, itemCast.Database, itemCast.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemCast.Database, itemCast.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingContext, thisAddOns, itemCast.Database, itemCast.RelatingContext, itemAddOns)) return false;
            // Skips the definitions in the add-on role, matching the skip in DeepHash so equal
            // objects still hash alike.
            if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedDefinitions, thisAddOns, itemCast.Database, itemCast.RelatedDefinitions, itemAddOns)) return false;
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns_) ? addOns_ : null;
            var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(itemCast.IfcId, out var addOns2_) ? addOns2_ : null;
            return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, itemCast.Database, itemAddOns2, itemAddOns, true);
        }
        #endregion DeepComparer Methods
    }
}
