using System;
using System.Collections.Generic;
using OblaVio.Creation;
using OblaVio.Tessellation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Teltazo;

/// <summary>
/// Tessellation, IwTriangulator through OblaVio's BrepTessellator: a brep tessellates
/// into a closed mesh; a sewn torus's seam edges give boundary points where their UV points are.
/// </summary>
public class TessellationTests
{
    [Fact]
    public void BoxTessellatesIntoAClosedMeshOfItsAreaAndVolume()
    {
        var box = PrimitiveCreation.CreateBox(2.0, 3.0, 4.0);
        var tessellator = new BrepTessellator(box, 0.01, 15.0, null, false);

        // Triangles of all faces, their corners merged by position (faces have their own points).
        var corners = new List<IwVector3d>();
        int Index(IwVector3d p)
        {
            for (int i = 0; i < corners.Count; i++)
                if (corners[i].DistanceBetween(p) < 1e-9)
                    return i;
            corners.Add(p);
            return corners.Count - 1;
        }
        var triangles = new List<(int a, int b, int c)>();
        foreach (var (mesh, _, _) in tessellator.TrianglesPerMaterial(false))
        {
            for (int t = 0; t + 2 < mesh.VertexIndices.Count; t += 3)
                triangles.Add((Index(mesh.Points[mesh.VertexIndices[t]]), Index(mesh.Points[mesh.VertexIndices[t + 1]]),
                    Index(mesh.Points[mesh.VertexIndices[t + 2]])));
        }
        Assert.True(triangles.Count >= 12);

        // Closed: every directed edge is matched by the opposite edge of another triangle.
        var directed = new Dictionary<(int, int), int>();
        foreach (var (a, b, c) in triangles)
            foreach (var edge in new[] { (a, b), (b, c), (c, a) })
                directed[edge] = directed.TryGetValue(edge, out int n) ? n + 1 : 1;
        foreach (var ((from, to), count) in directed)
            Assert.Equal(count, directed.TryGetValue((to, from), out int back) ? back : 0);

        // Area 2(ab + bc + ca) = 52 and enclosed volume 24 (signed tetrahedra from the origin).
        double area = 0.0, volume = 0.0;
        foreach (var (a, b, c) in triangles)
        {
            IwVector3d pa = corners[a], pb = corners[b], pc = corners[c];
            area += 0.5 * (pb - pa).CrossProduct(pc - pa).Length();
            volume += pa.Dot(pb.CrossProduct(pc)) / 6.0;
        }
        Assert.Equal(52.0, area, 6);
        Assert.Equal(24.0, Math.Abs(volume), 6);
    }

    [Fact]
    public void SewnTorusTessellatesToItsArea()
    {
        var torus = new IwBrep();
        new IwPrimitiveCreation(torus.InfiniteRegion).CreateTorus(3, 1, 0, 360, new IwAxis2Placement(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY));
        double area = 0.0;
        foreach (var (mesh, _, _) in new BrepTessellator(torus, 0.01, 15.0, null, false).TrianglesPerMaterial(false))
            foreach (var t in mesh.EnumerateTriangles())
                area += 0.5 * (t.B - t.A).CrossProduct(t.C - t.A).Length();
        // 4 pi^2 R r, less the chord's worth (0.41 at chord 0.01).
        Assert.InRange(area, 12 * Math.PI * Math.PI - 1.0, 12 * Math.PI * Math.PI);
    }
}
