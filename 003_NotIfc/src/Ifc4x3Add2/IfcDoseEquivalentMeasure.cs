/*
 * Wraps one double as a shared inline value in an IfcDatabase. Spawn probes with an unregistered
 * sample, returns the first stored match that ExistingIfcId reports, and otherwise registers a new
 * instance one below MinIfcId. With no references or add-ons, shallow and deep equality coincide,
 * and the deep hash is just the construction hash. Copies go to another database under an id
 * mapped through AddCopyTo's dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDoseEquivalentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcDoseEquivalentMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDoseEquivalentMeasure;
        public double GetData => Value;

        #region • Constructors and creation

        /// <summary>
        /// Every double passes, including NaN and infinities.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDoseEquivalentMeasure or to find an identical one.
        /// </summary>
        public static IfcDoseEquivalentMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = value.ContentHash();
            // Constructed with a null database and IfcId.Null via the constructor that does not
            // register, so the probe stays outside the database.
            var sample = new IfcDoseEquivalentMeasure(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDoseEquivalentMeasure)db.GetObject(existing.First());
            // With MinIfcId at -2, the new measure receives id -3.
            var instance = new IfcDoseEquivalentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The constructor called here registers the copy in other, so its result need not be kept.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDoseEquivalentMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

        public override string ToString() => $"IFCDOSEEQUIVALENTMEASURE({Value.ToIfcString()})";

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // The == comparison makes NaN unequal to itself and treats 0.0 and -0.0 as equal.
            if (item is not null && item is IfcDoseEquivalentMeasure other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// The add-on map is not consulted; the stored ContentHash is returned directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
            SameContent(item);

        #endregion

    }
}
