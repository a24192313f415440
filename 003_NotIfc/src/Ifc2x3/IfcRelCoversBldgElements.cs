/*
 * Models one covering relationship: a building element id that is covered and a set of covering
 * ids, plus the inherited GlobalId, OwnerHistory, Name and Description. Objects are created by
 * Spawn with the next free id, by TryRelCoversBldgElementsFromIfcString from attribute strings, or
 * by AddCopyTo into another database with remapped ids. All three go through the public
 * constructor, which hashes the content and registers the object. ToString serialises the object
 * as one IFCRELCOVERSBLDGELEMENTS line. RespawnRelationship removes or rebuilds the object when
 * ids it refers to are deprecated, and the Same and Deep methods handle shallow and
 * reference-following comparison.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelCoversBldgElements : IfcRelConnects
    {
        /// <summary>
        /// Id of the building element being covered, reported by GetRelatingObjectId.
        /// </summary>
        public readonly Entry<IfcId> RelatingBuildingElement;
        
        /// <summary>
        /// Ids of the coverings; Data tells whether the set is present, and null ids inside it are
        /// skipped when enumerating.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedCoverings;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelCoversBldgElements;
        }

        
        /// <summary>
        /// Hashes Name, Description, RelatingBuildingElement and RelatedCoverings, hands the hash
        /// to the base through the private constructor, and calls AddToDatabase once both fields
        /// are set. Unlike Spawn, it accepts a GlobalId that is already in use.
        /// </summary>
        public
        IfcRelCoversBldgElements(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6) :
            this(database, id,globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6, 
                ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedCoverings_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only assigns fields; registration is left to the public constructor that chains here.
        /// </summary>
        private
        IfcRelCoversBldgElements(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash) : 
            base(database, id,globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatingBuildingElement = relatingBuildingElement_5;
            RelatedCoverings  = relatedCoverings_6;
        }

        /// <summary>
        /// Refuses a GlobalId the database already knows, then uses the current maximum id plus
        /// one, for example #43 when the highest id is #42.
        /// </summary>
        public static IfcRelCoversBldgElements Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcRelCoversBldgElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelCoversBldgElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6);
        }

        /// <summary>
        /// Attribute positions 1 to 5 are parsed in order, with position 0 skipped because the
        /// GlobalId is already supplied, and absent positions treated as "$". Each unparsable field
        /// is reported, replaced by a Null entry and clears success, but the object is still
        /// constructed and added to the database.
        /// </summary>
        public static (bool, IfcBase) TryRelCoversBldgElementsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            
            // parse ownerHistory_2
            var str = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelCoversBldgElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse name_3
            str = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelCoversBldgElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse description_4
            str = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelCoversBldgElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse relatingBuildingElement_5
            str = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingBuildingElement_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelCoversBldgElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse relatedCoverings_6
            str = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelCoversBldgElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
                // Falls back to the shared empty collection instead of a null collection, with
                // Data set to Null.
                relatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // Goes through the public constructor, so the object is registered even when success
            // is false.
            return (success, new IfcRelCoversBldgElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6));
        }

        /// <summary>
        /// Only Name and Description are written with SelectToIfcString and the database; attribute
        /// order follows the parse order on import.
        /// </summary>
        public override string ToString()
        {
            return 
                ImportIO.ToIfcString(IfcId)+"= IFCRELCOVERSBLDGELEMENTS("+
                global::ImportIO.ToIfcString(this.GlobalId)+","+
                ImportIO.ToIfcString(this.OwnerHistory)+","+
                ImportIO.SelectToIfcString(this.Name, Database)+","+
                ImportIO.SelectToIfcString(this.Description, Database)+","+
                ImportIO.ToIfcString(this.RelatingBuildingElement)+","+
                ImportIO.ToIfcString(this.RelatedCoverings)+
            ");";
        }

        /// <summary>
        /// Gives RelatingBuildingElement.Value without looking at Data, so an absent entry returns
        /// its stored id, such as IfcId.Null after a failed parse.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return this.RelatingBuildingElement.Value;
        }

        /// <summary>
        /// Empty when the set is absent or null; null ids inside are dropped, so {#8, null} yields
        /// only #8.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (this.RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
            {
                foreach (var id in RelatedCoverings.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Returns all IfcId referenced by this instance, including those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Order of results: base references, then the relating building element if set and
            // non-null, then each non-null covering.
            foreach (var itr in base.ReferencedIfcIds())
                yield return itr;

            if (this.RelatingBuildingElement.Data == DataEntry.Value)
            {
                var id = RelatingBuildingElement.Value;
                if (!id.IsNull)
                    yield return RelatingBuildingElement.Value;
            }

            if (this.RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
            {
                foreach (var id in RelatedCoverings.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Maps this object's id and every referenced id through map, keeps GlobalId, and registers
        /// the copy in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Obtevia.QGuid globalId_1 = this.GlobalId;
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> relatingBuildingElement_5 = this.RelatingBuildingElement.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6 = this.RelatedCoverings.IfcIdCopy(map);
            new IfcRelCoversBldgElements(other, ifcId,globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6);
        }

        /// <summary>
        /// Returns IfcId.Null after removing the relationship, null when no referenced id is
        /// deprecated, or the id of a rebuilt replacement. With RelatedCoverings {#10,#11} and
        /// deprecations {#11}, it rebuilds with {#10}. With deprecations {#10,#11} or {#9}, where
        /// #9 is the building element, it removes the object.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var relativeChanges = false;
            // A relationship without a live covered element is dropped, whatever its coverings
            // hold.
            if (RelatingBuildingElement.Data != DataEntry.Value || RelatingBuildingElement.Value.IsNull || deprecations.Contains(RelatingBuildingElement.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // An absent, empty or fully deprecated covering set also drops the relationship.
            if (RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null || RelatedCoverings.Value.Count == 0 || RelatedCoverings.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // Only a partly deprecated set produces a filtered copy and marks the relationship as
            // changed.
            var relatedCoverings_6 = RelatedCoverings;
            if (RelatedCoverings.Value.Any(id => deprecations.Contains(id)))
            {
                relatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedCoverings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                relativeChanges = true;
            }

            // Nothing deprecated is referenced, so the object stays under its current id.
            if (!relativeChanges)
                return null;

            // Removal comes first, so the old and new objects never share a GlobalId in the
            // database at the same time; the replacement takes a new id past the maximum.
            Database.RemoveObject(IfcId);
            return new IfcRelCoversBldgElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingBuildingElement, relatedCoverings_6).IfcId;
        }

        /// <summary>
        /// Matches type, GlobalId and OwnerHistory first, then checks the remaining attributes
        /// through SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelCoversBldgElements other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                return SameContent(other);
            
            return false;
        }

        /// <summary>
        /// The covering set is compared with ContentEqualsExpressSet rather than ==; GlobalId and
        /// OwnerHistory play no part here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelCoversBldgElements other 
                && Name == other.Name
                && Description == other.Description
                && RelatingBuildingElement == other.RelatingBuildingElement
                && this.RelatedCoverings.ContentEqualsExpressSet(other.RelatedCoverings)
           )
                return true;

            return false;
        }

        /// <summary>
        /// Covers exactly the attributes SameContent compares, adding RelatedCoverings with
        /// AddExpressSet; the value feeds the base constructor.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, relatingBuildingElement_5);
            ImportExtensions.AddExpressSet(crc, relatedCoverings_6);
            return crc.Inverse;
        }

        /// <summary>
        /// Reports no objects for this relationship to attach to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Deep hashes the four content attributes, then adds the set hash of the add-on list
        /// stored under this IfcId, or of null when addOns has no entry; GlobalId and OwnerHistory
        /// are not included.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHash(this.Database, this.RelatingBuildingElement, addOns);
            crc.AddDeepHashExpressSet(this.Database, this.RelatedCoverings, addOns);
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var myList) ? myList : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            // Compares attributes through each side's database first; add-on lists are fetched by
            // each object's own id and compared as sets only when every attribute matched.
            if (item is IfcRelCoversBldgElements other &&
                this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns) &&
                this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns) &&
                this.Database.DeepEquals(this.RelatingBuildingElement, thisAddOns, other.Database, other.RelatingBuildingElement, itemAddOns) &&
                this.Database.DeepEqualsExpressSet(this.RelatedCoverings, thisAddOns, other.Database, other.RelatedCoverings, itemAddOns) &&
                true)
            {
                var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var myList) ? myList : null;
                var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
                var r = SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
                return r;
            }
            return false;
        }
    }
}
