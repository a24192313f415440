/*
 * Pools StructBuffer<T> instances in buckets whose minimum capacities double from a starting
 * value, using the same checkout-and-dispose pattern as CollectionPool. GetCheckout picks the
 * bucket from the requested capacity before any lock is taken. The Checkout constructor then takes
 * or creates a buffer in CheckoutCollection, and Dispose hands it back through ReturnCollection
 * with the bucket and capacity recorded at checkout. Checkout, return, Clear and PrintState share
 * lock(this), which also guards the statistic counters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Obtevia.Utils;

namespace Obtevia {
    internal class StructBufferPool<T> : IObjectPool where T : struct {
        /// <summary>
        /// Bucket i has minimum capacity _capacityStart * 2^i; the last bucket also collects every
        /// larger request.
        /// </summary>
        private readonly List<StructBuffer<T>>[] _buckets;
        private readonly int _capacityStart;

        private int _nbAllocs;
        private int _nbCheckouts;
        private int _nbReturns;
        private int _nbIncreasedCapacity;
        public bool EnableValidation { get; set; }
        public string CollectionName => $"StructBuffer<{typeof(T).Name}>";

        public StructBufferPool(int capacityStart, int numberOfBuckets) {
            _capacityStart = capacityStart;
            _buckets = new List<StructBuffer<T>>[numberOfBuckets];
        }

        public Checkout GetCheckout(int capacity) {
            return new Checkout(this, GetBucket(capacity), capacity);
        }

        /// <summary>
        /// Takes the same lock that checkouts and returns take.
        /// </summary>
        public void Clear() {
            lock (this) {
                for (var i = 0; i < _buckets.Length; i++) {
                    _buckets[i]?.Clear();
                }

                _nbAllocs = 0;
                _nbCheckouts = 0;
                _nbReturns = 0;
                _nbIncreasedCapacity = 0;
            }
        }

        public void PrintState(TextWriter output) {
            lock (this) {
                output.WriteLine();
                output.WriteLine("======================================================================================================");
                output.WriteLine(CollectionName);
                output.WriteLine("======================================================================================================");
                output.WriteLine($"CapacityStart: {_capacityStart}");
                output.WriteLine("------------------------------------------------------------------------------------------------------");
                output.WriteLine($"Allocated: {_nbAllocs}, Requested: {_nbCheckouts}, Returned: {_nbReturns}, ReturnedWithBiggerCapacity: {_nbIncreasedCapacity}");
                for (var i = 0; i < _buckets.Length; i++) {
                    output.WriteLine("------------------------------------------------------------------------------------------------------");
                    output.Write($"{i} ({GetBucketMinimalCapacity(i)})");
                    var bucket = _buckets[i];
                    if (bucket != null) {

                        var sortedBucket = new List<StructBuffer<T>>(bucket);
                        // Sorting a copy leaves the pooled order intact, since checkout takes from
                        // the end.
                        sortedBucket.Sort((c1, c2) => c1.Capacity.CompareTo(c2.Capacity));

                        output.Write($" [{sortedBucket.Count}]:");
                        sortedBucket.ForEach((c) => output.Write($" {c.Capacity}"));
                    } 

                    output.WriteLine();
                }
                output.WriteLine("======================================================================================================");
                output.WriteLine();
            }

        }

        private StructBuffer<T> CreateCollection(int capacity) {
            return new StructBuffer<T>(capacity);
        }

        private StructBuffer<T> CheckoutCollection(int bucketId, int requestedCapacity, out int resultCapacity) {
            StructBuffer<T> collection;
            lock (this) {
                var bucket = _buckets[bucketId];
                // Example with start 16: a request of 40 maps to bucket 1, minimum 32, so the
                // buffer gets 40; a request of 10 maps to bucket 0 and gets 16.
                resultCapacity = Math.Max(requestedCapacity, GetBucketMinimalCapacity(bucketId));
                if (bucket == null || bucket.Count == 0) {
                    collection = CreateCollection(resultCapacity);
                    _nbAllocs++;
                } else {
                    // A reused buffer comes from the end of the list, and
                    // EnsureGrowthFreeAllocations is called with the result capacity before it is
                    // handed out.
                    collection = bucket[bucket.Count - 1];
                    bucket.RemoveAt(bucket.Count - 1);
                    collection.EnsureGrowthFreeAllocations(resultCapacity);
                }
                _nbCheckouts++;
            }

            return collection;
        }

        private void ReturnCollection(StructBuffer<T> collection, int bucket, int initialCollectionCapacity) {
            lock (this) {
                // Counts returns whose Capacity exceeds the capacity chosen at checkout, logging
                // the stack trace only while EnableValidation is set.
                if (collection.Capacity > initialCollectionCapacity) {
                    _nbIncreasedCapacity++;
                    if (EnableValidation) {
                        QLog.LogDebug()?.Message((CollectionName + " was returned to StructBufferPool with increased capacity:\n" + Environment.StackTrace));
                    }
                }

                if (_buckets[bucket] == null) {
                    _buckets[bucket] = new List<StructBuffer<T>>();
                }

                // BulkFree runs before the buffer is stored, and the LastIndexOf check keeps a
                // buffer returned twice from being stored twice in the same bucket.
                collection.BulkFree();
                if (_buckets[bucket].LastIndexOf(collection) < 0) {
                    _buckets[bucket].Add(collection);
                }
                _nbReturns++;
            }

        }

        private int GetBucket(int requestedCapacity) {
            // Zero and negative requests go straight to bucket 0, since the logarithm is undefined
            // or negative infinity for them.
            if (requestedCapacity <= 0) {
                return 0;
            }

            // Example with start 16 and 6 buckets: 40 / 16 = 2.5, log2 about 1.32, floor gives
            // bucket 1; 300 / 16 = 18.75, log2 about 4.23, gives bucket 4; the floored value is
            // passed to QMath.Clamp with 0 and the last index.
            return QMath.Clamp((int) Math.Floor(Log2((double) requestedCapacity / _capacityStart)), 0, _buckets.Length - 1);
        }

        private int GetBucketMinimalCapacity(int bucket) {
            // Doubles per bucket: with start 16, bucket 3 has minimum 16 * 8 = 128.
            return _capacityStart * (1 << bucket);
        }

        /// <summary>
        /// Change of base through natural logarithms.
        /// </summary>
        static double Log2(double number) {
            return Math.Log(number) / Math.Log(2);
        }
        public struct Checkout : IDisposable {
            private readonly StructBufferPool<T> _pool;
            private readonly int _bucket;
            private readonly int _collectionCapacity;
            public readonly StructBuffer<T> Collection;

            /// <summary>
            /// The bucket comes from GetCheckout and is stored, so Dispose returns the buffer to
            /// that bucket however much it grew.
            /// </summary>
            public Checkout(StructBufferPool<T> pool, int bucket, int requestedCapacity) {
                _pool = pool;
                _bucket = bucket;
                Collection = _pool.CheckoutCollection(bucket, requestedCapacity, out _collectionCapacity);
            }

            public void Dispose() {
                _pool.ReturnCollection(Collection, _bucket, _collectionCapacity);
            }
        }

    }
}
