/*
 * Holds one double as a specular exponent in an IfcDatabase, usable where
 * IIfcSpecularHighlightSelect is expected. It lacks the DefinedType and GetData members of the
 * measure types. An object is created either by the internal constructor, which registers it, or
 * by Spawn, which searches first and reuses an equal object. Identity in comparisons and hashing
 * is the value alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSpecularExponent : IfcBase, IIfcInline, IIfcSpecularHighlightSelect
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecularExponent;

        /// <summary>
        /// Places no bound on the exponent; every double is accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => true;

        internal IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// The hash is computed once and passed to both the probe and, if needed, the new object,
        /// so both carry the same value.
        /// </summary>
        public static IfcSpecularExponent Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcSpecularExponent(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            if (found != null) return (IfcSpecularExponent)db.GetObject(found.First());
            // One below db.MinIfcId(): with a minimum of 1 the object gets id 0.
            var obj = new IfcSpecularExponent(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcSpecularExponent(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Records this id against the target id so later references to the exponent can be
            // remapped; an id already present is left as is.
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcSpecularExponent.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => $"IFCSPECULAREXPONENT(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Requires the same concrete type and bit-for-bit equal comparison under ==, so 2.0 and
        /// 2.0000001 are different objects.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item is IfcSpecularExponent obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// The content hash serves as the deep hash because the value is the whole content.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
