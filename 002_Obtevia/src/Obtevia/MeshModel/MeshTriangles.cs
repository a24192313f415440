using System;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// The per-triangle flags: which edges are feature edges (drawn as lines), whether the triangle
    /// is hidden behind others, and whether it stood for several coinciding triangles.
    /// </summary>
    public readonly struct TriangleSwitches : IEquatable<TriangleSwitches>
    {
        public readonly TriangleFlags Value;

        public static readonly TriangleSwitches Off = new TriangleSwitches(TriangleFlags.None);

        public TriangleSwitches(TriangleFlags value)
        {
            Value = value;
        }

        public TriangleSwitches(bool edge12, bool edge23, bool edge31, bool triOccluded, bool multiple)
            : this(TriangleFlagsHelper.Create(edge12, edge23, edge31, triOccluded, multiple)) { }

        public bool Edge12 => (Value & TriangleFlags.Edge12) != 0;
        public bool Edge23 => (Value & TriangleFlags.Edge23) != 0;
        public bool Edge31 => (Value & TriangleFlags.Edge31) != 0;
        public bool TriOccluded => (Value & TriangleFlags.Occluded) != 0;
        public bool Multiple => (Value & TriangleFlags.Multiple) != 0;

        /// <summary>
        /// The flags of two coinciding triangles folded into one: an edge drawn by either is drawn,
        /// the triangle is occluded only when both were, and it now stands for several.
        /// </summary>
        public static TriangleSwitches Combine(TriangleSwitches a, TriangleSwitches b)
        {
            var edges = (a.Value | b.Value) & TriangleFlags.AllEdges;
            var occluded = a.Value & b.Value & TriangleFlags.Occluded;
            return new TriangleSwitches(edges | occluded | TriangleFlags.Multiple);
        }

        public bool Equals(TriangleSwitches other) => Value == other.Value;
        public override bool Equals(object obj) => obj is TriangleSwitches other && Equals(other);
        public override int GetHashCode() => (int)Value;
        public override string ToString() => Value.ToString();
    }

    /// <summary>
    /// Three vertex indices of a triangle, as a key: two are equal when their indices are, in order.
    /// </summary>
    public readonly struct TriangleIndices<T> : IEquatable<TriangleIndices<T>> where T : struct, IEquatable<T>
    {
        public readonly T I1;
        public readonly T I2;
        public readonly T I3;

        public TriangleIndices(T i1, T i2, T i3)
        {
            I1 = i1;
            I2 = i2;
            I3 = i3;
        }

        public bool Equals(TriangleIndices<T> other) => I1.Equals(other.I1) && I2.Equals(other.I2) && I3.Equals(other.I3);
        public override bool Equals(object obj) => obj is TriangleIndices<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(I1, I2, I3);
        public override string ToString() => $"({I1}, {I2}, {I3})";
    }

    /// <summary>
    /// A triangle of a mesh by the indices of its vertices, with its packed normals and flags.
    /// Triangles sort by their indices, first index first.
    /// </summary>
    public readonly struct IndexTriangle<T> : IComparable<IndexTriangle<T>>, IEquatable<IndexTriangle<T>> where T : struct, IEquatable<T>, IComparable<T>
    {
        public readonly T I1;
        public readonly T I2;
        public readonly T I3;
        public readonly TriangleNormals Normals;
        public readonly TriangleSwitches Switches;

        public IndexTriangle(T i1, T i2, T i3, TriangleNormals normals, TriangleSwitches switches)
        {
            I1 = i1;
            I2 = i2;
            I3 = i3;
            Normals = normals;
            Switches = switches;
        }

        public IndexTriangle(TriangleIndices<T> indices, TriangleNormals normals, TriangleSwitches switches)
            : this(indices.I1, indices.I2, indices.I3, normals, switches) { }

        public int CompareTo(IndexTriangle<T> other)
        {
            var c = I1.CompareTo(other.I1);
            if (c != 0) return c;
            c = I2.CompareTo(other.I2);
            return c != 0 ? c : I3.CompareTo(other.I3);
        }

        public bool Equals(IndexTriangle<T> other)
            => I1.Equals(other.I1) && I2.Equals(other.I2) && I3.Equals(other.I3) && Normals == other.Normals && Switches.Equals(other.Switches);
        public override bool Equals(object obj) => obj is IndexTriangle<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(I1, I2, I3, Normals, Switches);
    }

    /// <summary>
    /// A triangle by the integer positions of its corners, with its packed normals and flags.
    /// </summary>
    public readonly struct PositionTriangle
    {
        public readonly TrianglePositions Positions;
        public readonly TriangleNormals Normals;
        public readonly TriangleSwitches Switches;

        public PositionTriangle(in TrianglePositions positions, TriangleNormals normals, TriangleSwitches switches)
        {
            Positions = positions;
            Normals = normals;
            Switches = switches;
        }

        public PositionTriangle(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3, TriangleNormals normals, TriangleSwitches switches)
            : this(new TrianglePositions(in p1, in p2, in p3), normals, switches) { }

        public PositionTriangle(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3, TriangleNormals normals,
            bool edge12, bool edge23, bool edge31, bool occluded, bool multiple)
            : this(in p1, in p2, in p3, normals, new TriangleSwitches(edge12, edge23, edge31, occluded, multiple)) { }

        /// <summary>
        /// The triangle itself, or null when its corners coincide or lie on one line.
        /// </summary>
        public PositionTriangle? Filtered => Positions.Valid ? this : null;

        public override string ToString() => Positions.ToString();
    }

    /// <summary>
    /// An edge by the indices of its two ends, in order.
    /// </summary>
    public readonly struct EdgeIndices : IEquatable<EdgeIndices>
    {
        public readonly int I1;
        public readonly int I2;

        public EdgeIndices(int i1, int i2)
        {
            I1 = i1;
            I2 = i2;
        }

        public bool Equals(EdgeIndices other) => I1 == other.I1 && I2 == other.I2;
        public override bool Equals(object obj) => obj is EdgeIndices other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(I1, I2);
    }

    public partial struct TrianglePositions
    {
        public bool Equals(TrianglePositions other) => this == other;
        public override bool Equals(object obj) => obj is TrianglePositions other && this == other;
        public static bool operator !=(in TrianglePositions a, in TrianglePositions b) => !(a == b);
    }

    public partial struct TriangleNormals
    {
        public bool Equals(TriangleNormals other) => this == other;
        public override bool Equals(object obj) => obj is TriangleNormals other && this == other;
        public static bool operator !=(in TriangleNormals a, in TriangleNormals b) => !(a == b);
    }

    public partial struct Vector3<T>
    {
        public bool Equals(Vector3<T> other) => this == other;
        public override bool Equals(object obj) => obj is Vector3<T> other && this == other;
        public static bool operator !=(in Vector3<T> a, in Vector3<T> b) => !(a == b);
    }
}
