/*
 * Represents a date-and-time entity made of two id references, a date component and a time
 * component, and lets it stand in for the three select interfaces it implements. Spawn and the
 * public constructor both compute a CRC32 content hash over the two references. Spawn reuses any
 * stored object with matching content, picking the one with the smallest id, and otherwise
 * registers a new one. The parser, ToString, AddCopyTo, the hashes and the comparisons all handle
 * the same two attributes in the same order.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using Obtevia;

    public sealed class IfcDateAndTime: IfcBase, IIfcDateTimeSelect, IIfcMetricValueSelect, IIfcObjectReferenceSelect
    {
        // IFCDATEANDTIME 
        // ArgumentCount: 2
        // ArgumentNames: ( DateComponent : IfcCalendarDate , TimeComponent : IfcLocalTime )
        // AttributeNames: DateComponent , TimeComponent 
        public readonly Entry<IfcId> DateComponent;//IfcCalendarDate
        public readonly Entry<IfcId> TimeComponent;//IfcLocalTime

        public override IfcClassId ClassId() => IfcClassId.IfcDateAndTime;
        
        /// <summary>
        /// Hashes the two references, chains to the private constructor and then registers the
        /// object.
        /// </summary>
        public IfcDateAndTime(IfcDatabase database, IfcId id, 
            Entry<IfcId> dateComponent_1, 
            Entry<IfcId> timeComponent_2)
            : this(database, id, 
                dateComponent_1, 
                timeComponent_2, 
                ComputeContentHash(dateComponent_1, 
                    timeComponent_2))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the object, which lets Spawn build a lookup object with no database
        /// and a Null id.
        /// </summary>
        IfcDateAndTime(IfcDatabase database, IfcId id, 
            Entry<IfcId> dateComponent_1, 
            Entry<IfcId> timeComponent_2, 
            uint contentHash): base(database, id, contentHash)
        {
            DateComponent = dateComponent_1;
            TimeComponent = timeComponent_2;
        }

        public static IfcDateAndTime Spawn(
            IfcDatabase db,
            Entry<IfcId> dateComponent_1, 
            Entry<IfcId> timeComponent_2)
        {
            uint contentHash = ComputeContentHash(dateComponent_1, 
                timeComponent_2);
            // This object exists only to be matched by content against stored objects.
            var existing = db.ExistingIfcId(new IfcDateAndTime(
                database: null,
                id: NotIfc.IfcId.Null,
                dateComponent_1: dateComponent_1, 
                timeComponent_2: timeComponent_2,
                contentHash));
            if (existing != null)
            {
                // Among several matches the smallest id wins; e.g. ids 30 and 9 return the object
                // with id 9.
                return (IfcDateAndTime)db.GetObject(
                    new IfcId(existing.Select(x => x.Id).Min()));
            }
            // Otherwise the new object takes the maximum id plus one and is registered explicitly,
            // since the private constructor skips registration.
            var toAdd = new IfcDateAndTime(
                database: db, id: new IfcId(db.MaxIfcId() + 1),
                dateComponent_1: dateComponent_1, 
                timeComponent_2: timeComponent_2,
                contentHash); 
            toAdd.AddToDatabase();
            return toAdd;
        }

        public static (bool, IfcBase) TryDateAndTimeFromIfcString(
            IfcDatabase database, IfcId id, 
            Obtevia.QGuid guid,
            List<string> data)
        {
            bool noError = true;
            string input;
            // Attribute 0 is the date and attribute 1 the time, and a missing position is parsed
            // as "$". A failure logs a warning, stores a Null entry and clears noError, but the
            // object is still built and registered.
            input = data.Count > 0 ? data[0] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> dateComponent_1))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDateAndTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                dateComponent_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 1 ? data[1] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> timeComponent_2))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcDateAndTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + input);
                timeComponent_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (noError, new IfcDateAndTime(database, id, 
                dateComponent_1, 
                timeComponent_2));
        }

        public override string ToString()
        {
            string result = ImportIO.ToIfcString(IfcId) + "= " + "IFCDATEANDTIME" + "(";
            result += ImportIO.ToIfcString(DateComponent) + ",";
            result += ImportIO.ToIfcString(TimeComponent);
            result += ");";
            return result;
        }

        /// <summary>
        /// Yields an id only when the entry holds a value and that id is not Null; e.g. a Null date
        /// entry with a set time yields just the time id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (this.DateComponent.Data == DataEntry.Value) {
                var tmp7 = this.DateComponent.Value;
                if (!tmp7.IsNull)
                    yield return this.DateComponent.Value;
            }
            if (this.TimeComponent.Data == DataEntry.Value) {
                var tmp8 = this.TimeComponent.Value;
                if (!tmp8.IsNull)
                    yield return this.TimeComponent.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and its two references are remapped through map before the copy
            // is built and registered in other.
            var ifcId = this.IfcId.IfcIdCopy(map);
            var dateComponent_1 = this.DateComponent.IfcIdCopy(map);
            var timeComponent_2 = this.TimeComponent.IfcIdCopy(map);
            new IfcDateAndTime(other, ifcId, 
                dateComponent_1, 
                timeComponent_2);
        }

        /// <summary>
        /// No attribute here serves as identity, so same data is decided by content alone.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcDateAndTime other 
                && this.DateComponent == other.DateComponent
                && this.TimeComponent == other.TimeComponent)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the two references as stored, the same fields SameContent compares.
        /// </summary>
        static uint ComputeContentHash(
            Entry<IfcId> dateComponent_1, 
            Entry<IfcId> timeComponent_2)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, dateComponent_1);
            ImportIO.Add(crc, timeComponent_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns, 
            bool callAsAddOn)
        {
            var crc = new Crc32();
            // Unlike the content hash, each reference is hashed through AddDeepHash with this
            // database and addOns, and then the add-on ids recorded for this object are folded in.
            crc.AddDeepHash(this.Database, this.DateComponent, addOns);
            crc.AddDeepHash(this.Database, this.TimeComponent, addOns);
            List<IfcId> addOnsForThis = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp17)) addOnsForThis = tmp17;
            crc.Add(this.Database.DeepHashExpressSet(
                addOnsForThis, 
                addOns, 
                true));
            return crc.Inverse;
        }

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDateAndTime other)) return false;
            // Each reference is compared by following it in its own database, and any difference
            // returns false at once; the add-on lists are checked only after both components
            // match.
            if (!this.Database.DeepEquals(this.DateComponent, thisAddOns, other.Database, 
                other.DateComponent, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.TimeComponent, thisAddOns, other.Database, 
                other.TimeComponent, itemAddOns)) return false;
            List<IfcId> thisDependents = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId,
                out var tmp18)) thisDependents = tmp18;
            List<IfcId> itemDependents = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId,
                out var tmp19)) itemDependents = tmp19;
            if (!this.Database.DeepEqualsExpressSet(
                thisDependents, 
                thisAddOns, 
                other.Database, 
                itemDependents, 
                itemAddOns, 
                true)) return false;
            return true;
        }
    }
}
