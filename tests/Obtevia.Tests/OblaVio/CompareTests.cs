using OblaVio.BrepCompare;
using OblaVio.BrepVariants;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A box compares equal to its copy and unequal to a moved one.
/// </summary>
public class CompareTests
{
    [Fact]
    public void BoxEqualsItsCopyButNotAMovedBox()
    {
        var box = Boxes.At(0, 0, 0);

        Assert.True(box.ProbablyEqual(Boxes.At(0, 0, 0)));
        Assert.False(box.ProbablyEqual(Boxes.At(0.5, 0, 0)));
    }
}
