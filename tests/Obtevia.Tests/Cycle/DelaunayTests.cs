/*
 * Checks that a constrained Delaunay triangulation of a 10 x 10 square with a 2 x 2 square hole
 * covers only the ring between them. Each point carries its index as data, the edges close the
 * outer and inner loops, and the test checks the summed triangle area and each triangle's
 * centroid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.CDT;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Tests.Cycle;

/// <summary>
/// Constrained Delaunay triangulation of a square with a square hole.
/// </summary>
public class DelaunayTests
{
    [Fact]
    public void SquareWithHoleIsTriangulatedAroundTheHole()
    {
        // Outer square 0..10 counter-clockwise (vertices 0-3), hole 4..6 clockwise (4-7).
        var points = new List<(IwVector2d point, int data)>
        {
            (new IwVector2d(0, 0), 0), (new IwVector2d(10, 0), 1), (new IwVector2d(10, 10), 2), (new IwVector2d(0, 10), 3),
            (new IwVector2d(4, 4), 4), (new IwVector2d(4, 6), 5), (new IwVector2d(6, 6), 6), (new IwVector2d(6, 4), 7),
        };
        var edges = new List<(int, int, int)>
        {
            (0, 1, 0), (1, 2, 1), (2, 3, 2), (3, 0, 3),
            (4, 5, 4), (5, 6, 5), (6, 7, 6), (7, 4, 7),
        };
        // Triangles name their corners by point data, so this map turns them back into positions.
        var positions = points.ToDictionary(p => p.data, p => p.point);

        using var cdt = new ConstrainedDelaunayTriangulation<int, int>();
        cdt.InsertVertices(points, edges);
        var triangles = cdt.GetInnerDataTriangles().ToList();

        double Area(DataTriangle<int, int> t)
        {
            var a = positions[t.A]; var b = positions[t.B]; var c = positions[t.C];
            // This is half the absolute cross product; for example, (0,0), (10,0), (10,10) gives
            // |10*10 - 10*0| / 2 = 50.
            return Math.Abs((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2;
        }

        Assert.NotEmpty(triangles);
        // The ring's area is 100 - 4 = 96, so a triangle filling the hole would raise the sum.
        Assert.Equal(96.0, triangles.Sum(Area), 6);
        foreach (var t in triangles)
        {
            var cx = (positions[t.A].x + positions[t.B].x + positions[t.C].x) / 3;
            var cy = (positions[t.A].y + positions[t.B].y + positions[t.C].y) / 3;
            // A centroid lies inside its own triangle, so no triangle of the ring has one strictly
            // inside the open hole.
            Assert.False(cx > 4 && cx < 6 && cy > 4 && cy < 6, "a triangle lies in the hole");
        }
    }
}
