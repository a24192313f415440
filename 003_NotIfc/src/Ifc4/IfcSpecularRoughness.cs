/*
 * Holds one double as a specular roughness in an IfcDatabase, usable where
 * IIfcSpecularHighlightSelect is expected. Only this type's ValidData restricts the value, to the
 * closed range 0 to 1, and nothing here enforces it. Spawn deduplicates by content, the internal
 * constructor registers directly, and deep copies go through Spawn with a shared id map.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSpecularRoughness : IfcBase, IIfcInline, IIfcSpecularHighlightSelect
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecularRoughness;

        /// <summary>
        /// Inclusive bounds: 0.0 and 1.0 pass, 0.5 passes, 1.2 and -0.1 fail, and NaN fails because
        /// both comparisons are false. Spawn and the constructors do not check it, so out-of-range
        /// values are stored unchanged.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value) => 0.0 <= value && value <= 1.0;

        internal IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        /// <summary>
        /// Returns an existing object with equal Value when db reports one; otherwise it creates
        /// and registers a new one.
        /// </summary>
        public static IfcSpecularRoughness Spawn(IfcDatabase db, double value)
        {
            var h = ImportIO.ContentHash(value);
            var toFind = new IfcSpecularRoughness(null, IfcId.Null, value, h);
            var found = db.ExistingIfcId(toFind);
            if (found != null) return (IfcSpecularRoughness)db.GetObject(found.First());
            // The new id is db.MinIfcId() minus one, so it never takes an id at or above the
            // reported minimum.
            var obj = new IfcSpecularRoughness(db, new IfcId(db.MinIfcId() - 1), value, h);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcSpecularRoughness(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Only unmapped objects are spawned; Spawn reuses any equal roughness in target, so
            // the map may send several sources to one id.
            if (!map.ContainsKey(IfcId))
            {
                var newObj = IfcSpecularRoughness.Spawn(target, Value);
                map.Add(IfcId, newObj.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        public override string ToString() => $"IFCSPECULARROUGHNESS(" + ImportIO.ToIfcString(Value) + ")";

        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares with ==, so NaN never equals itself and any two equal doubles count as the same
        /// content.
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item is IfcSpecularRoughness obj && Value == obj.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
