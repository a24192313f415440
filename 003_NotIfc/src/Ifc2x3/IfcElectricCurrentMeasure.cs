/*
 * Stores one double in an IfcDatabase as an inline value exposed as a measure value and a real,
 * rather than the derived-measure interface. Spawn hashes the double and asks the database whether
 * equal content is stored. If so, it returns the stored object; if not, it registers a new one
 * with an id one below MinIfcId. All equality and hashing members depend on the double alone.
 * There are no references or add-on links.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectriccurrentmeasure.htm
    /// </summary>
    public sealed class IfcElectricCurrentMeasure : IfcBase, IIfcInline, IIfcBase, IIfcMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricCurrentMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricCurrentMeasure;

        /// <summary>
        /// Always true: neither the database nor the value is inspected.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Computes the hash, sets the field through the four-argument constructor, then adds
        /// itself to db.
        /// </summary>
        private
        IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcElectricCurrentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricCurrentMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The probe gets a null database and IfcId.Null and skips AddToDatabase, so it affects
            // nothing stored.
            var ifcIds = db.ExistingIfcId(new IfcElectricCurrentMeasure(null, IfcId.Null, value, contentHash));
            // On a match, the object for the first reported id is returned in place of a new
            // instance.
            if (ifcIds != null)
                return (IfcElectricCurrentMeasure)db.GetObject(ifcIds.First());

            // E.g. a minimum id of -1 yields -2.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricCurrentMeasure(db, ifcId, value, contentHash);
            // The four-argument constructor leaves registration to this call.
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy is registered in other immediately; no lookup for an equal value happens
            // first.
            new IfcElectricCurrentMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICCURRENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricCurrentMeasure;
            if (other is null)
                return false;

            // IEEE ==: -0.0 matches 0.0, and NaN fails against every value, itself included.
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
        /// Add-on dictionaries are ignored; equality of the stored double decides.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return this.SameContent(item);
        }

        #endregion Methods Declaration
    }
}
