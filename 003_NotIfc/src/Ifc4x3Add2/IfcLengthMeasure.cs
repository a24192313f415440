/*
 * Holds one double length value as an inline database object that is shared by value. Spawn hashes
 * the value, probes the database with an instance that is never registered, and returns a stored
 * equal object if there is one. Otherwise it registers a new object with an id one below the
 * smallest existing id. With no references or add-ons, every form of equality and hashing compares
 * only the double.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Defines the amount of extension or a distance along a path.
    /// </summary>
    public sealed class IfcLengthMeasure : IfcBase, IIfcInline, IIfcBendingParameterSelect, IIfcCurveMeasureSelect, IIfcMeasureValue, IIfcSizeSelect, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcLengthMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLengthMeasure;
        public double GetData => Value;
        /// <summary>
        /// Any double is accepted, including negative lengths, NaN and infinities.
        /// </summary>
        public static bool ValidData (IfcDatabase database, double value) => true;

        /// <summary>
        /// This constructor hashes the value and, once Value is set, adds the object to db;
        /// AddCopyTo depends on that registration.
        /// </summary>
        private IfcLengthMeasure (IfcDatabase db, IfcId ifcId, double value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcLengthMeasure (IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcLengthMeasure Spawn (IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // Built through the four-argument constructor with a null database, the probe is never
            // registered. The first id of a non-null result is used.
            var existing = db.ExistingIfcId (new IfcLengthMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcLengthMeasure)db.GetObject (existing.First ());
            }
            // A minimum of 2 gives the new object the id 1; new ids move downward one at a time.
            var res = new IfcLengthMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The value is copied directly, the id comes from IfcIdCopy and map, and the
            // constructor registers the copy in other.
            new IfcLengthMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCLENGTHMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcLengthMeasure other) {
                // Uses exact ==, so 0.0 matches -0.0 and NaN never matches. Any other class gives
                // false.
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
            // The stored hash is returned unchanged; the add-on parameters have no effect on a
            // value with no references.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
