/*
 * Represents a text decoration keyword as the id of a database string, restricted by ValidData to
 * five words. Spawn reuses an entry whose content hash and data match, found through an
 * unregistered probe. Otherwise it creates and registers a new instance. The referenced string id
 * is reported as the only reference and is remapped when copying. Shallow comparison uses the id,
 * and deep comparison uses the resolved text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextDecoration : IfcBase, IIfcInline
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcTextDecoration;

        /// <summary>
        /// The lookup is case-sensitive and exact: "underline" passes, "Underline" or " none" fail.
        /// </summary>
        public static readonly HashSet<string> Options = new() { "none", "underline", "overline", "line-through", "blink" };

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // An id with no stored string returns false before GetString is reached.
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }
        private IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : 
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        private IfcTextDecoration(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        public static IfcTextDecoration Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // The content hash comes from the string id, so equal words stored under different ids
            // do not match here.
            var possibleMatches = db.ExistingIfcId(new IfcTextDecoration(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcTextDecoration)db.GetObject(possibleMatches.First());
            // The new id is one below db.MinIfcId(): -20 becomes -21.
            var inst = new IfcTextDecoration(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both ids pass through map, so the referenced string needs an entry there.
            var copy = new IfcTextDecoration(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        public override string ToString() => "IFCTEXTDECORATION(" + Database.GetObject(Value).ToString() + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Matches only when both point at the same string id.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcTextDecoration c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        /// <summary>
        /// Compares the resolved strings, so separately stored copies of "blink" are equal here.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => item is IfcTextDecoration c && String == c.String;
    }
}
