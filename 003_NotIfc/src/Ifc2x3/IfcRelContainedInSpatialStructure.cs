/*
 * Models one covering relationship: one building element id that is covered, a set of covering
 * ids, and the inherited GlobalId, OwnerHistory, Name and Description. Instances come from three
 * places: Spawn, which takes the next free id; TryRelContainedInSpatialStructureFromIfcString,
 * which parses attribute strings; and AddCopyTo, which rebuilds an instance in another database
 * with remapped ids. Each route ends in the public constructor, which hashes the content and
 * registers the object. ToString writes the object back as one IFCRELCONTAINEDINSPATIALSTRUCTURE
 * line. RespawnRelationship drops deprecated ids by replacing the object, and the Same and Deep
 * methods compare instances either shallowly or through referenced objects and add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelContainedInSpatialStructure : IfcRelConnects
    {
        /// <summary>
        /// Ids of the contained elements; Data tells whether a value is present, and the collection
        /// may hold null ids, which the enumerating methods skip.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedElements;
        
        /// <summary>
        /// Id of the spatial structure that holds the elements, reported by GetRelatingObjectId.
        /// </summary>
        public readonly Entry<IfcId> RelatingStructure;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelContainedInSpatialStructure;
        }

        
        /// <summary>
        /// Computes the content hash from Name, Description, RelatedElements and RelatingStructure
        /// before chaining, then calls AddToDatabase only after the private constructor has
        /// assigned both fields. No GlobalId uniqueness check happens here; only Spawn performs
        /// one.
        /// </summary>
        public
        IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6) :
            this(database, id,globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, 
                ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns the fields without registering, and is only reached through the public
        /// constructor.
        /// </summary>
        private
        IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash) : 
            base(database, id,globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedElements  = relatedElements_5;
            RelatingStructure = relatingStructure_6;
        }

        /// <summary>
        /// Throws if the database already maps this GlobalId to an id, then takes one past the
        /// current maximum id, so with ids up to #120 the new object gets #121.
        /// </summary>
        public static IfcRelContainedInSpatialStructure Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcRelContainedInSpatialStructure.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelContainedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
        }

        /// <summary>
        /// data[0] is not read because the GlobalId arrives already parsed; positions 1 to 5 hold
        /// the other attributes, and a missing position is read as "$". A field that fails to parse
        /// is logged, set to a Null entry and flips success to false, but the object is still built
        /// and registered, so callers must check the flag and not only the returned object.
        /// </summary>
        public static (bool, IfcBase) TryRelContainedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            
            // parse ownerHistory_2
            var str = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelContainedInSpatialStructure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse name_3
            str = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelContainedInSpatialStructure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse description_4
            str = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelContainedInSpatialStructure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // parse relatedElements_5
            str = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> relatedElements_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelContainedInSpatialStructure {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
                // A failed set gets the shared empty collection rather than a null collection,
                // with Data marked Null.
                relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            // parse relatingStructure_6
            str = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatingStructure_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcRelContainedInSpatialStructure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Built through the public constructor, so even a partly failed parse adds the object
            // to the database.
            return (success, new IfcRelContainedInSpatialStructure(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6));
        }

        /// <summary>
        /// Name and Description go through SelectToIfcString with the database, unlike the other
        /// attributes; the attribute order matches the parse order used on import.
        /// </summary>
        public override string ToString()
        {
            return 
                ImportIO.ToIfcString(IfcId)+"= IFCRELCONTAINEDINSPATIALSTRUCTURE("+
                global::ImportIO.ToIfcString(this.GlobalId)+","+
                ImportIO.ToIfcString(this.OwnerHistory)+","+
                ImportIO.SelectToIfcString(this.Name, Database)+","+
                ImportIO.SelectToIfcString(this.Description, Database)+","+
                ImportIO.ToIfcString(this.RelatedElements)+","+
                ImportIO.ToIfcString(this.RelatingStructure)+
            ");";
        }

        /// <summary>
        /// Returns RelatingStructure.Value without checking Data, so an unset entry gives whatever
        /// id it stores, such as IfcId.Null after a failed parse.
        /// </summary>
        public override IfcId GetRelatingObjectId()
        {
            return this.RelatingStructure.Value;
        }

        /// <summary>
        /// Yields nothing unless the set is present and non-null, and skips null ids inside it; for
        /// {#5, null, #7} it yields #5 then #7.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (this.RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
            {
                foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                    yield return id;
            }
        }

        /// <summary>
        /// Returns all IfcId referenced by this instance, including those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then related elements, then the relating structure, each
            // filtered on Data and on null ids.
            foreach (var itr in base.ReferencedIfcIds())
                yield return itr;

            if (this.RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
            {
                foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                    yield return id;
            }

            if (this.RelatingStructure.Data == DataEntry.Value)
            {
                var id = RelatingStructure.Value;
                if (!id.IsNull)
                    yield return RelatingStructure.Value;
            }
        }

        /// <summary>
        /// Every id is translated through map, including this object's own, while GlobalId is kept
        /// unchanged; building through the public constructor registers the copy in other, not in
        /// this database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Obtevia.QGuid globalId_1 = this.GlobalId;
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedElements_5 = this.RelatedElements.IfcIdCopy(map);
            Entry<IfcId> relatingStructure_6 = this.RelatingStructure.IfcIdCopy(map);
            new IfcRelContainedInSpatialStructure(other, ifcId,globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
        }

        /// <summary>
        /// Returns null when nothing changed, IfcId.Null when the relationship was removed, or the
        /// id of a replacement. With RelatedElements {#5,#6,#7} and deprecations {#6}, the object
        /// is replaced by one holding {#5,#7}. With deprecations {#5,#6,#7}, or with an empty or
        /// absent set, it is removed.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var relativeChanges = false;
            if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // Starts as the current entry and is swapped for a filtered copy only when some id is
            // deprecated; that swap is what marks the relationship as changed.
            var relatedElements_5 = RelatedElements;
            if (RelatedElements.Value.Any(id => deprecations.Contains(id)))
            {
                relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                relativeChanges = true;
            }

            // Even when related elements survive, a missing, null or deprecated relating structure
            // removes the whole relationship.
            if (RelatingStructure.Data != DataEntry.Value || RelatingStructure.Value.IsNull || deprecations.Contains(RelatingStructure.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // No deprecated id touched this object, so it stays as it is under its current id.
            if (!relativeChanges)
                return null;

            // The old object is removed before the replacement is built, so the two never sit in
            // the database together with the same GlobalId; the replacement gets a fresh id one
            // past the maximum rather than the old one.
            Database.RemoveObject(IfcId);
            return new IfcRelContainedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedElements_5, RelatingStructure).IfcId;
        }

        /// <summary>
        /// Requires the same type, GlobalId and OwnerHistory, then leaves the remaining attributes
        /// to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcRelContainedInSpatialStructure other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                return SameContent(other);
            
            return false;
        }

        /// <summary>
        /// Compares related elements with ContentEqualsExpressSet instead of ==, and ignores
        /// GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRelContainedInSpatialStructure other 
                && Name == other.Name
                && Description == other.Description
                && this.RelatedElements.ContentEqualsExpressSet(other.RelatedElements)
                && RelatingStructure == other.RelatingStructure
           )
                return true;

            return false;
        }

        /// <summary>
        /// Hashes the same four attributes that SameContent compares, with the related elements fed
        /// through AddExpressSet; the result goes to the base constructor.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportExtensions.AddExpressSet(crc, relatedElements_5);
            ImportIO.Add(crc, relatingStructure_6);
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
        /// Folds in deep hashes of the four content attributes, then the set hash of this object's
        /// own add-on list from addOns, or of null when there is none; GlobalId and OwnerHistory
        /// are left out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHashExpressSet(this.Database, this.RelatedElements, addOns);
            crc.AddDeepHash(this.Database, this.RelatingStructure, addOns);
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
            // The attributes are compared across the two databases first; only when all match are
            // the add-on lists looked up, each under its own object's id, and compared as sets.
            if (item is IfcRelContainedInSpatialStructure other &&
                this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns) &&
                this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns) &&
                this.Database.DeepEqualsExpressSet(this.RelatedElements, thisAddOns, other.Database, other.RelatedElements, itemAddOns) &&
                this.Database.DeepEquals(this.RelatingStructure, thisAddOns, other.Database, other.RelatingStructure, itemAddOns) &&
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
