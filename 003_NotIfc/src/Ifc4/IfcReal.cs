/*
 * Wraps a plain double as an immutable IfcDatabase item. It is built, deduplicated through Spawn,
 * copied between databases and compared in the same way as the measure types, with no range rule
 * and no references to other items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcReal : IfcBase, IIfcInline, IIfcSimpleValue, IReal
    {
        //ATTRIBUTE System.Double
        public readonly double Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcReal;
        public Obtevia.MicroIfc.DefinedTypeEnum DefinedType
            => Obtevia.MicroIfc.DefinedTypeEnum.IfcReal;

        //ARRIBUTES
        public double GetData
            => Value;

        /// <summary>
        /// Every double passes, including NaN and infinities.
        /// </summary>
        public static bool ValidData(IfcDatabase database, double value)
        {
            return true;
        }

        //ENTITY
        internal IfcReal(IfcDatabase db, IfcId ifcId, double value)
            : this(db, ifcId, value, ImportIO.ContentHash(value))
        {
            // Only this constructor registers the item; the private one leaves registration to
            // Spawn.
            this.AddToDatabase();
        }
        private IfcReal(IfcDatabase db, IfcId ifcId, double value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcReal Spawn(IfcDatabase db, double value)
        {
            var hash = ImportIO.ContentHash(value);
            // The probe has no database and a null id, so building it registers nothing.
            var equal = db.ExistingIfcId(new IfcReal(null, IfcId.Null, value, hash));
            if (equal != null) return (IfcReal)db.GetObject(equal.First());
            // A new item takes the id one below MinIfcId; for example, -4 when MinIfcId returns
            // -3.
            var item = new IfcReal(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            new IfcReal(other, IfcId.IfcIdCopy(map), Value);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Copies each source id at most once, keeping map.Add from meeting a duplicate key.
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
            return "IFCREAL(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            // The type pattern fails for null and for measure types holding the same double,
            // because only an IfcReal matches.
            if (item is IfcReal data)
            {
                // Plain double equality, under which NaN never equals NaN.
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
            return ContentHash;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            return SameContent(item);
        }
    }
}
