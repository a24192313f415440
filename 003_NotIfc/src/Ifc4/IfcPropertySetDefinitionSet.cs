/*
 * Holds a non-empty collection of positive IfcIds that point at other entities, kept as a
 * read-only collection. Spawn reuses any existing entity with equal content, while the internal
 * constructor always registers a new one. Content hashing and equality both go through the
 * ExpressSet helpers. The deep variants follow the member ids through SharedDeepComparison, each
 * side against its own database. A deep copy first carries every member into the target, then
 * spawns the set from the ids the members received there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    //ENTITY
    public sealed class IfcPropertySetDefinitionSet : IfcBase, IIfcInline, IIfcPropertySetDefinitionSelect
    {
        //ATTRIBUTE List<IfcPropertySetDefinition>
        public readonly ReadOnlyCollection<IfcId> Value;


        //-------------------------------- ENTITY --------------------------------

        public override IfcClassId ClassId()
            => IfcClassId.IfcPropertySetDefinitionSet;

        //ARRIBUTES

        public static bool ValidData(IfcDatabase database, ReadOnlyCollection<IfcId> value)
        {
            // All is true on an empty collection, so an empty value passes here and is caught by
            // the count test below. For example, ids 3 and 0 fail here because 0 is not above
            // zero.
            if (!value.All(item => item.Id > 0))
                return false;
            if (value.Count < 1)
                return false;
            return true;
        }

        //ENTITY
        internal IfcPropertySetDefinitionSet(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<IfcId> value)
            : this(db, ifcId, value, value.ContentHashExpressSet())
        {
            this.AddToDatabase();
        }
        private IfcPropertySetDefinitionSet(IfcDatabase db, IfcId ifcId, ReadOnlyCollection<IfcId> value, uint contentHash)
            : base(db, ifcId, contentHash)
        {
            this.Value = value;
        }
        public static IfcPropertySetDefinitionSet Spawn(IfcDatabase db, ReadOnlyCollection<IfcId> value)
        {
            // Both the hash and the equality used to match existing entities come from the
            // ExpressSet helpers over the same id list.
            var hash = value.ContentHashExpressSet();
            var equal = db.ExistingIfcId(new IfcPropertySetDefinitionSet(null, IfcId.Null, value, hash));
            if (equal != null) return (IfcPropertySetDefinitionSet)db.GetObject(equal.First());
            var item = new IfcPropertySetDefinitionSet(db, new IfcId(db.MinIfcId() - 1), value, hash);
            item.AddToDatabase();
            return item;
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            {
                // The stored collection itself is returned, so callers get read-only access to the
                // member ids.
                if (Value != null)
                {
                    var items = Value;
                    return items;
                }
            }
            return Enumerable.Empty<IfcId>();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both the set's own id and its member ids are translated through map before the copy
            // registers itself in other.
            new IfcPropertySetDefinitionSet(other, IfcId.IfcIdCopy(map), Value.IfcIdCopy(map, false));
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Members go to target first, because the target set is built from the ids they
                // receive there.
                var targetItem = this.Value.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var targetAggregation = Spawn(target, targetItem);
                map.Add(IfcId, targetAggregation.IfcId);
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            return;
        }
        public override string ToString()
        {
            return "IFCPROPERTYSETDEFINITIONSET(" + ImportIO.ToIfcString(this.Value) + ")";
        }
        //INTERFACE
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcPropertySetDefinitionSet data)
            {
                return Value.ContentEqualsExpressSet(data.Value);
            }
            return false;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The incoming callAsAddOn is not passed on; members are always hashed with false.
            return SharedDeepComparison.DeepHashExpressSet(Database, Value, addOns, false);
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is IfcPropertySetDefinitionSet itemTyped)
            {
                // Each side passes its own database and add-on table. An item of any other type is
                // never equal.
                return SharedDeepComparison.DeepEqualsExpressSet(Database, Value, thisAddOns, itemTyped.Database, itemTyped.Value, itemAddOns, false);
            }
            return false;
        }
    }
}
