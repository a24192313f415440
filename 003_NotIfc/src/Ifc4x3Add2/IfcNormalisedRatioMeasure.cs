/*
 * Stores a ratio as a double inline entity that a database holds once per value, with ValidData
 * accepting only the closed range 0 to 1. Spawn probes for an equal entity and reuses it,
 * otherwise adding a new one at one below the lowest id. Comparisons and hashes depend only on
 * Value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcNormalisedRatioMeasure : IfcBase, IIfcInline, IIfcColourOrFactor, IIfcMeasureValue, IIfcSizeSelect, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcNormalisedRatioMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcNormalisedRatioMeasure;
        public double GetData => Value;

        public static bool ValidData(IfcDatabase database, double value)
        {
            // Both ends count: 0.0 and 1.0 pass, 1.0001 and -0.01 fail, and NaN fails every
            // comparison.
            return 0.0 <= value && value <= 1.0;

        }
        IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Keeps the given hash and skips registration, which Spawn relies on for its probe.
        /// </summary>
        IfcNormalisedRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcNormalisedRatioMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            // Spawn treats a null result as no match and otherwise reuses the first id.
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcNormalisedRatioMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                return (IfcNormalisedRatioMeasure)db.GetObject(e.First());
            }
            // Example: a lowest id of 0 gives the new entity id -1.
            IfcNormalisedRatioMeasure newIfcNormalisedRatioMeasure = new IfcNormalisedRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcNormalisedRatioMeasure.AddToDatabase();
            return newIfcNormalisedRatioMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Creates and registers the copy in other with the id IfcIdCopy gives for this
            // entity's id.
            new IfcNormalisedRatioMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCNORMALISEDRATIOMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcNormalisedRatioMeasure casted)
            {
                // 0.5 matches 0.5, and 0.0 matches -0.0 under ==.
                return Value == casted.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// No add-ons or references contribute, so the content hash is returned.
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
