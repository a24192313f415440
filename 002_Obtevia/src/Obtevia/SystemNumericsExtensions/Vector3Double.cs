/*
 * A readonly double-precision 3D vector offering the arithmetic, geometry and equality of
 * System.Numerics.Vector3, with conversion both ways. Each operator builds a new value from
 * per-component double math, taking its operands by in reference so the struct is not copied per
 * call. Normalize divides by Length, which is the square root of LengthSquared, so a zero vector
 * gives NaN components. Equality is exact and is shared by ==, != and both Equals overloads.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace Obtevia.SystemNumericsExtensions
{
    /// <summary>
    /// A 3D vector of doubles, the double-precision companion of System.Numerics.Vector3.
    /// </summary>
    public readonly partial struct Vector3Double : IEquatable<Vector3Double>
    {
        /// <summary>
        /// Components are readonly, so every operator and method returns a new vector and never
        /// changes this one.
        /// </summary>
        public readonly double X;
        public readonly double Y;
        public readonly double Z;

        public static readonly Vector3Double Zero = new Vector3Double(0, 0, 0);
        public static readonly Vector3Double One = new Vector3Double(1, 1, 1);
        public static readonly Vector3Double UnitX = new Vector3Double(1, 0, 0);
        public static readonly Vector3Double UnitY = new Vector3Double(0, 1, 0);
        public static readonly Vector3Double UnitZ = new Vector3Double(0, 0, 1);

        public Vector3Double(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3Double(in Vector3 v) : this(v.X, v.Y, v.Z) { }

        /// <summary>
        /// Narrowing rounds each component to float, about seven significant digits, and values
        /// beyond float range become infinity; for example 0.1 comes back as 0.100000001490116.
        /// </summary>
        public Vector3 AsVector3 => new Vector3((float)X, (float)Y, (float)Z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double LengthSquared() => X * X + Y * Y + Z * Z;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double Length() => Math.Sqrt(LengthSquared());

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Dot(in Vector3Double a, in Vector3Double b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        /// <summary>
        /// Right-handed: Cross(UnitX, UnitY) traces to (0,0,1), and swapping the arguments negates
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Double Cross(in Vector3Double a, in Vector3Double b)
            => new Vector3Double(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>
        /// The vector scaled to length one; the zero vector gives NaN components.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3Double Normalize(in Vector3Double v) => v / v.Length();

        public static double Distance(in Vector3Double a, in Vector3Double b) => (a - b).Length();

        public static double DistanceSquared(in Vector3Double a, in Vector3Double b) => (a - b).LengthSquared();

        /// <summary>
        /// Works per axis, so the result need not equal either input: Min((1,5,0),(3,2,0)) is
        /// (1,2,0).
        /// </summary>
        public static Vector3Double Min(in Vector3Double a, in Vector3Double b)
            => new Vector3Double(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));

        public static Vector3Double Max(in Vector3Double a, in Vector3Double b)
            => new Vector3Double(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));

        /// <summary>
        /// t is not clamped: t=0.25 with a=(0,0,0), b=(2,0,0) gives (0.5,0,0), and t=2 extrapolates
        /// past b.
        /// </summary>
        public static Vector3Double Lerp(in Vector3Double a, in Vector3Double b, double t) => a + (b - a) * t;

        public static Vector3Double operator +(in Vector3Double a, in Vector3Double b) => new Vector3Double(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3Double operator -(in Vector3Double a, in Vector3Double b) => new Vector3Double(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3Double operator -(in Vector3Double v) => new Vector3Double(-v.X, -v.Y, -v.Z);
        public static Vector3Double operator *(in Vector3Double v, double s) => new Vector3Double(v.X * s, v.Y * s, v.Z * s);
        public static Vector3Double operator *(double s, in Vector3Double v) => new Vector3Double(v.X * s, v.Y * s, v.Z * s);
        /// <summary>
        /// Per-component product, not a dot or cross product: (1,2,3)*(2,2,2) is (2,4,6).
        /// </summary>
        public static Vector3Double operator *(in Vector3Double a, in Vector3Double b) => new Vector3Double(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        /// <summary>
        /// Dividing by zero follows IEEE rules and yields infinity or NaN components instead of
        /// throwing.
        /// </summary>
        public static Vector3Double operator /(in Vector3Double v, double s) => new Vector3Double(v.X / s, v.Y / s, v.Z / s);
        public static Vector3Double operator +(in Vector3Double a, in Vector3 b) => new Vector3Double(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3Double operator -(in Vector3Double a, in Vector3 b) => new Vector3Double(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>
        /// Exact comparison with no tolerance.
        /// </summary>
        public static bool operator ==(in Vector3Double a, in Vector3Double b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(in Vector3Double a, in Vector3Double b) => !(a == b);

        /// <summary>
        /// Because the comparison is exact IEEE equality, a vector with a NaN component equals
        /// nothing, not even itself.
        /// </summary>
        public bool Equals(Vector3Double other) => this == other;
        public override bool Equals(object obj) => obj is Vector3Double other && this == other;
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);

        public override string ToString() => $"<{X}, {Y}, {Z}>";
    }
}
