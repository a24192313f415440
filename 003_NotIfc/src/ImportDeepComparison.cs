/*
 * Extends IfcDataStorage and Crc32 with deep comparison and deep hashing of Entry-wrapped ids, id
 * lists and nested id lists, so values that refer to objects in two storages are compared through
 * SharedDeepComparison rather than by raw id. Each public method first settles the Entry state,
 * then passes any content on with each side's add-on dictionary and false. The hash methods mirror
 * the equality methods shape for shape, writing the state byte before any content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc
{
    internal static class ImportDeepComparison
    {
        public static bool DeepEquals(this IfcDataStorage dbLeft, Entry<IfcId> left, Dictionary<IfcId, List<IfcId>> leftAddOns, IfcDataStorage dbRight, Entry<IfcId> right, Dictionary<IfcId, List<IfcId>> rightAddOns)
        {
            // Differing states are never equal. When both states match and are not
            // DataEntry.Value, the entries are equal without reading either storage, and only two
            // DataEntry.Value entries reach the content comparison.
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            // Each id is resolved through its own storage, so the comparison receives the two
            // objects rather than the id numbers.
            return SharedDeepComparison.DeepEquals(dbLeft.GetObject(left.Value), leftAddOns, dbRight.GetObject(right.Value), rightAddOns, false);
        }

        public static bool DeepEquals(this IfcDataStorage dbLeft, Entry<ReadOnlyCollection<IfcId>> left, Dictionary<IfcId, List<IfcId>> leftAddOns, IfcDataStorage dbRight, Entry<ReadOnlyCollection<IfcId>> right, Dictionary<IfcId, List<IfcId>> rightAddOns)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedDeepComparison.DeepEquals(dbLeft, left.Value, leftAddOns, dbRight, right.Value, rightAddOns, false);
        }

        public static bool DeepEquals(this IfcDataStorage dbLeft, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> left, Dictionary<IfcId, List<IfcId>> leftAddOns, IfcDataStorage dbRight, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> right, Dictionary<IfcId, List<IfcId>> rightAddOns)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return DeepEquals(dbLeft, left.Value, leftAddOns, dbRight, right.Value, rightAddOns);
        }

        public static bool DeepEqualsExpressSet(this IfcDataStorage dbLeft, Entry<ReadOnlyCollection<IfcId>> left, Dictionary<IfcId, List<IfcId>> leftAddOns, IfcDataStorage dbRight, Entry<ReadOnlyCollection<IfcId>> right, Dictionary<IfcId, List<IfcId>> rightAddOns)
        {
            if (left.Data != right.Data) return false;
            if (left.Data != DataEntry.Value) return true;
            return SharedDeepComparison.DeepEqualsExpressSet(dbLeft, left.Value, leftAddOns, dbRight, right.Value, rightAddOns, false);
        }

        public static void AddDeepHash(this Crc32 hash, IfcDataStorage db, Entry<IfcId> item, Dictionary<IfcId, List<IfcId>> addOns)
        {
            // The state byte goes in first so that entries in different states add different
            // leading input. A value is hashed only for DataEntry.Value, matching the state rule
            // of DeepEquals.
            hash.Add((byte)item.Data);
            if (item.Data == DataEntry.Value)
            {
                hash.Add(SharedDeepComparison.DeepHash(db.GetObject(item.Value), addOns, false));
            }
        }

        public static void AddDeepHash(this Crc32 hash, IfcDataStorage db, Entry<ReadOnlyCollection<IfcId>> item, Dictionary<IfcId, List<IfcId>> addOns)
        {
            hash.Add((byte)item.Data);
            if (item.Data == DataEntry.Value)
            {
                SharedDeepComparison.AddDeepHash(hash, db, item.Value, addOns, false);
            }
        }

        public static void AddDeepHash(this Crc32 hash, IfcDataStorage db, Entry<ReadOnlyCollection<ReadOnlyCollection<IfcId>>> item, Dictionary<IfcId, List<IfcId>> addOns)
        {
            hash.Add((byte)item.Data);
            if (item.Data == DataEntry.Value)
            {
                AddDeepHash(hash, db, item.Value, addOns);
            }
        }

        public static void AddDeepHashExpressSet(this Crc32 hash, IfcDataStorage db, Entry<ReadOnlyCollection<IfcId>> item, Dictionary<IfcId, List<IfcId>> addOns)
        {
            hash.Add((byte)item.Data);
            if (item.Data == DataEntry.Value)
            {
                hash.Add(SharedDeepComparison.DeepHashExpressSet(db, item.Value, addOns, false));
            }
        }

        private static bool DeepEquals(IfcDataStorage dbLeft, ReadOnlyCollection<ReadOnlyCollection<IfcId>> left, Dictionary<IfcId, List<IfcId>> leftAddOns, IfcDataStorage dbRight, ReadOnlyCollection<ReadOnlyCollection<IfcId>> right, Dictionary<IfcId, List<IfcId>> rightAddOns)
        {
            // Two null lists are equal and a null list never equals a non-null one. Otherwise the
            // outer lists must match in count and in each inner list at the same index, so order
            // matters.
            if (left == null) return right == null;
            if (right == null) return false;
            if (left.Count != right.Count) return false;
            for (int i = 0; i < left.Count; i++)
            {
                if (!SharedDeepComparison.DeepEquals(dbLeft, left[i], leftAddOns, dbRight, right[i], rightAddOns, false)) return false;
            }
            return true;
        }

        private static void AddDeepHash(this Crc32 hash, IfcDataStorage db, ReadOnlyCollection<ReadOnlyCollection<IfcId>> value, Dictionary<IfcId, List<IfcId>> addOns)
        {
            // A null list adds nothing while an empty list adds a zero count, so the two hash
            // differently. The count comes before the inner lists, which are hashed in order to
            // match the index-by-index equality above.
            if (value == null)
            {
                return;
            }
            hash.Add(value.Count);
            foreach (var item in value)
            {
                SharedDeepComparison.AddDeepHash(hash, db, item, addOns, false);
            }
        }


    }
}
