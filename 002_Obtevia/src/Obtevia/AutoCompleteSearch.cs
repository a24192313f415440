/*
 * Builds the pool of search suggestions from every loaded model and ranks candidates for a typed
 * word. GetAutoCompleteList collects type names, model names, classifications, materials and
 * property values. AddSplitted breaks them on separators, and GetAllAutocompleteValues merges
 * entries that differ only in spaces or letter case. GetAutoCompleteSuggestions tries prefix and
 * substring matches first. Only when both find nothing does it fall back to fuzzy ranking built
 * from LongestCommonSubsequence, EditDistance and LevenshteinDistance. All members are static and
 * keep no state between calls.
 */
using Obtevia.Library;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public class AutoCompleteSearch
    {
        /// <summary>
        /// Equality ignores spaces and letter case, so "Fire Wall" equals "firewall"; GetHashCode
        /// hashes the same normalized text, which keeps Distinct and hash sets consistent with
        /// Equals.
        /// </summary>
        public class MyAutoCompleteString : IEquatable<MyAutoCompleteString>
        {
            public string Text { get; set; }
            public MyAutoCompleteString(string text)
            {
                Text = text;
            }

            public override bool Equals(object obj)
            {
                return (obj is MyAutoCompleteString other) &&
                       Text.Replace(" ", "").ToLower() == other.Text.Replace(" ", "").ToLower();
            }

            public bool Equals(MyAutoCompleteString other)
            {
                return Text.Replace(" ", "").ToLower() == other.Text.Replace(" ", "").ToLower();
            }

            public override int GetHashCode()
            {
                return HashCode.Combine(Text.Replace(" ", "").ToLower());
            }
        }

        /// <summary>
        /// Keys of the dictionary returned by GetAutoCompleteSuggestions; a key is present only
        /// when its list has entries.
        /// </summary>
        public enum AutoCompleteType
        {
            Default,
            Fuzzy,
            Contains
        }

        /// <summary>
        /// Dynamic-programming edit distance: d[i, j] is the cheapest way to turn the first i
        /// characters of s into the first j of t, where each insert, delete or substitute costs 1.
        /// For example, "kitten" to "sitting" gives 3.
        /// </summary>
        public static int LevenshteinDistance(string s, string t)
        {
            var n = s.Length;
            var m = t.Length;
            var d = new int[n + 1, m + 1];

            // Step 1
            if (n == 0) return m;
            if (m == 0) return n;

            // Step 2
            for (var i = 0; i <= n; d[i, 0] = i++) { }

            for (var j = 0; j <= m; d[0, j] = j++) { }

            // Step 3
            for (var i = 1; i <= n; i++)
            {
                //Step 4
                for (var j = 1; j <= m; j++)
                {
                    // Step 5
                    var cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

                    // Step 6
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                }
            }
            // Step 7
            return d[n, m];
        }

        /// <summary>
        /// Scores the typed text against the best-matching part of an entry rather than the whole
        /// entry. It tries each occurrence of the first typed character and keeps the start with
        /// the longest run of matching characters. It cuts the entry there and compares only as
        /// many entry characters as were typed, so trailing text costs nothing. Trace: "wal"
        /// against "curtain wall" starts at index 8, slices "wall", compares "wal" with "wal" and
        /// returns 0.
        /// </summary>
        public static int EditDistance(string userTyped, string fullEntry)
        {
            if (userTyped.Length == 0)
            {
                return 0;
            }
            var sliceStart = fullEntry.IndexOf(userTyped[0]);
            // if we don't contain the first letter of user input, we are infinitely far away
            if (sliceStart < 0)
            {
                return Int32.MaxValue;
            }
            var retStart = sliceStart;
            var sliceMatchLength = 0;
            int fullEntryLength;
            int currentSliceMatch;
            int slicedEntryIdx;

            // purpose of this loop is to find the position in the full entry where the user input matches best
            while (true)
            {
                // getting full entry starting from the first letter of the user input
                fullEntryLength = fullEntry.Length - sliceStart;
                currentSliceMatch = 1;
                // iterate of the new sliced version of the fullEntry
                // if they are equal (Rock == Rock), take running track of how long it was a match, and move forward from there
                // if they are not equal -> check if we have a new best (most letters correctly matched of the fullEntry) starting position
                // move the sliced point forward, if we are no where to be found, current best effort will be returned from this func call
                slicedEntryIdx = 1;
                for (; slicedEntryIdx < fullEntryLength; slicedEntryIdx++)
                {
                    // A run ends when all typed characters are used or at the first mismatch. The
                    // longest run so far and its start are recorded, and the search jumps to the
                    // next occurrence of the first typed character.
                    if (slicedEntryIdx == userTyped.Length || userTyped[slicedEntryIdx] != fullEntry[slicedEntryIdx + sliceStart])
                    {
                        if (currentSliceMatch > sliceMatchLength)
                        {
                            sliceMatchLength = currentSliceMatch;
                            retStart = sliceStart;
                        }
                        sliceStart = fullEntry.IndexOf(userTyped[0], sliceStart + 1);
                        currentSliceMatch = 0;
                        break;
                    }
                    currentSliceMatch++;
                }
                // Stops when a slice reached the end of the entry without a mismatch, or when
                // IndexOf found no further occurrence and returned -1.
                if (slicedEntryIdx == fullEntryLength || sliceStart <= 0)
                {
                    break;
                }
            }

            // A run that reached the end of the entry never passed through the mismatch branch, so
            // it is checked for being the best here.
            if (slicedEntryIdx == fullEntryLength && currentSliceMatch > sliceMatchLength)
            {
                retStart = sliceStart;
            }

            if (retStart > 0)
            {
                fullEntry = fullEntry.Substring(retStart);
            }

            var m = userTyped.Length;
            // Only the first m entry characters are compared; if the slice is shorter, the missing
            // characters count as extra edits.
            var n = Math.Min(m, fullEntry.Length);

            var currRow = new int[m + 1, n + 1];

            // initialize rows
            for (int i = 0; i <= m; i++)
            {
                currRow[i, 0] = i;
            }

            // initialize columns
            for (int i = 0; i <= n; i++)
            {
                currRow[0, i] = i;
            }

            for (var i = 1; i <= n; i++)
            {
                for (var j = 1; j <= m; j++)
                {
                    // 1. consider last characters of both sequences same
                    if (userTyped[j - 1] == fullEntry[i - 1])
                    {
                        currRow[j, i] = currRow[j - 1, i - 1];
                    }
                    else
                    {
                        // One edit is added to the cheapest of the three neighbouring cells:
                        // dropping a typed character, skipping an entry character, or substituting
                        // one.
                        currRow[j, i] = Math.Min(currRow[j - 1, i] + 1,
                                            Math.Min(currRow[j, i - 1] + 1, currRow[j - 1, i - 1] + 1));
                    }
                }
            }
            return currRow[m, n];
        }

        /// <summary>
        /// Returns the length of the longest subsequence both strings share, with characters in the
        /// same order but not necessarily adjacent. lcs[i, j] holds that length for the first i and
        /// j characters; for example, "abcde" and "ace" give 3.
        /// </summary>
        public static int LongestCommonSubsequence(string s1, string s2)
        {
            int i, j, retInt, lcsLength;
            var n1 = s1.Length;
            var n2 = s2.Length;

            //Setting up arrays
            int[] arr2DFake = new int[(n1 + 1) * (n2 + 1)];
            int[,] lcs = new int[n1 + 1, n2 + 1];

            //Filling first array
            for (i = 0; i <= n1; i++)
            {
                lcs[i, 0] = arr2DFake[(i * ((n2 + 1) + 0))];
            }

            //Calculate length of LCS
            for (i = 1; i <= n1; i++)
            {
                for (j = 1; j <= n2; j++)
                {
                    if (s1[i - 1] == s2[j - 1])
                    {
                        lcs[i, j] = lcs[i - 1, j - 1] + 1;
                    }
                    else
                    {
                        lcs[i, j] = Math.Max(lcs[i - 1, j], lcs[i, j - 1]);
                    }
                }
            }

            lcsLength = lcs[n1, n2];

            //Reconstructing LCS
            char[] ret = new char[lcsLength];

            i = n1;
            j = n2;
            //Starting from LCS length and going back
            retInt = lcsLength - 1;
            while (retInt >= 0)
            {
                //Compare chars in both arrays going backwards
                //When they are same, then this char is component of LCS
                if (s1[i - 1] == s2[j - 1])
                {
                    ret[retInt] = s1[i - 1];
                    i--;
                    j--;
                    retInt--;
                }
                //Else compare two LCS value from past (longest)
                //If left one is longer, then we will take it's direction and go there
                //If top is longer, then we take it's direction
                else if (lcs[i, j - 1] > lcs[i - 1, j])
                {
                    j--;
                }
                else
                {
                    i--;
                }
            }
            return lcsLength;
        }

        /// <summary>
        /// Drops one trailing character when it is not an ASCII letter or digit, so "Wall," becomes
        /// "Wall" but "Wall,," becomes "Wall,". Null or empty input yields an empty string.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            if (str.IsNullOrEmpty())
            {
                return "";
            }

            var lastLetter = str.Last();
            if (lastLetter >= '0' && lastLetter <= '9' || (lastLetter >= 'A' && lastLetter <= 'Z') || (lastLetter >= 'a' && lastLetter <= 'z'))
            {
                return str;
            }
            else
            {
                return str.Remove(str.Length - 1);
            }
        }

        /// <summary>
        /// Creates list to auto suggest words for searching from
        /// </summary>
        public async static Task<HashSet<string>> GetAutoCompleteList(ScopeFilters scopeFilters)
        {
            var models = Session.AllModels;
            var autoCompleteVals = new List<string>();

            foreach (var model in models)
            {
                // adds all subtypes from IfcProduct
                autoCompleteVals.AddRange(ObjectInfo.GetObjectDefInfo(IfcObjectDefinitionEnum.IfcProduct).AllDescendants.Select((subType) => subType.AsIfcObjectDefinitionEnum.ToString()));

                // add model name, static values
                autoCompleteVals.Add(model.Name);

                // registers all classifications from file
                var classifications = await model.GetClassificationSystem();
                // Each classification is offered as its identification and name joined by a space;
                // AddSplitted later also adds the separate words.
                autoCompleteVals.AddRange(classifications.GetAllClassifications().Select(item => item.Key.Identification + " " + item.Key.Name));

                var materials = await model.GetMaterials();
                autoCompleteVals.AddRange(materials.Materials.Select((m) => m.Name));
                autoCompleteVals.AddRange(materials.MaterialLayerSets.Select((m) => m.Name));
            }

            // Property name and value pairs are kept apart, so they reach the result unsplit and
            // skip the space- and case-insensitive merge. The bare values join the main list and
            // are split like everything else.
            var propNameAndVal = new HashSet<string>();
            foreach (var model in models)
            {
                foreach (var (propName, values) in (await model.GetPropertyTable()).GetAll().ToHashSet())
                {
                    foreach (var value in values.ToHashSet())
                    {
                        autoCompleteVals.Add(value);
                        propNameAndVal.Add(propName + " " + value);
                    }
                }
            }

            // ToHashSet first drops exact duplicates, such as the IfcProduct type names added once
            // per model.
            var ret = GetAllAutocompleteValues(AddSplitted(autoCompleteVals.ToHashSet()));
            ret.UnionWith(propNameAndVal);
            return ret;
        }

        /// <summary>
        /// Splits every value containing a space, colon, underscore, hyphen, slash or comma, trims
        /// each piece with RemoveSpecialCharacters, and adds the pieces to the given set, which is
        /// changed in place and returned. Each separator splits the original value on its own, so
        /// "A_B C" yields "A_B" and "C" from the space, and "A" and "B C" from the underscore.
        /// </summary>
        private static HashSet<string> AddSplitted(HashSet<string> values)
        {
            var newValues = new List<string>();
            newValues.AddRange(values.Where(val => val.Contains(" ")).SelectMany(val => val.Split(' ')));
            newValues.AddRange(values.Where(val => val.Contains(":")).SelectMany(val => val.Split(':')));
            newValues.AddRange(values.Where(val => val.Contains("_")).SelectMany(val => val.Split('_')));
            newValues.AddRange(values.Where(val => val.Contains("-")).SelectMany(val => val.Split('-')));
            newValues.AddRange(values.Where(val => val.Contains("/")).SelectMany(val => val.Split('/')));
            newValues.AddRange(values.Where(val => val.Contains(",")).SelectMany(val => val.Split(',')));
            var fixedClean = newValues.Distinct().Select((str) => RemoveSpecialCharacters(str));

            if (!fixedClean.IsNullOrEmpty())
            {
                values.UnionWith(fixedClean);
            }

            return values;
        }

        /// <summary>
        /// Merges values that differ only in spaces or case, such as "FireWall" and "fire wall".
        /// Distinct keeps the first one met, so the surviving spelling follows the set's
        /// enumeration order.
        /// </summary>
        public static HashSet<string> GetAllAutocompleteValues(HashSet<string> valuesPerCategory)
        {
            return valuesPerCategory
                .Select((val) => new MyAutoCompleteString(val))
                .Distinct()
                .Select((autocompStr) => autocompStr.Text).ToHashSet();
        }

        /// <summary>
        /// Ranks suggestions in stages and returns as soon as a stage finds anything. Default holds
        /// up to 10 case-insensitive prefix matches, shortest first. Contains holds up to 2
        /// shortest substring matches not already under Default. Empty lists are removed.
        /// </summary>
        public static async Task<Dictionary<AutoCompleteType, List<string>>> GetAutoCompleteSuggestions(HashSet<string> values, string word, ScopeFilters scopeFilters)
        {
            var ret = new Dictionary<AutoCompleteType, List<string>>();
            ret[AutoCompleteType.Default] = values.Where(val => val.StartsWith(word, StringComparison.OrdinalIgnoreCase))
                .OrderBy(val => val.Length)
                .Take(10)
                .ToList();

            ret[AutoCompleteType.Contains] = values.Except(ret[AutoCompleteType.Default])
                .Where(val => val.Contains(word, StringComparison.OrdinalIgnoreCase))
                .OrderBy(val => val.Length)
                .Take(2)
                .ToList();

            if (ret[AutoCompleteType.Default].IsNullOrEmpty())
            {
                ret.Remove(AutoCompleteType.Default);
            }
            if (ret[AutoCompleteType.Contains].IsNullOrEmpty())
            {
                ret.Remove(AutoCompleteType.Contains);
            }

            if (!ret.IsNullOrEmpty())
            {
                return ret;
            }

            // This fuzzy stage runs only when no value contains the word. A candidate needs more
            // than 3 characters in common order and an EditDistance below 5. Candidates are
            // ordered by EditDistance plus half the Levenshtein distance, using integer division:
            // distances 1 and 7 give 1 + 3 = 4.
            var rest = values.Where(
                    val => LongestCommonSubsequence(val.ToLower(), word.ToLower()) > 3 && EditDistance(word.ToLower(), val.ToLower()) < 5)
                .Select(
                    val => new { val, score = EditDistance(word.ToLower(), val.ToLower()) + LevenshteinDistance(word.ToLower(), val.ToLower()) / 2 })
                .OrderBy(val => val.score)
                .Select(val => val.val)
                .Take(10)
                .ToList();

            if (!rest.IsNullOrEmpty())
            {
                ret[AutoCompleteType.Fuzzy] = rest;
            }

            // The result is an empty dictionary when no stage matches.
            return ret;
        }
    }
}
