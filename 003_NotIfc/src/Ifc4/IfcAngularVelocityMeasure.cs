/*
 * Wraps a single double as an immutable IFC value with no references and no add-ons. Spawn hashes
 * the value and probes the database with an unregistered instance. It returns the stored match if
 * there is one; otherwise it registers a new object with an id one below the current minimum.
 * AddCopyTo and SpawnDeepCopyTo are the two copy paths: one always creates and registers a copy,
 * the other reuses an equal value in the target. Equality and hashing depend only on the value.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcAngularVelocityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue,
        IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAngularVelocityMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcAngularVelocityMeasure;

        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Registration happens here and not in the four-argument constructor, so only objects
        /// built through this path, or through Spawn, end up stored.
        /// </summary>
        internal IfcAngularVelocityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcAngularVelocityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcAngularVelocityMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // Asks the database for stored objects matching this unregistered probe; when several
            // match, the first one is returned.
            var existing = db.ExistingIfcId(new IfcAngularVelocityMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null)
                return (IfcAngularVelocityMeasure) db.GetObject(existing.First());
            else
            {
                // The id is one less than the smallest reported, e.g. a minimum of -4 gives -5.
                var one = new IfcAngularVelocityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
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
            new IfcAngularVelocityMeasure(other, IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Leaves the map untouched for an id already copied, so repeated calls are harmless.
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
            return "IFCANGULARVELOCITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // NaN never equals NaN under ==, so such a value matches no other object.
            return item is IfcAngularVelocityMeasure other && Value == other.Value;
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
