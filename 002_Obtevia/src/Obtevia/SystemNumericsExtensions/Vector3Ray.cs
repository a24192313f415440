using System;
using Obtevia.MeshModel;

namespace Obtevia.SystemNumericsExtensions
{
    /// <summary>
    /// A ray from Origin along Direction (unit length), for picking triangles.
    /// </summary>
    public readonly struct Vector3Ray
    {
        public readonly Vector3Double Origin;
        public readonly Vector3Double Direction;

        public Vector3Ray(in Vector3Double origin, in Vector3Double direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Vector3Double PointAt(double distance) => Origin + distance * Direction;

        /// <summary>
        /// The nearest triangle hit found so far: the triangle's normal (not normalized), the
        /// distance along the ray, whether the ray met the triangle's back, and its material. A
        /// hit at double.MaxValue is no hit.
        /// </summary>
        public readonly struct TriangleHit
        {
            public readonly Vector3Double NotNormalizedNormal;
            public readonly double Distance;
            public readonly bool IsBackFace;
            public readonly Material Material;

            public static readonly TriangleHit None = new TriangleHit(Vector3Double.Zero, double.MaxValue, false, default);

            public TriangleHit(in Vector3Double notNormalizedNormal, double distance, bool isBackFace, Material material)
            {
                NotNormalizedNormal = notNormalizedNormal;
                Distance = distance;
                IsBackFace = isBackFace;
                Material = material;
            }

            public bool HasHit => Distance < double.MaxValue;
        }

        /// <summary>
        /// The hit on triangle (p1, p2, p3) when the ray meets it nearer than currentBest and not
        /// nearer than clipDistance; else currentBest. Back faces (seen against the winding's
        /// normal) count only with includeBackFaces.
        /// </summary>
        public TriangleHit CloserTriangleHit(in Vector3Double p1, in Vector3Double p2, in Vector3Double p3,
            in TriangleHit currentBest, double clipDistance, bool includeBackFaces, Material material)
        {
            // Möller–Trumbore intersection.
            var edge1 = p2 - p1;
            var edge2 = p3 - p1;
            var pvec = Vector3Double.Cross(Direction, edge2);
            var det = Vector3Double.Dot(edge1, pvec);
            if (Math.Abs(det) < 1e-300)
                return currentBest;
            var isBackFace = det < 0;
            if (isBackFace && !includeBackFaces)
                return currentBest;
            var invDet = 1.0 / det;
            var tvec = Origin - p1;
            var u = Vector3Double.Dot(tvec, pvec) * invDet;
            if (u < 0 || u > 1)
                return currentBest;
            var qvec = Vector3Double.Cross(tvec, edge1);
            var v = Vector3Double.Dot(Direction, qvec) * invDet;
            if (v < 0 || u + v > 1)
                return currentBest;
            var distance = Vector3Double.Dot(edge2, qvec) * invDet;
            if (distance < clipDistance || distance >= currentBest.Distance)
                return currentBest;
            return new TriangleHit(Vector3Double.Cross(edge1, edge2), distance, isBackFace, material);
        }
    }
}
