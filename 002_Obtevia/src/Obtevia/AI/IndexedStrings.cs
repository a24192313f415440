/*
 * Gives each distinct string a dense index by sorted order, so the index depends only on the set
 * of strings and not on input order; for example, b, a, b maps a to 0 and b to 1, and an unknown
 * string gets -1.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.AI
{
    public class IndexedStrings
    {
        public readonly Dictionary<string, int> Mapping = new();

        public IndexedStrings(IEnumerable<string> strings)
        {
            // Repeated strings are dropped first, so indices run from 0 to Length-1 without
            // gaps.
            var uniqueKeys = strings.Distinct().OrderBy((str) => str);
            var i = 0; 
            foreach (var key in uniqueKeys)
            {
                Mapping[key] = i;
                ++i;
            }
        }

        public int Length => Mapping.Count;

        public int Index(string s)
        {
            if (Mapping.TryGetValue(s, out var index))
            {
                return index;
            }
            return -1;
        }
    }
}
