using OblaVio.BrepAnalysis;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Profiles;
using OblaVio.Sweeping;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A 2 x 1 rectangle swept 3 along a line gives a 6 volume prism; a unit square two away
/// from the axis (on either side) revolved by a quarter turn gives pi (2 pi times its centre's distance, over 4).
/// Along an arc the volume is the profile area times the arc length (Pappus); along a slanted
/// line it is the area times the height. A prism, the ring and the arc sweep validate without defects.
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
        // The side faces' loops run with their outward surfaces, the caps' likewise.
        Assert.Empty(((Brep)prism).ValidateWithMediumLevel());
    }

    [Fact]
    public void SquareRevolvedAQuarterTurnAboutAnAxis()
    {
        // The axis on either side: the side faces' normals turn with the side of the generator.
        foreach (var axisX in new[] { -2.0, 2.0 })
        {
            var ring = ProfileCreation.CreateRectangle(1, 1).Revolve(new IwVector2d(axisX, 0), new IwVector2d(0, 1), 90, 1e-6);

            Assert.Equal(System.Math.PI, ((Brep)ring).CalculateVolume(), 4);
            Assert.Empty(((Brep)ring).ValidateWithMediumLevel());
        }
    }

    [Fact]
    public void TriangleWithAnEdgeOnTheAxisRevolvesIntoACone()
    {
        IwVector3d a = new(0, 0, 0), b = new(1, 0, 0), c = new(0, 1, 0);
        var triangle = new Profile2D([IwCurve.CreateLineSegment(3, true, a, b), IwCurve.CreateLineSegment(3, true, b, c),
            IwCurve.CreateLineSegment(3, true, c, a)], true);

        // The edge on the axis sweeps no face: the caps (none for a full turn), the disc and the cone.
        foreach (var (angle, faces) in new[] { (90.0, 4), (360.0, 2) })
        {
            var cone = triangle.Revolve(new IwVector2d(0, 0), new IwVector2d(0, 1), angle, 1e-6);
            Assert.Equal(faces, cone.GetFaces().Count);
            Assert.Equal(System.Math.PI / 3 * angle / 360, ((Brep)cone).CalculateVolume(), 4);
            Assert.Empty(((Brep)cone).ValidateWithMediumLevel());
        }
    }

    [Fact]
    public void RectangleSweptAlongAnArcOfMoreThanAHalfTurn()
    {
        var arc = new IwCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 240.0, 5.0);

        var ring = ProfileCreation.CreateRectangle(1, 0.5).SweepAlong3DCurve(arc, IwVector3d.UnitZ, true, 1e-6);

        Assert.Equal(0.5 * 5 * 4 * System.Math.PI / 3, ((Brep)ring!).CalculateVolume(), 3);
        Assert.Empty(((Brep)ring!).ValidateWithMediumLevel());
    }

    [Fact]
    public void RectangleSweptAlongASlantedLine()
    {
        var line = (IwLine)IwCurve.CreateLineSegment(3, true, IwVector3d.Zero, new IwVector3d(1, 0, 4));

        var prism = ProfileCreation.CreateRectangle(3, 2).SweepAlongLine(line, 1e-6);

        Assert.Equal(24.0, ((Brep)prism!).CalculateVolume(), 6);
    }
}
