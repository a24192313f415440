/*
 * Holds a single double as a value object in an IfcDatabase, exposed as a derived measure and a
 * real. Spawn hashes the double and probes the database for equal content. It reuses a reported
 * match, or else registers a new object under an id one below MinIfcId. Hashing and every equality
 * member depend only on the double. The object has no references and no add-on targets.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcenergymeasure.htm
    /// </summary>
    public sealed class IfcEnergyMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcEnergyMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcEnergyMeasure;

        /// <summary>
        /// Returns true for all inputs, including NaN and infinities.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Registers itself after the four-argument constructor has set the hash and value.
        /// </summary>
        private
        IfcEnergyMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcEnergyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcEnergyMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The lookup key is a never-registered instance with a null database and null id.
            var ifcIds = db.ExistingIfcId(new IfcEnergyMeasure(null, IfcId.Null, value, contentHash));
            // A non-null result means equal content is stored, and its first id's object is
            // reused.
            if (ifcIds != null)
                return (IfcEnergyMeasure)db.GetObject(ifcIds.First());

            // If MinIfcId returns -3, the new id is -4.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcEnergyMeasure(db, ifcId, value, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Goes through the registering constructor, so the copy appears in other with no
            // duplicate lookup.
            new IfcEnergyMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCENERGYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcEnergyMeasure;
            if (other is null)
                return false;

            // == on doubles treats -0.0 and 0.0 as equal and NaN as equal to nothing.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Add-on information is not used; this is the hash computed when the object was built.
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
