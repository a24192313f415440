using System.Collections.Generic;

namespace OblaVio.MathUtilities
{
    public static class PairExtensions
    {
        /// <summary>
        /// Every unordered pair of distinct positions of the list, each once, in list order:
        /// (l[0], l[1]), (l[0], l[2]), ..., (l[1], l[2]), ... An element is never paired with itself.
        /// </summary>
        public static IEnumerable<(T, T)> GetAllPairs<T>(this IReadOnlyList<T> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = i + 1; j < items.Count; j++)
                {
                    yield return (items[i], items[j]);
                }
            }
        }
    }
}
