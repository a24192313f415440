/*
 * Holds one double as a temperature rate of change measure in an IfcDatabase and exposes it as a
 * derived measure value and a real. Creation happens in two ways. The internal constructor
 * registers the object straight away under a given id. Spawn first searches the database for equal
 * content and registers a new object only when none exists. Because the object has no references,
 * copying, hashing and equality all depend only on Value and the hash derived from it.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcTemperatureRateOfChangeMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcTemperatureRateOfChangeMeasure;

        /// <summary>
        /// Gives the DefinedTypeEnum tag of the same name; GetData returns Value for IReal readers.
        /// </summary>
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcTemperatureRateOfChangeMeasure;
        public double GetData => Value;

        /// <summary>
        /// Returns true for every value, so no rate is rejected.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        internal IfcTemperatureRateOfChangeMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Skips registration, so Spawn can build an unregistered probe and a new object before
        /// deciding which one to add.
        /// </summary>
        private IfcTemperatureRateOfChangeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcTemperatureRateOfChangeMeasure Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcTemperatureRateOfChangeMeasure(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            // A non-null search result means equal content already exists; its first id is used
            // and the object is cast back to this type.
            if (found != null) return (IfcTemperatureRateOfChangeMeasure)db.GetObject(found.First());
            // New ids are one less than db.MinIfcId(), e.g. -1 when the minimum is 0.
            var obj = new IfcTemperatureRateOfChangeMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy is registered in other by the internal constructor under the id from
            // SharedExtensions.IfcIdCopy for this id and map.
            new IfcTemperatureRateOfChangeMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Does nothing if this id is already mapped; otherwise Spawn finds or creates the
            // target object and the pair is added to map.
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcTemperatureRateOfChangeMeasure.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => $"IFCTEMPERATURERATEOFCHANGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Exact double equality: NaN never matches, while 0.0 and -0.0 do.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item is IfcTemperatureRateOfChangeMeasure obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        /// <summary>
        /// Same test as SameContent, which keeps it consistent with DeepHash returning the content
        /// hash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
