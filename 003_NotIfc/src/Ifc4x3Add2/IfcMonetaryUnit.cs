/*
 * Models a monetary unit whose only attribute is a currency reference, which is resolved to text
 * through the owning database. Instances come from Spawn, which reuses a content-equal unit if one
 * is stored, from the attribute-list parser, or from AddCopyTo into another database. The public
 * constructor and Spawn's explicit AddToDatabase register objects, while the private constructor
 * alone leaves an object unregistered, which Spawn uses as its lookup probe. The CRC content hash
 * over the currency feeds both the base object and that duplicate lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMonetaryUnit : IfcBase, IIfcUnit, IMonetaryUnit, IUnit
    {
        /// <summary>
        /// Yields null unless Currency actually holds a value; otherwise the referenced id is read
        /// as a string from the owning database.
        /// </summary>
        public string CurrencyCode => Currency.Data != DataEntry.Value ? null : Database.GetString(Currency.Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMonetaryUnit;
        }

        public readonly Entry<IfcId> Currency;

        /// <summary>
        /// Derives the content hash from the currency and, unlike the private overload, registers
        /// the new object in the database.
        /// </summary>
        public IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcId> currency_1) : this(database, id, currency_1, ComputeContentHash(currency_1))
        {
            AddToDatabase();
        }

        private IfcMonetaryUnit(IfcDatabase database, IfcId id, Entry<IfcId> currency_1, uint contentHash) : base(database, id, contentHash)
        {
            Currency = currency_1;
        }


        /// <summary>
        /// The probe has a null database and null id, so the lookup can match on content without
        /// registering anything. If several stored units match, the smallest id wins, e.g. matches
        /// 12 and 7 return object 7. Otherwise the unit takes the next id after the current maximum
        /// and is registered.
        /// </summary>
        public static IfcMonetaryUnit Spawn(IfcDatabase db, Entry<IfcId> currency_1)
        {
            uint contentHash = ComputeContentHash(currency_1);
            var match = db.ExistingIfcId(new IfcMonetaryUnit(null, NotIfc.IfcId.Null, currency_1, contentHash));
            if (match != null)
            {
                return (IfcMonetaryUnit)db.GetObject(new IfcId(match.Select(x => x.Id).Min()));
            }
            var s = new IfcMonetaryUnit(db, new IfcId(db.MaxIfcId() + 1), currency_1, contentHash);
            s.AddToDatabase();
            return s;
        }




        public static (bool, IfcBase) TryMonetaryUnitFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool valid = true;
            string s;
            // A missing first attribute is read as "$", the unset marker, so short input parses
            // instead of failing.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> currency_1))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, $"IfcMonetaryUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                currency_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (valid, new IfcMonetaryUnit(database, id, currency_1));
        }

        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMONETARYUNIT({ImportIO.SelectToIfcString(Currency, Database)});";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Currency.Data == DataEntry.Value && !Currency.Value.IsNull) yield return Currency.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the object's own id and its currency id are remapped through map, so the copy
            // in other points at copied targets; the public constructor registers it there.
            var idx = SharedExtensions.IfcIdCopy(IfcId, map);
            var currency_1 = Currency.IfcIdCopy(map);
            var s = new IfcMonetaryUnit(other, idx, currency_1);
        }

        public override bool SameData(IIfcBase item)
        {
            // With no identity attributes beyond the currency, data equality and content equality
            // are the same test.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcMonetaryUnit obj && Currency == obj.Currency;
        }

        static uint ComputeContentHash(Entry<IfcId> currency_1)
        {
            var bw = new Crc32();
            ImportIO.Add(bw, currency_1);
            return bw.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var bw = new Crc32();
            bw.AddDeepHash(Database, Currency, addOns);
            // Add-ons recorded for this id, if any, are folded in after the currency, matching the
            // order in which DeepEquals checks them.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var aos) ? aos : null;
            bw.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return bw.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMonetaryUnit o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Currency, thisAddOns, o.Database, o.Currency, itemAddOns)) return false;
            var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aos) ? aos : null;
            var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var aos2) ? aos2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns2, thisAddOns, o.Database, itemAddOns2, itemAddOns, true)) return false;
            return true;
        }
    }
}
