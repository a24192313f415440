/*
 * Stores a single double in an IfcDatabase as an inline value that is reported as a derived
 * measure and as a real. Creation goes through Spawn, which hashes the double and looks for stored
 * content that matches. If a match is found, the stored object is returned. Otherwise a new
 * instance is registered with an id one lower than MinIfcId. All comparison and hashing members
 * look at the double alone. No ids are referenced or attached to.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcdynamicviscositymeasure.htm
    /// </summary>
    public sealed class IfcDynamicViscosityMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDynamicViscosityMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcDynamicViscosityMeasure;

        /// <summary>
        /// Returns true for any input; neither argument is examined.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        /// <summary>
        /// Chains to the four-argument constructor with a freshly computed hash, then adds the
        /// object to db.
        /// </summary>
        private
        IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcDynamicViscosityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcDynamicViscosityMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // This temporary instance has no database or id and is never registered; it only
            // carries the value and hash for the lookup.
            var ifcIds = db.ExistingIfcId(new IfcDynamicViscosityMeasure(null, IfcId.Null, value, contentHash));
            // When the lookup yields ids, the object behind the first one is cast back and
            // returned.
            if (ifcIds != null)
                return (IfcDynamicViscosityMeasure)db.GetObject(ifcIds.First());

            // With a lowest existing id of -10 this yields -11.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcDynamicViscosityMeasure(db, ifcId, value, contentHash);
            // Needed because the four-argument constructor does not register the object.
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Creates and registers the copy in other without checking other for an equal existing
            // value.
            new IfcDynamicViscosityMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCDYNAMICVISCOSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcDynamicViscosityMeasure;
            if (other is null)
                return false;

            // Uses IEEE comparison, so NaN is never equal to itself and -0.0 matches 0.0.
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
        /// Ignores both add-on maps and callAsAddOn; equal content alone decides.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return this.SameContent(item);
        }

        #endregion Methods Declaration
    }
}
