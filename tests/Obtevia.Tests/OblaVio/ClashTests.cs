using OblaVio.ClashDetection;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 27: in regular mode two overlapping boxes interpenetrate and share volume; two boxes apart
/// do not clash (no clash, nothing in common). In binary mode the overlap is only reported as a clash.
/// </summary>
public class ClashTests
{
    [Fact]
    public void OverlappingBoxesInterpenetrateAndSeparatedBoxesDoNotClash()
    {
        var regular = new ClashOptions(ClashMode.Regular);

        var overlapping = Boxes.At(0, 0, 0).Clash(Boxes.At(1, 1, 1), regular);
        var apart = Boxes.At(0, 0, 0).Clash(Boxes.At(3, 0, 0), regular);
        var binary = Boxes.At(0, 0, 0).Clash(Boxes.At(1, 1, 1), new ClashOptions(ClashMode.Binary));

        Assert.Equal(BrepClashType.Interpenetration, overlapping.Type);
        Assert.True(overlapping.HaveCommonVolume());
        Assert.True(apart.NoClash());
        Assert.False(apart.HaveCommonPoints());
        Assert.Equal(BrepClashType.Unclassified, binary.Type);
    }
}
