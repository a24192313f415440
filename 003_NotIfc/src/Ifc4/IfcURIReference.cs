/*
 * Represents a URI reference as the id of another object in the same IfcDatabase and reads its
 * text through Database.GetString. Instances are registered by the internal constructor or
 * obtained through Spawn, which first looks for an equal object already present. Copying must
 * translate the referenced id as well as this object's own id. The two equality paths differ:
 * SameContent compares ids, while DeepHash and DeepEquals work on the resolved string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;       // DefinedTypeEnum
using NotIfc;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc4 {
    public sealed class IfcURIReference : IfcBase, IIfcInline {
        /// <summary>
        /// Holds the id of the object carrying the URI text, not the text itself. ContentHash is
        /// computed from this id.
        /// </summary>
        public readonly IfcId Value;
        #region IFC properties
        public override IfcClassId ClassId() { return IfcClassId.IfcURIReference; }

        #endregion
        #region Class specific properties
        public string String { get { return Database.GetString(Value); } }
        #endregion
        public static bool ValidData(IfcDatabase database, IfcId value) {
            return true;
        }
        
        // internal constructor for transient IFC loading
        internal IfcURIReference(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
        
        // private constructor to bypass datatabase hash calculation - hash value known before constructor call
        private IfcURIReference(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) { this.Value = value; }
        
        
        /// <summary>
        /// The probe is never added to the database. On a miss, the new reference takes the id one
        /// below MinIfcId(), so 7 gives 6, before it is registered.
        /// </summary>
        public static IfcURIReference Spawn(IfcDatabase db, IfcId value) {
            uint contentHash = ImportIO.ContentHash(value);
            IEnumerable<IfcId> eId = db.ExistingIfcId(new IfcURIReference(null, IfcId.Null, value, contentHash));
            if(eId != null) { return (IfcURIReference)db.GetObject(eId.First()); }
            IfcURIReference spawnInstance = new IfcURIReference(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            spawnInstance.AddToDatabase(); return spawnInstance;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return new IfcId[] { Value }; }
        /// <summary>
        /// Both ids pass through map, so the referenced object must already have an entry there, or
        /// IfcIdCopy must be able to resolve it, for the copy to point at the right target object.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { 
            new IfcURIReference(other, this.IfcId.IfcIdCopy(map),
                Value.IfcIdCopy(map));
        }
        /// <summary>
        /// The referenced object is copied into target first. That way c0 is a target id before
        /// Spawn hashes it and searches for an equal reference.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if(!map.ContainsKey(this.IfcId)) {
                IfcId c0 = Value.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                IfcURIReference newIfcURIReference = Spawn(target, c0);
                map.Add(this.IfcId, newIfcURIReference.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}
        /// <summary>
        /// Looks up the referenced object and wraps its own text form in the type name.
        /// </summary>
        public override string ToString() {
            IfcBase s0 = Database.GetObject(Value);
            return "IFCURIREFERENCE(" + s0.ToString() + ")";
        }
        public override bool SameData(IIfcBase item) { return this.SameContent(item); }
        /// <summary>
        /// Compares referenced ids only. Two references in one database that point to different
        /// objects with equal text therefore fail here, yet they match in DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if(item is IfcURIReference sameType) {
                if(this.Value != sameType.Value) { return false; }
                return true;
            } else { return false; }
        }
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes the resolved string rather than ContentHash, which depends on the id. This keeps
        /// the hash consistent with DeepEquals when ids differ between databases.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            return this.String.ContentHash();
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if(item is IfcURIReference sameType) {
                if(this.String != sameType.String) { return false; }
                return true;
            } else { return false; }
        }
    }
}
