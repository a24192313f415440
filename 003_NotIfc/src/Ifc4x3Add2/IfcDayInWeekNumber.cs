/*
 * Represents a day of the week as a shared int value in an IfcDatabase. Spawn first asks the
 * database for an equal stored value, built from an unregistered probe, and only registers a new
 * instance one below MinIfcId when none is found. ValidData sets the range but is not called by
 * Spawn. Comparison, hashing and deep equality all depend only on the int.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDayInWeekNumber : IfcBase, IIfcInline
    {
        public readonly int Value;

        public override IfcClassId ClassId() => IfcClassId.IfcDayInWeekNumber;

        #region • Constructors and creation


        /// <summary>
        /// Accepts 1 to 7 inclusive: 7 passes, while 0 and 8 fail.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) => 1 <= value && value <= 7;

        /// <summary>
        /// Self-registering form, used by AddCopyTo to place a copy straight into another database.
        /// </summary>
        IfcDayInWeekNumber(IfcDatabase db, IfcId ifcId, int value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDayInWeekNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDayInWeekNumber or to find an identical one.
        /// </summary>
        public static IfcDayInWeekNumber Spawn(IfcDatabase db, int value)
        {
            var contentHash = value.ContentHash();
            // Uses the non-registering constructor with a null database, so the probe never enters
            // any database.
            var sample = new IfcDayInWeekNumber(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDayInWeekNumber)db.GetObject(existing.First());
            // For example, when MinIfcId returns 0, the new value gets id -1.
            var instance = new IfcDayInWeekNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDayInWeekNumber(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

        /// <summary>
        /// ToIfcString writes the int inside IFCDAYINWEEKNUMBER(...).
        /// </summary>
        public override string ToString() => $"IFCDAYINWEEKNUMBER({Value.ToIfcString()})";

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDayInWeekNumber other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Returns the stored construction hash, since this value has no add-ons or references to
        /// fold in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
            SameContent(item);

        #endregion

    }
}
