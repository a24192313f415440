using OblaVio.BrepVariants;
using OblaVio.ClashDetection;
using OblaVio.Creation;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// In regular mode two overlapping boxes interpenetrate and share volume; two boxes apart
/// do not clash (no clash, nothing in common). In binary mode the overlap is only reported as a clash.
/// </summary>
public class ClashTests
{
    [Fact]
    public void OverlappingBoxesInterpenetrateAndSeparatedBoxesDoNotClash()
    {
        var regular = new ClashOptions(ClashMode.Regular);

        var overlapping = Boxes.At(0, 0, 0).Clash(Boxes.At(1, 1, 1), regular);
        // Faces in common planes, meeting only at boundaries (once TouchInside).
        var sharingPlanes = Boxes.At(0, 0, 0).Clash(Boxes.At(1, 0, 0), regular);
        var apart = Boxes.At(0, 0, 0).Clash(Boxes.At(3, 0, 0), regular);
        var binary = Boxes.At(0, 0, 0).Clash(Boxes.At(1, 1, 1), new ClashOptions(ClashMode.Binary));

        Assert.Equal(BrepClashType.Interpenetration, overlapping.Type);
        Assert.Equal(BrepClashType.Interpenetration, sharingPlanes.Type);
        Assert.True(overlapping.HaveCommonVolume());
        Assert.True(apart.NoClash());
        Assert.False(apart.HaveCommonPoints());
        Assert.Equal(BrepClashType.Unclassified, binary.Type);
    }

    [Fact]
    public void ASphereOverlappingABoxSideInterpenetratesIt()
    {
        // Radius 1 about (2.5, 1, 1): it cuts the face x = 2 of the box [0,2]^3 in a circle away
        // from the sphere's seam, so only the faces' interiors meet.
        var sphere = PrimitiveCreation.CreateSphere(1);
        sphere.Transform(new IwAxis2Placement(new IwVector3d(2.5, 1, 1), IwVector3d.UnitX, IwVector3d.UnitY));

        Assert.Equal(BrepClashType.Interpenetration, Boxes.At(0, 0, 0).Clash(sphere, new ClashOptions(ClashMode.Regular)).Type);
    }

    /// <summary>Boxes 0.005 apart are within a soft clash distance of 0.01 (once Interpenetration:
    /// the squared face distance was held against the linear tolerance).</summary>
    [Fact]
    public void BoxesAGapApartWithinTheSoftClashDistanceAreADistanceClash()
    {
        var gap = Boxes.At(0, 0, 0).Clash(Boxes.At(2.005, 0, 0), new ClashOptions(ClashMode.Regular, 0.01));

        Assert.Equal(BrepClashType.Distance, gap.Type);
    }

    /// <summary>The coplanar bottom faces of polygon boxes 0.005 apart are within a soft clash distance
    /// of 0.01 (once None: the search stopped after the first vertex-to-edge check).</summary>
    [Fact]
    public void CoplanarPolyFacesAGapApartWithinTheSoftClashDistanceAreADistanceClash()
    {
        static Face Bottom(double x)
        {
            var box = PrimitiveCreation.CreatePolyBox(2, 2, 2);
            box.Transform(new IwAxis2Placement(new IwVector3d(x + 1, 1, 1), IwVector3d.UnitX, IwVector3d.UnitY), new IwVector3d(1, 1, 1));
            return ((Brep)box).EnumerateFaces().Single(f => f.Get<IwPolyFace>().GetNormal().z < -0.5);
        }

        Assert.Equal(FaceClashType.Distance, Bottom(0).Clash(Bottom(2.005), new ClashOptions(ClashMode.Regular, 0.01)).ClashType);
    }

    /// <summary>Polygon boxes meeting at a face, part of a face, an edge or a vertex touch (once
    /// Interpenetration: a direction along a face of the other box counted as going into it).</summary>
    [Fact]
    public void PolyBoxesMeetingAtAFaceEdgeOrVertexTouch()
    {
        static Brep PolyBox(double x, double y, double z)
        {
            var box = PrimitiveCreation.CreatePolyBox(2, 2, 2);
            box.Transform(new IwAxis2Placement(new IwVector3d(x + 1, y + 1, z + 1), IwVector3d.UnitX, IwVector3d.UnitY), new IwVector3d(1, 1, 1));
            return box;
        }

        foreach (var (x, y, z) in new[] { (2.0, 0.0, 0.0), (2.0, 1.0, 1.0), (2.0, 2.0, 0.0), (2.0, 2.0, 2.0) })
            Assert.Equal(BrepClashType.Touch, PolyBox(0, 0, 0).Clash(PolyBox(x, y, z), new ClashOptions(ClashMode.Regular)).Type);
    }

    /// <summary>Exact boxes meeting at a face, part of a face, an edge or a vertex touch (once
    /// Interpenetration: exact faces at distance zero always intersected; at (2,1,1) TouchInside: the
    /// sample point (2,2,2), a corner of the first box, was classified inside it). [0,1]^3 touching
    /// [0,2]^3 from inside is TouchInside (once Touch: both sample points lay on the contact).</summary>
    [Fact]
    public void ExactBoxesMeetingAtAFaceEdgeOrVertexTouch()
    {
        foreach (var (x, y, z) in new[] { (2.0, 0.0, 0.0), (2.0, 1.0, 1.0), (2.0, 2.0, 0.0), (2.0, 2.0, 2.0) })
            Assert.Equal(BrepClashType.Touch, Boxes.At(0, 0, 0).Clash(Boxes.At(x, y, z), new ClashOptions(ClashMode.Regular)).Type);
        Assert.Equal(BrepClashType.TouchInside, Boxes.At(0, 0, 0).Clash(Boxes.At(0, 0, 0, 1), new ClashOptions(ClashMode.Regular)).Type);
    }

    /// <summary>An exact box and a polygon box meeting at a face or an edge touch, as two exact or two
    /// polygon boxes do (once Interpenetration: an exact and a polygon face at distance zero always
    /// intersected).</summary>
    [Fact]
    public void ExactAndPolyBoxesMeetingAtAFaceOrEdgeTouch()
    {
        foreach (var (x, y) in new[] { (2.0, 0.0), (2.0, 2.0) })
        {
            var poly = PrimitiveCreation.CreatePolyBox(2, 2, 2);
            poly.Transform(new IwAxis2Placement(new IwVector3d(x + 1, y + 1, 1), IwVector3d.UnitX, IwVector3d.UnitY), new IwVector3d(1, 1, 1));
            Assert.Equal(BrepClashType.Touch, Boxes.At(0, 0, 0).Clash(poly, new ClashOptions(ClashMode.Regular)).Type);
        }
    }
}
