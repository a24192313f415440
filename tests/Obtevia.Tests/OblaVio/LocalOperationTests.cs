using System.Linq;
using OblaVio.BrepAnalysis;
using OblaVio.LocalOperations;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 33: offsetting every face of a 2 x 2 x 2 box outwards by 0.5 keeps its topology and gives a
/// 3 x 3 x 3 box.
/// </summary>
public class LocalOperationTests
{
    [Fact]
    public void OffsetAllFacesOfABox()
    {
        var box = Boxes.At(0, 0, 0);

        var grown = box.OffsetFacesPreserveTopology(Enumerable.Range(0, 6).ToList(), 0.5, out bool correct);

        Assert.True(correct);
        Assert.Equal(27.0, grown.CalculateVolume(), 6);
    }
}
