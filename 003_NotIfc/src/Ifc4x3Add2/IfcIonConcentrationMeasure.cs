/*
 * Holds one double ion-concentration value as an inline database object, shared between users by
 * value. Spawn computes the content hash, probes the database with an instance that is never
 * registered, and returns an equal stored object if one exists. Otherwise it creates and registers
 * a new object with an id one below the current minimum. With no references or add-ons, every
 * comparison and hash depends only on the double.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcIonConcentrationMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcIonConcentrationMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIonConcentrationMeasure;
        public double GetData => Value;
        /// <summary>
        /// Every double passes, including zero, negatives, infinities and NaN.
        /// </summary>
        public static bool ValidData (IfcDatabase database, double value) => true;

        /// <summary>
        /// Registers itself after construction; this is the path used by AddCopyTo, whose result is
        /// otherwise discarded.
        /// </summary>
        private IfcIonConcentrationMeasure (IfcDatabase db, IfcId ifcId, double value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcIonConcentrationMeasure (IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcIonConcentrationMeasure Spawn (IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // The probe is built without a database or id and skips AddToDatabase, so the lookup
            // leaves the database unchanged. A match returns the first id listed.
            var existing = db.ExistingIfcId (new IfcIonConcentrationMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcIonConcentrationMeasure)db.GetObject (existing.First ());
            }
            // The new id is the current minimum minus one, for example 0 becomes -1, which keeps
            // it below every id already present.
            var res = new IfcIonConcentrationMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Passes Value through unchanged, while the id comes from IfcIdCopy with map; the
            // object lands in other.
            new IfcIonConcentrationMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCIONCONCENTRATIONMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcIonConcentrationMeasure other) {
                // Uses exact double ==: NaN never equals anything, even itself, and 0.0 equals
                // -0.0.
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
            // The stored content hash is enough because the object has no add-ons or references to
            // include.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
