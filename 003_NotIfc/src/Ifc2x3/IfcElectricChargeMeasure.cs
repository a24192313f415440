/*
 * Represents one double as an inline value object in an IfcDatabase, reported as a derived measure
 * and a real. Spawn hashes the double and asks the database for content already stored. A match is
 * returned as is; otherwise a new object is registered one id below the current minimum. SameData,
 * SameContent, DeepHash and DeepEquals all depend only on the double. No ids are referenced or
 * attached to.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectricchargemeasure.htm
    /// </summary>
    public sealed class IfcElectricChargeMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricChargeMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricChargeMeasure;

        /// <summary>
        /// Returns true unconditionally; database and value are both ignored.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Hashes value, delegates field setup to the four-argument constructor, then registers in
        /// db.
        /// </summary>
        private
        IfcElectricChargeMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcElectricChargeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricChargeMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // Built with a null database and IfcId.Null through the non-registering constructor,
            // purely as a lookup key.
            var ifcIds = db.ExistingIfcId(new IfcElectricChargeMeasure(null, IfcId.Null, value, contentHash));
            // A non-null list means a match; the first id's object is cast and handed back.
            if (ifcIds != null)
                return (IfcElectricChargeMeasure)db.GetObject(ifcIds.First());

            // E.g. with a lowest id of -2, the new id is -3.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricChargeMeasure(db, ifcId, value, contentHash);
            // The four-argument constructor never registers, so this call is required.
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy lands in other via the self-registering constructor, with no duplicate
            // check.
            new IfcElectricChargeMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICCHARGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricChargeMeasure;
            if (other is null)
                return false;

            // Exact IEEE equality: -0.0 equals 0.0, NaN equals nothing.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }
        /// <summary>
        /// The add-on maps and the flag are not read; only the content comparison counts.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return this.SameContent(item);
        }

        #endregion Methods Declaration
    }
}
