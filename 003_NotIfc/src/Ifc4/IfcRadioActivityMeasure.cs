/*
 * Holds a single double as an entity registered in an IfcDatabase. Spawn reuses an existing entity
 * whose content matches, and otherwise creates and registers a new one. The internal constructor
 * registers itself, and AddCopyTo relies on that. The entity references nothing, so its deep hash
 * and deep equality are just its content hash and a value comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcRadioActivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcRadioActivityMeasure;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcRadioActivityMeasure;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// Every double is accepted, NaN and infinities included.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // The private constructor skips this step, which lets Spawn build a throwaway probe.
            this.AddToDatabase();
        }
        private IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcRadioActivityMeasure Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The probe is built with a null database and IfcId.Null, and is used only for the
            // content lookup.
            var equal = db.ExistingIfcId(new IfcRadioActivityMeasure(null, IfcId.Null, value, hash));
            // When the lookup returns a collection, its first id is resolved and reused, and
            // nothing new is added.
            if (equal != null) return (IfcRadioActivityMeasure)db.GetObject(equal.First());
            // The id is one below the database minimum; for instance, a minimum of -2 gives -3.
            var item = new IfcRadioActivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // No result is kept because the constructor already placed the copy in other.
            new IfcRadioActivityMeasure(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skipping mapped ids keeps map.Add from throwing on a key that is already present.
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
            return "IFCRADIOACTIVITYMEASURE(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcRadioActivityMeasure data)
            {
                // The == comparison on doubles treats 0.0 and -0.0 as equal, and NaN as unequal to
                // everything.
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
            // The add-on tables and callAsAddOn are ignored, since there are no referenced ids to
            // follow.
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
