/*
 * Holds a single double as a value object in an IfcDatabase and presents it through the
 * derived-measure and real interfaces. Spawn hashes the double and probes the database for equal
 * stored content. It returns that content's object, or else registers a new instance under an id
 * one below the lowest the database reports. Every comparison and hash member depends on the
 * double alone. The object references nothing and is an add-on to nothing.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectricconductancemeasure.htm
    /// </summary>
    public sealed class IfcElectricConductanceMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricConductanceMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricConductanceMeasure;

        /// <summary>
        /// No value is rejected, including NaN and infinities, so the assertions calling this
        /// always pass.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Unlike the four-argument constructor, this one registers the new object in db itself.
        /// </summary>
        private
        IfcElectricConductanceMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Leaves registration out so Spawn can build an unregistered probe and register real
        /// instances explicitly.
        /// </summary>
        private
        IfcElectricConductanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricConductanceMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The probe exists only for ExistingIfcId and is never added to any database.
            var ifcIds = db.ExistingIfcId(new IfcElectricConductanceMeasure(null, IfcId.Null, value, contentHash));
            // The first matching id's stored object is reused, so equal values share one entry.
            if (ifcIds != null)
                return (IfcElectricConductanceMeasure)db.GetObject(ifcIds.First());

            // A minimum of 12 would give 11; a minimum of -7 would give -8.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricConductanceMeasure(db, ifcId, value, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Registers the copy in other through the three-argument constructor, without looking
            // for an existing equal value.
            new IfcElectricConductanceMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICCONDUCTANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricConductanceMeasure;
            if (other is null)
                return false;

            // 0.0 and -0.0 are equal under ==, but a NaN value never matches, not even another
            // NaN.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// callAsAddOn and the add-on map do not change this; it is the hash computed at
        /// construction.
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
