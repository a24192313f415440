/*
 * Fillets edges of boxes built with IwPrimitiveCreation, then checks manifoldness, face and edge
 * counts, and precise area and volume against closed forms. Edges are picked by their vertex
 * coordinates. BoxAndVerticalEdge returns an index into the GetEdges list, which FilletEdges takes
 * and FilletCornerTests reuses. FilletEdges is reached by converting the IwBrep to Brep; it
 * returns a separate result and leaves its input as it was, while CreateFillets changes the box it
 * is called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.Filleting;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Fillet;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// Fillets through FilletCreator.FilletEdges and through IwFilletExecutive.
/// </summary>
public class FilletTests
{
    /// <summary>A 10 x 10 x 10 box at the origin and the index of its edge along z at x = y = 10.</summary>
    internal static (IwBrep Box, int EdgeIndex) BoxAndVerticalEdge()
    {
        var box = new IwBrep();
        new IwPrimitiveCreation(box.InfiniteRegion).CreateBox(10, 10, 10,
            new IwAxis2Placement(new IwVector3d(0, 0, 0), new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0)));
        // FindIndex gives the edge's position in the GetEdges list, or -1 if none matches. Of the
        // twelve edges, only the one from (10, 10, 0) to (10, 10, 10) has both ends on x = y = 10.
        int index = box.GetEdges().FindIndex(e =>
        {
            var vertices = new List<IwVertex>();
            e.GetVertices(vertices);
            return vertices.All(v => Math.Abs(v.Point.x - 10) < 1e-9 && Math.Abs(v.Point.y - 10) < 1e-9);
        });
        return (box, index);
    }

    [Fact]
    public void FilletingOneBoxEdgeRoundsItWithTheRadius()
    {
        var (box, index) = BoxAndVerticalEdge();

        var filleted = (IwBrep)((Brep)box).FilletEdges(new List<int> { index }, 2.0);

        Assert.True(filleted.IsManifoldSolid());
        var faces = new List<IwFace>();
        filleted.GetFaces(faces);
        // Six box faces plus the fillet face make 7. The 12 edges lose the filleted one and gain
        // two rails and two end arcs: 11 + 4 = 15.
        Assert.Equal(7, faces.Count);
        Assert.Equal(15, filleted.GetEdges().Count);
        var behavior = new IwMassPropertyBehavior(1.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
        filleted.ComputePreciseProperties(1e-8, IwVector3d.Zero, behavior, false, out double area, out double volume,
            out _, out _, new List<IwVector3d>());
        // Along the 10 long edge the 2 x 2 corner square of the section keeps only a quarter disc;
        // the two side strips of 2 x 10 give way to the quarter cylinder.
        Assert.Equal(1000.0 - 10.0 * 4.0 * (1.0 - Math.PI / 4.0), volume, 4);
        // Two side faces each lose a 2 x 10 strip (40 in all). Top and bottom each lose a 2 x 2
        // square less a quarter disc, 4 - pi. The quarter cylinder adds pi x 10, giving about
        // 589.70.
        Assert.Equal(600.0 - 40.0 - 2.0 * (4.0 - Math.PI) + 10.0 * Math.PI, area, 4);
        // The input brep is not changed.
        Assert.Equal(12, box.GetEdges().Count);
    }

    [Fact]
    public void AFilletThatIsNotPurelyAnalyticHasTheAnalyticVolumeAndArea()
    {
        var box = new IwBrep();
        new IwPrimitiveCreation(box.InfiniteRegion).CreateBox(4, 3, 2.5,
            new IwAxis2Placement(IwVector3d.Zero, new IwVector3d(1, 0, 0), new IwVector3d(0, 1, 0)));
        IwEdge edge = box.GetEdges().First(e =>
        {
            var vertices = new List<IwVertex>();
            e.GetVertices(vertices);
            return vertices.All(v => v.Point.y == 3 && v.Point.z == 2.5);
        });

        // The traced fillet surface is a B-spline: it must run past the end faces to be cut by them.
        box.CreateFillets(new List<IwEdge> { edge }, 0.75, false);

        Assert.True(box.IsManifoldSolid());
        var behavior = new IwMassPropertyBehavior(1.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
        box.ComputePreciseProperties(1e-6, IwVector3d.Zero, behavior, false, out double area, out double volume,
            out _, out _, new List<IwVector3d>());
        // This is the cross-section the fillet removes, r^2 (1 - pi/4) with r = 0.75, about
        // 0.1207. The edge is 4 long, and each of the two end faces loses one such piece.
        double corner = 0.75 * 0.75 * (1.0 - Math.PI / 4.0);
        Assert.Equal(30.0 - 4.0 * corner, volume, 1e-3);
        // 59 is the box's surface, 2(12 + 10 + 7.5). The top and side faces each lose a 0.75 x 4
        // strip, and the quarter cylinder adds 4 x pi x 0.75 / 2.
        Assert.Equal(59.0 - 2.0 * 0.75 * 4.0 + 4.0 * Math.PI * 0.75 / 2.0 - 2.0 * corner, area, 1e-3);
    }

    [Fact]
    public void AFilletSetWrittenToAFileIsReadBackAsItWas()
    {
        var set = new CFilletSet { m_bActive = true, m_lCrossSectionType = FilletCrossSectionType.Chamfer, m_dBlendScale = 1.25 };
        set.m_vRadii.Add(2.5);
        set.m_vTargets.Add(new CFilletTarget { m_lObjectType = FilletObjectType.Edge, m_lEdgeID = 3, m_vSelectionPoint = new IwVector3d(1.5, 2, 0.25) });
        // GetTempFileName creates the file. It is deleted before the asserts, so a failing assert
        // leaves no file behind.
        string file = System.IO.Path.GetTempFileName();

        CFilletSet.WriteToFile(file, new List<CFilletSet> { set }, 0, 1, false, false, 0, false);
        var read = new List<CFilletSet>();
        CFilletSet.ReadFromFile(file, read, out _, out _, out _, out _, out _, out _);
        System.IO.File.Delete(file);

        Assert.True(read[0].m_bActive);
        Assert.Equal(FilletCrossSectionType.Chamfer, read[0].m_lCrossSectionType);
        Assert.Equal(1.25, read[0].m_dBlendScale);
        Assert.Equal(2.5, read[0].m_vRadii[0]);
        Assert.Equal(FilletObjectType.Edge, read[0].m_vTargets[0].m_lObjectType);
        Assert.Equal(3, read[0].m_vTargets[0].m_lEdgeID);
        Assert.Equal(1.5, read[0].m_vTargets[0].m_vSelectionPoint.x);
    }

    [Fact]
    public void AZeroRadiusLeavesTheBrepAsItIs()
    {
        var (box, index) = BoxAndVerticalEdge();
        Brep input = box;

        // Assert.Same checks reference identity: with radius 0 the very same IwBrep object comes
        // back, not a copy.
        Assert.Same(box, (IwBrep)input.FilletEdges(new List<int> { index }, 0.0));
    }
}
