/*
 * Holds a language identifier as a reference to a string stored in the database, with one object
 * kept per referenced string. Validation is handed entirely to IfcIdentifier.ValidData, and this
 * type exposes no DefinedType or GetData. Spawn reuses an existing object with the same string id
 * or registers a new one below MinIfcId. Deep copying places the string in the target before the
 * identifier. Shallow equality compares ids, while deep hashing and equality use the resolved
 * text.
 */
namespace NotIfc.Ifc4 {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;

    public sealed class IfcLanguageId : IfcBase, IIfcInline, IIfcBase, IEquatable<IIfcBase> {

        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcLanguageId;
        

        public static bool ValidData(IfcDatabase database, IfcId value) {
            // Whatever rules IfcIdentifier applies to a string id apply here unchanged.
            return IfcIdentifier.ValidData(database, value);
        }

            /// <summary>
            /// Registers the object as it is built; the private constructor below leaves
            /// registration to the caller.
            /// </summary>
            internal IfcLanguageId(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcLanguageId(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
            Value = value;
        }

        public static IfcLanguageId Spawn(IfcDatabase db, IfcId value) {
            uint contentHash = ImportIO.ContentHash(value);
            // Hashing the string id lets ExistingIfcId match only identifiers that share the same
            // stored string; null means none exists.
            var ids = db.ExistingIfcId(new IfcLanguageId(null, IfcId.Null, value, contentHash));
            if (ids != null) {
                return (IfcLanguageId)db.GetObject(ids.First());
            } else {
                // The new id is one below MinIfcId, e.g. -6 when the minimum is -5.
                var thi = new IfcLanguageId(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
                thi.AddToDatabase();
                return thi;
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() {
            IfcId[] r = new IfcId[] { Value };
            return r;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Maps both ids through map; the internal constructor registers the result in other,
            // so the instance is not kept.
            new IfcLanguageId(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                // Finds or spawns the string in target and records it in map, so the identifier
                // can store the target's id.
                var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var thi = IfcLanguageId.Spawn(target, newValue);
                map.Add(IfcId, thi.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override string ToString() {
            IfcBase ptr0 = Database.GetObject(Value);
            // Wraps the referenced object's own text form in IFCLANGUAGEID(...).
            return "IFCLANGUAGEID(" + ptr0.ToString() + ")";
        }

        override public bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        override public bool SameContent(IIfcBase item) {
            // Same id means same identifier here; two different ids holding identical text count
            // as different.
            if(item is IfcLanguageId it) return Value == it.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Hashes the text, not the id, so DeepHash agrees with DeepEquals across databases.
            return this.String.ContentHash();
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if(item is IfcLanguageId it1) {
                return this.String == it1.String;
            }
            return false;
        }

    }

}
