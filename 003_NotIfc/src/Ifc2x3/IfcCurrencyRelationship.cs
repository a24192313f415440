/*
 * Holds one currency relationship record: two monetary-unit references, an exchange rate and two
 * more references, each wrapped in an Entry that can be null or carry a value. Objects enter a
 * database in three ways: by parsing positional STEP strings, by Spawn, which reuses a stored
 * object with equal content, or by AddCopyTo, which rebuilds one in another database with remapped
 * ids. A CRC32 content hash over the five fields is fixed at construction and passed along with
 * the probe object that Spawn hands to the database lookup. SameContent compares the same five
 * fields directly. DeepHash and DeepEquals cover them too but resolve references through the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// There is no GlobalId or owner history here, so deduplication and comparison rest only on the
    /// five stored fields.
    /// </summary>
    public sealed class IfcCurrencyRelationship : IfcBase
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCurrencyRelationship; }

        /// <summary>
        /// References to other objects by IfcId; ReferencedIfcIds reports one only when its Data is
        /// DataEntry.Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> RelatingMonetaryUnit;
        public readonly Entry<IfcId> RelatedMonetaryUnit;
        /// <summary>
        /// The only field stored by value: it is hashed and compared directly, and never remapped
        /// or followed as a reference.
        /// </summary>
        public readonly Entry<double> ExchangeRate;
        public readonly Entry<IfcId> RateDateTime;
        public readonly Entry<IfcId> RateSource;

        /// <summary>
        /// Computes the content hash from the five arguments and then registers the object in the
        /// given database; parsing and AddCopyTo both go through here, so every object they build
        /// is added at once.
        /// </summary>
        public IfcCurrencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> relatingMonetaryUnit_1, Entry<IfcId> relatedMonetaryUnit_2, Entry<double> exchangeRate_3, Entry<IfcId> rateDateTime_4, Entry<IfcId> rateSource_5) 
          :this(database, id, relatingMonetaryUnit_1, relatedMonetaryUnit_2, exchangeRate_3, rateDateTime_4, rateSource_5, ComputeContentHash(relatingMonetaryUnit_1, relatedMonetaryUnit_2, exchangeRate_3, rateDateTime_4, rateSource_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without touching the database, which lets Spawn build an unregistered
        /// probe with a null database and IfcId.Null just for the lookup.
        /// </summary>
        private IfcCurrencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> relatingMonetaryUnit_1, Entry<IfcId> relatedMonetaryUnit_2, Entry<double> exchangeRate_3, Entry<IfcId> rateDateTime_4, Entry<IfcId> rateSource_5, uint contentHash) :base (database, id, contentHash)
        {
            RelatingMonetaryUnit = relatingMonetaryUnit_1;
            RelatedMonetaryUnit = relatedMonetaryUnit_2;
            ExchangeRate = exchangeRate_3;
            RateDateTime = rateDateTime_4;
            RateSource = rateSource_5;
        }

        public static IfcCurrencyRelationship Spawn(IfcDatabase db, Entry<IfcId> relatingMonetaryUnit_1, Entry<IfcId> relatedMonetaryUnit_2, Entry<double> exchangeRate_3, Entry<IfcId> rateDateTime_4, Entry<IfcId> rateSource_5) 
        {
            uint contentHash = ComputeContentHash(relatingMonetaryUnit_1, relatedMonetaryUnit_2, exchangeRate_3, rateDateTime_4, rateSource_5);
            
            // Do not create duplicates with the same content
            var existingIfcId = db.ExistingIfcId(new IfcCurrencyRelationship(null, IfcId.Null, relatingMonetaryUnit_1, relatedMonetaryUnit_2, exchangeRate_3, rateDateTime_4, rateSource_5, contentHash));
            // When several stored objects match, the one with the smallest Id is returned; for
            // example, matches 12 and 7 give object 7.
            if (existingIfcId != null)
              return (IfcCurrencyRelationship) db.GetObject( new IfcId( existingIfcId.Select(x => x.Id).Min() ) );

            // Create a new instance
            var obj = new IfcCurrencyRelationship(db, new IfcId(db.MaxIfcId() + 1), relatingMonetaryUnit_1,
                                relatedMonetaryUnit_2,
                                exchangeRate_3,
                                rateDateTime_4,
                                rateSource_5, 
                                contentHash);
           
            // The private constructor does not register, so this explicit call is what adds the
            // new object; its id is one past the current maximum, e.g. 42 when MaxIfcId is 41.
            obj.AddToDatabase();

            return obj;
        }

        /// <summary>
        /// Reads the five attributes by position from data, and an index beyond the list is read as
        /// "$". A value that fails to parse logs an error, clears ok and falls back to a null entry
        /// (0 for the rate). So an object is always built and registered, and ok tells whether
        /// every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryCurrencyRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool ok = true;

            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingMonetaryUnit_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurrencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); relatingMonetaryUnit_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedMonetaryUnit_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurrencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); relatedMonetaryUnit_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> exchangeRate_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurrencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); exchangeRate_3 = new Entry<double>(DataEntry.Null, 0); }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> rateDateTime_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurrencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); rateDateTime_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> rateSource_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcCurrencyRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); rateSource_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (ok, new IfcCurrencyRelationship(database, id, relatingMonetaryUnit_1, relatedMonetaryUnit_2, exchangeRate_3, rateDateTime_4, rateSource_5));
        }

        /// <summary>
        /// Writes the object as one STEP-style instance line: the id, then the five attributes in
        /// field order.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCCURRENCYRELATIONSHIP(" + RelatingMonetaryUnit.ToIfcString() + "," + RelatedMonetaryUnit.ToIfcString() + "," + ExchangeRate.ToIfcString() + "," + RateDateTime.ToIfcString() + "," + RateSource.ToIfcString() + ");"; }

        /// <summary>
        /// ExchangeRate is not an id, so at most four ids are yielded, in field order.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (RelatingMonetaryUnit.Data == DataEntry.Value && !RelatingMonetaryUnit.Value.IsNull) yield return RelatingMonetaryUnit.Value;
            if (RelatedMonetaryUnit.Data == DataEntry.Value && !RelatedMonetaryUnit.Value.IsNull) yield return RelatedMonetaryUnit.Value;
            if (RateDateTime.Data == DataEntry.Value && !RateDateTime.Value.IsNull) yield return RateDateTime.Value;
            if (RateSource.Data == DataEntry.Value && !RateSource.Value.IsNull) yield return RateSource.Value;
        }

        /// <summary>
        /// Copies into another database: the own id and each reference are translated through map,
        /// the exchange rate is reused unchanged, and the public constructor registers the copy in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var RelatingMonetaryUnit = this.RelatingMonetaryUnit.IfcIdCopy(map);
            var RelatedMonetaryUnit = this.RelatedMonetaryUnit.IfcIdCopy(map);
            var RateDateTime = this.RateDateTime.IfcIdCopy(map);
            var RateSource = this.RateSource.IfcIdCopy(map);
            var ctmp = new IfcCurrencyRelationship(other, id, RelatingMonetaryUnit, RelatedMonetaryUnit, ExchangeRate, RateDateTime, RateSource);
        }

        /// <summary>
        /// With no GlobalId or owner history to check, full data equality is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcCurrencyRelationship obj)) return false;
            if (RelatingMonetaryUnit != obj.RelatingMonetaryUnit) return false;
            if (RelatedMonetaryUnit != obj.RelatedMonetaryUnit) return false;
            if (ExchangeRate != obj.ExchangeRate) return false;
            if (RateDateTime != obj.RateDateTime) return false;
            if (RateSource != obj.RateSource) return false;
            return true;
        }

        /// <summary>
        /// Feeds the five entries into a CRC32 in field order; the constructors and Spawn all use
        /// this one method, so a probe and a stored object with equal fields get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> relatingMonetaryUnit_1, Entry<IfcId> relatedMonetaryUnit_2, Entry<double> exchangeRate_3, Entry<IfcId> rateDateTime_4, Entry<IfcId> rateSource_5)
        {
            var crc = new Crc32();
            crc.Add(relatingMonetaryUnit_1);
            crc.Add(relatedMonetaryUnit_2);
            crc.Add(exchangeRate_3);
            crc.Add(rateDateTime_4);
            crc.Add(rateSource_5);
            return crc.Inverse;
        }

        /// <summary>
        /// This entity attaches to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each reference is hashed with AddDeepHash against Database, instead of adding the raw
        /// entry as ComputeContentHash does. The rate goes in by value, and any add-ons recorded
        /// under this IfcId are hashed as a set last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            crc.AddDeepHash(Database, RelatingMonetaryUnit, addOns);
            crc.AddDeepHash(Database, RelatedMonetaryUnit, addOns);
            crc.Add(ExchangeRate);
            crc.AddDeepHash(Database, RateDateTime, addOns);
            crc.AddDeepHash(Database, RateSource, addOns);
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order that DeepHash hashes them, resolving each side's
        /// references in its own database. It then compares the add-on lists found under each
        /// object's own IfcId as sets; a null map or a missing key gives a null list for that side.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCurrencyRelationship obj)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingMonetaryUnit, thisAddOns, obj.Database, obj.RelatingMonetaryUnit, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatedMonetaryUnit, thisAddOns, obj.Database, obj.RelatedMonetaryUnit, itemAddOns)) return false;
            if (ExchangeRate != obj.ExchangeRate) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RateDateTime, thisAddOns, obj.Database, obj.RateDateTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RateSource, thisAddOns, obj.Database, obj.RateSource, itemAddOns)) return false;
            var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsTmp) ? thisAddOnsTmp : null;
            var itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> itemAddOnsTmp) ? itemAddOnsTmp : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, obj.Database, itemAddOnsList, itemAddOns, true)) return false;
            return true;
        }
    }
}
