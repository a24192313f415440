/*
 * Wraps a section modulus value, a single double, as an inline object in an IfcDatabase. Spawn
 * first checks the database for an entry matching the value's content and reuses it. Only when
 * none is found does it allocate an id one below MinIfcId() and register a new instance. Copies,
 * hashes and equality checks use only the value and its type.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSectionModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSectionModulusMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSectionModulusMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcSectionModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcSectionModulusMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcSectionModulusMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcSectionModulusMeasure)db.GetObject(match.First());
            // Example: with MinIfcId() at -12, the new object receives -13.
            var obj = new IfcSectionModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Empty, because the value points at no other objects.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcSectionModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSECTIONMODULUSMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Requires the same concrete class as well as equal doubles, so an IfcReal holding the
        /// same number is not treated as equal.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcSectionModulusMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
