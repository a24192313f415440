using System;

namespace Obtevia.SystemNumericsExtensions
{
    /// <summary>
    /// Separating-axis helpers for a pair of convex volumes. A pair is separated when some axis
    /// shows a gap between their projections.
    /// </summary>
    public static class SAT<V1, V2> where V1 : ConvexVolume where V2 : ConvexVolume
    {
        /// <summary>
        /// Squares the value but keeps its sign, so ordering is preserved without a square root.
        /// For example, -3 gives -9 and 3 gives 9.
        /// </summary>
        private static double signedSquare(double d)
        {
            if (d >= 0)
            {
                return d * d;
            }
            else
            {
                return -(d * d);
            }
        }
        /// <summary>
        /// Returns the gap between the two projections on dir. It is positive when they are apart
        /// and zero or negative when they overlap. The value scales with the length of dir.
        /// </summary>
        private static double distanceInProjection(in Vector3Double dir, in Span<Vector3Double> hullPointsA, in Span<Vector3Double> hullPointsB, in Span<Vector3Ray> hullRaysA, in Span<Vector3Ray> hullRaysB)
        {
            (var hullMinA, var hullMaxA) = minAndMaxInDirection(dir, hullPointsA, hullRaysA);
            (var hullMinB, var hullMaxB) = minAndMaxInDirection(dir, hullPointsB, hullRaysB);
            return Math.Max(hullMinB - hullMaxA, hullMinA - hullMaxB);
        }

        /// <summary>
        /// Projects the points and rays onto dir. With no points and no rays the result stays
        /// (MaxValue, MinValue), which is an inverted, empty interval.
        /// </summary>
        /// <summary>
        /// The squared separation of two convex volumes along the best separating axis among the
        /// face normals of both and the cross products of their edge directions (the separating
        /// axis theorem), with the sign of the gap: positive when the volumes are apart, zero or
        /// negative when they touch or overlap.
        /// </summary>
        public static double SeparationSquared(in V1 a, in V2 b)
        {
            Span<Vector3Double> normalsBufferA = stackalloc Vector3Double[8];
            Span<Vector3Double> normalsBufferB = stackalloc Vector3Double[8];
            Span<Vector3Double> edgesBufferA = stackalloc Vector3Double[8];
            Span<Vector3Double> edgesBufferB = stackalloc Vector3Double[8];
            Span<Vector3Double> pointsBufferA = stackalloc Vector3Double[8];
            Span<Vector3Double> pointsBufferB = stackalloc Vector3Double[8];
            Span<Vector3Ray> raysBufferA = new Vector3Ray[8];
            Span<Vector3Ray> raysBufferB = new Vector3Ray[8];

            Span<Vector3Double> normalsA = a.GetFaceNormals(normalsBufferA);
            Span<Vector3Double> normalsB = b.GetFaceNormals(normalsBufferB);
            Span<Vector3Double> edgesA = a.GetEdgeDirections(edgesBufferA);
            Span<Vector3Double> edgesB = b.GetEdgeDirections(edgesBufferB);
            Span<Vector3Double> pointsA = a.GetHullPoints(pointsBufferA);
            Span<Vector3Double> pointsB = b.GetHullPoints(pointsBufferB);
            Span<Vector3Ray> raysA = a.GetHullRays(raysBufferA);
            Span<Vector3Ray> raysB = b.GetHullRays(raysBufferB);

            double best = double.MinValue;
            void Test(in Vector3Double axis, Span<Vector3Double> pa, Span<Vector3Double> pb, Span<Vector3Ray> ra, Span<Vector3Ray> rb)
            {
                double lengthSquared = axis.LengthSquared();
                if (lengthSquared < 1e-20)
                    return;
                double separation = signedSquare(distanceInProjection(axis, pa, pb, ra, rb)) / lengthSquared;
                if (separation > best)
                    best = separation;
            }

            foreach (var normal in normalsA) Test(normal, pointsA, pointsB, raysA, raysB);
            foreach (var normal in normalsB) Test(normal, pointsA, pointsB, raysA, raysB);
            foreach (var edgeA in edgesA)
                foreach (var edgeB in edgesB)
                    Test(Vector3Double.Cross(edgeA, edgeB), pointsA, pointsB, raysA, raysB);
            return best;
        }

        /// <summary>
        /// Whether the volumes are apart (a separating axis exists).
        /// </summary>
        public static bool AreDisjoint(in V1 a, in V2 b) => SeparationSquared(a, b) > 0;

        internal static (double Min, double Max) minAndMaxInDirection(in Vector3Double dir, in Span<Vector3Double> hullPoints, in Span<Vector3Ray> hullRays)
        {
            double minA = double.MaxValue;
            double maxA = double.MinValue;
            foreach (var point in hullPoints)
            {
                double d = Vector3Double.Dot(point, dir);
                minA = Math.Min(minA, d);
                maxA = Math.Max(maxA, d);
            }

            foreach (var ray in hullRays)
            {
                var d = Vector3Double.Dot(ray.Origin, dir);
                minA = Math.Min(minA, d);
                maxA = Math.Max(maxA, d);

                // if directions of axis and ray differ, the projection is a ray. 
                d = Vector3Double.Dot(ray.Direction, dir);
                // The 1e-10 tolerance treats a ray nearly perpendicular to dir as bounded by its
                // origin. Without it, rounding noise could make the projection unbounded.
                if (d < -1e-10)
                {
                    minA = double.MinValue;
                }
                else if (d > 1e-10)
                {
                    maxA = double.MaxValue;
                }
            }

            return (minA, maxA);
        }
    }
}
