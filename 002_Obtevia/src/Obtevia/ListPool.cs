/*
 * Pools List<T> instances through CollectionPool, creating them with the chosen capacity and
 * growing reused ones to it.
 */
using System;
using System.Collections.Generic;

namespace Obtevia
{
    public class ListPool<T> : CollectionPool<T, List<T>> {
        public override bool EnableValidation { get; set; }

        public override string CollectionName => $"List<{typeof(T).Name}>";

        public ListPool(int bucketWidth, int capacityCutOff) : base(bucketWidth, capacityCutOff) { }

        protected override List<T> CreateCollection(int capacity) {
            return new List<T>(capacity);
        }

        protected override int EnsureCapacity(List<T> collection, int capacity) {
            // Capacity only rises here, so a list that grew during an earlier use keeps its larger
            // buffer when handed out again.
            if (collection.Capacity < capacity) {
                collection.Capacity = capacity;
            }
            return collection.Capacity;
        }

        protected override void ValidateReturnedCollection(List<T> list, int requestedCapacity) {
            // Compares Capacity, not Count, with the capacity chosen at checkout, so any growth
            // past it during use is counted and, with validation on, logged with the stack trace.
            if (list.Capacity > requestedCapacity) {
                NbIncreasedCapacity++;
                if (EnableValidation)
                    QLog.LogDebug()?.Message($"{CollectionName} was returned to ListPool with increased" +
                                             $" capacity ({requestedCapacity} => {list.Capacity})\n{Environment.StackTrace}");
            }
        }
    }
}
