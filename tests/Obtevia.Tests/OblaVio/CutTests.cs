using System.Linq;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// Cut operations: a 2 x 2 x 2 box sliced by the plane x = 0.5 falls into a 2 volume part
/// behind the plane's normal and a 6 volume part in front of it, and nothing else.
/// </summary>
public class CutTests
{
    [Fact]
    public void BoxSlicedByAPlaneGivesTheTwoSides()
    {
        var parts = Boxes.At(0, 0, 0).SliceByPlane(new IwVector3d(0.5, 0, 0), IwVector3d.UnitX);

        Assert.Equal(2, parts.Count);
        Assert.Equal(2.0, parts.Single(p => p.side == SurfaceSide.NegativeNormal).brep.CalculateVolume(), 6);
        Assert.Equal(6.0, parts.Single(p => p.side == SurfaceSide.PositiveNormal).brep.CalculateVolume(), 6);
    }
}
