/*
 * Represents a day of the month as a shared int value in an IfcDatabase. Spawn looks for a stored
 * value equal to the given int and returns it; otherwise it registers a new instance under an id
 * one below MinIfcId. Validation is kept separate: ValidData accepts 1 through 31, and Spawn does
 * not call it. All equality and hashing use the int alone.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDayInMonthNumber : IfcBase, IIfcInline
    {
        public readonly int Value;

        public override IfcClassId ClassId() => IfcClassId.IfcDayInMonthNumber;


        #region • Constructors and creation


        /// <summary>
        /// Accepts 1 to 31 inclusive, with no regard to month length: 31 passes for any month,
        /// while 0 and 32 fail.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) => 1<=value && value<=31;

        IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDayInMonthNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDayInMonthNumber or to find an identical one.
        /// </summary>
        public static IfcDayInMonthNumber Spawn(IfcDatabase db, int value)
        {
            var contentHash = value.ContentHash();
            // An unregistered probe with no database, passed to ExistingIfcId as the lookup key.
            var sample = new IfcDayInMonthNumber(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDayInMonthNumber)db.GetObject(existing.First());
            var instance = new IfcDayInMonthNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The constructor registers the copy in other, so the new object is not kept here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDayInMonthNumber(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

        public override string ToString() => $"IFCDAYINMONTHNUMBER({Value.ToIfcString()})";

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDayInMonthNumber other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Returns the hash stored at construction; the add-on map plays no part.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
            SameContent(item);

        #endregion

    }
}
