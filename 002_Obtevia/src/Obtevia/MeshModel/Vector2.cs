using System;
using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// A collection of two values of generic type
    /// </summary>
    public readonly partial struct Vector2<T> : IEquatable<Vector2<T>> where T : IEquatable<T>
    {
        /// <summary>
        /// The X coordinate
        /// </summary>
        public readonly T X;

        /// <summary>
        /// The Y coordinate
        /// </summary>
        public readonly T Y;

        /// <summary>
        /// Initialize the two points values
        /// </summary>
        /// <param name="x"><inheritdoc cref="X" path="/summary"/></param>
        /// <param name="y"><inheritdoc cref="Y" path="/summary"/></param>
        public Vector2(in T x, in T y)
        {
            X = x;
            Y = y;
        }


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(X, Y);

        /// <summary>
        /// Verifies if two instances of <see cref="Vector2{T}"/> are equal by comparing the <see cref="X"/> and <see cref="Y"/> values
        /// </summary>
        /// <param name="left">First value</param>
        /// <param name="right">Second value</param>
        /// <returns><see langword="true"/> if they are the same values; otherwise <see langword="false"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(in Vector2<T> left, in Vector2<T> right) => left.X.Equals(right.X) && left.Y.Equals(right.Y);

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string ToString() => "(" + X + "," + Y + ")";
    }
}
