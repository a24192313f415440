/*
 * Holds one double as an immutable warping moment measure object in an IfcDatabase. Through
 * IIfcWarpingStiffnessSelect it can also appear wherever that select type is expected. It
 * references no other object. Instances are either registered by the internal constructor during
 * loading or obtained from Spawn, which reuses an equal existing object before creating one, and
 * all comparison and hashing reduces to Value.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;       // DefinedTypeEnum
using NotIfc;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc4 {
    public sealed class IfcWarpingMomentMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IIfcWarpingStiffnessSelect, IReal {
        public readonly double Value;
        #region IFC properties
        public override IfcClassId ClassId() { return IfcClassId.IfcWarpingMomentMeasure; }


        public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcWarpingMomentMeasure; } }
        #endregion
        #region Class specific properties
        public double GetData { get { return Value; } }
        #endregion
        /// <summary>
        /// Returns true unconditionally, so no value is rejected, NaN and negatives included.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) {
            return true;
        }
        
        // constructor for transient IFC loading
        internal IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
        
        // private constructor to bypass datatabase hash calculation - hash value known before constructor call
        private IfcWarpingMomentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) { this.Value = value; }
        
        
        /// <summary>
        /// The probe exists only for the ExistingIfcId lookup and is never added. A miss gives the
        /// new object the id MinIfcId() - 1, for example 7 becomes 6, before registration.
        /// </summary>
        public static IfcWarpingMomentMeasure Spawn(IfcDatabase db, double value) {
            uint contentHash = ImportIO.ContentHash(value);
            IEnumerable<IfcId> eId = db.ExistingIfcId(new IfcWarpingMomentMeasure(null, IfcId.Null, value, contentHash));
            if(eId != null) { return (IfcWarpingMomentMeasure)db.GetObject(eId.First()); }
            IfcWarpingMomentMeasure spawnInstance = new IfcWarpingMomentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            spawnInstance.AddToDatabase(); return spawnInstance;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Only the object's own id is translated through map, because there is no referenced id to
        /// map. Registration in other happens inside the constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            new IfcWarpingMomentMeasure(other, this.IfcId.IfcIdCopy(map), this.Value);
        }
        /// <summary>
        /// Skipping ids already in map keeps a shared object from being spawned twice. The mapped
        /// target id may belong to a pre-existing equal object.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if(!map.ContainsKey(this.IfcId)) {
                IfcWarpingMomentMeasure newT = Spawn(target, Value);
                map.Add(this.IfcId, newT.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}
        public override string ToString() {
            return "IFCWARPINGMOMENTMEASURE(" + Value.ToIfcString() + ")";
        }
        public override bool SameData(IIfcBase item) { return this.SameContent(item); }
        /// <summary>
        /// Exact type and exact double equality are both required, so NaN never matches and -0.0
        /// matches 0.0.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if(item is IfcWarpingMomentMeasure sameType) {
                return Value == sameType.Value;
            } else { return false; }
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// With Value as the only state, the construction-time ContentHash is also the deep hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            return this.SameContent(item);
        }
    }
}
