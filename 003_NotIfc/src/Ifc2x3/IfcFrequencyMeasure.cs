using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCFREQUENCYMEASURE is a physical quantity to measure the number of cycles per time. The frequency is understood as a real value. The frequency is defined as a derived quantity using the SELECT list IfcDerivedMeasureValue.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcFrequencyMeasure: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IReal
    {
        # region Attributes
        
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFrequencyMeasure;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcFrequencyMeasure;

        /// <summary>
        /// Return the enclosed data
        /// </summary>
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Any double passes, including negative, zero, NaN and infinities.
            return true;
        }

    # endregion

        /// Constructor, do not use
        private IfcFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcFrequencyMeasure Spawn(IfcDatabase db, double value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // Probe never added to a database; only supports the content lookup.
            var existingIfcId = db.ExistingIfcId(new IfcFrequencyMeasure(null, IfcId.Null, value, contentHash));
            // Equality uses ==, so NaN never finds itself and 0.0 equals -0.0.
            if (existingIfcId != null) return (IfcFrequencyMeasure)db.GetObject(existingIfcId.First());
            // New id one below the current minimum avoids any existing id.
            var r = new IfcFrequencyMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The double is copied as is; only the own id goes through the map.
            new IfcFrequencyMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCFREQUENCYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFrequencyMeasure firstItem && Value == firstItem.Value;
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
            // No referenced ids, so deep equality is plain value equality.
            return SameContent(item);
        }

    } 

} // end ns
