/*
 * Keeps one double in an entity stored in an IfcDatabase. New values usually arrive through Spawn,
 * which returns an existing entity of equal content if the database has one and otherwise
 * registers a fresh entity. The internal constructor, used by AddCopyTo, registers itself
 * directly. Nothing else is referenced, so deep hashing and deep equality reduce to the content
 * hash and a double comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcRotationalFrequencyMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcRotationalFrequencyMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalFrequencyMeasure;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// Validation accepts any double, even NaN or an infinity.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // The private constructor leaves this out so probe objects stay outside any database.
            this.AddToDatabase();
        }
        private IfcRotationalFrequencyMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcRotationalFrequencyMeasure Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The probe uses a null database and IfcId.Null, so it exists only for the equality
            // lookup.
            var equal = db.ExistingIfcId(new IfcRotationalFrequencyMeasure(null, IfcId.Null, value, hash));
            // A match returns the first id found, so the caller receives the stored entity, not a
            // new one.
            if (equal != null) return (IfcRotationalFrequencyMeasure)db.GetObject(equal.First());
            // The new id is the database minimum minus one; a minimum of -7 gives -8.
            var item = new IfcRotationalFrequencyMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The constructor registers the copy in other, so the expression result is discarded.
            new IfcRotationalFrequencyMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The guard stops map.Add from throwing when this entity was already carried over.
            if (!map.ContainsKey(IfcId))
            {
                var targetItem = Spawn(target, Value);
                map.Add(IfcId, targetItem.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            return;
        }
        public override string ToString()
        {
            return "IFCROTATIONALFREQUENCYMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRotationalFrequencyMeasure data)
            {
                // The == operator on doubles makes 0.0 equal -0.0 and makes NaN unequal to itself.
                return Value == data.Value;
            }
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The deep hash equals the content hash because no referenced ids exist to fold in.
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
