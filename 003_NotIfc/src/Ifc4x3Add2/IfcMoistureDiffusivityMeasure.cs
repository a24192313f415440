/*
 * Holds one double as an inline value entity of an IfcDatabase and keeps such entities unique by
 * content. Spawn looks for an existing entity with the same hash and value before registering a
 * new one, and the equality and hash overrides compare Value alone because the entity references
 * no other ids.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMoistureDiffusivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMoistureDiffusivityMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMoistureDiffusivityMeasure;
        public double GetData => Value;

        /// <summary>
        /// Accepts every double, NaN and infinities included; Spawn and the constructors do not
        /// call it.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        /// <summary>
        /// Computes the hash from value and registers the new instance with db at once; AddCopyTo
        /// relies on this.
        /// </summary>
        IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Leaves registration to the caller, which lets Spawn build an unregistered probe with a
        /// null database.
        /// </summary>
        IfcMoistureDiffusivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcMoistureDiffusivityMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcMoistureDiffusivityMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                // A non-null result means an equal entity is already stored, so the first id found
                // is reused instead of adding a duplicate.
                return (IfcMoistureDiffusivityMeasure)db.GetObject(e.First());
            }
            // Fresh ids count downward from the current minimum: if MinIfcId() gives -3, the new
            // entity gets -4.
            IfcMoistureDiffusivityMeasure newIfcMoistureDiffusivityMeasure = new IfcMoistureDiffusivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcMoistureDiffusivityMeasure.AddToDatabase();
            return newIfcMoistureDiffusivityMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcMoistureDiffusivityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCMOISTUREDIFFUSIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Double comparison with == treats 0.0 and -0.0 as equal and never matches NaN, not
            // even to itself.
            if (item != null && item is IfcMoistureDiffusivityMeasure casted)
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
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }

    }
}
