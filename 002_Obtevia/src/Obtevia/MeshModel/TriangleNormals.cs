using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Triangle specific data of its normal group (for per triangle run-length encoders)
    /// </summary>
    public partial struct TriangleNormals : IComparable<TriangleNormals>, IEquatable<TriangleNormals>
    {
        /// <summary>
        /// Unit vector (signed byte encoded) of the normal
        /// </summary>
        public readonly Vector2<byte> N1;
        /// <summary>
        /// Unit vector (signed byte encoded) of the normal
        /// </summary>
        public readonly Vector2<byte> N2;
        /// <summary>
        /// Unit vector (signed byte encoded) of the normal
        /// </summary>
        public readonly Vector2<byte> N3;

        /// <summary>
        /// binary read method pair of <see cref="Write(in BinaryWriter)"/>
        /// </summary>
        public unsafe static TriangleNormals Read(in BinaryReader reader)
        {
            // ReadBytes returns fewer than 6 bytes at end of stream instead of throwing, so the
            // length check turns a short read into an EndOfStreamException rather than reading
            // past the array.
            byte[] bytes = reader.ReadBytes(6);
            if (bytes.Length != 6)
                throw new EndOfStreamException();
            fixed (byte* b = bytes) {
                // Reinterprets the 6 bytes as the struct in field order N1, N2, N3, which matches
                // the byte order Write produces only while each Vector2<byte> is laid out as two
                // bytes with no padding.
                return *(TriangleNormals*)b;
            }
        }

        /// <summary>
        /// binary write method pair of <see cref="Read(in BinaryReader)"/>
        /// </summary>
        public void Write(in BinaryWriter writer)
        {
            // Field order here must stay N1, N2, N3 because Read copies the raw bytes straight
            // into the struct layout.
            BinaryWriterExtension.Write(in writer, in N1);
            BinaryWriterExtension.Write(in writer, in N2);
            BinaryWriterExtension.Write(in writer, in N3);
        }

        /// <summary>
        /// Read complete Data struct
        /// </summary>
        /// <param name="n1">Unit vector (signed byte encoded) of the normal</param>
        /// <param name="n2">Unit vector (signed byte encoded) of the normal</param>
        /// <param name="n3">Unit vector (signed byte encoded) of the normal</param>
        public TriangleNormals(in Vector2<byte> n1, in Vector2<byte> n2, in Vector2<byte> n3)
        {
            N1 = n1;
            N2 = n2;
            N3 = n3;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return "[" + N1.ToString() + "," + N2.ToString() + "," + N3.ToString() + "]";
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(in TriangleNormals a, in TriangleNormals b)
        {
            // Equality compares all three encoded normals exactly; GetHashCode combines the same
            // three fields, so equal values hash equally.
            return a.N1.EqualsTo(b.N1) && a.N2.EqualsTo(b.N2) && a.N3.EqualsTo(b.N3);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Same multiply-and-add hash pattern as Vector3<T>, with a different seed; the
            // arithmetic wraps on overflow by default.
            int hashCode = 425674663;
            hashCode = hashCode * -1521134295 + N1.GetHashCode();
            hashCode = hashCode * -1521134295 + N2.GetHashCode();
            hashCode = hashCode * -1521134295 + N3.GetHashCode();
            return hashCode;
        }

        /// <inheritdoc/>
        public int CompareTo(TriangleNormals other)
        {
            int comparison;
            // Orders lexicographically by N1.X, N1.Y, N2.X, N2.Y, N3.X, N3.Y, comparing bytes as
            // unsigned values, so a normal run sorts adjacent for run-length encoding.
            comparison = N1.X.CompareTo(other.N1.X);
            if (comparison != 0) return comparison;
            comparison = N1.Y.CompareTo(other.N1.Y);
            if (comparison != 0) return comparison;

            comparison = N2.X.CompareTo(other.N2.X);
            if (comparison != 0) return comparison;
            comparison = N2.Y.CompareTo(other.N2.Y);
            if (comparison != 0) return comparison;

            comparison = N3.X.CompareTo(other.N3.X);
            if (comparison != 0) return comparison;
            comparison = N3.Y.CompareTo(other.N3.Y);
            if (comparison != 0) return comparison;

            return 0;
        }

    }
}
