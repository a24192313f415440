/*
 * Holds one double as an inline value inside an IfcDatabase. Spawn computes the content hash,
 * checks the database with an unstored probe, and returns an existing equal instance if one is
 * reported. Otherwise it creates one with an id just below the minimum and registers it. AddCopyTo
 * reproduces the value in another database through the self-registering constructor. No other
 * objects are referenced, so deep operations reduce to the value.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermodynamicTemperatureMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermodynamicTemperatureMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermodynamicTemperatureMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        /// <summary>
        /// Every double passes; the database argument is not consulted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Chains to the field-setting constructor and then registers itself. AddCopyTo relies on
        /// this, since it discards the new object.
        /// </summary>
        private IfcThermodynamicTemperatureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcThermodynamicTemperatureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermodynamicTemperatureMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe is built without a database or id and is never added, so a failed lookup
            // leaves nothing behind.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermodynamicTemperatureMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcThermodynamicTemperatureMeasure) db.GetObject(existing.First());
            // With MinIfcId returning 5, the new instance gets id 4.
            IfcThermodynamicTemperatureMeasure created = new IfcThermodynamicTemperatureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermodynamicTemperatureMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTHERMODYNAMICTEMPERATUREMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// For two doubles, == treats 0.0 and -0.0 as equal and NaN as unequal to everything.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item switch { IfcThermodynamicTemperatureMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
