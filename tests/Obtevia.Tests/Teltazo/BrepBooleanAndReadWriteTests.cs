using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaVio.Booleans;
using OblaVio.BrepTranslation;
using OblaVio.Creation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using static OblaVio.BrepTranslation.ExternalToBrepTranslation;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// Breps and booleans through IwPrimitiveCreation, IwMerge and the mass properties, and kernel
/// objects written and read back with ReadWriteUtils.
/// </summary>
public class BrepBooleanAndReadWriteTests
{
    /// <summary>An axis-aligned box with a corner at the origin point.</summary>
    private static IwBrep MakeBox(IwVector3d corner, double length, double width, double height)
    {
        var brep = new IwBrep();
        var creator = new IwPrimitiveCreation(brep.InfiniteRegion);
        creator.CreateBox(length, width, height, new IwAxis2Placement(corner, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0)));
        return brep;
    }

    /// <summary>The box [x,x+l]x[y,y+w]x[z,z+h], as PrimitiveCreation makes it for the OblaVio boolean.</summary>
    private static IwBrep Box(double x, double y, double z, double l, double w, double h) =>
        PrimitiveCreation.CreateShearedBox(l, w, h, new IwVector3d(x, y, z), IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ);

    private static (int Faces, int Edges, int Vertices) Topology(IwBrep brep)
    {
        var faces = new List<IwFace>();
        var edges = new List<IwEdge>();
        var vertices = new List<IwVertex>();
        brep.GetFaces(faces);
        brep.GetEdges(edges);
        brep.GetVertices(vertices);
        return (faces.Count, edges.Count, vertices.Count);
    }

    private static (double Area, double Volume) AreaAndVolume(IwBrep brep)
    {
        var behavior = new IwMassPropertyBehavior(1.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
        brep.ComputePreciseProperties(1e-8, IwVector3d.Zero, behavior, false, out double area, out double volume,
            out _, out _, new List<IwVector3d>());
        return (area, volume);
    }

    private static List<IwVector3d> SortedVertexPoints(IwBrep brep)
    {
        var vertices = new List<IwVertex>();
        brep.GetVertices(vertices);
        return vertices.Select(v => v.Point).OrderBy(p => p.x).ThenBy(p => p.y).ThenBy(p => p.z).ToList();
    }

    [Fact]
    public void ABoxIsAClosedSolidWithTheVolumeOfItsSides()
    {
        IwBrep box = MakeBox(new IwVector3d(1, 2, 3), 4, 5, 6);

        Assert.True(box.IsManifoldSolid());
        Assert.Equal((6, 12, 8), Topology(box));
        var (area, volume) = AreaAndVolume(box);
        Assert.Equal(120.0, volume, 6);
        Assert.Equal(2.0 * (20 + 24 + 30), area, 6);
    }

    [Fact]
    public void ABoxMinusABoxOverItsCornerHasTheExpectedVolumeAndTopology()
    {
        IwBrep target = MakeBox(new IwVector3d(0, 0, 0), 10, 10, 10);
        IwBrep tool = MakeBox(new IwVector3d(5, 5, 5), 10, 10, 10);

        IwBrep result;
        using (var merge = new IwMerge(target, tool, target.Tolerance, IwMath.DegreesToRadians(20.0)))
        {
            merge.ManifoldBoolean(IwBooleanOperationType.Difference, out result);
            merge.BooleanPostProcess(true);
        }

        Assert.NotNull(result);
        Assert.True(result.IsManifoldSolid());
        // The cube loses its corner octant: three L-shaped faces, three untouched faces and the
        // three 5 x 5 faces of the tool's corner; 7 old and 7 new vertices; V - E + F = 2.
        Assert.Equal((9, 21, 14), Topology(result));
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(1000.0 - 125.0, volume, 5);
        Assert.Equal(600.0, area, 5);
        Assert.Contains(SortedVertexPoints(result), p => p.DistanceBetween(new IwVector3d(5, 5, 5)) < 1e-6);
        Assert.DoesNotContain(SortedVertexPoints(result), p => p.DistanceBetween(new IwVector3d(10, 10, 10)) < 1e-6);
    }

    [Fact]
    public void ABoxUnitedWithABoxOverItsCornerIsOneSolidOfBothVolumes()
    {
        IwBrep target = MakeBox(new IwVector3d(0, 0, 0), 10, 10, 10);
        IwBrep tool = MakeBox(new IwVector3d(5, 5, 5), 10, 10, 10);

        IwBrep result;
        using (var merge = new IwMerge(target, tool, target.Tolerance, IwMath.DegreesToRadians(20.0)))
        {
            merge.ManifoldBoolean(IwBooleanOperationType.Union, out result);
            merge.BooleanPostProcess(true);
        }

        // The region the tool's outside faces close off is material, and so is the whole union.
        Assert.True(result.IsManifoldSolid());
        Assert.Equal((12, 30, 20), Topology(result));
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(2000.0 - 125.0, volume, 5);
        Assert.Equal(1200.0 - 150.0, area, 5);
    }

    [Fact]
    public void VolumeDecomposeKeepsTheLaterPiecesWhenAVolumeLiesInsideAnEarlierOne()
    {
        // The small box lies inside the first one, so it is used up at the first piece; the
        // far box, the second piece, must still come out.
        var volumes = new List<IwBrep>
        {
            MakeBox(new IwVector3d(0, 0, 0), 10, 10, 10),
            MakeBox(new IwVector3d(20, 0, 0), 2, 2, 2),
            MakeBox(new IwVector3d(4, 4, 4), 2, 2, 2),
        };
        var pieces = new List<IwBrep>();
        IwMerge.VolumeDecompose(volumes, pieces);

        Assert.Equal(3, pieces.Count);
        Assert.Equal(1008.0, pieces.Sum(p => AreaAndVolume(p).Volume), 5);
    }

    [Fact]
    public void ABoxOffsetOutwardsIsRoundedAtItsEdgesAndCorners()
    {
        IwOffsetExecutive.OffsetBrep(MakeBox(IwVector3d.Zero, 10, 10, 10), 1.0, false, false, 1e-4, out IwBrep result);

        // 6 moved faces, 12 quarter cylinders and 8 sphere octants (the corners, not their complements).
        Assert.True(result.IsManifoldSolid());
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(1600.0 + 30.0 * Math.PI + 4.0 / 3.0 * Math.PI, volume, 0.05);
        Assert.Equal(600.0 + 60.0 * Math.PI + 4.0 * Math.PI, area, 0.05);
    }

    [Fact]
    public void ABoxOffsetWithExtendedEdgesIsTheBiggerBox()
    {
        IwOffsetExecutive.OffsetBrep(MakeBox(IwVector3d.Zero, 6, 4, 3), 1.0, true, false, 1e-4, out IwBrep result);

        // The moved faces meet along the intersections of their extended planes: an 8 x 6 x 5 box.
        Assert.True(result.IsManifoldSolid());
        Assert.Equal((6, 12, 8), Topology(result));
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(240.0, volume, 6);
        Assert.Equal(236.0, area, 6);
    }

    [Fact]
    public void ANotchedBoxOffsetWithExtendedEdgesAndMergingKeepsItsNotch()
    {
        // The box [0,4]x[0,3]x[0,2] minus the unit cube [3,4]x[2,3]x[1,2].
        IwBrep box = MakeBox(IwVector3d.Zero, 4, 3, 2), notched;
        using (var merge = new IwMerge(box, MakeBox(new IwVector3d(3, 2, 1), 1, 1, 1), box.Tolerance, IwMath.DegreesToRadians(20.0)))
        {
            merge.ManifoldBoolean(IwBooleanOperationType.Difference, out notched);
            merge.BooleanPostProcess(true);
        }
        IwOffsetExecutive.OffsetBrep(notched, 1.0, true, true, 1e-4, out IwBrep result);

        // [-1,5]x[-1,4]x[-1,3] minus the unit cube [4,5]x[3,4]x[2,3].
        Assert.True(result.IsManifoldSolid());
        Assert.Equal((9, 21, 14), Topology(result));
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(119.0, volume, 6);
        Assert.Equal(148.0, area, 6);
    }

    [Fact]
    public void AnLShapedBoxOffsetIsRoundedOutwardsAndInwards()
    {
        // The box [0,6]x[0,4]x[0,3] minus [4,7]x[-1,5]x[2,4]: an L prism with one concave edge.
        IwBrep box = MakeBox(IwVector3d.Zero, 6, 4, 3), lShaped;
        using (var merge = new IwMerge(box, MakeBox(new IwVector3d(4, -1, 2), 3, 6, 2), box.Tolerance, IwMath.DegreesToRadians(20.0)))
        {
            merge.ManifoldBoolean(IwBooleanOperationType.Difference, out lShaped);
            merge.BooleanPostProcess(true);
        }
        IwOffsetExecutive.OffsetBrep(lShaped, 0.5, false, true, 1e-4, out IwBrep result);

        // Quarter cylinders at the convex edges, sphere parts at the convex corners; the faces at
        // the concave edge meet, and its two end blends cut each other.
        Assert.True(result.IsManifoldSolid());
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(126.483, volume, 0.01);
        Assert.Equal(146.909, area, 0.01);

        // Inwards the concave edge is rounded (a quarter cylinder of radius 0.5 carved in), and
        // the faces there meet it along arcs; the other edges meet.
        IwOffsetExecutive.OffsetBrep(lShaped, -0.5, false, true, 1e-4, out IwBrep inset);
        Assert.True(inset.IsManifoldSolid());
        (area, volume) = AreaAndVolume(inset);
        Assert.Equal(24.161, volume, 0.01);
        Assert.Equal(57.464, area, 0.01);
    }

    [Fact]
    public void ASlottedBoxOffsetInwardsIsRoundedAtBothConcaveEdges()
    {
        // The box [0,6]x[0,4]x[0,3] minus the slot [2,4]x[-1,5]x[1.5,3.5].
        IwBrep slotted = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 3), Box(2, -1, 1.5, 2, 6, 2), IwBooleanOperationType.Difference);
        IwOffsetExecutive.OffsetBrep(slotted, -0.25, false, true, 1e-4, out IwBrep inset);

        // The end faces meet the blends along their boundary arcs, which the merge splits into
        // pieces as short as 0.0025; each piece must be found on the blend's edge.
        // (4 - 0.5)(15 - 21 r + 6 r^2 - 2 pi r^2 / 4) for r = 0.25.
        Assert.True(inset.IsManifoldSolid());
        Assert.Equal(35.09389, AreaAndVolume(inset).Volume, 35.09389 * 2e-5);
    }

    [Fact]
    public void AnLShapedBoxInsetWithExtendedEdgesIsTheSmallerL()
    {
        // The box [0,6]x[0,4]x[0,3] minus [4,7]x[-1,5]x[2,4]. The moved notch faces lie on
        // extended spline surfaces, and their neighbours meet them along the splines' domain
        // boundaries.
        IwBrep box = MakeBox(IwVector3d.Zero, 6, 4, 3), lShaped;
        using (var merge = new IwMerge(box, MakeBox(new IwVector3d(4, -1, 2), 3, 6, 2), box.Tolerance, IwMath.DegreesToRadians(20.0)))
        {
            merge.ManifoldBoolean(IwBooleanOperationType.Difference, out lShaped);
            merge.BooleanPostProcess(true);
        }
        IwOffsetExecutive.OffsetBrep(lShaped, -0.5, true, true, 1e-4, out IwBrep result);

        // The section (0.5,0.5) (5.5,0.5) (5.5,1.5) (3.5,1.5) (3.5,2.5) (0.5,2.5) of area 8, 3 long.
        Assert.True(result.IsManifoldSolid());
        Assert.Equal(24.0, AreaAndVolume(result).Volume, 6);
    }

    [Fact]
    public void ATeeOffsetOutwardsIsRoundedAlongTheFullLengthOfEveryConvexEdge()
    {
        // The box [0,6]x[0,4]x[0,1] united with [2,4]x[0,4]x[1,4]: a T prism with two concave
        // edges, each with a convex edge running up from both of its ends.
        IwBrep tee = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 1), Box(2, 0, 1, 2, 4, 3), IwBooleanOperationType.Union);
        IwOffsetExecutive.OffsetBrep(tee, 0.25, false, true, 1e-4, out IwBrep result);

        // The blends of those convex edges reach down to the slab, where they cut the blends of
        // its edges; the faces at the concave edges meet.
        Assert.True(result.IsManifoldSolid());
        Assert.Equal(76.69810, AreaAndVolume(result).Volume, 76.69810 * 2e-5);
    }

    [Fact]
    public void AnLShapedBoxOffsetByAQuarterLeavesTheBlendsMeetingAlongASmoothSeamUncut()
    {
        // The L prism above, built by the OblaVio boolean; at 0.25 the corner sphere at (6,4,0)
        // meets its blends tangentially, and the merge must leave such neighbours unintersected.
        IwBrep lShaped = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 3), Box(4, -1, 2, 3, 6, 2), IwBooleanOperationType.Difference);
        IwOffsetExecutive.OffsetBrep(lShaped, 0.25, false, true, 1e-4, out IwBrep result);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(92.55987, AreaAndVolume(result).Volume, 92.55987 * 2e-5);
    }

    [Fact]
    public void AnLShapedPrismBuiltFromItsFacesIsOffsetInwardsLikeTheBooleanOne()
    {
        // The L above, section (0,0),(6,0),(6,2),(4,2),(4,3),(0,3) in xz along y 0..4, built from its
        // 8 planes, each facing out of the solid: its edges run other ways than the boolean's.
        (double x, double z)[] section = { (0, 0), (6, 0), (6, 2), (4, 2), (4, 3), (0, 3) };
        int n = section.Length;
        var b = section.Select(p => new IwVector3d(p.x, 0, p.z)).ToArray();
        var t = section.Select(p => new IwVector3d(p.x, 4, p.z)).ToArray();
        var bottom = Enumerable.Range(0, n).Select(i => StraightEdgeInfo(b[i], b[(i + 1) % n])).ToArray();
        var top = Enumerable.Range(0, n).Select(i => StraightEdgeInfo(t[i], t[(i + 1) % n])).ToArray();
        var side = Enumerable.Range(0, n).Select(i => StraightEdgeInfo(b[i], t[i])).ToArray();
        const IwOrientationType same = IwOrientationType.SameOrientation, opp = IwOrientationType.OppositeOrientation;
        FaceInfo Face(IwVector3d o, IwVector3d u, IwVector3d v, IEnumerable<(IwOrientationType, EdgeInfo)> uses) =>
            new FaceInfo(same, new IwPlane(o, u, v, new IwVector2d(1, 1), new IwExtent2d(new IwVector2d(-50, -50), new IwVector2d(50, 50))),
                new LoopInfo(uses.Select(e => new EdgeUseInfo(e.Item1, e.Item2)).ToList()), new List<LoopInfo>());
        var faces = new List<FaceInfo>
        {
            Face(b[0], IwVector3d.UnitX, IwVector3d.UnitZ, bottom.Select(e => (same, e))),
            Face(t[0], IwVector3d.UnitZ, IwVector3d.UnitX, top.Reverse().Select(e => (opp, e))),
        };
        faces.AddRange(Enumerable.Range(0, n).Select(i => Face(b[i], IwVector3d.UnitY, (b[(i + 1) % n] - b[i]).Unit(),
            new[] { (same, side[i]), (same, top[i]), (opp, side[(i + 1) % n]), (opp, bottom[i]) })));
        IwOffsetExecutive.OffsetBrep(new ShellInfo(faces, isClosed: true).Translate(), -0.5, false, true, 1e-4, out IwBrep inset);

        Assert.True(inset.IsManifoldSolid());
        Assert.Equal(24.16095, AreaAndVolume(inset).Volume, 24.16095 * 2e-5);
    }

    [Fact]
    public void APitInsetWithExtendedEdgesIsTheClosedU()
    {
        // Box [0,6]x[0,4]x[0,3] minus the pocket [2,4]x[1,3]x[2,3]: at -0.5 the grown pocket's y walls
        // lie on the outer ones, so an edge of the merge overlaps two edges (the top face's outer and
        // hole edges) at once. Their overlaps were combined into one (a vertex got a tolerance of 6);
        // an edge lying on the top face met it in scattered points, which chopped it; and the walls
        // left coincident, with material on neither side, were kept.
        IwBrep pit = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 3), Box(2, 1, 2, 2, 2, 2), IwBooleanOperationType.Difference);
        IwOffsetExecutive.OffsetBrep(pit, -0.5, true, true, 1e-4, out IwBrep result);

        Assert.All(result.GetVertices(), v => Assert.True(v.Tolerance < 1e-3));
        Assert.True(result.IsManifoldSolid());
        Assert.Equal(5 * 3 * 2 - 3 * 3 * 1, AreaAndVolume(result).Volume, 6);
    }

    [Fact]
    public void ASlabWithASquareHoleOffsetOutwardsIsRoundedAroundTheHole()
    {
        // The slab [0,6]x[0,4]x[0,2] minus the hole [2,4]x[1,3]. A rim blend split by the merge is
        // two faces on one surface, whose trim cache classifies against the compound face; that threw
        // at its missing faceuse, so the pass cutting the rim blends at x = 4 was dropped (empty).
        IwBrep holed = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 2), Box(2, 1, -1, 2, 2, 4), IwBooleanOperationType.Difference);
        IwOffsetExecutive.OffsetBrep(holed, 0.25, false, true, 1e-4, out IwBrep result);

        // The rounded box 72.42164, less 10 over the hole, plus 3.5 along its walls and 2 (2 pi r^2 - 8 r^3 / 3).
        Assert.True(result.IsManifoldSolid());
        Assert.Equal(66.62371, AreaAndVolume(result).Volume, 66.62371 * 2e-5);
    }

    /// <summary>The slab [0,6]x[0,4]x[0,1] with the bar [2,4]x[-1,5]x[1,3] across it, overhanging both y walls.</summary>
    private static IwBrep Cross() =>
        BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 1), Box(2, -1, 1, 2, 6, 2), IwBooleanOperationType.Union);

    [Fact]
    public void ACrossOffsetWithExtendedEdgesEndsEachEdgeAtAVertexOfFourFaces()
    {
        // At (2,0,1) four faces meet: the slab's wall y = 0 and top, and the bar's wall x = 2 and
        // underside. The moved edges there found no corner among two other faces and kept their
        // ends, short of the moved wall, so the sheets did not close (no merge).
        IwOffsetExecutive.OffsetBrep(Cross(), 0.25, true, false, 1e-4, out IwBrep result);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(43.875 + 40.625 - 5.625, AreaAndVolume(result).Volume, 6);
    }

    [Fact]
    public void ACrossInsetWithExtendedEdgesAndMergingIsClosed()
    {
        // The wall y = 3.75 and the bar's wall x = 2.25 each close the step between their moved
        // edges with a straight piece joined to one of them. The merge took the two edges meeting
        // along the pieces and parting at their corners for a graze and chopped them.
        IwOffsetExecutive.OffsetBrep(Cross(), -0.25, true, true, 1e-4, out IwBrep result);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(5.5 * 3.5 * 0.5 + 1.5 * 5.5 * 1.5 + 1.5 * 3.5 * 0.5, AreaAndVolume(result).Volume, 6);
    }

    [Fact]
    public void ASlabWithABarOverhangingItsWallOffsetOutwardsIsRounded()
    {
        // The bar [2,4]x[-1,3]x[1,3] overhangs the slab's wall y = 0. Mating the concave edge under
        // the bar moved the wall's vertices at x = 2 and 4 down, off the blended top edges running on
        // in line; the merge bridged the gaps with vertices of tolerance 1.2 and kept too much (66.77).
        IwBrep overhang = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 1), Box(2, -1, 1, 2, 4, 2), IwBooleanOperationType.Union);
        IwOffsetExecutive.OffsetBrep(overhang, 0.25, false, true, 1e-4, out IwBrep result);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(66.65567, AreaAndVolume(result).Volume, 66.65567 * 2e-5);
    }

    [Fact]
    public void ABossInsetRoundedRunsTheBlendsAtItsFootIntoEachOther()
    {
        // Box [0,6]x[0,4]x[0,2] with the block [2,4]x[1,3]x[2,3] on top. Inwards the block's edges
        // were mated before its foot was blended, cutting the block faces' offset edges back, so
        // the foot blends fell short of the corners and the inset came back empty.
        IwBrep boss = BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 2), Box(2, 1, 2, 2, 2, 1), IwBooleanOperationType.Union);
        IwOffsetExecutive.OffsetBrep(boss, -0.25, false, true, 1e-4, out IwBrep inset);

        Assert.True(inset.IsManifoldSolid());
        Assert.Equal(31.21147, AreaAndVolume(inset).Volume, 31.21147 * 2e-5);
    }

    /// <summary>The box [0,6]x[0,4]x[0,4] with the closed cavity [2,4]x[1,3]x[1.5,2.5].</summary>
    private static IwBrep BoxWithCavity() =>
        BooleanOperations.DoBoolean(Box(0, 0, 0, 6, 4, 4), Box(2, 1, 1.5, 2, 2, 1), IwBooleanOperationType.Difference);

    [Fact]
    public void ABoxWithACavityOffsetWithExtendedEdgesKeepsTheGrownCavityVoid()
    {
        // At -0.4 the cavity grows to 2.8 x 2.8 x 1.8. Its offset faces closed off inside the material,
        // and the side they face out of became the new region, so the cavity counted as material.
        IwOffsetExecutive.OffsetBrep(BoxWithCavity(), -0.4, true, true, 1e-4, out IwBrep result);

        Assert.True(result.IsManifoldSolid());
        Assert.Equal(5.2 * 3.2 * 3.2 - 2.8 * 2.8 * 1.8, AreaAndVolume(result).Volume, 6);
    }

    [Fact]
    public void ABoxWithACavityOffsetRoundedKeepsTheCavity()
    {
        // At -0.4 the cavity 2 x 2 x 1 grows by 0.4 with rounded edges and corners. Only the infinite
        // region was kept void, so the cavity's faces were deleted as interior faces.
        IwOffsetExecutive.OffsetBrep(BoxWithCavity(), -0.4, false, true, 1e-4, out IwBrep result);

        double r = 0.4, grown = 4 + 2 * r * 8 + Math.PI * r * r * 5 + 4 * Math.PI * r * r * r / 3;
        Assert.True(result.IsManifoldSolid());
        Assert.Equal(5.2 * 3.2 * 3.2 - grown, AreaAndVolume(result).Volume, 40.06664 * 2e-5);
    }

    [Fact]
    public void ABoxOffsetInwardsIsTheSmallerBox()
    {
        IwOffsetExecutive.OffsetBrep(MakeBox(IwVector3d.Zero, 6, 4, 3), -1.0, false, false, 1e-4, out IwBrep result);

        // Every edge is concave towards the inset, so the moved faces are trimmed where they meet.
        Assert.True(result.IsManifoldSolid());
        var (area, volume) = AreaAndVolume(result);
        Assert.Equal(8.0, volume, 6);
        Assert.Equal(28.0, area, 6);
        Assert.Contains(SortedVertexPoints(result), p => p.DistanceBetween(new IwVector3d(1, 1, 1)) < 1e-6);
    }

    [Fact]
    public void APolyBoxMinusAPolyBoxOverItsCornerHasTheExpectedVolume()
    {
        // 2 x 2 x 2 poly boxes centred at the origin and at (1, 1, 1): the cut ends
        // inside faces, so the intersection runs from a face's interior to its boundary.
        IwPolyBrep target = PrimitiveCreation.CreatePolyBox(2, 2, 2);
        IwPolyBrep tool = PrimitiveCreation.CreatePolyBox(2, 2, 2);
        tool.Transform(new IwAxis2Placement(new IwVector3d(1, 1, 1), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0)), new IwVector3d(1, 1, 1));

        new IwPolyMerge(target, tool, 1e-6).ManifoldBoolean(IwPolyBooleanOperationType.Difference, out IwPolyBrep result);

        result.ComputeProperties(IwVector3d.Zero, out double area, out double volume, out _, new List<IwVector3d>(), 0.0);
        Assert.Equal(7.0, volume, 6);
        Assert.Equal(24.0, area, 6);
        Assert.Equal(9, result.GetPolyFaces().Count);
    }

    [Fact]
    public void ASphereWhoseOnlyEdgeIsItsSeamHasTheAreaAndVolumeOfItsRadius()
    {
        IwBrep sphere = PrimitiveCreation.CreateSphere(2.0);

        var (area, volume) = AreaAndVolume(sphere);
        Assert.Equal(4.0 * Math.PI * 4.0, area, 6);
        Assert.Equal(4.0 / 3.0 * Math.PI * 8.0, volume, 6);
    }

    [Fact]
    public void ARayFiredFromAPointFindsTheRegionThePointLiesIn()
    {
        IwBrep box = MakeBox(new IwVector3d(0, 0, 0), 10, 10, 10);
        IwPointClass hit = default;

        // The ray leaves the inside point through the top face, at (3.5, 5, 10).
        box.RayFire(new IwVector3d(3, 4, 5), new IwVector3d(0.1, 0.2, 1), 1e-6, out IwRegion inside, ref hit);
        Assert.NotSame(box.InfiniteRegion, inside);
        Assert.Equal(IwPointClassType.Face, hit.PointClass);
        var top = (IwFace)hit.ObjectUsed;
        Assert.True(top.Surface.EvaluatePoint(hit.SurfUVParameter).DistanceBetween(new IwVector3d(3.5, 5, 10)) < 1e-6);

        // From outside, the ray enters at x = 0 and leaves at x = 10.
        box.RayFire(new IwVector3d(-20, 4, 5), new IwVector3d(1, 0.1, 0.05), 1e-6, out IwRegion outside, ref hit);
        Assert.Same(box.InfiniteRegion, outside);
        Assert.True(((IwFace)hit.ObjectUsed).Surface.EvaluatePoint(hit.SurfUVParameter).DistanceBetween(new IwVector3d(0, 6, 6)) < 1e-6);
    }

    [Fact]
    public void ACubicAboveABoxsTopFaceProjectsNormallyOntoIt()
    {
        // Issue 23: a curve off the face gave no curve (the drop refused foot points off the surface).
        IwBrep box = MakeBox(new IwVector3d(-8, -8, -1), 16, 16, 1);
        var faces = new List<IwFace>();
        box.GetFaces(faces);
        IwFace top = faces.Single(f => Math.Abs(f.Surface.EvaluatePoint(f.UVDomain.Mid).z) < 1e-9);
        var points = new List<IwVector3d> { new(-5, -2, 2), new(-2, 2, 2), new(2, -1, 2), new(6, 1, 2) };
        IwBSplineCurve.InterpolatePoints(points, new List<double> { 0, 1.0 / 3, 2.0 / 3, 1 }, 3, null, null, false,
            IwCurveParameterizationType.ChordLength, out IwBSplineCurve cubic);

        var curves = new List<IwCurve>();
        var uvCurves = new List<IwCurve>();
        var curveFaces = new List<IwFace>();
        box.CreateNormalProjectionCurves(cubic, new List<IwFace> { top }, 1e-6, curves, uvCurves, curveFaces);

        IwCurve curve = Assert.Single(curves);
        Assert.Single(uvCurves);
        Assert.Same(top, Assert.Single(curveFaces));
        IwExtent1d range = curve.NaturalInterval;
        List<IwVector3d> ends = new[] { curve.EvaluatePoint(range.Min), curve.EvaluatePoint(range.Max) }.OrderBy(p => p.x).ToList();
        Assert.True(ends[0].DistanceBetween(new IwVector3d(-5, -2, 0)) < 1e-6);
        Assert.True(ends[1].DistanceBetween(new IwVector3d(6, 1, 0)) < 1e-6);
    }

    [Fact]
    public void ABrepWrittenWithReadWriteUtilsReadsBackEqual()
    {
        IwBrep box = MakeBox(new IwVector3d(-1, 0.5, 2), 3, 7, 2.5);

        Assert.True(box.WriteToString(out string text));
        IwBrep fromText = ReadWriteUtils.ReadFromString<IwBrep>(text);

        using var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true))
        {
            Assert.True(box.WriteBinary(writer));
        }
        stream.Position = 0;
        IwBrep fromBinary;
        using (var reader = new BinaryReader(stream))
        {
            fromBinary = ReadWriteUtils.ReadBinary<IwBrep>(reader);
        }

        foreach (IwBrep copy in new[] { fromText, fromBinary })
        {
            Assert.NotNull(copy);
            Assert.Equal(Topology(box), Topology(copy));
            Assert.Equal(box.Tolerance, copy.Tolerance, 12);
            List<IwVector3d> expected = SortedVertexPoints(box);
            List<IwVector3d> actual = SortedVertexPoints(copy);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.True(expected[i].DistanceBetween(actual[i]) < 1e-12, $"vertex {i} moved");
            }
            Assert.Equal(AreaAndVolume(box).Volume, AreaAndVolume(copy).Volume, 9);
        }
    }

    [Fact]
    public void ABrepStringReadAsCurvesReportsThatItsObjectsAreNoCurves()
    {
        Assert.True(MakeBox(new IwVector3d(0, 0, 0), 1, 2, 3).WriteToString(out string text));

        Assert.True(ReadWriteUtils.ReadFromString<IwBrep>(text, out _));
        Assert.False(ReadWriteUtils.ReadFromString<IwCurve>(text, out _));
    }

    [Fact]
    public void SweepSewKeepsTheElementThatOnlyTheSweptOneLinksToTheSameImage()
    {
        List<IwVertex> vertices = MakeBox(new IwVector3d(0, 0, 0), 1, 1, 1).GetVertices();
        var sweep = new IwTopologySweep(null);
        sweep.SetSame(vertices[1], vertices[2]);
        IwSewCallBack callBack = new IwSweepSewCallBack(sweep);

        callBack.SelectTopologyToKeep(vertices[0], vertices[1], 0.0, out _, out bool bKeepFirst);

        Assert.False(bKeepFirst);
    }

    [Fact]
    public void UpdatingAVertexHandsBackTheVertexThatSplitsTheSideEdge()
    {
        IwBrep box = MakeBox(new IwVector3d(0, 0, 0), 1, 1, 1);
        IwVertex origin = box.GetVertices().Single(v => v.Point.DistanceBetween(IwVector3d.Zero) < 1e-9);
        var edges = new List<IwEdge>();
        origin.GetEdges(edges);
        IwEdge alongX = edges.Single(e => e.GetOtherVertex(origin).Point.DistanceBetween(new IwVector3d(1, 0, 0)) < 1e-9);
        var faces = new List<IwFace>();
        box.GetFaces(faces);
        IwFace sideFace = faces.Single(f => f.GetVertices().All(v => Math.Abs(v.Point.y) < 1e-9));
        var cut = new IwPlane(new IwVector3d(0, 0, 0.5), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0), new IwVector2d(1, 1),
            new IwExtent2d(new IwVector2d(-10, -10), new IwVector2d(10, 10)));
        IwVertex moved = MakeBox(new IwVector3d(5, 5, 5), 1, 1, 1).GetVertices()[0];

        IwFeatureExecutive.my_update_vertex(moved, origin, alongX, sideFace, cut, out IwVertex newVertex);

        // The side edge of the y = 0 face that leaves the origin upwards is split where it meets the cut.
        Assert.NotNull(newVertex);
        Assert.True(newVertex.Point.DistanceBetween(new IwVector3d(0, 0, 0.5)) < 1e-9);
        Assert.Contains(newVertex, box.GetVertices());
    }

    [Fact]
    public void FixupClearsMidPointClassesOnEdgesThatDoNotMatchTheRelatedEdge()
    {
        IwBrep brep = MakeBox(new IwVector3d(0, 0, 0), 1, 1, 1);
        IwBrep other = MakeBox(new IwVector3d(0, 0, 0), 1, 1, 1);
        IwEdge EdgeTo(IwBrep b, IwVector3d end) => b.GetEdges().Single(e =>
            e.Vertex.Point.DistanceBetween(IwVector3d.Zero) + e.GetOtherVertex(e.Vertex).Point.DistanceBetween(end) < 1e-9 ||
            e.Vertex.Point.DistanceBetween(end) + e.GetOtherVertex(e.Vertex).Point.DistanceBetween(IwVector3d.Zero) < 1e-9);
        var intersector = new IwTopologyIntersector(brep, other, brep.Tolerance, IwMath.DegreesToRadians(20.0));
        Assert.Equal(0, intersector.Relate(EdgeTo(brep, new IwVector3d(1, 0, 0)), EdgeTo(other, new IwVector3d(1, 0, 0))));
        IwCurve line = IwCurve.CreateLineSegment(3, true, new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0));
        var brepClass = new IwCurveClass(line, line.NaturalInterval, null, brep.Tolerance);
        var otherClass = new IwCurveClass(line, line.NaturalInterval, null, brep.Tolerance);
        brepClass.Intervals[0].MidPointClass.PointClass = IwPointClassType.Edge;
        brepClass.Intervals[0].MidPointClass.ObjectUsed = EdgeTo(brep, new IwVector3d(1, 0, 0));
        // The other side puts the middle on an edge that is not the one related to the brep's edge.
        otherClass.Intervals[0].MidPointClass.PointClass = IwPointClassType.Edge;
        otherClass.Intervals[0].MidPointClass.ObjectUsed = EdgeTo(other, new IwVector3d(0, 1, 0));

        intersector.FixupClassifications(brepClass, otherClass);

        Assert.Equal(IwPointClassType.Unknown, brepClass.Intervals[0].MidPointClass.PointClass);
        Assert.Equal(IwPointClassType.Unknown, otherClass.Intervals[0].MidPointClass.PointClass);
    }

    [Fact]
    public void ATwoDimensionalUnionOfTwoSquaresLeavesEditingAsItWas()
    {
        IwBrep Square(double x, double y)
        {
            var corners = new[] { new IwVector3d(x, y, 0), new IwVector3d(x + 2, y, 0), new IwVector3d(x + 2, y + 2, 0), new IwVector3d(x, y + 2, 0) };
            var sides = Enumerable.Range(0, 4).Select(i => IwCurve.CreateLineSegment(3, true, corners[i], corners[(i + 1) % 4])).ToList();
            var square = new IwBrep();
            square.EditingEnabled = true;
            Assert.Equal(IwStatus.Success, square.CreatePlanarFaceWith3DCurves(square.InfiniteRegion, sides, square.Tolerance, out _));
            square.EditingEnabled = false;
            return square;
        }
        IwBrep first = Square(0, 0);

        IwPrimitiveCreation.Boolean2D(first, Square(1, 1), Iw2DBooleanOperationType.Union2D, out IwBrep result);

        Assert.Same(first, result);
        Assert.False(first.EditingEnabled);
    }
}
