/*
 * Represents a relationship that ties a list of related object ids to one relating
 * profile-properties object, with optional section-location and orientation references. Objects
 * are created in three ways: parsed from positional string fields, built by Spawn under a fresh
 * guid, or copied into another database by AddCopyTo. All three go through the public constructor,
 * which computes a CRC32 content hash from every field except GlobalId and OwnerHistory and then
 * registers the object. RespawnRelationship prunes deprecated ids, either deleting the object or
 * replacing it under a new id. The comparison and hash methods work either on stored ids or
 * through the referenced objects and add-on lists.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    // IFC 'volatile' substructuring code, compare the exact state of the referenced objects:
    // IFCRELASSOCIATESPROFILEPROPERTIES

    public sealed class IfcRelAssociatesProfileProperties : IfcRelAssociates
    {
        /// <summary>
        /// The one object this relationship hangs from. GetRelatingObjectId returns its Value, and
        /// RespawnRelationship deletes the whole relationship when this entry is unset, null or
        /// deprecated.
        /// </summary>
        public readonly Entry<IfcId> RelatingProfileProperties;
        /// <summary>
        /// Optional reference. When its id is deprecated, RespawnRelationship resets it to a Null
        /// entry instead of deleting the relationship.
        /// </summary>
        public readonly Entry<IfcId> ProfileSectionLocation;
        /// <summary>
        /// Unlike the other references, this one is parsed with TrySelectFromIfcString and exported
        /// with SelectToIfcString, so it passes through the select helpers on both import and
        /// export.
        /// </summary>
        public readonly Entry<IfcId> ProfileOrientation;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssociatesProfileProperties;
        }

        #region Constructor Methods
        // Construct and add to database
        public IfcRelAssociatesProfileProperties(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileProperties_6, Entry<IfcId> profileSectionLocation_7, Entry<IfcId> profileOrientation_8) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileProperties_6, profileSectionLocation_7, profileOrientation_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingProfileProperties_6, profileSectionLocation_7, profileOrientation_8))
        {
            // The chained private constructor has already assigned all three own fields by the
            // time this body runs, so the object is complete before AddToDatabase registers it.
            AddToDatabase();
        }

        // Construct with precomputed content hash, do not add to database
        private IfcRelAssociatesProfileProperties(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileProperties_6, Entry<IfcId> profileSectionLocation_7, Entry<IfcId> profileOrientation_8, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
        {
            RelatingProfileProperties = relatingProfileProperties_6;
            ProfileSectionLocation = profileSectionLocation_7;
            ProfileOrientation = profileOrientation_8;
        }

        /// <summary>
        /// Unlike IfcRelaxation.Spawn, this does no content matching. It refuses a guid the
        /// database already knows and otherwise always creates a new object.
        /// </summary>
        public static IfcRelAssociatesProfileProperties Spawn(IfcDatabase db,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileProperties_6, Entry<IfcId> profileSectionLocation_7, Entry<IfcId> profileOrientation_8)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRelAssociatesProfileProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The id is one past the current maximum; for example, if the highest id is 41, the
            // new relationship gets 42.
            return new IfcRelAssociatesProfileProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileProperties_6, profileSectionLocation_7, profileOrientation_8);
        }

        #endregion
        #region Import from Ifc String

        /// <summary>
        /// data[0] is not read because the guid arrives as globalId_1. Indices 1 to 7 hold owner
        /// history, name, description, related objects, relating properties, section location and
        /// orientation, in the same order ToString writes them. Each field that fails to parse logs
        /// an error, clears success and falls back to a Null entry, so parsing always continues to
        /// the end.
        /// </summary>
        public static (bool, IfcBase) TryRelAssociatesProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List< string> data)
        {
            var success = true;
            Entry<IfcId> ownerHistory_2;
            var index = 1;
            // A record with too few fields yields "$" instead of an index-out-of-range exception,
            // so missing trailing fields are parsed as that token.
            var str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Entry<IfcId> name_3;
            index = 2;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Entry<IfcId> description_4;
            index = 3;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            index = 4;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out relatedObjects_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // The list fallback keeps Data Null but holds EmptyIfcIdCollection as its value
                // instead of a null reference.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            Entry<IfcId> relatingProfileProperties_6;
            index = 5;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out relatingProfileProperties_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                relatingProfileProperties_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Entry<IfcId> profileSectionLocation_7;
            index = 6;
            str = index < data.Count ? data[index] : "$";
            if (false == ImportIO.TryFromIfcString(str, out profileSectionLocation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                profileSectionLocation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Entry<IfcId> profileOrientation_8;
            index = 7;
            str = index < data.Count ? data[index] : "$";
            // The database is passed because select parsing takes it as an argument, unlike the
            // plain TryFromIfcString calls above.
            if (false == ImportIO.TrySelectFromIfcString(str, database, out profileOrientation_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesProfileProperties " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                profileOrientation_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The object is built, and so added to the database, even when success is false.
            // Callers must check the flag themselves.
            return(success, new IfcRelAssociatesProfileProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingProfileProperties_6, profileSectionLocation_7, profileOrientation_8));
        }

        #endregion
        #region Export as Ifc String

        public override string ToString()
        {
            // Writes one line of the form "<id>= IFCRELASSOCIATESPROFILEPROPERTIES(...);" with the
            // eight attributes in the order the import reads them, so the output round-trips
            // through TryRelAssociatesProfilePropertiesFromIfcString.
            return IfcId.ToIfcString() + "= IFCRELASSOCIATESPROFILEPROPERTIES(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                RelatedObjects.ToIfcString() + "," +
                RelatingProfileProperties.ToIfcString() + "," +
                ProfileSectionLocation.ToIfcString() + "," +
                ProfileOrientation.SelectToIfcString(Database) + ");";
        }

        #endregion
        #region working with IfcRelationships

        public override IfcId GetRelatingObjectId()
        {
            // Returns Value without checking Data. For an entry set by the parse fallback, this is
            // IfcId.Null.
            return RelatingProfileProperties.Value;
        }
        /// <summary>
        /// A lazy iterator: it yields nothing unless the list entry holds a value, and it skips
        /// null ids inside the list.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            {
                foreach (var id in RelatedObjects.Value.Where(id => false == id.IsNull))
                    yield return id;
            }
        }
        #endregion

        #region Handling of IfcIds

        /// <summary>
        /// Yields the base ids first, then each of the three own references, but only when its
        /// entry holds a value and the id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;

            if (RelatingProfileProperties.Data == DataEntry.Value)
            {
                var id = RelatingProfileProperties.Value;
                if (false == id.IsNull)
                    yield return RelatingProfileProperties.Value;

            }
            if (ProfileSectionLocation.Data == DataEntry.Value)
            {
                var id = ProfileSectionLocation.Value;
                if (false == id.IsNull)
                    yield return ProfileSectionLocation.Value;

            }
            if (ProfileOrientation.Data == DataEntry.Value)
            {
                var id = ProfileOrientation.Value;
                if (false == id.IsNull)
                    yield return ProfileOrientation.Value;

            }
        }

        /// <summary>
        /// Every id, including this object's own, is translated through map by IfcIdCopy. GlobalId
        /// is reused as is. Building with the public constructor recomputes the content hash from
        /// the translated ids and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy(map);
            var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            var nameCopy = Name.IfcIdCopy(map);
            var descriptionCopy = Description.IfcIdCopy(map);
            var relatedObjectsCopy = RelatedObjects.IfcIdCopy(map);
            var relatingProfilePropertiesCopy = RelatingProfileProperties.IfcIdCopy(map);
            var profileSectionLocationCopy = ProfileSectionLocation.IfcIdCopy(map);
            var profileOrientationCopy = ProfileOrientation.IfcIdCopy(map);

            new IfcRelAssociatesProfileProperties(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatedObjectsCopy, relatingProfilePropertiesCopy, profileSectionLocationCopy, profileOrientationCopy);
        }

        #endregion
        #region Handling IfcIds, TryReplacingBy()

        /// <summary>
        /// Returns IfcId.Null when the relationship deletes itself, null when nothing changes, and
        /// the new id when it replaces itself. Example: related {5,6}, relating 9 and deprecations
        /// {6} give a replacement with related {5} under id MaxIfcId()+1, and the old object is
        /// removed.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var adjusts = false;
            // Remove this if no related objects left in the list
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            // Remove deprecated related objects from the list if needed
            var newRelatedObjects = RelatedObjects;
            // The filtered list is prepared before the relating check. If the relating reference
            // then turns out to be gone, the relationship is still deleted outright.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                newRelatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => false == deprecations.Contains(id)).ToArray()));
                adjusts = true;
            }

            // Remove this if the reference no longer exists
            if (RelatingProfileProperties.Data != DataEntry.Value || RelatingProfileProperties.Value.IsNull || deprecations.Contains(RelatingProfileProperties.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            // Adjust other references
            var newProfileSectionLocation = ProfileSectionLocation;
            // Optional references are only cleared, never a reason to delete. This clearing alone
            // is enough to force a replacement.
            if(ProfileSectionLocation.Data == DataEntry.Value && deprecations.Contains(ProfileSectionLocation.Value))
            {
                adjusts = true;
                newProfileSectionLocation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var newProfileOrientation = ProfileOrientation;
            if (ProfileOrientation.Data == DataEntry.Value && deprecations.Contains(ProfileOrientation.Value))
            {
                adjusts = true;
                newProfileOrientation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }            // Continue if no adjustment
            // No field changed, so the existing object stays in the database untouched.
            if (!adjusts)
            {
                return null;
            }
            // Remove this and spawn a replacement
            Database.RemoveObject(IfcId);
            // The old object is removed before the replacement is constructed. The replacement
            // keeps GlobalId, OwnerHistory, Name, Description and RelatingProfileProperties, and
            // takes a fresh id one past the current maximum.
            return new IfcRelAssociatesProfileProperties(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, newRelatedObjects, RelatingProfileProperties, newProfileSectionLocation, newProfileOrientation).IfcId;
        }

        #endregion
        #region Comparison

        public override bool SameData(IIfcBase item)
        {
            // Adds GlobalId and OwnerHistory to the content check; these are exactly the two
            // fields left out of the content hash.
            return item is IfcRelAssociatesProfileProperties other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
        }

        public override bool SameContent(IIfcBase item)
        {
            // RelatedObjects goes through the express-set comparison, matching AddExpressSet in
            // ComputeContentHash. The other fields use entry equality.
            return item is IfcRelAssociatesProfileProperties other && Name == other.Name && Description == other.Description &&
                 RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) && RelatingProfileProperties == other.RelatingProfileProperties && ProfileSectionLocation == other.ProfileSectionLocation && ProfileOrientation == other.ProfileOrientation;
        }

        /// <summary>
        /// Hashes the same six fields SameContent compares, in the same order. The list is fed
        /// through AddExpressSet so the hash agrees with the set comparison, and the result is
        /// crc32.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingProfileProperties_6, Entry<IfcId> profileSectionLocation_7, Entry<IfcId> profileOrientation_8)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.AddExpressSet(relatedObjects_5);
            crc32.Add(relatingProfileProperties_6);
            crc32.Add(profileSectionLocation_7);
            crc32.Add(profileOrientation_8);
            return crc32.Inverse;
        }

        #endregion
        #region deep comparison methods

        /// <summary>
        /// Declares this relationship an add-on to each non-null related object. If the list entry
        /// holds no value, there are none.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
                return RelatedObjects.Value.Where(id => false == id.IsNull);
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes through the referenced objects via AddDeepHash, not the raw ids. RelatedObjects
        /// is left out when callAsAddOn is true. Finally the hash of this object's own add-on list
        /// is folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            if(false == callAsAddOn)
                crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            crc32.AddDeepHash(Database, RelatingProfileProperties, addOns);
            crc32.AddDeepHash(Database, ProfileSectionLocation, addOns);
            crc32.AddDeepHash(Database, ProfileOrientation, addOns);
            // With no addOns dictionary, or no entry for this id, null is passed on as the add-on
            // list.
            var addOnsTo = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field and returns false at the first mismatch. RelatedObjects
        /// is skipped under callAsAddOn, and the two objects' own add-on lists are compared last,
        /// each looked up by its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcRelAssociatesProfileProperties other)
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if(false == callAsAddOn && false == ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, RelatingProfileProperties, thisAddOns, other.Database, other.RelatingProfileProperties, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, ProfileSectionLocation, thisAddOns, other.Database, other.ProfileSectionLocation, itemAddOns))
                return false;
            if (false == ImportDeepComparison.DeepEquals(Database, ProfileOrientation, thisAddOns, other.Database, other.ProfileOrientation, itemAddOns))
                return false;
            var thisAddOnsTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            var otherAddOnsTo = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsTo, thisAddOns, other.Database, otherAddOnsTo, itemAddOns, true);
        }

        #endregion
    }
}
