/*
 * Holds a font-variant keyword as the IfcId of a string kept in an IfcDatabase, with the allowed
 * texts listed in Options. Callers get instances through Spawn, which looks for an equal instance
 * before creating and registering one. Identity-level checks compare the string id. Deep hashing
 * and equality read the string text, so two databases that store the same keyword under different
 * ids still match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// An IFCFONTVARIANT is defined by NORMAL | SMALL-CAPS.
    /// </summary>
    /// This is an inline IFC class
    /// There should be exactly one instance of this class for every different value.
    /// The constructors are non-public, instead static methods Spawn should be used.
    public sealed class IfcFontVariant: IfcBase, IIfcInline, IEquatable<IIfcBase>
    {
        # region Attributes
        public static readonly HashSet<string> Options = new HashSet<string>{"normal", "small-caps" };
        
        public readonly IfcId Value;

        public string String => Database.GetString(Value);

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFontVariant;
        }

        public static bool ValidData(IfcDatabase database, IfcId value)
        {
            return database.ContainsString(value) && Options.Contains(database.GetString(value));
        }

    # endregion

        /// Constructor, do not use
        private IfcFontVariant(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) 
	{
	    // Only this three-argument path registers itself, which is what lets AddCopyTo build a
	    // copy in another database with a bare new expression.
	    AddToDatabase();
	}

	    private IfcFontVariant(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) 
        {
            Value = value; 
        }

        /// <summary>
        /// Return an instance with the input parameters
        /// </summary>
        public static IfcFontVariant Spawn(IfcDatabase db, IfcId value) 
        {
            var contentHash = ImportIO.ContentHash(value);
            var existingIfcId = db.ExistingIfcId(new IfcFontVariant(null, IfcId.Null, value, contentHash));
            // When several ids match, the first is taken and cast back to this type.
            if (existingIfcId != null) return (IfcFontVariant)db.GetObject(existingIfcId.First());
            var r = new IfcFontVariant(db, new IfcId(db.MinIfcId()-1), value, contentHash);
            r.AddToDatabase();
            return r;
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The string id is the only reference this object holds, so anything that follows
            // references reaches the keyword's string entry.
            return new[] { Value };
        }
        
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this object's id and the string id are translated through map with IfcIdCopy
            // before the copy is built in the other database.
            new IfcFontVariant(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
        }

        public override string ToString()
        {
            // The local hides the field: it is the object stored under the string id, and string
            // concatenation puts its ToString output inside the parentheses.
            var Value = Database.GetObject(this.Value);
            return "IFCFONTVARIANT(" + Value + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcFontVariant firstItem && Value == firstItem.Value;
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
            return item is IfcFontVariant firstItem && String == firstItem.String;
        }

    } 

} // end ns
