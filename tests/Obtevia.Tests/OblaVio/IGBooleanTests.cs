using OblaVio.BrepAnalysis;
using OblaVio.Booleans.IntersectionGraph;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 24 (intersection-graph booleans): union, intersection and subtraction of two 2 x 2 x 2
/// boxes that share a unit cube.
/// </summary>
public class IGBooleanTests
{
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
