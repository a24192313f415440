/*
 * Keeps one double as a value object inside an IfcDatabase, exposed through the derived-measure
 * and real interfaces. Spawn computes a content hash, probes the database with an unregistered
 * temporary instance, and returns a stored match when one is reported. Otherwise it registers a
 * new object with the id just under the database's minimum. Equality and hashing consider only the
 * double. The object has no references and no add-on targets.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectriccapacitancemeasure.htm
    /// </summary>
    public sealed class IfcElectricCapacitanceMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricCapacitanceMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricCapacitanceMeasure;

        /// <summary>
        /// Every value passes, NaN and infinities included, so the Debug.Assert calls below never
        /// fire here.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// The path used by AddCopyTo: hash from value, then self-registration in db.
        /// </summary>
        private
        IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        /// <summary>
        /// Does not call AddToDatabase, which lets Spawn build a probe with a null database and
        /// register real instances only afterwards.
        /// </summary>
        private
        IfcElectricCapacitanceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricCapacitanceMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // ExistingIfcId receives the probe; the probe itself is discarded after the call.
            var ifcIds = db.ExistingIfcId(new IfcElectricCapacitanceMeasure(null, IfcId.Null, value, contentHash));
            // Reuses the stored object for the first matching id rather than adding a duplicate.
            if (ifcIds != null)
                return (IfcElectricCapacitanceMeasure)db.GetObject(ifcIds.First());

            // If MinIfcId reports 0, the new id is -1.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricCapacitanceMeasure(db, ifcId, value, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The result is registered in other by the three-argument constructor; Spawn's lookup
            // is skipped.
            new IfcElectricCapacitanceMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICCAPACITANCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricCapacitanceMeasure;
            if (other is null)
                return false;

            // 0.0 and -0.0 compare equal here, but NaN never equals NaN, so a NaN measure never
            // matches even itself.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Add-ons do not affect the result; it is the ContentHash fixed at construction.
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
