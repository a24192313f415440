/*
 * Keeps one double as an inline entity that an IfcDatabase shares by content. Spawn hashes the
 * value and reuses a matching entity if the database finds one, otherwise registering a new one
 * with the next lower id. Hashing, equality and copying all rely on Value alone.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcParameterValue : IfcBase, IIfcInline, IIfcCurveMeasureSelect, IIfcMeasureValue, IIfcTrimmingSelect, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcParameterValue;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcParameterValue;
        public double GetData => Value;

        /// <summary>
        /// No bounds are checked, so negative values and NaN pass.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        IfcParameterValue(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register; callers must call AddToDatabase themselves, as Spawn does for new
        /// entities.
        /// </summary>
        IfcParameterValue(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcParameterValue Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcParameterValue(null, IfcId.Null, value, h));
            if (e != null)
            {
                // Returns the object for the first matching id rather than adding a duplicate.
                return (IfcParameterValue)db.GetObject(e.First());
            }
            // For a lowest id of 7 the new entity takes 6.
            IfcParameterValue newIfcParameterValue = new IfcParameterValue(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcParameterValue.AddToDatabase();
            return newIfcParameterValue;
        }

        /// <summary>
        /// Empty: the only data is a double, so there are no ids to follow.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcParameterValue(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCPARAMETERVALUE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcParameterValue casted)
            {
                // Same class and == equal value; 0.0 and -0.0 count as the same.
                return Value == casted.Value;
            }
            return false;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Equal to the content hash; the arguments play no part.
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
