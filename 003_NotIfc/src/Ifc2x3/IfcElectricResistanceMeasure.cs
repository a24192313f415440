/*
 * Wraps a single double as a value object in an IfcDatabase, reachable through the derived-measure
 * and real interfaces. Spawn hashes the double, probes the database with an unregistered temporary
 * instance and returns a stored match if one is reported. Otherwise it registers a new object just
 * below the lowest existing id. Equality and hashing use only the double. The object references no
 * ids and is attached to none.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectricresistancemeasure.htm
    /// </summary>
    public sealed class IfcElectricResistanceMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricResistanceMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricResistanceMeasure;

        /// <summary>
        /// Returns true for every input, so the asserts built on it cannot trip for this type.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// The self-registering path, used when copying into another database.
        /// </summary>
        private
        IfcElectricResistanceMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Sets only the base state and Value; registration is left to the caller so probes stay
        /// out of the database.
        /// </summary>
        private
        IfcElectricResistanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricResistanceMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // A temporary instance with null database and null id carries value and hash into the
            // lookup.
            var ifcIds = db.ExistingIfcId(new IfcElectricResistanceMeasure(null, IfcId.Null, value, contentHash));
            // Any returned ids mean the value is already stored, and the first one's object is
            // reused.
            if (ifcIds != null)
                return (IfcElectricResistanceMeasure)db.GetObject(ifcIds.First());

            // E.g. when MinIfcId reports -20, the new object receives -21.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricResistanceMeasure(db, ifcId, value, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Self-registers the copy in other and skips Spawn's check for an equal existing
            // value.
            new IfcElectricResistanceMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICRESISTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricResistanceMeasure;
            if (other is null)
                return false;

            // Under ==, -0.0 equals 0.0 but NaN equals nothing, so a NaN measure never matches.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// The hash does not depend on add-ons; it is the one computed from Value at construction.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return this.SameContent(item);
        }

        #endregion Methods Declaration
    }
}
