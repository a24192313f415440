using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCFORCEMEASURE is a physical quantity measuring a force. The measure value can be positive or negative. The force is understood as a real value. The force is defined as a derived quantity using the SELECT list IfcDerivedMeasureValue.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcForceMeasure: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IReal
    {
        # region Attributes
        
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcForceMeasure;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcForceMeasure;

        /// <summary>
        /// Return the enclosed data
        /// </summary>
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Any double is accepted, including negative, zero, NaN and infinities.
            return true;
        }

    # endregion

        /// Constructor, do not use
        private IfcForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; the copy registers itself in the target database.
	    AddToDatabase();
	}

	    private IfcForceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcForceMeasure Spawn(IfcDatabase db, double value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // Probe with null database and id, never added; used only to find an existing equal
            // value.
            var existingIfcId = db.ExistingIfcId(new IfcForceMeasure(null, IfcId.Null, value, contentHash));
            // With ==, NaN never matches itself, so each Spawn of NaN can add another instance,
            // while 0.0 and -0.0 compare equal.
            if (existingIfcId != null) return (IfcForceMeasure)db.GetObject(existingIfcId.First());
            // One below the current minimum id, so the new value never collides with an existing
            // id.
            var r = new IfcForceMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The double is stored inline and copied as is; only the own id is remapped.
            new IfcForceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCFORCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcForceMeasure firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// The content hash depends only on the number, so it is already database independent.
		return (uint)ContentHash;
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // The value holds no references, so deep and shallow equality coincide.
            return SameContent(item);
        }

    } 

} // end ns
