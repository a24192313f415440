/*
 * Wraps a solid angle as a single double inside an IfcDatabase. It implements IIfcMeasureValue
 * rather than the derived-measure interface used by the neighbouring types. Spawn reuses a
 * database entry matching the value or registers a new instance with the next lower id. Having no
 * references or add-on links, its hash and deep equality depend only on the value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSolidAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSolidAngleMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSolidAngleMeasure;
        public double GetData => Value;

        /// <summary>
        /// Every double is accepted, including negatives, infinities and NaN.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcSolidAngleMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcSolidAngleMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcSolidAngleMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcSolidAngleMeasure)db.GetObject(match.First());
            // An explicit AddToDatabase is needed here because this constructor does not register
            // the object.
            var obj = new IfcSolidAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcSolidAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSOLIDANGLEMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Exact double comparison: 1.0 and 1.0000000001 are distinct, NaN differs even from NaN,
        /// and 0.0 equals -0.0.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcSolidAngleMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
