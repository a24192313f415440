/*
 * Holds one exchange-rate relationship between two monetary units as a record in an IfcDatabase,
 * where most attributes are ids of other records and only the exchange rate is a plain number.
 * Records are created in one of four ways: by parsing a list of attribute strings, by Spawn, which
 * reuses a matching record, by a straight id-mapped copy into another database, or by a deep copy
 * that reuses equal records in the target. A CRC content hash over the seven attributes lets the
 * database find candidate duplicates. SameContent and DeepEquals then confirm a match, and
 * ToString writes the attributes back in the same order the parser reads them.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcCurrencyRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value; ReferencedIfcIds counts an id as a
        /// reference only when the state is DataEntry.Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> RelatingMonetaryUnit;
        public readonly Entry<IfcId> RelatedMonetaryUnit;
        /// <summary>
        /// A plain double rather than an id, so the copy paths pass it through unchanged and
        /// DeepEquals compares it directly instead of following it into the database.
        /// </summary>
        public readonly Entry<double> ExchangeRate;
        public readonly Entry<IfcId> RateDateTime;
        public readonly Entry<IfcId> RateSource;

        public override IfcClassId ClassId() { return IfcClassId.IfcCurrencyRelationship; }
    
        /// <summary>
        /// Computes the content hash and registers the record at once through AddToDatabase,
        /// without checking for an equal record; the import and AddCopyTo paths rely on this to
        /// keep the id they were given.
        /// </summary>
        public IfcCurrencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMonetaryUnit_3, Entry<IfcId> relatedMonetaryUnit_4, Entry<double> exchangeRate_5, Entry<IfcId> rateDateTime_6, Entry<IfcId> rateSource_7)
            : this(database, id, name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7, ComputeContentHash(name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7)) { 
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the record, so Spawn and SpawnDeepCopyTo can build throwaway probes
        /// with a null database and IfcId.Null just to ask ExistingIfcId for matches.
        /// </summary>
        private IfcCurrencyRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMonetaryUnit_3, Entry<IfcId> relatedMonetaryUnit_4, Entry<double> exchangeRate_5, Entry<IfcId> rateDateTime_6, Entry<IfcId> rateSource_7, uint contentHash)
            :
            base(database,
                 id,
                 name_1, 
                 description_2, 
                 contentHash)
        {
            RelatingMonetaryUnit = relatingMonetaryUnit_3;
            RelatedMonetaryUnit = relatedMonetaryUnit_4;
            ExchangeRate = exchangeRate_5;
            RateDateTime = rateDateTime_6;
            RateSource = rateSource_7;
        }

        /// <summary>
        /// Returns an existing record whenever ExistingIfcId reports hits for an equal probe;
        /// otherwise it registers a new record with the next free id, for example id 42 when
        /// MaxIfcId returns 41.
        /// </summary>
        public static IfcCurrencyRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMonetaryUnit_3, Entry<IfcId> relatedMonetaryUnit_4, Entry<double> exchangeRate_5, Entry<IfcId> rateDateTime_6, Entry<IfcId> rateSource_7) 
        {
            uint hash = ComputeContentHash(name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7);
            var hits = db.ExistingIfcId(new IfcCurrencyRelationship(null, IfcId.Null, name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7, hash));

            if(hits != null)
            {
                // Taking the smallest id makes repeated calls return the same record; with hits 7
                // and 3 the record with id 3 is returned.
                return (IfcCurrencyRelationship)(db.GetObject(new IfcId(hits.Select(x => x.Id).Min())));
            }

            var obj = new IfcCurrencyRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7, hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Reads the seven attributes by position from data. A parse failure logs an error,
        /// substitutes a Null entry and clears success, but parsing continues and a record is still
        /// built from whatever was read.
        /// </summary>
        public static (bool, IfcBase) TryCurrencyRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool success = true;
            //1
            string strEntry = data.Count > 0 ? data[0] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //2
            strEntry = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> description_2))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //3
            strEntry = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> relatingMonetaryUnit_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                relatingMonetaryUnit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //4
            strEntry = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> relatedMonetaryUnit_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                relatedMonetaryUnit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //5
            strEntry = data.Count > 4 ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<double> exchangeRate_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + strEntry);
                // The Null state marks the rate as unset; the 0 beside it only fills the value
                // slot.
                exchangeRate_5 = new Entry<double>(DataEntry.Null, 0d);
            }

            //6
            strEntry = data.Count > 5 ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> rateDateTime_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                rateDateTime_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            //7
            strEntry = data.Count > 6 ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(strEntry, out Entry<IfcId> rateSource_7))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR, "IfcCurrencyRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strEntry);
                rateSource_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Goes through the public constructor, so the record is added to the database even
            // when success is false.
            return (success, new IfcCurrencyRelationship(database, id, name_1, description_2, relatingMonetaryUnit_3, relatedMonetaryUnit_4, exchangeRate_5, rateDateTime_6, rateSource_7));
        }

        /// <summary>
        /// Must emit attributes in the same order as the parser's indices. Name, Description and
        /// RateDateTime are written through SelectToIfcString with the database, while the others
        /// use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            string s = ImportIO.ToIfcString(IfcId) + "= IFCCURRENCYRELATIONSHIP(";
            s += ImportIO.SelectToIfcString(Name, Database)+ ",";
            s += ImportIO.SelectToIfcString(Description, Database)+ ",";
            s += ImportIO.ToIfcString(RelatingMonetaryUnit)+ ",";
            s += ImportIO.ToIfcString(RelatedMonetaryUnit)+ ",";
            s += ImportIO.ToIfcString(ExchangeRate)+ ",";
            s += ImportIO.SelectToIfcString(RateDateTime, Database)+ ",";
            s += ImportIO.ToIfcString(RateSource)+ ");";

            return s;
        }

        /// <summary>
        /// Yields the base class references first, then up to four ids of this type; ExchangeRate
        /// never contributes because it holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(IfcId id in base.ReferencedIfcIds() ) { yield return id; }
            if(RelatingMonetaryUnit.Data == DataEntry.Value && !RelatingMonetaryUnit.Value.IsNull) yield return RelatingMonetaryUnit.Value;
            if(RelatedMonetaryUnit.Data == DataEntry.Value && !RelatedMonetaryUnit.Value.IsNull) yield return RelatedMonetaryUnit.Value;
            if(RateDateTime.Data == DataEntry.Value && !RateDateTime.Value.IsNull) yield return RateDateTime.Value;
            if(RateSource.Data == DataEntry.Value && !RateSource.Value.IsNull) yield return RateSource.Value;
        }

        /// <summary>
        /// Rewrites the record's own id and every id attribute through map. The public constructor
        /// registers the result in other, with no duplicate check.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newName = Name.IfcIdCopy(map);
            var newDescription = Description.IfcIdCopy(map);
            var newRelatingMonetaryUnit = RelatingMonetaryUnit.IfcIdCopy(map);
            var newRelatedMonetaryUnit = RelatedMonetaryUnit.IfcIdCopy(map);
            var newExchangeRate = ExchangeRate;
            var newRateDateTime = RateDateTime.IfcIdCopy(map);
            var newRateSource = RateSource.IfcIdCopy(map);

            new IfcCurrencyRelationship(other, newIfcId, newName, newDescription, newRelatingMonetaryUnit, newRelatedMonetaryUnit, newExchangeRate, newRateDateTime, newRateSource);

        }

        /// <summary>
        /// Does nothing when this id is already in map, which stops repeat and cyclic visits.
        /// Referenced records are spawned first so their target ids are known before hashing and
        /// matching. An equal record already in the target is reused; otherwise a new one is
        /// created and this record's add-ons are hooked onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) 
        {
            if(!map.ContainsKey(IfcId))
            {
                var newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRelatingMonetaryUnit = RelatingMonetaryUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRelatedMonetaryUnit = RelatedMonetaryUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newExchangeRate = ExchangeRate;
                var newRateDateTime = RateDateTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRateSource = RateSource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newHash = ComputeContentHash(newName, newDescription, newRelatingMonetaryUnit, newRelatedMonetaryUnit, newExchangeRate, newRateDateTime, newRateSource);
                var hits = target.ExistingIfcId(new IfcCurrencyRelationship(null, IfcId.Null, newName, newDescription, newRelatingMonetaryUnit, newRelatedMonetaryUnit, newExchangeRate, newRateDateTime, newRateSource, newHash));

                if(hits != null)
                {
                    // Candidates are checked in ascending id order, so the lowest-id deep match
                    // wins; a hash hit that fails DeepEquals is skipped.
                    foreach(var hit in hits.OrderBy(x => x.Id))
                    {
                        var check = (IfcCurrencyRelationship)target.GetObject(hit);
                        if(DeepEquals(thisAddOns, check, targetAddOns, false))
                        {
                            map.Add(IfcId, hit);
                            // Returning here also skips the add-on step, since the matched record
                            // already passed DeepEquals, which includes the add-on sets.
                            return;
                        }
                    }
                }

                var spawn = new IfcCurrencyRelationship(target, new IfcId(target.MaxIfcId() + 1), newName, newDescription, newRelatingMonetaryUnit, newRelatedMonetaryUnit, newExchangeRate, newRateDateTime, newRateSource, newHash);
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any nested
                // SpawnDeepCopyTo call that reaches this record again finds it in map and stops.
                map.Add(IfcId, spawn.IfcId);


                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach(var obj in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because this type attaches to nothing as an add-on, matching AddOnTo
        /// returning an empty sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the seven entries for equality of their raw values, so two records pointing at
        /// different but equal unit records count as different here, unlike DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is IfcCurrencyRelationship check)
            {
                return Name == check.Name && Description == check.Description && RelatingMonetaryUnit == check.RelatingMonetaryUnit && RelatedMonetaryUnit == check.RelatedMonetaryUnit && ExchangeRate == check.ExchangeRate && RateDateTime == check.RateDateTime && RateSource == check.RateSource;
            }

            return false;
        }

        /// <summary>
        /// The attribute order feeds the CRC, so swapping the relating and related units yields a
        /// different hash. The hash must be computed from the same values the probe and the stored
        /// record hold.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingMonetaryUnit_3, Entry<IfcId> relatedMonetaryUnit_4, Entry<double> exchangeRate_5, Entry<IfcId> rateDateTime_6, Entry<IfcId> rateSource_7)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, description_2);
            ImportIO.Add(crc, relatingMonetaryUnit_3);
            ImportIO.Add(crc, relatedMonetaryUnit_4);
            ImportIO.Add(crc, exchangeRate_5);
            ImportIO.Add(crc, rateDateTime_6);
            ImportIO.Add(crc, rateSource_7);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Folds in the deep hashes of referenced records rather than their ids, so equal
        /// structures in different databases can hash alike. The raw exchange rate and the hash of
        /// this record's add-on set are added as well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, RelatingMonetaryUnit, addOns);
            crc.AddDeepHash(Database, RelatedMonetaryUnit, addOns);
            ImportIO.Add(crc, ExchangeRate);
            crc.AddDeepHash(Database, RateDateTime, addOns);
            crc.AddDeepHash(Database, RateSource, addOns);

            // A missing add-on dictionary or a missing key both pass null as the add-on list.
            var addOnsList = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnsList, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Fails fast on the first attribute that differs, with referenced records compared across
        /// the two databases. It then requires the add-on sets of both records to be equal as well.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(!(item is IfcCurrencyRelationship other)) return false;

            if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if(!Database.DeepEquals(RelatingMonetaryUnit, thisAddOns, other.Database, other.RelatingMonetaryUnit, itemAddOns)) return false;
            if(!Database.DeepEquals(RelatedMonetaryUnit, thisAddOns, other.Database, other.RelatedMonetaryUnit, itemAddOns)) return false;
            if(ExchangeRate != other.ExchangeRate) return false;
            if(!Database.DeepEquals(RateDateTime, thisAddOns, other.Database, other.RateDateTime, itemAddOns)) return false;
            if(!Database.DeepEquals(RateSource, thisAddOns, other.Database, other.RateSource, itemAddOns)) return false;

            var addOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            var itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemList) ? itemList : null;

            if(!Database.DeepEqualsExpressSet(addOns, thisAddOns, other.Database, itemAddOnsList, itemAddOns, true)) return false;

            return true;
        }
    }
}
