/*
 * Wraps one int as an inline value in an IfcDatabase. Spawn hashes the integer, asks the database
 * for an equal stored instance via a probe that is never registered, and returns it or creates and
 * registers a new one. The new instance gets an id below the current minimum. AddCopyTo recreates
 * the integer in another database under a mapped id. Because nothing else is referenced, equality
 * and deep hashing use only the integer.
 */
namespace NotIfc.Ifc2x3 {
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia.MicroIfc;
    using static SharedExtensions;
    
    public sealed class IfcTimeStamp : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IInteger
    {
        /// <summary>
        /// Stored as an int, unlike the double-valued measures in this namespace.
        /// </summary>
        public readonly int Value;
        public override IfcClassId ClassId() => IfcClassId.IfcTimeStamp;

        public DefinedTypeEnum DefinedType
        {
            get { return DefinedTypeEnum.IfcTimeStamp; }
        }

        public int GetData
        {
            get { return Value; }
        }

        public static bool ValidData(IfcDatabase database, int value)
        {
            return true;
        }

        private IfcTimeStamp(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }
        
        private IfcTimeStamp(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcTimeStamp Spawn(IfcDatabase db, int value)
        {
            // The hash comes from the int overload and is shared by the probe and the new
            // instance.
            uint contentHash = ImportIO.ContentHash(value);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTimeStamp(null, IfcId.Null, value, contentHash));
            if (existing != null) return (IfcTimeStamp) db.GetObject(existing.First());
            // If MinIfcId yields 1, the instance gets id 0.
            IfcTimeStamp created = new IfcTimeStamp(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
            created.AddToDatabase();
            return created;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcTimeStamp(other, IfcId.IfcIdCopy(map), Value);
        }
        public override string ToString() => $"IFCTIMESTAMP({Value.ToIfcString()})";
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Integer == is exact, so equal ints always match.
        /// </summary>
        public override bool SameContent(IIfcBase item) => item switch { IfcTimeStamp test => Value == test.Value, _ => false, };

	    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => ContentHash;
	    /// <summary>
	    /// Add-on maps and the flag are ignored; deep equality is plain value equality.
	    /// </summary>
	    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) => SameContent(item);
	}
}
