/*
 * Wraps an IfcId that points to a string entity, which makes this an inline presentable-text
 * entity in an IfcDatabase. It differs from the plain value types because the text lives in a
 * separate referenced entity. SameContent compares the stored ids, while DeepHash and DeepEquals
 * resolve those ids to the actual strings through Database.GetString. Deep copy first spawns the
 * referenced string into the target database and then spawns this entity pointing at the new id.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4 {
    ///<summary>IfcPresentableText · <a href='https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcPresentableText.htm' target='_blank'>View at IfcDoc.</a></summary>
    public sealed class IfcPresentableText : IfcBase, IIfcInline {
        ///<summary>Select argument of IfcPresentableText.</summary>
        public readonly IfcId Value;

        /// <summary>
        /// Each access resolves the stored id against the owning database. The text is not cached
        /// on this object.
        /// </summary>
        public String String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcPresentableText;

        ///<summary>Returns true if data is valid.</summary>
        public static bool ValidData(IfcDatabase database, IfcId value) {
            // Any id passes, and whether it actually resolves to a string entity is not checked
            // here.
            return true;
        }

        ///<summary>Use this constructor for new entities.</summary>
        internal IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { // "New entity"
            // Registration occurs only in this constructor. The private one builds unregistered
            // instances for lookups.
            AddToDatabase();
        }

        private IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
            this.Value = value;
        }

        ///<summary>Ignores set IfcId and spawns new. (Prefer this over the constructor for safety.) There may exist spawned ancestors that depend on item.</summary>
        public static IfcPresentableText Spawn(IfcDatabase db, IfcId value) {
            var contentHash = ImportIO.ContentHash(value);
            // The probe's null database would break String and ToString. It is used only to carry
            // value and hash into the lookup.
            var matches = db.ExistingIfcId(new IfcPresentableText(null!, IfcId.Null, value, contentHash));
            if (matches != null) return (IfcPresentableText)db.GetObject(matches.First()); // Prefers youngest match, good with spawned ancestors that depend on value.
            // The new id is one below the current minimum. For example, a minimum of -1 gives -2.
            var result = new IfcPresentableText(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }
        
        /// <summary>
        /// The single referenced id is reported so that traversals can reach the string entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new IfcId[]{Value};

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Both ids go through map, so the copy in other points at the copied string rather
            // than the source database's id.
            new IfcPresentableText(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(this.IfcId)) {
                // The referenced string is spawned into target first, so the id passed to Spawn
                // already exists there.
                var t = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Spawn may reuse a target entity that already points at the same string id.
                var deep = Spawn(target, t);
                map.Add(this.IfcId, deep.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// The output nests the referenced entity's own ToString inside IFCPRESENTABLETEXT(...).
        /// </summary>
        public override string ToString() { var val = (IfcBase)Database.GetObject(Value); return "IFCPRESENTABLETEXT(" + val.ToString() + ")"; }
        
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) {
            // This compares ids, not text. Two entities pointing at different string entities with
            // identical text are not the same content.
            if (item != null) if (item is IfcPresentableText t) return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The hash is taken from the resolved text, so entities in different databases with equal
        /// text hash alike even when their ids differ.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // This compares the resolved strings. For example, ids 5 and 9 that both hold the same
            // text give true here, while SameContent would give false.
            if (item != null) if (item is IfcPresentableText t) return String == t.String;
            return false;
        }
    }
}
