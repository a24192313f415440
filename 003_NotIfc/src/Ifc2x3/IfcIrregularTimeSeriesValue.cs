/*
 * Holds one irregular time series value: a time stamp id and a list of value ids. The record can
 * be parsed from two text fields, written back as one IFCIRREGULARTIMESERIESVALUE line, copied
 * into another database with its ids remapped, and compared or hashed shallowly or through its
 * references. Spawn computes a content hash, looks for an equal stored record, and only otherwise
 * creates a new one with the next free id. The public constructor registers what it builds, and
 * the private one does not.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    public sealed class IfcIrregularTimeSeriesValue : IfcBase
    {
        public readonly Entry<IfcId> TimeStamp;
        public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;

        public override IfcClassId ClassId() => IfcClassId.IfcIrregularTimeSeriesValue;

        // Single Constructors
        public IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
            : this(database, id, timeStamp_1, listValues_2, ComputeContentHash(timeStamp_1, listValues_2))
        {
            // The object is registered only after both fields and the hash are set. The parser and
            // AddCopyTo depend on this.
            this.AddToDatabase();
        }

        // Constructor with hash
        IfcIrregularTimeSeriesValue(IfcDatabase database, IfcId id, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2, uint contentHash)
            : base(database, id, contentHash)
        {
            this.TimeStamp = timeStamp_1;
            this.ListValues = listValues_2;
        }

        // Spawn
        public static IfcIrregularTimeSeriesValue Spawn(IfcDatabase db, Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
        {
            var c = ComputeContentHash(timeStamp_1, listValues_2);
            // The unregistered probe carries the precomputed hash for the lookup.
            var existing = db.ExistingIfcId(new IfcIrregularTimeSeriesValue(null, IfcId.Null, timeStamp_1, listValues_2, contentHash: c));
            if (existing != null)
                return (IfcIrregularTimeSeriesValue) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // Takes the next id after the maximum and then registers the object explicitly.
            var spawn = new IfcIrregularTimeSeriesValue(db, new IfcId(db.MaxIfcId() + 1), timeStamp_1, listValues_2, contentHash: c);
            spawn.AddToDatabase();
            return spawn;
        }

        // TryFromString
        public static (bool accept, IfcBase item) TryIrregularTimeSeriesValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string str;
            bool accept = true;

            // A missing position reads as "$". Unlike the time series parser, both fields here go
            // through the select parser with the database.
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> timeStamp_1))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeriesValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                timeStamp_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> listValues_2))
            {
                accept = false;
                Messages.Handle(Messages.Type.Error, $"IfcIrregularTimeSeriesValue {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                // Falls back to Null with the shared empty list.
                listValues_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The object is registered even when accept is false.
            return (accept, new IfcIrregularTimeSeriesValue(database, id, timeStamp_1, listValues_2));
        }

        // ToString
        public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCIRREGULARTIMESERIESVALUE(" +
                                             ImportIO.SelectToIfcString(this.TimeStamp, this.Database) + "," +
                                             ImportIO.SelectToIfcString(this.ListValues, this.Database) + ");";

        /// <summary>
        /// Yields the time stamp id when it is set and not null. It then yields the non-null ids in
        /// ListValues, but only when that entry holds a non-null list.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (this.TimeStamp.Data == DataEntry.Value)
            {
                var value = this.TimeStamp.Value;
                if (!value.IsNull) yield return this.TimeStamp.Value;
            }
            if (this.ListValues.Data == DataEntry.Value && this.ListValues.Value != null)
                foreach (var item in this.ListValues.Value.Where(id => !id.IsNull))
                    yield return item;
        }

        /// <summary>
        /// Both fields and the object's own id are remapped. The public constructor registers the
        /// copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_0 = this.IfcId.IfcIdCopy(map);
            var timeStamp_1 = this.TimeStamp.IfcIdCopy(map);
            var listValues_2 = this.ListValues.IfcIdCopy(map);
            _ = new IfcIrregularTimeSeriesValue(other, id_0, timeStamp_1, listValues_2);
        }

        public override bool SameData(IIfcBase item) => this.SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // The time stamp entry is compared with ==, and the list element-wise only if the time
            // stamps match.
            if (item != null && item is IfcIrregularTimeSeriesValue typedItem &&
                this.TimeStamp == typedItem.TimeStamp)
                return this.ListValues.ContentEquals(typedItem.ListValues);
            return false;
        }

        /// <summary>
        /// The time stamp is fed first, then the list. The order matters because Spawn's probe and
        /// stored objects must produce the same hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> timeStamp_1, Entry<ReadOnlyCollection<IfcId>> listValues_2)
        {
            var result = new Crc32();
            result.Add(timeStamp_1);
            result.Add(listValues_2);
            return result.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Crc32();
            result.AddDeepHash(this.Database, this.TimeStamp, addOns);
            result.AddDeepHash(this.Database, this.ListValues, addOns);
            // A missing map or entry gives a null add-on list.
            var addOn = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
            result.Add(this.Database.DeepHashExpressSet(addOn, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// References are compared across the two databases. Add-on lists are compared last, as
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcIrregularTimeSeriesValue typedItem)) return false;
            if (!this.Database.DeepEquals(this.TimeStamp, thisAddOns, typedItem.Database, typedItem.TimeStamp, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ListValues, thisAddOns, typedItem.Database, typedItem.ListValues, itemAddOns)) return false;
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisL) ? thisL : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemL) ? itemL : null;
            return this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typedItem.Database, itemAddOn, itemAddOns, true);
        }
    }
}
