/*
 * Holds a linear stiffness as one immutable double, with one database object per distinct value.
 * Spawn hashes the value and looks it up through a probe that the private constructor leaves
 * unregistered. It returns the first match, or registers a new object at one below MinIfcId. The
 * internal constructor registers straight into its database, which AddCopyTo uses with a mapped
 * id. With nothing referenced and no add-ons, deep copy respawns the number in the target, and
 * deep hash and equality come from the content hash and a numeric comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {

    public sealed class IfcLinearStiffnessMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcTranslationalStiffnessSelect, IReal {

        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcLinearStiffnessMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearStiffnessMeasure;

        public double GetData => Value;
        

        /// <summary>
        /// Accepts any double, NaN and infinities included.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }

            /// <summary>
            /// Registers the new object in db right away; Spawn relies on the private constructor
            /// to avoid this for its probe.
            /// </summary>
            internal IfcLinearStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLinearStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLinearStiffnessMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe exists only as a search key for ExistingIfcId; a null return means the
            // value is not yet stored.
            var ids = db.ExistingIfcId(new IfcLinearStiffnessMeasure(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLinearStiffnessMeasure)db.GetObject(ids.First());
            } else {
                // Spawned ids count down from the minimum, e.g. -5 gives -6.
                var thi = new IfcLinearStiffnessMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = { };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The copy is registered in other by its constructor, so nothing is held onto here.
            new IfcLinearStiffnessMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // The map guard prevents a second spawn for the same source and a duplicate-key error
            // from map.Add.
            if (!map.ContainsKey(IfcId)) {
                var thi = IfcLinearStiffnessMeasure.Spawn(target, Value);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            return "IFCLINEARSTIFFNESSMEASURE(" + Value.ToIfcString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // Compared with double ==, so 0.0 equals -0.0 and NaN equals nothing.
            if(item is IfcLinearStiffnessMeasure it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // The content hash is enough, since DeepEquals compares only the value.
            return this.ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            return SameContent(item);
        }

    }

}
