/*
 * Stores one double as an inline value in an IfcDatabase. Creation goes through Spawn, which
 * hashes the value and probes the database with an unregistered instance. It returns the stored
 * match, or constructs and registers a new instance with an id one below the smallest. AddCopyTo
 * places a copy in another database, where registration happens inside the constructor. Its text
 * form wraps the value in the upper-case type name.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermalExpansionCoefficientMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermalExpansionCoefficientMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermalExpansionCoefficientMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// The chained constructor runs first, so Value and the hash are set before AddToDatabase
        /// runs.
        /// </summary>
        private IfcThermalExpansionCoefficientMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcThermalExpansionCoefficientMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermalExpansionCoefficientMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has a null database and IfcId.Null, and it is built with the
            // non-registering constructor.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermalExpansionCoefficientMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcThermalExpansionCoefficientMeasure) db.GetObject(existing.First());
            // Fresh ids count downward from MinIfcId; if it returns 0, the id is -1.
            IfcThermalExpansionCoefficientMeasure created = new IfcThermalExpansionCoefficientMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// IfcIdCopy derives the target id from map. The constructor registers the copy in other,
        /// so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermalExpansionCoefficientMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        /// <summary>
        /// The value text comes from ToIfcString.
        /// </summary>
        public override string ToString() => $"IFCTHERMALEXPANSIONCOEFFICIENTMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item switch { IfcThermalExpansionCoefficientMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
