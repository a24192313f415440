/*
 * Builds search hits as FilterInfo items, each naming a filter type, a value and the model
 * products that match. Search gathers hits from six sources, and SearchOnFull groups them into
 * candidate lists. CalculateScore rates those lists through a score cache the caller passes in, so
 * it can be shared across calls. SearchWithFixedFilterType searches one filter type and merges
 * hits that share type and value. The AddProperties overloads turn property hits into FilterInfo
 * items and union them into a caller-owned set, loading the model tables once before looping.
 */
using Newtonsoft.Json;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.Library.MaterialTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.IfcQueryUtils;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Property hits arrive keyed by property path; every distinct value of that path becomes
        /// one FilterInfo whose products are the guids holding that value.
        /// </summary>
        private static async Task AddProperties<T>(HashSet<FilterInfo> results, Model model, List<(FullPropertyPathId key, IEnumerable<(QGuid guid, T stateValue)> grouping)> items, ScopeFilter scopeFilter, Obtevia.MicroIfc.PropertyTable.BucketEnum bucketType)
        {
            var declarationTable = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            var unitTable = await model.GetUnits();

            foreach (var (key, grouping) in items)
            {
                // The last path segment serves as the filter type, so two paths ending in the same
                // segment yield the same type name.
                var filterType = key.Info.Path.Last();
                // Values are grouped by their string form, so values with equal ToString output
                // merge. The unit is read from the value text first and falls back to the path's
                // default unit only when that reading is null. Because results is a set, items
                // equal to ones already present are not added twice.
                results.UnionWith(
                    from grp in grouping
                    .GroupBy(val => val.stateValue.ToString())
                    select new FilterInfo
                    {
                        FilterType = filterType,
                        FilterValue = grp.Key.ToString(),
                        ProductRefs = GetProducts(grp.Select(i => i.guid).ToList(), model, declarationTable, relationTable, scopeFilter),
                        Unit = GetUnit(grp.Key) is var unitFromValue && !unitFromValue.IsNull ? unitFromValue : IfcQueryUtils.DefaultUnit(key, unitTable),
                        FppId = key,
                    }
                );
            }
        }

        /// <summary>
        /// Mirror of the overload above: hits arrive keyed by value, and each property path holding
        /// that value becomes one FilterInfo named after the path.
        /// </summary>
        private static async Task AddProperties<T>(HashSet<FilterInfo> results, Model model, List<(T key, IEnumerable<(QGuid guid, FullPropertyPathId fppId)> grouping)> items, ScopeFilter scopeFilter, Obtevia.MicroIfc.PropertyTable.BucketEnum bucketType)
        {
            var declarationTable = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();

            foreach (var (key, grouping) in items)
            {
                // Read once per value and shared by every path group below, since it depends only
                // on the value.
                var unit = GetUnit(key);
                results.UnionWith(
                    from grp in grouping
                    .GroupBy(v => v.fppId)
                    select new FilterInfo
                    {
                        FilterType = grp.Key.Name(),
                        FilterValue = key.ToString(),
                        FppId = grp.Key,
                        Unit = unit,
                        ProductRefs = GetProducts(grp.Select(i => i.guid).ToList(), model, declarationTable, relationTable, scopeFilter),
                    }
                );
            }
        }

        /// <summary>
        /// Concatenates the six searches in this order with no de-duplication, so a hit found by
        /// two sources appears twice.
        /// </summary>
        public static async Task<List<FilterInfo>> Search(
            string search,
            IEnumerable<Model> models,
            ScopeFilters scopeFilters,
            Dictionary<string, HashSet<ModelProductReference>> parentOverview,
            bool doGuidSearch,
            Dictionary<Model, SearchPropData> propData
        )
        {
            var results = new List<FilterInfo>();

            results.AddRange(await SearchInDeclarationTables(search, models, scopeFilters, doGuidSearch));
            results.AddRange(await SearchInPropertyTable(search, models, scopeFilters, propData));
            results.AddRange(await SearchInModels(models, search, scopeFilters));
            results.AddRange(await SearchInClassifications(search, models, scopeFilters, false));
            results.AddRange(await SearchInMaterials(search, models, scopeFilters, false));
            results.AddRange(await SearchInParents(search, parentOverview, scopeFilters));

            return results;
        }

        /// <summary>
        /// Returns candidate lists: one per filter type with all its hits, plus one single-item
        /// list per hit whose cleaned-up value equals the search text, ignoring case.
        /// </summary>
        private static async Task<List<List<FilterInfo>>> SearchOnFull(
            string search,
            IEnumerable<Model> models,
            ScopeFilters scopeFilters,
            Dictionary<string, HashSet<ModelProductReference>> parentOverview,
            Dictionary<Model, SearchPropData> propData
        )
        {
            var result = await Search(search, models, scopeFilters, parentOverview, true, propData);

            var filtersWithSameType = result
                .GroupBy(s => s.FilterType)
                .Select(grp => grp.ToList())
                .ToList();

            var filtersWithSameValue = result
                .Where(item => CleanUpCategoryName(item.FilterValue).Equals(search, StringComparison.OrdinalIgnoreCase))
                .Select(it => new List<FilterInfo> { it })
                .ToList();

            // A type group holding only an exact-match hit equals that hit's single-item list, so
            // Distinct keeps just one of them.
            return filtersWithSameType.Concat(filtersWithSameValue).Distinct(IEnumerableExtensions.ListEqualityComparer<FilterInfo>.Default).ToList();
        }

        /// <summary>
        /// Scores a candidate list against the search words. Item scores are cached in scores, so
        /// an item shared by several lists is scored once. Example: items scoring 7 and 4 with two
        /// words give 11 / 2 = 5 by integer division, plus 10 because item count equals word count,
        /// so 15.
        /// </summary>
        private static int CalculateScore(FilterInfo[] searchItems, string searchVal, string[] words, Dictionary<FilterInfo, int> scores)
        {
            // An empty or null list scores 0, which also keeps the division below from dividing by
            // zero.
            if (searchItems.IsNullOrEmpty())
            {
                return 0;
            }
            int searchScore = 0;
            foreach (var searchItem in searchItems)
            {
                if (scores.TryGetValue(searchItem, out int s))
                {
                    searchScore += s;
                    continue;
                }
                var score = CalculateSearchScore(searchItem.FilterValue, searchVal, searchItem.FilterType, words);
                scores.Add(searchItem, score);
                searchScore += score;
            }

            // Integer division, so the average is truncated.
            searchScore /= searchItems.Count();

            if (searchItems.Count() == words.Count())
            {
                searchScore += 10;
            }

            // A single item that covers every word earns 20 more. With words "fire" and "wall", an
            // item valued "Firewall" matches both in its value, 2 >= 2. A word found in both value
            // and type counts twice toward the total.
            if (words.Count() > 1 && searchItems.Count() == 1)
            {
                var srchResult = searchItems.First();
                IEnumerable<string> foundInValue = words.Where(word => srchResult.FilterValue.Contains(word, StringComparison.OrdinalIgnoreCase));
                IEnumerable<string> foundInType = words.Where(word => srchResult.FilterType.Contains(word, StringComparison.OrdinalIgnoreCase));

                if (foundInValue.Count() + foundInType.Count() >= words.Count())
                {
                    searchScore += 20;
                }
            }

            return searchScore;
        }

        /// <summary>
        /// Makes one hit per model whose name contains the search text, ignoring case. An empty
        /// search matches every named model, and models without a name are always skipped.
        /// </summary>
        public static async Task<List<FilterInfo>> SearchInModels(IEnumerable<Model> models, string search, ScopeFilters scopefilters)
        {
            var results = new List<FilterInfo>();

            foreach (var model in models)
            {
                if (model.Name == null || (search != string.Empty && !model.Name.Contains(search, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                var declarationTable = await model.GetDeclarationTable();
                var scopeFilter = scopefilters.GetScopeFilter(model);
                // Products are every visible IfcProduct entity inside the model's scope filter.
                results.Add(new FilterInfo
                {
                    FilterType = "Q_Model",
                    FilterValue = model.Name,
                    ProductRefs = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, scopeFilter).Where(g => TypesUtilities.IsVisible(declarationTable, g)).Select(g => new ModelProductReference(model, g)).ToList(),
                });
            }

            return results;
        }

        /// <summary>
        /// Dispatches on the filter type string; an unrecognised type falls through and returns an
        /// empty list.
        /// </summary>
        public static async Task<List<FilterInfo>> SearchWithFixedFilterType(string filterType, string searchVal, IEnumerable<Model> models, ScopeFilters scopeFilters)
        {
            List<FilterInfo> fixedItems = new List<FilterInfo>();
            if (filterType == "QCategory")
            {
                // Matches the cleaned-up names of all IfcObjectDefinitionEnum members, so a
                // category is returned even when no model holds entities of it.
                var productTypes = Enum.GetValues(typeof(IfcObjectDefinitionEnum)).Cast<IfcObjectDefinitionEnum>()
                    .Select(item => (Key: CleanUpCategoryName(item.ToString()), Value: item))
                    .Where(duo => duo.Key.Contains(searchVal, StringComparison.OrdinalIgnoreCase));

                foreach (var objDef in productTypes)
                {
                    var filterInfo = new FilterInfo()
                    {
                        FilterType = filterType,
                        FilterValue = objDef.Key,
                        ProductRefs = new List<ModelProductReference>(),
                    };
                    // One FilterInfo per category collects entities from every model, each model
                    // with its own scope filter.
                    foreach (var model in models)
                    {
                        var declarationTable = await model.GetDeclarationTable();
                        var scopeFilter = scopeFilters.GetScopeFilter(model);
                        filterInfo.ProductRefs.AddRange(declarationTable.GetAllEntitiesOfType(objDef.Value, scopeFilter).Select(g => new ModelProductReference(model, g)));
                    }
                    fixedItems.Add(filterInfo);
                }
            }
            else if (filterType == "Q_Model")
            {
                fixedItems.AddRange(await SearchInModels(models, searchVal, scopeFilters));
            }
            else if (filterType == "Q_Material")
            {
                fixedItems.AddRange(await SearchInMaterials(searchVal, models, scopeFilters, false));
            }
            else if (filterType == "Q_Classification")
            {
                fixedItems.AddRange(await SearchInClassifications(searchVal, models, scopeFilters, false));
            }
            else if (filterType == "Q_Location" || filterType == "Q_Floors" || filterType == "Q_Buildings")
            {
                // The set is shared across models, so floors below depend on hits from earlier
                // models too.
                var results = new HashSet<FilterInfo>();
                foreach (var model in models)
                {
                    if (filterType == "Q_Buildings" || filterType == "Q_Location")
                    {
                        await SearchBuildings(searchVal, results, model, scopeFilters.GetScopeFilter(model), await model.GetPropertyTable(), await model.GetDeclarationTable(), await model.GetRelationTable());
                    }

                    // For Q_Buildings, floors are searched only while no hit at all has been
                    // found, which includes hits from earlier models. Q_Location searches both
                    // buildings and floors for every model.
                    if (results.IsNullOrEmpty() || filterType == "Q_Floors" || filterType == "Q_Location")
                    {
                        SearchFloors(searchVal, results, model, scopeFilters.GetScopeFilter(model), await model.GetPropertyTable(), await model.GetDeclarationTable(), await model.GetRelationTable());
                    }
                }
                fixedItems.AddRange(results);
            }
            else if (filterType == "QType")
            {
                var results = new List<FilterInfo>();
                await SearchForTypes(models, scopeFilters, results, searchVal, false);
                fixedItems.AddRange(results);
            }
            // Hits with equal value and type are merged into one, concatenating their products and
            // taking unit and path from the first hit in the group.
            return fixedItems
                .GroupBy(f => (f.FilterValue, f.FilterType))
                .Select(grp => new FilterInfo
                {
                    FilterType = grp.Key.FilterType,
                    FilterValue = grp.Key.FilterValue,
                    Unit = grp.First().Unit,
                    FppId = grp.First().FppId,
                    ProductRefs = grp.SelectMany(g => g.ProductRefs).ToList()
                })
                .ToList();
        }
    }
}
