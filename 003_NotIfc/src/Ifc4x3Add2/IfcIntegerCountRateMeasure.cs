/*
 * Stores one int count-rate value as an inline database object, deduplicated by value. Spawn first
 * asks the database whether an equal object exists, using a throwaway instance that is never
 * registered. It returns the existing object when one is found, and otherwise registers a new one
 * with an id below every current id. Comparison, hashing and copying all work on the int alone,
 * since the object refers to nothing else.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcIntegerCountRateMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IInteger
    {
        public readonly int Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcIntegerCountRateMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIntegerCountRateMeasure;
        public int GetData => Value;
        /// <summary>
        /// Accepts every int, zero and negatives included, so no value is rejected before Spawn.
        /// </summary>
        public static bool ValidData (IfcDatabase database, int value) => true;

        /// <summary>
        /// Used only by AddCopyTo. The hash is derived from value, and AddToDatabase runs after the
        /// chained constructor has assigned Value.
        /// </summary>
        private IfcIntegerCountRateMeasure (IfcDatabase db, IfcId ifcId, int value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcIntegerCountRateMeasure (IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcIntegerCountRateMeasure Spawn (IfcDatabase db, int value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The four-argument constructor does not register, which keeps this lookup probe out
            // of the database. A non-null answer means a match exists, and the first id it lists
            // is used.
            var existing = db.ExistingIfcId (new IfcIntegerCountRateMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcIntegerCountRateMeasure)db.GetObject (existing.First ());
            }
            // If the database minimum is -3, the new object receives -4; the new id is always one
            // below that minimum.
            var res = new IfcIntegerCountRateMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy keeps the same value and takes the id that IfcIdCopy gives for this
            // object's id under map. Its constructor adds it to other.
            new IfcIntegerCountRateMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCINTEGERCOUNTRATEMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcIntegerCountRateMeasure other) {
                // Returns false for any other class, even one with the same int, so measures of
                // different types never match.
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
            // The addOns map and callAsAddOn flag are ignored; the hash depends only on the value.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
