/*
 * Holds one double as an inline value that lives in an IfcDatabase. Spawn hashes the value and
 * asks the database for a stored match, using a probe that is never registered. It returns the
 * match, or else registers a new instance under a fresh id. AddCopyTo rebuilds the value in
 * another database under an id built from a map. The class references no other objects, so
 * equality and hashing rest on the value alone.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcThermalAdmittanceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId() => IfcClassId.IfcThermalAdmittanceMeasure;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcThermalAdmittanceMeasure; }
        }

        public double GetData
        {
            get { return Value; }
        }

        /// <summary>
        /// Returns true for every value and never reads the database.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        /// <summary>
        /// Used for copies. The chained constructor assigns Value first, so the object is complete
        /// before AddToDatabase registers it.
        /// </summary>
        private IfcThermalAdmittanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcThermalAdmittanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcThermalAdmittanceMeasure Spawn(IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash(value);
            // The probe gets a null database and the four-argument constructor, which never calls
            // AddToDatabase, so it is only compared, never stored.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcThermalAdmittanceMeasure(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcThermalAdmittanceMeasure) db.GetObject(existing.First());
            // The new id is one below what MinIfcId returns; for example, a result of 3 gives id
            // 2.
            IfcThermalAdmittanceMeasure created = new IfcThermalAdmittanceMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcThermalAdmittanceMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTHERMALADMITTANCEMEASURE({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) => item switch { IfcThermalAdmittanceMeasure test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
