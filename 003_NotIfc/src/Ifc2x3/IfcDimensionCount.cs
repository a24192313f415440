/*
 * Wraps a single integer limited to 1 through 3 as a value object held in an IfcDatabase. Spawn
 * hashes the integer, asks the database whether an entry with the same content exists and returns
 * it, or else registers a new object under an id one below the lowest the database reports.
 * Equality, hashing and deep comparison all reduce to that one integer. The object lists no
 * referenced ids and no add-on targets.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// see: http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html//schema/ifcmeasureresource/lexical/ifcdimensioncount.htm
    /// </summary>
    public sealed class IfcDimensionCount : IfcBase, IIfcInline, IIfcBase
    {
        public readonly int Value;

        #region Methods Declaration

        public override IfcClassId ClassId() => IfcClassId.IfcDimensionCount;

        /// <summary>
        /// The database argument is not read; the result depends on value alone, e.g. 1, 2 and 3
        /// pass while 0, -1 and 4 fail.
        /// </summary>
        public static bool ValidData(IfcDatabase database, int value)
        {
            var valid = true;
            valid = valid && 0 < value;
            valid = valid && value <= 3; // WR1 : The value shall be in the range of 1 to 3
            return valid;
        }
        /// <summary>
        /// Recomputes the hash from value and registers the new object itself, unlike the
        /// four-argument form; AddCopyTo relies on this.
        /// </summary>
        private
        IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            this.AddToDatabase();
        }
        private
        IfcDimensionCount(IfcDatabase db, IfcId ifcId, int value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            // Debug.Assert runs only in debug builds, so in release builds this constructor does
            // not reject an out-of-range count.
            Debug.Assert(ValidData(db, value));
            Value = value;
        }


        public static IfcDimensionCount Spawn(IfcDatabase db, int value)
        {
            Debug.Assert(ValidData(db, value));

            var contentHash = ImportIO.ContentHash(value);
            // The probe goes through the constructor that skips AddToDatabase and gets a null
            // database and null id, so it serves only as the lookup key.
            var ifcIds = db.ExistingIfcId(new IfcDimensionCount(null, IfcId.Null, value, contentHash));
            // A non-null result counts as a match; the stored object for the first id is returned
            // instead of a new one.
            if (ifcIds != null)
                return (IfcDimensionCount)db.GetObject(ifcIds.First());

            // One below what MinIfcId reports, e.g. a minimum of -4 gives -5.
            var ifcId = new IfcId(db.MinIfcId() - 1);
            var spawned = new IfcDimensionCount(db, ifcId, value, contentHash);
            // Registration happens here because the four-argument constructor leaves it out.
            spawned.AddToDatabase();
            return spawned;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Goes through the three-argument constructor, so the copy is added to other without
            // the duplicate lookup Spawn makes.
            new IfcDimensionCount(other, IfcId.IfcIdCopy(map), this.Value);
        }

        public override string ToString()
        {
            return "IFCDIMENSIONCOUNT(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            var other = item as IfcDimensionCount;
            if (other is null)
                return false;

            if (Value != other.Value)
                return false;

            return true;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            yield break;
        }

        /// <summary>
        /// The add-on map and callAsAddOn are ignored; the hash was fixed at construction from
        /// Value.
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
