/*
 * Represents the seconds part of a time as a double in an IfcDatabase, limited by ValidData to the
 * range from 0 up to but not including 60. Unlike the measure types, it implements only IIfcInline
 * and has no defined-type or IReal accessors. Spawn reuses a matching database entry or registers
 * a new one with a fresh id below the current minimum.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSecondInMinute : IfcBase, IIfcInline
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSecondInMinute;

        /// <summary>
        /// Half-open range: 0 and 59.999 pass and 60 fails. NaN fails because both comparisons are
        /// false, and -0.0 passes since 0 &lt;= -0.0 holds. Spawn does not consult this check.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => 0 <= value && value < 60;

        private IfcSecondInMinute(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcSecondInMinute(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcSecondInMinute Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcSecondInMinute(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcSecondInMinute)db.GetObject(match.First());
            var obj = new IfcSecondInMinute(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcSecondInMinute(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSECONDINMINUTE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcSecondInMinute o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
