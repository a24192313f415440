/*
 * Wraps an immutable string as a database object that refers to nothing and has no add-ons, so its
 * equality and hashing rest on the text alone. Spawn looks for an existing object with equal
 * content using a detached probe, and adds a new one only when none is found. Deep copies go
 * through Spawn, so equal strings copied into a target can reuse a single object there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItfStringEncoder = NotIfc.ItfString.Encoder;

namespace NotIfc.Ifc4
{
    public sealed class ObteviaString : IfcBase, IIfcInline
    {
        public readonly string Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.ObteviaString;
        }

        /// <summary>
        /// Registers itself in the database right away, unlike the private constructor, which Spawn
        /// also uses to build a lookup probe that never enters a database.
        /// </summary>
        public ObteviaString(IfcDatabase db, IfcId ifcId, string value)
            : this(db, ifcId, value, value.ContentHash())
        { AddToDatabase(); }

        private ObteviaString(IfcDatabase db, IfcId ifcId, string value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            Value = value;
        }

        public static ObteviaString Spawn(IfcDatabase db, string value)            
        {
            var vHash = value.ContentHash();
            // The probe has no database and IfcId.Null, so it serves only as a content key for the
            // lookup; when matches exist, the first one is returned.
            var existing = db.ExistingIfcId(new ObteviaString(null, IfcId.Null, value, vHash));
            if (existing != null)
                return (ObteviaString)db.GetObject(existing.First());
            else
            {
                // New ids count down from the current minimum; for example, a minimum of -5 gives
                // -6.
                var r = new ObteviaString(db, new IfcId(db.MinIfcId() - 1), value, vHash);
                r.AddToDatabase();
                return r;
            }
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        { return Enumerable.Empty<IfcId>(); }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        { new ObteviaString(other, IfcId.IfcIdCopy(map), Value); }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skipping ids already mapped keeps repeated visits during a deep copy from calling
            // Dictionary.Add twice with the same key, which would throw.
            if (!map.ContainsKey(IfcId))
            {
                var d = Spawn(target, Value);
                map.Add(IfcId, d.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {}

        public override string ToString()
        { return $"'{ItfStringEncoder.Convert(Value)}'"; }
        
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is ObteviaString x)
                return Value == x.Value;
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// With no children or add-ons, the deep hash is just the stored content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        { return ContentHash; }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        { return SameContent(item); }
    }

}
