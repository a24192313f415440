/*
 * Wraps one double as an inline IFC real value held in an IfcDatabase and reuses entries by
 * content. Spawn looks for an existing entry matching the value and returns it. Otherwise it adds
 * a new one under an id one below the database's current minimum. The object references no other
 * ids, so its deep hash and deep equality fall back to the content hash and a plain value compare.
 * Copying to another database re-creates it under a mapped id.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcReal : IfcBase, IIfcInline, IIfcSimpleValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcReal;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcReal;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcReal(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcReal(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcReal Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has no database and a null id, and it is built with the constructor that
            // skips AddToDatabase, so the lookup leaves the database unchanged.
            var match = db.ExistingIfcId(new IfcReal(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcReal)db.GetObject(match.First());
            var obj = new IfcReal(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcReal(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCREAL({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcReal o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
