/*
 * Represents one double isothermal moisture capacity as an inline object in the database, reused
 * whenever the same value is requested. Spawn hashes the value and asks the database for an equal
 * object, using a probe that is never registered. If none exists, Spawn registers a fresh instance
 * whose id is one less than the smallest id present. Equality, deep equality and hashing compare
 * only the double, because nothing else is referenced.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcIsothermalMoistureCapacityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        public override IfcClassId ClassId ()
        {
            return IfcClassId.IfcIsothermalMoistureCapacityMeasure;
        }

        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcIsothermalMoistureCapacityMeasure;
        public double GetData => Value;
        /// <summary>
        /// No value is rejected; any double is considered valid data.
        /// </summary>
        public static bool ValidData (IfcDatabase database, double value) => true;

        /// <summary>
        /// Registration happens here, after the chained constructor has stored Value, so the object
        /// is complete when AddToDatabase runs. AddCopyTo creates its copies through this
        /// constructor.
        /// </summary>
        private IfcIsothermalMoistureCapacityMeasure (IfcDatabase db, IfcId ifcId, double value) : this (db, ifcId, value, ImportIO.ContentHash (value))
        {
            AddToDatabase ();
        }

        private IfcIsothermalMoistureCapacityMeasure (IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base (db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcIsothermalMoistureCapacityMeasure Spawn (IfcDatabase db, double value)
        {
            uint contentHash = ImportIO.ContentHash (value);
            // Because the four-argument constructor never calls AddToDatabase, the probe stays
            // unregistered and serves only as a search key carrying value and hash.
            var existing = db.ExistingIfcId (new IfcIsothermalMoistureCapacityMeasure (null, IfcId.Null, value, contentHash));
            if (!(existing is null)) {
                return (IfcIsothermalMoistureCapacityMeasure)db.GetObject (existing.First ());
            }
            // With a minimum id of 1 the new object gets 0; each new spawn takes the next id
            // downward.
            var res = new IfcIsothermalMoistureCapacityMeasure (db, new IfcId (db.MinIfcId() - 1), value, contentHash);
            res.AddToDatabase ();
            return res;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            return Enumerable.Empty<IfcId> ();
        }


        public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The new instance is registered in other by its constructor; only its id is derived
            // through IfcIdCopy and map.
            new IfcIsothermalMoistureCapacityMeasure (other, SharedExtensions.IfcIdCopy (IfcId, map), Value);
        }


        public override string ToString ()
        {
            return "IFCISOTHERMALMOISTURECAPACITYMEASURE(" + ImportIO.ToIfcString (Value) + ")";
        }

        public override bool SameData (IIfcBase item)
        {
            return SameContent (item);
        }

        public override bool SameContent (IIfcBase item)
        {
            if (item is IfcIsothermalMoistureCapacityMeasure other) {
                // Compares the doubles exactly with ==, so NaN matches nothing and 0.0 matches
                // -0.0. Any other class yields false.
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
            // Ignores both parameters, since there are no add-ons or referenced objects whose
            // hashes could contribute.
            return ContentHash;
        }

        public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent (item);
        }
    }
}
