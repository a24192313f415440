/*
 * Represents one double as an IFC measure value; unlike the derived measures it implements
 * IIfcMeasureValue. It holds no references. Spawn deduplicates by hashing the value, asking the
 * database for an equal object, and creating and registering one only when none is found.
 * SpawnDeepCopyTo records in the id map which target object stands for this one, and returns early
 * on ids it has already mapped. All comparisons and hashes come from the value alone.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcAmountOfSubstanceMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue,
        IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAmountOfSubstanceMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAmountOfSubstanceMeasure;

        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        internal IfcAmountOfSubstanceMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcAmountOfSubstanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcAmountOfSubstanceMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Built through the private constructor, so this probe is not added to any database
            // and serves only as a search key.
            var existing = db.ExistingIfcId(new IfcAmountOfSubstanceMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null)
                return (IfcAmountOfSubstanceMeasure) db.GetObject(existing.First());
            else
            {
                // MinIfcId minus one, e.g. a minimum of 3 gives 2, keeps the new id below the
                // current lowest id.
                var one = new IfcAmountOfSubstanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                one.AddToDatabase();
                return one;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcAmountOfSubstanceMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A source id handled before is left as it is; map.Add would otherwise throw on the
            // repeated key.
            if (map.ContainsKey(IfcId)) return;
            var other = Spawn(target, Value);
            map.Add(IfcId, other.IfcId);
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            return;
        }

        public override string ToString()
        {
            return "IFCAMOUNTOFSUBSTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Requires the same class and an exactly equal double; NaN values therefore never
            // match.
            return item is IfcAmountOfSubstanceMeasure other && Value == other.Value;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Nothing is referenced, so the deep hash is just the hash computed from the value at
            // construction.
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
