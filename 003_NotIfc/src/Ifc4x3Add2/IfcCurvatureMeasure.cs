/*
 * Wraps one double as an inline value in an IfcDatabase that is reused rather than duplicated.
 * Spawn probes the database with an unregistered sample and returns the stored match, or else
 * registers a new instance. Equality, hashing and deep comparison all come down to the stored
 * number, since the value refers to no other object. AddCopyTo rebuilds the value in another
 * database under an id remapped through the shared map.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcCurvatureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcCurvatureMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcCurvatureMeasure;
        public double GetData => Value;

        #region • Constructors and creation

        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Registers itself on construction. AddCopyTo uses this form, whereas Spawn uses the
        /// four-argument form and registers explicitly.
        /// </summary>
        IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcCurvatureMeasure or to find an identical one.
        /// </summary>
        public static IfcCurvatureMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = value.ContentHash();
            // Built with a null database and IfcId.Null through the constructor that skips
            // AddToDatabase, so it serves only as the lookup key.
            var sample = new IfcCurvatureMeasure(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcCurvatureMeasure)db.GetObject(existing.First());
            // New ids are one below what MinIfcId returns: a result of 10 gives this value id 9.
            var instance = new IfcCurvatureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcCurvatureMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

        public override string ToString() => $"IFCCURVATUREMEASURE({Value.ToIfcString()})";

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // This is a plain double comparison, so NaN never matches itself, while 0.0 and -0.0
            // do match.
            if (item is not null && item is IfcCurvatureMeasure other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Returns the hash computed at construction and ignores the add-on map, since nothing
        /// hangs off this value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
            SameContent(item);

        #endregion

    }
}
