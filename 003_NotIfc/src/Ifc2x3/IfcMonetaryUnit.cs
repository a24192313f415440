/*
 * Holds a currency unit made of a single enum entry, with ways to create, parse, write, copy,
 * compare and hash it. It follows the same pattern as the other record types: the private
 * constructor takes a precomputed hash, the public one also registers the record, and Spawn reuses
 * an equal record already in the database. It references no other records and is not an add-on to
 * any.
 */
using System;

using System.Collections.Generic;
using NotIfc;
using Obtevia;
using System.Linq;


namespace NotIfc.Ifc2x3
{
    public sealed class IfcMonetaryUnit : IfcBase, IIfcUnit, IMonetaryUnit
    {
        public readonly Entry<IfcCurrencyEnum> Currency;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMonetaryUnit;
        }

        /// <summary>
        /// Null unless the currency entry holds a value; otherwise it is the enum member's name as
        /// given by ToString.
        /// </summary>
        public string CurrencyCode
        {
            get
            {
                return Currency.Data != DataEntry.Value ? null : Currency.Value.ToString();

            }
         }
        public IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcCurrencyEnum> currency_1)
            : this(database, id, currency_1, ComputeContentHash(currency_1))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the record, so Spawn's probe, built with a null database, stays out of
        /// every database.
        /// </summary>
        private IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcCurrencyEnum> currency_1, uint contentHash)
            : base(database, id, contentHash)
        {
            Currency = currency_1;
        }
        /// <summary>
        /// Returns the lowest-id existing record with an equal currency entry, or else a new record
        /// with id MaxIfcId() + 1, added to the database.
        /// </summary>
        public static IfcMonetaryUnit Spawn(IfcDatabase db, Entry<IfcCurrencyEnum> currency_1)
        {
            uint contentHash = ComputeContentHash(currency_1);
            var ids = db.ExistingIfcId(new IfcMonetaryUnit(null, IfcId.Null, currency_1, contentHash));
            if (ids != null) return (IfcMonetaryUnit)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            var item = new IfcMonetaryUnit(db, new IfcId(db.MaxIfcId() + 1), currency_1, contentHash);
            item.AddToDatabase();
            return item;
        }



        /// <summary>
        /// A missing first string is read as "$". On a parse failure an error is logged and the
        /// currency becomes a Null entry; the record is still built and registered, and false is
        /// returned.
        /// </summary>
        public static (bool, IfcBase) TryMonetaryUnitFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool pass = true;
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcCurrencyEnum> item_0;
            if (!ImportIO.TryFromIfcString(s, out item_0))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMonetaryUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcCurrencyEnum> from {s}");
                item_0 = new Entry<IfcCurrencyEnum>(DataEntry.Null, IfcCurrencyEnum.NULL);
            }



            return (pass, new IfcMonetaryUnit(database, id, item_0));
        }

        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMONETARYUNIT({ImportIO.ToIfcString(Currency)});";
        }

        /// <summary>
        /// Returns no ids, because the only field is an enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Only the record's own id needs mapping; the currency is copied unchanged into the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            new IfcMonetaryUnit(other, newIfcId, Currency);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcMonetaryUnit IfcMonetaryUnit)
            {
                if (Currency == IfcMonetaryUnit.Currency)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Adds the state byte, then the currency byte only when the state is Value, so Null
        /// entries with different values hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcCurrencyEnum> currency_1)
        {
            var crc32 = new Crc32();
            crc32.Add((byte)currency_1.Data);
                if (currency_1.Data == DataEntry.Value)
            crc32.Add((byte)currency_1.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Same bytes as the content hash, followed by the hash of this record's add-on set looked
        /// up by its id.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
var crc32Value = new Crc32();

            crc32Value.Add(((byte)Currency.Data));
            if (Currency.Data == DataEntry.Value) crc32Value.Add(((byte)Currency.Value));
            List<IfcId> ownAddOn = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
            crc32Value.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOn, addOns, true));
            return crc32Value.Inverse;
        }
        /// <summary>
        /// False unless the currency entries are equal and both records' add-on sets compare equal.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (item is not IfcMonetaryUnit newItem) return false;

            if (Currency != newItem.Currency) return false;

            List<IfcId> thisOwnAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
            List<IfcId> itemOwnAddOn = itemAddOns != null && itemAddOns.TryGetValue(newItem.IfcId, out var itemAddOn) ? itemAddOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOn, thisAddOns, newItem.Database, itemOwnAddOn, itemAddOns, true);
        }
    }
}
