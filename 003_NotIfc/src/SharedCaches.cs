/*
 * Provides content equality, CRC-based hashing and id remapping for read-only value and id
 * collections, plus deep comparison and hashing of model objects looked up by id in storages.
 * Ordered variants compare and hash element by element; the ExpressSet variants ignore order and
 * duplicates by comparing HashSets or by hashing a distinct, sorted or hash-aggregated form. Deep
 * set comparison wraps each object in DeepWrap, which computes its deep hash once so hash sets can
 * reject mismatches before a full DeepEquals. An EnableCache scope installs two static caches, one
 * per id and flag and one interning equal wraps, that DeepWrapCreate consults until the scope is
 * disposed.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc
{
    /// <summary>
    /// Null handling is shared by every comparison here: null equals only null, so a null
    /// collection never equals an empty one.
    /// </summary>
    public static class SharedExtensions
    {
        #region Content Comparisons
        public static bool ContentEquals(this System.Collections.ObjectModel.ReadOnlyCollection<double> left, System.Collections.ObjectModel.ReadOnlyCollection<double> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;

            // Order matters: [1,2] and [2,1] differ, and SequenceEqual uses double.Equals, so NaN
            // matches NaN.
            return left.SequenceEqual(right);
        }

        public static bool ContentEquals(this System.Collections.ObjectModel.ReadOnlyCollection<int> left, System.Collections.ObjectModel.ReadOnlyCollection<int> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;

            return left.SequenceEqual(right);
        }

        /// <summary>
        /// Duplicates and order are ignored: [1,2,2] equals [2,1], while null still differs from
        /// empty.
        /// </summary>
        public static bool ContentEqualsExpressSet(this ReadOnlyCollection<int> left, ReadOnlyCollection<int> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;

            // Compare as sets
            var leftSet = new HashSet<int>(left);
            var rightSet = new HashSet<int>(right);
            return leftSet.SetEquals(rightSet);
        }

        public static bool ContentEquals(this ReadOnlyCollection<IfcId> left, ReadOnlyCollection<IfcId> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;

            return left.SequenceEqual(right);
        }

        public static bool ContentEqualsExpressSet(this ReadOnlyCollection<IfcId> left, ReadOnlyCollection<IfcId> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;

            // Compare as sets
            var leftSet = new HashSet<IfcId>(left);
            var rightSet = new HashSet<IfcId>(right);
            return leftSet.SetEquals(rightSet);
        }

        public static bool ContentEquals(this ReadOnlyCollection<ReadOnlyCollection<double>> left, ReadOnlyCollection<ReadOnlyCollection<double>> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;
            // Counts are checked first so the loop can index both sides; each pair of inner lists
            // then compares in order, inner nulls matching only nulls.
            if (left.Count != right.Count) return false;

            for (var i = 0; i < left.Count; i++) {
                if (!ContentEquals(left[i], right[i])) return false;
            }
            return true;
        }

        public static bool ContentEquals(this ReadOnlyCollection<ReadOnlyCollection<int>> left, ReadOnlyCollection<ReadOnlyCollection<int>> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;
            if (left.Count != right.Count) return false;

            for (var i = 0; i < left.Count; i++) {
                if (!ContentEquals(left[i], right[i])) return false;
            }
            return true;
        }

        public static bool ContentEquals(this ReadOnlyCollection<ReadOnlyCollection<IfcId>> left, ReadOnlyCollection<ReadOnlyCollection<IfcId>> right)
        {
            if (left == null) return right == null;
            if (right == null) return false;
            if (left.Count != right.Count) return false;

            for (var i = 0; i < left.Count; i++) {
                if (!ContentEquals(left[i], right[i])) return false;
            }
            return true;
        }
        #endregion

        #region Content Hashing
        /// <summary>
        /// A null collection hashes to UInt32.MaxValue; otherwise the count is fed before the items
        /// and the CRC's Inverse is returned.
        /// </summary>
        public static UInt32 ContentHash(this ReadOnlyCollection<int> value)
        {
            if (value == null) return UInt32.MaxValue;
            var crc = new Crc32();
            crc.Add(value.Count);
            foreach (var item in value) {
                crc.Add(item);
            }
            return crc.Inverse;
        }

        public static UInt32 ContentHash(this ReadOnlyCollection<double> value)
        {
            if (value == null) return UInt32.MaxValue;
            var crc = new Crc32();
            crc.Add(value.Count);
            foreach (var item in value) {
                crc.Add(item);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Only each IfcId's Id number is hashed.
        /// </summary>
        public static UInt32 ContentHash(this ReadOnlyCollection<IfcId> value)
        {
            if (value == null) return UInt32.MaxValue;
            var crc = new Crc32();
            crc.Add(value.Count);
            foreach (var item in value) {
                crc.Add(item.Id);
            }
            return crc.Inverse;
        }

        public static UInt32 ContentHashExpressSet(this ReadOnlyCollection<IfcId> value)
        {
            if (value == null) return UInt32.MaxValue;
            // Zero or one element is already distinct and sorted, so this shortcut gives the same
            // hash as the general path.
            if (value.Count < 2) return value.ContentHash();
            // Distinct then ordering by Id makes the hash independent of order and repeats:
            // [5,3,5] hashes like [3,5], with count 2.
            return new ReadOnlyCollection<IfcId>(value.Distinct().OrderBy(x => x.Id).ToArray()).ContentHash();
        }

        public static UInt32 ContentHash(this string value)
        {
            if (value == null) return UInt32.MaxValue;
            var crc = new Crc32();
            crc.Add(value);
            return crc.Inverse;
        }
        #endregion

        /// <summary>
        /// Unlike ContentHash, a null collection adds nothing, while an empty one still adds its
        /// count of 0, so null and empty feed different input.
        /// </summary>
        public static void Add(this Crc32 hash, ReadOnlyCollection<int> value)
        {
            if (value == null) return;
            hash.Add(value.Count);
            foreach (var item in value) {
                hash.Add(item);
            }
        }

        public static void AddExpressSet(this Crc32 hash, ReadOnlyCollection<int> value)
        {
            if (value == null) return;
            if (value.Count < 2) {
                Add(hash, value);
                return;
            }

            // Same distinct-and-sorted form as ContentHashExpressSet, so [2,1,2] and [1,2] add
            // identical input.
            Add(hash, new ReadOnlyCollection<int>(value.Distinct().OrderBy(x => x).ToArray()));
        }

        public static void Add(this Crc32 hash, ReadOnlyCollection<double> value)
        {
            if (value == null) return;
            hash.Add(value.Count);
            foreach (var item in value) {
                hash.Add(item);
            }
        }

        public static void Add(this Crc32 hash, ReadOnlyCollection<IfcId> value)
        {
            if (value == null) return;
            hash.Add(value.Count);
            foreach (var item in value) {
                hash.Add(item.Id);
            }
        }

        public static void AddExpressSet(this Obtevia.Crc32 hash, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> value)
        {
            if (value == null) return;
            if (value.Count < 2) {
                Add(hash, value);
                return;
            }

            Add(hash, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(value.Distinct().OrderBy(x => x.Id).ToArray()));
        }

        public static void Add(this Crc32 hash, ReadOnlyCollection<ReadOnlyCollection<int>> value)
        {
            if (value == null) return;
            // The count prefix keeps nested inputs apart: without it [[1,2]] and [[1],[2]] would
            // both feed 1, 2; with it they feed 1, 2, 1, 2 and 2, 1, 1, 1, 2.
            hash.Add(value.Count);
            foreach (var item in value) {
                Add(hash, item);
            }
        }

        public static void Add(this Crc32 hash, ReadOnlyCollection<ReadOnlyCollection<double>> value)
        {
            if (value == null) return;
            hash.Add(value.Count);
            foreach (var item in value) {
                Add(hash, item);
            }
        }

        public static void Add(this Crc32 hash, ReadOnlyCollection<ReadOnlyCollection<IfcId>> value)
        {
            if (value == null) return;
            hash.Add(value.Count);
            foreach (var item in value) {
                Add(hash, item);
            }
        }

        #region Copy
        /// <summary>
        /// Ids absent from the map are returned unchanged, so only ids with a replacement are
        /// rewritten.
        /// </summary>
        public static IfcId IfcIdCopy(this IfcId id, Dictionary<IfcId, IfcId> map)
        {
            if (!map.TryGetValue(id, out IfcId mappedId)) return id;
            return mappedId;
        }
        public static ReadOnlyCollection<IfcId> IfcIdCopy(this ReadOnlyCollection<IfcId> ids, Dictionary<IfcId, IfcId> map, bool optional)
        {
            // Null and empty are treated alike: optional fields get null, required ones the shared
            // empty collection from ImportIO.
            if (ids == null || ids.Count == 0) return optional ? null : ImportIO.EmptyIfcIdCollection;
            return new ReadOnlyCollection<IfcId>(ids.Select(id => id.IfcIdCopy(map)).ToArray());
        }

        public static ReadOnlyCollection<ReadOnlyCollection<IfcId>> IfcIdCopy(this ReadOnlyCollection<ReadOnlyCollection<IfcId>> ids, Dictionary<IfcId, IfcId> map, bool optional)
        {
            if (ids == null || ids.Count == 0) return optional ? null : ImportIO.EmptyIfcIdCollectionCollection;
            // Inner lists are always copied as required, so an empty inner list becomes the shared
            // empty collection, never null.
            return new ReadOnlyCollection<ReadOnlyCollection<IfcId>>(ids.Select(array => array.IfcIdCopy(map, false)).ToArray());
        }
        #endregion
    }

    public static class SharedDeepComparison
    {
        #region Deep Operations
        public static bool DeepEquals(this IIfcBase left, Dictionary<IfcId, List<IfcId>> leftAddOns, IIfcBase right, Dictionary<IfcId, List<IfcId>> rightAddOns, bool callAsAddOn)
        {
            if (left == null) return right == null;
            if (right == null) return false;
            // Objects of different class numbers are never equal, so the object's own DeepEquals
            // is reached only for two objects of the same class.
            if (left.GetClassNr() != right.GetClassNr()) return false;
            return left.DeepEquals(leftAddOns, right, rightAddOns, callAsAddOn);
        }

        public static UInt32 DeepHash(this IIfcBase item, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // HashCode.Combine is seeded per process, so these hashes are comparable only within
            // one run; null gets a fixed combination of 0 and MaxValue.
            if (item == null) return unchecked((uint)HashCode.Combine(0, UInt32.MaxValue));
            // Mixing in the class number separates objects of different classes whose own deep
            // hashes coincide.
            return unchecked((uint)HashCode.Combine(item.GetClassNr(), item.DeepHash(addOns, callAsAddOn)));
        }

        public static bool DeepEquals(this IfcDataStorage dbLeft, ReadOnlyCollection<IfcId> left, Dictionary<IfcId, List<IfcId>> leftAddOns,
            IfcDataStorage dbRight, ReadOnlyCollection<IfcId> right, Dictionary<IfcId, List<IfcId>> rightAddOns, bool callAsAddOn)
        {
            if (left == null) return right == null;
            if (right == null) return false;
            // Ordered: elements are paired by position, and each side's id is resolved in its own
            // storage.
            if (left.Count != right.Count) return false;

            for (int c = 0; c < left.Count; c++) {
                if (!DeepEquals(dbLeft.GetObject(left[c]), leftAddOns, dbRight.GetObject(right[c]), rightAddOns, callAsAddOn)) return false;
            }
            return true;
        }

        public static void AddDeepHash(this Obtevia.Crc32 hash, IfcDataStorage db, ReadOnlyCollection<IfcId> items, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            if (items == null) return;
            // The count goes first, as in the collection Add overloads, and each element then
            // contributes its deep hash in order.
            hash.Add(items.Count);
            foreach (var item in items) {
                hash.Add(DeepHash(db.GetObject(item), addOns, callAsAddOn));
            }
        }

        #region Cache
        /// <summary>
        /// Key for HashSet and Dictionary: the deep hash is computed once at construction, so set
        /// lookups compare hashes before any full deep comparison.
        /// </summary>
        public struct DeepWrap : IEquatable<DeepWrap>
        {
            public readonly IIfcBase Data;
            public readonly Dictionary<IfcId, List<IfcId>> AddOns;
            public readonly UInt32 DeepHash;
            public readonly bool CallAsAddOn;

            public DeepWrap(IIfcBase data, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                Data = data;
                AddOns = addOns;
                CallAsAddOn = callAsAddOn;
                // Computed eagerly, so building a wrap walks the object even if it is never
                // compared.
                DeepHash = SharedDeepComparison.DeepHash(data, addOns, callAsAddOn);
            }

            public override int GetHashCode()
            {
                return (int)DeepHash;
            }

            public bool Equals(DeepWrap other)
            {
                // Cheap rejections first: differing hashes or flags mean unequal without walking
                // either object.
                if (DeepHash != other.DeepHash || CallAsAddOn != other.CallAsAddOn) return false;
                if (Data == null) return other.Data == null;
                // Reference equality is a fast accept; interned wraps share one Data reference, so
                // comparisons between them stop here.
                if (Data == other.Data) return true;
                // Uses this wrap's flag for both sides, since the flags are already known to
                // match.
                return SharedDeepComparison.DeepEquals(Data, AddOns, other.Data, other.AddOns, CallAsAddOn);
            }

            public override bool Equals(object item)
            {
                // Boxed DeepWrap values compare by content; anything else is unequal.
                if (item is DeepWrap w) return Equals(w);
                return false;
            }
        }

        /// <summary>
        /// Per-id cache: Item1 holds the wrap built with callAsAddOn true, Item2 the one built with
        /// false. Null while no EnableCache scope is active.
        /// </summary>
        static Dictionary<IfcId, (DeepWrap?, DeepWrap?)> _deepWrapCache;
        /// <summary>
        /// Interning table that maps each wrap to the first deep-equal wrap seen, used as both key
        /// and value.
        /// </summary>
        static Dictionary<DeepWrap, DeepWrap> _deepWrapEqualCache;

        static DeepWrap DeepWrapCreate(IfcId id, IIfcBase data, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            DeepWrap AddToCache(IfcId k, IIfcBase p, Dictionary<IfcId, List<IfcId>> s, bool t, (DeepWrap?, DeepWrap?) prevResult)
            {
                var item = new DeepWrap(p, s, t);

                // If a deep-equal wrap was seen before, that copy is reused, so equal objects end
                // up carrying the same Data, AddOns and hash.
                if (_deepWrapEqualCache.TryGetValue(item, out var cached)) {
                    item = cached;
                }
                else {
                    _deepWrapEqualCache.Add(item, item);
                }

                // Fills only the slot for this flag and keeps the other slot from the earlier
                // entry, so both flag variants of one id can coexist.
                var result = t ? ((DeepWrap?)item, prevResult.Item2) : (prevResult.Item1, (DeepWrap?)item);
                _deepWrapCache[k] = result;
                return item;
            }

            // Without an active scope nothing is cached and a fresh wrap is built on every call.
            if (_deepWrapCache == null) return new DeepWrap(data, addOns, callAsAddOn);

            DeepWrap resWrap;
            if (_deepWrapCache.TryGetValue(id, out var res)) {
                // Once a slot is filled, later calls for this id and flag return it whatever data
                // and addOns they pass.
                var subres = callAsAddOn ? res.Item1 : res.Item2;
                if (subres.HasValue) resWrap = subres.Value;
                else resWrap = AddToCache(id, data, addOns, callAsAddOn, res);
            }
            else {
                resWrap = AddToCache(id, data, addOns, callAsAddOn, (null, null));
            }
            return resWrap;
        }

        /// <summary>
        /// Constructing an instance installs fresh static caches and disposing removes them. Since
        /// the caches are static, a second instance replaces both dictionaries and disposing any
        /// instance turns caching off for every caller.
        /// </summary>
        public sealed class EnableCache : IDisposable
        {
            public EnableCache()
            {
                _deepWrapCache = new Dictionary<IfcId, (DeepWrap?, DeepWrap?)>();
                _deepWrapEqualCache = new Dictionary<DeepWrap, DeepWrap>();
            }

            /// <summary>
            /// Gives code holding the scope access to the private cached factory.
            /// </summary>
            public DeepWrap DeepWrapCreate(IfcId id, IIfcBase data, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) => SharedDeepComparison.DeepWrapCreate(id, data, addOns, callAsAddOn);

            public void Dispose()
            {
                _deepWrapCache = null;
                _deepWrapEqualCache = null;
            }
        }
        #endregion

        public static bool DeepEqualsExpressSet(this IfcDataStorage dbLeft, IList<IfcId> left, Dictionary<IfcId, List<IfcId>> leftAddOns,
            IfcDataStorage dbRight, IList<IfcId> right, Dictionary<IfcId, List<IfcId>> rightAddOns, bool callAsAddOn)
        {
            // Set semantics: order and duplicates are ignored, and membership is decided by
            // DeepWrap hashes and DeepEquals.
            if (left == null) return right == null;
            if (right == null) return false;

            // Each side is hashed and compared with its own storage and addOns, so ids from two
            // different models can be compared. The cache is keyed by id alone, so two storages
            // bypass it.
            var leftS = new HashSet<DeepWrap>(); foreach (var item in left) leftS.Add(dbRight == dbLeft ? DeepWrapCreate(item, dbLeft.GetObject(item), leftAddOns, callAsAddOn) : new DeepWrap(dbLeft.GetObject(item), leftAddOns, callAsAddOn));
            var rightS = new HashSet<DeepWrap>(); foreach (var item in right) rightS.Add(dbRight == dbLeft ? DeepWrapCreate(item, dbRight.GetObject(item), rightAddOns, callAsAddOn) : new DeepWrap(dbRight.GetObject(item), rightAddOns, callAsAddOn));
            return leftS.SetEquals(rightS);
        }

        public static UInt32 DeepHashExpressSet(this IfcDataStorage db, IList<IfcId> items, Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Null hashes to MaxValue; an empty list still yields a hash, of count 0 with a = 0, b
            // = 1, c = 0.
            if (items == null) return UInt32.MaxValue;

            UInt32 a = 0, b = 1, c = 0, count = 0;
            // Duplicates collapse by deep hash value, so repeated items count once.
            var set = new HashSet<UInt32>();
            foreach (var item in items) {
                var data = db.GetObject(item);
                // Goes through the cache, so inside an EnableCache scope each id's wrap is built
                // at most once per flag.
                var dwrap = DeepWrapCreate(item, data, addOns, callAsAddOn);
                set.Add(dwrap.DeepHash);
            }
            // Sum, product and XOR are all order-independent, so HashSet enumeration order does
            // not matter; e.g. hashes {3, 5} give a = 8, b = 15, c = 6, count = 2.
            foreach (var item in set) {
                a += item;
                b = unchecked(b * item);
                c ^= item;
                count++;
            }
            return unchecked((uint)HashCode.Combine(count, a, b, c));
        }
        #endregion
    }
}
