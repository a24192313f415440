/*
 * Holds a descriptive measure as the id of a string object in the same IfcDatabase, with the text
 * fetched through Database.GetString whenever String or GetData is read. Spawn returns an existing
 * IfcDescriptiveMeasure that points at the same string id, or else registers a new one one below
 * MinIfcId. Shallow equality compares ids, while deep hashing and deep equality compare the
 * resolved text. Because the string is referenced, ReferencedIfcIds exposes it and AddCopyTo
 * remaps it along with this object's own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDescriptiveMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcSizeSelect, IString
    {
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId() => IfcClassId.IfcDescriptiveMeasure;

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDescriptiveMeasure;
        public string GetData => String;

        #region • Constructors and creation

        /// <summary>
        /// Any string id is accepted; no check is made on the text.
        /// </summary>
        public static bool ValidData(IfcDatabase database, IfcId value) => true;

        IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDescriptiveMeasure(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDescriptiveMeasure or to find an identical one.
        /// </summary>
        public static IfcDescriptiveMeasure Spawn(IfcDatabase db, IfcId value)
        {
            var contentHash = value.ContentHash();
            // The probe has no database and IfcId.Null, and skips registration, so it exists only
            // for the ExistingIfcId lookup.
            var sample = new IfcDescriptiveMeasure(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDescriptiveMeasure)db.GetObject(existing.First());
            // Ids go downward: a MinIfcId result of 3 gives id 2.
            var instance = new IfcDescriptiveMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }
        #endregion

        /// <summary>
        /// Lists the string id so that anything walking references reaches the text object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => new[] { Value };

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDescriptiveMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));

        public override string ToString()
        {
            // Fetches the referenced object and embeds its own ToString output in
            // IFCDESCRIPTIVEMEASURE(...).
            var item = Database.GetObject(Value);
            return $"IFCDESCRIPTIVEMEASURE({item})";
        }

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDescriptiveMeasure other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes the text rather than the id, keeping it consistent with DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Two measures whose string ids differ but whose texts are equal count as deeply equal
            // here, though SameContent says they differ.
            if (item is not null && item is IfcDescriptiveMeasure other)
                return this.String == other.String;
            return false;
        }

        #endregion

    }
}
