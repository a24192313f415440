/*
 * Wraps a linear force as a single immutable double that is deduplicated by value within a
 * database. Spawn hashes the number and matches it against stored objects with an unregistered
 * probe. It returns the first match, or registers a new object one id below MinIfcId. Copying into
 * another database goes through the self-registering internal constructor with a mapped id, while
 * deep copying respawns the value in the target and records the id pair. Because the value refers
 * to nothing, its deep hash and deep equality are its content hash and numeric equality.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {

    public sealed class IfcLinearForceMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {

        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcLinearForceMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearForceMeasure;

        public double GetData => Value;
        

        /// <summary>
        /// No range check: any double, including NaN and the infinities, is accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }

            /// <summary>
            /// Self-registering, which is why Spawn builds its probe through the private
            /// constructor instead.
            /// </summary>
            internal IfcLinearForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLinearForceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLinearForceMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has no database and the null id and serves only as the search key; null
            // back means no match.
            var ids = db.ExistingIfcId(new IfcLinearForceMeasure(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLinearForceMeasure)db.GetObject(ids.First());
            } else {
                // One below MinIfcId, e.g. -6 when the smallest id is -5.
                var thi = new IfcLinearForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = { };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The result is not kept; the constructor has already added it to other.
            new IfcLinearForceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Already-mapped sources are skipped, which also keeps map.Add from throwing on a
            // duplicate key.
            if (!map.ContainsKey(IfcId)) {
                var thi = IfcLinearForceMeasure.Spawn(target, Value);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            return "IFCLINEARFORCEMEASURE(" + Value.ToIfcString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // Numeric ==: 0.0 matches -0.0, and a NaN value matches nothing.
            if(item is IfcLinearForceMeasure it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Equal to ContentHash because the double is the whole of the compared data.
            return this.ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            return SameContent(item);
        }

    }

}
