/*
 * Holds one int as an inline positive-integer entity in an IfcDatabase, and it refers to no other
 * entity. An instance is either registered straight away by the internal constructor or obtained
 * through Spawn, which reuses an entity with equal content when one exists. Copying, deep copying,
 * hashing and equality all depend only on the stored int. ValidData describes the allowed range,
 * but nothing in this type enforces it.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
    ///<summary>IfcPositiveInteger · <a href='https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcPositiveInteger.htm' target='_blank'>View at IfcDoc.</a></summary>
    public sealed class IfcPositiveInteger : IfcBase, IIfcInline, IIfcSimpleValue, IInteger {
        ///<summary>Select argument of IfcPositiveInteger.</summary>
        public readonly int Value;
        public override IfcClassId ClassId() => IfcClassId.IfcPositiveInteger;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveInteger;
        public int GetData => Value;

        ///<summary>Returns true if data is valid.</summary>
        public static bool ValidData(IfcDatabase database, int value) {
            // Only values of 1 or more pass. For example, 0 and -3 return false and 7 returns
            // true. The constructors and Spawn do not call this check.
            return value > 0;
        }

        ///<summary>Use this constructor for new entities.</summary>
        internal IfcPositiveInteger(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { // "New entity"
            // Only this path adds the object to a database. The private constructor builds an
            // unregistered instance.
            AddToDatabase();
        }

        private IfcPositiveInteger(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) {
            this.Value = value;
        }

        ///<summary>Ignores set IfcId and spawns new. (Prefer this over the constructor for safety.) There may exist spawned ancestors that depend on item.</summary>
        public static IfcPositiveInteger Spawn(IfcDatabase db, int value) {
            var contentHash = ImportIO.ContentHash(value);
            // The unregistered probe with a null database is built just to carry value and hash
            // into the lookup.
            var matches = db.ExistingIfcId(new IfcPositiveInteger(null!, IfcId.Null, value, contentHash));
            if (matches != null) return (IfcPositiveInteger)db.GetObject(matches.First()); // Prefers youngest match, good with spawned ancestors that depend on value.
            // The new id sits one below the current minimum. For example, if the smallest id is
            // -4, the spawned entity gets -5, so it is placed below every existing id.
            var result = new IfcPositiveInteger(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The int needs no remapping. Only this entity's own id is translated through map.
            new IfcPositiveInteger(other, this.IfcId.IfcIdCopy(map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Skipping ids already in map avoids a second spawn and a duplicate-key exception from
            // map.Add.
            if (!map.ContainsKey(this.IfcId)) {
                // Equal values in target are shared, so two source entities holding 5 map to the
                // same target id.
                var t = Spawn(target, Value);
                map.Add(this.IfcId, t.IfcId);
            }
        }

        /// <summary>
        /// The body is empty because the type attaches to nothing, which is consistent with AddOnTo
        /// being empty.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => "IFCPOSITIVEINTEGER(" + Value.ToIfcString() + ")";
        
        public override bool SameData(IIfcBase item) => SameContent(item);
        
        public override bool SameContent(IIfcBase item) {
            // Two instances match only if both are IfcPositiveInteger with the same int. A null
            // item or an item of another type gives false.
            if (item != null) if (item is IfcPositiveInteger t) return Value == t.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The content hash alone is enough here because the value references nothing further.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
