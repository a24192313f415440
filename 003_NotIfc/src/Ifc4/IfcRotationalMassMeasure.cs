/*
 * Represents one double as an entity in an IfcDatabase. Spawn avoids duplicates by searching for
 * equal content before assigning a new id below the database minimum. The self-registering
 * internal constructor serves AddCopyTo. As no other entities are referenced, the add-on hooks do
 * nothing, and deep hash and deep equality use only the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcRotationalMassMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcRotationalMassMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcRotationalMassMeasure;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// Every double is valid here, including NaN and both infinities.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Registering only in this constructor lets the private one make unregistered lookup
            // probes.
            this.AddToDatabase();
        }
        private IfcRotationalMassMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcRotationalMassMeasure Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The probe with a null database and IfcId.Null is matched by content and then
            // discarded.
            var equal = db.ExistingIfcId(new IfcRotationalMassMeasure(null, IfcId.Null, value, hash));
            // An existing match is returned as is, so equal values share one entity.
            if (equal != null) return (IfcRotationalMassMeasure)db.GetObject(equal.First());
            // Ids step downward: a reported minimum of -1 gives this entity -2.
            var item = new IfcRotationalMassMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The copy adds itself to other in the constructor, so nothing is assigned.
            new IfcRotationalMassMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Entities already present in map are skipped, which also keeps map.Add from throwing
            // on a duplicate key.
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
            return "IFCROTATIONALMASSMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRotationalMassMeasure data)
            {
                // Comparison uses ==, so 0.0 and -0.0 match, and NaN fails even against NaN.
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
            // The add-on tables and callAsAddOn are ignored; the content hash is the whole deep
            // hash.
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
