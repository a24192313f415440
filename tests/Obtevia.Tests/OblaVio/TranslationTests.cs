/*
 * Builds the tetrahedron with corners at the origin and the three unit axis points in two ways and
 * checks both. The first way is four planar faces whose loops share six straight edges, which
 * ShellInfo.Translate turns into a brep. The second is four vertex triangles, which the list's
 * Translate turns into a poly brep. Each result must have four faces and a volume of 1/6, to six
 * decimals.
 */
using System.Collections.Generic;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using static OblaVio.BrepTranslation.ExternalToBrepTranslation;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A tetrahedron given as planar faces bounded by shared straight edges, or as polygons,
/// translates to a closed brep of volume 1/6.
/// </summary>
public class TranslationTests
{
    [Fact]
    public void TetrahedronDescriptionBecomesAClosedBrep()
    {
        IwVector3d o = new(0, 0, 0), a = new(1, 0, 0), b = new(0, 1, 0), c = new(0, 0, 1);
        // Each edge object is used by exactly two faces, with the same orientation in one and the
        // opposite in the other.
        EdgeInfo oa = StraightEdgeInfo(o, a), ob = StraightEdgeInfo(o, b), oc = StraightEdgeInfo(o, c),
            ab = StraightEdgeInfo(a, b), bc = StraightEdgeInfo(b, c), ca = StraightEdgeInfo(c, a);
        const IwOrientationType same = IwOrientationType.SameOrientation, opposite = IwOrientationType.OppositeOrientation;
        // Each plane's x cross y points out of the solid, and each loop runs counter-clockwise about it.
        FaceInfo Face(IwVector3d origin, IwVector3d x, IwVector3d y, params (IwOrientationType, EdgeInfo)[] uses)
        {
            // The plane's domain runs from -2 to 2 on both axes, which holds each triangle; on the
            // slanted face, b and c lie at about (1.41, 0) and (0.71, 1.22).
            var plane = new IwPlane(origin, x, y, new IwVector2d(1, 1), new IwExtent2d(new IwVector2d(-2, -2), new IwVector2d(2, 2)));
            var loop = new List<EdgeUseInfo>();
            foreach (var (orientation, edge) in uses)
                loop.Add(new EdgeUseInfo(orientation, edge));
            return new FaceInfo(same, plane, new LoopInfo(loop), new List<LoopInfo>());
        }
        // Since x is a unit vector perpendicular to (1,1,1)/√3, x cross ((1,1,1)/√3 cross x) gives
        // back (1,1,1)/√3, which points outwards.
        var slant = new IwVector3d(-1, 1, 0).Unit();
        var faces = new List<FaceInfo>
        {
            Face(o, IwVector3d.UnitY, IwVector3d.UnitX, (same, ob), (opposite, ab), (opposite, oa)),
            Face(o, IwVector3d.UnitX, IwVector3d.UnitZ, (same, oa), (opposite, ca), (opposite, oc)),
            Face(o, IwVector3d.UnitZ, IwVector3d.UnitY, (same, oc), (opposite, bc), (opposite, ob)),
            Face(a, slant, new IwVector3d(1, 1, 1).Unit().CrossProduct(slant), (same, ab), (same, bc), (same, ca)),
        };

        var brep = new ShellInfo(faces, isClosed: true).Translate();

        Assert.Equal(4, brep.GetFaces().Count);
        // The solid is the unit cube's corner, so its volume is 1/6.
        Assert.Equal(1.0 / 6.0, ((Brep)brep).CalculateVolume(), 6);
    }

    [Fact]
    public void TetrahedronPolygonsBecomeAClosedPolyBrep()
    {
        IwVector3d o = new(0, 0, 0), a = new(1, 0, 0), b = new(0, 1, 0), c = new(0, 0, 1);
        // o, b, a gives (0,1,0) × (1,0,0) = (0,0,-1), an outward normal.
        var faces = new List<PolyFaceInfo>
        {
            new([o, b, a], null), new([o, a, c], null), new([o, c, b], null), new([a, b, c], null),
        };

        var polyBrep = faces.Translate();

        Assert.Equal(4, ((Brep)polyBrep).GetFaces().Count);
        Assert.Equal(1.0 / 6.0, ((Brep)polyBrep).CalculateVolume(), 6);
    }
}
