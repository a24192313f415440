/*
 * Hashes a sequence with or without regard to element order, and compares two sequences as
 * multisets. The order-independent hash splits each element hash into three bit fields and
 * combines them with XOR, addition and multiplication, none of which depend on the order of the
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia {
    public static class HashAndCompareExtensions {
        public static int GetOrderIndependentHashCode<T>(this IEnumerable<T> source) {
            int part1 = 0;
            int part2 = 0;
            int i = 17;
            foreach (T element in source) {
                var h = element.GetHashCode();
                var firstPart = h >> 22;                  // 1024 buckets
                var secondPart = (h << 10) >> 21;         // 2048 buckets
                var finalPart = (h << 21) >> 21;          // 2048 buckets
                part1 ^= firstPart;
                part2 += secondPart;
                // Skipping zero fields keeps a single element from zeroing the whole product.
                if (finalPart != 0) {
                    i *= finalPart;
                }
            }

            // Example: one element with hash 0x00400801 yields fields 1, 1 and 1, so the result is
            // (1 << 22) + (1 << 10) + (17 - 17) = 4195328.
            part1 %= 1024;
            part2 %= 2048;
            i -= 17;
            i %= 2048;
            return (part1 << 22) + (part2 << 10) + i;
        }

        public static int GetOrderDependentHashCode<T>(this IEnumerable<T> source) {
            HashCode hashCode = new HashCode();
            foreach (var element in source) {
                hashCode.Add(element);
            }
            return hashCode.ToHashCode();
        }

        public static bool ScrambledEquals<T>(this IEnumerable<T> thisList, IEnumerable<T> otherList) {
            var dictionary = new Dictionary<T, int>();
            foreach (var item in thisList) {
                if (dictionary.ContainsKey(item)) {
                    dictionary[item]++;
                }
                else {
                    dictionary[item] = 1;
                }
            }
            foreach (var item in otherList) {
                if (dictionary.ContainsKey(item)) {
                    dictionary[item]--;
                }
                else {
                    return false;
                }
            }
            // A leftover nonzero count means the multiplicities differ; for example, [1,1,2]
            // against [1,2] leaves 1 for key 1 and gives false.
            return dictionary.Values.All(c => c == 0);
        }
    }
}
