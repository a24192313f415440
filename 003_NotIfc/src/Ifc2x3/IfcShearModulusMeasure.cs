/*
 * Represents a shear modulus as a single double kept in an IfcDatabase. Objects come from Spawn,
 * which either returns an existing entry that the database matches against a throwaway probe or
 * creates one with id MinIfcId() - 1. SameData, SameContent and DeepEquals all reduce to the same
 * type-and-value comparison.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcShearModulusMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcShearModulusMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcShearModulusMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcShearModulusMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcShearModulusMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcShearModulusMeasure(null, IfcId.Null, value, contentHash));
            // The matched object is fetched by its first id and cast back to this class, so the
            // caller gets the existing instance rather than a new one.
            if (match != null) return (IfcShearModulusMeasure)db.GetObject(match.First());
            var obj = new IfcShearModulusMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// IfcIdCopy picks the target id from map for this object's id, and the constructor used
        /// here registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcShearModulusMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSHEARMODULUSMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcShearModulusMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
