/*
 * Gives Entry-wrapped number and id collections three kinds of helpers: content equality, Crc32
 * hashing and id rewriting. The equality and hash wrappers settle the Entry state themselves and
 * hand any DataEntry.Value content to SharedExtensions. IfcIdCopy rewrites ids through an existing
 * old-to-new map, while IfcIdSpawn deep-copies referenced objects from a source Ifc4 database into
 * a target one, filling the same map as it goes. The map is shared across the spawn calls that
 * receive it, so an id already in the map returns its earlier result instead of being spawned
 * again.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc
{
    internal static class ImportExtensions
    {

        public static bool ContentEquals(this Entry<ReadOnlyCollection<double>> left, Entry<ReadOnlyCollection<double>> right)
        {
            // Same state rule as the other Entry comparisons: differing states are unequal,
            // matching non-Value states are equal, and only two DataEntry.Value entries have their
            // lists compared by SharedExtensions.
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        public static bool ContentEquals(this Entry<ReadOnlyCollection<int>> left, Entry<ReadOnlyCollection<int>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        /// <summary>
        /// The ExpressSet variants route to SharedExtensions.ContentEqualsExpressSet instead of
        /// ContentEquals; the Entry state rule in front is unchanged.
        /// </summary>
        public static bool ContentEqualsExpressSet(this Entry<ReadOnlyCollection<int>> left, Entry<ReadOnlyCollection<int>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEqualsExpressSet(left.Value, right.Value);
        }

        public static bool ContentEquals(this Entry<ReadOnlyCollection<IfcId>> left, Entry<ReadOnlyCollection<IfcId>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        public static bool ContentEqualsExpressSet(this Entry<ReadOnlyCollection<IfcId>> left, Entry<ReadOnlyCollection<IfcId>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEqualsExpressSet(left.Value, right.Value);
        }

        public static bool ContentEquals(this Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> left, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        public static bool ContentEquals(this Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> left, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        public static bool ContentEquals(this Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> left, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> right)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedExtensions.ContentEquals(left.Value, right.Value);
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<IfcId>> value)
        {
            // Writing the state byte before the content keeps entries in different states apart in
            // the hash even when no content follows, matching the state rule of ContentEquals.
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        /// <summary>
        /// Differs from Add only in calling SharedExtensions.AddExpressSet, in the same way
        /// ContentEqualsExpressSet differs from ContentEquals.
        /// </summary>
        public static void AddExpressSet(this Crc32 hash, Entry<ReadOnlyCollection<IfcId>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.AddExpressSet(hash, value.Value);
            }
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<int>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        public static void AddExpressSet(this Crc32 hash, Entry<ReadOnlyCollection<int>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.AddExpressSet(hash, value.Value);
            }
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<double>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        public static void Add(this Crc32 hash, Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> value)
        {
            hash.Add((byte)value.Data);
            if (value.Data == DataEntry.Value)
            {
                SharedExtensions.Add(hash, value.Value);
            }
        }

        public static Entry<IfcId> IfcIdCopy(this Entry<IfcId> data, Dictionary<IfcId, IfcId> map)
        {
            // An entry that is not in the DataEntry.Value state, or whose id has no map entry,
            // comes back unchanged. For example, with a map holding #5 to #12, a Value entry of #5
            // becomes #12 and one of #6 stays #6.
            if (data.Data != DataEntry.Value || !map.TryGetValue(data.Value, out var id)) return data;
            return new Entry<IfcId>(DataEntry.Value, id);
        }

        public static Entry<ReadOnlyCollection<IfcId>> IfcIdCopy(this Entry<ReadOnlyCollection<IfcId>> data, Dictionary<IfcId, IfcId> map)
        {
            // Null and empty lists are returned as they are, so no new collection is built for
            // them; other lists are rewritten through SharedExtensions.IfcIdCopy with false.
            if (data.Data != DataEntry.Value || data.Value == null || data.Value.Count == 0) return data;
            return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, SharedExtensions.IfcIdCopy(data.Value, map, false));
        }

        public static Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> IfcIdCopy(this Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> data, Dictionary<IfcId, IfcId> map)
        {
            if (data.Data != DataEntry.Value || data.Value == null || data.Value.Count == 0) return data;
            return new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, SharedExtensions.IfcIdCopy(data.Value, map, false));
        }

        internal static IfcId IfcIdSpawn(this IfcId id, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            // The map lookup comes first, so an id already copied, or already recorded as missing,
            // returns its earlier result and is not spawned again.
            if (map.TryGetValue(id, out var newId))
            {
                return newId;
            }
            if (id.IsNull)
            {
                // Null maps to itself and is recorded, so later lookups of the null id stop at the
                // map check above.
                map.Add(IfcId.Null, IfcId.Null);
                return IfcId.Null;
            }
            var ifcRoot = source.GetObject(id);
            if (ifcRoot == null)
            {
                // An id with no object in the source storage is recorded as mapping to Null, so
                // each later reference to it also yields Null without another lookup.
                map.Add(id, IfcId.Null);
                return IfcId.Null;
            }
            // SpawnDeepCopyTo must add an entry for id to map before returning, since the indexer
            // below throws KeyNotFoundException when the key is absent.
            ifcRoot.SpawnDeepCopyTo(map, sourceAddOns, target, targetAddOns);
            return map[id];
        }

        internal static Entry<IfcId> IfcIdSpawn(this Entry<IfcId> id, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            // Only DataEntry.Value entries are spawned; entries in other states pass through
            // untouched.
            if (id.Data != DataEntry.Value) return id;
            return new Entry<IfcId>(DataEntry.Value, id.Value.IfcIdSpawn(source, sourceAddOns, target, targetAddOns, map));
        }

        internal static ReadOnlyCollection<IfcId> IfcIdSpawn(this ReadOnlyCollection<IfcId> ids, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            if (ids == null || ids.Count == 0) return ids;
            // Elements are spawned in list order into a new array, so the result keeps positions
            // and duplicates, and repeated ids resolve to the same target id through map.
            return new ReadOnlyCollection<IfcId>(ids.Select(id => id.IfcIdSpawn(source, sourceAddOns, target, targetAddOns, map)).ToArray());
        }

        internal static Entry<ReadOnlyCollection<IfcId>> IfcIdSpawn(this Entry<ReadOnlyCollection<IfcId>> ids, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            // A DataEntry.Value entry holding a null or empty list is rewrapped as a new entry
            // around that same list, because the list overload returns such input unchanged.
            if (ids.Data != DataEntry.Value) return ids;
            return new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ids.Value.IfcIdSpawn(source, sourceAddOns, target, targetAddOns, map));
        }

        internal static ReadOnlyCollection<ReadOnlyCollection<IfcId>> IfcIdSpawn(this ReadOnlyCollection<ReadOnlyCollection<IfcId>> ids, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            if (ids == null || ids.Count == 0) return ids;
            // Each inner list goes through the list overload, so null or empty inner lists stay as
            // they are. The outer list is a new collection unless it is itself null or empty.
            return new ReadOnlyCollection<ReadOnlyCollection<IfcId>>(ids.Select(list => list.IfcIdSpawn(source, sourceAddOns, target, targetAddOns, map)).ToArray());
        }

        internal static Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> IfcIdSpawn(this Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> ids, Ifc4.IfcDatabase source, Dictionary<IfcId, List<IfcId>> sourceAddOns, Ifc4.IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, Dictionary<IfcId, IfcId> map)
        {
            if (ids.Data != DataEntry.Value) return ids;
            return new Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>>(DataEntry.Value, ids.Value.IfcIdSpawn(source, sourceAddOns, target, targetAddOns, map));
        }
    }
}
