using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Custom extension methods
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Verifies if two instances of <see cref="Vector2{T}"/> are equal by comparing the <see cref="Vector2{T}.X"/> and <see cref="Vector2{T}.Y"/> values
        /// </summary>
        /// <param name="left">The instance of <see cref="Vector2{T}"/> on the left of the comparison operator.</param>
        /// <param name="right">The instance of <see cref="Vector2{T}"/> on the right of the comparison operator.</param>
        /// <returns><see langword="true"/> if they are the same values; otherwise <see langword="false"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsTo(this Vector2<byte> left, Vector2<byte> right) => left.X == right.X && left.Y == right.Y;

        /// <summary>
        /// Verifies if two instances of <see cref="Vector3{T}"/> are equal by comparing the <see cref="Vector3{T}.X"/>, <see cref="Vector3{T}.Y"/> and <see cref="Vector3{T}.Z"/> values
        /// </summary>
        /// <param name="left">The instance of <see cref="Vector3{T}"/> on the left of the comparison operator.</param>
        /// <param name="right">The instance of <see cref="Vector3{T}"/> on the right of the comparison operator.</param>
        /// <returns><see langword="true"/> if they are the same values; otherwise <see langword="false"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsTo(this in Vector3<uint> left, in Vector3<uint> right) => left.X == right.X && left.Y == right.Y && left.Z == right.Z;
    }
}
