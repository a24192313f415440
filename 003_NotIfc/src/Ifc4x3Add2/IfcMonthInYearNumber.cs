/*
 * Holds a month number as an int inline entity in an IfcDatabase, shared by content. Spawn finds
 * an existing entity for the value or registers a new one below the lowest id, and ValidData is
 * where the 1 to 12 range lives.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMonthInYearNumber : IfcBase, IIfcInline
    {
        /// <summary>
        /// The 1 to 12 range is checked only by ValidData, not by the constructors or Spawn.
        /// </summary>
        public readonly int Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMonthInYearNumber;

        }

        public static bool ValidData(IfcDatabase database, int value)
        {
            // Inclusive bounds: 1 and 12 pass, 0 and 13 fail.
            return 1 <= value && value <= 12;

        }
        IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, int value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register, so Spawn can build a lookup probe with a null database.
        /// </summary>
        IfcMonthInYearNumber(IfcDatabase db, IfcId ifcId, int value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcMonthInYearNumber Spawn(IfcDatabase db, int value)
        {
            uint h = ImportIO.ContentHash(value);
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcMonthInYearNumber(null, IfcId.Null, value, h));
            // A non-null result is taken as a match and its first id is returned.
            if (e != null)
            {
                return (IfcMonthInYearNumber)db.GetObject(e.First());
            }
            // Fresh ids are one below the minimum, e.g. 4 gives 3.
            IfcMonthInYearNumber newIfcMonthInYearNumber = new IfcMonthInYearNumber(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcMonthInYearNumber.AddToDatabase();
            return newIfcMonthInYearNumber;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcMonthInYearNumber(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCMONTHINYEARNUMBER(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcMonthInYearNumber casted)
            {
                // Integer equality, so unlike the double measures there is no NaN or signed-zero
                // case.
                return Value == casted.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Same as the content hash, since nothing else contributes.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
