using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OblaVio.BrepAnalysis;
using OblaVio.LocalOperations;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 33: offsetting every face of a 2 x 2 x 2 box outwards by 0.5 keeps its topology and gives a
/// 3 x 3 x 3 box; offsetting one face (area 4) by 0.5 adds 4 x 0.5 to its volume.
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

    [Fact]
    public async Task OffsetOneFaceOfABoxMovesItByTheDistance()
    {
        var moved = await Boxes.At(0, 0, 0).OffsetFaces(new List<int> { 0 }, 0.5, () => Task.FromResult(false));

        Assert.Equal(8.0 + 4.0 * 0.5, moved.CalculateVolume(), 6);
    }
}
