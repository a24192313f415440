/*
 * Holds one double as a temperature gradient measure, inline in an IfcDatabase with no links to
 * other objects. The content hash is computed from the value at construction and stays fixed,
 * since Value is readonly. Spawn uses that hash in a probe object to find an existing equal entry
 * before adding a new one. AddCopyTo copies directly under a mapped id, whereas SpawnDeepCopyTo
 * goes through Spawn so the target keeps one object per value.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcTemperatureGradientMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcTemperatureGradientMeasure;

        /// <summary>
        /// Reports the matching DefinedTypeEnum tag; GetData hands back Value unchanged.
        /// </summary>
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcTemperatureGradientMeasure;
        public double GetData => Value;

        /// <summary>
        /// Accepts any double, negative gradients included.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Computes the hash, sets Value in the private constructor, and only then registers, so
        /// the database never sees a half-built object.
        /// </summary>
        internal IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcTemperatureGradientMeasure Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            // The probe has a null database and IfcId.Null; it exists only to be compared by
            // db.ExistingIfcId and is never registered.
            var toFind = new IfcTemperatureGradientMeasure(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            if (found != null) return (IfcTemperatureGradientMeasure)db.GetObject(found.First());
            // For example, db.MinIfcId() returning -10 gives id -11.
            var obj = new IfcTemperatureGradientMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcTemperatureGradientMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcTemperatureGradientMeasure.Spawn(target, Value);
                // Recorded only for the first visit of this id, so map.Add is never called twice
                // for the same key.
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// Type name in upper case, then Value as formatted by ImportIO.ToIfcString, in
        /// parentheses.
        /// </summary>
        public override string ToString() => $"IFCTEMPERATUREGRADIENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item) =>
            item is IfcTemperatureGradientMeasure obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Independent of addOns and callAsAddOn, because this object has neither add-ons nor
        /// references.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
