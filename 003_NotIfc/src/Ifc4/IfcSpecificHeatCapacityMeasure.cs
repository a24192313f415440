/*
 * Holds one double as a specific heat capacity measure in an IfcDatabase and exposes it as a
 * derived measure value and a real. An object is built once with its value and a content hash
 * taken from that value; both stay fixed afterwards. Spawn reuses an equal object already in the
 * database or else adds a new one under a fresh id below the current minimum. Deep-copy code goes
 * through Spawn and records the source-to-target id pair in a shared map.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSpecificHeatCapacityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecificHeatCapacityMeasure;

        /// <summary>
        /// Supplies the DefinedTypeEnum tag of the same name, and GetData returns the raw Value,
        /// for code that reads the object through IIfcDerivedMeasureValue or IReal.
        /// </summary>
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcSpecificHeatCapacityMeasure;
        public double GetData => Value;

        /// <summary>
        /// Always true, so any double, NaN included, passes.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        internal IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Value is assigned only here, after the base constructor has stored the hash, so the hash
        /// and the field describe the same number.
        /// </summary>
        private IfcSpecificHeatCapacityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcSpecificHeatCapacityMeasure Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcSpecificHeatCapacityMeasure(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            // Reuses the first matching object rather than adding a second one with the same
            // value.
            if (found != null) return (IfcSpecificHeatCapacityMeasure)db.GetObject(found.First());
            var obj = new IfcSpecificHeatCapacityMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcSpecificHeatCapacityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The ContainsKey guard makes repeated calls for the same object harmless; only the
            // first call spawns and records the pair.
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcSpecificHeatCapacityMeasure.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// Builds the text form from the upper-case type name with Value in parentheses, formatted
        /// by ImportIO.ToIfcString.
        /// </summary>
        public override string ToString() => $"IFCSPECIFICHEATCAPACITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) =>
            item is IfcSpecificHeatCapacityMeasure obj && Value == obj.Value;

        /// <summary>
        /// No add-on targets, no referenced ids and no add-on spawning: every graph-walking member
        /// stops at this object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
