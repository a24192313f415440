/*
 * Holds a rotational frequency as a single double in an IfcDatabase, exposed through the IReal and
 * derived-measure interfaces. Spawn hashes the value, asks the database for a matching entry and
 * returns it if one is found, or else registers a new instance. No other objects are referenced,
 * so hashing, deep comparison and copying depend on the value alone.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRotationalFrequencyMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcRotationalFrequencyMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcRotationalFrequencyMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcRotationalFrequencyMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcRotationalFrequencyMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcRotationalFrequencyMeasure)db.GetObject(match.First());
            // The new id is one below the database's minimum: if MinIfcId() returns -5, this
            // object gets -6. AddToDatabase is called explicitly on the next line because the
            // four-argument constructor does not register the object.
            var obj = new IfcRotationalFrequencyMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcRotationalFrequencyMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCROTATIONALFREQUENCYMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Comparison uses double equality, so a NaN value never matches another NaN, while 0.0 and
        /// -0.0 compare equal.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcRotationalFrequencyMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
