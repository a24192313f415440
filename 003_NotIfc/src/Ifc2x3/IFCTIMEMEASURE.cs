/*
 * Wraps a single double as an inline value stored in an IfcDatabase. Spawn tries to reuse a stored
 * instance with the same value, found through an unregistered probe, and otherwise adds a new one
 * under an id one below the smallest. AddCopyTo copies the value into another database with a
 * mapped id. It references nothing, so deep hashing and comparison depend only on Value.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcTimeMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcTimeMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcTimeMeasure; }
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
        /// Value is assigned by the chained constructor before this body calls AddToDatabase.
        /// </summary>
        private IfcTimeMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcTimeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcTimeMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe uses the non-registering constructor, so it never enters the database.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTimeMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcTimeMeasure) db.GetObject(existing.First());
            // New ids are allocated downward: one less than MinIfcId.
            IfcTimeMeasure created = new IfcTimeMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// The copy registers itself in other via the three-argument constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcTimeMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTIMEMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Only another instance of this type can match, compared by == on the double.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item switch { IfcTimeMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
