using System;
using System.Globalization;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// A point or vector in 3D space. It is a value type, so a copy never shares its
    /// components with the original; the operators return new values.
    /// </summary>
    [Serializable]
    public partial struct IwVector3d : IEquatable<IwVector3d> {
        public double x, y, z;

        #region Constructors
        public IwVector3d(double xVal, double yVal, double zVal) {
            x = xVal;
            y = yVal;
            z = zVal;
        }

        /// <summary>
        /// A point of the XY plane: z is zero.
        /// </summary>
        public IwVector3d(double xVal, double yVal) {
            x = xVal;
            y = yVal;
            z = 0.0;
        }

        public IwVector3d(in IwVector3d other) {
            x = other.x;
            y = other.y;
            z = other.z;
        }

        /// <summary>
        /// Lifts a 2D vector to the XY plane (z is zero).
        /// </summary>
        public IwVector3d(in IwVector2d other) {
            x = other.x;
            y = other.y;
            z = 0.0;
        }

        public IwVector3d(in IwVector3f other) {
            x = other.x;
            y = other.y;
            z = other.z;
        }
        #endregion

        #region Constants
        public static IwVector3d Zero => new IwVector3d(0.0, 0.0, 0.0);
        public static IwVector3d UnitX => new IwVector3d(1.0, 0.0, 0.0);
        public static IwVector3d UnitY => new IwVector3d(0.0, 1.0, 0.0);
        public static IwVector3d UnitZ => new IwVector3d(0.0, 0.0, 1.0);
        #endregion

        /// <summary>
        /// Index 0, 1 or 2 selects x, y or z; any other index throws.
        /// </summary>
        public double this[int index] {
            readonly get {
                switch (index) {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("IwVector3d index must be 0, 1 or 2");
                }
            }
            set {
                switch (index) {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("IwVector3d index must be 0, 1 or 2");
                }
            }
        }

        /// <summary>
        /// The largest absolute component, used as the scale of a point when tolerances are made
        /// relative to it.
        /// </summary>
        public readonly double MaxDimension => Math.Max(Math.Abs(x), Math.Max(Math.Abs(y), Math.Abs(z)));

        public void Set(double xVal, double yVal, double zVal) {
            x = xVal;
            y = yVal;
            z = zVal;
        }

        #region Lengths and distances
        public readonly double LengthSquared() => x * x + y * y + z * z;

        public readonly double Length() => Math.Sqrt(x * x + y * y + z * z);

        public readonly double DistanceBetween(in IwVector3d other) {
            double dx = x - other.x, dy = y - other.y, dz = z - other.z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public readonly double DistanceBetweenSquared(in IwVector3d other) {
            double dx = x - other.x, dy = y - other.y, dz = z - other.z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// True when every component is within tol of zero.
        /// </summary>
        public readonly bool IsZeroVector(double tol = IwMath.ZERO_TOLERANCE) {
            return Math.Abs(x) <= tol && Math.Abs(y) <= tol && Math.Abs(z) <= tol;
        }

        /// <summary>
        /// Scales the vector to unit length in place. A vector shorter than 1e-20 can't be scaled:
        /// it is left as it is and Error is returned.
        /// </summary>
        public IwStatus Unitize() {
            double len = Length();
            if (len < 1.0e-20)
                return IwStatus.Error;
            x /= len;
            y /= len;
            z /= len;
            return IwStatus.Success;
        }

        /// <summary>
        /// The unit vector in this direction, leaving this vector unchanged; a zero vector gives
        /// a zero vector.
        /// </summary>
        public readonly IwVector3d Unit() {
            var copy = this;
            copy.Unitize();
            return copy;
        }

        /// <summary>
        /// Same as Unit: returns the unit vector and leaves this one unchanged.
        /// </summary>
        public readonly IwVector3d Normalize() => Unit();
        #endregion

        #region Products
        public readonly double Dot(in IwVector3d other) => x * other.x + y * other.y + z * other.z;

        public readonly IwVector3d CrossProduct(in IwVector3d other) {
            return new IwVector3d(y * other.z - z * other.y, z * other.x - x * other.z, x * other.y - y * other.x);
        }

        public readonly void CrossProduct(in IwVector3d other, out IwVector3d result) {
            result = CrossProduct(other);
        }

        /// <summary>
        /// Normal of the triangle (this, b, c) taken counter-clockwise: (b - this) x (c - this).
        /// </summary>
        public readonly IwVector3d CrossProductFromCCWPoints(in IwVector3d b, in IwVector3d c) {
            return (b - this).CrossProduct(c - this);
        }

        public readonly void Subtract(in IwVector3d other, out IwVector3d result) {
            result = new IwVector3d(x - other.x, y - other.y, z - other.z);
        }

        /// <summary>
        /// Component-wise product, as a non-uniform scale.
        /// </summary>
        public readonly IwVector3d Multiply(in IwVector3d other) => new IwVector3d(x * other.x, y * other.y, z * other.z);

        /// <summary>
        /// Component-wise quotient, the inverse of Multiply.
        /// </summary>
        public readonly IwVector3d Divide(in IwVector3d other) => new IwVector3d(x / other.x, y / other.y, z / other.z);

        /// <summary>
        /// The homogeneous point with weight one.
        /// </summary>
        public readonly IwVector4d CreateVector4d() => new IwVector4d(x, y, z, 1.0);
        #endregion

        #region Angles
        /// <summary>
        /// Angle in [0, pi] between the two directions; zero when either vector is zero.
        /// </summary>
        public readonly double AngleBetweenInRadians(in IwVector3d other) {
            double lengths = Math.Sqrt(LengthSquared() * other.LengthSquared());
            if (lengths < 1.0e-40)
                return 0.0;
            // atan2 of the cross and dot products keeps full precision for nearly parallel vectors.
            return Math.Atan2(CrossProduct(other).Length(), Dot(other));
        }

        public readonly IwStatus AngleBetweenInRadians(in IwVector3d other, out double angle) {
            angle = AngleBetweenInRadians(other);
            return LengthSquared() < 1.0e-40 || other.LengthSquared() < 1.0e-40 ? IwStatus.Error : IwStatus.Success;
        }

        public readonly double AngleBetweenInDegrees(in IwVector3d other) => IwMath.RadiansToDegrees(AngleBetweenInRadians(other));

        public readonly IwStatus AngleBetweenInDegrees(in IwVector3d other, out double angle) {
            var status = AngleBetweenInRadians(other, out double radians);
            angle = IwMath.RadiansToDegrees(radians);
            return status;
        }

        /// <summary>
        /// This vector is the axis; returns the angle, in (-180, 180], that turns <paramref name="from"/>
        /// to <paramref name="to"/> counter-clockwise about it. Both vectors are taken as projected
        /// onto the plane normal to the axis.
        /// </summary>
        public readonly double CCWAngleBetweenInDegrees(in IwVector3d from, in IwVector3d to) {
            var axis = Unit();
            var a = from - from.Dot(axis) * axis;
            var b = to - to.Dot(axis) * axis;
            double sin = axis.Dot(a.CrossProduct(b));
            double cos = a.Dot(b);
            if (Math.Abs(sin) < 1.0e-300 && Math.Abs(cos) < 1.0e-300)
                return 0.0;
            return IwMath.RadiansToDegrees(Math.Atan2(sin, cos));
        }

        /// <summary>
        /// Same as CCWAngleBetweenInDegrees but in [0, 360).
        /// </summary>
        public readonly double CCWPositiveAngleBetweenInDegrees(in IwVector3d from, in IwVector3d to) {
            double angle = CCWAngleBetweenInDegrees(from, to);
            if (angle < 0.0)
                angle += 360.0;
            return angle >= 360.0 ? angle - 360.0 : angle;
        }

        /// <summary>
        /// True when this vector lies in the sector swept counter-clockwise about <paramref name="axis"/>
        /// from <paramref name="start"/> to <paramref name="end"/>.
        /// </summary>
        public readonly bool IsInsideSector(in IwVector3d start, in IwVector3d axis, in IwVector3d end) {
            double sector = axis.CCWPositiveAngleBetweenInDegrees(start, end);
            double angle = axis.CCWPositiveAngleBetweenInDegrees(start, this);
            return angle > 0.0 && angle < sector;
        }

        /// <summary>
        /// True when the angle between the two directions is at most <paramref name="angleTolDeg"/>
        /// degrees (same sense only).
        /// </summary>
        public readonly bool IsParallelTo(in IwVector3d other, double angleTolDeg = 0.01) {
            if (IsZeroVector(0.0) || other.IsZeroVector(0.0))
                return false;
            return AngleBetweenInDegrees(other) <= angleTolDeg;
        }

        /// <summary>
        /// True when the angle between the two directions is within <paramref name="angleTolDeg"/>
        /// degrees of 90.
        /// </summary>
        public readonly bool IsPerpendicularTo(in IwVector3d other, double angleTolDeg = 0.01) {
            if (IsZeroVector(0.0) || other.IsZeroVector(0.0))
                return false;
            return Math.Abs(AngleBetweenInDegrees(other) - 90.0) <= angleTolDeg;
        }

        /// <summary>
        /// Sine of the angle (cross length over both lengths) within angularTol, same sense.
        /// </summary>
        public readonly bool IsParallel(in IwVector3d other, double angularTol = 1e-5) {
            return SineOfAngle(other) <= angularTol && Dot(other) > 0.0;
        }

        /// <summary>
        /// Sine of the angle within angularTol, opposite sense.
        /// </summary>
        public readonly bool IsAntiparallel(in IwVector3d other, double angularTol = 1e-5) {
            return SineOfAngle(other) <= angularTol && Dot(other) < 0.0;
        }

        /// <summary>
        /// Sine of the angle within angularTol, either sense.
        /// </summary>
        public readonly bool IsBiparallel(in IwVector3d other, double angularTol = 1e-5) {
            return SineOfAngle(other) <= angularTol;
        }

        /// <summary>
        /// Cosine of the angle within tol of zero.
        /// </summary>
        public readonly bool IsPerpendicular(in IwVector3d other, double tol = 1e-10) {
            double lengths = Math.Sqrt(LengthSquared() * other.LengthSquared());
            if (lengths == 0.0)
                return false;
            return Math.Abs(Dot(other) / lengths) <= tol;
        }

        private readonly double SineOfAngle(in IwVector3d other) {
            double lengths = Math.Sqrt(LengthSquared() * other.LengthSquared());
            if (lengths == 0.0)
                return double.PositiveInfinity;
            return CrossProduct(other).Length() / lengths;
        }

        /// <summary>
        /// True when the line through <paramref name="origin"/> along this direction and the line
        /// through <paramref name="otherOrigin"/> along <paramref name="otherDirection"/> are one line.
        /// </summary>
        public readonly bool IsColinearWith(in IwVector3d otherDirection, in IwVector3d origin, in IwVector3d otherOrigin) {
            if (!IsBiparallel(otherDirection, 1e-5))
                return false;
            var offset = otherOrigin - origin;
            double scale = 1.0 + Math.Max(origin.MaxDimension, otherOrigin.MaxDimension);
            if (offset.Length() <= IwMath.ZERO_TOLERANCE * scale)
                return true;
            return offset.IsBiparallel(this, 1e-5);
        }
        #endregion

        #region Projections and frames
        /// <summary>
        /// The point projected along the plane normal onto the plane through
        /// <paramref name="planePoint"/>.
        /// </summary>
        public readonly IwVector3d ProjectPointToPlane(in IwVector3d planePoint, in IwVector3d planeNormal) {
            var n = planeNormal.Unit();
            return this - (this - planePoint).Dot(n) * n;
        }

        /// <summary>
        /// The vector with its component along <paramref name="planeNormal"/> removed.
        /// </summary>
        public readonly IwVector3d ProjectToPlane(in IwVector3d planeNormal) {
            var n = planeNormal.Unit();
            return this - Dot(n) * n;
        }

        /// <summary>
        /// Projects along <paramref name="projectionDirection"/> onto the plane with the given
        /// normal. With a plane point this is a point projected onto that plane; without one this
        /// is a direction, projected onto the parallel plane through the origin. A direction
        /// parallel to the plane leaves the value unchanged.
        /// </summary>
        public readonly IwVector3d ParallelProjectionToPlane(in IwVector3d planeNormal, in IwVector3d projectionDirection, IwVector3d? planePoint) {
            double denominator = projectionDirection.Dot(planeNormal);
            if (Math.Abs(denominator) < 1.0e-20)
                return this;
            var origin = planePoint ?? Zero;
            double t = (origin - this).Dot(planeNormal) / denominator;
            return this + t * projectionDirection;
        }

        /// <summary>
        /// Builds a right-handed orthonormal frame from this vector: <paramref name="first"/> is this
        /// vector made unit, <paramref name="second"/> is <paramref name="reference"/> made
        /// perpendicular to it (or any perpendicular when there is no usable reference), and
        /// <paramref name="third"/> is first x second.
        /// </summary>
        public readonly IwStatus MakeUnitOrthoVectors(in IwVector3d? reference, out IwVector3d first, out IwVector3d second, out IwVector3d third) {
            first = Unit();
            if (first.IsZeroVector(0.0)) {
                first = UnitZ;
                second = UnitX;
                third = UnitY;
                return IwStatus.Error;
            }
            second = Zero;
            if (reference.HasValue) {
                second = reference.Value - reference.Value.Dot(first) * first;
                if (second.Length() < 1.0e-10 * (1.0 + reference.Value.Length()))
                    second = Zero;
            }
            if (second.IsZeroVector(0.0)) {
                // Take the world axis least aligned with the vector, so the cross product is well
                // conditioned.
                double ax = Math.Abs(first.x), ay = Math.Abs(first.y), az = Math.Abs(first.z);
                var helper = ax <= ay && ax <= az ? UnitX : (ay <= az ? UnitY : UnitZ);
                second = helper - helper.Dot(first) * first;
            }
            second.Unitize();
            third = first.CrossProduct(second);
            third.Unitize();
            return IwStatus.Success;
        }
        #endregion

        #region Other spellings used by the model code
        public readonly double DotProduct(in IwVector3d other) => Dot(other);

        public static IwVector3d Cross(in IwVector3d v1, in IwVector3d v2) => v1.CrossProduct(v2);

        public readonly IwVector3d Normalized() => Unit();

        public readonly IwVector3d ProjectOnPlane(in IwVector3d planeNormal) => ProjectToPlane(planeNormal);

        public readonly void Copy(out IwVector3d copy) {
            copy = this;
        }

        /// <summary>
        /// True when the length is within tol of one.
        /// </summary>
        public readonly bool IsUnitizedVector(double tol = 1.0e-10) => Math.Abs(Length() - 1.0) <= tol;

        /// <summary>
        /// True when the point is within tol of the plane through <paramref name="planePoint"/>.
        /// </summary>
        public readonly bool IsOnPlane(in IwVector3d planePoint, in IwVector3d planeNormal, double tol) {
            double normalLength = planeNormal.Length();
            if (normalLength == 0.0)
                return false;
            return Math.Abs((this - planePoint).Dot(planeNormal)) / normalLength <= tol;
        }

        /// <summary>
        /// The angle in degrees between two vectors both known to be unit: the arc cosine of
        /// their dot product.
        /// </summary>
        public readonly double AngleBetweenInDegreesUnitizedVectors(in IwVector3d other) => IwMath.RadiansToDegrees(IwMath.ArcCosine(Dot(other)));
        #endregion

        #region Equality
        public readonly bool Equals(IwVector3d other) => x == other.x && y == other.y && z == other.z;

        public override readonly bool Equals(object obj) => obj is IwVector3d other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(x, y, z);

        public static bool operator ==(IwVector3d v1, IwVector3d v2) => v1.Equals(v2);

        public static bool operator !=(IwVector3d v1, IwVector3d v2) => !v1.Equals(v2);
        #endregion

        #region Operators
        public static IwVector3d operator +(IwVector3d v1, IwVector3d v2) => new IwVector3d(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);

        public static IwVector3d operator -(IwVector3d v1, IwVector3d v2) => new IwVector3d(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);

        public static IwVector3d operator -(IwVector3d v) => new IwVector3d(-v.x, -v.y, -v.z);

        public static IwVector3d operator *(IwVector3d v, double d) => new IwVector3d(v.x * d, v.y * d, v.z * d);

        public static IwVector3d operator *(double d, IwVector3d v) => new IwVector3d(v.x * d, v.y * d, v.z * d);

        /// <summary>
        /// The product of two vectors is their dot product.
        /// </summary>
        public static double operator *(IwVector3d v1, IwVector3d v2) => v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;

        /// <summary>
        /// Any divisor whose magnitude is below 1e-20 throws, as in the float vectors.
        /// </summary>
        public static IwVector3d operator /(IwVector3d v, double d) {
            if (Math.Abs(d) < 1.0e-20)
                throw new DivideByZeroException("IwVector3d operator / - divide by zero");
            return new IwVector3d(v.x / d, v.y / d, v.z / d);
        }

        /// <summary>
        /// A 2D vector lies in the XY plane.
        /// </summary>
        public static implicit operator IwVector3d(IwVector2d v) => new IwVector3d(v.x, v.y, 0.0);
        #endregion

        public override readonly string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", x, y, z);
        }

        public readonly string ToStringDecimals(int decimals) {
            string format = "F" + decimals.ToString(CultureInfo.InvariantCulture);
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + "," + y.ToString(format, CultureInfo.InvariantCulture) + "," + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
    }
}
