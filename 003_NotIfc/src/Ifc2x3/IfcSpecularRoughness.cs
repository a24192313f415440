/*
 * Stores one double as an inline specular roughness, a choice of the specular-highlight select.
 * Spawn hashes the value, reuses a matching database entry found through an unregistered probe,
 * and otherwise registers a new instance with a fresh id. AddCopyTo rebuilds the value in another
 * database. Hashing and equality use only the double. Spawn does not call ValidData itself, so
 * range checks happen only where callers invoke it.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSpecularRoughness : IfcBase, IIfcInline, IIfcSpecularHighlightSelect
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecularRoughness;

        /// <summary>
        /// Accepts the closed range 0 to 1: 0, 0.5 and 1 pass, 1.2 and -0.1 fail. NaN fails both
        /// comparisons and is rejected.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return (0 <= value) && (value <= 1);
        }
        /// <summary>
        /// Registration happens here, after the chained constructor has assigned Value.
        /// </summary>
        private IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value) : 
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSpecularRoughness(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        public static IfcSpecularRoughness Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // A null database and IfcId.Null make this instance a lookup key only.
            var possibleMatches = db.ExistingIfcId(new IfcSpecularRoughness(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcSpecularRoughness)db.GetObject(possibleMatches.First());
            // The id is one below the database minimum, for example -9 when the minimum is -8.
            var inst = new IfcSpecularRoughness(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcSpecularRoughness(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString() => "IFCSPECULARROUGHNESS(" + ImportIO.ToIfcString(Value) + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Uses == on doubles, so equal roughness values match exactly and NaN never does.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcSpecularRoughness c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
