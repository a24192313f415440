/*
 * Narrows the filter to a selection by storing its complement: every declared guid that the
 * selection does not reach goes into _guidsOutOfScope. CreateSubScope grows the selection through
 * the relation table with children, parents, openings, spatial containers and type objects, then
 * drops sites not tied to a selected site. RemoveFromScope rebuilds the scope from the leaf
 * products still in it, so it reads through the current filter before resetting it. Spatial
 * structure elements other than sites are left out of the selection and its children, and enter
 * only as parents or containers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Newtonsoft.Json;

namespace Obtevia;

public partial class ScopeFilter
{
    /// <summary>
    /// The sub-scope and the enumeration use a fresh filter rather than this instance, so the old
    /// scope plays no part in the new one.
    /// </summary>
    public async Task SetScope(IEnumerable<QGuid> selection, ModelMaster model)
    {
        DeclarationTableState declarations = await model.GetDeclarationTable();
        ScopeFilter emptyScopeFilter = new ScopeFilter();
        var productsInSubScope = await emptyScopeFilter.CreateSubScope(selection, model, true);
        _guidsOutOfScope = declarations.GetEnumerator(emptyScopeFilter).Select((p) => p.Item1).Except(productsInSubScope)
            .ToHashSet();
    }

    /// <summary>
    /// Assigns a new empty set, so afterwards this set puts no guid out of scope.
    /// </summary>
    public async Task ResetScope(ModelMaster model)
    {
        if (_guidsOutOfScope.Any())
        {
            _guidsOutOfScope = new();
        }
    }

    /// <summary>
    /// Order matters here. The remaining input must be computed while this filter still holds the
    /// current scope, because GetScopeInputAfterRemoval reads through this. Resetting first would
    /// rebuild the scope from the whole model.
    /// </summary>
    public async Task RemoveFromScope(HashSet<QGuid> toBeRemoved, ModelMaster model)
    {
        HashSet<QGuid> productsToBeScoped = await GetScopeInputAfterRemoval(toBeRemoved, model);
        await ResetScope(model);
        await SetScope(productsToBeScoped, model);
    }
    /// <summary>
    /// Children are gathered with a fresh filter, so children that are out of scope are found too.
    /// Non-site spatial elements are skipped because they are not scoped on their own. With no
    /// remaining children the result is true.
    /// </summary>
    public bool IsFullyInScope(QGuid guid, RelationTableState relations, DeclarationTableState declarationTableState)
    {
        return CalculationUtilities.GetAllChildren(guid, relations, new ScopeFilter()).Where(child => !IsNotDirectlyScopableSpatialElement(child, declarationTableState)).All(IsInScope);
    }

    /// <summary>
    /// Works on leaf products. Example: in-scope leaves {A,B,C}, with removed guids whose leaves
    /// are {B}, give {A,C}.
    /// </summary>
    public async Task<HashSet<QGuid>> GetScopeInputAfterRemoval(HashSet<QGuid> guidsToRemove, ModelMaster model)
    {
        DeclarationTableState declarations = await model.GetDeclarationTable();
        RelationTableState relations = await model.GetRelationTable();
        List<QGuid> prodcutsInScope = CalculationUtilities.GetLeafProducts(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, this),
            relations, this);
        prodcutsInScope.RemoveAll((g) => IsNotDirectlyScopableSpatialElement(g, declarations));
        HashSet<QGuid> productsToBeRemoved = CalculationUtilities.GetLeafProducts(guidsToRemove, relations, this).ToHashSet();

        return prodcutsInScope.Except(productsToBeRemoved).ToHashSet();
    }

    /// <summary>
    /// Selected guids that are missing from the declaration table are dropped before anything is
    /// added.
    /// </summary>
    public async Task<HashSet<QGuid>> CreateSubScope(IEnumerable<QGuid> selectedProducts, ModelMaster model,
        bool filterSites = true)
    {
        DeclarationTableState declarations = await model.GetDeclarationTable();
        RelationTableState relations = await model.GetRelationTable();
        HashSet<QGuid> productsOnly = selectedProducts
            .Where((g) => declarations.TryGet(g, out _) && !IsNotDirectlyScopableSpatialElement(g, declarations))
            .ToHashSet();
        HashSet<QGuid> scope = new ();
        scope.UnionWith(productsOnly);
        scope.UnionWith(CalculationUtilities.GetAllChildren(productsOnly, relations, this)
            .Where(g => !IsNotDirectlyScopableSpatialElement(g, declarations)));
        scope.UnionWith(CalculationUtilities.GetAllParents(productsOnly, relations, this));
        AddOpeningElements(scope, relations);
        AddSpatialElements(scope, relations);
        AddTypes(scope, relations);
        // With filterSites false, every site reached as a parent or container stays in the scope.
        if (filterSites) FilterSites(productsOnly, scope, declarations, relations);
        return scope;
    }

    /// <summary>
    /// True for spatial structure elements except sites, so a site can still be selected and scoped
    /// as a whole.
    /// </summary>
    private static bool IsNotDirectlyScopableSpatialElement(QGuid product, DeclarationTableState declarations)
    {
        if (!declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcSpatialStructureElement))
            return false;
        return !declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcSite);
    }

    private static void AddOpeningElements(HashSet<QGuid> scope, RelationTableState relations)
    {
        ScopeFilter emptyScopeFilter = new ScopeFilter();
        var openings = scope.SelectMany((g) => relations.GetRelated(g, GuidRelationEnum.VoidsElementToSubtraction, emptyScopeFilter))
            .ToHashSet();
        var fills = scope.SelectMany((g) => relations.GetRelated(g, GuidRelationEnum.FillsElementToOpening, emptyScopeFilter));
        // An opening is kept only when the scope links to it through both a voids relation and a
        // fills relation. Its parents then come in with it.
        openings.IntersectWith(fills);
        if (openings.Count > 0)
        {
            scope.UnionWith(openings);
            scope.UnionWith(CalculationUtilities.GetAllParents(openings, relations, emptyScopeFilter));
        }

    }

    private static void AddSpatialElements(HashSet<QGuid> scope, RelationTableState relations)
    {
        ScopeFilter emptyScopeFilter = new ScopeFilter();
        // Each spatial container is added together with all its parents, so the hierarchy above a
        // scoped product stays whole.
        var spatialElements = scope.SelectMany((g) => relations.GetRelated(g, GuidRelationEnum.ProductToSpatialStructure, emptyScopeFilter))
            .ToList();
        if (spatialElements.Count > 0)
        {
            scope.UnionWith(spatialElements);
            scope.UnionWith(CalculationUtilities.GetAllParents(spatialElements, relations, emptyScopeFilter));
        }
    }

    private static void AddTypes(HashSet<QGuid> scope, RelationTableState relations)
    {
        ScopeFilter emptyScopeFilter = new ScopeFilter();

        var types = scope.SelectMany((g) => relations.GetRelated(g, GuidRelationEnum.DefinesObjectToType, emptyScopeFilter)).ToList();
        scope.UnionWith(types);
    }

    /// <summary>
    /// A site stays only when it is selected, or is a site ancestor or descendant of a selected
    /// site. When no site is selected, every site is removed, including those reached as parents.
    /// </summary>
    private static void FilterSites(HashSet<QGuid> selectedProducts, HashSet<QGuid> scope,
        DeclarationTableState declarations, RelationTableState relations)
    {
        ScopeFilter emptyScopeFilter = new ScopeFilter();
        var sites = declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSite, emptyScopeFilter).ToList();
        var selectedSites = sites.Where((g) => selectedProducts.Contains(g)).ToList();
        var sitesToKeep = selectedSites.ToHashSet();
        sitesToKeep.UnionWith(CalculationUtilities.GetAllParents(selectedSites, relations, emptyScopeFilter)
            .Where((g) => declarations.IsOfType(g, IfcObjectDefinitionEnum.IfcSite)));
        sitesToKeep.UnionWith(CalculationUtilities.GetAllChildren(selectedSites, relations, emptyScopeFilter)
            .Where((g) => declarations.IsOfType(g, IfcObjectDefinitionEnum.IfcSite)));
        scope.ExceptWith(sites.Where((g) => !sitesToKeep.Contains(g)));
    }
}

public class ScopeFilters : Dictionary<Model, ScopeFilter>
{
    /// <summary>
    /// Creates a filter on the first request for a model and stores it, so later calls for that
    /// model return the same instance.
    /// </summary>
    public ScopeFilter GetScopeFilter(Model m)
    {
        if (!TryGetValue(m, out var scopeFilter))
            this[m] = scopeFilter = new ScopeFilter();
        return scopeFilter;
    }
}
