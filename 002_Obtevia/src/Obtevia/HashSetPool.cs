/*
 * Pools HashSet<T> instances through CollectionPool; capacity is not applied to the set, and only
 * its element count at return is compared with the size chosen at checkout.
 */
using System;
using System.Collections.Generic;

namespace Obtevia {
    public class HashSetPool<T> : CollectionPool<T, HashSet<T>>
    {
        public override bool EnableValidation { get; set; }

        public override string CollectionName => $"HashSet<{typeof(T).Name}>";

        public HashSetPool(int bucketWidth, int capacityCutOff) : base(bucketWidth, capacityCutOff) { }

        protected override HashSet<T> CreateCollection(int capacity) {
            return new HashSet<T>();
        }

        protected override int EnsureCapacity(HashSet<T> collection, int capacity) {
            return capacity;
        }

        protected override void ValidateReturnedCollection(HashSet<T> hashSet, int requestedCapacity) {
            // Example: with width 16 a set checked out for 20 gets resultCapacity 32, so returning
            // it with 40 elements increments NbIncreasedCapacity and, with validation on, logs the
            // stack trace.
            if (hashSet.Count > requestedCapacity) {
                NbIncreasedCapacity++;
                if (EnableValidation) 
                    QLog.LogDebug()?.Message($"{CollectionName} was returned to HashSetPool with count of elements " +
                                            $"bigger than requested capacity ({requestedCapacity} => {hashSet.Count})\n{Environment.StackTrace}");
            }
        }
    }
}
