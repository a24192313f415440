/*
 * Represents one double as an inline value held by an IfcDatabase. Spawn reuses an equal stored
 * instance when the database reports one, and otherwise registers a new one below the lowest id.
 * AddCopyTo copies the value into another database with a mapped id. With no referenced ids and no
 * add-on targets, the deep hash and deep equality fall back to the content hash and to the value.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermalResistanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermalResistanceMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermalResistanceMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        private IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Does not register the object; callers decide whether to call AddToDatabase.
        /// </summary>
        private IfcThermalResistanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermalResistanceMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The hash is computed once and passed in, so the probe and the created instance share
            // it.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermalResistanceMeasure(null, IfcId.Null, value, contentHash));
            // When the database returns a non-null sequence, the object for its first id is
            // returned and cast.
            if (existing != null) return (IfcThermalResistanceMeasure) db.GetObject(existing.First());
            // A value with no stored match gets an id one less than MinIfcId.
            IfcThermalResistanceMeasure created = new IfcThermalResistanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermalResistanceMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTHERMALRESISTANCEMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item switch { IfcThermalResistanceMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    /// <summary>
	    /// The add-on map and the flag are ignored. The content hash fixed at construction from
	    /// Value serves as the deep hash.
	    /// </summary>
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
