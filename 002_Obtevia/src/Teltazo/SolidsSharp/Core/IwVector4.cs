/*
 * Defines two serializable single-precision vector structs: a four-component homogeneous vector
 * and a two-component vector. The 4D struct is built from components, from a double-precision 4D
 * vector, or from a 3D float vector with w set to 1. It supports exact equality, component-wise
 * arithmetic and distances, and maps back to 3D by dividing by w. Drawing passes a 3D point to
 * Gfx. The 2D struct converts to and from double-precision 2D vectors, singly or a whole list at a
 * time.
 */
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core {
    [Serializable]
    public struct IwVector4f {
        /// <summary>
        /// w is the homogeneous weight; HomMap and GetEuclidianRationalPoint divide the other three
        /// components by it.
        /// </summary>
        public float x, y, z, w;

        #region Constructors
        public IwVector4f(float xVal, float yVAl, float zVAl, float wVal) {
            this.x = xVal;
            this.y = yVAl;
            this.z = zVAl;
            this.w = wVal;
        }
        /// <summary>
        /// Each component is narrowed from double to float, so precision beyond float range is
        /// lost.
        /// </summary>
        public IwVector4f(IwVector4d doubleVec) {
            x = (float)doubleVec.x;
            y = (float)doubleVec.y;
            z = (float)doubleVec.z;
            w = (float)doubleVec.w;
        }


        /// <summary>
        /// Only x, y and z are widened to double; w is dropped without dividing, so (2,4,6,2) gives
        /// (2,4,6).
        /// </summary>
        public IwVector3d GetVector3d() {
            return new IwVector3d((double)x, (double)y, (double)z);
        }
        public override string ToString() {
            return string.Format("({0},{1},{2},{3})", x, y, z, w);
        }

        public void Draw() {
            // Draws the stored x, y, z as they are, with no division by w; d() draws the projected
            // point instead.
            Gfx.DrawPoint(GetVector3d());
        }


        // upcast
        public IwVector4f(IwVector3f orig) {
            // With w = 1, HomMap returns the same x, y, z, so the upcast point maps back to
            // itself.
            this.x = orig.x;
            this.y = orig.y;
            this.z = orig.z;
            this.w = 1.0f;
        }

        #endregion

        #region comparison operators

        // IwVector4f vs IwVector4f
        public static bool operator == (IwVector4f vec1, IwVector4f vec2) {
            // Overload resolution picks Equals(IwVector4f), so this is the exact component
            // comparison.
            return vec1.Equals(vec2);
        }

        public static bool operator != (IwVector4f vec1, IwVector4f vec2) {
            return (!vec1.Equals(vec2));
        }

        #endregion

        #region basic operators

        /// <summary>
        /// Components are compared exactly, with no tolerance. A NaN component makes the vectors
        /// unequal, even to themselves.
        /// </summary>
        public bool Equals(IwVector4f other) {
            if (x != other.x)
                return false;
            if (y != other.y)
                return false;
            if (z != other.z)
                return false;
            if (w != other.w)
                return false;

            return true;
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y, z, w);
        }

        public double LengthSquared() {
            // The sum is computed in float and only then widened to the double return type.
            return x * x + y * y + z * z + w * w;
        }

        public double Length() {
            return IwMath.Sqrt(LengthSquared());
        }

        public double DistanceBetween(IwVector4f other) {
            double errX = x - other.x;
            double errY = y - other.y;
            double errZ = z - other.z;
            double errW = w - other.w;
            return IwMath.Sqrt(errX * errX + errY * errY + errZ * errZ + errW * errW);
        }

        /// <summary>
        /// Skips the square root, which is enough when only comparing distances.
        /// </summary>
        public double DistanceBetweenSquared(IwVector4f other) {
            double errX = x - other.x;
            double errY = y - other.y;
            double errZ = z - other.z;
            double errW = w - other.w;
            return (errX * errX + errY * errY + errZ * errZ + errW * errW);
        }

        #endregion

        #region overload math operators

        /// <summary>
        /// Both operands are passed by value, so changing v1 here alters only the local copy, never
        /// the caller's vector.
        /// </summary>
        public static IwVector4f operator +(IwVector4f v1, IwVector4f v2) {
            v1.x += v2.x;
            v1.y += v2.y;
            v1.z += v2.z;
            v1.w += v2.w;
            return v1;
        }

        public static IwVector4f operator -(IwVector4f v1, IwVector4f v2) {
            v1.x -= v2.x;
            v1.y -= v2.y;
            v1.z -= v2.z;
            v1.w -= v2.w;

            return v1;
        }

        public static IwVector4f operator -(IwVector4f v) {
            v.x = -v.x;
            v.y = -v.y;
            v.z = -v.z;
            v.w = -v.w;

            return v;
        }

        // scalar multiplication 
        public static IwVector4f operator *(IwVector4f v1, float d) {
            v1.x *= d;
            v1.y *= d;
            v1.z *= d;
            v1.w *= d;
            return v1;
        }

        // scalar multiplication 
        public static IwVector4f operator *(float d, IwVector4f v1) {
            v1.x *= d;
            v1.y *= d;
            v1.z *= d;
            v1.w *= d;
            return v1;
        }

        // scalar division
        public static IwVector4f operator /(IwVector4f v1, float d) {
            // Any divisor whose magnitude is below 1e-10 throws, instead of yielding infinities or
            // very large components.
            if (Math.Abs(d) < 1.0e-10)
                throw new DivideByZeroException("IwVector3d operator / - divide by zero");
            v1.x /= d;
            v1.y /= d;
            v1.z /= d;
            v1.w /= d;
            return v1;
        }

        #endregion


        /// <summary>
        /// Projects to 3D by dividing by w, so (2,4,6,2) becomes (1,2,3). When w is exactly 0, x, y
        /// and z are returned undivided.
        /// </summary>
        public IwVector3f HomMap() {
            if (this.w == 0) return new IwVector3f(this.x, this.y, this.z);
            return new IwVector3f(this.x / this.w, this.y / this.w, this.z / this.w);
        }

        /// <summary>
        /// Sets the colour to cyan, draws the projected point, then calls Gfx.Show.
        /// </summary>
        public void d() {
            Gfx.Cyan();
            this.HomMap().Draw();
            Gfx.Show();
        }

        #region Obsolete

        public override bool Equals(object obj) {
            if (obj == null)
                return false;
            if (!(obj is IwVector4f))
                return false;
            // The cast value is compared with ==, which calls the typed Equals, so this does not
            // recurse.
            return (IwVector4f)obj == this;
        }

        #endregion

        #region HomVec support

        /// <summary>
        /// The result keeps the original w, so (2,4,6,2) becomes (1,2,3,2). There is no w == 0
        /// branch here, so float division gives infinities or NaN.
        /// </summary>
        public IwVector4f GetEuclidianRationalPoint() {
            IwVector4f retVal = this;
            retVal.x /= retVal.w;
            retVal.y /= retVal.w;
            retVal.z /= retVal.w;
            return retVal;
        }

        #endregion
    }


    [Serializable]
    public struct IwVector2f {
        public float x;
        public float y;

        public IwVector2f(IwVector2d doubleVec) {
            x = (float)doubleVec.x;
            y = (float)doubleVec.y;
        }

        /// <summary>
        /// Creat a diminsionless vector.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public IwVector2f(float x, float y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Fills floatVecs in place to match doubleVecs index by index. Every slot is overwritten
        /// after resizing, so earlier contents are discarded.
        /// </summary>
        public static void ConvertArrayFromDouble(List<IwVector2d> doubleVecs, List<IwVector2f> floatVecs) {
            // Get the length of the input array
            int count = doubleVecs.Count;

            // Resize the float vector 
            floatVecs.SetSizeExact(count);

            // For each vector in the input array
            for (int index = 0; index < count; ++index) {
                // Create a new float vector from the double vector
                floatVecs[index] = new IwVector2f(doubleVecs[index]);
            }
        }


        #region Coversion operators

        /// <summary>
        /// Implicit conversion of a <see cref="IwVector2d"/> [double precision] vector
        /// to a <see cref="IwVector2f"/> [Single precision]
        /// </summary>
        public static implicit operator IwVector2f(IwVector2d doubleVec) {
            // This implicit conversion narrows double to float, so precision can be lost without a
            // cast in the calling code.
            return new IwVector2f(doubleVec);
        }

        /// <summary>
        /// Explicit conversion of a <see cref="IwVector2f"/> [Single precision] vector
        /// to a <see cref="IwVector2d"/> [double precision]
        /// </summary>
        public static explicit operator IwVector2d(IwVector2f singleVec) {
            // Widening float to double is exact, yet this conversion still needs an explicit cast.
            return new IwVector2d((double)singleVec.x, (double)singleVec.y);
        }

        #endregion

        public override string ToString() {
            return string.Format("({0},{1})", this.x, this.y);
        }
    }
}
