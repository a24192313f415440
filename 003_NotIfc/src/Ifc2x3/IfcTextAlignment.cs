/*
 * Represents a text alignment keyword stored as a database string id, limited by ValidData to a
 * fixed set of words. Spawn hashes the id, not the text, and reuses an existing entry with the
 * same id. Otherwise it registers a new one under an id below the database minimum. SameContent
 * compares ids; DeepHash and DeepEquals resolve the text, so entries that point at different
 * string ids holding the same word still count as deeply equal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextAlignment : IfcBase, IIfcInline
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcTextAlignment;

        /// <summary>
        /// The default string comparer is case-sensitive, so "Left" is rejected while "left"
        /// passes.
        /// </summary>
        public static readonly HashSet<string> Options = new() { "left", "right", "center", "justify" };

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // ContainsString is checked first, and && skips GetString when the id holds no string.
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }
        private IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : 
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        /// <summary>
        /// Registers after the chained constructor assigns Value. AddCopyTo relies on this to place
        /// the copy in the other database.
        /// </summary>
        private IfcTextAlignment(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        public static IfcTextAlignment Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe has no database and a null id, so only its content is used for the lookup.
            var possibleMatches = db.ExistingIfcId(new IfcTextAlignment(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcTextAlignment)db.GetObject(possibleMatches.First());
            var inst = new IfcTextAlignment(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        /// <summary>
        /// The single reference is the string entry, which copying and traversal must carry along.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy = new IfcTextAlignment(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        public override string ToString() => "IFCTEXTALIGNMENT(" + Database.GetObject(Value).ToString() + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcTextAlignment c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Hashes the resolved word, matching DeepEquals, which compares the words rather than the
        /// ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => item is IfcTextAlignment c && String == c.String;
    }
}
