using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Profiles;
using OblaVio.Sweeping;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Job 28: a 2 x 1 rectangle swept 3 along a line gives a 6 volume prism; a unit square two away
/// from the axis revolved by a quarter turn gives pi (2 pi times its centre's distance, over 4).
/// </summary>
public class SweepTests
{
    [Fact]
    public void RectangleSweptAlongALineGivesAPrism()
    {
        var line = (IwLine)IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(0, 0, 3));

        var prism = ProfileCreation.CreateRectangle(2, 1).SweepAlongLine(line, 1e-6);

        Assert.NotNull(prism);
        Assert.Equal(6.0, ((Brep)prism).CalculateVolume(), 6);
    }

    [Fact]
    public void SquareRevolvedAQuarterTurnAboutAnAxis()
    {
        var ring = ProfileCreation.CreateRectangle(1, 1).Revolve(new IwVector2d(-2, 0), new IwVector2d(0, 1), 90, 1e-6);

        Assert.Equal(System.Math.PI, ((Brep)ring).CalculateVolume(), 4);
    }
}
