/*
 * Stores a single double as an inline IfcDatabase entity that is shared rather than duplicated.
 * Spawn hashes the value and asks the database for a matching entity. It creates one only when
 * none is found, giving it an id just below the lowest in use, and copying, printing and
 * comparison all work from Value.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMolecularWeightMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        public readonly double Value;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMolecularWeightMeasure;

        }
        public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcMolecularWeightMeasure;
        public double GetData => Value;

        /// <summary>
        /// No range rule applies here: every double passes, and nothing in Spawn checks it.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;

        }
        IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Sets Value without calling AddToDatabase, so the instance can serve as a lookup key.
        /// </summary>
        IfcMolecularWeightMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
        {
            Value = value;
        }

        public static IfcMolecularWeightMeasure Spawn(IfcDatabase db, double value)
        {
            uint h = ImportIO.ContentHash(value);
            // The probe has no database and IfcId.Null; it carries value and hash into
            // ExistingIfcId.
            IEnumerable<IfcId> e = db.ExistingIfcId( new IfcMolecularWeightMeasure(null, IfcId.Null, value, h));
            if (e != null)
            {
                return (IfcMolecularWeightMeasure)db.GetObject(e.First());
            }
            // Example: with a lowest id of 1 the new entity is given id 0.
            IfcMolecularWeightMeasure newIfcMolecularWeightMeasure = new IfcMolecularWeightMeasure(db, new IfcId(db.MinIfcId() - 1), value, h);
            newIfcMolecularWeightMeasure.AddToDatabase();
            return newIfcMolecularWeightMeasure;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The new object registers itself in other through the three-argument constructor,
            // under the id IfcIdCopy derives from the map.
            new IfcMolecularWeightMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
        }

        public override string ToString()
        {
            return "IFCMOLECULARWEIGHTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcMolecularWeightMeasure casted)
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
        /// Nothing is referenced, so the deep hash equals the content hash and the add-on map and
        /// flag are not used.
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
