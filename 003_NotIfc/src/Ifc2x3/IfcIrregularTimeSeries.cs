/*
 * Holds one irregular time series record: the inherited time series fields plus a list of ids for
 * its values. The record can be built by parsing nine text fields, written back as one
 * IFCIRREGULARTIMESERIES line, copied into another database with its ids remapped, and compared or
 * hashed either shallowly or deeply through the objects it references. A content hash is computed
 * from the field values before construction. Spawn uses that hash to find an equal record in the
 * database and reuse it before creating a new one. The public constructor registers the object as
 * soon as it is built, and the private one does not.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    public sealed class IfcIrregularTimeSeries : IfcTimeSeries
    {
        /// <summary>
        /// Entry pairing a Data flag with an id list. After a failed parse it holds Null with the
        /// shared empty collection, not a null list.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Values;

        public override IfcClassId ClassId() => IfcClassId.IfcIrregularTimeSeries;

        // Single Constructors
        public IfcIrregularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
            : this(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9))
        {
            // Runs after the chained constructor has stored every field and the hash, so the
            // object is complete when it is registered. TryIrregularTimeSeriesFromIfcString and
            // AddCopyTo rely on this side effect; AddCopyTo even discards the new object.
            this.AddToDatabase();
        }

        // Constructor with hash
        IfcIrregularTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9, uint contentHash)
            : base(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, contentHash)
        {
            // This constructor does not register the object. That lets Spawn build a probe with a
            // null database and IfcId.Null purely for lookup.
            this.Values = values_9;
        }

        // Spawn
        public static IfcIrregularTimeSeries Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
        {
            // The hash is computed once and handed to both the probe and the stored object, so the
            // two always carry the same value.
            var c = ComputeContentHash(name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9);
            // ExistingIfcId yields null when no stored object matches the probe. Otherwise it
            // yields the matches, whose Id values are read below.
            var existing = db.ExistingIfcId(new IfcIrregularTimeSeries(null, IfcId.Null, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, contentHash: c));
            if (existing != null)
                return (IfcIrregularTimeSeries) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // A new id is one past the current maximum. For example, a maximum of 41 gives 42.
            var spawn = new IfcIrregularTimeSeries(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9, contentHash: c);
            // Needed because the private constructor skips registration.
            spawn.AddToDatabase();
            return spawn;
        }

        // TryFromString
        public static (bool accept, IfcBase item) TryIrregularTimeSeriesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string str;
            // accept only ever turns from true to false. Parsing goes on after a failure, so every
            // bad field is reported and the object is still built.
            bool accept = true;

            // A list shorter than nine entries is read as "$", the STEP token for an unset value,
            // for each missing position.
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_1))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                // The bad field falls back to a Null entry so construction can still proceed.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_2))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 2 < data.Count ? data[2] : "$";
            // StartTime, EndTime and Unit go through the select parser, which also receives the
            // database. Name, Description and UserDefinedDataOrigin use the plain parser.
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> startTime_3))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                startTime_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> endTime_4))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                endTime_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcTimeSeriesDataTypeEnum> from {str}");
                // A failed enum becomes a Null entry holding the enum's NULL member.
                timeSeriesDataType_5 = new Entry<IfcTimeSeriesDataTypeEnum>(DataEntry.Null, IfcTimeSeriesDataTypeEnum.NULL);
            }

            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcDataOriginEnum> dataOrigin_6))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcDataOriginEnum> from {str}");
                dataOrigin_6 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }

            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> userDefinedDataOrigin_7))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
                userDefinedDataOrigin_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> unit_8))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                unit_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> values_9))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeries {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {str}");
                // The fallback list is the shared empty collection, not null.
                values_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // Built through the public constructor, so the object is registered even when accept
            // is false. The caller has to act on the flag.
            return (accept, new IfcIrregularTimeSeries(database, id, name_1, description_2, startTime_3, endTime_4, timeSeriesDataType_5, dataOrigin_6, userDefinedDataOrigin_7, unit_8, values_9));
        }

        // ToString
        public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCIRREGULARTIMESERIES(" +
                                             ImportIO.SelectToIfcString(this.Name, this.Database) + "," +
                                             ImportIO.SelectToIfcString(this.Description, this.Database) + "," +
                                             ImportIO.SelectToIfcString(this.StartTime, this.Database) + "," +
                                             ImportIO.SelectToIfcString(this.EndTime, this.Database) + "," +
                                             ImportIO.ToIfcString(this.TimeSeriesDataType) + "," +
                                             ImportIO.ToIfcString(this.DataOrigin) + "," +
                                             ImportIO.SelectToIfcString(this.UserDefinedDataOrigin, this.Database) + "," +
                                             ImportIO.SelectToIfcString(this.Unit, this.Database) + "," +
                                             ImportIO.ToIfcString(this.Values) + ");";

        /// <summary>
        /// Yields the base class's references first. Ids from Values follow only when the entry
        /// holds a value and a non-null list, and null ids inside the list are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            if (this.Values.Data == DataEntry.Value && this.Values.Value != null)
                foreach (var item in this.Values.Value.Where(id => !id.IsNull))
                    yield return item;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing field, including this object's own id, is translated through map.
            // The two enums carry no ids and are passed through unchanged.
            var id_0 = this.IfcId.IfcIdCopy(map);
            var name_1 = this.Name.IfcIdCopy(map);
            var description_2 = this.Description.IfcIdCopy(map);
            var startTime_3 = this.StartTime.IfcIdCopy(map);
            var endTime_4 = this.EndTime.IfcIdCopy(map);
            var userDefinedDataOrigin_7 = this.UserDefinedDataOrigin.IfcIdCopy(map);
            var unit_8 = this.Unit.IfcIdCopy(map);
            var values_9 = this.Values.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the returned reference is not
            // needed.
            _ = new IfcIrregularTimeSeries(other, id_0, name_1, description_2, startTime_3, endTime_4, this.TimeSeriesDataType, this.DataOrigin, userDefinedDataOrigin_7, unit_8, values_9);
        }

        /// <summary>
        /// No separate data test exists here; content equality is the whole check.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // The scalar entries are compared with ==. The Values list is compared element-wise
            // with ContentEquals only after all of them match.
            if (item != null && item is IfcIrregularTimeSeries typedItem &&
                this.Name == typedItem.Name &&
                this.Description == typedItem.Description &&
                this.StartTime == typedItem.StartTime &&
                this.EndTime == typedItem.EndTime &&
                this.TimeSeriesDataType == typedItem.TimeSeriesDataType &&
                this.DataOrigin == typedItem.DataOrigin &&
                this.UserDefinedDataOrigin == typedItem.UserDefinedDataOrigin &&
                this.Unit == typedItem.Unit)
                return this.Values.ContentEquals(typedItem.Values);
            return false;
        }

        /// <summary>
        /// Fields are fed in declaration order. Each enum adds its Data flag byte, and adds its
        /// value byte only when Data is Value. So two Null enums hash alike whatever value they
        /// store. The public constructor and Spawn both use this routine, which keeps probe and
        /// stored hashes consistent.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, Entry<ReadOnlyCollection<IfcId>> values_9)
        {
            var result = new Crc32();
            result.Add(name_1);
            result.Add(description_2);
            result.Add(startTime_3);
            result.Add(endTime_4);
            result.Add((byte) timeSeriesDataType_5.Data);
            if (timeSeriesDataType_5.Data == DataEntry.Value) result.Add((byte) timeSeriesDataType_5.Value);
            result.Add((byte) dataOrigin_6.Data);
            if (dataOrigin_6.Data == DataEntry.Value) result.Add((byte) dataOrigin_6.Value);
            result.Add(userDefinedDataOrigin_7);
            result.Add(unit_8);
            result.Add(values_9);
            return result.Inverse;
        }

        /// <summary>
        /// No add-on targets exist for this record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, referenced ids are hashed through the objects they point to
        /// in this database, with addOns passed along. Enums are handled the same way as in
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            result.AddDeepHash(this.Database, this.Name, addOns);
            result.AddDeepHash(this.Database, this.Description, addOns);
            result.AddDeepHash(this.Database, this.StartTime, addOns);
            result.AddDeepHash(this.Database, this.EndTime, addOns);
            result.Add((byte) this.TimeSeriesDataType.Data);
            if (this.TimeSeriesDataType.Data == DataEntry.Value) result.Add((byte) this.TimeSeriesDataType.Value);
            result.Add((byte) this.DataOrigin.Data);
            if (this.DataOrigin.Data == DataEntry.Value) result.Add((byte) this.DataOrigin.Value);
            result.AddDeepHash(this.Database, this.UserDefinedDataOrigin, addOns);
            result.AddDeepHash(this.Database, this.Unit, addOns);
            result.AddDeepHash(this.Database, this.Values, addOns);
            // The add-on list is null when no map is given or this id has no entry. It is then
            // hashed as a set, so its order does not matter.
            var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
            result.Add(this.Database.DeepHashExpressSet(addOn, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Returns false at the first mismatch. References are compared across the two databases;
        /// enums are compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcIrregularTimeSeries typedItem)) return false;
            if (!this.Database.DeepEquals(this.Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.StartTime, thisAddOns, typedItem.Database, typedItem.StartTime, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.EndTime, thisAddOns, typedItem.Database, typedItem.EndTime, itemAddOns)) return false;
            if (this.TimeSeriesDataType != typedItem.TimeSeriesDataType) return false;
            if (this.DataOrigin != typedItem.DataOrigin) return false;
            if (!this.Database.DeepEquals(this.UserDefinedDataOrigin, thisAddOns, typedItem.Database, typedItem.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Unit, thisAddOns, typedItem.Database, typedItem.Unit, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Values, thisAddOns, typedItem.Database, typedItem.Values, itemAddOns)) return false;
            // Each side's add-on list is looked up by its own id. The lists are compared last, as
            // sets.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisL) ? thisL : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemL) ? itemL : null;
            return this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typedItem.Database, itemAddOn, itemAddOns, true);
        }
    }
}
