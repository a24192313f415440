/*
 * Holds one double as an inline value inside an IfcDatabase. Spawn hashes the value, asks the
 * database for a match through an unstored probe, and returns the match or registers a new
 * instance one id below the smallest. AddCopyTo copies the value into another database through the
 * self-registering constructor. With no references or add-ons, hashing and comparison depend only
 * on Value.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcTorqueMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcTorqueMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcTorqueMeasure; }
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
        /// Value is set by the chained constructor first, then AddToDatabase registers the finished
        /// object.
        /// </summary>
        private IfcTorqueMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcTorqueMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcTorqueMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe has a null database and IfcId.Null and is not registered.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTorqueMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcTorqueMeasure) db.GetObject(existing.First());
            // For example, when MinIfcId returns -2, the new id is -3.
            IfcTorqueMeasure created = new IfcTorqueMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcTorqueMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        /// <summary>
        /// Renders the value with ToIfcString inside the upper-case type name.
        /// </summary>
        public override string ToString() => $"IFCTORQUEMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item switch { IfcTorqueMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    /// <summary>
	    /// Returns the content hash computed from Value when the object was built, and ignores both
	    /// arguments.
	    /// </summary>
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
