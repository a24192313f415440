/*
 * Represents an advanced B-rep solid whose only attribute is the Outer reference held by the base
 * class. It follows the actuator type's parse, write, copy and deep-copy path but has no guid. As
 * a result, Spawn reuses an existing object with the same content instead of refusing duplicates.
 * Hashing and equality cover Outer alone. SameContent and DeepEquals also require the exact class,
 * so objects of derived classes never match.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcAdvancedBrep : IfcManifoldSolidBrep
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcAdvancedBrep; }
        /// <summary>
        /// Hashes outer_1 and registers the new object with AddToDatabase.
        /// </summary>
        public IfcAdvancedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1) : this(database, id, outer_1, ComputeContentHash(outer_1)) { AddToDatabase(); }
        /// <summary>
        /// Does not register the object. database may be null, as for the probes in Spawn and
        /// SpawnDeepCopyTo.
        /// </summary>
        protected IfcAdvancedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, outer_1, contentHash) { }
        public static IfcAdvancedBrep Spawn(IfcDatabase db, Entry<IfcId> outer_1)
        {
            var contentHash = ComputeContentHash(outer_1);
            var existing = db.ExistingIfcId(new IfcAdvancedBrep(null, IfcId.Null, outer_1, contentHash));
            if (!(existing is null))
            {
                // Among the ids ExistingIfcId returns, the smallest is reused and nothing is
                // added, e.g. ids 7 and 12 give 7. No deep comparison happens here, unlike
                // SpawnDeepCopyTo.
                return (IfcAdvancedBrep)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            }
            // Otherwise the object takes the next free id and is registered explicitly, because
            // the protected constructor does not register it.
            var spawn = new IfcAdvancedBrep(db, new IfcId(db.MaxIfcId() + 1), outer_1, contentHash);
            spawn.AddToDatabase();
            return spawn;
        }
        public static (bool, IfcBase) TryAdvancedBrepFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string temp;
            // Outer is the first attribute and is read from position 0. A missing position counts
            // as "$".
            temp = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> outer_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcAdvancedBrep " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp); outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The object is built and registered even when parsing failed, in which case Outer is
            // Null.
            return (success, new IfcAdvancedBrep(database, id, outer_1));
        }
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCADVANCEDBREP(" + Outer.ToIfcString() + ");"; }
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Both this object's id and Outer are translated through map.
            var copy_IfcId = IfcId.IfcIdCopy(map);
            var copy_Outer = Outer.IfcIdCopy(map);
            new IfcAdvancedBrep(other, copy_IfcId, copy_Outer);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Follows the same sequence as the actuator type: return if already mapped, spawn
            // Outer, reuse the first deep-equal candidate in ascending id order, or else add, map
            // and attach add-ons.
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            var spawn_Outer = Outer.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(spawn_Outer);

            var existing = target.ExistingIfcId(new IfcAdvancedBrep(null, IfcId.Null, spawn_Outer, contentHash));
            if (existing != null)
            {
                foreach (var ifcId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcAdvancedBrep)target.GetObject(ifcId);
                    if (this.DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        map.Add(IfcId, ifcId);
                        return;
                    }
                }
            }

            var spawn = new IfcAdvancedBrep(target, new IfcId(target.MaxIfcId() + 1), spawn_Outer, contentHash);
            spawn.AddToDatabase();
            map.Add(IfcId, spawn.IfcId);

            if (thisAddOns.TryGetValue(IfcId, out var addOnList) && addOnList != null)
            {
                foreach(var addOn in addOnList.Select(id => Database.GetObject(id)).Where(x=>x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }
        /// <summary>
        /// With no guid or owner history, full equality is just content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item)
        {
            // The exact ClassId check rejects instances of derived classes, even though the type
            // test alone would accept them.
            if (!(item is null) && item is IfcAdvancedBrep instance && IfcClassId.IfcAdvancedBrep == instance.ClassId())
            {
                return this.Outer == instance.Outer;
            }
            return false;
        }
        private static uint ComputeContentHash(Entry<IfcId> outer_1)
        {
            var hasher = new Crc32();
            ImportIO.Add(hasher, outer_1);
            return hasher.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(Database, Outer, addOns);
            // The object's own add-on list is hashed as a set. addOns may be null.
            var thisaddonList = addOns != null && addOns.TryGetValue(IfcId, out var list1) ? list1 : null;
            hasher.Add(Database.DeepHashExpressSet(thisaddonList, addOns, true));
            return hasher.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcAdvancedBrep instance))
            {
                return false;
            }
            if (!(IfcClassId.IfcAdvancedBrep == instance.ClassId()))
            {
                return false;
            }
            if (!Database.DeepEquals(Outer, thisAddOns, instance.Database, instance.Outer, itemAddOns))
            {
                return false;
            }
            var thisaddonList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list1) ? list1 : null;
            var itemaddonList = itemAddOns != null && itemAddOns.TryGetValue(instance.IfcId, out var list2) ? list2 : null;
            if (!Database.DeepEqualsExpressSet(thisaddonList, thisAddOns, instance.Database, itemaddonList, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
