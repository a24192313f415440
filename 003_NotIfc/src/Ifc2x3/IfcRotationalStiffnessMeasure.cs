/*
 * Keeps a rotational stiffness as a single immutable double within an IfcDatabase. Creation goes
 * through Spawn, which reuses a matching database entry or registers a new one. AddCopyTo
 * re-creates the value in another database using an id map. Equality and hashing ignore add-on
 * maps and database context entirely, since the value has no references.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRotationalStiffnessMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcRotationalStiffnessMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcRotationalStiffnessMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcRotationalStiffnessMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcRotationalStiffnessMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe carries the same hash that is later passed to the real object, so the hash
            // is computed once per call. Its null database and IfcId.Null keep it out of any
            // store.
            var match = db.ExistingIfcId(new IfcRotationalStiffnessMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcRotationalStiffnessMeasure)db.GetObject(match.First());
            var obj = new IfcRotationalStiffnessMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcRotationalStiffnessMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCROTATIONALSTIFFNESSMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcRotationalStiffnessMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Returns the stored content hash; addOns and callAsAddOn are ignored because AddOnTo and
        /// ReferencedIfcIds are both empty.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
