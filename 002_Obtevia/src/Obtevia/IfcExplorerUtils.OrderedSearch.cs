/*
 * Builds search results over IFC models for a free-text query. GetParentOverview maps a parent key
 * to the visible products beneath it across all models, and that map is passed back into
 * OrderedSearchV2 as parentOverview. OrderedSearchV2 runs its stages in order (whole-phrase
 * search, fixed filter items, property name-and-value search, per-word search) and can return
 * early after some of them. Otherwise it combines the per-word and fixed results into filter
 * combinations, scores each against the query, and returns them best first without duplicate
 * lists. PropValAndNameSearch reads the first word as a property name and the rest as a value or
 * numeric range, and AddProps matches that against the per-model property data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.ProductPredicates;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Products are keyed by the string GetParents builds from their direct parent, so the key
        /// decides grouping rather than the parent guid itself.
        /// </summary>
        public static async Task<Dictionary<string, HashSet<ModelProductReference>>> GetParentOverview(IEnumerable<Model> models)
        {
            List<(string parent, List<ModelProductReference> products)> overview = new List<(string parent, List<ModelProductReference> products)>();
            foreach (var model in models)
            {
                // One ScopeFilter instance is shared by every type, parent and ancestor lookup for
                // this model.
                var emptyScopeFilter = new ScopeFilter();
                var declarationTable = await model.GetDeclarationTable();
                var relationTable = await model.GetRelationTable();

                // Only visible products whose direct parent is not QGuid.Empty are kept, so
                // products without a parent never appear in the overview.
                var overviewForModel = (from guid in declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, emptyScopeFilter)
                    where declarationTable.IsVisible(guid)
                          && relationTable.GetParent(guid, emptyScopeFilter) != QGuid.Empty
                    select new {
                        // GetParent is evaluated again here rather than reused from the where
                        // clause.
                        guid, parent = GetParents(relationTable.GetParent(guid, emptyScopeFilter),
                            emptyScopeFilter, declarationTable, relationTable)
                    }
                    into duo
                    group duo by duo.parent
                    into grp
                    select (grp.Key, grp.Select(it => new ModelProductReference(model, it.guid)).ToList()));

                overview.AddRange(overviewForModel);
            }

            // A key found in several models gets one set holding references from every model, and
            // the HashSet drops repeated references.
            return overview.GroupBy(duo => duo.Item1).ToDictionary(grp => grp.Key,
                grp => grp.SelectMany(it => it.Item2).ToHashSet());
        }

        public static async Task<List<List<FilterInfo>>> OrderedSearchV2(string search, IEnumerable<Model> models,
            ScopeFilters scopeFilters, List<FixedSearchItem> fixedSearchItems,
            Dictionary<string, HashSet<ModelProductReference>> parentOverview,
            Dictionary<Model, SearchPropData> propData)
        {
            // The query is trimmed first so that the emptiness checks, the word split and scoring
            // all see the same text.
            search = search.Trim();
            var fullSearch = new List<List<FilterInfo>>();
            if (!string.IsNullOrEmpty(search))
            {
                // SearchOnFull runs only for non-empty text; otherwise fullSearch stays an empty
                // list.
                fullSearch = await SearchOnFull(search, models, scopeFilters, parentOverview, propData);
            }

            await TaskYielder.Yield();

            // Removing empty entries and applying Distinct means "wall  wall door" yields wall and
            // door; an empty query yields no words.
            var words = search.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToArray();
            // This dictionary is passed to every CalculateScore call in this search, so whatever
            // it holds carries across combinations.
            var scores = new Dictionary<FilterInfo, int>();

            // A single-word query with no fixed items ends here: each whole-phrase result list is
            // scored and returned best first, and no per-word or property search runs.
            if (words.Count() == 1 && fixedSearchItems.IsNullOrEmpty())
            {
                return fullSearch.Select(s => (s, score: CalculateScore(s.ToArray(), search, words, scores)))
                    .OrderByDescending(duo => duo.score).Select(list => list.s).ToList();
            }

            var fixedSearch = await SearchOnFixed(fixedSearchItems, models, scopeFilters);

            // it is intended that all filters are returned if the search field is empty
            if (search == null || search == "")
            {
                // An empty query has zero words, so it skips the single-word exit and lands here,
                // returning the fixed results as one list.
                return new List<List<FilterInfo>>() { fixedSearch };
            }

            await TaskYielder.Yield();
            var propResults = await PropValAndNameSearch(models, scopeFilters, words, propData);
            // Without fixed items, any property match ends the search and is returned as one list.
            if (fixedSearchItems.IsNullOrEmpty() && !propResults.IsNullOrEmpty())
            {
                return new List<List<FilterInfo>>() { propResults.ToList() };
            }

            await TaskYielder.Yield();


            var results = new List<List<FilterInfo>>();

            // Stop words and one-letter words are skipped, and each remaining word gets its own
            // result list, searched without guid matching.
            foreach (var word in words.Except(SmallStopWordsList).ToList())
            {
                if (word.Length >= 2)
                {
                    var xx = await Search(word, models, scopeFilters, parentOverview, doGuidSearch: false, propData);
                    results.Add(xx);
                }
            }

            await TaskYielder.Yield();

            var valsPerFilterType = new Dictionary<string, List<string>>();
            // valsPerFilterType starts empty, is filled by GetValuesPerFilterType, then handed to
            // Combinations.
            await GetValuesPerFilterType(models, valsPerFilterType, propData);

            // With fixed results, they and the flattened whole-phrase results join the per-word
            // lists as inputs to Combinations; without fixed results the whole-phrase lists are
            // added afterwards as ready-made combinations instead.
            if (!fixedSearch.IsNullOrEmpty())
            {
                results.Add(fixedSearch);
                if (!fullSearch.IsNullOrEmpty())
                {
                    results.Add(fullSearch.SelectMany(item => item).ToList());
                }
            }

            var combos = (await Combinations(results, valsPerFilterType, words.ToList(), models)).ToList();
            await TaskYielder.Yield();

            if (!fullSearch.IsNullOrEmpty() && fixedSearch.IsNullOrEmpty())
            {
                foreach (var filterInfos in fullSearch)
                {
                    combos.Add(filterInfos.ToArray());
                }
            }

            // Each score goes into a preallocated array at the same index as its combination; the
            // loop awaits a yield at i = 0, 100, 200 and so on.
            var combosWithScore = new (FilterInfo[] arr, int score)[combos.Count()];

            for (var i = 0; i < combos.Count(); i++)
            {
                if (i % 100 == 0)
                    await TaskYielder.Yield();
                var score = CalculateScore(combos[i], search, words, scores);
                combosWithScore[i] = (combos[i], score);
            }

            await TaskYielder.Yield();
            // OrderByDescending is stable and Distinct keeps the first occurrence under
            // ListEqualityComparer, so a duplicated list survives as its highest-scored copy.
            return combosWithScore.OrderByDescending(it => it.score).Select(item => item.arr.ToList())
                .Distinct(IEnumerableExtensions.ListEqualityComparer<FilterInfo>.Default).ToList();
        }

        /// <summary>
        /// Accepts only a whole-string match of optional digits, one of '-', '&lt;', '&gt;',
        /// then digits, such as "2-8", "&lt;5" or "&gt;3"; decimals and spaces are rejected.
        /// </summary>
        static bool IsValidForRangeSearch(string val)
        {
            // Regex.Match returns the first occurrence anywhere in the string, so the comparison
            // with val is what rejects surrounding text: "a2-8" contains the match "2-8" but
            // fails.
            var match = Regex.Match(val, @"\d*[-<>]\d+");
            return match.ToString() == val && match.Success;
        }

        /// <summary>
        /// Callers pass at least one word, since words[0] is read; the first word is the property
        /// name and the rest, joined by spaces, is the value text.
        /// </summary>
        static async Task<IEnumerable<FilterInfo>> PropValAndNameSearch(IEnumerable<Model> models, ScopeFilters scopeFilters,
            string[] words, Dictionary<Model, SearchPropData> propData)
        {
            var propResults = new List<FilterInfo>();
            foreach (var model in models)
            {
                var propTable = await model.GetPropertyTable();
                var declarationTable = await model.GetDeclarationTable();

                var name = words[0];
                string possibleValue = string.Join(" ", words.Skip(1));
                // A range value replaces string matching for this model: "height 2-8" gives min 2
                // and max 8, "height -8" leaves min at float.MinValue, "<5" sets only max and ">3"
                // only min.
                if (IsValidForRangeSearch(possibleValue))
                {
                    float min = float.MinValue;
                    float max = float.MaxValue;

                    if (possibleValue.Contains('-'))
                    {
                        var vals = possibleValue.Split('-');
                        // An empty part before '-' means no lower bound.
                        if (vals.First() != "")
                            min = float.Parse(vals.First());
                        max = float.Parse(vals.Last());
                    }
                    else if (possibleValue.StartsWith('<'))
                    {
                        max = float.Parse(new string(possibleValue.Skip(1).ToArray()));
                    }
                    else if (possibleValue.StartsWith('>'))
                    {
                        min = float.Parse(new string(possibleValue.Skip(1).ToArray()));
                    }

                    // The range is searched in both double and integer properties under that name,
                    // and the continue skips the AddProps matching below.
                    var searchItem = new FixedSearchItem("", name, min, max);
                    propResults.AddRange(RangeSearchInDoubles(searchItem, model, propTable, declarationTable));
                    propResults.AddRange(RangeSearchInIntegers(searchItem, model, propTable, declarationTable));

                    continue;
                }

                // Otherwise each kind of grouped property data is matched in turn against the
                // words; propData must hold an entry for every model.
                AddProps(propData[model].StringPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].CompactStringPropertiesGroupedByPath, propResults, model, declarationTable,
                    words);
                AddProps(propData[model].BoolPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].LogicalPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].DoublePropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].IntPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].CompoundPlaneAnglePropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].ComplexNumberPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].BoolListPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].StringListPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].IntListPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].DoubleListPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].SelectPropertiesGroupedByPath, propResults, model, declarationTable, words);
                AddProps(propData[model].SelectListPropertiesGroupedByPath, propResults, model, declarationTable, words);
            }
            
            // Hits with the same value and filter type, from any model or property kind, become
            // one FilterInfo with their product references concatenated; FppId and Unit come from
            // the first hit in the group.
            return propResults.GroupBy(t => (t.FilterValue, t.FilterType)).Select(grp => new FilterInfo()
            {
                FilterType = grp.Key.FilterType, FilterValue = grp.Key.FilterValue, FppId = grp.First().FppId,
                ProductRefs = grp.SelectMany(it => it.ProductRefs).ToList(), Unit = grp.First().Unit
            });
        }

        /// <summary>
        /// Appends one FilterInfo per distinct matching value for each property path whose name
        /// matches the leading words.
        /// </summary>
        static void AddProps<T>(
            List<(FullPropertyPathId path, IEnumerable<(QGuid cptGuid, T val)> values)> propsGroupedByPath,
            List<FilterInfo> propResults, Model model, DeclarationTableState declarationTable, string[] words)
        {
            foreach (var (path, values) in propsGroupedByPath)
            {
                string possibleValue = "";
                
                // When the name starts with the first word, ignoring case, more words are added
                // while the name still starts with the phrase, using the default case-sensitive
                // comparison; for name "Fire Rating" and words Fire, Rating, 2h, wordCounter ends
                // at 1 and the value text is "2h".
                if (path.Name().StartsWith(words.First(), StringComparison.OrdinalIgnoreCase))
                {
                    var curWord = words[0];
                    var wordCounter = 0;
                    for (var i = 1; i < words.Count(); i++)
                    {
                        curWord += " " + words[i];
                        if (!path.Name().StartsWith(curWord))
                        {
                            break;
                        }

                        wordCounter = i;
                    }

                    // If the name consumes every word there is no value text and the path is
                    // skipped; with a single-word query wordCounter stays 0, so a name starting
                    // with that word is always skipped here.
                    if (wordCounter == words.Count() - 1)
                    {
                        continue;
                    }

                    possibleValue = string.Join(" ", words.Skip(wordCounter + 1));
                } else if (path.Name().Contains(words.First(), StringComparison.OrdinalIgnoreCase))
                {
                    // A name containing the first word elsewhere treats all remaining words as the
                    // value; with one word that is the empty string, which every value contains.
                    possibleValue = string.Join(" ", words.Skip(1));
                }
                else
                {
                    continue;
                }

                // Values are matched by their ToString text, ignoring case, and each distinct
                // value yields one FilterInfo carrying the guids of the components holding it.
                propResults.AddRange(values
                    .Where(v => v.val.ToString().Contains(possibleValue, StringComparison.OrdinalIgnoreCase))
                    .GroupBy(val => val.val).Select(grp => new FilterInfo(model, declarationTable, path, grp.Key, grp.Select(v => v.cptGuid))));
            }
        }
    }
}
