/*
 * Searches the tables of each loaded model for a search string and turns every match into a
 * FilterInfo holding a filter type, a display value and product references tagged with their
 * model. Each search goes through the models in turn, asks ScopeFilters for that model's
 * ScopeFilter, awaits the tables it needs and keeps only products that pass the scope filter and
 * the visibility check. Most searches then group their hits by value and filter type, so a name
 * found in several models becomes one entry holding the products of all of them. Building and
 * storey searches gather their products by walking the spatial tree through the relation table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MicroIfc;
using Obtevia.ProductPredicates;

namespace Obtevia;

public static partial class IfcExplorerUtils
{  
    /// <summary>
    /// Builds category filters from the names of the IfcObjectDefinitionEnum values and, when
    /// doGuidSearch is set, adds one exact-GUID filter for each model that has a matching product.
    /// </summary>
    public static async Task<List<FilterInfo>> SearchInDeclarationTables(string search, IEnumerable<Model> models, ScopeFilters scopeFilters, bool doGuidSearch)
    {
        var enumValues = Enum.GetValues(typeof(IfcObjectDefinitionEnum)).Cast<IfcObjectDefinitionEnum>();
        // The match is a case-insensitive substring test on the enum value's name, and an empty
        // search keeps every value.
        var objectDefinitions = enumValues.Where((IfcObjectDefinitionEnum objDef) => search == string.Empty || objDef.ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();

        var results = new List<FilterInfo>();
        foreach (var eObjDef in objectDefinitions)
        {
            ObjectId objId = new(eObjDef);
            // Only definitions that count as IfcElement become category filters, so the other enum
            // values found by the name match are skipped.
            if (objId.IsOfType(IfcObjectDefinitionEnum.IfcElement))
            {
                var productReferences = new List<ModelProductReference>();

                foreach (var model in models)
                {
                    var declarationTable = await model.GetDeclarationTable();
                    ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                    IEnumerable<QGuid> entityGuids = declarationTable.Get(objId, scopeFilter);

                    // Products from every model are collected into one list, so a single category
                    // entry spans all models.
                    productReferences.AddRange(entityGuids.Where(g => TypesUtilities.IsVisible(declarationTable, g)).Select(g => new ModelProductReference(model, g)));
                }

                // A category with no visible product in any model is left out of the results.
                if (!productReferences.IsNullOrEmpty())
                {
                    results.Add(new FilterInfo()
                    {
                        FilterType = "QCategory",
                        FilterValue = IfcQueryUtils.CleanUpCategoryName(eObjDef.ToString()),
                        ProductRefs = productReferences,
                        FppId = FullPropertyPathId.Null
                    });
                }
            }
        }

        // The GUID test is an exact, case-sensitive comparison with IfcGuid, and it is run
        // separately for each model.
        if (doGuidSearch)
        {
            foreach (var model in models)
            {
                ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                var declarationTable = await model.GetDeclarationTable();

                IEnumerable<QGuid> guids = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, scopeFilter).Where((QGuid g) => g.IfcGuid == search && TypesUtilities.IsVisible(declarationTable, g));
                // Each model with a hit adds its own Q_Guid entry holding only the first matching
                // product, and these entries are not merged across models.
                if (!guids.IsNullOrEmpty())
                {
                    results.Add(new FilterInfo()
                    {
                        FilterType = "Q_Guid",
                        FilterValue = search,
                        FppId = FullPropertyPathId.Null,
                        ProductRefs = new List<ModelProductReference>() { new ModelProductReference(model, guids.First()) }
                    });
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Collects layer-set and material filters from each model's MaterialTable, then merges entries
    /// that share a name and type. With fixedSearch the names must equal the search exactly, using
    /// case-sensitive Equals; otherwise a case-insensitive substring test is used.
    /// </summary>
    public static async Task<List<FilterInfo>> SearchInMaterials(string search, IEnumerable<Model> models, ScopeFilters scopeFilters, bool fixedSearch = false)
    {
        var results = new List<FilterInfo>();
        foreach (Model model in models)
        {
            MaterialTable materialTable = await model.GetMaterials();
            ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
            var declarations = await model.GetDeclarationTable();

            // Layer sets keep every name when the search is empty, before the exact or substring
            // test is applied.
            results.AddRange(materialTable.MaterialLayerSets
                .Where((Library.MaterialTable.MaterialLayerSet materialLayer) => search == string.Empty || (fixedSearch ? materialLayer.Name.Equals(search) : materialLayer.Name.Contains(search, StringComparison.OrdinalIgnoreCase)))
                .Select((Library.MaterialTable.MaterialLayerSet materialLayer) =>
                {
                    return new FilterInfo()
                    {
                        FilterType = FilterType.MaterialLayerSet,
                        FilterValue = materialLayer.Name,
                        ProductRefs = ProductReferences(materialTable.GetGuidsWithMaterialLayerSet(materialLayer), model, t => scopeFilter.IsFilteredIn(t) && declarations.IsVisible(t)),
                    };
                }));
            results.AddRange(materialTable.Materials
                .Where((Library.MaterialTable.Material material) => fixedSearch ? material.Name.Equals(search) : material.Name.Contains(search, StringComparison.OrdinalIgnoreCase))
                .Select((Library.MaterialTable.Material material) => new FilterInfo()
                {
                    FilterType = FilterType.Material,
                    FilterValue = material.Name,
                    ProductRefs = ProductReferences(materialTable.GetGuidsWithMaterial(material), model, t => scopeFilter.IsFilteredIn(t) && declarations.IsVisible(t)),
                }));
        }

        // Grouping on the (name, type) pair merges results across models; for example, a material
        // called Concrete found in two models gives one entry whose ProductRefs hold the
        // references of both.
        return results.GroupBy(res => (res.FilterValue, res.FilterType)).Select(grp => new FilterInfo()
        {
            FilterType = grp.Key.FilterType,
            FilterValue = grp.Key.FilterValue,
            FppId = FullPropertyPathId.Null,
            ProductRefs = grp.SelectMany(item => item.ProductRefs).ToList()
        }).ToList();
    }

    /// <summary>
    /// Builds one filter for each classification, labelled by its identification and name, plus an
    /// "unclassified" entry for products that have no classification reference.
    /// </summary>
    public static async Task<List<FilterInfo>> SearchInClassifications(string search, IEnumerable<Model> models, ScopeFilters scopeFilters, bool fixedSearch = false)
    {
        var results = new List<FilterInfo>();
        foreach(Model model in models)
        {
            ClassificationTable classificationTable = await model.GetClassificationSystem();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            var declarationTable = await model.GetDeclarationTable();
            // Each label joins the identification and the name with a space, so an identification
            // of 21.1 and a name of Walls become "21.1 Walls", and a search can match either part.
            results.AddRange(classificationTable.GetAllClassifications().Select(kvp => ($"{kvp.Key.Identification} {kvp.Key.Name}", kvp.Value))
                .Where(kvp => search == string.Empty || (fixedSearch ? kvp.Item1.Equals(search) : kvp.Item1.Contains(search, StringComparison.OrdinalIgnoreCase))).Select(kvp => new FilterInfo()
                    {
                        FilterType = FilterType.ClassificationCode,
                        FilterValue = kvp.Item1,
                        FppId = FullPropertyPathId.Null,
                        ProductRefs = kvp.Value.Where(g => scopeFilter.IsFilteredIn(g) && TypesUtilities.IsVisible(declarationTable, g)).Select(guid => new ModelProductReference(model, guid)).ToList()
                    }));

            string search_ = "unclassified";
            // The pseudo-entry is added when the search is empty or is a case-insensitive
            // substring of "unclassified"; for example, "class" matches but "unclass d" does not.
            if (search.IsNullOrEmpty() || search_.Contains(search, StringComparison.OrdinalIgnoreCase))
            {
                // Every in-scope, visible IfcProduct that is not among the external-reference
                // GUIDs counts as unclassified, and Except also removes duplicate GUIDs.
                IEnumerable<QGuid> unclassifiedItems = declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, scopeFilter)
                                            .Where(g => scopeFilter.IsFilteredIn(g) && TypesUtilities.IsVisible(declarationTable, g)).Except(classificationTable.GetExternalReferenceGuids());
                
                // An "unclassified" entry is added for each model even when it has no products,
                // and the grouping below folds these entries into one.
                results.Add(new FilterInfo()
                {
                    FilterType = "Q_Classification",
                    FilterValue = "unclassified",
                    FppId = FullPropertyPathId.Null,
                    ProductRefs = unclassifiedItems.Select(guid => new ModelProductReference(model, guid)).ToList()
                });
            }
        }

        return results.GroupBy(res => (res.FilterValue, res.FilterType)).Select(grp => new FilterInfo() { FilterType = grp.Key.FilterType, FilterValue = grp.Key.FilterValue, FppId = FullPropertyPathId.Null, ProductRefs = grp.SelectMany(item => item.ProductRefs).ToList() }).ToList();
    }

    /// <summary>
    /// Filters a parent overview that the caller has already built, with keys as parent names and
    /// values as product sets, by a case-insensitive substring match on the key; an empty search
    /// keeps every key. It runs synchronously, and the scope and visibility checks are taken to be
    /// already applied to the sets.
    /// </summary>
    public static async Task<List<FilterInfo>> SearchInParents(string search, Dictionary<string, HashSet<ModelProductReference>> parentOverview, ScopeFilters scopeFilters)
    {
        return parentOverview.Where(kvp => search == string.Empty || kvp.Key.Contains(search, StringComparison.OrdinalIgnoreCase)).Select(duo => new FilterInfo()
        {
            FilterType = "Q_Parents",
            FilterValue = duo.Key,
            FppId = FullPropertyPathId.Null,
            ProductRefs = duo.Value.ToList()
        }).ToList();
    }

    /// <summary>
    /// Appends to the caller's products list every product contained in the spatial element and its
    /// nested parts, recursing down from building to storey to space. A GUID that is not an
    /// IfcSpatialElement adds nothing, and the same holds for spatial types other than these three.
    /// The list is shared across the recursion and is not de-duplicated.
    /// </summary>
    private static void GetAllProductsOfSpatialElement(QGuid spatialElement, MicroIfc.RelationTable.RelationTableState relationTableState, MicroIfc.DeclarationTable.DeclarationTableState declarationTable, ScopeFilter scopeFilter, List<QGuid> products)
    {
        if (!declarationTable.IsOfType(spatialElement, IfcObjectDefinitionEnum.IfcSpatialElement))
        {
            return;
        }
        if (declarationTable.TryGet(spatialElement, out var spatialElementObjectId))
        {
            if (spatialElementObjectId.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcBuilding)
            {
                // A building adds the products placed in it directly, then recurses into each
                // aggregated part, such as its storeys.
                products.AddRange(relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.SpatialStructureToProduct, scopeFilter));
                foreach (var storey in relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.AggregatesWholeToPart, scopeFilter))
                {
                    GetAllProductsOfSpatialElement(storey, relationTableState, declarationTable, scopeFilter, products);
                }
            }
            else if (spatialElementObjectId.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcBuildingStorey)
            {
                // A storey does the same one level down, recursing into its aggregated parts, such
                // as spaces.
                products.AddRange(relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.SpatialStructureToProduct, scopeFilter));
                foreach (var space in relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.AggregatesWholeToPart, scopeFilter))
                {
                    GetAllProductsOfSpatialElement(space, relationTableState, declarationTable, scopeFilter, products);
                }
            }
            else if (spatialElementObjectId.AsIfcObjectDefinitionEnum == IfcObjectDefinitionEnum.IfcSpace)
            {
                // A space is a leaf and adds only the products it contains.
                products.AddRange(relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.SpatialStructureToProduct, scopeFilter));
            }
        }
        relationTableState.GetRelated(spatialElement, MicroIfc.RelationTable.GuidRelationEnum.SpatialStructureToProduct, scopeFilter);
    }

    /// <summary>
    /// Runs the type search first, then the building, floor, property-value and property-name
    /// searches for each model, and merges the hits by type and value. propData must hold an entry
    /// for every model, because the indexer is used directly.
    /// </summary>
    private static async Task<List<FilterInfo>> SearchInPropertyTable(string search, IEnumerable<Model> models, ScopeFilters scopeFilters, Dictionary<Model, SearchPropData> propData)
    {
        var types = new List<FilterInfo>();
        await SearchForTypes(models, scopeFilters, types, search, fixedSearch: false);
        // The HashSet drops entries that compare as equal before the later searches add their own.
        var results = types.ToHashSet();

        foreach (var model in models)
        {
            ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
            var propTable = await model.GetPropertyTable();
            var declarationTable = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            await SearchBuildings(search, results, model, scopeFilter, propTable, declarationTable, relationTable);
            SearchFloors(search, results, model, scopeFilter, propTable, declarationTable, relationTable);
            await SearchInPropertyValues(search, results, model, scopeFilter, propTable, propData[model]);
            await SearchInPropertyNames(search, results, model, scopeFilter, propTable, propData[model]);
        }
        // Entries in a group are expected to share a unit and property path, so the first one's
        // Unit and FppId are used while the product references of all of them are combined.
        return results.GroupBy(res => (res.FilterType, res.FilterValue)).Select((IGrouping<(string, string), FilterInfo> grp) => new FilterInfo()
        {
            FilterValue = grp.Key.Item2,
            FilterType = grp.Key.Item1,
            Unit = grp.First().Unit,
            FppId = grp.First().FppId,
            ProductRefs = grp.SelectMany(it => it.ProductRefs).ToList()
        }).ToList();
    }

    /// <summary>
    /// Adds a Q_Floors entry for each in-scope storey whose Name property matches the search,
    /// case-insensitively. Storeys without a compact string Name are skipped, even when the search
    /// is empty.
    /// </summary>
    public static void SearchFloors(string search, HashSet<FilterInfo> results, Model model, ScopeFilter scopeFilter, MicroIfc.PropertyTable.PropertyTableState propTable, MicroIfc.DeclarationTable.DeclarationTableState declarationTable, MicroIfc.RelationTable.RelationTableState relationTable)
    { 
        foreach (var storey in declarationTable.Get(new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey), scopeFilter))
        {
            if (propTable.CompactStringProperties.TryGetValue(storey, new FullPropertyPathId(EntityPropertyPathEnum.Name_IfcRoot), out var value))
            {
                if (search == string.Empty || value.Value.Contains(search, StringComparison.OrdinalIgnoreCase))
                {
                    List<QGuid> products = new List<QGuid>();
                    // A new list is used for each storey so that its products, including those of
                    // its spaces, stay separate from the other entries.
                    GetAllProductsOfSpatialElement(storey, relationTable, declarationTable, scopeFilter, products);

                    results.Add(new FilterInfo()
                    {
                        FilterType = "Q_Floors",
                        FilterValue = value.Value,
                        ProductRefs = products.Select(p => new ModelProductReference(model, p)).ToList(),
                        FppId = FullPropertyPathId.Null
                    });
                }
            }
        }
    }

    /// <summary>
    /// Adds a Q_Buildings entry for each in-scope building whose resolved name contains the search,
    /// case-insensitively. It gathers the products of the building's storeys and spaces as well.
    /// </summary>
    public static async Task SearchBuildings(string search, HashSet<FilterInfo> results, Model model, ScopeFilter scopeFilter, MicroIfc.PropertyTable.PropertyTableState propTable, MicroIfc.DeclarationTable.DeclarationTableState declarationTable, MicroIfc.RelationTable.RelationTableState relationTable)
    {
        foreach (var building in declarationTable.Get(new ObjectId(IfcObjectDefinitionEnum.IfcBuilding), scopeFilter))
        {
            // The display name comes from IfcQueryUtils.GetBuildingName, which is given the scope,
            // relation and property tables.
            string name = IfcQueryUtils.GetBuildingName(scopeFilter, building, declarationTable, relationTable, propTable);
            if (search == string.Empty || name.Contains(search, StringComparison.OrdinalIgnoreCase))
            {
                List<QGuid> products = new List<QGuid>();
                GetAllProductsOfSpatialElement(building, relationTable, declarationTable, scopeFilter, products);

                results.Add(new FilterInfo()
                {
                    FilterType = "Q_Buildings",
                    FilterValue = name,
                    ProductRefs = products.Select(p => new ModelProductReference(model, p)).ToList(),
                    FppId = FullPropertyPathId.Null
                });
            }
        }
    }
}
