/*
 * Represents a label as the database id of a stored string object, not as the text itself. Spawn
 * reuses an existing label with the same string id, or registers a new one under an id one below
 * the current minimum. ValidData requires the id to name a stored string of at most 255
 * characters. SameData and SameContent compare string ids, while DeepHash and DeepEquals compare
 * the text read through String, so labels that point at different string objects with equal text
 * are deeply equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLabel : IfcBase, IIfcInline, IIfcSimpleValue, IString
    {
        public readonly IfcId Value;

        /// <summary>
        /// Reads the text from the owning database on every access; nothing is cached.
        /// </summary>
        public String String => Database.GetString (Value);
        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcLabel;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLabel;
        public String GetData => String;
        /// <summary>
        /// The containment check runs first, so GetString is reached only for a known id. For
        /// example, a 255-character string passes and a 256-character string fails.
        /// </summary>
        public static bool ValidData (IfcDatabase database, IfcId value) => database.ContainsString (value) && database.GetString (value).Length <= 255;

        /// <summary>
        /// Registers the label in db once Value is set; AddCopyTo creates its copies through this
        /// constructor.
        /// </summary>
        private IfcLabel (IfcDatabase db, IfcId ifcId, IfcId value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcLabel (IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcLabel Spawn (IfcDatabase db, IfcId value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe has no database and is never registered. Its content hash comes from the
            // string id, not the text, so the lookup matches by id.
            var existing = db.ExistingIfcId (new IfcLabel (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcLabel)db.GetObject (existing.First ());
            }
            var res = new IfcLabel (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            // The string is its own database object, and its id is the only reference this label
            // holds.
            return new IfcId [] { Value };
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The string id goes through IfcIdCopy with the same map as the label's own id, so the
            // copy refers to the string as mapped for other.
            new IfcLabel (other, SharedExtensions.IfcIdCopy (IfcId, map), SharedExtensions.IfcIdCopy (Value, map));
        }


        public override string ToString ()
        {
            StringBuilder str = new StringBuilder ("IFCLABEL(");
            // Delegates the text formatting to the referenced string object's own ToString.
            var obj1 = Database.GetObject (Value);
            str.Append (obj1.ToString ());
            str.Append (")");
            return str.ToString ();
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcLabel other) {
                // A shallow match requires the same string id; equal text stored under two ids
                // does not match here.
                return Value == other.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo ()
        {
            return Enumerable.Empty<IfcId> ();
        }

        public override uint DeepHash (Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Hashes the text rather than the id, consistent with DeepEquals, so labels with equal
            // text hash alike.
            return SharedExtensions.ContentHash (String);
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcLabel other) {
                return String == other.String;
            }
            return false;
        }
    }
}
