/*
 * Represents a site entity that extends the spatial-structure base with a reference latitude and
 * longitude (integer lists), a reference elevation, and id references for a land title number and
 * a site address. Identity follows GlobalId: Spawn throws when the guid is already stored, rather
 * than reusing an equal entity. TrySiteFromIfcString parses thirteen text fields into entries,
 * while the guid arrives already parsed. A content hash over every attribute except GlobalId and
 * OwnerHistory goes to the base class, and SameContent, DeepHash and DeepEquals use that same set.
 * SameData additionally requires equal GlobalId and OwnerHistory.
 */
namespace NotIfc.Ifc4x3Add2 {

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Obtevia;


    /// <summary>
    /// Entity IfcSite
    /// </summary>
    public sealed class IfcSite : IfcSpatialStructureElement {

        /// <returns><see cref="IfcClassId.IfcSite"/></returns>
        public override IfcClassId ClassId() => IfcClassId.IfcSite;

        // Attributes
        public readonly Entry<ReadOnlyCollection<int>> RefLatitude;
        /// <summary>
        /// Like RefLatitude, this is an integer list compared by content through ContentEquals
        /// rather than by reference.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> RefLongitude;
        /// <summary>
        /// Compared with == in SameContent and DeepEquals, so elevations must match exactly.
        /// </summary>
        public readonly Entry<double> RefElevation;
        /// <summary>
        /// Held as an id reference and written through SelectToIfcString with the database, in the
        /// same way as Name.
        /// </summary>
        public readonly Entry<IfcId> LandTitleNumber;
        /// <summary>
        /// An id reference that is reported by ReferencedIfcIds and remapped by AddCopyTo.
        /// </summary>
        public readonly Entry<IfcId> SiteAddress;

        /// <summary>
        /// Adds to database without checking.
        /// Call <see cref="Spawn"/> to add with a new id after checking that the guid is not yet used.
        /// </summary>
        public IfcSite(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14)) {
            // Adds after every field is assigned. Unlike Spawn, this path does not check whether
            // the guid is already used.
            AddToDatabase();
        }

        /// <summary>
        /// Called from the public constructor to set the contentHash (can't have two constuctors with the same argument types).
        /// </summary>
        private IfcSite(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash) {
            RefLatitude = refLatitude_10;
            RefLongitude = refLongitude_11;
            RefElevation = refElevation_12;
            LandTitleNumber = landTitleNumber_13;
            SiteAddress = siteAddress_14;
        }

        /// <summary>
        /// Adds to database with a new id; throws if the database already contains the guid.
        /// </summary>
        public static IfcSite Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14) {
            // Guid uniqueness is enforced only here. Copies and parsed entities go through the
            // public constructor and skip this check.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcSite.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // The id is one above the current maximum; for example, a maximum of 99 gives id 100.
            // The public constructor adds the site to the database.
            return new IfcSite(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14);
        }

        /// <summary>
        /// Tries to parse the data list and creates an instance that is added to the database.
        /// </summary>
        public static (bool, IfcBase) TrySiteFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            // Becomes false if any field fails to parse, yet the site is still built and added.
            bool success = true;
            // Parsing starts at index 1 because data[0] holds the guid, which the caller has
            // already parsed into globalId_1. A missing field reads as "$"; for example, ten
            // elements leave indices 10 to 13 unset.
            string s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_8)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementCompositionEnum> compositionType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from {s}");
                // A failed enum falls back to a Null entry holding the NULL member.
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> refLatitude_10)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}");
                // A failed list becomes a Null entry over the shared empty collection rather than
                // a null reference.
                refLatitude_10 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> refLongitude_11)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}");
                refLongitude_11 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> refElevation_12)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {s}");
                // A failed elevation becomes a Null entry with 0, and its Data flag keeps it
                // distinct from a real elevation of 0.
                refElevation_12 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> landTitleNumber_13)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                landTitleNumber_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 13 < data.Count ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> siteAddress_14)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSite {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                siteAddress_14 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The site is added to the database regardless of success, so the caller must check
            // the flag.
            return (success, new IfcSite(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14));
        }

        public override string ToString() {
            // Output indices 0 to 13 mirror the data indices read by TrySiteFromIfcString. Name,
            // Description, ObjectType, LongName and LandTitleNumber are written through
            // SelectToIfcString with the database; the others use ToIfcString.
            return ImportIO.ToIfcString(IfcId)
                + "= IFCSITE("
                + global::ImportIO.ToIfcString(GlobalId) + ","     // 0 : IfcGloballyUniqueId
                + ImportIO.ToIfcString(OwnerHistory) + ","     // 1 : IfcOwnerHistory
                + ImportIO.SelectToIfcString(Name, Database) + ","     // 2 : Entry<IfcLabel>
                + ImportIO.SelectToIfcString(Description, Database) + ","     // 3 : Entry<IfcText>
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","     // 4 : Entry<IfcLabel>
                + ImportIO.ToIfcString(ObjectPlacement) + ","     // 5 : Entry<IfcObjectPlacement>
                + ImportIO.ToIfcString(Representation) + ","     // 6 : Entry<IfcProductRepresentation>
                + ImportIO.SelectToIfcString(LongName, Database) + ","     // 7 : Entry<IfcLabel>
                + ImportIO.ToIfcString(CompositionType) + ","     // 8 : Entry<IfcElementCompositionEnum>
                + ImportIO.ToIfcString(RefLatitude) + ","     // 9 : Entry<ReadOnlyCollection<int>>
                + ImportIO.ToIfcString(RefLongitude) + ","     // 10 : Entry<ReadOnlyCollection<int>>
                + ImportIO.ToIfcString(RefElevation) + ","     // 11 : Entry<double>
                + ImportIO.SelectToIfcString(LandTitleNumber, Database) + ","     // 12 : Entry<IfcLabel>
                + ImportIO.ToIfcString(SiteAddress) + ");";     // 13 : Entry<IfcPostalAddress>
        }

        /// <summary>
        /// Deferred enumeration: nothing is read until the caller iterates. The base references
        /// come first, then this class's two references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (IfcId item in base.ReferencedIfcIds()) {
                yield return item;
            }
            // A reference is yielded only when the entry holds a value and that id is not null, so
            // unset or null references are skipped.
            if (LandTitleNumber.Data == DataEntry.Value) {
                IfcId value = LandTitleNumber.Value;
                if (!value.IsNull) yield return LandTitleNumber.Value;
            }
            if (SiteAddress.Data == DataEntry.Value) {
                IfcId value = SiteAddress.Value;
                if (!value.IsNull) yield return SiteAddress.Value;
            }
        }
        
        /// <summary>
        /// Creates a deep copy of this into the given database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Every id reference is remapped through map. GlobalId, CompositionType and the
            // latitude, longitude and elevation are copied unchanged, so the copy keeps the same
            // guid in other.
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy_3 = Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> longNameCopy_8 = LongName.IfcIdCopy(map);
            Entry<IfcId> landTitleNumberCopy_13 = LandTitleNumber.IfcIdCopy(map);
            Entry<IfcId> siteAddressCopy_14 = SiteAddress.IfcIdCopy(map);
            // The public constructor adds the copy to other without a guid check; nothing is
            // returned.
            new IfcSite(other, ifcId, GlobalId, ownerHistoryCopy_2, nameCopy_3, descriptionCopy_4, objectTypeCopy_5, objectPlacementCopy_6, representationCopy_7, longNameCopy_8, CompositionType, RefLatitude, RefLongitude, RefElevation, landTitleNumberCopy_13, siteAddressCopy_14);
        }
        
        /// <summary>
        /// Returns true if interchangeable
        /// </summary>
        public override bool SameData(IIfcBase item) {
            // Requires matching GlobalId and OwnerHistory first, then defers the remaining
            // attributes to SameContent.
            if (item is not null && item is IfcSite i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory) {
                return SameContent(i);
            }
            return false;
        }

        /// <summary>
        /// Returns true if all attributes are derived from ancestors are equal.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            // References are compared by id, the two lists by content, and the enum and elevation
            // with ==. GlobalId and OwnerHistory are excluded, so two sites with different guids
            // can still match here.
            if (item is not null && item is IfcSite i && Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && ObjectPlacement == i.ObjectPlacement && Representation == i.Representation && LongName == i.LongName && CompositionType == i.CompositionType && RefLatitude.ContentEquals(i.RefLatitude) && RefLongitude.ContentEquals(i.RefLongitude) && RefElevation == i.RefElevation && LandTitleNumber == i.LandTitleNumber && SiteAddress == i.SiteAddress) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers the same attributes as SameContent, so two sites that differ only in guid or
        /// owner history get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14) {
            Crc32 crc = new();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(longName_8);
            // Adds the presence byte, then the value byte only when a value is present, so a Null
            // entry hashes differently from a stored value.
            crc.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value) {
                crc.Add((byte)compositionType_9.Value);
            }
            // The lists and the elevation are hashed directly through Crc32.Add overloads, in a
            // fixed order that DeepHash repeats.
            crc.Add(refLatitude_10);
            crc.Add(refLongitude_11);
            crc.Add(refElevation_12);
            crc.Add(landTitleNumber_13);
            crc.Add(siteAddress_14);

            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new();
            // Each id reference is hashed by the content it points to through AddDeepHash, rather
            // than by its id. The enum, the lists and the elevation are hashed by value, as in
            // ComputeContentHash.
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
            crc.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value) {
                crc.Add((byte)CompositionType.Value);
            }
            crc.Add(RefLatitude);
            crc.Add(RefLongitude);
            crc.Add(RefElevation);
            ImportDeepComparison.AddDeepHash(crc, Database, LandTitleNumber, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, SiteAddress, addOns);
            // addOns may be null or lack this site's id; in either case a null list goes to
            // DeepHashExpressSet.
            List<IfcId> ifcIds = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            crc.Add(Database.DeepHashExpressSet(ifcIds, addOns, true));
            return crc.Inverse;
        }
        
        /// <summary>
        /// Checks follow the attribute order of DeepHash and return false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item is null || item is not IfcSite i) {
                return false;
            }
            // Each reference is compared through both databases, so equal content under different
            // ids still counts as equal.
            if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(LongName, thisAddOns, i.Database, i.LongName, itemAddOns)) {
                return false;
            }
            if (CompositionType != i.CompositionType) {
                return false;
            }
            // The lists are compared by content, as in SameContent.
            if (!RefLatitude.ContentEquals(i.RefLatitude)) {
                return false;
            }
            if (!RefLongitude.ContentEquals(i.RefLongitude)) {
                return false;
            }
            if (RefElevation != i.RefElevation) {
                return false;
            }
            if (!Database.DeepEquals(LandTitleNumber, thisAddOns, i.Database, i.LandTitleNumber, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(SiteAddress, thisAddOns, i.Database, i.SiteAddress, itemAddOns)) {
                return false;
            }
            List<IfcId> thisIfcIds = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            List<IfcId> itemIfcIds = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> m) ? m : null;
            // The last step compares the add-on lists looked up under each site's id, either of
            // which may be null.
            return Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, i.Database, itemIfcIds, itemAddOns, true);
        }
        
    }

}
