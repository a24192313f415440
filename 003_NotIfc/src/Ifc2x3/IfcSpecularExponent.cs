/*
 * Stores one double as an inline specular exponent, one of the choices of the specular-highlight
 * select. Unlike the measure types, it has no DefinedType or GetData. Spawn looks for an equal
 * entry through a hashed probe and reuses it; otherwise it registers a new instance under an id
 * below the database's minimum. AddCopyTo re-creates the value in another database through the
 * registering constructor. The value has no references or add-ons, so deep comparison equals
 * content comparison.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSpecularExponent : IfcBase, IIfcInline, IIfcSpecularHighlightSelect
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSpecularExponent;

        /// <summary>
        /// Accepts any double without checking it.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }
        /// <summary>
        /// Used by AddCopyTo. Because C# runs the chained constructor first, Value is set before
        /// AddToDatabase is called.
        /// </summary>
        private IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value) : 
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        private IfcSpecularExponent(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        public static IfcSpecularExponent Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe carries IfcId.Null and no database, so it is never registered.
            var possibleMatches = db.ExistingIfcId(new IfcSpecularExponent(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcSpecularExponent)db.GetObject(possibleMatches.First());
            // If db.MinIfcId() is -3, the new id is -4.
            var inst = new IfcSpecularExponent(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcSpecularExponent(other, IfcId.IfcIdCopy(map), Value);
        }

        public override string ToString() => "IFCSPECULAREXPONENT(" + ImportIO.ToIfcString(Value) + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Exact double equality: NaN matches nothing, and 0.0 equals -0.0.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcSpecularExponent c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// The add-on arguments are ignored; the stored content hash is returned.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
