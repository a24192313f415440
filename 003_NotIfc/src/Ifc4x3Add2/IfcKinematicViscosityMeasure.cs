/*
 * Keeps one double kinematic-viscosity value as a shared inline database object. Spawn looks for
 * an existing equal object through an unregistered probe carrying the value and its hash, and
 * returns it when found. Otherwise Spawn registers a new instance whose id is one below the
 * current minimum. Because the object references nothing and has no add-ons, shallow and deep
 * comparison and hashing all reduce to the double.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcKinematicViscosityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcKinematicViscosityMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcKinematicViscosityMeasure;
        public double GetData => Value;
        /// <summary>
        /// Always true, so any double, NaN and infinities included, counts as valid.
        /// </summary>
        public static bool ValidData (IfcDatabase database, double value) => true;

        /// <summary>
        /// AddToDatabase runs only after the chained constructor has set Value, so the registered
        /// object is complete. AddCopyTo uses this path.
        /// </summary>
        private IfcKinematicViscosityMeasure (IfcDatabase db, IfcId ifcId, double value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcKinematicViscosityMeasure (IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcKinematicViscosityMeasure Spawn (IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe has a null database and IfcId.Null and is never registered, so it serves
            // only to query for an equal stored object.
            var existing = db.ExistingIfcId (new IfcKinematicViscosityMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcKinematicViscosityMeasure)db.GetObject (existing.First ());
            }
            // If MinIfcId returns -7, the new object is given -8.
            var res = new IfcKinematicViscosityMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The id is produced by IfcIdCopy from this object's id and map; the value is copied
            // as is.
            new IfcKinematicViscosityMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCKINEMATICVISCOSITYMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcKinematicViscosityMeasure other) {
                // Exact floating equality: NaN is never equal, and 0.0 equals -0.0. Other classes
                // return false.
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
            // Returns the stored hash, because neither addOns nor callAsAddOn can change the
            // result for a value with no references.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
