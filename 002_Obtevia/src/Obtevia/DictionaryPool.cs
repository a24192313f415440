/*
 * Pools Dictionary<K, V> instances through CollectionPool, using the element count rather than a
 * capacity to notice dictionaries filled past the size chosen at checkout.
 */
using System;
using System.Collections.Generic;

namespace Obtevia {
    public class DictionaryPool<K, V> : CollectionPool<KeyValuePair<K, V>, Dictionary<K, V>>
    {
        public override bool EnableValidation { get; set; }

        public override string CollectionName => $"Dictionary<{typeof(K).Name}, {typeof(V).Name}>";

        public DictionaryPool(int bucketWidth, int capacityCutOff) : base(bucketWidth, capacityCutOff) { }

        /// <summary>
        /// The requested capacity is not passed on, and EnsureCapacity leaves the dictionary
        /// unchanged, so buckets only group dictionaries by requested size.
        /// </summary>
        protected override Dictionary<K, V> CreateCollection(int capacity) {
            return new Dictionary<K, V>();
        }

        protected override int EnsureCapacity(Dictionary<K, V> collection, int capacity) {
            return capacity;
        }

        protected override void ValidateReturnedCollection(Dictionary<K, V> dict, int requestedCapacity) {
            // Counts every oversized return; the stack trace is logged only while EnableValidation
            // is set.
            if (dict.Count > requestedCapacity) {
                NbIncreasedCapacity++;
                if (EnableValidation)
                    QLog.LogDebug()?.Message($"{CollectionName} was returned to DictionaryPool with count of elements " +
                                             $"bigger than requested capacity ({requestedCapacity} => {dict.Count})\n{Environment.StackTrace}");
            }
        }
    }
}
