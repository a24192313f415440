/*
 * Wraps one double linear-force value as a deduplicated inline database object. Spawn computes the
 * value's hash and looks for an equal stored object with a probe that is never registered. It
 * returns that object if found, and otherwise adds a new instance numbered one below the current
 * minimum id. No other objects are referenced, so comparisons, hashes and copies depend on the
 * double alone.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLinearForceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcLinearForceMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcLinearForceMeasure;
        public double GetData => Value;
        /// <summary>
        /// Always true; no double is rejected.
        /// </summary>
        public static bool ValidData (IfcDatabase database, double value) => true;

        /// <summary>
        /// Runs AddToDatabase after the four-argument constructor has stored Value; AddCopyTo uses
        /// this constructor to register its copy.
        /// </summary>
        private IfcLinearForceMeasure (IfcDatabase db, IfcId ifcId, double value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcLinearForceMeasure (IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcLinearForceMeasure Spawn (IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe lacks a database and an id and is never added anywhere. A non-null result
            // yields the first matching id.
            var existing = db.ExistingIfcId (new IfcLinearForceMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcLinearForceMeasure)db.GetObject (existing.First ());
            }
            // If the smallest id is -1, the new object gets -2.
            var res = new IfcLinearForceMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy in other takes the same value and the id that IfcIdCopy derives from this
            // object's id under map.
            new IfcLinearForceMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCLINEARFORCEMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcLinearForceMeasure other) {
                // Exact double comparison, so NaN is unequal to itself and 0.0 equals -0.0. Other
                // classes give false.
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
            // Only the value contributes to the hash; addOns and callAsAddOn are not used.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
