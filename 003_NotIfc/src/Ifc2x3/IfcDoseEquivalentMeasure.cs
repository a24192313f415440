/*
 * Holds one double as a value object stored in an IfcDatabase and exposes it through the
 * real-number and derived-measure interfaces. Spawn hashes the value and asks the database for an
 * entry with matching content. It returns that entry, or else registers a fresh object under an id
 * one below the database's lowest. Comparison, hashing and deep equality all come down to the
 * single double. The object lists no referenced ids and no add-on targets.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcdoseequivalentmeasure.htm
    /// </summary>
    public sealed class IfcDoseEquivalentMeasure : IfcBase, IIfcInline, IIfcBase, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;

        #region Implemented methods from interfaces
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcDoseEquivalentMeasure;
        public double GetData => Value;
        #endregion Implemented methods from interfaces

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcDoseEquivalentMeasure;

        /// <summary>
        /// Accepts every double, including NaN and infinities, so the asserts that call it cannot
        /// fail for this type.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            var valid = true;
            return valid;
        }
        private
        IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Only this constructor registers itself; the four-argument one leaves registration to
            // its caller.
            this.AddToDatabase();
        }
        private
        IfcDoseEquivalentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcDoseEquivalentMeasure Spawn(IfcDatabase db, double value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The throwaway probe uses the non-registering constructor with a null database, so
            // the lookup adds nothing to db.
            var ifcIds = db.ExistingIfcId(new IfcDoseEquivalentMeasure(null, IfcId.Null, value, contentHash));
            // Any non-null result is treated as a hit, and the object under its first id is
            // reused.
            if (ifcIds != null)
                return (IfcDoseEquivalentMeasure)db.GetObject(ifcIds.First());

            // E.g. if MinIfcId reports 3, the new object gets id 2.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcDoseEquivalentMeasure(db, ifcId, value, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy is registered in other at once, bypassing the content lookup Spawn
            // performs.
            new IfcDoseEquivalentMeasure(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCDOSEEQUIVALENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcDoseEquivalentMeasure;
            if (other is null)
                return false;

            // Plain == on doubles: 0.0 and -0.0 count as equal, while two NaN values never do.
            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// Returns the hash computed once at construction; the add-on map plays no part.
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
