/*
 * Wraps one double as an inline value entity that Spawn keeps unique per database. Spawn reuses
 * any entity the database reports as matching the value and otherwise registers a new one with the
 * next lower id. The entity refers to no others, so its deep hash and equality are just its
 * content.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMonetaryMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMonetaryMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMonetaryMeasure;
        public double GetData => Value;

        /// <summary>
        /// Performs no check; every double, including negatives, is valid.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the value with a precomputed hash and does not register, so Spawn computes the
        /// hash once for both probe and result.
        /// </summary>
        IfcMonetaryMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcMonetaryMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcMonetaryMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                return (IfcMonetaryMeasure)db.GetObject(e.First());
            }
            // With MinIfcId() at -10 the new id is -11.
            IfcMonetaryMeasure newIfcMonetaryMeasure = new IfcMonetaryMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcMonetaryMeasure.AddToDatabase();
            return newIfcMonetaryMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The result is discarded because the three-argument constructor already adds it to
            // other.
            new IfcMonetaryMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCMONETARYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Matching requires the same class and an == equal Value, e.g. 2.5 matches 2.5 and 0.0
            // matches -0.0.
            if (item != null && item is IfcMonetaryMeasure casted)
            {
                return Value == casted.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Returns the stored content hash unchanged, since there are no add-ons or references to
        /// fold in.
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
