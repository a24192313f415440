/*
 * Null-or-empty checks for sequences, lists, collections and strings, plus an equality comparer
 * that treats two lists as equal when they hold the same items the same number of times, in any
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia {
    public static class IEnumerableExtensions {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list) {
            // Any() takes at most one element, so a lazy sequence is started but not run to its
            // end.
            return list == null || !list.Any();
        }

        /// <returns>true, when a string is null or empty.</returns>
        public static bool IsNullOrEmpty(this string value) {
            return String.IsNullOrEmpty(value);
        }

        public static bool IsNullOrEmpty<T>(this IList<T> list) {
            // Reads Count directly, so no enumerator is created.
            return list == null || list.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(this ICollection<T> collection) {
            return collection == null || !collection.Any();
        }

        public class ListEqualityComparer<T> : IEqualityComparer<List<T>> {
            private readonly IEqualityComparer<T> _itemEqualityComparer;
            public ListEqualityComparer() : this(null) { }
            public ListEqualityComparer(IEqualityComparer<T> itemEqualityComparer) {
                _itemEqualityComparer = itemEqualityComparer ?? EqualityComparer<T>.Default;
            }
            public static readonly ListEqualityComparer<T> Default = new ListEqualityComparer<T>();
            /// <summary>
            /// For each item of x, both lists are scanned to count its matches, so the cost grows
            /// with the square of the list length.
            /// </summary>
            public bool Equals(List<T> x, List<T> y) {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;
                // Each item must occur equally often in both lists, so [1,1,2] and [1,2,2] differ.
                return x.Count == y.Count && x.All(item =>
                    x.Count(i => _itemEqualityComparer.Equals(i, item)) ==
                    y.Count(i => _itemEqualityComparer.Equals(i, item)));
            }
            /// <summary>
            /// The item hashes are sorted before they are summed, so list order does not change the
            /// hash, which matches Equals; overflow wraps inside the unchecked block.
            /// </summary>
            public int GetHashCode(List<T> list) {
                int hash = 17;
                foreach (int h in list.Select(x => _itemEqualityComparer.GetHashCode(x)).OrderBy(h => h)) {
                    unchecked { hash += 31 * h; }
                }
                return hash;
            }
        }
    }
}
