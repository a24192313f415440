/*
 * Represents a text transformation keyword as a database string id, checked by ValidData against
 * four allowed words. Spawn hashes the id and probes the database with an unregistered instance.
 * It returns the first matching entry, or creates one with an id below the current minimum and
 * registers it. AddCopyTo remaps the object id and the string id through the same map. Deep
 * comparison resolves the text, while shallow comparison stays on ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcTextTransformation : IfcBase, IIfcInline
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcTextTransformation;

        /// <summary>
        /// The match is exact and case-sensitive, so "Uppercase" is not accepted.
        /// </summary>
        public static readonly HashSet<string> Options = new() { "capitalize", "uppercase", "lowercase", "none" };

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // Requires a stored string at the id first; && stops before GetString if there is
            // none.
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }
        private IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : 
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        /// <summary>
        /// Registration comes last, after the four-argument constructor has stored Value.
        /// </summary>
        private IfcTextTransformation(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        public static IfcTextTransformation Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = ImportIO.ContentHash(value);
            // With no database and a null id, the probe is never added anywhere.
            var possibleMatches = db.ExistingIfcId(new IfcTextTransformation(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcTextTransformation)db.GetObject(possibleMatches.First());
            var inst = new IfcTextTransformation(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy registers itself in other through the three-argument constructor.
            var copy = new IfcTextTransformation(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        public override string ToString() => "IFCTEXTTRANSFORMATION(" + Database.GetObject(Value).ToString() + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Equal only when both refer to the same string id, even if another id holds the same
        /// word.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item is IfcTextTransformation c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        /// <summary>
        /// Uses the resolved strings, so "none" stored twice under different ids compares equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => item is IfcTextTransformation c && String == c.String;
    }
}
