using System;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Three points for valid triangle 
    /// </summary>
    public partial struct TrianglePositions : IEquatable<TrianglePositions>
    {
        /// <summary>
        /// First point of the triangle
        /// </summary>
        public readonly Vector3<uint> P1;
        /// <summary>
        /// Second point of the triangle
        /// </summary>
        public readonly Vector3<uint> P2;
        /// <summary>
        /// Third point of the triangle
        /// </summary>
        public readonly Vector3<uint> P3;

        /// <summary>
        /// Verifies the triangle points are sensical (no duplicate, no co-linear points)
        /// </summary>
        public bool Valid => !P1.EqualsTo(P2) && !P1.EqualsTo(P3) && !P2.EqualsTo(P3) && !P1.Collinear(P2, P3);

        /// <summary>
        /// True only when all three points coincide. A triangle with just two equal points is
        /// neither a point nor Valid.
        /// </summary>
        public bool IsPoint => P1.EqualsTo(P2) && P1.EqualsTo(P3);

        /// <inheritdoc/>
        public TrianglePositions(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return "[" + P1.ToString() + "," + P2.ToString() + "," + P3.ToString() + "]";
        }

        public static bool operator ==(in TrianglePositions a, in TrianglePositions b)
        {
            return a.P1.EqualsTo(b.P1) && a.P2.EqualsTo(b.P2) && a.P3.EqualsTo(b.P3);
        }

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode.Combine(P1, P2, P3);
    }
}
