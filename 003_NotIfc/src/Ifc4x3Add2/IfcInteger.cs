/*
 * Wraps a single int as an inline database object that is shared by value. Spawn hashes the int
 * and looks it up in the database with an unregistered probe instance. If a stored match exists,
 * that object is returned; otherwise a new one is registered under an id one below the current
 * minimum. Equality, hashing and their deep variants all reduce to comparing that one int, and the
 * object references no others.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcInteger : IfcBase, IIfcInline, IIfcSimpleValue, IInteger
    {
        public readonly int Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcInteger;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcInteger;
        public int GetData => Value;
        public static bool ValidData (IfcDatabase database, int value) => true;

        /// <summary>
        /// Computes the content hash from the value, chains to the four-argument constructor, and
        /// then registers the object in db. Value is already set by then, because the chained
        /// constructor body runs first. AddCopyTo relies on this registration to place its copy in
        /// the target database.
        /// </summary>
        private IfcInteger (IfcDatabase db, IfcId ifcId, int value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcInteger (IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcInteger Spawn (IfcDatabase db, int value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe gets a null database and IfcId.Null and is built through the four-argument
            // constructor, so it is never added anywhere; it only carries the value and hash for
            // the lookup.
            var existing = db.ExistingIfcId (new IfcInteger (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcInteger)db.GetObject (existing.First ());
            }
            // A fresh id sits just below the smallest one in use: if MinIfcId returns 10, the new
            // object gets 9.
            var res = new IfcInteger (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcInteger (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCINTEGER(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcInteger other) {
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
            // The hash stored at construction is returned unchanged, because there are no add-ons
            // or referenced objects to fold in.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
