using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCILLUMINANCEMEASURE is a physical quantity equal to the luminous flux per area or the area density of the luminous flux. The illuminance is a real valued quantity. The illumination is defined as a derived quantity using the SELECT list IfcDerivedMeasureValue.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcIlluminanceMeasure: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IReal
    {
        # region Attributes
        
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcIlluminanceMeasure;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIlluminanceMeasure;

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
        private IfcIlluminanceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcIlluminanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcIlluminanceMeasure Spawn(IfcDatabase db, double value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // Probe with null database and id, never added, used only for lookup.
            var existingIfcId = db.ExistingIfcId(new IfcIlluminanceMeasure(null, IfcId.Null, value, contentHash));
            // Equality uses ==, so NaN never finds itself and 0.0 equals -0.0.
            if (existingIfcId != null) return (IfcIlluminanceMeasure)db.GetObject(existingIfcId.First());
            // One below the current minimum id, so the new value gets an unused id.
            var r = new IfcIlluminanceMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The number is copied as is; only the own id is remapped.
            new IfcIlluminanceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCILLUMINANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcIlluminanceMeasure firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// Number-only hash, identical across databases.
		return (uint)ContentHash;
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // No referenced ids, so deep equality is value equality.
            return SameContent(item);
        }

    } 

} // end ns
