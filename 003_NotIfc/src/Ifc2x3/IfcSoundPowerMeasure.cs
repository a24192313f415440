/*
 * Keeps a sound power value as one double in an IfcDatabase, accessible through IReal.GetData and
 * tagged with the IfcSoundPowerMeasure defined type. Spawn is the public way in: it looks for a
 * matching entry and reuses it. Otherwise it registers a new instance below the current minimum
 * id. Serialization writes IFCSOUNDPOWERMEASURE with the value formatted by ImportIO.ToIfcString.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSoundPowerMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId() => IfcClassId.IfcSoundPowerMeasure;
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcSoundPowerMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value) => true;

        private IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

        private IfcSoundPowerMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) => Value = value;

        public static IfcSoundPowerMeasure Spawn(IfcDatabase db, double value)
        {
            // The hash is computed once and passed to both the probe and any new object, so they
            // carry identical ContentHash values.
            uint contentHash = ImportIO.ContentHash(value);
            var match = db.ExistingIfcId(new IfcSoundPowerMeasure(null, IfcId.Null, value, contentHash));
            if (match != null) return (IfcSoundPowerMeasure)db.GetObject(match.First());
            var obj = new IfcSoundPowerMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            obj.AddToDatabase();
            return obj;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var copy = new IfcSoundPowerMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value); }
        public override string ToString() => $"IFCSOUNDPOWERMEASURE({ImportIO.ToIfcString(Value)})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item is IfcSoundPowerMeasure o && Value == o.Value;

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// The content hash computed at construction is the whole deep hash; with no references
        /// there is nothing further to fold in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
    }
}
