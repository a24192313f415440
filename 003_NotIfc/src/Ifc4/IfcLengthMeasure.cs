/*
 * Stores a length as one immutable double that the database keeps once per distinct value. Spawn
 * builds an unregistered probe from the private constructor and asks the database for a match. It
 * returns the first match, or else registers a fresh object under the id one below MinIfcId. The
 * internal constructor, used by AddCopyTo, registers the object in the given database at once.
 * With no references and no add-ons, deep copy just respawns the number in the target, and deep
 * hash and equality fall back to the content hash and numeric comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {

    public sealed class IfcLengthMeasure : IfcBase, IIfcInline, IIfcBase, System.IEquatable<IIfcBase>, IIfcBendingParameterSelect, IIfcMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcSizeSelect, IReal {

        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcLengthMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLengthMeasure;

        public double GetData => Value;
        

        /// <summary>
        /// Every double passes, so negative, zero, NaN and infinite lengths are all accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }

            internal IfcLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLengthMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            // A null result from ExistingIfcId means no stored length matches; otherwise the first
            // id is taken.
            var ids = db.ExistingIfcId(new IfcLengthMeasure(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLengthMeasure)db.GetObject(ids.First());
            } else {
                // Ids for spawned objects run downward from the current minimum, e.g. -5 gives -6.
                var thi = new IfcLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = { };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Constructing through the internal constructor is enough, since it registers the copy
            // in other under the mapped id.
            new IfcLengthMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // The map check keeps a source object from being spawned twice, and Spawn's lookup
            // merges equal values in target into one object.
            if (!map.ContainsKey(IfcId)) {
                var thi = IfcLengthMeasure.Spawn(target, Value);
                map.Add(IfcId, thi.IfcId);
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo below also lists no add-on targets for this type.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            return "IFCLENGTHMEASURE(" + Value.ToIfcString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // Double ==, so 0.0 equals -0.0 while NaN equals nothing.
            if(item is IfcLengthMeasure it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // The content hash already reflects all compared data, since a length references
            // nothing.
            return this.ContentHash;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            return SameContent(item);
        }

    }

}
