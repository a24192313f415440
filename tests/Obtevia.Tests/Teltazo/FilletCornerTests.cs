using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.Filleting;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// Fillets of box edges meeting at a vertex.
/// </summary>
public class FilletCornerTests
{
    /// <summary>Fillets (radius 2) of the vertical edge at x = y = 10 and of the given edges at z = 10.</summary>
    private static IwBrep FilletCorner(params Func<IwVector3d, bool>[] topEdges)
    {
        var (box, vertical) = FilletTests.BoxAndVerticalEdge();
        List<IwEdge> edges = box.GetEdges();
        var indices = new List<int> { vertical };
        indices.AddRange(topEdges.Select(onEdge => edges.FindIndex(e =>
        {
            var vertices = new List<IwVertex>();
            e.GetVertices(vertices);
            return vertices.All(v => v.Point.z == 10 && onEdge(v.Point));
        })));
        var filleted = (IwBrep)((Brep)box).FilletEdges(indices, 2.0);
        Assert.True(filleted.IsManifoldSolid());
        return filleted;
    }

    private static (double Area, double Volume) Properties(IwBrep brep)
    {
        var behavior = new IwMassPropertyBehavior(1.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
        brep.ComputePreciseProperties(1e-8, IwVector3d.Zero, behavior, false, out double area, out double volume,
            out _, out _, new List<IwVector3d>());
        return (area, volume);
    }

    [Fact]
    public void FilletingThreeEdgesOfABoxCornerRoundsTheCornerToASphereOctant()
    {
        IwBrep filleted = FilletCorner(p => p.x == 10, p => p.y == 10);

        var faces = new List<IwFace>();
        filleted.GetFaces(faces);
        Assert.Equal(10, faces.Count);
        var (area, volume) = Properties(filleted);
        // Three quarter cylinders 8 long, and in the 2 x 2 x 2 corner cube a sphere octant of
        // radius 2 (the corner patch is a B-spline close to it).
        Assert.Equal(1000.0 - 3.0 * 8.0 * (4.0 - Math.PI) - (8.0 - Math.PI * 8.0 / 6.0), volume, 2);
        Assert.Equal(480.0 + 29.0 * Math.PI, area, 2);
    }

    [Fact]
    public void TwoFilletsBesideASharpEdgeMeetAlongTheirMiter()
    {
        IwBrep filleted = FilletCorner(p => p.x == 10);

        var faces = new List<IwFace>();
        filleted.GetFaces(faces);
        Assert.Equal(8, faces.Count);
        // 10 box edges left, 2 rails each, an end arc each and the miter ellipse.
        Assert.Equal(17, filleted.GetEdges().Count);
        var (area, volume) = Properties(filleted);
        // Two quarter cylinders 10 long; in the corner the pieces both remove, 16 - 4 pi - 8/3,
        // are counted once. Each cylinder keeps 8 pi + 4 below the miter plane.
        Assert.Equal(1000.0 - 20.0 * (4.0 - Math.PI) + (16.0 - 4.0 * Math.PI - 8.0 / 3.0), volume, 4);
        Assert.Equal(524.0 + 18.0 * Math.PI, area, 4);
    }
}
