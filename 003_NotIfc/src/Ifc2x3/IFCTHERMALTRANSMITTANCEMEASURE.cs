/*
 * Keeps one double as an inline value entry of an IfcDatabase. Spawn first builds an unregistered
 * probe to ask the database for an existing equal value, returning it if found. Otherwise it
 * creates an instance with a new lowest id and registers it. AddCopyTo instead uses the
 * registering constructor on the target database. Equality compares Value only, and hashes come
 * from ImportIO.ContentHash of the value.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermalTransmittanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermalTransmittanceMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermalTransmittanceMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        /// <summary>
        /// Places no limit on the value and ignores the database.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Registration follows the chained constructor, so it happens only after Value is set.
        /// </summary>
        private IfcThermalTransmittanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcThermalTransmittanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermalTransmittanceMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // This instance has no database and is not registered; it exists only for the lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermalTransmittanceMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcThermalTransmittanceMeasure) db.GetObject(existing.First());
            // The id is one below the result of MinIfcId, for example -8 when that returns -7.
            IfcThermalTransmittanceMeasure created = new IfcThermalTransmittanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            // Registration is done here because the four-argument constructor leaves it out.
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermalTransmittanceMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTHERMALTRANSMITTANCEMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Any other type gives false; for the same type, the doubles are compared with ==.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item switch { IfcThermalTransmittanceMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
