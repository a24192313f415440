using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// A collection of three values of generic type
    /// </summary>
    public partial struct Vector3<T> : IEquatable<Vector3<T>> where T : IEquatable<T>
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
        /// The Z coordinate
        /// </summary>
        public readonly T Z;

        /// <summary>
        /// Initialize the three points value
        /// </summary>
        /// <param name="x"><inheritdoc cref="X" path="/summary"/></param>
        /// <param name="y"><inheritdoc cref="Y" path="/summary"/></param>
        /// <param name="z"><inheritdoc cref="Z" path="/summary"/></param>
        public Vector3(in T x, in T y, in T z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Binary read function counter part of <see cref="BinaryWriterExtension.Write(in BinaryWriter, byte, in Vector3{byte})"/>
        /// </summary>
        /// <param name="reader">Reader at position</param>
        /// <returns>Parsed value</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3<byte> ReadVector3Byte(in BinaryReader reader)
        {
            // Each component is one byte; reads are in X, Y, Z order and throw at end of stream.
            byte b1 = reader.ReadByte();
            byte b2 = reader.ReadByte();
            byte b3 = reader.ReadByte();

            return new Vector3<byte>(in b1, in b2, in b3);
        }

        /// <summary>
        /// Binary read function counter part of <see cref="BinaryWriterExtension.Write(in BinaryWriter, in Vector3{ushort})"/>
        /// </summary>
        /// <param name="reader">Reader at position</param>
        /// <returns>Parsed value</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3<ushort> ReadVector3Ushort(in BinaryReader reader)
        {
            // Each component is two little-endian bytes, six in total, read in X, Y, Z order.
            ushort s1 = reader.ReadUInt16();
            ushort s2 = reader.ReadUInt16();
            ushort s3 = reader.ReadUInt16();

            return new Vector3<ushort>(in s1, in s2, in s3);
        }

        /// <summary>
        /// Binary read function counter part of <see cref="BinaryWriterExtension.Write(in BinaryWriter, in Vector3{uint})"/>
        /// </summary>
        /// <param name="reader">Reader at position</param>
        /// <returns>Parsed value</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3<uint> ReadVector3Uint(in BinaryReader reader)
        {
            // Each component is four little-endian bytes, twelve in total, in X, Y, Z order.
            uint i1 = reader.ReadUInt32();
            uint i2 = reader.ReadUInt32();
            uint i3 = reader.ReadUInt32();

            return new Vector3<uint>(in i1, in i2, in i3);
        }

        /// <summary>
        /// Verifies if two instances of <see cref="Vector3{T}"/> are equal by comparing the <see cref="X"/>, <see cref="Y"/> and <see cref="Z"/> values
        /// </summary>
        /// <param name="a">The instance of <see cref="Vector3{T}"/> on the left of the comparison operator.</param>
        /// <param name="b">The instance of <see cref="Vector3{T}"/> on the right of the comparison operator.</param>
        /// <returns><see langword="true"/> if they are the same values; otherwise <see langword="false"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(in Vector3<T> a, in Vector3<T> b) => a.X.Equals(b.X) && a.Y.Equals(b.Y) && a.Z.Equals(b.Z);

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode()
        {
            // This is a deterministic multiply-and-add hash. Unlike HashCode.Combine it gives the
            // same value in every process, provided T's own hash is stable. Overflow wraps in the
            // default unchecked context.
            int hashCode = -307843816;
            hashCode = hashCode * -1521134295 + X.GetHashCode();
            hashCode = hashCode * -1521134295 + Y.GetHashCode();
            hashCode = hashCode * -1521134295 + Z.GetHashCode();
            return hashCode;
        }


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }
}
