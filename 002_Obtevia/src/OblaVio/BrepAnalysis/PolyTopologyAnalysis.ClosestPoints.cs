using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepAnalysis;

public static partial class PolyTopologyAnalysis
{
    /// <summary>
    /// A point strictly inside the polygon face: the centroid of its vertices when that lies
    /// inside, else the centroid of the first ear of its outer boundary that lies inside, else
    /// the midpoint of a boundary edge moved a little into the face. Null when none is found.
    /// </summary>
    public static IwVector3d? GetPointInPolyFace(this IwPolyFace polyFace)
    {
        var tol = polyFace.Tolerance;
        var vertices = polyFace.EnumerateVertices().Select(v => v.Point).ToList();
        if (vertices.Count < 3)
            return null;

        var centroid = IwVector3d.Zero;
        foreach (var vertex in vertices)
            centroid = centroid + vertex;
        centroid = centroid / vertices.Count;
        if (polyFace.IsPointOnPolyFace(centroid, false, tol))
            return centroid;

        for (int i = 0; i < vertices.Count; i++)
        {
            var earCentroid = (vertices[i] + vertices[(i + 1) % vertices.Count] + vertices[(i + 2) % vertices.Count]) / 3.0;
            if (polyFace.IsPointOnPolyFace(earCentroid, false, tol))
                return earCentroid;
        }

        var normal = polyFace.GetNormal();
        foreach (var edge in polyFace.EnumerateEdges())
        {
            var direction = edge.EndPoint - edge.StartPoint;
            var length = direction.Length();
            if (length <= tol)
                continue;
            // The face lies to the left of its edges seen from the normal.
            var inward = normal.CrossProduct(direction / length);
            var candidate = 0.5 * (edge.StartPoint + edge.EndPoint) + Math.Max(10 * tol, 1e-3 * length) * inward;
            if (polyFace.IsPointOnPolyFace(candidate, false, tol))
                return candidate;
        }

        return null;
    }

    /// <summary>
    /// The closest points of two polygon faces. When the faces intersect or touch, intersecting
    /// is set and both points are a common point. False when no pair is found.
    /// </summary>
    public static bool GetPolyFacesClosestPoints(this IwPolyFace polyFace, IwPolyFace otherPolyFace, out bool intersecting,
        out IwVector3d point, out IwVector3d otherPoint)
    {
        var tol = Math.Min(polyFace.Tolerance, otherPolyFace.Tolerance);
        intersecting = false;
        point = otherPoint = IwVector3d.Zero;

        var segments = new List<(IwVector3d pt1, IwVector3d pt2)>();
        polyFace.ComputeFaceFaceIntersectionSegments(otherPolyFace, tol, null, true, segments);
        if (segments.Count > 0)
        {
            intersecting = true;
            point = otherPoint = segments[0].pt1;
            return true;
        }

        var best = double.MaxValue;
        var bestPoint = IwVector3d.Zero;
        var bestOtherPoint = IwVector3d.Zero;

        void Consider(in IwVector3d p, in IwVector3d q)
        {
            var distance = p.DistanceBetweenSquared(q);
            if (distance < best)
            {
                best = distance;
                bestPoint = p;
                bestOtherPoint = q;
            }
        }

        // A vertex of one face against the interior of the other.
        void VerticesAgainstFace(IwPolyFace vertexFace, IwPolyFace face, bool swap)
        {
            var facePoint = face.GetPoint();
            var faceNormal = face.GetNormal();
            foreach (var vertex in vertexFace.EnumerateVertices())
            {
                var projected = vertex.Point.ProjectPointToPlane(facePoint, faceNormal);
                if (!face.IsPointOnPolyFace(projected, true, tol))
                    continue;
                if (swap)
                    Consider(projected, vertex.Point);
                else
                    Consider(vertex.Point, projected);
            }
        }

        VerticesAgainstFace(polyFace, otherPolyFace, false);
        VerticesAgainstFace(otherPolyFace, polyFace, true);

        // Boundary edges against boundary edges.
        foreach (var edge in polyFace.EnumerateEdges())
        {
            foreach (var otherEdge in otherPolyFace.EnumerateEdges())
            {
                SegmentsClosestPoints(edge.StartPoint, edge.EndPoint, otherEdge.StartPoint, otherEdge.EndPoint,
                    out var onEdge, out var onOtherEdge);
                Consider(onEdge, onOtherEdge);
            }
        }

        if (best == double.MaxValue)
            return false;

        point = bestPoint;
        otherPoint = bestOtherPoint;
        intersecting = DoubleCompare.Zero(Math.Sqrt(best), tol);
        return true;
    }

    /// <summary>
    /// Closest points of the segments [p0, p1] and [q0, q1].
    /// </summary>
    private static void SegmentsClosestPoints(in IwVector3d p0, in IwVector3d p1, in IwVector3d q0, in IwVector3d q1,
        out IwVector3d onFirst, out IwVector3d onSecond)
    {
        var d1 = p1 - p0;
        var d2 = q1 - q0;
        var r = p0 - q0;
        var a = d1.Dot(d1);
        var e = d2.Dot(d2);
        var f = d2.Dot(r);
        double s, t;
        if (a <= 1e-20 && e <= 1e-20)
        {
            s = t = 0;
        }
        else if (a <= 1e-20)
        {
            s = 0;
            t = Math.Clamp(f / e, 0, 1);
        }
        else
        {
            var c = d1.Dot(r);
            if (e <= 1e-20)
            {
                t = 0;
                s = Math.Clamp(-c / a, 0, 1);
            }
            else
            {
                var b = d1.Dot(d2);
                var denominator = a * e - b * b;
                s = denominator > 1e-20 ? Math.Clamp((b * f - c * e) / denominator, 0, 1) : 0;
                t = (b * s + f) / e;
                if (t < 0)
                {
                    t = 0;
                    s = Math.Clamp(-c / a, 0, 1);
                }
                else if (t > 1)
                {
                    t = 1;
                    s = Math.Clamp((b - c) / a, 0, 1);
                }
            }
        }
        onFirst = p0 + s * d1;
        onSecond = q0 + t * d2;
    }

    /// <summary>
    /// True when the closed shell lies inside the other closed shell: a ray from a vertex of the
    /// shell crosses the other shell an odd number of times.
    /// </summary>
    public static bool IsContainedIn(this IwPolyShell shell, IwPolyShell otherShell)
    {
        var vertex = shell.EnumerateVertices().FirstOrDefault();
        if (vertex == null)
            return false;
        // A direction off the coordinate axes keeps the ray away from edges of axis-aligned
        // models.
        var direction = new IwVector3d(0.5773, 0.5771, 0.5779).Normalize();
        var crossings = otherShell.EnumerateFaces().CountRayPenetrations(vertex.Point, direction, 0,
            otherShell.PolyBrep.Tolerance);
        return crossings % 2 != 0;
    }
}
