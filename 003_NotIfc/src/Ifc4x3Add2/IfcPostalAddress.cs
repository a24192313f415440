/*
 * IfcPostalAddress holds a postal address whose text parts are Entry fields that refer to other
 * objects by IfcId, along with the Purpose, Description and UserDefinedPurpose passed on to
 * IfcAddress. Objects come from the public constructor, from Spawn (which reuses an equal object
 * it finds through the content hash), from TryPostalAddressFromIfcString (which parses attribute
 * tokens), or from AddCopyTo (which remaps ids into another database). ComputeContentHash must
 * cover the same attributes, in the same order, as SameContent compares, because Spawn finds equal
 * objects by that hash. ToString writes the attributes back in declared order. ReferencedIfcIds,
 * DeepHash and DeepEquals walk the referenced ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// A Postal Address is an postal address, which is used to provide an address in a textual format that can be 
    /// used for sending letters by parcel post etc.
    /// </para>
    /// <para>
    /// HISTORY New in 2x2
    /// </para>
    /// </summary>
    public sealed class IfcPostalAddress : IfcAddress 
    {
        /// <summary>
        /// Reports this concrete entity type, so callers can tell it apart from other IfcAddress
        /// subtypes without type checks.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcPostalAddress;
        /// <summary>
        /// <para>
        /// Specifies the location of the building within a campus (used for addressing). 
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> InternalLocation;
        /// <summary>
        /// <para>
        /// Address lines as given by the user.
        /// </para>
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> AddressLines;
        /// <summary>
        /// <para>
        /// Identifies the post box number used for postal addresses. 
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> PostalBox;
        /// <summary>
        /// <para>
        /// Identifies the name of the town typically used for postal addresses within one region.
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> Town;
        /// <summary>
        /// <para>
        /// Identifies the name of the region typically used for postal addresses within one country.
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> Region;
        /// <summary>
        /// <para>
        /// Identifies the postal code for the town concerned.
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> PostalCode;
        /// <summary>
        /// <para>
        /// Identifies the country of the postal address. 
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> Country;
        /// <summary>
        /// Computes the content hash from all ten attribute entries, chains to the private
        /// constructor, and then calls AddToDatabase. Every object built through this constructor
        /// is therefore added to the given database at construction, including objects built by the
        /// import and copy paths.
        /// </summary>
        public IfcPostalAddress(IfcDatabase database, IfcId id,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<IfcId> internalLocation_4,
            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
            Entry<IfcId> postalBox_6,
            Entry<IfcId> town_7,
            Entry<IfcId> region_8,
            Entry<IfcId> postalCode_9,
            Entry<IfcId> country_10) : this(database, id, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10)) { AddToDatabase(); }
        /// <summary>
        /// Takes an already computed hash and does not call AddToDatabase. Spawn uses it to build a
        /// probe object with a null database and IfcId.Null for the lookup, and to build the new
        /// item before it adds that item explicitly. The first three attributes are stored by
        /// IfcAddress.
        /// </summary>
        private IfcPostalAddress(IfcDatabase database, IfcId id,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<IfcId> internalLocation_4,
            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
            Entry<IfcId> postalBox_6,
            Entry<IfcId> town_7,
            Entry<IfcId> region_8,
            Entry<IfcId> postalCode_9,
            Entry<IfcId> country_10,
            uint contentHash) : base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
        {
            InternalLocation = internalLocation_4;
            AddressLines = addressLines_5;
            PostalBox = postalBox_6;
            Town = town_7;
            Region = region_8;
            PostalCode = postalCode_9;
            Country = country_10;
        }
        /// <summary>
        /// Returns an existing object with the same content when the database reports one.
        /// Otherwise it creates a new object with id MaxIfcId() + 1 and adds it. The hash is
        /// computed once and passed to both the probe and the new object.
        /// </summary>
        public static IfcPostalAddress Spawn(IfcDatabase db,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<IfcId> internalLocation_4,
            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
            Entry<IfcId> postalBox_6,
            Entry<IfcId> town_7,
            Entry<IfcId> region_8,
            Entry<IfcId> postalCode_9,
            Entry<IfcId> country_10)
        {
            // Prepare content hash value used to find equal objects
            uint hash = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10);
            // Check for existing object with same content hash
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPostalAddress(null, IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, hash));
            // When there are several matches, the object with the smallest numeric Id is chosen.
            // For example, matches with ids 12 and 7 return object 7.
            if (existing != null) return (IfcPostalAddress)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // Create new object
            IfcPostalAddress item = new IfcPostalAddress(db, new IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, internalLocation_4, addressLines_5, postalBox_6, town_7, region_8, postalCode_9, country_10, hash);
            // Add new object
            item.AddToDatabase();
            return item;
        }
        /// <summary>
        /// Reads the attributes from data by position, in declared order. A failed parse does not
        /// stop the import: the method logs an error, clears success and puts a Null entry in that
        /// slot, so every bad attribute of one entity gets reported. The object is still built
        /// through the public constructor and added to the database even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryPostalAddressFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool success = true;
            string sValue;
            // An index past the end of data is read as "$", the unset marker. For example, a list
            // of eight tokens leaves PostalCode and Country to be parsed from "$".
            sValue = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcAddressTypeEnum> purpose_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcAddressTypeEnum> from {sValue}");
                purpose_1 = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
            }
            sValue = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> description_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> userDefinedPurpose_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                userDefinedPurpose_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> internalLocation_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                internalLocation_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<ReadOnlyCollection<IfcId>> addressLines_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {sValue}");
                // For the list attribute the fallback is a Null entry holding an empty collection
                // instead of a null collection value.
                addressLines_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            sValue = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> postalBox_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                postalBox_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> town_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                town_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> region_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                region_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> postalCode_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                postalCode_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(sValue, out Entry<IfcId> country_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcPostalAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                country_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Building through the public constructor computes the content hash here and adds the
            // object to the database.
            return (success, new IfcPostalAddress(database, id,
                purpose_1,
                description_2,
                userDefinedPurpose_3,
                internalLocation_4,
                addressLines_5,
                postalBox_6,
                town_7,
                region_8,
                postalCode_9,
                country_10));
        }
        /// <summary>
        /// Writes the entity as one line with its id, the keyword and the ten attributes in
        /// declared order, separated by commas. Purpose is an enum entry and is written directly.
        /// Every other attribute goes through SelectToIfcString together with the owning Database.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCPOSTALADDRESS(" +
            $"{ImportIO.ToIfcString(Purpose)}," +
            $"{ImportIO.SelectToIfcString(Description, Database)}," +
            $"{ImportIO.SelectToIfcString(UserDefinedPurpose, Database)}," +
            $"{ImportIO.SelectToIfcString(InternalLocation, Database)}," +
            $"{ImportIO.SelectToIfcString(AddressLines, Database)}," +
            $"{ImportIO.SelectToIfcString(PostalBox, Database)}," +
            $"{ImportIO.SelectToIfcString(Town, Database)}," +
            $"{ImportIO.SelectToIfcString(Region, Database)}," +
            $"{ImportIO.SelectToIfcString(PostalCode, Database)}," +
            $"{ImportIO.SelectToIfcString(Country, Database)});";
        /// <summary>
        /// Yields the base class references first, then this type's own references in attribute
        /// order. An id is returned only when its entry holds a Value and the id is not IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId reference in base.ReferencedIfcIds()) yield return reference;
            if (InternalLocation.Data == DataEntry.Value && !InternalLocation.Value.IsNull) yield return InternalLocation.Value;
            // The list is enumerated only when it is present and not null, and null ids inside it
            // are skipped one by one. A list of three ids with one null therefore yields two ids.
            if (AddressLines.Data == DataEntry.Value && AddressLines.Value != null)
                foreach (IfcId id in AddressLines.Value.Where(id => !id.IsNull)) yield return id;
            if (PostalBox.Data == DataEntry.Value && !PostalBox.Value.IsNull) yield return PostalBox.Value;
            if (Town.Data == DataEntry.Value && !Town.Value.IsNull) yield return Town.Value;
            if (Region.Data == DataEntry.Value && !Region.Value.IsNull) yield return Region.Value;
            if (PostalCode.Data == DataEntry.Value && !PostalCode.Value.IsNull) yield return PostalCode.Value;
            if (Country.Data == DataEntry.Value && !Country.Value.IsNull) yield return Country.Value;
        }
        /// <summary>
        /// Remaps this object's own id and every referenced id through map with IfcIdCopy. Purpose
        /// is an enum value, not a reference, so it is passed on unchanged. The public constructor
        /// adds the copy to other, which is why the local variable is never returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_copy = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> description_2_copy = Description.IfcIdCopy(map);
            Entry<IfcId> userDefinedPurpose_3_copy = UserDefinedPurpose.IfcIdCopy(map);
            Entry<IfcId> internalLocation_4_copy = InternalLocation.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> addressLines_5_copy = AddressLines.IfcIdCopy(map);
            Entry<IfcId> postalBox_6_copy = PostalBox.IfcIdCopy(map);
            Entry<IfcId> town_7_copy = Town.IfcIdCopy(map);
            Entry<IfcId> region_8_copy = Region.IfcIdCopy(map);
            Entry<IfcId> postalCode_9_copy = PostalCode.IfcIdCopy(map);
            Entry<IfcId> country_10_copy = Country.IfcIdCopy(map);
            IfcPostalAddress copy = new IfcPostalAddress(other, id_copy,
                Purpose,
                description_2_copy,
                userDefinedPurpose_3_copy,
                internalLocation_4_copy,
                addressLines_5_copy,
                postalBox_6_copy,
                town_7_copy,
                region_8_copy,
                postalCode_9_copy,
                country_10_copy);
        }
        /// <summary>
        /// For this type the data comparison and the content comparison are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            // Requires the same concrete type, then compares every attribute in order.
            // AddressLines is compared with ContentEquals instead of ==, while the single entries
            // use ==.
            if (item is IfcPostalAddress a &&
                Purpose == a.Purpose &&
                Description == a.Description &&
                UserDefinedPurpose == a.UserDefinedPurpose &&
                InternalLocation == a.InternalLocation &&
                AddressLines.ContentEquals(a.AddressLines) &&
                PostalBox == a.PostalBox &&
                Town == a.Town &&
                Region == a.Region &&
                PostalCode == a.PostalCode &&
                Country == a.Country) return true;
            return false;
        }
        /// <summary>
        /// Feeds each attribute into a CRC32 in declared order, and the public constructor and
        /// Spawn both use this one function. Adding, removing or reordering an attribute here
        /// changes every hash, and the change must agree with SameContent, or Spawn stops finding
        /// equal objects.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<IfcId> internalLocation_4,
            Entry<ReadOnlyCollection<IfcId>> addressLines_5,
            Entry<IfcId> postalBox_6,
            Entry<IfcId> town_7,
            Entry<IfcId> region_8,
            Entry<IfcId> postalCode_9,
            Entry<IfcId> country_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            // The Data flag is hashed before the value, so an unset entry and a set entry give
            // different hashes even when their stored values are alike.
            crc.Add((byte)purpose_1.Data);
            // The enum value is added only when the entry holds a Value, so Null entries hash the
            // same whatever enum they carry. The value is cast to a single byte.
            if (purpose_1.Data == DataEntry.Value) unchecked { crc.Add((byte)purpose_1.Value); }
            ImportIO.Add(crc, description_2);
            ImportIO.Add(crc, userDefinedPurpose_3);
            ImportIO.Add(crc, internalLocation_4);
            ImportExtensions.Add(crc, addressLines_5);
            ImportIO.Add(crc, postalBox_6);
            ImportIO.Add(crc, town_7);
            ImportIO.Add(crc, region_8);
            ImportIO.Add(crc, postalCode_9);
            ImportIO.Add(crc, country_10);
            // The hash of the object is the Inverse of the accumulated CRC.
            return crc.Inverse;
        }
        /// <summary>
        /// A postal address attaches itself to no other object, so it has no add-on targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Works like the content hash, except that each referenced attribute is hashed through
        /// AddDeepHash against Database, which covers what the id refers to instead of the raw id.
        /// After that, the add-ons recorded for this object are hashed as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            crc.Add((byte)Purpose.Data);
            if (Purpose.Data == DataEntry.Value) unchecked { crc.Add((byte)Purpose.Value); }
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, UserDefinedPurpose, addOns);
            crc.AddDeepHash(Database, InternalLocation, addOns);
            crc.AddDeepHash(Database, AddressLines, addOns);
            crc.AddDeepHash(Database, PostalBox, addOns);
            crc.AddDeepHash(Database, Town, addOns);
            crc.AddDeepHash(Database, Region, addOns);
            crc.AddDeepHash(Database, PostalCode, addOns);
            crc.AddDeepHash(Database, Country, addOns);
            // When addOns is null or has no entry for this IfcId, null is passed on as the add-on
            // list.
            List<IfcId> list = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
            // The add-on hash is added after all the attributes, so two objects with equal
            // attributes but different add-ons get different deep hashes.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Stops at the first difference. Purpose is compared directly, and each reference is
        /// compared across the two databases through ImportDeepComparison, which is given each
        /// side's database and add-on map. The two objects may live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPostalAddress a)) return false;
            if (Purpose != a.Purpose) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedPurpose, thisAddOns, a.Database, a.UserDefinedPurpose, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, InternalLocation, thisAddOns, a.Database, a.InternalLocation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, AddressLines, thisAddOns, a.Database, a.AddressLines, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, PostalBox, thisAddOns, a.Database, a.PostalBox, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Town, thisAddOns, a.Database, a.Town, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Region, thisAddOns, a.Database, a.Region, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, PostalCode, thisAddOns, a.Database, a.PostalCode, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Country, thisAddOns, a.Database, a.Country, itemAddOns)) return false;
            // Each side looks up its add-on list in its own dictionary under its own IfcId,
            // because the two objects can have different ids.
            List<IfcId> thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
            List<IfcId> itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            // The add-on lists are compared as sets, so the deep equality holds only when
            // attributes and add-ons both match.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, a.Database, itemAddOnList, itemAddOns, true)) return false;
            return true;
        }
    }// IfcPostalAddress
}
