/*
 * Turns one double into an inline entity of an IfcDatabase that Spawn deduplicates by content. A
 * new entity is created only when the database reports no match, and it gets the id one below the
 * lowest. Because nothing is referenced, deep hashing and equality reduce to Value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcNumericMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcNumericMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNumericMeasure;
        public double GetData => Value;

        /// <summary>
        /// Unrestricted: every double passes, NaN and infinities included.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        /// <summary>
        /// Computes the hash itself and then calls AddToDatabase, so constructing it has the side
        /// effect of registration.
        /// </summary>
        IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcNumericMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcNumericMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            // Building the probe with null and IfcId.Null adds nothing, as the four-argument
            // constructor skips AddToDatabase.
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcNumericMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                return (IfcNumericMeasure)db.GetObject(e.First());
            }
            // If MinIfcId() returns -1, this entity gets -2.
            IfcNumericMeasure newIfcNumericMeasure = new IfcNumericMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcNumericMeasure.AddToDatabase();
            return newIfcNumericMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The instance is not kept; registration in other happens inside the constructor.
            new IfcNumericMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCNUMERICMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcNumericMeasure casted)
            {
                // Values compare with ==, so a NaN entity never equals another NaN entity.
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
        /// Just SameContent; the add-on maps and flag do not matter for an entity without
        /// references.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
