using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using Teltazo.SolidsSharp.BrepOperations;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 24: union, intersection and difference of two 2 x 2 x 2 boxes that share a unit cube.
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
}
