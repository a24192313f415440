using System;
using System.Globalization;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// A point or vector in 2D space, most often a (u, v) surface parameter. A value type: the
    /// operators return new values.
    /// </summary>
    [Serializable]
    public partial struct IwVector2d : IEquatable<IwVector2d> {
        public double x, y;

        public IwVector2d(double x, double y) {
            this.x = x;
            this.y = y;
        }

        public IwVector2d(in IwVector2d other) {
            x = other.x;
            y = other.y;
        }

        /// <summary>
        /// Drops z: the projection onto the XY plane.
        /// </summary>
        public IwVector2d(in IwVector3d other) {
            x = other.x;
            y = other.y;
        }

        public static IwVector2d Zero => new IwVector2d(0.0, 0.0);
        public static IwVector2d UnitX => new IwVector2d(1.0, 0.0);
        public static IwVector2d UnitY => new IwVector2d(0.0, 1.0);

        /// <summary>
        /// Index 0 or 1 selects x or y; any other index throws.
        /// </summary>
        public double this[int index] {
            readonly get {
                switch (index) {
                    case 0: return x;
                    case 1: return y;
                    default: throw new IndexOutOfRangeException("IwVector2d index must be 0 or 1");
                }
            }
            set {
                switch (index) {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    default: throw new IndexOutOfRangeException("IwVector2d index must be 0 or 1");
                }
            }
        }

        public readonly double MaxDimension => Math.Max(Math.Abs(x), Math.Abs(y));

        public void Set(double xVal, double yVal) {
            x = xVal;
            y = yVal;
        }

        public readonly double LengthSquared() => x * x + y * y;

        public readonly double Length() => Math.Sqrt(x * x + y * y);

        public readonly double DistanceBetween(in IwVector2d other) {
            double dx = x - other.x, dy = y - other.y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public readonly double DistanceBetweenSquared(in IwVector2d other) {
            double dx = x - other.x, dy = y - other.y;
            return dx * dx + dy * dy;
        }

        public readonly double Dot(in IwVector2d other) => x * other.x + y * other.y;

        /// <summary>
        /// The z component of the 3D cross product of the two vectors.
        /// </summary>
        public readonly double Cross(in IwVector2d other) => x * other.y - y * other.x;

        public readonly bool IsZeroVector(double tol = IwMath.ZERO_TOLERANCE) => Math.Abs(x) <= tol && Math.Abs(y) <= tol;

        /// <summary>
        /// Scales the vector to unit length in place; a vector shorter than 1e-20 is left as it
        /// is and Error is returned.
        /// </summary>
        public IwStatus Unitize() {
            double len = Length();
            if (len < 1.0e-20)
                return IwStatus.Error;
            x /= len;
            y /= len;
            return IwStatus.Success;
        }

        public readonly double Dist(in IwVector2d other) => DistanceBetween(other);

        /// <summary>
        /// The unit vector in this direction, leaving this vector unchanged; a zero vector gives
        /// a zero vector.
        /// </summary>
        public readonly IwVector2d Normalize() {
            var copy = this;
            copy.Unitize();
            return copy;
        }

        /// <summary>
        /// Angle in [0, 180] between the two directions; zero when either vector is zero.
        /// </summary>
        public readonly double AngleBetweenInDegrees(in IwVector2d other) {
            if (LengthSquared() == 0.0 || other.LengthSquared() == 0.0)
                return 0.0;
            return IwMath.RadiansToDegrees(Math.Abs(Math.Atan2(Cross(other), Dot(other))));
        }

        /// <summary>
        /// Angle in [0, 360) counter-clockwise from +X; a vector shorter than 1e-10 gives 0.
        /// </summary>
        public readonly double PolarAngleDegrees() {
            if (Length() < 1e-10)
                return 0.0;
            double angle = IwMath.RadiansToDegrees(Math.Atan2(y, x));
            if (angle < 0.0)
                angle += 360.0;
            return angle >= 360.0 ? 0.0 : angle;
        }

        public readonly string ToStringDecimals(int decimals) {
            string format = "F" + decimals.ToString(CultureInfo.InvariantCulture);
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + "," + y.ToString(format, CultureInfo.InvariantCulture) + ")";
        }

        public readonly bool Equals(IwVector2d other) => x == other.x && y == other.y;

        public override readonly bool Equals(object obj) => obj is IwVector2d other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(x, y);

        public static bool operator ==(IwVector2d v1, IwVector2d v2) => v1.Equals(v2);

        public static bool operator !=(IwVector2d v1, IwVector2d v2) => !v1.Equals(v2);

        public static IwVector2d operator +(IwVector2d v1, IwVector2d v2) => new IwVector2d(v1.x + v2.x, v1.y + v2.y);

        public static IwVector2d operator -(IwVector2d v1, IwVector2d v2) => new IwVector2d(v1.x - v2.x, v1.y - v2.y);

        public static IwVector2d operator -(IwVector2d v) => new IwVector2d(-v.x, -v.y);

        public static IwVector2d operator *(IwVector2d v, double d) => new IwVector2d(v.x * d, v.y * d);

        public static IwVector2d operator *(double d, IwVector2d v) => new IwVector2d(v.x * d, v.y * d);

        /// <summary>
        /// Any divisor whose magnitude is below 1e-20 throws.
        /// </summary>
        public static IwVector2d operator /(IwVector2d v, double d) {
            if (Math.Abs(d) < 1.0e-20)
                throw new DivideByZeroException("IwVector2d operator / - divide by zero");
            return new IwVector2d(v.x / d, v.y / d);
        }

        public override readonly string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1})", x, y);
        }
    }
}
