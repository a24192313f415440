using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using Obtevia.Quantities;
using Teltazo.SolidsSharp.Core;
using static Obtevia.Quantities.QuantityCalculator;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// The quantity calculators give a box's count, area, volume, mass and length.
/// </summary>
public class QuantityTests
{
    [Fact]
    public async Task QuantitiesOfAWallShapedBox()
    {
        var builder = new BoxModelBuilder();
        // 4 m long, 0.2 m thick, 3 m high: its area is the 4 x 3 face, its volume 2.4 m3, its mass
        // 2400 kg at the default 1000 kg/m3, its length the 4 m along the wall.
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var model = builder.Build();

        async Task<double> Calculate(CalculatorType type)
        {
            var calculator = Calculators.CreateDefaultParameters(type).InstantiateCalculator();
            var errors = new ErrorCollection(type.ToString());
            var result = await calculator.Calculate(new[] { wall }, model, new ScopeFilter(), errors, () => Task.FromResult(false));
            Assert.True(errors.IsEmpty(), string.Join("; ", errors.Errors));
            Assert.Equal(result.TotalQuantity, result.ElementQuantities[wall]);
            return result.TotalQuantity.Value.ToDouble();
        }

        Assert.Equal(12.0, await Calculate(CalculatorType.Area), 3);
        Assert.Equal(2.4, await Calculate(CalculatorType.Volume), 3);
        Assert.Equal(1, await Calculate(CalculatorType.Count), 3);
        Assert.Equal(2400, await Calculate(CalculatorType.Mass), 1);
        Assert.Equal(4, await Calculate(CalculatorType.Length), 3);
    }

    /// <summary>
    /// Opening areas and spatial queries find hosts among construction elements: walls are, doors
    /// are not (the test runs through kinds without stored metadata, like IfcWallStandardCase).
    /// </summary>
    [Fact]
    public void WallsAreConstructionElementsDoorsAreNot()
    {
        Assert.True(new ObjectId(IfcObjectDefinitionEnum.IfcWall).IsConstructionElement());
        Assert.False(new ObjectId(IfcObjectDefinitionEnum.IfcDoor).IsConstructionElement());
    }

    /// <summary>
    /// A 1 x 1.5 m window set into a wall opens 1.5 m2 of it.
    /// </summary>
    [Fact]
    public async Task WindowInAWallOpensItsArea()
    {
        var builder = new BoxModelBuilder();
        await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var window = await builder.AddBox(IfcObjectDefinitionEnum.IfcWindow, "Window", 1, 0.2, 1.5, new IwVector3d(2, 0.1, 1.2));
        var model = builder.Build();

        var calculator = Calculators.CreateDefaultParameters(CalculatorType.OpeningArea).InstantiateCalculator();
        var errors = new ErrorCollection("OpeningArea");
        var result = await calculator.Calculate(new[] { window }, model, new ScopeFilter(), errors, () => Task.FromResult(false));

        Assert.True(errors.IsEmpty(), string.Join("; ", errors.Errors));
        Assert.Equal(1.5, result.TotalQuantity.Value.ToDouble(), 3);
    }

    /// <summary>
    /// The floor area is the slab's top face within the outer faces of the walls standing on it:
    /// 6 x 4 here on an 8 x 6 slab, whichever walls run through at the corners.
    /// </summary>
    [Fact]
    public async Task FloorAreaIsBoundedByTheWalls()
    {
        var builder = new BoxModelBuilder();
        var slab = await builder.AddBox(IfcObjectDefinitionEnum.IfcSlab, "Slab", 8, 6, 0.2, new IwVector3d(3, 2, -0.1));
        var walls = new[]
        {
            await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "South", 6, 0.2, 3, new IwVector3d(3, 0.1, 1.5)),
            await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "North", 6, 0.2, 3, new IwVector3d(3, 3.9, 1.5)),
            await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "West", 0.2, 3.6, 3, new IwVector3d(0.1, 2, 1.5)),
            await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "East", 0.2, 3.6, 3, new IwVector3d(5.9, 2, 1.5)),
        };
        var errors = new ErrorCollection("FloorArea");

        var result = await new FloorAreaCalculator().Calculate(builder.Build(), new ScopeFilter(), new[] { slab }, walls, errors, () => Task.FromResult(false));

        Assert.Equal(24, result.TotalQuantity.Value.ToDouble(), 3);
    }

    /// <summary>
    /// A candidate host measured from an empty list of opening edge samples ranks last, as with no
    /// list at all.
    /// </summary>
    [Fact]
    public async Task HostDistanceWithoutEdgeSamplesIsTheLargest()
    {
        var builder = new BoxModelBuilder();
        var wall = await builder.AddBox(IfcObjectDefinitionEnum.IfcWall, "Wall", 4, 0.2, 3, new IwVector3d(2, 0.1, 1.5));
        var (leadSurfaces, hostBreps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(wall, builder.Build(), new ScopeFilter());
        Assert.Null(error);

        var data = new OpeningAreaGeometryCalculation.CalculationData(leadSurfaces, hostBreps, hostBreps, false, new());
        Assert.Equal(double.MaxValue, OpeningAreaGeometryCalculation.WeightedDistanceFromCandidateHost(in data, new IwExtent3d(new IwVector3d(2, 0.1, 1.5))));
    }
}
