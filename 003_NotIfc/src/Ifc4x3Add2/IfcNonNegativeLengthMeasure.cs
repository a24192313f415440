/*
 * Wraps one double length as a deduplicated inline entity of an IfcDatabase, with ValidData as the
 * place that demands a non-negative value. Spawn looks up an entity with the same hash and value
 * and returns it if found. Otherwise it registers a new one with an id just below the current
 * minimum.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcNonNegativeLengthMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcNonNegativeLengthMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNonNegativeLengthMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            // 0.0 and 5.2 pass, -0.1 fails; NaN fails too because any comparison with NaN is
            // false, while -0.0 passes since it equals 0.0.
            return 0.0 <= value;

        }
        /// <summary>
        /// Used for copies: hashes value and registers in db immediately.
        /// </summary>
        IfcNonNegativeLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcNonNegativeLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcNonNegativeLengthMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            // The probe goes through the four-argument constructor, so it is never added to a
            // database.
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcNonNegativeLengthMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                return (IfcNonNegativeLengthMeasure)db.GetObject(e.First());
            }
            // If the lowest id is 2, the new entity gets 1.
            IfcNonNegativeLengthMeasure newIfcNonNegativeLengthMeasure = new IfcNonNegativeLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcNonNegativeLengthMeasure.AddToDatabase();
            return newIfcNonNegativeLengthMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // No range check happens here; a copied value is taken as it is.
            new IfcNonNegativeLengthMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCNONNEGATIVELENGTHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcNonNegativeLengthMeasure casted)
            {
                // Exact == on doubles: lengths that differ only by rounding are separate entities.
                return Value == casted.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            return ContentHash;
        }
        /// <summary>
        /// Add-on maps and flag are ignored; with no references, equality is SameContent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
