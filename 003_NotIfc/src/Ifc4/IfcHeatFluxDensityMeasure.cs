using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
    public sealed class IfcHeatFluxDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal
    {
        #region Fields
        public readonly double Value; 
        #endregion

        #region Convenience Properties
        public override IfcClassId ClassId() => IfcClassId.IfcHeatFluxDensityMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcHeatFluxDensityMeasure;
        public double GetData => Value; 
        #endregion

        #region IsValid

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true; 
        }

        #endregion

        #region Constructors
        internal IfcHeatFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        private IfcHeatFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Value = value;
        }
        #endregion

        #region Spawn
        public static IfcHeatFluxDensityMeasure Spawn(IfcDatabase db, double value)
        {
            var contentHash = ImportIO.ContentHash(value);
            var existingId = db.ExistingIfcId(new IfcHeatFluxDensityMeasure(null, IfcId.Null, value, contentHash));
            if (existingId != null)
            {
                return (IfcHeatFluxDensityMeasure)db.GetObject(existingId.First());
            }
            var result = new IfcHeatFluxDensityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            result.AddToDatabase();
            return result;
        }
        #endregion

        #region Methods

        #region Base

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>(); 
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcHeatFluxDensityMeasure(other,
                ifcId: IfcId.IfcIdCopy(map),
                value: Value);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var newParent = Spawn(target, Value);
                map.Add(IfcId, newParent.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override string ToString()
        {
            return $"IFCHEATFLUXDENSITYMEASURE({ImportIO.ToIfcString(Value)})";
        }

        #endregion
        #region IIfcBase

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHeatFluxDensityMeasure i && Value == i.Value;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>(); 
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
        #endregion
        #endregion
    }
} // namespace NotIfc
