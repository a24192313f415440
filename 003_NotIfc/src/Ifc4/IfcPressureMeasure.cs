/*
 * Wraps one double as an entity held in an IfcDatabase under an IfcId. Instances come from two
 * places: the internal constructor, which registers itself, or Spawn, which first looks for an
 * entity with equal content and reuses it. No other entities are referenced, so copying, deep
 * hashing and deep equality all come down to the single double.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcPressureMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcPressureMeasure;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// Any double passes, including negatives, infinities and NaN.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Only this constructor registers the object, so the private one can build
            // unregistered probes for Spawn.
            this.AddToDatabase();
        }
        private IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPressureMeasure Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The probe has no database and IfcId.Null and is never added anywhere; it exists only
            // to be matched by content.
            var equal = db.ExistingIfcId(new IfcPressureMeasure(null, IfcId.Null, value, hash));
            if (equal != null) return (IfcPressureMeasure)db.GetObject(equal.First());
            // A new id goes one below the minimum the database reports; a minimum of -5 gives -6.
            var item = new IfcPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The constructor adds the copy to other by itself, so the result is dropped; the new
            // id comes from map.
            new IfcPressureMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Without this check, a second visit would make map.Add throw on the duplicate key.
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
            return "IFCPRESSUREMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPressureMeasure data)
            {
                // This is plain == on doubles: 0.0 equals -0.0, and NaN equals nothing, not even
                // itself.
                return Value == data.Value;
            }
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// With no referenced ids, the deep hash is just the content hash, and the add-on arguments
        /// play no part.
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
