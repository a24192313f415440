/*
 * Keeps one double as an inline value in an IfcDatabase, presented through the derived-measure and
 * real interfaces. Spawn computes a content hash and asks the database for matching stored
 * content. It returns that stored object, or else registers a new one whose id is one below the
 * database minimum. All comparison and hashing rest on the double alone. No ids are referenced or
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
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcelectricvoltagemeasure.htm
    /// </summary>
    public sealed class IfcElectricVoltageMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcElectricVoltageMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcElectricVoltageMeasure;

        /// <summary>
        /// Never rejects a value; the database parameter is unused.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Derives the hash from value, defers to the four-argument constructor, then registers in
        /// db.
        /// </summary>
        private
        IfcElectricVoltageMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcElectricVoltageMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcElectricVoltageMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The probe is built with the constructor that never registers and given a null
            // database, so only the lookup sees it.
            var ifcIds = db.ExistingIfcId(new IfcElectricVoltageMeasure(null, IfcId.Null, value, contentHash));
            // The first id of a non-null result identifies the stored object that is returned.
            if (ifcIds != null)
                return (IfcElectricVoltageMeasure)db.GetObject(ifcIds.First());

            // E.g. a lowest id of 5 produces 4.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcElectricVoltageMeasure(db, ifcId, value, contentHash);
            // Required because the constructor used just above leaves registration out.
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy is added to other directly, without Spawn's search for an equal stored
            // value.
            new IfcElectricVoltageMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCELECTRICVOLTAGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcElectricVoltageMeasure;
            if (other is null)
                return false;

            // Exact comparison: 0.0 and -0.0 are equal, whereas NaN is unequal to everything.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Ignores the add-on map and flag and returns the hash fixed at construction.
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
