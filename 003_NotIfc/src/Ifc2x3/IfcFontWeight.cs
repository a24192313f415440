/*
 * Represents a font-weight keyword by pointing at a string entry in an IfcDatabase; the keyword is
 * one of the named weights or the hundreds from 100 to 900 listed in Options. Spawn reuses an
 * equal registered instance when one exists, and otherwise creates and registers a new one.
 * DeepHash and DeepEquals work on the resolved text, unlike SameContent, which compares the raw
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCFONTWEIGHT is defined by Keyword with a string value: NORMAL | SMALL-CAPS | 100 | 200 | 300 | 400 | 500 | 600 | 700 | 800 | 900.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcFontWeight: IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        # region Attributes
        /// <summary>
        /// Numeric weights are kept as strings, so "400" passes ValidData but "400.0" or " 400"
        /// does not.
        /// </summary>
        public static readonly HashSet<string> Options = new HashSet<string>{"normal", "small-caps", "100", "200", "300", "400", "500", "600", "700", "800", "900" };
        
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFontWeight;
        }

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

    # endregion

        /// Constructor, do not use
        private IfcFontWeight(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    AddToDatabase();
	}

	    private IfcFontWeight(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcFontWeight Spawn(IfcDatabase db, IfcId value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            // ContentHash here is computed from the string id rather than its text, so equal
            // keywords stored under different string ids hash independently.
            var existingIfcId = db.ExistingIfcId(new IfcFontWeight(null, IfcId.Null, value, contentHash));
            if (existingIfcId != null) return (IfcFontWeight)db.GetObject(existingIfcId.First());
            var r = new IfcFontWeight(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return new[] { Value };
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcFontWeight(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override string ToString()
        {
            var Value = Database.GetObject(this.Value);
            return "IFCFONTWEIGHT(" + Value + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            // SameData defers to SameContent because the single field is all there is to compare.
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            // Compares ids only; two instances holding the same text under different string ids
            // are not equal here.
            return item is IfcFontWeight firstItem && Value == firstItem.Value;
        }
        
        public override IEnumerable<IfcId> AddOnTo() {   
            return Enumerable.Empty<IfcId>();
        }
        
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	    unchecked {
		// Hashes the text from String so the result agrees with DeepEquals, which also compares
		// text, and is the same for an equal keyword held in another database.
		return SharedExtensions.ContentHash(String);
	    }
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
        {
            return item is IfcFontWeight firstItem && String == firstItem.String;
        }

    } 

} // end ns
