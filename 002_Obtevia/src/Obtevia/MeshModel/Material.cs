using System;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// The render material of mesh triangles: their diffuse colour. Meshes group their
    /// triangles per material, so equal colours make one group. Materials order by their packed
    /// colour, so a mesh writes its groups in the same order every time.
    /// </summary>
    public readonly struct Material : IEquatable<Material>, IComparable<Material>
    {
        public static readonly Material White = new Material(new Color(255, 255, 255, 255));

        /// <summary>
        /// The material of the lids that sectioning puts on cut faces.
        /// </summary>
        public static readonly Material Black = new Material(new Color(0, 0, 0, 255));

        public readonly Color DiffuseColor;

        public Material(Color diffuseColor)
        {
            DiffuseColor = diffuseColor;
        }

        public bool Equals(Material other) => DiffuseColor.Equals(other.DiffuseColor);
        public override bool Equals(object obj) => obj is Material other && Equals(other);
        public override int GetHashCode() => DiffuseColor.GetHashCode();
        public int CompareTo(Material other) => DiffuseColor.AsInt.CompareTo(other.DiffuseColor.AsInt);
        public static bool operator ==(Material left, Material right) => left.Equals(right);
        public static bool operator !=(Material left, Material right) => !left.Equals(right);
        public override string ToString() => $"Material({DiffuseColor})";
    }
}
