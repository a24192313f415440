/*
 * Holds one double as an immutable IFC value that references no other object, so copying, hashing
 * and equality all depend on the value alone. Spawn hashes the value and probes the database with
 * an unregistered instance. It then returns the stored match or registers a new object.
 * SpawnDeepCopyTo uses Spawn to reuse equal values in a target database and records each
 * source-to-target id pair.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcAbsorbedDoseMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue,
        IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAbsorbedDoseMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAbsorbedDoseMeasure;

        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Registers itself after the chained constructor sets hash and value, which is why
        /// AddCopyTo can discard the instance it creates.
        /// </summary>
        internal IfcAbsorbedDoseMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Leaves registration to the caller, so Spawn can build a throwaway probe with a null
        /// database.
        /// </summary>
        private IfcAbsorbedDoseMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcAbsorbedDoseMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var existing = db.ExistingIfcId(new IfcAbsorbedDoseMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null)
                return (IfcAbsorbedDoseMeasure) db.GetObject(existing.First());
            else
            {
                // The new id is one below what MinIfcId reports, e.g. a minimum of 10 gives 9; the
                // next line registers it because this constructor does not.
                var one = new IfcAbsorbedDoseMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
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
            new IfcAbsorbedDoseMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips ids already copied; without this, map.Add would throw on the duplicate key.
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
            return "IFCABSORBEDDOSEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Uses plain double equality, so a NaN value matches nothing, not even itself, while
            // 0.0 and -0.0 compare equal.
            return item is IfcAbsorbedDoseMeasure other && Value == other.Value;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
