/*
 * Stores a language identifier as the id of a string object held in the database. Spawn shares one
 * instance per string id, using an unregistered probe for the lookup and an id below the current
 * minimum for new objects. Validity follows the rule of IfcIdentifier. Shallow equality compares
 * string ids, but deep hashing and deep equality use the text itself, so identifiers that refer to
 * distinct string objects with the same text compare as deeply equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLanguageId : IfcBase, IIfcInline
    {
        public readonly IfcId Value;

        /// <summary>
        /// Fetched from Database each time it is read.
        /// </summary>
        public String String => Database.GetString (Value);
        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcLanguageId;
        }

        /// <summary>
        /// Defers wholly to IfcIdentifier's validity rule, so the same values pass here as for an
        /// identifier.
        /// </summary>
        public static bool ValidData (IfcDatabase database, IfcId value) => IfcIdentifier.ValidData (database, value);

        /// <summary>
        /// Registers after the chained constructor has assigned Value; this is the constructor
        /// AddCopyTo uses.
        /// </summary>
        private IfcLanguageId (IfcDatabase db, IfcId ifcId, IfcId value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcLanguageId (IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcLanguageId Spawn (IfcDatabase db, IfcId value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe, built without a database or id, is not registered. Its hash is of the
            // string id, so only a label with the same id can be found.
            var existing = db.ExistingIfcId (new IfcLanguageId (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcLanguageId)db.GetObject (existing.First ());
            }
            // If MinIfcId returns 5, the new object's id is 4.
            var res = new IfcLanguageId (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            // The single referenced object is the string that holds the text.
            return new IfcId [] { Value };
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this object's id and the string id are passed through IfcIdCopy with map, so
            // the reference follows the same mapping into other.
            new IfcLanguageId (other, SharedExtensions.IfcIdCopy (IfcId, map), SharedExtensions.IfcIdCopy (Value, map));
        }


        public override string ToString ()
        {
            StringBuilder str = new StringBuilder ("IFCLANGUAGEID(");
            // The referenced object formats itself, and its output is placed inside the
            // parentheses.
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
            if (item is IfcLanguageId other) {
                // Matches only on the string id, so equal text stored under different ids gives
                // false here but true in DeepEquals.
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
            // Hashes the text, so identifiers that DeepEquals treats as equal also produce the
            // same hash.
            return SharedExtensions.ContentHash (String);
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcLanguageId other) {
                return String == other.String;
            }
            return false;
        }
    }
}
