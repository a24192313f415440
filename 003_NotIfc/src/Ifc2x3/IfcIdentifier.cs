using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCIDENTIFIER is a simple data type used to assign identification values.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcIdentifier: IfcBase, IIfcInline, IEquatable<IIfcBase>, IIfcSimpleValue, IString
    {
        # region Attributes
        
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcIdentifier;
        }
           
        /// <summary>
        /// Return the type of the contained data
        /// </summary>    
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIdentifier;

        /// <summary>
        /// Return the enclosed data
        /// </summary>
        public string GetData => String;

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // Any id is accepted here, even one that does not name a string.
            return true;
        }

    # endregion

        /// Constructor, do not use
        private IfcIdentifier(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Used only by AddCopyTo; registers the copy in the target database.
	    AddToDatabase();
	}

	    private IfcIdentifier(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcIdentifier Spawn(IfcDatabase db, IfcId value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // Probe never added; lookup is by the string id, so two ids with equal text stay
            // separate instances.
            var existingIfcId = db.ExistingIfcId(new IfcIdentifier(null, IfcId.Null, value, contentHash));
            if (existingIfcId != null) return (IfcIdentifier)db.GetObject(existingIfcId.First());
            // One below the current minimum id keeps the new id unused.
            var r = new IfcIdentifier(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new[] { Value };
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the own id and the string id are remapped, so the copy points at the string in
            // the target database.
            new IfcIdentifier(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override string ToString()
        {
            var Value = Database.GetObject(this.Value);
            return "IFCIDENTIFIER(" + Value + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            // Compares string ids, meaningful only inside one database.
            return item is IfcIdentifier firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// Hashes the text, so equal identifiers in two databases hash alike.
		return SharedExtensions.ContentHash(String);
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            // Compares text, matching across databases whose string ids differ.
            return item is IfcIdentifier firstItem && String == firstItem.String;
        }

    } 

} // end ns
