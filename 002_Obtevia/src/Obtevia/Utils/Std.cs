using System;
using System.Collections.Generic;

namespace Obtevia.Utils
{
    /// <summary>
    /// Small helpers in the spirit of the C++ standard library: swaps, min/max and one-line
    /// enumerables.
    /// </summary>
    public static class Std
    {
        public static IEnumerable<T> Enumerate<T>(params T[] items) => items;

        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static List<T> ToList<T>(params T[] items) => new List<T>(items);

        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            (a, b) = (b, a);
        }

        public static void Swap<T>(IList<T> list, int i, int j)
        {
            (list[i], list[j]) = (list[j], list[i]);
        }

        public static T Max<T>(T a, T b) where T : IComparable<T> => a.CompareTo(b) >= 0 ? a : b;

        public static T Min<T>(T a, T b) where T : IComparable<T> => a.CompareTo(b) <= 0 ? a : b;

        /// <summary>
        /// Returns the value stored under key, creating and storing it with creator first when
        /// the key is absent.
        /// </summary>
        public static TValue GetValueCreateIfNotExist<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> creator)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = creator(key);
                dictionary.Add(key, value);
            }
            return value;
        }

        /// <summary>
        /// Adds one to the count under key (missing keys count from zero) and returns the new count.
        /// </summary>
        public static int Increment<TKey>(this IDictionary<TKey, int> counter, TKey key)
        {
            counter.TryGetValue(key, out var count);
            counter[key] = ++count;
            return count;
        }
    }
}
