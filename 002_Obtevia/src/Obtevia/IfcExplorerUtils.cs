using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// A type filter needs at least this many product references to appear without its parents.
        /// Below it, the parents of the first referenced product are also offered as "Q_Parents"
        /// results.
        /// </summary>
        const int _maxAllowedOccurenceToBeStandAlone = 3;

        public async static Task<Dictionary<string, HashSet<(FilterInfo filter, HashSet<Part> parts)>>> GetExpandPossibilities(List<List<FilterInfo>> results, string toSearch, ScopeFilters scopeFilters)
        {
            // Splitting on a single space means consecutive spaces yield empty words. An empty
            // word is contained in every string, so it would match every filter.
            var words = toSearch.Split(' ');

            // A filter is kept when any word appears in either its value or its type name,
            // ignoring case. Groups whose items all fail still appear, with an empty set.
            var groups = results.SelectMany(t => t).GroupBy(t => t.FilterType).Select(grp => (grp.Key, grp.Where(item => words.Any(w => item.FilterValue.Contains(w, StringComparison.OrdinalIgnoreCase) || item.FilterType.Contains(w, StringComparison.OrdinalIgnoreCase))).ToHashSet())).ToList();


            var expandPossibilities = new Dictionary<string, HashSet<(FilterInfo filter, HashSet<Part> parts)>>();
            foreach (var (type, set) in groups)
            {
                HashSet<(FilterInfo filter, HashSet<Part> parts)> vals = new HashSet<(FilterInfo filter, HashSet<Part> parts)>();
                foreach (var filter in set)
                {
                    // Leaves are resolved one filter at a time, awaited in sequence.
                    var parts = await GetLeafs(scopeFilters, filter.ProductRefs);

                    vals.Add((filter, parts));
                }
                // Filter types are unique group keys, so Add cannot hit a duplicate key here.
                expandPossibilities.Add(type, vals);
            }

            return expandPossibilities;
        }

        public static int CalculateSearchScore(string searchResult, string searchValue, string type, string[] words)
        {
            int val = 0;
            // The three match tiers are exclusive and at most one applies: an exact match gives
            // 20, a match on the type name gives 10, and a type containing the value gives 10,
            // plus 20 when a word contains the result. The type bonuses below are then added on
            // top.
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

            // The exact search value is skipped here, so only the other words earn this bonus.
            // Example: words {"wall","concrete"} and searchValue "wall" with result "Concrete
            // Wall" adds 10 for "concrete".
            if (words.Where(w => w != searchValue).Where(w => searchResult.Contains(w, StringComparison.OrdinalIgnoreCase)).Any())
            {
                val += 10;
            }

            // Each filter type adds a fixed weight so that categories, materials and models rank
            // above floors, buildings, parents and types. For example, an exact "Q_Model" match
            // scores 20 + 10 = 30.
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
        /// With an empty outer sequence, the result is a single empty sequence. If any inner
        /// sequence is empty, the result is empty. Example: {{1,2},{3}} gives {1,3} and {2,3}.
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
        /// Yields the k-element subsets in input order. Each element pairs only with later ones, so
        /// {a,b,c} with k=2 gives ab, ac and bc. The input is enumerated again at each level.
        /// </summary>
        static IEnumerable<IEnumerable<T>> Combine<T>(this IEnumerable<T> elements, int k)
        {
            if (k == 0)
                return new[] { Array.Empty<T>() };

            return elements.SelectMany((e, i) =>
              elements.Skip(i + 1).Combine(k - 1).Select(c => new[] { e }.Concat(c)));
        }

        /// <summary>
        /// Builds only the growing runs of consecutive words, each starting at some word. Example:
        /// ["a","b","c"] gives "a b", "a b c" and "b c". Single words are never included.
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
        /// Every filter type not named here, such as a property set or a property name, counts as a
        /// property.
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
        /// Only "Q_Buildings" items yield floors, and any other item returns an empty list. A null
        /// or empty searchVal keeps all the leaves of the building.
        /// </summary>
        public static async Task<List<FixedSearchInfo>> GetFloorsOfBuilding(FixedSearchItem building, string searchVal, ScopeFilters scopeFilters)
        {
            List<FixedSearchInfo> floors = new List<FixedSearchInfo>();
            if (building.FilterType == "Q_Buildings")
            {
                foreach (var model in Session.AllModels)
                {

                    var scopeFilter = scopeFilters.GetScopeFilter(model);

                    var declarationTable = await model.GetDeclarationTable();

                    var propTable = await model.GetPropertyTable();

                    var relationTable = await model.GetRelationTable();

                    //get all buildings, floors etc of which the filtertype matches the searchitem that has been clicked
                    var potentialItems = declarationTable.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcBuilding, scopeFilter)
                                                            .Where(s => s == building.Id)
                                                            .SelectMany(o => relationTable.GetLeafIds(o, scopeFilter))
                                                            .Select(f => new FixedSearchInfo(model.Name, "Q_Floors", f))
                                                            .Where(f => string.IsNullOrEmpty(searchVal) || f.FixedItem.FilterValue.Contains(searchVal, StringComparison.OrdinalIgnoreCase));

                    floors.AddRange(potentialItems);
                }
            }
            return floors;
        }

        public static async Task<List<FixedSearchInfo>> GetModels(string srchVal, ScopeFilters scopeFilters)
        {
            List<FixedSearchInfo> models = new List<FixedSearchInfo>();
            // Names come from the versioned entry, and a model is listed only when it has at least
            // one visible leaf inside its scope. A null srchVal matches every model.
            foreach (var (v2, acc) in Session.VersionedModels)
            {
                var _v2 = v2;

                var model = _v2.Model;

                var scopeFilter = scopeFilters.GetScopeFilter(model);

                var modelName = _v2.Name;

                var declarationTable = await model.GetDeclarationTable();

                var relationTable = await model.GetRelationTable();

                if (srchVal == null || modelName.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                {
                    var res = IfcQueryUtils.GetLeafIds(declarationTable.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcProduct, scopeFilter).Where(p => declarationTable.IsVisible(p)).ToList(), relationTable, scopeFilter).Where(obj => declarationTable.IsVisible(obj));
                    if (!res.IsNullOrEmpty())
                    {
                        //There is at least one element in this model within the current scope
                        models.Add(new FixedSearchInfo()
                        {
                            FixedItem = new FixedSearchItem(model.Name, "Q_Model"),
                            Parts = res.Select(obj => new Part(model, obj)).ToList()
                        });
                    }
                }
            }
            return models;
        }

        public static async Task<List<FixedSearchInfo>> GetSearchSuggestions(IEnumerable<Model> models, string filterType, string srchVal, ScopeFilters scopeFilters)
        {
            var suggestions = new List<FixedSearchInfo>();
            var floorResults = new List<FilterInfo>();
            foreach (var model in models)
            {

                var scopeFilter = scopeFilters.GetScopeFilter(model);

                var propTable = await model.GetPropertyTable();

                var declarationTable = await model.GetDeclarationTable();

                var relationTable = await model.GetRelationTable();

                // Property-set matching here is case-sensitive, unlike the name-based matching in
                // the fallback search.
                if (filterType == FilterInfo.PROPERTY_SET_TYPE)
                {
                    floorResults.AddRange(
                        relationTable.GetPropertyRelations()
                                        //You need to filter the signature, not the relation, otherwise no results
                                        .Where(r => propTable.GetProperty(relationTable.GetPropertyRelation(r).Signature).PropertyName.Contains(srchVal))
                                        .Where(s => scopeFilter.Predicate(s))
                                        .GroupBy(
                                            r => relationTable.GetPropertyRelation(r).Signature, r => r, // key and value selectors
                                            (key, g) => new { Key = key, Values = g })
                                                  .Select(r => new FilterInfo(
                                                            RelationQueryUtils.GetSignatureOfPropertyRelation(propTable.GetProperty(r.Key)), // FilterValue
                                                            FilterInfo.PROPERTY_SET_TYPE, // FilterType
                                                            r.Key, // signature
                                                            r.Values
                                                        )));
                }
                else if (filterType == FilterInfo.PROPERTY_NAME_TYPE)
                {
                    floorResults.AddRange(
                        relationTable.GetDefinedByRelations()
                                        .Where(r => propTable.GetPropertiesInPropertySet(relationTable.GetPropertySetForDefinedBy(r)).Select(p => p.PropertyName).Contains(srchVal))
                                        .SelectMany(p => relationTable.GetLeafIds(p, scopeFilter))
                                        .Where(r => scopeFilter.Predicate(r))
                                        .Select(rel => new FilterInfo(FilterInfo.PROPERTY_NAME_TYPE, FilterInfo.PROPERTY_NAME_TYPE, rel))
                    );
                }
                else if (filterType == FilterInfo.PROPERTY_VALUE_TYPE)
                {
                    floorResults.AddRange(
                            relationTable.GetDefinedByRelations()
                                        .SelectMany(r => relationTable.GetLeafIds(r, scopeFilter))
                                        .Where(r => scopeFilter.Predicate(r))
                                        .Select(rel => new FilterInfo(FilterInfo.PROPERTY_VALUE_TYPE, FilterInfo.PROPERTY_VALUE_TYPE, rel))
                        );
                }
                else if (filterType == "QType")
                {
                    var queryResults = new List<FilterInfo>();

                    queryResults.AddRange(
                        declarationTable.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcTypeObject, scopeFilters.GetScopeFilter(model))
                                .Where(t => declarationTable.GetIfcElementType(t).Contains(srchVal))
                                .Select(o => new FilterInfo(declarationTable.GetIfcElementType(o), "QType", o))
                    );

                    //It is sorted by the number of occurences, if a FilterInfo has fewer than 3 occurences its parents are included in the results as well
                    queryResults.Sort((o1, o2) => o2.ProductRefs.Count.CompareTo(o1.ProductRefs.Count));
                    // Types used by fewer than this many products count as weak matches. Example:
                    // a type on 2 products is a direct match whose parents are added, while one on
                    // 3 or more stands alone.
                    List<FilterInfo> directMatches = queryResults.Where(res => res.ProductRefs.Count < _maxAllowedOccurenceToBeStandAlone).ToList();
                    // Only the first product reference of each weak match is used to find parents.
                    // The GroupBy removes duplicate parents, so each parent yields one "Q_Parents"
                    // filter.
                    List<QGuid> parentsOfDirectMatches = directMatches.SelectMany(dM => relationTable.GetParts(dM.ProductRefs.First(), scopeFilter)).GroupBy(r => r).Select(r => r.Key).ToList();
                    foreach (var parent in parentsOfDirectMatches)
                    {
                        // A new AllPathsFromNode is built for every parent. Its results become the
                        // parent filter's product references, held as a set so repeats collapse.
                        var refs = new HashSet<QGuid>(new AllPathsFromNode(relationTable, declarationTable, scopeFilter).Invoke(parent));
                        queryResults.Add(new FilterInfo(declarationTable.GetName(parent), "Q_Parents", parent, refs));
                    }
                    floorResults.AddRange(queryResults);
                }

                // The fallback search over floors, classifications and materials runs only when
                // the chosen filter type produced nothing for this model. Because floorResults is
                // cleared per model, the check is made separately for each model.
                if (floorResults.Count == 0)
                {
                    var allRes = new List<FilterInfo>();
                    allRes.AddRange(
                        declarationTable.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcSpatialStructureElement, scopeFilters.GetScopeFilter(model))
                                    .Where(r => declarationTable.GetName(r).Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                                    .Select(rel => new FilterInfo(FilterInfo.FLOOR_RES, "Q_Floors", rel))
                    );
                    allRes.AddRange(
                        relationTable.GetClassificationAssociations()
                                .Where(r => relationTable.GetClassificationReference(r).Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                                .SelectMany(r => relationTable.GetLeafIds(r, scopeFilter))
                                .Where(r => scopeFilter.Predicate(r))
                                .Select(r => new FilterInfo(FilterInfo.CLASSI_RES, "Q_Classification", r))
                    );
                    // Material sets without a name are always kept, whatever the search value.
                    // Named ones must contain the search value, ignoring case.
                    allRes.AddRange(
                        relationTable.GetAssociatesMaterialRelations()
                                .Select(r => relationTable.GetMaterialSetOrMaterialSetUsage(r))
                                .Where(r => String.IsNullOrEmpty(declarationTable.GetName(r)) || declarationTable.GetName(r).Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                                //Want to add material in form: matRes{set or name of material}
                                .SelectMany(r => relationTable.GetLeafIds(r, scopeFilter))
                                .Where(r => scopeFilter.Predicate(r))
                                .Select(r => new FilterInfo(FilterInfo.MAT_LAYER_RES + declarationTable.GetName(relationTable.GetParent(r)), "Q_MaterialLayerSet", r))
                    );
                    floorResults.AddRange(allRes);
                }

                // Every filter becomes one suggestion whose parts are bound to the current model.
                // The list is cleared afterwards so results never carry over into the next model's
                // fallback check.
                suggestions.AddRange(floorResults.Select(f => new FixedSearchInfo(new FixedSearchItem(f.FilterValue, f.FilterType), f.ProductRefs.Select(id => new Part(model, id)).ToList())));
                floorResults.Clear();
            }
            return suggestions;
        }

        public static async Task SearchForTypes(IEnumerable<Model> models, ScopeFilters scopeFilters, List<FilterInfo> results, string searchVal, bool fixedSearch)
        {
            foreach (var model in models)
            {
                var scopeFilter = scopeFilters.GetScopeFilter(model);

                var propTable = await model.GetPropertyTable();

                var declarationTable = await model.GetDeclarationTable();

                var relationTable = await model.GetRelationTable();

                var types = declarationTable.GetAllEntitiesOfType(Obtevia.MicroIfc.IfcObjectDefinitionEnum.IfcTypeObject, scopeFilters.GetScopeFilter(model));

                // A fixed search needs an exact, case-sensitive type match. Otherwise a
                // case-insensitive substring match is enough.
                results.AddRange(
                    types.Where(t => fixedSearch
                                        ? declarationTable.GetIfcElementType(t) == searchVal
                                        : declarationTable.GetIfcElementType(t).Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                         .Select(t => new FilterInfo(declarationTable.GetIfcElementType(t), "QType", t))
                );
            }
        }

        public static async Task<HashSet<string>> GetProperties(string searchVal, string set, IEnumerable<Model> models, ScopeFilters scopeFilters)
        {
            var props = new List<string>();
            foreach (var model in models)
            {
                var propTable = await model.GetPropertyTable();
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                // An empty searchVal keeps every name. Duplicates across models are merged by the
                // final set.
                props.AddRange(propTable.GetPropertyNamesOfPropsFromPropset(scopeFilter, set).ToHashSet().Where(val => searchVal == "" || val.Contains(searchVal, StringComparison.OrdinalIgnoreCase)));
            }
            return props.ToHashSet();
        }

        public async static Task<List<FixedSearchInfo>> GetPropertyValues(IEnumerable<Model> models, string property, string searchVal, string set, ScopeFilters scopeFilters)
        {
            var overviewItems = new List<FixedSearchInfo>();

            foreach (var model in models)
            {
                var propTAble = await model.GetPropertyTable();
                // Each property value kind is grouped and added separately, so the same value text
                // can appear once per kind and once per model.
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

        private async static Task AddListsToOverviewItems<T>(ScopeFilters scopeFilters, List<FixedSearchInfo> overviewItems, Model model, IEnumerable<(string PropertyValue, IEnumerable<(QGuid, PropertyList<T>)> rels)> booleans, string searchVal) where T : struct, IEquatable<T>
        {


            var scopeFilter = scopeFilters.GetScopeFilter(model);

            var relationTable = await model.GetRelationTable();

            foreach (var (propVal, rels) in booleans)
            {
                // Value text is matched as a case-insensitive substring. An empty searchVal
                // matches every value.
                if (propVal.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
                {
                    HashSet<QGuid> relevantDefinites = new HashSet<QGuid>();
                    HashSet<Part> leafs = new HashSet<Part>();

                    // For list properties, the defining relations are gathered first and their
                    // leaves are merged, so each part is counted once per value.
                    foreach (var (_id, relation) in rels)
                    {
                        relevantDefinites.UnionWith(relationTable.GetDefinesProperty(_id));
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
