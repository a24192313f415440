using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.Profiles;
using OblaVio.Sweeping;
using OblaVio.Tessellation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.Tests.OblaVio;

/// <summary>
/// A box, as a brep and as a polygonal brep, and a cylinder (its side closing on the
/// seam), tessellate into closed triangle meshes with their areas.
/// </summary>
public class TessellationTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BoxGivesAClosedMeshWithTheBoxArea(bool polygonal)
    {
        var box = polygonal ? new Brep(Boxes.At(0, 0, 0).Get<IwBrep>().TranslateToPolyBrep()) : Boxes.At(0, 0, 0);
        Assert.Equal(24.0, ClosedMeshArea(box), 6);
    }

    // r 2, h 6: area 32 pi less at most the chord's worth (0.28 at chord 0.01), by revolution
    // (a cylinder surface), by extrusion (a circle swept along z) and by sweeping a profile circle
    // (its side face's loop must run with its surface, or it gets no triangles).
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void CylinderGivesAClosedMeshWithItsArea(int way)
    {
        var cylinder = way switch
        {
            0 => PrimitiveCreation.CreateCylinder(6, 2),
            1 => PrimitiveCreation.CreateCylinderByExtrusion(6, 2),
            _ => ProfileCreation.CreateCircle(2).SweepAlongLine((IwLine)IwCurve.CreateLineSegment(3, true, IwVector3d.Zero, new IwVector3d(0, 0, 6)), 1e-6)!,
        };
        Assert.InRange(ClosedMeshArea(new Brep(cylinder)), 32 * System.Math.PI - 0.5, 32 * System.Math.PI);
    }

    // At the spline sphere's south pole one first derivative vanishes but for rounding noise, and
    // the noise gave the pole corners a sideways normal.
    [Fact]
    public void SplineSphereNormalsPointOutAtItsPoles()
    {
        var sphere = new Brep(PrimitiveCreation.CreateSphere(1.5, null, GeometryType.PureSpline));

        foreach (var (mesh, _, _) in new Tessellator(sphere, 0.01).TrianglesPerMaterial())
            for (int corner = 0; corner < mesh.VertexIndices.Count; corner++)
                Assert.True(mesh.Normals[corner].Dot(mesh.Points[mesh.VertexIndices[corner]]) > 0.5, $"normal {mesh.Normals[corner]} at {mesh.Points[mesh.VertexIndices[corner]]}");
    }

    private static double ClosedMeshArea(Brep brep)
    {
        var meshes = new Tessellator(brep, 0.01).TrianglesPerMaterial().Select(m => m.meshOut).ToList();

        double area = 0;
        // Each side of a closed, consistently oriented mesh is met once in each direction.
        var sides = new Dictionary<(IwVector3d, IwVector3d), int>();
        IwVector3d Key(IwVector3d p) => new(System.Math.Round(p.x, 6), System.Math.Round(p.y, 6), System.Math.Round(p.z, 6));
        foreach (var mesh in meshes)
        {
            // Normals and edge flags run per triangle corner.
            Assert.Equal(mesh.VertexIndices.Count, mesh.Normals.Count);
            Assert.Equal(mesh.VertexIndices.Count, mesh.ActualEdges.Length);
            foreach (var t in mesh.EnumerateTriangles())
            {
                area += 0.5 * (t.B - t.A).CrossProduct(t.C - t.A).Length();
                foreach (var (a, b) in new[] { (t.A, t.B), (t.B, t.C), (t.C, t.A) })
                    sides[(Key(a), Key(b))] = sides.GetValueOrDefault((Key(a), Key(b))) + 1;
            }
        }

        Assert.All(sides, side => Assert.Equal(side.Value, sides.GetValueOrDefault((side.Key.Item2, side.Key.Item1))));
        return area;
    }
}
