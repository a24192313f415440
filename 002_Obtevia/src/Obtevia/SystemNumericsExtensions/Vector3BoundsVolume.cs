/*
 * Presents an axis-aligned box to SAT as a ConvexVolume. Its face normals and its edge directions
 * are both the three unit axes, and its hull points are the eight corners, which GetCorners writes
 * into the span that MakeSpanOfLength returns. It has no rays, since the box is bounded.
 */
using Obtevia.Utils;
using System;

namespace Obtevia.SystemNumericsExtensions
{
    public struct Vector3BoundsVolume : ConvexVolume
    {
        private Vector3Bounds _bounds;
        public Vector3BoundsVolume(in Vector3Bounds bounds)
        {
            _bounds = bounds;
        }

        public Span<Vector3Double> GetFaceNormals(Span<Vector3Double> buffer)
        {
            var bv = buffer.MakeSpanOfLength(3);
            bv[0] = Vector3Double.UnitX;
            bv[1] = Vector3Double.UnitY;
            bv[2] = Vector3Double.UnitZ;
            return bv;
        }

        public Span<Vector3Double> GetEdgeDirections(Span<Vector3Double> buffer)
        {
            var bv = buffer.MakeSpanOfLength(3);
            bv[0] = Vector3Double.UnitX;
            bv[1] = Vector3Double.UnitY;
            bv[2] = Vector3Double.UnitZ;
            return bv;
        }

        public Span<Vector3Double> GetHullPoints(Span<Vector3Double> buffer)
        {
            // SAT allocates eight-entry buffers, which fit the eight corners exactly.
            var bv = buffer.MakeSpanOfLength(8);
            _bounds.GetCorners(bv);
            return bv;
        }

        public Span<Vector3Ray> GetHullRays(Span<Vector3Ray> buffer)
        {
            return Span<Vector3Ray>.Empty;
        }
    }
}
