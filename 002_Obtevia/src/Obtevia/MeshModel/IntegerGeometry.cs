using System.Linq;
using System;
using System.Collections.Generic;
namespace Obtevia.MeshModel;

/// <summary>
/// Vector2 specific helpers which are needed for boolean operations.
/// Code is primarily based on Wild Magic Library (http://www.geometrictools.com/Downloads/Downloads.html)
///                         and Christer Ericson's Real-Time Collision Detection 
/// </summary>
internal static class IntegerGeometry
{
    public enum ELocation : byte
    {
        eOutside,
        eInside,
        eOnEdge,
        eOnVertex,
    }

    public enum ESegmentInterference : byte
    {
        eDisjoint,
        eV,
        eFlatTouch,
        eFlatSame,
        eX,
        eT1,
        eT2,
        eT3,
        eT4,
        eFlatPartialOverlap1,
        eFlatPartialOverlap2,
        eFlatPartialOverlap3,
        eFlatPartialOverlap4,
    }

    /// <summary>
    /// Compute cross product between p2-p1 and p3-p2.
    ///
    /// The difference p2-p1 is comparatively small. Hence we can use int difference computation.
    /// We compute the cross product sign
    /// </summary>
    public static int CornerCrossSign(
        in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> p3)
    {
        // Coordinates stay below 2^31, so uint differences reinterpreted as int give exact signed
        // deltas, and long products cannot overflow.
        var d1X = p2.X - p1.X;
        var d1Y = (int)(p2.Y - p1.Y);
        var d2X = (int)(p3.X - p2.X);
        var d2Y = (int)(p3.Y - p2.Y);

        var crossD1D2 = (long)(int)d1X * d2Y - (long)d1Y * d2X;
        return Math.Sign(crossD1D2);
    }

    /// <summary>
    /// Compute the sign of the dot product of (p1-q) and (p2-q)
    /// </summary>
    private static int DiffDotSign(
        in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> q)
    {
        var d1X = p1.X - q.X;
        var d1Y = (int)(p1.Y - q.Y);
        var d2X = (int)(p2.X - q.X);
        var d2Y = (int)(p2.Y - q.Y);

        var dotD1D2 = (long)(int)d1X * d2X + (long)d1Y * d2Y;
        return Math.Sign(dotD1D2);
    }

    /// <summary>
    /// Compute the squared distance of two points.
    /// Positions ought to be close together to avoid overflow.
    /// </summary>
    public static long DiffSquared(in Vector2<uint> a, in Vector2<uint> b)
    {
        var dx = (int)(a.X - b.X);
        var dy = (int)(a.Y - b.Y);
        return dx * (long)dx + dy * (long)dy;
    }

    /// <summary>
    /// Returns the difference between two points as an integer vector.
    /// </summary>
    public static Vector2<int> Difference(in Vector2<uint> a, in Vector2<uint> b)
    {
        var dx = (int)(a.X - b.X);
        var dy = (int)(a.Y - b.Y);
        return new(dx, dy);
    }

    /// <summary>
    /// Relies on enum order: every value from eX onward is a crossing, T or partial flat overlap.
    /// </summary>
    public static bool IsXTOrFlatPartialOverlap(this ESegmentInterference type)
        => (byte)type >= (byte)ESegmentInterference.eX;

    public static bool IsDisjoint(this ESegmentInterference type)
        => type == ESegmentInterference.eDisjoint;

    /// <summary>
    /// Computes the segment interference between two segments.
    /// 
    /// Can segments be solely touching or not? (equality)
    /// </summary>
    public static ESegmentInterference SegmentInterference(
        in Vector2<uint> p1, in Vector2<uint> p2,
        in Vector2<uint> p3, in Vector2<uint> p4)
    {
        // Signs of p3 and p4 against line p1p2; both strictly on one side means disjoint.
        var abp1 = CornerCrossSign(p1, p2, p3);
        var abp2 = CornerCrossSign(p1, p2, p4);
        var mulP = abp1 * abp2;
        if (mulP == 1) return ESegmentInterference.eDisjoint;

        var cdp1 = CornerCrossSign(p3, p4, p1);
        var cdp2 = CornerCrossSign(p3, p4, p2);

        var mulCD = cdp1 * cdp2;
        if (mulCD == 1) return ESegmentInterference.eDisjoint;

        // A strict straddle on one line with a zero on the other means an endpoint touches the
        // interior of the other segment (the T cases).
        if (mulP == -1)
        {
            if (mulCD == -1) return ESegmentInterference.eX;
            if (cdp1 != 0) return ESegmentInterference.eT2;
            return ESegmentInterference.eT1;
        }

        if (mulCD == -1)
        {
            if (abp1 != 0) return ESegmentInterference.eT4;
            return ESegmentInterference.eT3;
        }

        // Reached only when at least one cross sign is zero on each line; equal signs here mean
        // all four points are collinear.
        if (abp1 == abp2 || cdp1 == cdp2)
        {
            var dotP3 = DiffDotSign(p1, p2, p3);
            // A negative dot product puts the point strictly between the other segment's ends, so
            // the segments overlap partially.
            if (dotP3 < 0) return ESegmentInterference.eFlatPartialOverlap3;
            var dotP4 = DiffDotSign(p1, p2, p4);
            if (dotP4 < 0) return ESegmentInterference.eFlatPartialOverlap4;
            if (DiffDotSign(p3, p4, p1) < 0) return ESegmentInterference.eFlatPartialOverlap1;
            if (DiffDotSign(p3, p4, p2) < 0) return ESegmentInterference.eFlatPartialOverlap2;

            // With no interior overlap, zero dot products mean shared endpoints: both zero is the
            // same segment, one zero is end-to-end touching.
            if (dotP3 == 0)
            {
                if (dotP4 != 0) return ESegmentInterference.eFlatTouch;
                return ESegmentInterference.eFlatSame;
            }
            else
            {
                if (dotP4 != 0) return ESegmentInterference.eDisjoint;
                return ESegmentInterference.eFlatTouch;
            }
        }

        // The segments share an endpoint without being collinear.
        return ESegmentInterference.eV;
    }

    /// <summary>
    /// Compute the intersection of two segments.
    /// The ought to form a known crossing pattern.
    /// Results are looked for close to the x-axis,
    /// </summary>
    public static Vector2<uint> ComputeXCrossing(
        in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> p3, in Vector2<uint> p4)
    {
        var dpX = p4.X - p3.X;
        var dpY = (int)(p4.Y - p3.Y);
        var dx1 = (int)(p4.X - p2.X);
        var dy1 = (int)(p4.Y - p2.Y);

        var dx2 = (int)(p1.X - p2.X);
        var dy2 = (int)(p1.Y - p2.Y);

        var crossDpD2 = (long)(int)dpX * dy1 - (long)dpY * dx1;
        var crossD1D2 = (long)(int)dpX * dy2 - (long)dpY * dx2;

        // Uses double with rounding, so the crossing snaps to the nearest grid point; it divides
        // by crossD1D2, which is zero for parallel segments.
        var x = (int)Math.Round(1d * dx2 * crossDpD2 / crossD1D2);
        var y = (int)Math.Round(1d * dy2 * crossDpD2 / crossD1D2);

        // Adding a negative offset through a uint cast wraps to the correct unsigned coordinate.
        var ax = p2.X + (uint)x;
        var ay = p2.Y + (uint)y;

        return new(ax, ay);
    }

    /// <summary>
    /// Assess whether the query point is contained in the loop.
    /// The loop must be given in counter-clockwise order.
    /// True if either strongly inside or on edge, false if on a vertex.
    /// </summary>
    public static bool InsideOrOnEdgeButNotOnVertex(
        in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> p3, in Vector2<uint> query)
    {
        var crossP1QP2 = CornerCrossSign(query, p1, p2);
        // A collinear query strictly between p1 and p2 lies on that edge.
        if (crossP1QP2 == 0 && DiffDotSign(p1, p2, query) < 0) return true;

        var crossP2QP3 = CornerCrossSign(query, p2, p3);
        if (crossP2QP3 == 0 && DiffDotSign(p2, p3, query) < 0) return true;

        var crossP3QP1 = CornerCrossSign(query, p3, p1);
        if (crossP3QP1 == 0 && DiffDotSign(p3, p1, query) < 0) return true;

        // Strictly inside needs all three corners turning the same positive way, which holds for
        // counter-clockwise order.
        return crossP1QP2 > 0 && crossP2QP3 > 0 && crossP3QP1 > 0;
    }

    public static bool IsInside(this ELocation location) => location == ELocation.eInside;
    public static bool IsInsideOrOnEdgeButNotOnVertex(this ELocation location) => location == ELocation.eInside || location == ELocation.eOnEdge;

    /// <summary>
    /// Compute quadrant of query point from perspective of a segment point. Used in LocationOf.
    /// </summary>
    private static int Quadrant(in Vector2<uint> point, in Vector2<uint> query)
    {
        // Returns 0 on a coincident vertex; otherwise 1 to 4 by half-open quadrant, so each point
        // falls in exactly one.
        if (point.X == query.X && point.Y == query.Y) return 0;

        if (point.X > query.X && point.Y >= query.Y) return 1;
        if (point.Y > query.Y && point.X <= query.X) return 2;
        if (point.X < query.X && point.Y <= query.Y) return 3;
        return 4;
    }

    /// <summary>
    /// Determine if a given query vertex is located within the given loop.
    /// </summary>
    public static ELocation LocationOf(this List<Vector2<uint>> loop, in Vector2<uint> query)
    {
        int windingNumber = 0;

        // Starts with the closing edge from the last vertex to the first; an empty loop throws
        // here.
        var p1 = loop.Last();
        var q1 = Quadrant(p1, query);
        if (q1 == 0) return ELocation.eOnVertex;

        for (var i = 0; i < loop.Count; i++)
        {
            var p2 = p1;
            var q2 = q1;

            p1 = loop[i];
            q1 = Quadrant(p1, query);
            if (q1 == 0) return ELocation.eOnVertex;

            var cross = CornerCrossSign(p2, query, p1);
            if (cross == 0)
            {
                // The query is collinear with the edge; different quadrants at its ends mean the
                // edge passes through it.
                if (q2 != q1) return ELocation.eOnEdge;
            }
            else if (cross < 0)
            {
                // The quadrant step, masked to 0..3, counts quarter turns; the sign comes from the
                // cross product. A full loop around the query sums to ±4.
                windingNumber += 4 + q1 - q2 & 0x03;
            }
            else
            {
                windingNumber -= 4 + q2 - q1 & 0x03;
            }
        }

        if (windingNumber != 0) return ELocation.eInside;
        return ELocation.eOutside;
    }

    public static long DoubleSignedArea(this List<Vector2<uint>> loop)
    {
        long res = 0;
        for (var i = 0; i < loop.Count; i++)
        {
            var p1 = loop[i];
            var p2 = loop[(i + 1) % loop.Count];
            // Shoelace term (y1+y2)*(x2-x1); the sum is twice the area and is negative for
            // counter-clockwise loops in this form.
            res += (p1.Y + (long)p2.Y) * (int)(p2.X - p1.X);
        }
        return res;
    }

    /// <summary>
    /// Check if segment overlaps with the loop,
    /// where special consideration is placed on flat overlaps.
    /// </summary>
    public static bool HasXTOrFlatPartialOverlapWithSegment(this List<Vector2<uint>> loop, in Vector2<uint> p1, in Vector2<uint> p2)
    {
        // Shared endpoints and end-to-end collinear touches are not counted; only crossings, T
        // cases and partial overlaps are.
        for (var i = 0; i < loop.Count; i++)
        {
            var p3 = loop[i];
            var p4 = loop[(i + 1) % loop.Count];
            if (SegmentInterference(p1, p2, p3, p4).IsXTOrFlatPartialOverlap()) return true;
        }
        return false;
    }

    /// <summary>
    /// Ensure the line segments of both loops are disjoint from one another.
    /// More expensive check than HasXTOrFlatPartialOverlapWithSegment.
    /// </summary>
    public static bool DoesNotTouch(this List<Vector2<uint>> loop1, List<Vector2<uint>> loop2)
    {
        for (var i = 0; i < loop1.Count; i++)
        {
            var p1 = loop1[i];
            var p2 = loop1[(i + 1) % loop1.Count];

            for (var j = 0; j < loop2.Count; j++)
            {
                var p3 = loop2[j];
                var p4 = loop2[(j + 1) % loop2.Count];

                // Any contact, including shared vertices, counts as touching.
                if (!SegmentInterference(p1, p2, p3, p4).IsDisjoint()) return false;
            }
        }

        return true;
    }
}
