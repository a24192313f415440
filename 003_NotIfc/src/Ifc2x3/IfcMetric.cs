/*
 * Holds one metric constraint record: the inherited constraint fields plus a benchmark enum and
 * two reference entries, with ways to create, parse, write, copy, compare and hash it. Records are
 * built by the parser from positional strings, by Spawn, which reuses an equal record already in
 * the database, or by AddCopyTo when copying between databases. Every path runs through the
 * private constructor, which receives a precomputed content hash. The public constructor then adds
 * the record to its database. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover
 * the same ten fields in the same order.
 */
using System;

using System.Collections.Generic;
using NotIfc;
using Obtevia;
using System.Linq;


namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Reference fields are Entry&lt;IfcId&gt; values that point at other records by id. The two
    /// enum fields are compared and hashed by their own byte values instead.
    /// </summary>
    public sealed class IfcMetric : IfcConstraint
    {
        /// <summary>
        /// Enum-valued entry, so ReferencedIfcIds and AddCopyTo pass it through unchanged instead
        /// of treating it as an id.
        /// </summary>
        public readonly Entry<IfcBenchmarkEnum> Benchmark;
        /// <summary>
        /// Reference entry written in the ninth position of the output record and parsed as a
        /// select value from the ninth input string.
        /// </summary>
        public readonly Entry<IfcId> ValueSource;
        public readonly Entry<IfcId> DataValue;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMetric;
        }

        /// <summary>
        /// Computes the content hash from the arguments, chains to the private constructor, then
        /// registers the record with the given database.
        /// </summary>
        public IfcMetric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<IfcBenchmarkEnum> benchmark_8, Entry<IfcId> valueSource_9, Entry<IfcId> dataValue_10)
            : this(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmark_8, valueSource_9, dataValue_10, ComputeContentHash(name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmark_8, valueSource_9, dataValue_10))
        {
            // Registration happens here and not in the private constructor, so Spawn can build a
            // probe with a null database without adding it anywhere.
            AddToDatabase();
        }
        private IfcMetric(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<IfcBenchmarkEnum> benchmark_8, Entry<IfcId> valueSource_9, Entry<IfcId> dataValue_10, uint contentHash)
            : base(database, id, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, contentHash)
        {
            Benchmark = benchmark_8;
            ValueSource = valueSource_9;
            DataValue = dataValue_10;
        }
        /// <summary>
        /// Returns an existing record equal to the arguments if the database has one; otherwise it
        /// creates and registers a new record.
        /// </summary>
        public static IfcMetric Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<IfcBenchmarkEnum> benchmark_8, Entry<IfcId> valueSource_9, Entry<IfcId> dataValue_10)
        {
            // The hash is computed once and shared by the probe and the new record, so the two
            // always agree.
            uint contentHash = ComputeContentHash(name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmark_8, valueSource_9, dataValue_10);
            // The probe has a null database and a null id and is never registered; it only serves
            // as the lookup key for ExistingIfcId.
            var ids = db.ExistingIfcId(new IfcMetric(null, IfcId.Null, name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmark_8, valueSource_9, dataValue_10, contentHash));
            // With several matches the lowest id wins; for example, existing ids 7 and 12 give
            // back record 7.
            if (ids != null) return (IfcMetric)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            // A new id is one above the current maximum, so with MaxIfcId() at 40 the record gets
            // id 41.
            var item = new IfcMetric(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, constraintGrade_3, constraintSource_4, creatingActor_5, creationTime_6, userDefinedGrade_7, benchmark_8, valueSource_9, dataValue_10, contentHash);
            // Uses the private constructor plus an explicit AddToDatabase call, which has the same
            // effect as the public constructor but avoids hashing the arguments a second time.
            item.AddToDatabase();
            return item;
        }



        /// <summary>
        /// Parses the ten positional attribute strings of one record. Every field is parsed even
        /// after an earlier one fails, so all errors get reported. The record is always built and
        /// registered, and the returned flag is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryMetricFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool pass = true;
            // A missing position is read as "$". For example, with only eight strings, positions 8
            // and 9 are parsed as "$" instead of raising an index error.
            s = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> item_0;
            if (!ImportIO.TryFromIfcString(s, out item_0))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                // On a parse failure the field becomes a Null entry, so the record can still be
                // constructed.
                item_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> item_1;
            if (!ImportIO.TryFromIfcString(s, out item_1))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcConstraintEnum> item_2;
            if (!ImportIO.TryFromIfcString(s, out item_2))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcConstraintEnum> from {s}");
                item_2 = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> item_3;
            if (!ImportIO.TryFromIfcString(s, out item_3))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                item_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> item_4;
            // Positions 4, 5 and 9 go through TrySelectFromIfcString with the database, while the
            // other reference positions use the plain TryFromIfcString.
            if (!ImportIO.TrySelectFromIfcString(s, database, out item_4))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                item_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> item_5;
            if (!ImportIO.TrySelectFromIfcString(s, database, out item_5))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                item_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> item_6;
            if (!ImportIO.TryFromIfcString(s, out item_6))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                item_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            Entry<IfcBenchmarkEnum> item_7;
            if (!ImportIO.TryFromIfcString(s, out item_7))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcBenchmarkEnum> from {s}");
                item_7 = new Entry<IfcBenchmarkEnum>(DataEntry.Null, IfcBenchmarkEnum.NULL);
            }
            s = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> item_8;
            if (!ImportIO.TryFromIfcString(s, out item_8))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                item_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            Entry<IfcId> item_9;
            if (!ImportIO.TrySelectFromIfcString(s, database, out item_9))
            {
                pass = false;
                Messages.Handle(Messages.Type.Error, $"IfcMetric {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {s}");
                item_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }



            // The public constructor registers the record with the database even when pass is
            // false.
            return (pass, new IfcMetric(database, id, item_0, item_1, item_2, item_3, item_4, item_5, item_6, item_7, item_8, item_9));
        }

        public override string ToString()
        {
            // Writes the fields in constructor order. Enum fields go through ToIfcString and
            // reference fields through SelectToIfcString with this record's database, so a parsed
            // record writes its fields back in the same positions.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCMETRIC({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(ConstraintGrade)},{ImportIO.SelectToIfcString(ConstraintSource, Database)},{ImportIO.SelectToIfcString(CreatingActor, Database)},{ImportIO.SelectToIfcString(CreationTime, Database)},{ImportIO.SelectToIfcString(UserDefinedGrade, Database)},{ImportIO.ToIfcString(Benchmark)},{ImportIO.SelectToIfcString(ValueSource, Database)},{ImportIO.SelectToIfcString(DataValue, Database)});";
        }

        /// <summary>
        /// Yields the base class's ids first, then this record's two references. A reference is
        /// yielded only when its entry holds a value and that id is not null. The benchmark enum is
        /// never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (ValueSource.Data == DataEntry.Value)
            {
                var id = ValueSource.Value;
                if (!id.IsNull) yield return ValueSource.Value;
            }
            if (DataValue.Data == DataEntry.Value)
            {
                var id = DataValue.Value;
                if (!id.IsNull) yield return DataValue.Value;
            }
        }

        /// <summary>
        /// Rebuilds this record in the other database, mapping its own id and every reference
        /// through the map while copying both enum fields unchanged. The public constructor
        /// registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newName = Name.IfcIdCopy(map);
            var newDescription = Description.IfcIdCopy(map);
            var newConstraintSource = ConstraintSource.IfcIdCopy(map);
            var newCreatingActor = CreatingActor.IfcIdCopy(map);
            var newCreationTime = CreationTime.IfcIdCopy(map);
            var newUserDefinedGrade = UserDefinedGrade.IfcIdCopy(map);
            var newValueSource = ValueSource.IfcIdCopy(map);
            var newDataValue = DataValue.IfcIdCopy(map);
            new IfcMetric(other, newIfcId, newName, newDescription, ConstraintGrade, newConstraintSource, newCreatingActor, newCreationTime, newUserDefinedGrade, Benchmark, newValueSource, newDataValue);
        }

        /// <summary>
        /// Plain data equality is the same as content equality for this type.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// The nested ifs act as one chain: true only when item is an IfcMetric and all ten fields
        /// are equal; the first difference falls through to false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcMetric IfcMetric)
            {
                if (Name == IfcMetric.Name)
                if (Description == IfcMetric.Description)
                if (ConstraintGrade == IfcMetric.ConstraintGrade)
                if (ConstraintSource == IfcMetric.ConstraintSource)
                if (CreatingActor == IfcMetric.CreatingActor)
                if (CreationTime == IfcMetric.CreationTime)
                if (UserDefinedGrade == IfcMetric.UserDefinedGrade)
                if (Benchmark == IfcMetric.Benchmark)
                if (ValueSource == IfcMetric.ValueSource)
                if (DataValue == IfcMetric.DataValue)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Feeds the fields into a CRC32 in constructor order and returns the inverted result.
        /// Field order is part of the hash, so reordering these calls changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, Entry<IfcBenchmarkEnum> benchmark_8, Entry<IfcId> valueSource_9, Entry<IfcId> dataValue_10)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            ImportIO.Add(crc32, description_2);
            // Enum entries add their state byte first. The value byte is added only when the state
            // is Value, so two Null entries hash the same whatever value they carry.
            crc32.Add((byte)constraintGrade_3.Data);
                if (constraintGrade_3.Data == DataEntry.Value)
            crc32.Add((byte)constraintGrade_3.Value);
            ImportIO.Add(crc32, constraintSource_4);
            ImportIO.Add(crc32, creatingActor_5);
            ImportIO.Add(crc32, creationTime_6);
            ImportIO.Add(crc32, userDefinedGrade_7);
            crc32.Add((byte)benchmark_8.Data);
                if (benchmark_8.Data == DataEntry.Value)
            crc32.Add((byte)benchmark_8.Value);
            ImportIO.Add(crc32, valueSource_9);
            ImportIO.Add(crc32, dataValue_10);
            return crc32.Inverse;
        }

        /// <summary>
        /// This type is never attached to any other record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, which hashes ids, this hashes referenced records through the
        /// database, so equal structures with different ids can hash alike. The hash of this
        /// record's own add-on set, looked up by its id, is mixed in last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
var crc32Value = new Crc32();

            ImportDeepComparison.AddDeepHash(crc32Value, Database, Name, addOns);

            ImportDeepComparison.AddDeepHash(crc32Value, Database, Description, addOns);

            crc32Value.Add(((byte)ConstraintGrade.Data));
            if (ConstraintGrade.Data == DataEntry.Value) crc32Value.Add(((byte)ConstraintGrade.Value));
            ImportDeepComparison.AddDeepHash(crc32Value, Database, ConstraintSource, addOns);

            ImportDeepComparison.AddDeepHash(crc32Value, Database, CreatingActor, addOns);

            ImportDeepComparison.AddDeepHash(crc32Value, Database, CreationTime, addOns);

            ImportDeepComparison.AddDeepHash(crc32Value, Database, UserDefinedGrade, addOns);

            crc32Value.Add(((byte)Benchmark.Data));
            if (Benchmark.Data == DataEntry.Value) crc32Value.Add(((byte)Benchmark.Value));
            ImportDeepComparison.AddDeepHash(crc32Value, Database, ValueSource, addOns);

            ImportDeepComparison.AddDeepHash(crc32Value, Database, DataValue, addOns);

            // A null add-on map, or no entry for this id, passes a null list on.
            List<IfcId> ownAddOn = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
            crc32Value.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOn, addOns, true));
            return crc32Value.Inverse;
        }
        /// <summary>
        /// Checks fields in the same order as DeepHash and returns false at the first difference.
        /// Referenced records are compared across the two databases, and the enum entries are
        /// compared directly. When all fields match, the result depends on both records' add-on
        /// sets.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (item is not IfcMetric newItem) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, newItem.Database, newItem.Name, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, newItem.Database, newItem.Description, itemAddOns)) return false;

            if (ConstraintGrade != newItem.ConstraintGrade) return false;

            if (!ImportDeepComparison.DeepEquals(Database, ConstraintSource, thisAddOns, newItem.Database, newItem.ConstraintSource, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, CreatingActor, thisAddOns, newItem.Database, newItem.CreatingActor, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, newItem.Database, newItem.CreationTime, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedGrade, thisAddOns, newItem.Database, newItem.UserDefinedGrade, itemAddOns)) return false;

            if (Benchmark != newItem.Benchmark) return false;

            if (!ImportDeepComparison.DeepEquals(Database, ValueSource, thisAddOns, newItem.Database, newItem.ValueSource, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, DataValue, thisAddOns, newItem.Database, newItem.DataValue, itemAddOns)) return false;

            List<IfcId> thisOwnAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
            // Each side's add-on list is looked up in its own map using its own id, because the
            // two records can have different ids.
            List<IfcId> itemOwnAddOn = itemAddOns != null && itemAddOns.TryGetValue(newItem.IfcId, out var itemAddOn) ? itemAddOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOn, thisAddOns, newItem.Database, itemOwnAddOn, itemAddOns, true);
        }
    }
}
