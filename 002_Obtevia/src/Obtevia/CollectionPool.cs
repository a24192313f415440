/*
 * Keeps reusable collections in an array of buckets grouped by capacity, so callers can borrow a
 * collection of at least a requested size and give it back instead of allocating a new one. A
 * caller gets a Checkout struct through GetCheckout. Its constructor takes a collection via
 * CheckoutCollection, and its Dispose hands it back through ReturnCollection, carrying the bucket
 * index and the capacity chosen at checkout between the two calls. Subclasses supply creation,
 * capacity growth and return-time checks. Checkout, return, Clear and PrintState all take
 * lock(this), so buckets and counters change under one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Obtevia
{
    public abstract class CollectionPool<ItemType, CollectionType> : IObjectPool where CollectionType : class, ICollection<ItemType> {
        /// <summary>
        /// One lazily created list per bucket; bucket i holds collections checked out for requests
        /// up to (i + 1) * _bucketWidth, and the last bucket also takes every larger request.
        /// </summary>
        private readonly List<CollectionType>[] _buckets;
        private readonly int _capacityCutoff;
        private readonly int _bucketWidth;

        /// <summary>
        /// Statistics only: reset by Clear and printed by PrintState, never read when choosing or
        /// creating a collection.
        /// </summary>
        private int _nbAllocs;
        private int _nbCheckouts;
        private int _nbReturns;
        protected int NbIncreasedCapacity;

        public abstract bool EnableValidation { get; set; }

        public abstract string CollectionName { get; }

        protected abstract CollectionType CreateCollection(int capacity);

        protected abstract void ValidateReturnedCollection(CollectionType collection, int requestedCapacity);

        protected abstract int EnsureCapacity(CollectionType collection, int capacity);

        public CollectionPool(int bucketWidth, int capacityCutOff) {
            _bucketWidth = bucketWidth;
            _capacityCutoff = capacityCutOff;
            // Example: cutoff 128 and width 16 give 8 buckets; cutoff 100 gives ceil(6.25) = 7, so
            // the last bucket covers up to 112.
            var bucketCount = (int) Math.Ceiling((double) _capacityCutoff / _bucketWidth);
            _buckets = new List<CollectionType>[bucketCount];
        }

        public Checkout GetCheckout(int capacity)
        {
            return new Checkout(this, capacity);
        }

        public void Clear()
        {
            lock (this) {
                for (var i = 0; i < _buckets.Length; i++) {
                    _buckets[i]?.Clear();
                }

                _nbAllocs = 0;
                _nbCheckouts = 0;
                _nbReturns = 0;
                NbIncreasedCapacity = 0;
            }
        }

        public void PrintState(TextWriter output) {
            lock (this) {
                output.WriteLine();
                output.WriteLine("======================================================================================================");
                output.WriteLine(CollectionName);
                output.WriteLine("======================================================================================================");
                output.WriteLine($"CapacityCutOff: {_capacityCutoff}, BucketWidth: {_bucketWidth}");
                output.WriteLine("------------------------------------------------------------------------------------------------------");
                output.WriteLine($"Allocated: {_nbAllocs}, Requested: {_nbCheckouts}, Returned: {_nbReturns}, ReturnedWithBiggerCapacity: {NbIncreasedCapacity}");
                for (var i = 0; i < _buckets.Length; i++) {
                    output.WriteLine("------------------------------------------------------------------------------------------------------");
                    var bucket = _buckets[i];
                    // Per-entry capacities are printed only when the collection type is exactly
                    // List<ItemType>, since only that type is cast to read Capacity; other types
                    // show just the number of pooled entries.
                    if (bucket != null && typeof(CollectionType) ==  typeof(List<ItemType>)) {

                        // Sorts a copy so the pooled list order, from whose end checkout takes, is
                        // left unchanged.
                        var sortedBucket = new List<CollectionType>(bucket);
                        sortedBucket.Sort((c1, c2) => (c1 as List<ItemType>).Capacity.CompareTo((c2 as List<ItemType>).Capacity));

                        output.Write($"{i} ({_bucketWidth * (i+1)}) [{sortedBucket.Count}]:");
                        sortedBucket.ForEach((c) => output.Write($" {(c as List<ItemType>).Capacity}"));
                    } else {
                        output.Write($"{i} ({_bucketWidth * (i + 1)})");
                        if (bucket != null) {
                            output.Write($" [{bucket.Count}]");
                        }
                    }

                    output.WriteLine();
                }
                output.WriteLine("======================================================================================================");
                output.WriteLine();
            }

        }

        private CollectionType CheckoutCollection(int requestedCapacity, out int bucketIndex, out int resultCapacity) {
            CollectionType collection;
            lock (this) {
                var bucketCapacity = 0;
                (bucketIndex, bucketCapacity) = GetBucket(requestedCapacity);
                // The result is at least the bucket's upper capacity, so with width 16 a request
                // for 20 yields 32, while an oversized request of 500 keeps 500 and uses the last
                // bucket.
                resultCapacity = Math.Max(requestedCapacity, bucketCapacity);
                if (_buckets[bucketIndex] == null || _buckets[bucketIndex].Count == 0) {
                    collection = CreateCollection(resultCapacity);
                    _nbAllocs++;
                } else {
                    var bucket = _buckets[bucketIndex];
                    // Takes from the end of the list so removal shifts no other entries;
                    // EnsureCapacity then grows the reused collection where the subclass supports
                    // it.
                    collection = bucket[bucket.Count - 1];
                    _buckets[bucketIndex].RemoveAt(_buckets[bucketIndex].Count - 1);
                    EnsureCapacity(collection, resultCapacity);
                }
                _nbCheckouts++;
            }

            return collection;
        }

        private void ReturnCollection(CollectionType collection, int bucketIndex, int initialCollectionCapacity) {
            lock (this) {
                // Validation runs before Clear, so subclasses can compare the collection's count
                // or capacity with the capacity given at checkout.
                ValidateReturnedCollection(collection, initialCollectionCapacity);
                
                if (_buckets[bucketIndex] == null) {
                    _buckets[bucketIndex] = new List<CollectionType>();
                }

                collection.Clear();
                // Skips an instance already in the bucket, so disposing two copies of the same
                // Checkout struct does not store one collection twice; the return counter still
                // increments.
                if (_buckets[bucketIndex].LastIndexOf(collection) < 0) {
                    _buckets[bucketIndex].Add(collection);
                }
                _nbReturns++;
            }

        }

        private (int bucketIndex, int bucketCapacity) GetBucket(int minCapacity) {
            // Example with width 16 and 8 buckets: 20 gives ceil(1.25) - 1 = 1 and capacity 32; 16
            // gives 0 and capacity 16; 0 or negative gives -1, raised to 0; 500 gives 31, lowered
            // to 7 with capacity 128.
            var bucketIndex = (int) Math.Ceiling((double) minCapacity / _bucketWidth) - 1;
            if (bucketIndex >= _buckets.Length) {
                bucketIndex = _buckets.Length - 1;
            } else if (bucketIndex < 0) {
                bucketIndex = 0;
            }
            
            var bucketCapacity = (bucketIndex + 1) * _bucketWidth;
            return (bucketIndex, bucketCapacity);
        }

        public struct Checkout : IDisposableCollectionCheckout<CollectionType> {
            private readonly CollectionPool<ItemType, CollectionType> _pool;
            private readonly int _bucketIndex;
            private readonly int _collectionCapacity;
            public readonly CollectionType Collection;

            /// <summary>
            /// Creating the struct performs the checkout; the out parameters fill the readonly
            /// fields that Dispose needs to return the collection to the same bucket.
            /// </summary>
            public Checkout(CollectionPool<ItemType, CollectionType> pool, int requestedCapacity) {
                _pool = pool;
                Collection = _pool.CheckoutCollection(requestedCapacity, out _bucketIndex, out _collectionCapacity);
            }

            /// <summary>
            /// Call once per checkout, usually through using; afterwards the collection is cleared
            /// and pooled, so it may be handed to another caller.
            /// </summary>
            public void Dispose() {
                _pool.ReturnCollection(Collection, _bucketIndex, _collectionCapacity);
            }
        }

    }
}
