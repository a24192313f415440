/*
 * Stores a single double as a read-only IFC value with no references and no add-ons. Spawn looks
 * the value up by content hash and equality before it creates anything. When it creates an object,
 * it places it at an id just below the database minimum and registers it. AddCopyTo instead builds
 * and registers a copy under an id taken from the copy map. Deep hash and deep equality fall back
 * to the stored hash and value comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcAccelerationMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue,
        IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAccelerationMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAccelerationMeasure;

        public double GetData => Value;

        /// <summary>
        /// Never rejects a value; every double counts as valid here.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Computes the content hash from the value and adds the object to the database at once;
        /// AddCopyTo depends on that registration.
        /// </summary>
        internal IfcAccelerationMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcAccelerationMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcAccelerationMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has a null database and IfcId.Null, so it is never stored; it exists only
            // to be matched by hash and value. A null result means no equal value is stored.
            var existing = db.ExistingIfcId(new IfcAccelerationMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null)
                return (IfcAccelerationMeasure) db.GetObject(existing.First());
            else
            {
                var one = new IfcAccelerationMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                // Needed because the four-argument constructor does not register the object.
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
            new IfcAccelerationMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            // Returns an existing equal value in the target when there is one, so two source ids
            // can end up mapped to the same target id.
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
            return "IFCACCELERATIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            return item is IfcAccelerationMeasure other && Value == other.Value;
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
