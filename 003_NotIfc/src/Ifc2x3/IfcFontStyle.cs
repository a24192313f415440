/*
 * Wraps a font-style keyword that an IfcDatabase stores as a string, and keeps only that string's
 * IfcId. Spawn is the entry point: it probes the database with an unregistered instance and reuses
 * any match it finds; otherwise it registers a new instance under the next lower id. Shallow
 * checks (SameContent and the hash used in Spawn) work on the id. DeepHash and DeepEquals resolve
 * the text instead, so comparisons still hold across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCFONTSTYLE is defined by NORMAL | ITALIC | OBLIQUE.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcFontStyle: IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        # region Attributes
        /// <summary>
        /// The keywords are lowercase, and the set uses the default ordinal comparer, so ValidData
        /// rejects "ITALIC" but accepts "italic".
        /// </summary>
        public static readonly HashSet<string> Options = new HashSet<string>{"normal", "italic", "oblique" };
        
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFontStyle;
        }

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            // Passes only when the id resolves to a string in this database and that string is one
            // of Options; the existence check runs first, so GetString is never reached for an
            // unknown id.
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

    # endregion

        /// Constructor, do not use
        private IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    AddToDatabase();
	}

	    private IfcFontStyle(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcFontStyle Spawn(IfcDatabase db, IfcId value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // The probe is built with the four-argument constructor, so it is never added to any
            // database; it only carries the value and hash for the lookup.
            var existingIfcId = db.ExistingIfcId(new IfcFontStyle(null, IfcId.Null, value, contentHash));
            if (existingIfcId != null) return (IfcFontStyle)db.GetObject(existingIfcId.First());
            // A null result means no match was found; the new id is one below the smallest id in
            // use, so a smallest id of -5 gives -6.
            var r = new IfcFontStyle(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new[] { Value };
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcFontStyle(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override string ToString()
        {
            var Value = Database.GetObject(this.Value);
            return "IFCFONTSTYLE(" + Value + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFontStyle firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		return SharedExtensions.ContentHash(String);
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            return item is IfcFontStyle firstItem && String == firstItem.String;
        }

    } 

} // end ns
