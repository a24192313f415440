/*
 * Represents a rotational mass as a single double in an IfcDatabase. Spawn computes the content
 * hash and queries the database with an unregistered probe. It then either returns the first
 * matching object or creates and registers a new one with a fresh lower id. Because the value
 * references nothing, DeepHash is just the content hash and DeepEquals is the value compare.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRotationalMassMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcRotationalMassMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcRotationalMassMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        /// <summary>
        /// Registers itself right after construction. AddCopyTo relies on this to place the copy
        /// into the target database under the id mapped by IfcIdCopy.
        /// </summary>
        private IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcRotationalMassMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcRotationalMassMeasure(null, IfcId.Null, value, contentHash));
            // Only the first id returned by the lookup is used, and the cast throws if the stored
            // object belongs to another class.
            if (match != null) return (IfcRotationalMassMeasure)db.GetObject(match.First());
            var obj = new IfcRotationalMassMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcRotationalMassMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCROTATIONALMASSMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcRotationalMassMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
