using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCHOURINDAY is an integer between 0 and 23, where 0 represents midnight to 1:00 am.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcHourInDay: IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        # region Attributes
        
        public readonly int Value;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHourInDay;
        }

        public static bool ValidData(IfcDatabase database, int value)
        {
            // Accepts 0 to 23 inclusive; 24 and negatives fail.
            return 0 <= value && value < 24;
        }

    # endregion

        /// Constructor, do not use
        private IfcHourInDay(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcHourInDay(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcHourInDay Spawn(IfcDatabase db, int value) 
        {
            // Spawn does not call ValidData, so an out-of-range hour is stored if the caller skips
            // the check.
            var contentHash = ImportIO.ContentHash(value);
            // Probe with null database and id, used only for the content lookup.
            var existingIfcId = db.ExistingIfcId(new IfcHourInDay(null, IfcId.Null, value, contentHash));
            if (existingIfcId != null) return (IfcHourInDay)db.GetObject(existingIfcId.First());
            // New id one below the current minimum, so it never collides.
            var r = new IfcHourInDay(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcHourInDay(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCHOURINDAY(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHourInDay firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// Integer content hash, already independent of the database.
		return ContentHash;
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            return SameContent(item);
        }

    } 

} // end ns
