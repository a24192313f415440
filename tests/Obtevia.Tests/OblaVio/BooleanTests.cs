using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.Booleans.IntersectionGraph;
using Teltazo.SolidsSharp.BrepOperations;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 24: union, intersection and subtraction of two 2 x 2 x 2 boxes that share a unit cube.
/// </summary>
public class BooleanTests
{
    [Theory]
    [InlineData(IwBooleanOperationType.Union, 15.0)]
    [InlineData(IwBooleanOperationType.Intersection, 1.0)]
    [InlineData(IwBooleanOperationType.Difference, 7.0)]
    public void OverlappingBoxesGiveTheExpectedVolume(IwBooleanOperationType operation, double volume)
    {
        var result = BooleanOperations.DoBoolean(Boxes.At(0, 0, 0), Boxes.At(1, 1, 1), operation);

        Assert.False(result.IsEmpty());
        Assert.Equal(volume, result.CalculateVolume(), 6);
    }

    [Theory]
    [InlineData(IGBooleanType.Union, 15.0)]
    [InlineData(IGBooleanType.Intersection, 1.0)]
    [InlineData(IGBooleanType.Subtraction, 7.0)]
    public void IntersectionGraphBooleanOfOverlappingBoxes(IGBooleanType operation, double volume)
    {
        var result = Boxes.At(0, 0, 0).Boolean([Boxes.At(1, 1, 1)], operation);

        Assert.NotNull(result);
        Assert.Equal(volume, result.Value.CalculateVolume(), 6);
    }
}
