/*
 * Represents a dimension count as a shared int in an IfcDatabase. Spawn reuses a stored instance
 * with the same int when ExistingIfcId finds one, and otherwise registers a new instance one below
 * MinIfcId. ValidData sets the allowed range, but Spawn does not consult it. Equality and hashing
 * use only the int.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcDimensionCount : IfcBase, IIfcInline
    {
        public readonly int Value;

        public override IfcClassId ClassId() => IfcClassId.IfcDimensionCount;


        /// <summary>
        /// Allows only 1, 2 or 3: 0 fails the first test and 4 fails the second.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value) => 0 < value && value <= 3;

        IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value) :
            this(db, ifcId, value, value.ContentHash()) => AddToDatabase();

        IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) =>
            Value = value;

        /// <summary>
        /// Tries to create a new IfcDimensionCount or to find an identical one.
        /// </summary>
        public static IfcDimensionCount Spawn(IfcDatabase db, int value)
        {
            var contentHash = value.ContentHash();
            // The sample is built without a database or id, through the non-registering
            // constructor, and serves only as a search key.
            var sample = new IfcDimensionCount(null, IfcId.Null, value, contentHash);
            var existing = db.ExistingIfcId(sample);
            if (existing != null)
                return (IfcDimensionCount)db.GetObject(existing.First());
            // If MinIfcId returns 1, the new count gets id 0.
            var instance = new IfcDimensionCount(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            instance.AddToDatabase();
            return instance;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// The three-argument constructor adds the copy to other itself, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) =>
        new IfcDimensionCount(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);

        public override string ToString() => $"IFCDIMENSIONCOUNT({Value.ToIfcString()})";

        #region • Equality, comparison, deep copy

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item is not null && item is IfcDimensionCount other)
                return this.Value == other.Value;
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Returns the hash made at construction and ignores both arguments.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) =>
            SameContent(item);

        #endregion

    }
}
