using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCHEATFLUXDENSITYMEASURE is a physical quantity to measure the specific power being heat flow per an area. The measure value can have any positive, zero, or negative real value. The heat flux density is defined as a derived quantity using the SELECT list IfcDerivedMeasureValue.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcHeatFluxDensityMeasure: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcDerivedMeasureValue, IReal
    {
        # region Attributes
        
        public readonly double Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHeatFluxDensityMeasure;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcHeatFluxDensityMeasure;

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
        private IfcHeatFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcHeatFluxDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcHeatFluxDensityMeasure Spawn(IfcDatabase db, double value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // Probe with null database and id, never added, used only for the lookup.
            var existingIfcId = db.ExistingIfcId(new IfcHeatFluxDensityMeasure(null, IfcId.Null, value, contentHash));
            // Lookup relies on ==, so NaN values are not merged and 0.0 equals -0.0.
            if (existingIfcId != null) return (IfcHeatFluxDensityMeasure)db.GetObject(existingIfcId.First());
            // One below the current minimum id, so the new value gets an unused id.
            var r = new IfcHeatFluxDensityMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The number is copied directly; only the own id is remapped.
            new IfcHeatFluxDensityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCHEATFLUXDENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHeatFluxDensityMeasure firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// Number-only hash, identical in any database.
		return (uint)ContentHash;
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // Nothing referenced, so deep equality reduces to comparing the values.
            return SameContent(item);
        }

    } 

} // end ns
