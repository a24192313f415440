/*
 * Wraps a single double as an inline value kept in an IfcDatabase. Spawn looks for a stored
 * instance with the same value and returns it, or registers a new one under an id below the
 * current minimum. AddCopyTo recreates the value in a second database through the registering
 * constructor. Comparison, hashing and deep comparison use only Value, because ReferencedIfcIds
 * and AddOnTo are both empty.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermalConductivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermalConductivityMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermalConductivityMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        /// <summary>
        /// Accepts any double; the database argument is unused.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        private IfcThermalConductivityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        /// <summary>
        /// Sets the fields without registering, which is what lets Spawn build a throwaway probe
        /// with it.
        /// </summary>
        private IfcThermalConductivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermalConductivityMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermalConductivityMeasure(null, IfcId.Null, value, contentHash));
            // A non-null result counts as a match. Its first id is resolved and cast, and nothing
            // new is created.
            if (existing != null) return (IfcThermalConductivityMeasure) db.GetObject(existing.First());
            IfcThermalConductivityMeasure created = new IfcThermalConductivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermalConductivityMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTHERMALCONDUCTIVITYMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// The comparison uses ==, so a NaN value matches nothing, not even itself, while 0.0 and
        /// -0.0 match.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item switch { IfcThermalConductivityMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
