/*
 * Represents an IFC2x3 site record inside an IfcDatabase: a spatial structure element extended
 * with reference latitude and longitude as integer lists, an elevation, a land title number and an
 * address reference. It covers parsing, STEP output, copying and comparison. Unlike the SI unit, a
 * site is keyed by its global id: Spawn refuses a guid that is already present, and SameData
 * checks GlobalId and OwnerHistory before content. The content hash, DeepHash and DeepEquals leave
 * both of those out. Reference attributes are followed through the database for deep comparison,
 * plain values are hashed and compared directly, and add-on lists come last.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Obtevia.Units;
using static ImportIO;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSite : IfcSpatialStructureElement
    {
        /// <summary>
        /// RefLatitude and RefLongitude hold integer lists compared with ContentEquals, and
        /// RefElevation is a double. LandTitleNumber and SiteAddress are ids of other objects, so
        /// of these five fields only those two are remapped in AddCopyTo and reported by
        /// ReferencedIfcIds.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<int>> RefLatitude; public readonly Entry<ReadOnlyCollection<int>> RefLongitude; public readonly Entry<double> RefElevation; public readonly Entry<IfcId> LandTitleNumber; public readonly Entry<IfcId> SiteAddress;

        public override IfcClassId ClassId() { return IfcClassId.IfcSite; }

        /// <summary>
        /// Computes the content hash from every attribute except the global id and the owner
        /// history, and builds the object through the private constructor. It then registers the
        /// finished object with AddToDatabase.
        /// </summary>
        public IfcSite(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14)) { AddToDatabase(); }

        /// <summary>
        /// Passes the inherited attributes and the hash to the base and sets only the five site
        /// fields. It never registers the object; the public constructor does that.
        /// </summary>
        IfcSite(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash) { RefLatitude = refLatitude_10; RefLongitude = refLongitude_11; RefElevation = refElevation_12; LandTitleNumber = landTitleNumber_13; SiteAddress = siteAddress_14; }

        /// <summary>
        /// Creates a site with a fresh id of MaxIfcId()+1, so a maximum of 41 gives 42. No
        /// content-based reuse happens here, unlike the SI unit.
        /// </summary>
        public static IfcSite Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14) 
        {
            // A guid may appear only once per database, so an existing mapping is treated as an
            // error and the existing object is not returned.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) 
                throw new Exception("IfcSite.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcSite(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14);
        }

        /// <summary>
        /// Reads attributes 2 to 14 from data. Index 0 is not read, because the global id arrives
        /// already parsed as globalId_1. A failed parse logs an error, clears valid and falls back
        /// to a Null entry, so a site is always built and registered, and valid only reports
        /// whether any attribute was replaced.
        /// </summary>
        public static (bool valid, IfcBase item) TrySiteFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string str; var valid = true;
            // An element past the end of data is taken as "$", so a short list is handled as if
            // its trailing attributes were omitted.
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> longName_8)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcElementCompositionEnum> compositionType_9)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElementCompositionEnum> from " + str);
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            str = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<int>> refLatitude_10)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + str);
                // The latitude fallback uses the shared empty integer collection, so the Null
                // entry still holds a collection rather than null; longitude below does the same.
                refLatitude_10 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            str = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<int>> refLongitude_11)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + str);
                refLongitude_11 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
            }
            str = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<double> refElevation_12)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
                // A failed elevation falls back to a Null entry carrying 0.0; the Null state, not
                // the number, marks it as absent.
                refElevation_12 = new Entry<double>(DataEntry.Null, 0.0);
            }
            str = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> landTitleNumber_13)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                landTitleNumber_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 13 < data.Count ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> siteAddress_14)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSite " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                siteAddress_14 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // This is the public constructor, so the site is added to database here whether valid
            // is true or false.
            return (valid, new IfcSite(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, refLatitude_10, refLongitude_11, refElevation_12, landTitleNumber_13, siteAddress_14));
        }

        /// <summary>
        /// Writes the attributes in parse order. Name, Description, ObjectType, LongName and
        /// LandTitleNumber go through SelectToIfcString with the database, while OwnerHistory,
        /// ObjectPlacement, Representation and SiteAddress use plain ToIfcString. Switching the
        /// helper for a field changes the output text.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSITE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(CompositionType) + "," + ImportIO.ToIfcString(RefLatitude) + "," + ImportIO.ToIfcString(RefLongitude) + "," + ImportIO.ToIfcString(RefElevation) + "," + ImportIO.SelectToIfcString(LandTitleNumber, Database) + "," + ImportIO.ToIfcString(SiteAddress) + ");"; }

        /// <summary>
        /// Adds LandTitleNumber and SiteAddress to the base references, each only when it holds a
        /// value whose id is not null, so an omitted address yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { foreach (var e in base.ReferencedIfcIds()) yield return e; if (LandTitleNumber.Data == DataEntry.Value && !LandTitleNumber.Value.IsNull) yield return LandTitleNumber.Value; if (SiteAddress.Data == DataEntry.Value && !SiteAddress.Value.IsNull) yield return SiteAddress.Value; }

        /// <summary>
        /// Rebuilds the site in other. Its own id and every id-valued attribute are translated
        /// through map, while GlobalId, CompositionType and the latitude, longitude and elevation
        /// values pass on unchanged. Because GlobalId is kept, the copy carries the source's guid
        /// into the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var objectPlacement = ObjectPlacement.IfcIdCopy(map);
            var representation = Representation.IfcIdCopy(map);
            var longName = LongName.IfcIdCopy(map);
            var landTitleNumber = LandTitleNumber.IfcIdCopy(map);
            var siteAddress = SiteAddress.IfcIdCopy(map);
            new IfcSite(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, longName, CompositionType, RefLatitude, RefLongitude, RefElevation, landTitleNumber, siteAddress);
        }

        /// <summary>
        /// Requires the same GlobalId and OwnerHistory on top of the same content. Two sites with
        /// identical attributes but different guids differ here, yet SameContent treats them as
        /// equal.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null && item is IfcSite o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory) return SameContent(o);
            return false;
        }
        public override bool SameContent(IIfcBase item) {
            // Latitude and longitude use ContentEquals rather than ==, while every other attribute
            // uses Entry equality.
            if (item != null && item is IfcSite o && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && LongName == o.LongName && CompositionType == o.CompositionType && RefLatitude.ContentEquals(o.RefLatitude) && RefLongitude.ContentEquals(o.RefLongitude) && RefElevation == o.RefElevation && LandTitleNumber == o.LandTitleNumber && SiteAddress == o.SiteAddress) return true;
            return false;
        }

        /// <summary>
        /// Builds a CRC32 over the content attributes in declaration order and leaves out GlobalId
        /// and OwnerHistory, so sites that differ only in those hash alike. Every entry except the
        /// composition type is passed whole to Crc32.Add.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<ReadOnlyCollection<int>> refLatitude_10, Entry<ReadOnlyCollection<int>> refLongitude_11, Entry<double> refElevation_12, Entry<IfcId> landTitleNumber_13, Entry<IfcId> siteAddress_14) {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(longName_8);
            // The composition type adds its state byte, and its value byte only when the state is
            // Value: an unset type adds one byte and a set type adds two.
            crc.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value) {
                crc.Add((byte)compositionType_9.Value);
            }
            crc.Add(refLatitude_10);
            crc.Add(refLongitude_11);
            crc.Add(refElevation_12);
            crc.Add(landTitleNumber_13);
            crc.Add(siteAddress_14);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Mirrors the content hash, but every id-valued attribute goes through AddDeepHash with
        /// Database and addOns instead of being hashed as a raw entry. Composition type, latitude,
        /// longitude and elevation are hashed as values, and the add-on set stored under this id is
        /// folded in last. The guid and the owner history stay out here too.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, LongName, addOns);
            crc.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value) {
                crc.Add((byte)CompositionType.Value);
            }
            crc.Add(RefLatitude);
            crc.Add(RefLongitude);
            crc.Add(RefElevation);
            crc.AddDeepHash(Database, LandTitleNumber, addOns);
            crc.AddDeepHash(Database, SiteAddress, addOns);
            List<IfcId> asaddons;
            // When there is no addOns dictionary, or no entry for this id, asaddons is null, and
            // it is handed on as null.
            if (addOns != null) addOns.TryGetValue(IfcId, out asaddons);
            else asaddons = null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, asaddons, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks attributes in the same order and with the same split as DeepHash: references are
        /// compared across the two databases, values directly, and add-on lists last. Any attribute
        /// added to one of the two methods must be added to the other, so that deep-equal sites
        /// always share a deep hash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null || !(item is IfcSite o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, o.Database, o.LongName, itemAddOns)) return false;
            if (CompositionType != o.CompositionType) return false;
            // The coordinate lists use ContentEquals here as well, matching SameContent.
            if (!RefLatitude.ContentEquals(o.RefLatitude)) return false;
            if (!RefLongitude.ContentEquals(o.RefLongitude)) return false;
            if (RefElevation != o.RefElevation) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LandTitleNumber, thisAddOns, o.Database, o.LandTitleNumber, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, SiteAddress, thisAddOns, o.Database, o.SiteAddress, itemAddOns)) return false;
            List<IfcId> thisasaddons, itemasaddons;
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisasaddons);
            else thisasaddons = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(o.IfcId, out itemasaddons);
            else itemasaddons = null;
            // Each side's add-on list is looked up under its own id in its own dictionary, because
            // the two objects may sit in different databases under different ids.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisasaddons, thisAddOns, o.Database, itemasaddons, itemAddOns, true);
        }
    }
}
