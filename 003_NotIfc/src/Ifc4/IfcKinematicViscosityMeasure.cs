/*
 * Wraps one double as an immutable database value that is kept once per distinct number. Spawn
 * hashes the number and probes the database with an unregistered instance built by the private
 * constructor. It then returns the first matching object, or registers a new one whose id is one
 * below MinIfcId. The internal constructor registers itself at once, and AddCopyTo relies on that
 * when copying into another database under mapped ids. The value holds no references and no
 * add-ons, so deep hashing and deep equality reduce to the content hash and a numeric comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {

    public sealed class IfcKinematicViscosityMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal {

        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcKinematicViscosityMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcKinematicViscosityMeasure;

        public double GetData => Value;
        

        /// <summary>
        /// Accepts every double, including NaN and the infinities, without consulting the database.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }

            /// <summary>
            /// Registers the object in db as part of construction; Spawn builds through the private
            /// constructor instead, so its lookup probe stays out of the database.
            /// </summary>
            internal IfcKinematicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcKinematicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcKinematicViscosityMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has no database and the null id and only carries the value and hash for
            // ExistingIfcId to match; a null result means no stored match.
            var ids = db.ExistingIfcId(new IfcKinematicViscosityMeasure(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcKinematicViscosityMeasure)db.GetObject(ids.First());
            } else {
                // New ids run downward from the current minimum, e.g. a minimum of -5 gives -6.
                var thi = new IfcKinematicViscosityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = { };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The instance is not kept because the internal constructor has already registered it
            // in other.
            new IfcKinematicViscosityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Skipping ids already in map keeps one copy per source object; Spawn also reuses an
            // equal value in target, so two sources holding the same number map to one target id.
            if (!map.ContainsKey(IfcId)) {
                var thi = IfcKinematicViscosityMeasure.Spawn(target, Value);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            return "IFCKINEMATICVISCOSITYMEASURE(" + Value.ToIfcString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // Uses double ==, so 0.0 matches -0.0 and NaN matches nothing, not even itself.
            if(item is IfcKinematicViscosityMeasure it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // The content hash already covers everything DeepEquals compares, since the value
            // references nothing.
            return this.ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Plain content comparison is enough, because there is nothing to follow in either
            // add-on map.
            return SameContent(item);
        }

    }

}
