/*
 * Describes a triangle as a ConvexVolume so that SAT can test it against other volumes. The
 * constructor computes the three edge vectors and an unnormalized normal once, and the getters
 * copy them into the caller's buffers. A triangle is bounded, so it gives no hull rays, and SAT
 * projects it from its three points alone.
 */
using Obtevia.Utils;
using System;
using System.Numerics;

namespace Obtevia.SystemNumericsExtensions
{
    public struct TriangleVolume : ConvexVolume
    {
        public Vector3Double Point0;
        public Vector3Double Point1;
        public Vector3Double Point2;

        public Vector3Double EdgeDir0;
        public Vector3Double EdgeDir1;
        public Vector3Double EdgeDir2;

        public Vector3Double Normal;

        public TriangleVolume(in Vector3Double p0, in Vector3Double p1, in Vector3Double p2)
        {
            Point0 = p0;
            Point1 = p1;
            Point2 = p2;
            EdgeDir0 = p1 - p0;
            EdgeDir1 = p2 - p1;
            EdgeDir2 = p0 - p2;
            // This cross product has a length of twice the triangle's area. SAT divides by its
            // squared length, and a degenerate triangle gives a zero normal, which SAT skips.
            Normal = Vector3Double.Cross(EdgeDir0, EdgeDir1);
        }

        public Span<Vector3Double> GetFaceNormals(Span<Vector3Double> buffer)
        {
            var bv = buffer.MakeSpanOfLength(1);
            buffer[0] = Normal;
            return bv;
        }

        public Span<Vector3Double> GetEdgeDirections(Span<Vector3Double> buffer)
        {
            var bv = buffer.MakeSpanOfLength(3);
            bv[0] = EdgeDir0;
            bv[1] = EdgeDir1;
            bv[2] = EdgeDir2;
            return bv;
        }

        public Span<Vector3Double> GetHullPoints(Span<Vector3Double> buffer)
        {
            var bv = buffer.MakeSpanOfLength(3);
            bv[0] = Point0;
            bv[1] = Point1;
            bv[2] = Point2;
            return bv;
        }

        public Span<Vector3Ray> GetHullRays(Span<Vector3Ray> buffer)
        {
            return Span<Vector3Ray>.Empty;
        }
    }
}
