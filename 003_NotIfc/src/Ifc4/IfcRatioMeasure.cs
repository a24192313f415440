/*
 * Stores one double as a database entity. Because it implements several select interfaces, it can
 * stand wherever those are expected. Spawn deduplicates by content before registering a new
 * entity, while the internal constructor registers unconditionally. With no references to other
 * entities, copying re-creates or re-spawns the value in the target database, and deep comparison
 * falls back to content comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcRatioMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcTimeOrRatioSelect, IIfcSizeSelect, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcRatioMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcRatioMeasure;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// No value is rejected, whether NaN, infinite or negative.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // This call makes the internal constructor self-registering, unlike the private one.
            this.AddToDatabase();
        }
        private IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcRatioMeasure Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The detached probe, with no database and IfcId.Null, only carries the value and hash
            // for matching.
            var equal = db.ExistingIfcId(new IfcRatioMeasure(null, IfcId.Null, value, hash));
            if (equal != null) return (IfcRatioMeasure)db.GetObject(equal.First());
            // For example, if MinIfcId() returns -10, the spawned entity gets id -11.
            var item = new IfcRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Registration happens inside the constructor, so the new object needs no further
            // handling here.
            new IfcRatioMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Each source id is mapped at most once, because Dictionary.Add would throw on a
            // repeat.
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
            return "IFCRATIOMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRatioMeasure data)
            {
                // Exact double equality applies: -0.0 matches 0.0, and NaN never matches.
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
            // The content hash already covers all state, so the add-on arguments are not
            // consulted.
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
