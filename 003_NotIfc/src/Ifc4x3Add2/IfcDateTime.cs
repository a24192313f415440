/*
 * Stores a date-time as the id of a string object held elsewhere in the IfcDatabase; the String
 * property resolves it by lookup on every read. Spawn returns an already stored IfcDateTime whose
 * string id matches, or else registers a new one one below MinIfcId. SameContent works on ids,
 * while DeepHash and DeepEquals work on the resolved text. Duplicates built from distinct but
 * equal strings are therefore told apart shallowly yet match deeply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDateTime : IfcBase, IIfcInline, IIfcSimpleValue, IString
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcDateTime;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDateTime;
        public string GetData => String;

        #region • Constructors and creation

        public static bool ValidData(IfcDatabase database, IfcId value) => true;

        /// <summary>
        /// Registers on construction. AddCopyTo relies on this because it discards the new object.
        /// </summary>
        IfcDateTime(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDateTime(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDateTime or to find an identical one.
        /// </summary>
        public static IfcDateTime Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = value.ContentHash();
            var sample = new IfcDateTime(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDateTime)db.GetObject(existing.First());
            // If MinIfcId returns -4, the new date-time gets id -5.
            var instance = new IfcDateTime(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDateTime(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

        public override string ToString()
        {
            // Looks up the referenced object and writes whatever its own ToString gives inside
            // IFCDATETIME(...).
            var item = Database.GetObject(Value);
            return $"IFCDATETIME({item})";
        }

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDateTime other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        /// <summary>
        /// Each side resolves its text through its own Database, so the two objects may belong to
        /// different databases and still compare equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not null && item is IfcDateTime other)
                return this.String == other.String;
            return false;
        }

        #endregion

    }
}
