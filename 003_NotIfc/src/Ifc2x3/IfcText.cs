/*
 * Represents a text value whose characters live in the database as a separate string entry. Value
 * is that entry's id and String resolves it. Spawn deduplicates by hashing the id, not the text.
 * Shallow equality therefore compares ids, while DeepHash and DeepEquals compare the resolved
 * text. AddCopyTo maps both this object's id and the referenced string id into the target
 * database.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcText : IfcBase, IIfcInline, IIfcMetricValueSelect, IIfcSimpleValue, IString
    {
        /// <summary>
        /// Id of the stored string, not the text itself. Two IfcText objects with different ids but
        /// equal text are SameContent-unequal yet DeepEquals-equal.
        /// </summary>
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcText;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcText;

        public string GetData => String;

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return true;
        }
        private IfcText(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : 
            base(db, ifcId, contentHash)
        {
            Value = value;
        }
        private IfcText(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        public static IfcText Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var possibleMatches = db.ExistingIfcId(new IfcText(null, IfcId.Null, value, contentHash));
            if (possibleMatches != null) return (IfcText)db.GetObject(possibleMatches.First());
            var inst = new IfcText(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            inst.AddToDatabase();
            return inst;
        }
        /// <summary>
        /// Reports the string entry as this object's only reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The referenced string id is translated through the same map, so that string must
            // already be mapped when this copy is made.
            var copy = new IfcText(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
        }

        /// <summary>
        /// Prints whatever ToString gives for the referenced object, wrapped in the IFCTEXT( )
        /// prefix and closing parenthesis.
        /// </summary>
        public override string ToString() => "IFCTEXT(" + Database.GetObject(Value).ToString() + ")";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcText c && Value == c.Value;
        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Hashes the resolved text, so equal text gives an equal hash whatever the string id is.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => item is IfcText c && String == c.String;
    }
}
