using System;
using System.Globalization;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// A homogeneous point (x, y, z, w) of a rational curve or surface: the 3D point it stands for
    /// is (x/w, y/w, z/w), see HomMap.
    /// </summary>
    [Serializable]
    public struct IwVector4d : IEquatable<IwVector4d> {
        public double x, y, z, w;

        public IwVector4d(double xVal, double yVal, double zVal, double wVal) {
            x = xVal;
            y = yVal;
            z = zVal;
            w = wVal;
        }

        /// <summary>
        /// Takes x, y and z as they are (they are not multiplied by the weight).
        /// </summary>
        public IwVector4d(in IwVector3d v, double wVal) {
            x = v.x;
            y = v.y;
            z = v.z;
            w = wVal;
        }

        /// <summary>
        /// Index 0 to 3 selects x, y, z or w; any other index throws.
        /// </summary>
        public double this[int index] {
            readonly get {
                switch (index) {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    case 3: return w;
                    default: throw new IndexOutOfRangeException("IwVector4d index must be 0 to 3");
                }
            }
            set {
                switch (index) {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException("IwVector4d index must be 0 to 3");
                }
            }
        }

        /// <summary>
        /// Projects to 3D by dividing by w, so (2,4,6,2) gives (1,2,3). When w is exactly zero
        /// (a point at infinity) x, y and z are returned undivided.
        /// </summary>
        public readonly IwVector3d HomMap() {
            if (w == 0.0)
                return new IwVector3d(x, y, z);
            return new IwVector3d(x / w, y / w, z / w);
        }

        public readonly double LengthSquared() => x * x + y * y + z * z + w * w;

        public readonly double Length() => Math.Sqrt(LengthSquared());

        public readonly double DistanceBetween(in IwVector4d other) => Math.Sqrt(DistanceBetweenSquared(other));

        public readonly double DistanceBetweenSquared(in IwVector4d other) {
            double dx = x - other.x, dy = y - other.y, dz = z - other.z, dw = w - other.w;
            return dx * dx + dy * dy + dz * dz + dw * dw;
        }

        public readonly bool Equals(IwVector4d other) => x == other.x && y == other.y && z == other.z && w == other.w;

        public override readonly bool Equals(object obj) => obj is IwVector4d other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(x, y, z, w);

        public static bool operator ==(IwVector4d v1, IwVector4d v2) => v1.Equals(v2);

        public static bool operator !=(IwVector4d v1, IwVector4d v2) => !v1.Equals(v2);

        public static IwVector4d operator +(IwVector4d v1, IwVector4d v2) => new IwVector4d(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z, v1.w + v2.w);

        public static IwVector4d operator -(IwVector4d v1, IwVector4d v2) => new IwVector4d(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z, v1.w - v2.w);

        public static IwVector4d operator -(IwVector4d v) => new IwVector4d(-v.x, -v.y, -v.z, -v.w);

        public static IwVector4d operator *(IwVector4d v, double d) => new IwVector4d(v.x * d, v.y * d, v.z * d, v.w * d);

        public static IwVector4d operator *(double d, IwVector4d v) => new IwVector4d(v.x * d, v.y * d, v.z * d, v.w * d);

        /// <summary>
        /// Any divisor whose magnitude is below 1e-20 throws.
        /// </summary>
        public static IwVector4d operator /(IwVector4d v, double d) {
            if (Math.Abs(d) < 1.0e-20)
                throw new DivideByZeroException("IwVector4d operator / - divide by zero");
            return new IwVector4d(v.x / d, v.y / d, v.z / d, v.w / d);
        }

        /// <summary>
        /// The homogeneous point stands for the 3D point HomMap gives.
        /// </summary>
        public static implicit operator IwVector3d(IwVector4d v) => v.HomMap();

        public override readonly string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", x, y, z, w);
        }
    }

    /// <summary>
    /// A single precision 3D vector, for compact storage (meshes, serialization).
    /// </summary>
    [Serializable]
    public partial struct IwVector3f : IEquatable<IwVector3f> {
        public float x, y, z;

        public IwVector3f(float xVal, float yVal, float zVal) {
            x = xVal;
            y = yVal;
            z = zVal;
        }

        public IwVector3f(in IwVector3d v) {
            x = (float)v.x;
            y = (float)v.y;
            z = (float)v.z;
        }

        public readonly IwVector3d GetVector3d() => new IwVector3d(x, y, z);

        /// <summary>
        /// Component-wise product, as a non-uniform scale.
        /// </summary>
        public readonly IwVector3f Multiply(in IwVector3f other) => new IwVector3f(x * other.x, y * other.y, z * other.z);

        public readonly bool Equals(IwVector3f other) => x == other.x && y == other.y && z == other.z;

        public override readonly bool Equals(object obj) => obj is IwVector3f other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(x, y, z);

        public static bool operator ==(IwVector3f v1, IwVector3f v2) => v1.Equals(v2);

        public static bool operator !=(IwVector3f v1, IwVector3f v2) => !v1.Equals(v2);

        public override readonly string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2})", x, y, z);
        }
    }

    /// <summary>
    /// An integer pair, such as the (column, row) cell of a 2D grid.
    /// </summary>
    [Serializable]
    public struct IwIntVector2d : IEquatable<IwIntVector2d> {
        public int x, y;

        public IwIntVector2d(int xVal, int yVal) {
            x = xVal;
            y = yVal;
        }

        public readonly bool Equals(IwIntVector2d other) => x == other.x && y == other.y;

        public override readonly bool Equals(object obj) => obj is IwIntVector2d other && Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(x, y);

        public static bool operator ==(IwIntVector2d v1, IwIntVector2d v2) => v1.Equals(v2);

        public static bool operator !=(IwIntVector2d v1, IwIntVector2d v2) => !v1.Equals(v2);

        public override readonly string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", x, y);
    }
}
