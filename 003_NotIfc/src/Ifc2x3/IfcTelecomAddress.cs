/*
 * Models an IFC 2x3 telecom address: its five contact attributes plus the purpose, description and
 * user-defined purpose held by the base address. Instances come from Spawn (reuses an equal object
 * already in the database), from the public constructor (called by the STEP-style parser
 * TryTelecomAddressFromIfcString), or from AddCopyTo (which rebuilds one in another database).
 * Both creation paths compute a CRC content hash with ComputeContentHash and pass it to the base
 * before the object registers itself. ToString writes the attributes back in the order the parser
 * reads them. The remaining members expose references, shallow equality, and hashing or equality
 * that follows references and add-ons for cross-database comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTelecomAddress : IfcAddress
    {
        /// <summary>
        /// Each attribute is an Entry, so besides its value it carries a DataEntry kind; the
        /// id-based members below only treat a value as present when that kind is DataEntry.Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> TelephoneNumbers;
        public readonly Entry<ReadOnlyCollection<IfcId>> FacsimileNumbers;
        /// <summary>
        /// Single reference, unlike the three list attributes; it is compared with == rather than
        /// ContentEquals in SameContent.
        /// </summary>
        public readonly Entry<IfcId> PagerNumber;
        public readonly Entry<ReadOnlyCollection<IfcId>> ElectronicMailAddresses;
        public readonly Entry<IfcId> WWWHomePageURL;
        public override IfcClassId ClassId() { return IfcClassId.IfcTelecomAddress; }

        /// <summary>
        /// Computes the content hash before any field is assigned, then chains to the private
        /// constructor and registers the new object in the given database, so every object built
        /// through this overload is added.
        /// </summary>
        public IfcTelecomAddress// IfcTelecomAddress
            (
            IfcDatabase database,
            IfcId id,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4,
            Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5,
            Entry<IfcId> pagerNumber_6,
            Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7,
            Entry<IfcId> wWWHomePageURL_8
            ) : this(database, id, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8))
        {
            // Runs only after the chained constructor has filled every field, so the database sees
            // a fully initialised object.
            AddToDatabase();
        }

        // Has to be private because it doesn't add the created item to the database.
        private IfcTelecomAddress// IfcTelecomAddress
            (
            IfcDatabase database,
            IfcId id,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4,
            Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5,
            Entry<IfcId> pagerNumber_6,
            Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7,
            Entry<IfcId> wWWHomePageURL_8,
            uint contentHash
            ) : base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
        {
            TelephoneNumbers = telephoneNumbers_4;
            FacsimileNumbers = facsimileNumbers_5;
            PagerNumber = pagerNumber_6;
            ElectronicMailAddresses = electronicMailAddresses_7;
            WWWHomePageURL = wWWHomePageURL_8;
        }

        /// <summary>
        /// Deduplicating factory: returns an existing object with the same content when the
        /// database reports one, otherwise creates and registers a new one with a fresh id.
        /// </summary>
        public static IfcTelecomAddress Spawn( // IfcTelecomAddress
            IfcDatabase db,
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4,
            Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5,
            Entry<IfcId> pagerNumber_6,
            Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7,
            Entry<IfcId> wWWHomePageURL_8
            )
        {
            uint contentHash = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8);
            // The probe carries the precomputed hash so the database can look up candidates by
            // hash and content without inserting anything.
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcTelecomAddress(null, IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, contentHash));
            if(!(existingIds is null))
            {
                // When several stored objects match, the one with the lowest numeric id is
                // returned, e.g. matches 41 and 17 give 17, so repeated calls resolve to the same
                // object.
                return (IfcTelecomAddress)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }

            // The new id is one above the database's current maximum, e.g. a maximum of 120 gives
            // 121; the private constructor is used so that registration happens exactly once, on
            // the next line.
            IfcTelecomAddress s = new IfcTelecomAddress(db, new IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, contentHash);
            s.AddToDatabase();
            return s;

        }

        /// <summary>
        /// Parses the eight positional attribute strings of one record; the guid argument plays no
        /// part here. Every attribute is attempted even after a failure, so all faults are
        /// reported, and the object is still created from whatever parsed.
        /// </summary>
        public static (bool, IfcBase) TryTelecomAddressFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            string d;

            // A list shorter than eight items is padded with "$", so a record with three items
            // parses attributes four to eight as "$".
            d = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcAddressTypeEnum> purpose_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAddressTypeEnum> from " + d);
                // A failed attribute is replaced by a null entry, and success is cleared so the
                // caller can tell the object is incomplete.
                purpose_1 = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
            }

            d = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> userDefinedPurpose_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                userDefinedPurpose_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                // List attributes fall back to the shared empty id collection rather than a null
                // reference.
                telephoneNumbers_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                facsimileNumbers_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> pagerNumber_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                pagerNumber_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                electronicMailAddresses_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> wWWHomePageURL_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTelecomAddress " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                wWWHomePageURL_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Goes through the public constructor, so the parsed object is added to the database
            // even when success is false.
            return (success, new IfcTelecomAddress(database, id, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8));
        }

        public override string ToString()
        {
            // Positional output in the same order as the parse indices 0 to 7; the enum purpose is
            // written directly, the other attributes are written by looking up their targets in
            // Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCTELECOMADDRESS(" +
            ImportIO.ToIfcString(Purpose) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(UserDefinedPurpose, Database) + "," +
            ImportIO.SelectToIfcString(TelephoneNumbers, Database) + "," +
            ImportIO.SelectToIfcString(FacsimileNumbers, Database) + "," +
            ImportIO.SelectToIfcString(PagerNumber, Database) + "," +
            ImportIO.SelectToIfcString(ElectronicMailAddresses, Database) + "," +
            ImportIO.SelectToIfcString(WWWHomePageURL, Database) + ");";
        }
        /// <summary>
        /// Lazy iterator: base references come first, then this class's own, in declaration order.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(IfcId i in base.ReferencedIfcIds())
            {
                yield return i;
            }
     
            // Lists are skipped unless the entry holds a value and the collection exists, and null
            // ids inside a list are filtered out, so callers never receive IfcId.Null.
            if (TelephoneNumbers.Data == DataEntry.Value && TelephoneNumbers.Value != null)
            {
                foreach (IfcId i in TelephoneNumbers.Value.Where(id => !id.IsNull))
                {
                    yield return i;
                }
            }

            if (FacsimileNumbers.Data == DataEntry.Value && FacsimileNumbers.Value != null)
            {
                foreach (IfcId i in FacsimileNumbers.Value.Where(id => !id.IsNull))
                {
                    yield return i;
                }
            }
            
            // The single references need only the value check, because an IfcId is tested with
            // IsNull rather than against null.
            if (PagerNumber.Data == DataEntry.Value && !(PagerNumber.Value.IsNull)) { yield return PagerNumber.Value; }

            if (ElectronicMailAddresses.Data == DataEntry.Value && ElectronicMailAddresses.Value != null)
            {
                foreach (IfcId i in ElectronicMailAddresses.Value.Where(id => !id.IsNull))
                {
                    yield return i;
                }
            }
            
            if (WWWHomePageURL.Data == DataEntry.Value && !(WWWHomePageURL.Value.IsNull)) { yield return WWWHomePageURL.Value; }
        }
        /// <summary>
        /// Every id-valued attribute and the object's own id are translated through map into the
        /// other database's numbering; Purpose is an enum and is passed on unchanged. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> description_2 = Description.IfcIdCopy(map);
            Entry<IfcId> userDefinedPurpose_3 = UserDefinedPurpose.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4 = TelephoneNumbers.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5 = FacsimileNumbers.IfcIdCopy(map);
            Entry<IfcId> pagerNumber_6 = PagerNumber.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7 = ElectronicMailAddresses.IfcIdCopy(map);
            Entry<IfcId> wWWHomePageURL_8 = WWWHomePageURL.IfcIdCopy(map);

            new IfcTelecomAddress(other, ifcId, Purpose, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8);
        }
        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares attribute by attribute without following references: two objects pointing
            // at different ids with equal content count as different here, and DeepEquals is
            // needed for that case.
            return (item is IfcTelecomAddress entry) &&
                        Purpose == entry.Purpose &&
                        Description == entry.Description &&
                        UserDefinedPurpose == entry.UserDefinedPurpose &&
                        TelephoneNumbers.ContentEquals(entry.TelephoneNumbers) &&
                        FacsimileNumbers.ContentEquals(entry.FacsimileNumbers) &&
                        PagerNumber == entry.PagerNumber &&
                        ElectronicMailAddresses.ContentEquals(entry.ElectronicMailAddresses) &&
                        WWWHomePageURL == entry.WWWHomePageURL;
        }

        static uint ComputeContentHash(
            Entry<IfcAddressTypeEnum> purpose_1,
            Entry<IfcId> description_2,
            Entry<IfcId> userDefinedPurpose_3,
            Entry<ReadOnlyCollection<IfcId>> telephoneNumbers_4,
            Entry<ReadOnlyCollection<IfcId>> facsimileNumbers_5,
            Entry<IfcId> pagerNumber_6,
            Entry<ReadOnlyCollection<IfcId>> electronicMailAddresses_7,
            Entry<IfcId> wWWHomePageURL_8
            )
        {
            // The order of the Add calls fixes the hash, so any reordering changes it for every
            // object and breaks matching against hashes computed before the change.
            Crc32 crc = new Crc32();
            // The DataEntry kind is hashed first and the enum value only when it is present, so
            // entries without a value hash alike whatever their stored value.
            crc.Add((byte)purpose_1.Data);
            if (purpose_1.Data == DataEntry.Value)
            {
                crc.Add((byte)purpose_1.Value);
            }
            crc.Add(description_2);
            crc.Add(userDefinedPurpose_3);
            crc.Add(telephoneNumbers_4);
            crc.Add(facsimileNumbers_5);
            crc.Add(pagerNumber_6);
            crc.Add(electronicMailAddresses_7);
            crc.Add(wWWHomePageURL_8);
            // The result is the finalised CRC from Inverse, the same value Spawn and the public
            // constructor pass to the base.
            return crc.Inverse;
        }

        /// <summary>
        /// This entity is never an add-on of another object, so it lists no targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference through the database, so equal
        /// structures stored under different ids give the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Cyclic dependency safe index by addons.

            Crc32 crc = new Crc32();
            crc.Add((byte)Purpose.Data);
            if(Purpose.Data == DataEntry.Value)
            {
                crc.Add((byte)Purpose.Value);
            }
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, UserDefinedPurpose, addOns);
            crc.AddDeepHash(Database, TelephoneNumbers, addOns);
            crc.AddDeepHash(Database, FacsimileNumbers, addOns);
            crc.AddDeepHash(Database, PagerNumber, addOns);
            crc.AddDeepHash(Database, ElectronicMailAddresses, addOns);
            crc.AddDeepHash(Database, WWWHomePageURL, addOns);
            // Looks up the objects registered in addOns against this object's id; a missing
            // dictionary or key yields null, and that null set is still hashed on the next line.
            List<IfcId> objectsAddedTo = (addOns is null || !(addOns.TryGetValue(IfcId, out List<IfcId> objectsAdded))) ? null : objectsAdded;
            crc.Add(Database.DeepHashExpressSet(objectsAddedTo, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Cyclic dependency safe index by addons.

            if (item is null) { return false; }
            // A non-null item of another type is never deep-equal, and its fields are not read.
            if (!(item is IfcTelecomAddress entry)) { return false; }
            // The enum purpose needs no lookup, so it is compared directly and fails first, before
            // any reference comparison.
            if (!(Purpose == entry.Purpose)) { return false; }
            // Each reference is resolved in its own database, this one or entry.Database, so the
            // two objects may come from different files with different numbering.
            if (!(Database.DeepEquals(Description, thisAddOns, entry.Database, entry.Description, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(UserDefinedPurpose, thisAddOns, entry.Database, entry.UserDefinedPurpose, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(TelephoneNumbers, thisAddOns, entry.Database, entry.TelephoneNumbers, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(FacsimileNumbers, thisAddOns, entry.Database, entry.FacsimileNumbers, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(PagerNumber, thisAddOns, entry.Database, entry.PagerNumber, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(ElectronicMailAddresses, thisAddOns, entry.Database, entry.ElectronicMailAddresses, itemAddOns))) { return false; }
            if (!(Database.DeepEquals(WWWHomePageURL, thisAddOns, entry.Database, entry.WWWHomePageURL, itemAddOns))) { return false; }

            // Addon depencency, separate set with Symmetrical bool.
            List<IfcId> objectsAddedTo = (thisAddOns is null || !(thisAddOns.TryGetValue(IfcId, out List<IfcId> thisObjectsAdded))) ? null : thisObjectsAdded;
            // The add-on sets are found by each side's own id in its own dictionary, with null
            // when absent, then compared as sets by the database.
            List<IfcId> itemObjectsAddedTo = (itemAddOns is null || !(itemAddOns.TryGetValue(entry.IfcId, out List<IfcId> itemObjectsAdded))) ? null : itemObjectsAdded;
            return Database.DeepEqualsExpressSet(objectsAddedTo, thisAddOns, entry.Database, itemObjectsAddedTo, itemAddOns, true);
        }
    }
}
