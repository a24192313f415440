using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591
#pragma warning disable 612

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <p>
    /// <b>IfcTimePeriod</b>
    /// </p>
    /// <p>
    /// <b>Semantic Definition:</b>
    /// </p>
    /// <p>
    /// Specifies the beginning and end of a period of time.
    /// The resolution of the time period is determined by the specification of its beginning and end.
    /// </p>
    /// <p>
    /// <b>Attribute Definitions:</b>
    /// </p>
    /// <p>
    /// StartTime: The start of the period of time, specified as a point in time.
    /// EndTime: The end of the period of time, specified as a point in time.
    /// </p>
    /// </summary>
    public sealed class IfcTimePeriod : IfcBase
    {
        #region Attributes
        /// <summary>
        /// The start of the period of time, specified as a point in time.
        /// </summary>
        public readonly Entry<IfcId> StartTime;
        /// <summary>
        /// The end of the period of time, specified as a point in time.
        /// </summary>
        public readonly Entry<IfcId> EndTime;
        #endregion

        #region IfcBase
        override public IfcClassId ClassId() => IfcClassId.IfcTimePeriod;

        /// <summary>
        /// Start and end are references to other entities, so both are hashed by id and must be
        /// remapped when copied.
        /// </summary>
        public IfcTimePeriod(IfcDatabase database,IfcId id
            ,Entry<IfcId> startTime_1
            ,Entry<IfcId> endTime_2)
            : this(database, id, startTime_1, endTime_2, ComputeContentHash(startTime_1, endTime_2)) => AddToDatabase();

        private IfcTimePeriod(IfcDatabase database, IfcId id
            ,Entry<IfcId> startTime_1
            ,Entry<IfcId> endTime_2
            , uint contentHash)
            : base(database, id, contentHash)
        {
            StartTime = startTime_1;
            EndTime = endTime_2;
        }

        /// <summary>
        /// Spawn a new and add it to the database
        /// </summary>
        public static IfcTimePeriod Spawn(IfcDatabase db
            ,Entry<IfcId> startTime_1
            ,Entry<IfcId> endTime_2)
        {
            uint hash = ComputeContentHash(startTime_1, endTime_2);
            // The probe with a null database finds an existing period with the same start and end
            // references without registering itself.
            var found = db.ExistingIfcId(new IfcTimePeriod(null, IfcId.Null
                , startTime_1
                , endTime_2
                , hash));
            if (found is object)
                return (IfcTimePeriod)db.GetObject(new IfcId(found.Select(x => x.Id).Min()));
            var item = new IfcTimePeriod(db, new IfcId(db.MaxIfcId() + 1)
                , startTime_1
                , endTime_2
                , hash);
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Deserialize from IFC format
        /// </summary>
        public static (bool success, IfcBase result) TryTimePeriodFromIfcString(IfcDatabase database, IfcId id, QGuid session, List<string> data)
        {
            bool success = true;
            #pragma warning disable CS0168 // Variable is declared but never used
            // attribute 0: StartTime
            var stringValue = (0 < data.Count) ? data[0] : "$";
            // Both times are parsed as plain entity references; a missing attribute reads as the
            // null marker.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> startTime_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTimePeriod " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
                // A failed parse leaves a null entry with a null id, and ReferencedIfcIds then
                // yields nothing for it.
                startTime_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // attribute 1: EndTime
            stringValue = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> endTime_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTimePeriod " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
                endTime_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            #pragma warning restore CS0168 // Variable is declared but never used
            return (success, new IfcTimePeriod(database, id
                , startTime_1
                , endTime_2
            ));
        }
        #endregion

        #region IfcEntity
        /// <summary>
        /// Make a string used in an Ifc File
        /// </summary>
        override public string ToString()
        {
            // Both times are written as select values, resolved against this database.
            return $"{IfcId.ToIfcString()}= IFCTIMEPERIOD({StartTime.SelectToIfcString(Database)},{EndTime.SelectToIfcString(Database)});";
        }

        /// <summary>
        /// Get all the references to other IfcEntity
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entries that hold a value and a non-null id are reported, so unset or null
            // times add no references.
            if (StartTime.Data == DataEntry.Value)
            {
                var item = StartTime.Value;
                if (!item.IsNull)
                    yield return StartTime.Value;
            }
            if (EndTime.Data == DataEntry.Value)
            {
                var item = EndTime.Value;
                if (!item.IsNull)
                    yield return EndTime.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            // Each time reference is translated through the map so the copy points at the copied
            // entities in the other database.
            var startTime_1 = StartTime.IfcIdCopy(map);
            var endTime_2 = EndTime.IfcIdCopy(map);
            new IfcTimePeriod(other, id
                , startTime_1
                , endTime_2
                );
        }
        #endregion

        #region Can be Templated
        /// <summary>
        /// Return true if the data in this object and item is the same or nearly the same
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Return true if all the data in this object and item is the same, including the Id
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcTimePeriod o)
                return StartTime == o.StartTime
                    && EndTime == o.EndTime;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> startTime_1, Entry<IfcId> endTime_2)
        {
            Crc32 crc = new Crc32();
            crc.Add(startTime_1);
            crc.Add(endTime_2);
            return crc.Inverse;
        }
        #endregion

        #region Deep Comparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 deepHash = new Crc32();
            // Deep hashing follows each reference into its entity, so the result is independent of
            // id numbering.
            ImportDeepComparison.AddDeepHash(deepHash, Database, StartTime, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, EndTime, addOns);
            var add = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (item is not IfcTimePeriod x)
                return false;
            // Start and end are compared by the content they reference, which lets periods from
            // different databases match.
            if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, x.Database, x.StartTime, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EndTime, thisAddOns, x.Database, x.EndTime, itemAddOns))
                return false;
            var first = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds)) ? thisIds : null;
            var second = (itemAddOns is object && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemIds)) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, first, thisAddOns,
                x.Database, second, itemAddOns, true);
        }
        #endregion
    }
}
