using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.Filleting;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// Job 29 on a corner: three fillets meeting at a box vertex and the corner patch between them.
/// </summary>
public class FilletCornerTests
{
    [Fact]
    public void FilletingThreeEdgesOfABoxCornerRoundsTheCornerToASphereOctant()
    {
        var (box, vertical) = FilletTests.BoxAndVerticalEdge();
        List<IwEdge> edges = box.GetEdges();
        int EdgeAt(Func<IwVector3d, bool> onEdge) => edges.FindIndex(e =>
        {
            var vertices = new List<IwVertex>();
            e.GetVertices(vertices);
            return vertices.All(v => onEdge(v.Point));
        });
        var indices = new List<int> { vertical, EdgeAt(p => p.x == 10 && p.z == 10), EdgeAt(p => p.y == 10 && p.z == 10) };

        var filleted = (IwBrep)((Brep)box).FilletEdges(indices, 2.0);

        Assert.True(filleted.IsManifoldSolid());
        var faces = new List<IwFace>();
        filleted.GetFaces(faces);
        Assert.Equal(10, faces.Count);
        var behavior = new IwMassPropertyBehavior(1.0, 0.0, 0.0, 0.0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion);
        filleted.ComputePreciseProperties(1e-8, IwVector3d.Zero, behavior, false, out double area, out double volume,
            out _, out _, new List<IwVector3d>());
        // Three quarter cylinders 8 long, and in the 2 x 2 x 2 corner cube a sphere octant of
        // radius 2 (the corner patch is a B-spline close to it).
        Assert.Equal(1000.0 - 3.0 * 8.0 * (4.0 - Math.PI) - (8.0 - Math.PI * 8.0 / 6.0), volume, 2);
        Assert.Equal(480.0 + 29.0 * Math.PI, area, 2);
    }
}
