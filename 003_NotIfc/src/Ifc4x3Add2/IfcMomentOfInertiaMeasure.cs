/*
 * Represents one double as a content-deduplicated inline entity in an IfcDatabase. Spawn probes
 * with an unregistered instance and returns the stored match if the database reports one.
 * Otherwise it adds a new entity at MinIfcId() - 1, and all equality and hashing go through Value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMomentOfInertiaMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMomentOfInertiaMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMomentOfInertiaMeasure;
        public double GetData => Value;

        /// <summary>
        /// Always true, so any double, even a negative one or NaN, is accepted.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        /// <summary>
        /// Registers on construction; a Spawn-created object instead goes through the four-argument
        /// constructor plus an explicit AddToDatabase.
        /// </summary>
        IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        IfcMomentOfInertiaMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcMomentOfInertiaMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            // The probe uses the four-argument constructor, so building it adds nothing to db.
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcMomentOfInertiaMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                // Only the first of the matching ids is used.
                return (IfcMomentOfInertiaMeasure)db.GetObject(e.First());
            }
            IfcMomentOfInertiaMeasure newIfcMomentOfInertiaMeasure = new IfcMomentOfInertiaMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcMomentOfInertiaMeasure.AddToDatabase();
            return newIfcMomentOfInertiaMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Copies into another database; the id comes from IfcIdCopy with the map, and the
            // constructor does the registering.
            new IfcMomentOfInertiaMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCMOMENTOFINERTIAMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Any other type, or null, gives false; equal doubles compare with ==, so NaN never
            // equals NaN.
            if (item != null && item is IfcMomentOfInertiaMeasure casted)
            {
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
        /// Ignores both add-on maps and the flag, delegating to SameContent because no nested
        /// entities exist to compare.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
