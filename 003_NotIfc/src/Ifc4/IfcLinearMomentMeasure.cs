/*
 * Keeps a linear moment as one immutable double, stored once per distinct value in a database.
 * Spawn computes the value's content hash and searches with a probe made by the private
 * constructor, so the probe is never registered. It returns the first existing object, or adds a
 * new one whose id is one below MinIfcId. AddCopyTo builds through the internal constructor
 * instead, which adds the copy to the other database under the id from map. Having no references
 * or add-ons, the type answers deep hashing and deep equality from its content hash and value
 * alone.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {

    public sealed class IfcLinearMomentMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {

        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcLinearMomentMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearMomentMeasure;

        public double GetData => Value;
        

        /// <summary>
        /// Always true: the database is not consulted and no value is rejected.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }

            /// <summary>
            /// Adds itself to db on construction; the private overload below does not.
            /// </summary>
            internal IfcLinearMomentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLinearMomentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLinearMomentMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            // Matches are looked up by the precomputed hash and the probe's value; a null result
            // leads to the registering branch.
            var ids = db.ExistingIfcId(new IfcLinearMomentMeasure(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLinearMomentMeasure)db.GetObject(ids.First());
            } else {
                // The next id is MinIfcId minus one, e.g. a minimum of -5 yields -6.
                var thi = new IfcLinearMomentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = { };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Building the object is the whole copy, as construction registers it in other.
            new IfcLinearMomentMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Only unmapped sources are spawned, and Spawn returns an existing equal moment in
            // target when there is one.
            if (!map.ContainsKey(IfcId)) {
                var thi = IfcLinearMomentMeasure.Spawn(target, Value);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            return "IFCLINEARMOMENTMEASURE(" + Value.ToIfcString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // == on doubles: signed zeros compare equal, and NaN never matches.
            if(item is IfcLinearMomentMeasure it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Suffices as a deep hash because the value has no references to fold in.
            return this.ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Content equality covers everything, since both add-on maps have nothing to
            // contribute here.
            return SameContent(item);
        }

    }

}
