using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using Obtevia.ProductPredicates;
using Teltazo.SolidsSharp.Core;
using static Obtevia.IfcExplorerUtils;

namespace Obtevia.Tests.Cycle;

using Model = Obtevia.Model;

/// <summary>
/// An explorer search over a model's tables finds a product by its name.
/// </summary>
public class ExplorerSearchTests
{
    [Fact]
    public async Task SearchFindsTheNamedProduct()
    {
        var builder = new BoxModelBuilder();
        var kitchenWall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Kitchen wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var slab = await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Ground slab", 4, 4, 0.2, new IwVector3d(2, 2, -0.1));
        var model = builder.Build();
        var scopeFilters = new ScopeFilters();
        var propData = new Dictionary<Model, SearchPropData>
        {
            [model] = new SearchPropData(await model.GetPropertyTable(), scopeFilters.GetScopeFilter(model)),
        };

        var results = await Search("kitchen", new[] { model }, scopeFilters, new Dictionary<string, HashSet<ModelProductReference>>(), false, propData);

        var found = results.Where(r => r.FilterValue == "Kitchen wall").ToList();
        Assert.NotEmpty(found);
        var products = found.SelectMany(r => r.ProductRefs).Select(p => p.ProductId).Distinct().ToList();
        Assert.Equal(new[] { kitchenWall }, products);
        Assert.DoesNotContain(results.SelectMany(r => r.ProductRefs), p => p.ProductId == slab);
    }

    /// <summary>
    /// The category search matches class names: each class is found once, under its own name.
    /// </summary>
    [Fact]
    public async Task CategorySearchFindsEachClassOnce()
    {
        var builder = new BoxModelBuilder();
        var slab = await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Ground slab", 4, 4, 0.2, new IwVector3d(2, 2, -0.1));
        var model = builder.Build();

        var categories = await SearchInDeclarationTables("IfcSlab", new[] { model }, new ScopeFilters(), false);

        var category = Assert.Single(categories);
        Assert.Equal(new[] { slab }, category.ProductRefs.Select(p => p.ProductId));
    }

    /// <summary>
    /// The fixed category filter lists the walls under "Wall" (IfcWall and IfcWallStandardCase
    /// both read "Wall", which once threw on a duplicate dictionary key).
    /// </summary>
    [Fact]
    public async Task FixedCategoryFilterFindsTheWalls()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var model = builder.Build();

        var categories = await SearchWithFixedFilterType("QCategory", "Wall", new[] { model }, new ScopeFilters());

        Assert.Equal(new[] { wall }, categories.Where(c => c.FilterValue == "Wall").SelectMany(c => c.ProductRefs).Select(p => p.ProductId));
    }

    /// <summary>
    /// The fixed category filter ignores case, as the other searches do: "wall" finds the walls.
    /// </summary>
    [Fact]
    public async Task FixedCategoryFilterIgnoresCase()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var model = builder.Build();

        var categories = await SearchWithFixedFilterType("QCategory", "wall", new[] { model }, new ScopeFilters());

        Assert.Equal(new[] { wall }, categories.Where(c => c.FilterValue == "Wall").SelectMany(c => c.ProductRefs).Select(p => p.ProductId));
    }

    /// <summary>
    /// A search of several words in another order than the name ("wall kitchen" for the wall
    /// named "Kitchen wall") combines the category "Wall" with the name.
    /// </summary>
    [Fact]
    public async Task WordsInAnotherOrderCombineCategoryAndName()
    {
        var builder = new BoxModelBuilder();
        await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Kitchen wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Kitchen floor", 4, 4, 0.2, new IwVector3d(2, 2, -0.1));
        var model = builder.Build();
        var scopeFilters = new ScopeFilters();
        var propData = new Dictionary<Model, SearchPropData>
        {
            [model] = new SearchPropData(await model.GetPropertyTable(), scopeFilters.GetScopeFilter(model)),
        };

        var results = await OrderedSearchV2("wall kitchen", new[] { model }, scopeFilters, new List<FixedSearchItem>(),
            new Dictionary<string, HashSet<ModelProductReference>>(), propData);

        Assert.Contains(results, combo => combo.Any(f => f.FilterType == "QCategory" && f.FilterValue == "Wall")
            && combo.Any(f => f.FilterValue == "Kitchen wall"));
    }
}
