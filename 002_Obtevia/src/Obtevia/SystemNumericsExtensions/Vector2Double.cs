using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace Obtevia.SystemNumericsExtensions
{
    public readonly partial struct Vector2Double : IEquatable<Vector2Double>
    {
        public readonly double X;
        public readonly double Y;
        /// <summary>
        /// Narrowing to float loses precision for large or finely spaced coordinates.
        /// </summary>
        public Vector2 AsVector2 => new Vector2((float)X, (float)Y);

        /// <summary>
        /// Initializes a new instance of the Vector2Double structure.
        /// </summary>
        /// <param name="x">The X coordinate of the vector.</param>
        /// <param name="y">The Y coordinate of the vector.</param>
        public Vector2Double(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Subtracts the second vector from the first.
        /// </summary>
        /// <param name="v1">The first source vector.</param>
        /// <param name="v2">The second source vector.</param>
        /// <returns>The result of the subtraction.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Double operator -(Vector2Double v1, Vector2Double v2)
        {
            return new Vector2Double(v1.X - v2.X, v1.Y - v2.Y);
        }

        /// <summary>
        /// Adds two vectors together.
        /// </summary>
        /// <param name="v1">The first source vector.</param>
        /// <param name="v2">The second source vector.</param>
        /// <returns>The result of the addition.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2Double operator +(Vector2Double v1, Vector2Double v2)
        {
            return new Vector2Double(v1.X + v2.X, v1.Y + v2.Y);
        }

        /// <summary>
        /// Returns the dot product of two vectors.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>		
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Dot(Vector2Double v1, Vector2Double v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y;
        }

        /// <summary>
        /// Returns the cross product (determinant) of two vectors.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>		
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Cross(Vector2Double v1, Vector2Double v2)
        {
            // This is the Z component of the 3D cross product. It is positive when v2 turns
            // counter-clockwise from v1, e.g. (1,0)×(0,1) = 1.
            return v1.X * v2.Y - v1.Y * v2.X;
        }

        /// <summary>
        /// Returns a boolean indicating whether the given Object is equal to this
        /// structure (instance method).
        /// </summary>
        /// <param name="obj">
        /// The Object to compare against.
        /// </param>
        /// <returns>
        /// True if the Object is a Vector2Double whose elements are equal
        /// to those of this structure; False otherwise.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object obj)
        {
            // Anything that is not a boxed Vector2Double is unequal, including null.
            if (obj is Vector2Double)
            {
                Vector2Double other = (Vector2Double)obj;
                return this == other;
            }
            return false;
        }

        /// <summary>
        /// Returns a Boolean indicating whether the given Vector2Doubles are equal. 
        /// </summary>
        /// <param name="a">The first vector to compare.</param>
        /// <param name="b">The second vector to compare.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(in Vector2Double a, in Vector2Double b)
        {
            // Exact comparison with no tolerance. A NaN component makes a vector unequal even to
            // itself.
            return a.X == b.X && a.Y == b.Y;
        }

        /// <summary>
        /// Combines the same fields that == compares, so equal vectors hash alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() => HashCode.Combine(X, Y);
    }
}
