using System;
using OblaVio.BrepAnalysis;
using OblaVio.Filleting;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 29: rounding one edge of a 2 x 2 x 2 box with radius 0.5 takes (r^2 - pi r^2 / 4) times
/// the edge length off its volume.
/// </summary>
public class FilletTests
{
    [Fact]
    public void FilletedBoxEdgeLosesTheCornerStrip()
    {
        var filleted = Boxes.At(0, 0, 0).FilletEdges([0], 0.5);

        Assert.Equal(8 - 0.25 * (1 - Math.PI / 4) * 2, filleted.CalculateVolume(), 4);
    }
}
