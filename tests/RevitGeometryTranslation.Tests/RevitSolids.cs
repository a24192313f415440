using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitGeometryTranslation.Tests;

/// <summary>Solids built in the Revit stand-in through its BRepBuilder, as test input.</summary>
static class RevitSolids
{
    /// <summary>
    /// A face: its Surface (or BRepBuilderSurfaceGeometry) and its outer loop of (edge index, co-edge flipped),
    /// counter-clockwise about its normal; a Hole loop runs clockwise. Flipped turns the face against its surface.
    /// </summary>
    public record FaceSpec(object Surface, params (int edge, bool flipped)[] Loop)
    {
        public (int edge, bool flipped)[] Hole { get; init; }
        public bool Flipped { get; init; }
    }

    public static Solid Build(IList<Curve> edges, params FaceSpec[] faces)
    {
        var builder = new BRepBuilder(BRepType.Solid);
        var edgeIds = new List<BRepBuilderGeometryId>();
        foreach (Curve edge in edges)
        {
            edgeIds.Add(builder.AddEdge(BRepBuilderEdgeGeometry.Create(edge)));
        }
        foreach (FaceSpec face in faces)
        {
            var faceId = builder.AddFace(face.Surface as BRepBuilderSurfaceGeometry
                ?? BRepBuilderSurfaceGeometry.Create((Surface)face.Surface, null), face.Flipped);
            foreach (var loop in face.Hole == null ? new[] { face.Loop } : new[] { face.Loop, face.Hole })
            {
                var loopId = builder.AddLoop(faceId);
                foreach (var (edge, flipped) in loop)
                {
                    builder.AddCoEdge(loopId, edgeIds[edge], flipped);
                }
                builder.FinishLoop(loopId);
            }
            builder.FinishFace(faceId);
        }
        builder.Finish();
        return builder.GetResult();
    }

    /// <summary>The box [0, dx] x [0, dy] x [0, dz]: six planar faces, twelve line edges.</summary>
    public static Solid Box(double dx, double dy, double dz)
    {
        XYZ P(int i) => new XYZ((i & 1) * dx, ((i >> 1) & 1) * dy, ((i >> 2) & 1) * dz);
        // Bottom ring 0-1-3-2, top ring 4-5-7-6, then the four verticals.
        var edges = new List<Curve>
        {
            Line.CreateBound(P(0), P(1)), Line.CreateBound(P(1), P(3)), Line.CreateBound(P(3), P(2)), Line.CreateBound(P(2), P(0)),
            Line.CreateBound(P(4), P(5)), Line.CreateBound(P(5), P(7)), Line.CreateBound(P(7), P(6)), Line.CreateBound(P(6), P(4)),
            Line.CreateBound(P(0), P(4)), Line.CreateBound(P(1), P(5)), Line.CreateBound(P(3), P(7)), Line.CreateBound(P(2), P(6)),
        };
        Plane Side(double x, double y, double z, XYZ origin) => Plane.CreateByNormalAndOrigin(new XYZ(x, y, z), origin);
        return Build(edges,
            new FaceSpec(Side(0, 0, -1, P(0)), (3, true), (2, true), (1, true), (0, true)),
            new FaceSpec(Side(0, 0, 1, P(4)), (4, false), (5, false), (6, false), (7, false)),
            new FaceSpec(Side(0, -1, 0, P(0)), (0, false), (9, false), (4, true), (8, true)),
            new FaceSpec(Side(1, 0, 0, P(1)), (1, false), (10, false), (5, true), (9, true)),
            new FaceSpec(Side(0, 1, 0, P(3)), (2, false), (11, false), (6, true), (10, true)),
            new FaceSpec(Side(-1, 0, 0, P(2)), (3, false), (8, false), (7, true), (11, true)));
    }

    /// <summary>Half a cylinder of radius r and height h about the z axis, on the side y &gt;= 0.</summary>
    public static Solid HalfCylinder(double r, double h)
    {
        XYZ a0 = new XYZ(r, 0, 0), b0 = new XYZ(-r, 0, 0), a1 = new XYZ(r, 0, h), b1 = new XYZ(-r, 0, h);
        var edges = new List<Curve>
        {
            Arc.Create(a0, b0, new XYZ(0, r, 0)), Arc.Create(a1, b1, new XYZ(0, r, h)),
            Line.CreateBound(a0, a1), Line.CreateBound(b0, b1), Line.CreateBound(b0, a0), Line.CreateBound(a1, b1),
        };
        var axis = new Frame(new XYZ(0, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(0, 0, 1));
        return Build(edges,
            new FaceSpec(CylindricalSurface.Create(axis, r), (0, false), (3, false), (1, true), (2, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, -1), a0), (0, true), (4, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), a1), (1, false), (5, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, -1, 0), a0), (4, false), (2, false), (5, false), (3, true)));
    }

    /// <summary>The cone of radius 1 and height 1 below its apex (0, 0, 1): a 270 and a 90 degree conical face, a base disc.</summary>
    public static Solid ConeOfTwoSectors()
    {
        XYZ apex = new XYZ(0, 0, 1), a = new XYZ(1, 0, 0), b = new XYZ(0, -1, 0);
        double s = Math.Sqrt(0.5);
        var edges = new List<Curve>
        {
            Arc.Create(a, b, new XYZ(-s, s, 0)), Arc.Create(b, a, new XYZ(s, -s, 0)), Line.CreateBound(apex, a), Line.CreateBound(apex, b),
        };
        var cone = ConicalSurface.Create(new Frame(apex, new XYZ(1, 0, 0), new XYZ(0, -1, 0), new XYZ(0, 0, -1)), Math.PI / 4);
        return Build(edges,
            new FaceSpec(cone, (0, false), (3, true), (2, false)),
            new FaceSpec(cone, (1, false), (2, true), (3, false)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, -1), a), (1, true), (0, true)));
    }

    /// <summary>
    /// A prism of height h over the region between the x axis (0..2) and a cubic NURBS curve below it: two planar
    /// faces bounded by a NURBS edge and a line, a flat side and a ruled side between the two NURBS edges.
    /// </summary>
    public static Solid NurbsPrism(double h)
    {
        Curve Spline(double z) => NurbSpline.CreateCurve(3, new double[] { 0, 0, 0, 0, 1, 1, 1, 1 },
            new[] { new XYZ(0, 0, z), new XYZ(0.5, -1, z), new XYZ(1.5, -1, z), new XYZ(2, 0, z) });
        XYZ a0 = new XYZ(0, 0, 0), b0 = new XYZ(2, 0, 0), a1 = new XYZ(0, 0, h), b1 = new XYZ(2, 0, h);
        Curve bottom = Spline(0), top = Spline(h);
        var edges = new List<Curve>
        {
            Line.CreateBound(b0, a0), Line.CreateBound(b1, a1), bottom, top, Line.CreateBound(a0, a1), Line.CreateBound(b0, b1),
        };
        return Build(edges,
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, -1), a0), (0, true), (2, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), a1), (3, false), (1, false)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 1, 0), a0), (4, false), (1, true), (5, true), (0, false)),
            new FaceSpec(RuledSurface.Create(bottom, top), (2, false), (5, false), (3, true), (4, true)));
    }

    /// <summary>
    /// A quarter cylinder of radius 1 and height 1 about the z axis, for x, y &gt;= 0, its round side a rational
    /// quadratic NURBS surface and its arcs rational NURBS curves.
    /// </summary>
    public static Solid RationalQuarterCylinder()
    {
        double w = Math.Sqrt(0.5);
        Curve Arc(double z) => NurbSpline.CreateCurve(2, new double[] { 0, 0, 0, 1, 1, 1 },
            new[] { new XYZ(1, 0, z), new XYZ(1, 1, z), new XYZ(0, 1, z) }, new[] { 1, w, 1 });
        XYZ o0 = new XYZ(0, 0, 0), a0 = new XYZ(1, 0, 0), b0 = new XYZ(0, 1, 0);
        XYZ o1 = new XYZ(0, 0, 1), a1 = new XYZ(1, 0, 1), b1 = new XYZ(0, 1, 1);
        var edges = new List<Curve>
        {
            Arc(0), Arc(1), Line.CreateBound(a0, a1), Line.CreateBound(b0, b1), Line.CreateBound(o0, a0),
            Line.CreateBound(b0, o0), Line.CreateBound(o1, a1), Line.CreateBound(b1, o1), Line.CreateBound(o0, o1),
        };
        var round = BRepBuilderSurfaceGeometry.CreateNURBSSurface(2, 1, new double[] { 0, 0, 0, 1, 1, 1 }, new double[] { 0, 0, 1, 1 },
            new[] { a0, a1, new XYZ(1, 1, 0), new XYZ(1, 1, 1), b0, b1 }, new[] { 1, 1, w, w, 1, 1 }, false, null);
        return Build(edges,
            new FaceSpec(round, (0, false), (3, false), (1, true), (2, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, -1), o0), (4, true), (5, true), (0, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), o1), (6, false), (1, false), (7, false)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(0, -1, 0), o0), (4, false), (2, false), (6, true), (8, true)),
            new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(-1, 0, 0), o0), (5, false), (8, false), (7, true), (3, true)));
    }

    /// <summary>The plate [0, 3] x [0, 3] x [0, 1] with a round hole of radius 0.5 about (1.5, 1.5) through it.</summary>
    public static Solid PlateWithRoundHole()
    {
        XYZ up = new XYZ(0, 0, 1), c = new XYZ(1.5, 1.5, 0);
        XYZ[] corners = { new XYZ(0, 0, 0), new XYZ(3, 0, 0), new XYZ(3, 3, 0), new XYZ(0, 3, 0) };
        XYZ h0 = new XYZ(2, 1.5, 0), h1 = new XYZ(1, 1.5, 0), m0 = new XYZ(1.5, 1, 0), m1 = new XYZ(1.5, 2, 0);
        // Edges 0-3 bottom square, 4-7 top square, 8-11 its verticals; 12-13 bottom hole arcs (clockwise from
        // above), 14-15 top hole arcs, 16-17 the hole's verticals.
        var edges = new List<Curve>();
        for (int z = 0; z < 2; z++)
        {
            for (int i = 0; i < 4; i++)
            {
                edges.Add(Line.CreateBound(corners[i] + up * z, corners[(i + 1) % 4] + up * z));
            }
        }
        edges.AddRange(corners.Select(p => Line.CreateBound(p, p + up)));
        for (int z = 0; z < 2; z++)
        {
            edges.Add(Arc.Create(h0 + up * z, h1 + up * z, m0 + up * z));
            edges.Add(Arc.Create(h1 + up * z, h0 + up * z, m1 + up * z));
        }
        edges.Add(Line.CreateBound(h0, h0 + up));
        edges.Add(Line.CreateBound(h1, h1 + up));
        var hole = CylindricalSurface.Create(new Frame(c, new XYZ(1, 0, 0), new XYZ(0, 1, 0), up), 0.5);
        var faces = new List<FaceSpec>
        {
            new FaceSpec(Plane.CreateByNormalAndOrigin(-up, c), (3, true), (2, true), (1, true), (0, true)) { Hole = new[] { (13, true), (12, true) } },
            new FaceSpec(Plane.CreateByNormalAndOrigin(up, c + up), (4, false), (5, false), (6, false), (7, false)) { Hole = new[] { (14, false), (15, false) } },
            new FaceSpec(hole, (12, false), (17, false), (14, true), (16, true)) { Flipped = true },
            new FaceSpec(hole, (13, false), (16, false), (15, true), (17, true)) { Flipped = true },
        };
        for (int i = 0; i < 4; i++)
        {
            XYZ d = corners[(i + 1) % 4] - corners[i];
            faces.Add(new FaceSpec(Plane.CreateByNormalAndOrigin(new XYZ(d.Y, -d.X, 0), corners[i]),
                (i, false), (8 + (i + 1) % 4, false), (4 + i, true), (8 + i, true)));
        }
        return Build(edges, faces.ToArray());
    }
}
