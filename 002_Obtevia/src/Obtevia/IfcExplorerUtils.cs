/*
 * Helpers for searching an IFC model explorer. They turn search text into candidate filters:
 * types, floors, models, property sets, property names and property values, classifications and
 * material layer sets. Each candidate is paired with the leaf parts it stands for, and string
 * matches are ranked. Each per-model method reads the model's declaration, property and relation
 * tables and applies that model's scope filter from ScopeFilters before collecting results. Apart
 * from the model lists read from Session and one constant, no state is shared, and the generic
 * LINQ helpers can be called on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Only GetSearchSuggestions uses this limit. A type used by one or two products (more than
        /// 0 and fewer than 3) counts as a weak match, and the parent of its first product is
        /// offered too.
        /// </summary>
        const int _maxAllowedOccurenceToBeStandAlone = 3;

        /// <summary>
        /// Flattens all result lists and groups them by FilterType. In each group it keeps the
        /// filters whose value or type contains any search word, ignoring case, then awaits
        /// GetLeafs for each kept filter one after another. For example, "wall ext" gives the words
        /// "wall" and "ext", and a filter valued "Exterior Wall" is kept. A group with no matching
        /// items still gets its key, with an empty set.
        /// </summary>
        public async static Task<Dictionary<string, HashSet<(FilterInfo filter, HashSet<Part> parts)>>> GetExpandPossibilities(List<List<FilterInfo>> results, string toSearch, ScopeFilters scopeFilters)
        {
            // Splitting on single spaces means consecutive spaces produce an empty word. Contains
            // with an empty string is true, so every item of every group would then be kept.
            var words = toSearch.Split(' ');

            var groups = results.SelectMany(t => t).GroupBy(t => t.FilterType).Select(grp => (grp.Key, grp.Where(item => words.Any(w => item.FilterValue.Contains(w, StringComparison.OrdinalIgnoreCase) || item.FilterType.Contains(w, StringComparison.OrdinalIgnoreCase))).ToHashSet())).ToList();


            var expandPossibilities = new Dictionary<string, HashSet<(FilterInfo filter, HashSet<Part> parts)>>();
            foreach (var (type, set) in groups)
            {
                HashSet<(FilterInfo filter, HashSet<Part> parts)> vals = new HashSet<(FilterInfo filter, HashSet<Part> parts)>();
                foreach (var filter in set)
                {
                    var parts = await GetLeafs(scopeFilters, filter.ProductRefs);

                    vals.Add((filter, parts));
                }
                // GroupBy yields distinct keys, so Add never meets a duplicate key here.
                expandPossibilities.Add(type, vals);
            }

            return expandPossibilities;
        }

        /// <summary>
        /// The first if/else-if chain adds at most one of 20 (exact match on searchValue), 10
        /// (match on type) or 10 plus 20. A bonus of 10 follows for any other word found in the
        /// result, then a fixed bonus by type. For example, "Wall" against "wall" with type "QType"
        /// and words ["wall"] scores 20 + 0 + 5 = 25. The highest score is 50, from the third
        /// branch plus the other-word bonus plus a 10-point type.
        /// </summary>
        public static int CalculateSearchScore(string searchResult, string searchValue, string type, string[] words)
        {
            int val = 0;
            if (searchResult.Equals(searchValue, StringComparison.OrdinalIgnoreCase))
            {
                val += 20;
            }
            else if (searchResult.Equals(type, StringComparison.OrdinalIgnoreCase))
            {
                val += 10;
            }
            else if (type.Contains(searchValue, StringComparison.OrdinalIgnoreCase))
            {
                val += 10;
                if (words.Where(w => w.Contains(searchResult, StringComparison.OrdinalIgnoreCase)).Any())
                {
                    val += 20;
                }
            }

            // The w != searchValue test is ordinal and case-sensitive, so a word that differs from
            // searchValue only in case still earns this bonus.
            if (words.Where(w => w != searchValue).Where(w => searchResult.Contains(w, StringComparison.OrdinalIgnoreCase)).Any())
            {
                val += 10;
            }

            if (type == "QCategory")
            {
                val += 10;
            }
            if (type == "Q_SingleMaterial" || type == "Q_MaterialLayerSet")
            {
                val += 10;
            }
            if (type == "Q_Model")
            {
                val += 10;
            }
            if (type == "Q_Floors")
            {
                val += 5;
            }
            if (type == "Q_Buildings")
            {
                val += 5;
            }
            if (type == "Q_Parents")
            {
                val += 5;
            }
            if (type == "QType")
            {
                val += 5;
            }



            return val;
        }

        /// <summary>
        /// Aggregate starts from a sequence holding one empty tuple and extends every partial tuple
        /// with every item of the next sequence. For example, {{1,2},{3}} yields {1,3} and {2,3}.
        /// No sequences at all yields one empty tuple, while any empty inner sequence yields none.
        /// The result is lazy and enumerates inner sequences repeatedly.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CartesianProduct<T>(
           this IEnumerable<IEnumerable<T>> sequences)
        {
            IEnumerable<IEnumerable<T>> emptyProduct =
              new[] { Enumerable.Empty<T>() };
            return sequences.Aggregate(
              emptyProduct,
              (accumulator, sequence) =>
                from accseq in accumulator
                from item in sequence
                select accseq.Concat(new[] { item }));
        }

        /// <summary>
        /// Yields k-element combinations in source order. The element at index i is joined with
        /// every (k-1)-combination of the elements after it, so {a,b,c} with k = 2 gives ab, ac and
        /// bc. A k larger than the count gives nothing, and elements is re-enumerated at each
        /// level.
        /// </summary>
        static IEnumerable<IEnumerable<T>> Combine<T>(this IEnumerable<T> elements, int k)
        {
            if (k == 0)
                return new[] { Array.Empty<T>() };

            return elements.SelectMany((e, i) =>
              elements.Skip(i + 1).Combine(k - 1).Select(c => new[] { e }.Concat(c)));
        }

        /// <summary>
        /// Builds every run of two or more consecutive words, extending the run from each start
        /// index. ["a","b","c"] gives "a b", "a b c" and "b c". Single words are not returned, and
        /// fewer than two words give an empty list.
        /// </summary>
        public static List<string> GetCombinationsOfWords(List<string> words)
        {
            var returnWord = new List<string>();

            for (int i = 0; i < words.Count; i++)
            {
                var word = words[i];
                for (int j = i + 1; j < words.Count; j++)
                {
                    word += $" {words[j]}";
                    returnWord.Add(word);
                }
            }
            return returnWord;
        }

        /// <summary>
        /// Returns false for the 13 built-in filter type names listed, with an ordinal,
        /// case-sensitive comparison. Any other string, null included, returns true and is treated
        /// as a property filter type.
        /// </summary>
        public static bool IsPropertyType(string fType)
        {
            if (fType == "QCategory" ||
                fType == "Q_Buildings" ||
                fType == "Q_Floors" ||
                fType == "QType" ||
                fType == "Q_SingleMaterial" ||
                fType == "Q_MaterialLayerSet" ||
                fType == "Q_Material" ||
                fType == "Q_Parents" ||
                fType == "Q_Classification" ||
                fType == "Name" ||
                fType == "Q_Guid" ||
                fType == "Q_Description" ||
                fType == "Q_Model")
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Only "Q_Buildings" items yield floors, and any other item returns an empty list. The
        /// building is found by its name (the item's value); each storey below it in the spatial
        /// structure becomes a floor suggestion with its leaf products. A null or empty searchVal
        /// keeps every floor, otherwise the floor name must contain it.
        /// </summary>
        public static async Task<List<FixedSearchInfo>> GetFloorsOfBuilding(FixedSearchItem building, string searchVal, ScopeFilters scopeFilters)
        {
            List<FixedSearchInfo> floors = new List<FixedSearchInfo>();
            if (building.FilterType == "Q_Buildings")
            {
                // Iterates Session.AllModels rather than a passed model list, so every loaded
                // model is searched.
                foreach (var model in Session.AllModels)
                {
                    var scopeFilter = scopeFilters.GetScopeFilter(model);
                    var declarationTable = await model.GetDeclarationTable();
                    var propTable = await model.GetPropertyTable();
                    var relationTable = await model.GetRelationTable();

                    var buildings = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcBuilding, scopeFilter)
                        .Where(b => propTable.GetName(b) == building.FilterValue);
                    foreach (var buildingGuid in buildings)
                    {
                        var storeys = CalculationUtilities.GetAllChildren(buildingGuid, relationTable, scopeFilter)
                            .Where(child => declarationTable.IsOfType(child, IfcObjectDefinitionEnum.IfcBuildingStorey));
                        foreach (var storey in storeys)
                        {
                            var name = propTable.GetName(storey);
                            if (!string.IsNullOrEmpty(searchVal) && !name.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                                continue;
                            // Storeys with the same name in different buildings or models become
                            // separate entries. They are not merged.
                            floors.Add(new FixedSearchInfo
                            {
                                FixedItem = new FixedSearchItem(name, "Q_Floors"),
                                Parts = LeafParts(model, relationTable, declarationTable, scopeFilter, storey).ToList(),
                            });
                        }
                    }
                }
            }
            return floors;
        }

        /// <summary>
        /// Offers one "Q_Model" suggestion per versioned model whose name contains srchVal,
        /// ignoring case. A null srchVal keeps every model, and an empty one does too, because
        /// Contains("") is true. The accompanying value from VersionedModels is not used.
        /// </summary>
        public static async Task<List<FixedSearchInfo>> GetModels(string srchVal, ScopeFilters scopeFilters)
        {
            List<FixedSearchInfo> models = new List<FixedSearchInfo>();
            foreach (var (v2, acc) in Session.VersionedModels)
            {
                var model = v2.Model;
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                var modelName = v2.Name;
                var declarationTable = await model.GetDeclarationTable();
                var relationTable = await model.GetRelationTable();

                if (srchVal == null || modelName.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                {
                    // Visibility is checked twice: on the products before GetLeafIds and again on
                    // the returned leaf ids. Only leaves that pass both checks become parts.
                    var res = IfcQueryUtils.GetLeafIds(declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, scopeFilter).Where(p => declarationTable.IsVisible(p)).ToList(), relationTable, scopeFilter)
                        .Where(obj => declarationTable.IsVisible(obj)).ToList();
                    if (res.Count > 0)
                    {
                        //There is at least one element in this model within the current scope
                        models.Add(new FixedSearchInfo()
                        {
                            FixedItem = new FixedSearchItem(modelName, "Q_Model"),
                            Parts = res.Select(obj => new Part(model, obj)).ToList()
                        });
                    }
                }
            }
            return models;
        }

        /// <summary>
        /// Suggestions for one filter type: property sets, property names or property values by
        /// name, types (with the parents of rarely used types), and, when the chosen kind gives
        /// nothing for a model, storeys and other spatial elements, classification codes and
        /// material layer sets whose names contain the search text. Each suggestion carries the
        /// visible leaf products it stands for.
        /// </summary>
        public static async Task<List<FixedSearchInfo>> GetSearchSuggestions(IEnumerable<Model> models, string filterType, string srchVal, ScopeFilters scopeFilters)
        {
            var suggestions = new List<FixedSearchInfo>();
            foreach (var model in models)
            {
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                var propTable = await model.GetPropertyTable();
                var declarationTable = await model.GetDeclarationTable();
                var relationTable = await model.GetRelationTable();
                // Collects (label, filter type, owning guids) for this model only. At the end it
                // is turned into suggestions whose parts are leaf parts.
                var found = new List<(string value, string type, HashSet<QGuid> products)>();

                if (filterType == FilterInfo.PROPERTY_SET_TYPE)
                {
                    // Property sets are the first step of the property paths.
                    foreach (var grp in PropertyOwners(propTable).Where(o => o.path.Length > 1 && o.path[0].Contains(srchVal))
                                                                .GroupBy(o => o.path[0]))
                    {
                        found.Add((grp.Key, FilterInfo.PROPERTY_SET_TYPE, grp.Select(o => o.owner).Where(scopeFilter.Predicate).ToHashSet()));
                    }
                }
                else if (filterType == FilterInfo.PROPERTY_NAME_TYPE)
                {
                    // The last path element must equal srchVal exactly, and all matching owners
                    // are merged into one suggestion labelled with the filter type itself.
                    var owners = PropertyOwners(propTable).Where(o => o.path[^1] == srchVal).Select(o => o.owner).Where(scopeFilter.Predicate).ToHashSet();
                    if (owners.Count > 0)
                        found.Add((FilterInfo.PROPERTY_NAME_TYPE, FilterInfo.PROPERTY_NAME_TYPE, owners));
                }
                else if (filterType == FilterInfo.PROPERTY_VALUE_TYPE)
                {
                    // srchVal is not used in this branch. Every property owner within scope goes
                    // into a single suggestion.
                    var owners = PropertyOwners(propTable).Select(o => o.owner).Where(scopeFilter.Predicate).ToHashSet();
                    if (owners.Count > 0)
                        found.Add((FilterInfo.PROPERTY_VALUE_TYPE, FilterInfo.PROPERTY_VALUE_TYPE, owners));
                }
                else if (filterType == "QType")
                {
                    // Type labels are matched case-sensitively. Sorting by descending product
                    // count puts the most used types first among this model's suggestions.
                    var typeMatches = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcTypeObject, scopeFilter)
                        .Select(t => (label: TypeLabel(propTable, declarationTable, t), type: t))
                        .Where(t => t.label.Contains(srchVal))
                        .Select(t => (t.label, products: relationTable.GetRelatedToType(t.type, scopeFilter).ToHashSet()))
                        .OrderByDescending(t => t.products.Count)
                        .ToList();
                    foreach (var (label, products) in typeMatches)
                        found.Add((label, "QType", products));

                    // Types used by fewer than this many products count as weak matches; the
                    // parent of their first product is offered as well, once per parent.
                    var parents = typeMatches.Where(t => t.products.Count > 0 && t.products.Count < _maxAllowedOccurenceToBeStandAlone)
                        .Select(t => relationTable.GetParent(t.products.First(), scopeFilter))
                        .Where(p => p != QGuid.Empty)
                        .Distinct();
                    foreach (var parent in parents)
                        found.Add((propTable.GetName(parent), "Q_Parents", new HashSet<QGuid> { parent }));
                }

                // The fallback search over spatial elements, classifications and materials runs
                // only when the chosen filter type produced nothing for this model.
                if (found.Count == 0)
                {
                    foreach (var spatial in declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSpatialStructureElement, scopeFilter)
                                 .Where(r => propTable.GetName(r).Contains(srchVal, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Every spatial structure element whose name matches is labelled
                        // "Q_Floors", not only building storeys.
                        found.Add((propTable.GetName(spatial), "Q_Floors", new HashSet<QGuid> { spatial }));
                    }

                    var classifications = await model.GetClassificationSystem();
                    foreach (var (code, guids) in classifications.GetAllClassifications())
                    {
                        var label = $"{code.Identification} {code.Name}";
                        if (label.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                            found.Add((label, "Q_Classification", guids.Where(scopeFilter.Predicate).ToHashSet()));
                    }

                    // Material sets without a name are always kept, whatever the search value.
                    var materials = await model.GetMaterials();
                    foreach (var layerSet in materials.MaterialLayerSets)
                    {
                        // Name ?? "" keeps the suggestion label non-null when the layer set has no
                        // name.
                        if (string.IsNullOrEmpty(layerSet.Name) || layerSet.Name.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                            found.Add((layerSet.Name ?? "", "Q_MaterialLayerSet", materials.GetGuidsWithMaterialLayerSet(layerSet).Where(scopeFilter.Predicate).ToHashSet()));
                    }
                }

                // Every suggestion stands for the visible leaves of its products in this model.
                suggestions.AddRange(found
                    .Select(f => new FixedSearchInfo
                    {
                        FixedItem = new FixedSearchItem(f.value, f.type),
                        Parts = f.products.SelectMany(p => LeafParts(model, relationTable, declarationTable, scopeFilter, p)).Distinct().ToList(),
                    })
                    .Where(f => f.Parts.Count > 0));
            }
            return suggestions;
        }

        /// <summary>
        /// Appends to the caller's results list instead of returning one. With fixedSearch the type
        /// label must equal searchVal exactly and case-sensitively; otherwise a case-insensitive
        /// substring match is enough. A matching type is added even when it has no visible
        /// products, leaving ProductRefs empty. FppId is set to FullPropertyPathId.Null.
        /// </summary>
        public static async Task SearchForTypes(IEnumerable<Model> models, ScopeFilters scopeFilters, List<FilterInfo> results, string searchVal, bool fixedSearch)
        {
            foreach (var model in models)
            {
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                var propTable = await model.GetPropertyTable();
                var declarationTable = await model.GetDeclarationTable();
                var relationTable = await model.GetRelationTable();

                var types = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcTypeObject, scopeFilter);

                foreach (var type in types)
                {
                    var label = TypeLabel(propTable, declarationTable, type);
                    if (fixedSearch ? label != searchVal : !label.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                        continue;
                    results.Add(new FilterInfo
                    {
                        FilterType = "QType",
                        FilterValue = label,
                        FppId = FullPropertyPathId.Null,
                        ProductRefs = relationTable.GetRelatedToType(type, scopeFilter)
                            .Where(declarationTable.IsVisible)
                            .Select(product => new ModelProductReference(model, product)).ToList(),
                    });
                }
            }
        }

        /// <summary>
        /// Collects the property names in the given set from every model, within each model's
        /// scope. Only an empty searchVal skips the case-insensitive name filter. The final
        /// ToHashSet removes duplicates across models, but ordinally, so "Width" and "width" both
        /// stay.
        /// </summary>
        public static async Task<HashSet<string>> GetProperties(string searchVal, string set, IEnumerable<Model> models, ScopeFilters scopeFilters)
        {
            var props = new List<string>();
            foreach (var model in models)
            {
                var propTable = await model.GetPropertyTable();
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                props.AddRange(propTable.GetPropertyNamesOfPropsFromPropset(scopeFilter, set).ToHashSet().Where(val => searchVal == "" || val.Contains(searchVal, StringComparison.OrdinalIgnoreCase)));
            }
            return props.ToHashSet();
        }

        /// <summary>
        /// Queries each property value kind of every model in a fixed order. Scalar kinds go
        /// through AddToOverviewItems and list kinds through AddListsToOverviewItems. All calls are
        /// awaited in sequence, so entries are ordered by model, then by kind. The same value text
        /// found in two kinds or two models gives separate entries.
        /// </summary>
        public async static Task<List<FixedSearchInfo>> GetPropertyValues(IEnumerable<Model> models, string property, string searchVal, string set, ScopeFilters scopeFilters)
        {
            var overviewItems = new List<FixedSearchInfo>();

            foreach (var model in models)
            {
                var propTAble = await model.GetPropertyTable();
                var b = propTAble.BooleanProperties.GroupByPropertyName(property, set);
                await AddToOverviewItems(scopeFilters, overviewItems, model, b, searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.IntegerProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.DoubleProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.CompactStringProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.StringProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.SelectProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.BooleanListProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.LogicalProperties.GroupByPropertyName(property, set), searchVal);
                await AddToOverviewItems(scopeFilters, overviewItems, model, propTAble.CompoundPlaneAngleProperties.GroupByPropertyName(property, set), searchVal);
                await AddListsToOverviewItems(scopeFilters, overviewItems, model, propTAble.DoubleListProperties.GroupByPropertyName(property, set), searchVal);
                await AddListsToOverviewItems(scopeFilters, overviewItems, model, propTAble.IntegerListProperties.GroupByPropertyName(property, set), searchVal);
                await AddListsToOverviewItems(scopeFilters, overviewItems, model, propTAble.SelectListProperties.GroupByPropertyName(property, set), searchVal);
                await AddListsToOverviewItems(scopeFilters, overviewItems, model, propTAble.StringListProperties.GroupByPropertyName(property, set), searchVal);

            }

            return overviewItems;
        }

        /// <summary>
        /// Gathers the distinct owner ids of each matching list value first, then calls GetLeafs
        /// once per id and unions the results into a HashSet. A part reached through several owners
        /// is therefore listed once per value.
        /// </summary>
        private async static Task AddListsToOverviewItems<T>(ScopeFilters scopeFilters, List<FixedSearchInfo> overviewItems, Model model, IEnumerable<(string PropertyValue, IEnumerable<(QGuid, PropertyList<T>)> rels)> booleans, string searchVal) where T : struct, IEquatable<T>
        {


            var scopeFilter = scopeFilters.GetScopeFilter(model);

            var relationTable = await model.GetRelationTable();

            foreach (var (propVal, rels) in booleans)
            {
                // An empty searchVal matches every value, while a null searchVal makes
                // string.Contains throw ArgumentNullException.
                if (propVal.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                {
                    HashSet<QGuid> relevantDefinites = new HashSet<QGuid>();
                    HashSet<Part> leafs = new HashSet<Part>();

                    // For list properties, the defining relations are gathered first and their
                    // leaves are merged, so each part is counted once per value.
                    // Property rows are keyed by the object that owns them.
                    foreach (var (_id, relation) in rels)
                    {
                        relevantDefinites.Add(_id);
                    }

                    foreach (var definit in relevantDefinites)
                    {
                        var _leafs = await GetLeafs(scopeFilters, model, new HashSet<QGuid> { definit });
                        leafs.UnionWith(_leafs);
                    }
                    overviewItems.Add(new FixedSearchInfo(new FixedSearchItem(propVal, FilterInfo.PROPERTY_VALUE_TYPE), leafs.ToList()));
                }
            }
        }

        /// <summary>
        /// For each value containing searchVal, ignoring case, it passes all owner ids to GetLeafs
        /// in one call. It adds one PROPERTY_VALUE_TYPE entry, shaped the same way as the list
        /// variant's entries.
        /// </summary>
        private async static Task AddToOverviewItems<T>(ScopeFilters scopeFilters, List<FixedSearchInfo> overviewItems, Model model, IEnumerable<(string PropertyValue, IEnumerable<(QGuid Id, T value)> rels)> booleans, string searchVal) where T : struct, IEquatable<T>
        {


            var scopeFilter = scopeFilters.GetScopeFilter(model);

            var relationTable = await model.GetRelationTable();

            foreach (var (propVal, rels) in booleans)
            {
                if (propVal.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                {
                    var leafs = await GetLeafs(scopeFilters, model, rels.Select(i => i.Id));


                    overviewItems.Add(new FixedSearchInfo(new FixedSearchItem(propVal, FilterInfo.PROPERTY_VALUE_TYPE), leafs.ToList()));
                }
            }
        }
    }
}
