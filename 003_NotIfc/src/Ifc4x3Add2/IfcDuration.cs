/*
 * Stores a duration as the id of a string object in the same IfcDatabase, with the text resolved
 * through Database.GetString on each read of String. Spawn finds a stored IfcDuration with the
 * same string id, or registers a new one one below MinIfcId. SameContent compares ids, while
 * DeepHash and DeepEquals compare text, so durations built over different but equal strings match
 * only deeply. The string id is exposed as a reference and remapped alongside this object's id
 * when copying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDuration : IfcBase, IIfcInline, IIfcSimpleValue, IIfcTimeOrRatioSelect, IString
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcDuration;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDuration;
        public string GetData => String;

        #region • Constructors and creation


        /// <summary>
        /// Accepts any id; the duration text is not parsed or checked.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value) => true;

        IfcDuration(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDuration(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDuration or to find an identical one.
        /// </summary>
        public static IfcDuration Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = value.ContentHash();
            // Lookup key only: it has no database and IfcId.Null, and is built with the
            // constructor that skips AddToDatabase.
            var sample = new IfcDuration(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDuration)db.GetObject(existing.First());
            // For example, a MinIfcId result of -10 yields id -11 for the new duration.
            var instance = new IfcDuration(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        /// <summary>
        /// Returns the string id so that the text object is reached as a dependency of this
        /// duration.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDuration(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

        public override string ToString()
        {
            // The referenced object's own ToString is placed inside IFCDURATION(...).
            var item = Database.GetObject(Value);
            return $"IFCDURATION({item})";
        }

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDuration other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes the resolved text, not the id, matching what DeepEquals compares.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Each side resolves its own text through its own Database, so equal texts match even
            // when the string ids differ.
            if (item is not null && item is IfcDuration other)
                return this.String == other.String;
            return false;
        }

        #endregion

    }
}
