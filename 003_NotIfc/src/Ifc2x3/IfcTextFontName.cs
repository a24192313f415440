/*
 * Represents a font name as the id of a string stored in the database. Any string is allowed,
 * since ValidData always returns true. Spawn deduplicates on the id through a hashed probe, then
 * reuses a match or registers a new instance below the minimum id. Copying remaps both ids into
 * the target database. Deep hashing and deep equality use the resolved name, while SameContent
 * uses the id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextFontName : IfcBase, IIfcInline
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcTextFontName;

        /// <summary>
        /// No check at all: even an id that holds no string passes.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return true;
        }
        private IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : 
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        /// <summary>
        /// Adds the object to its database after Value is set by the chained constructor.
        /// </summary>
        private IfcTextFontName(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        public static IfcTextFontName Spawn(IfcDatabase db, IfcId value)
        {
            // Hashes the string id, not the font name text.
            var contentHash = ImportIO.ContentHash(value);
            var possibleMatches = db.ExistingIfcId(new IfcTextFontName(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcTextFontName)db.GetObject(possibleMatches.First());
            var inst = new IfcTextFontName(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        /// <summary>
        /// The string entry is the only outgoing reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcTextFontName(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        /// <summary>
        /// Formats the referenced object's own ToString inside the IFCTEXTFONTNAME( ) wrapper.
        /// </summary>
        public override string ToString() => "IFCTEXTFONTNAME(" + Database.GetObject(Value).ToString() + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcTextFontName c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// The hash of the resolved name lets equal names under different string ids hash the same.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => item is IfcTextFontName c && String == c.String;
    }
}
