/*
 * Holds one double as an inline temperature gradient value, shared within an IfcDatabase. Spawn
 * hashes the value, asks the database for entries matching a probe, and returns the first one
 * found. Otherwise it creates an instance, gives it an id below the current minimum and registers
 * it. AddCopyTo places a registering copy in another database. No entity is referenced, so the
 * content hash and value comparison also serve as the deep hash and deep equality.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTemperatureGradientMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcTemperatureGradientMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcTemperatureGradientMeasure;

        public double GetData => Value;

        /// <summary>
        /// Every double is accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        /// <summary>
        /// Calling the four-argument constructor first means Value is assigned before the object is
        /// added to the database.
        /// </summary>
        private IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value) : 
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        public static IfcTemperatureGradientMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe is not registered because it has no database and a null id.
            var possibleMatches = db.ExistingIfcId(new IfcTemperatureGradientMeasure(null, IfcId.Null, value, contentHash));
            // The cast assumes the first matching id holds this type; otherwise it throws.
            if (possibleMatches != null) return (IfcTemperatureGradientMeasure)db.GetObject(possibleMatches.First());
            // With a minimum id of -12, the new id becomes -13.
            var inst = new IfcTemperatureGradientMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcTemperatureGradientMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString() => "IFCTEMPERATUREGRADIENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcTemperatureGradientMeasure c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// callAsAddOn and the add-on maps do not matter here. The hash is fixed at construction
        /// from Value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
