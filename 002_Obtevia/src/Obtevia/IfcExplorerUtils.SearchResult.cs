/*
 * Turns a search string and a filter kind into grouped search hits, each pairing a fixed search
 * item (a value and its filter type) with the parts it matches. The method branches on the exact
 * filter-kind string. Most branches call a search helper that yields filter infos with product
 * references, then resolve those references to parts through GetLeafs with the same scope filters.
 * The name and description branches instead scan each model's in-scope IfcProduct entities and
 * build parts directly. Models are read through their property, relation and declaration tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
            /// <summary>
            /// filterType is compared with case-sensitive equality, so keys must match exactly as
            /// written here, including "QCategory" and "QType" without an underscore; any other
            /// value returns an empty list.
            /// </summary>
            public static async Task<List<FixedSearchInfo>> GetSearchResult(string srchVal, string filterType, IEnumerable<Model> models, ScopeFilters scopeFilters)
            {
                var output = new List<FixedSearchInfo>();
                if (filterType == "Q_Model")
                {
                    // Model hits come back already shaped as search infos, so they are appended
                    // without leaf resolution.
                    output.AddRange(await GetModels(srchVal, scopeFilters));
                }
                else if (filterType == "Q_Classification")
                {
                    // The same false argument is passed to the material, declaration-table and
                    // type searches.
                    foreach (var fResult in await SearchInClassifications(srchVal, models, scopeFilters, false))
                    {
                        var prodRefs = await GetLeafs(scopeFilters, fResult.ProductRefs);

                        // Classification and material hits whose references resolve to no leaves
                        // in scope are dropped, while the parents, category, building and floor
                        // branches keep such hits with an empty parts list.
                        if (!prodRefs.IsNullOrEmpty())
                        {
                            output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(fResult.FilterValue, fResult.FilterType), Parts = prodRefs.ToList() });
                        }
                    }
                 }
                 else if (filterType == "Q_Material")
                 {
                     foreach (var fResult in await SearchInMaterials(srchVal, models, scopeFilters, false))
                     {
                         var prodRefs = await GetLeafs(scopeFilters, fResult.ProductRefs);

                         if (!prodRefs.IsNullOrEmpty())
                         {
                             output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(fResult.FilterValue, fResult.FilterType), Parts = prodRefs.ToList() });
                         }
                     }
                 }
                 else if (filterType == "Q_Parents")
                 {
                     // The parent overview is built once from all models and then searched as a
                     // whole.
                     var parentOverview = await GetParentOverview(models);
                     foreach (var parent in await SearchInParents(srchVal, parentOverview, scopeFilters))
                     {
                         var prodRefs = await GetLeafs(scopeFilters, parent.ProductRefs);

                         output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(parent.FilterValue, parent.FilterType), Parts = prodRefs.ToList() });
                     }
                 }
                 else if (filterType == "QCategory" )
                 {
                     foreach (var duo in await SearchInDeclarationTables(srchVal, models, scopeFilters, false))
                     {
                         var prodRefs = await GetLeafs(scopeFilters, duo.ProductRefs);
                         output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(duo.FilterValue, duo.FilterType), Parts = prodRefs.ToList() });
                     }
                 }
                 else if (filterType == "Q_Buildings")
                 {
                     // A set collects hits from every model, so a filter info that compares equal
                     // across models is kept once and its references are resolved once.
                     var foundElems = new HashSet<FilterInfo>();
                        foreach (var model in models)
                        {
                            var propTable = await model.GetPropertyTable();
                            var relTable = await model.GetRelationTable();
                            var declTable = await model.GetDeclarationTable();

                            // Each model is searched with its own scope filter and its three
                            // tables, and the search adds its hits into the shared set.
                            await SearchBuildings(srchVal, foundElems, model, scopeFilters.GetScopeFilter(model), propTable, declTable, relTable);
                        }

                         foreach (var item in foundElems)
                         {
                             var prodRefs = await GetLeafs(scopeFilters, item.ProductRefs);
                             output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(item.FilterValue, item.FilterType), Parts = prodRefs.ToList() });
                         }
                 }
                 else if (filterType == "Q_Floors")
                 {
                     var foundElems = new HashSet<FilterInfo>();

                         foreach (var model in models)
                         {
                             var propTable = await model.GetPropertyTable();
                             var relTable = await model.GetRelationTable();
                             var declTable = await model.GetDeclarationTable();

                            // Fills the shared set the same way as the building search.
                            SearchFloors(srchVal, foundElems, model, scopeFilters.GetScopeFilter(model), propTable, declTable, relTable);
                        }

                         foreach (var item in foundElems)
                         {
                             var prodRefs = await GetLeafs(scopeFilters, item.ProductRefs);
                             output.Add(new FixedSearchInfo() { FixedItem = new FixedSearchItem(item.FilterValue, item.FilterType), Parts = prodRefs.ToList() });
                         }
                 }
                 else if (filterType == "QType")
                 {
                     var types = new List<FilterInfo>();
                     await SearchForTypes(models, scopeFilters, types, srchVal, false);

                     // Type hits from several models can share a value and type; grouping on that
                     // pair merges them into one entry whose products concatenate each hit's
                     // references. For example, two hits with the same value and type, holding 3
                     // and 2 references, become one entry with 5 references before leaf
                     // resolution.
                     var grouped = types.GroupBy(item => (item.FilterValue, item.FilterType))
                                        .Select(grp => (key: grp.Key,
Products: grp.SelectMany(it => it.ProductRefs).ToList()));

                    foreach (var entry in grouped)
                    {
                        var (value, type) = entry.key;
                        var products = entry.Products;
                        // Groups without references are skipped before the leaf lookup.
                        if (products.IsNullOrEmpty()) continue;

                        var item = new FixedSearchItem(value, type);
                        var prodRefs = await GetLeafs(scopeFilters, products);

                        output.Add(new FixedSearchInfo()
                        {
                            FixedItem = item,
                             Parts = prodRefs.ToList()
                         });
                     }
                 }
                 else if (filterType == "Name")
                 {
                     // Grouping happens inside each model's pass, so a name found in two models
                     // produces two separate entries.
                     foreach (var model in models)
                     {
                         var propTable = await model.GetPropertyTable();
                         var declTable = await model.GetDeclarationTable();

                         var modelScope = scopeFilters.GetScopeFilter(model);

                         // Each in-scope IfcProduct is paired with its name; empty names are
                         // skipped and the rest must contain the search string, ignoring case.
                         // Searching "wall" over products named "Wall A", "Wall A" and "Outer
                         // wall" gives two entries: "Wall A" with two parts and "Outer wall" with
                         // one. The filterType string becomes the item's type.
                         output.AddRange(declTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, modelScope)
                                             .Select(iden => (iden, propTable.GetName(iden)))
                                             .Where(duo => !string.IsNullOrEmpty(duo.Item2) && duo.Item2.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                                             .GroupBy(duo => duo.Item2)
                                             .Select(grp => new FixedSearchInfo() { FixedItem = new FixedSearchItem(grp.Key, filterType), Parts = grp.Select(duo => new Part(model, duo.iden)).ToList()})
                             );
                     }
                 }
                 else if (filterType == "Q_Description")
                 {
                     foreach (var model in models)
                     {
                         var propTable = await model.GetPropertyTable();
                         var declTable = await model.GetDeclarationTable();

                         var modelScope = scopeFilters.GetScopeFilter(model);

                         // Same shape as the name search but matched on descriptions, again one
                         // entry per distinct description per model.
                         output.AddRange(declTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, modelScope)
                                             .Select(iden => (iden, propTable.GetDescription(iden)))
                                             .Where(duo => !string.IsNullOrEmpty(duo.Item2) && duo.Item2.Contains(srchVal, StringComparison.OrdinalIgnoreCase))
                                             .GroupBy(duo => duo.Item2)
                                             .Select(grp => new FixedSearchInfo() { FixedItem = new FixedSearchItem(grp.Key, filterType), Parts = grp.Select(duo => new Part(model, duo.iden)).ToList() })
                             );
                     }
                 }

                // For the name and description branches, entries are ordered model by model in the
                // order the models are enumerated.
                return output;
            }
    }
}
