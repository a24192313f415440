/*
 * Stores a telecom address record (telephone, fax, pager, e-mail, home page and messaging
 * references) in an IfcDatabase. Every field except the inherited purpose holds ids of other
 * records rather than text. Records are added to the database in three ways: through Spawn, which
 * reuses an existing record with equal content; through the public constructor; or by parsing nine
 * positional strings in TryTelecomAddressFromIfcString, whose order ToString writes back.
 * ComputeContentHash and SameContent cover the same fields in the same order, which keeps hash and
 * equality consistent. ReferencedIfcIds, AddCopyTo, DeepHash and DeepEquals walk the id fields to
 * list, remap, hash or compare the records they point to.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc
{
    namespace Ifc4x3Add2
    {
        public sealed partial class IfcTelecomAddress : IfcAddress
        {
            /// <summary>
            /// Each collection field holds ids of other records, and those ids count as references
            /// only when the entry's Data is DataEntry.Value and the collection is not null.
            /// </summary>
            public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> TelephoneNumbers;
            public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> FacsimileNumbers;
            /// <summary>
            /// A single-id field whose entry holds a value but whose id IsNull is treated as having
            /// no reference by ReferencedIfcIds.
            /// </summary>
            public readonly Entry<NotIfc.IfcId> PagerNumber;
            public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> ElectronicMailAddresses;
            public readonly Entry<NotIfc.IfcId> WWWHomePageURL;
            public readonly Entry<ReadOnlyCollection<NotIfc.IfcId>> MessagingIDs;
            public override IfcClassId ClassId() => IfcClassId.IfcTelecomAddress;
            /// <summary>
            /// Computes the content hash first so the private constructor can hand it to the base,
            /// then registers the record under the given id. No duplicate check happens here,
            /// unlike in Spawn, so two records with equal content can coexist when this constructor
            /// is called directly.
            /// </summary>
            public IfcTelecomAddress(IfcDatabase database, NotIfc.IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<NotIfc.IfcId> description_2, Entry<NotIfc.IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<NotIfc.IfcId>> facsimileNumbers_5, Entry<NotIfc.IfcId> pagerNumber_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> electronicMailAddresses_7, Entry<NotIfc.IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<NotIfc.IfcId>> messagingIDs_9)
                : this(database, id, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9))
            {
                AddToDatabase();
            }
            /// <summary>
            /// Builds the object without registering it. Spawn relies on this both for a throwaway
            /// probe with a null database and for the new record, which it registers itself.
            /// </summary>
            private IfcTelecomAddress(IfcDatabase database, NotIfc.IfcId id,
                Entry<IfcAddressTypeEnum> purpose_1, Entry<NotIfc.IfcId> description_2, 
                Entry<NotIfc.IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> telephoneNumbers_4, 
                Entry<ReadOnlyCollection<NotIfc.IfcId>> facsimileNumbers_5, Entry<NotIfc.IfcId> pagerNumber_6, 
                Entry<ReadOnlyCollection<NotIfc.IfcId>> electronicMailAddresses_7, Entry<NotIfc.IfcId> wWWHomePageURL_8, 
                Entry<ReadOnlyCollection<NotIfc.IfcId>> messagingIDs_9, uint contentHash)
                : base(database, id, purpose_1, description_2, userDefinedPurpose_3, contentHash)
            {
                TelephoneNumbers = telephoneNumbers_4;
                FacsimileNumbers = facsimileNumbers_5;
                PagerNumber = pagerNumber_6;
                ElectronicMailAddresses = electronicMailAddresses_7;
                WWWHomePageURL = wWWHomePageURL_8;
                MessagingIDs = messagingIDs_9;
            }
            public static IfcTelecomAddress Spawn(IfcDatabase db, Entry<IfcAddressTypeEnum> purpose_1, Entry<NotIfc.IfcId> description_2, Entry<NotIfc.IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<NotIfc.IfcId>> facsimileNumbers_5, Entry<NotIfc.IfcId> pagerNumber_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> electronicMailAddresses_7, Entry<NotIfc.IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<NotIfc.IfcId>> messagingIDs_9)
            {
                // The hash is computed once and shared by the probe and the new record, so both
                // carry the same content hash.
                var c = ComputeContentHash(purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9);
                // The probe has no database and a null id, so building it adds nothing anywhere.
                // ExistingIfcId returns null when no record with matching content exists.
                var exists = db.ExistingIfcId(new IfcTelecomAddress(null, NotIfc.IfcId.Null, purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c));
                if (null != exists)
                {
                    // When several records match, the smallest id wins: matches 12 and 7 return
                    // record 7, so repeated Spawn calls with the same content keep returning the
                    // same record.
                    return (IfcTelecomAddress)db.GetObject(new NotIfc.IfcId(exists.Select(x=>x.Id).Min()));
                }
                // The new id is one past the current highest, so a database whose highest id is 41
                // gives the new record id 42.
                var k = new IfcTelecomAddress(db, new NotIfc.IfcId(db.MaxIfcId() + 1), purpose_1, description_2, userDefinedPurpose_3, telephoneNumbers_4, facsimileNumbers_5, pagerNumber_6, electronicMailAddresses_7, wWWHomePageURL_8, messagingIDs_9, c);
                // Registration must happen here because the private constructor does not register
                // the object.
                k.AddToDatabase();
                return k;
            }
            /// <summary>
            /// Parses the nine attribute strings in this order: purpose, description, user-defined
            /// purpose, telephone numbers, fax numbers, pager number, e-mail addresses, home page
            /// and messaging ids. A field that fails to parse is logged, replaced by a null entry
            /// and marks the result unsuccessful. Parsing then continues, so every bad field is
            /// reported in one pass.
            /// </summary>
            public static (bool, IfcBase) TryTelecomAddressFromIfcString(IfcDatabase database, NotIfc.IfcId id, QGuid c, List<string> data)
            {
                bool success = true;
                string parse;
                // A missing trailing value reads as "$", the unset marker of the STEP exchange
                // format, so a short data list yields unset entries instead of an index error.
                parse = 0 < data.Count ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<IfcAddressTypeEnum> k))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcAddressTypeEnum> from {parse}");
                    k = new Entry<IfcAddressTypeEnum>(DataEntry.Null, IfcAddressTypeEnum.NULL);
                }
                parse = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<NotIfc.IfcId> p))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {parse}");
                    p = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                parse = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<NotIfc.IfcId> s))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {parse}");
                    s = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                parse = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<NotIfc.IfcId>> t))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {parse}");
                    // List fields fall back to the shared empty collection rather than to null, so
                    // code reading Value after a failed parse sees no ids instead of a null.
                    t = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                parse = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<NotIfc.IfcId>> u))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {parse}");
                    u = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                parse = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<NotIfc.IfcId> v))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {parse}");
                    v = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                parse = 6 < data.Count ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<NotIfc.IfcId>> x))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {parse}");
                    x = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                parse = 7 < data.Count ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<NotIfc.IfcId> @as))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {parse}");
                    @as = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                parse = 8 < data.Count ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(parse, out Entry<ReadOnlyCollection<NotIfc.IfcId>> by))
                {
                    success = false;
                    Messages.Handle(Messages.Type.Error, $"IfcTelecomAddress {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {parse}");
                    by = new Entry<ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }
                // The record is built through the public constructor, so it is registered under id
                // even when success is false.
                return (success, new IfcTelecomAddress(
                    database, 
                    id, 
                    k, 
                    p,
                    s,
                    t,
                    u,
                    v,
                    x,
                    @as,
                    by));
            }
            /// <summary>
            /// Writes the fields in the same order that TryTelecomAddressFromIfcString reads them.
            /// Purpose is written directly, while every id field goes through SelectToIfcString
            /// with the database.
            /// </summary>
            public override string ToString() => 
                $"{ImportIO.ToIfcString(IfcId)}" +
                $"= IFCTELECOMADDRESS(" +
                    $"{ImportIO.ToIfcString(Purpose)}," +
                    $"{ImportIO.SelectToIfcString(Description, Database)}," +
                    $"{ImportIO.SelectToIfcString(UserDefinedPurpose, Database)}," +
                    $"{ImportIO.SelectToIfcString(TelephoneNumbers, Database)}," +
                    $"{ImportIO.SelectToIfcString(FacsimileNumbers, Database)}," +
                    $"{ImportIO.SelectToIfcString(PagerNumber, Database)}," +
                    $"{ImportIO.SelectToIfcString(ElectronicMailAddresses, Database)}," +
                    $"{ImportIO.SelectToIfcString(WWWHomePageURL, Database)}," +
                    $"{ImportIO.SelectToIfcString(MessagingIDs, Database)});" +
                    string.Empty;

            /// <summary>
            /// Yields base references first, then each field in declaration order. Entries that
            /// hold no value, null collections and null ids are skipped, so a record whose own
            /// fields are all unset yields only the base ids.
            /// </summary>
            public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
            {
                foreach (var id in base.ReferencedIfcIds()) yield return id;
                if (TelephoneNumbers.Data == DataEntry.Value && null != TelephoneNumbers.Value)
                    foreach (var id in TelephoneNumbers.Value.Where(id => !id.IsNull))
                        yield return id;
                if (FacsimileNumbers.Data == DataEntry.Value && null != FacsimileNumbers.Value)
                    foreach (var id in FacsimileNumbers.Value.Where(id => !id.IsNull))
                        yield return id;
                if (PagerNumber.Data == DataEntry.Value && !PagerNumber.Value.IsNull) yield return PagerNumber.Value;
                if (ElectronicMailAddresses.Data == DataEntry.Value && null != ElectronicMailAddresses.Value)
                    foreach (var id in ElectronicMailAddresses.Value.Where(id => !id.IsNull))
                        yield return id;
                if (WWWHomePageURL.Data == DataEntry.Value && !WWWHomePageURL.Value.IsNull) yield return WWWHomePageURL.Value;
                if (MessagingIDs.Data == DataEntry.Value && null != MessagingIDs.Value)
                    foreach (var id in MessagingIDs.Value.Where(id => !id.IsNull))
                        yield return id;
            }
            /// <summary>
            /// The record's own id and every id field are translated through map, while Purpose is
            /// copied unchanged because it is an enumeration value with no id. The public
            /// constructor registers the copy in other, so o is not used further.
            /// </summary>
            public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
            {
                var k = this.IfcId.IfcIdCopy(map);
                var d = ImportExtensions.IfcIdCopy(Description, map);
                var u = ImportExtensions.IfcIdCopy(UserDefinedPurpose, map);
                var t = ImportExtensions.IfcIdCopy(TelephoneNumbers, map);
                var f = ImportExtensions.IfcIdCopy(FacsimileNumbers, map);
                var p = ImportExtensions.IfcIdCopy(PagerNumber, map);
                var e = ImportExtensions.IfcIdCopy(ElectronicMailAddresses, map);
                var w = ImportExtensions.IfcIdCopy(WWWHomePageURL, map);
                var m = ImportExtensions.IfcIdCopy(MessagingIDs, map);
                var o = new IfcTelecomAddress(other, k, 
                    Purpose, d, u, t, f, p, 
                    e, w, m);
            }
            /// <summary>
            /// For this type, data equality is the same as content equality.
            /// </summary>
            public override bool SameData(IIfcBase item) => SameContent(item);
            /// <summary>
            /// Collection fields are compared through ContentEquals and single fields through the
            /// entry equality operator. A null item or an item of any other type gives false.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if(null != item && item is IfcTelecomAddress d)
                {
                    return Purpose == d.Purpose &&
                        Description == d.Description &&
                        UserDefinedPurpose == d.UserDefinedPurpose &&
                        ImportExtensions.ContentEquals(TelephoneNumbers, d.TelephoneNumbers) &&
                        ImportExtensions.ContentEquals(FacsimileNumbers, d.FacsimileNumbers) &&
                        PagerNumber == d.PagerNumber &&
                        ImportExtensions.ContentEquals(ElectronicMailAddresses, d.ElectronicMailAddresses) &&
                        WWWHomePageURL == d.WWWHomePageURL &&
                        ImportExtensions.ContentEquals(MessagingIDs, d.MessagingIDs);
                }
                return false;
            }
            /// <summary>
            /// Purpose contributes its Data flag byte and, only when it holds a value, its
            /// enumeration byte, so two unset purposes hash alike whatever their stored Value. The
            /// other fields follow in the same order SameContent compares them.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcAddressTypeEnum> purpose_1, Entry<NotIfc.IfcId> description_2, Entry<NotIfc.IfcId> userDefinedPurpose_3, Entry<ReadOnlyCollection<NotIfc.IfcId>> telephoneNumbers_4, Entry<ReadOnlyCollection<NotIfc.IfcId>> facsimileNumbers_5, Entry<NotIfc.IfcId> pagerNumber_6, Entry<ReadOnlyCollection<NotIfc.IfcId>> electronicMailAddresses_7, Entry<NotIfc.IfcId> wWWHomePageURL_8, Entry<ReadOnlyCollection<NotIfc.IfcId>> messagingIDs_9)
            {
                var c = new Crc32();
                c.Add((byte)purpose_1.Data);
                if (purpose_1.Data == DataEntry.Value)
                    c.Add((byte)purpose_1.Value);
                ImportIO.Add(c, description_2);
                ImportIO.Add(c, userDefinedPurpose_3);
                ImportExtensions.Add(c, telephoneNumbers_4);
                ImportExtensions.Add(c, facsimileNumbers_5);
                ImportIO.Add(c, pagerNumber_6);
                ImportExtensions.Add(c, electronicMailAddresses_7);
                ImportIO.Add(c, wWWHomePageURL_8);
                ImportExtensions.Add(c, messagingIDs_9);
                return c.Inverse;
            }
            /// <summary>
            /// This type names no records it adds on to, so the sequence is always empty.
            /// </summary>
            public override IEnumerable<NotIfc.IfcId> AddOnTo() => Enumerable.Empty<NotIfc.IfcId>();
            /// <summary>
            /// Unlike the content hash, each id field is hashed through the database with addOns,
            /// so the result depends on the referenced records rather than on the raw id numbers.
            /// </summary>
            public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
            {
                var c = new Crc32();
                c.Add((byte)Purpose.Data);
                if (Purpose.Data == DataEntry.Value)
                    c.Add((byte)Purpose.Value);
                c.AddDeepHash(Database, Description, addOns);
                c.AddDeepHash(Database, UserDefinedPurpose, addOns);
                c.AddDeepHash(Database, TelephoneNumbers, addOns);
                c.AddDeepHash(Database, FacsimileNumbers, addOns);
                c.AddDeepHash(Database, PagerNumber, addOns);
                c.AddDeepHash(Database, ElectronicMailAddresses, addOns);
                c.AddDeepHash(Database, WWWHomePageURL, addOns);
                c.AddDeepHash(Database, MessagingIDs, addOns);
                // Takes the add-on list stored under this record's id. A null map or a missing key
                // gives null, which is then hashed by DeepHashExpressSet as the last component.
                var addOnsFor_ = null != addOns && addOns.TryGetValue(IfcId, out List<NotIfc.IfcId> addOnList) ? addOnList : null;
                c.Add(Database.DeepHashExpressSet(addOnsFor_, addOns, callAsAddOn: true));
                return c.Inverse;
            }
            /// <summary>
            /// Compares field by field in the same order as DeepHash and returns false at the first
            /// mismatch. Each side resolves its ids in its own database, so records from two
            /// databases can be equal even when their ids differ.
            /// </summary>
            public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (null == item) return false;
                if (!(item is IfcTelecomAddress o)) return false;
                // Purpose holds no id, so it is compared directly instead of through the database.
                if (Purpose != o.Purpose) return false;
                if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
                if (!Database.DeepEquals(UserDefinedPurpose, thisAddOns, o.Database, o.UserDefinedPurpose, itemAddOns)) return false;
                if (!Database.DeepEquals(TelephoneNumbers, thisAddOns, o.Database, o.TelephoneNumbers, itemAddOns)) return false;
                if (!Database.DeepEquals(FacsimileNumbers, thisAddOns, o.Database, o.FacsimileNumbers, itemAddOns)) return false;
                if (!Database.DeepEquals(PagerNumber, thisAddOns, o.Database, o.PagerNumber, itemAddOns)) return false;
                if (!Database.DeepEquals(ElectronicMailAddresses, thisAddOns, o.Database, o.ElectronicMailAddresses, itemAddOns)) return false;
                if (!Database.DeepEquals(WWWHomePageURL, thisAddOns, o.Database, o.WWWHomePageURL, itemAddOns)) return false;
                if (!Database.DeepEquals(MessagingIDs, thisAddOns, o.Database, o.MessagingIDs, itemAddOns)) return false;
                // The add-on lists of the two records are looked up separately, each in its own
                // map and under its own id, and compared as a set in the final step.
                var thisAddOnsFor_ = null != thisAddOns && thisAddOns.TryGetValue(IfcId, out List<NotIfc.IfcId> thisAddOnList) ? thisAddOnList : null;
                var itemAddOnsFor_ = null != itemAddOns && itemAddOns.TryGetValue(o.IfcId, out List<NotIfc.IfcId> itemAddOnList) ? itemAddOnList : null;
                return Database.DeepEqualsExpressSet(thisAddOnsFor_, thisAddOns, o.Database, itemAddOnsFor_, itemAddOns, callAsAddOn: true);
            }
        }
    }
}
