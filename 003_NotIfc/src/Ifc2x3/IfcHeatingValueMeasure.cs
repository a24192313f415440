using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCHEATINGVALUEMEASURE is a physical quantity to measure the quantity of heat produced by a combustible material. The measure value can be positive. The heating value is understood as a positive real value. The heating value is defined as a derived quantity using the SELECT list IfcDerivedMeasureValue.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcHeatingValueMeasure: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IReal
    {
        # region Attributes
        
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHeatingValueMeasure;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcHeatingValueMeasure;

        /// <summary>
        /// Return the enclosed data
        /// </summary>
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Zero and negatives are rejected; NaN also fails because every comparison with NaN is
            // false, while positive infinity passes.
            return value > 0;
        }

    # endregion

        /// Constructor, do not use
        private IfcHeatingValueMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcHeatingValueMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcHeatingValueMeasure Spawn(IfcDatabase db, double value) 
        {
            // Spawn itself does not call ValidData, so callers must check the value first.
            var contentHash = ImportIO.ContentHash(value);
            // Probe never added to a database; used only to find an equal stored value.
            var existingIfcId = db.ExistingIfcId(new IfcHeatingValueMeasure(null, IfcId.Null, value, contentHash));
            if (existingIfcId != null) return (IfcHeatingValueMeasure)db.GetObject(existingIfcId.First());
            // One below the current minimum id, so no existing id is reused.
            var r = new IfcHeatingValueMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The number is copied as is; only the own id goes through the map.
            new IfcHeatingValueMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCHEATINGVALUEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHeatingValueMeasure firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// The hash depends only on the number, so it matches across databases.
		return (uint)ContentHash;
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // No references, so deep equality is value equality.
            return SameContent(item);
        }

    } 

} // end ns
