/*
 * Holds a set of IFC schema versions as a one-byte bit mask that is built from one to three
 * versions. Equality, hashing and serialization use only that mask. Serialize writes the raw byte
 * and Deserialize reads it back, so a written tag reads back equal to the original.
 */
using System;
using System.IO;

namespace Obtevia.MicroIfc
{
    /// <summary>
    /// A set of IFC schema versions, one bit per IfcVersion (bit v - 1 for version v). The default
    /// tag is the empty set.
    /// </summary>
    public readonly struct IfcVersionTag : IEquatable<IfcVersionTag>
    {
        private readonly byte _mask;

        /// <summary>
        /// All holds exactly the three versions that ToString knows by name.
        /// </summary>
        public static readonly IfcVersionTag All = new IfcVersionTag(IfcVersion.Ifc2x3Tc1, IfcVersion.Ifc4Add2Tc1, IfcVersion.Ifc4x3Add2);
        public static readonly IfcVersionTag Ifc43 = new IfcVersionTag(IfcVersion.Ifc4x3Add2);

        /// <summary>
        /// Stores the mask without checks; the public constructors and Deserialize both create tags
        /// through it.
        /// </summary>
        private IfcVersionTag(byte mask)
        {
            _mask = mask;
        }

        public IfcVersionTag(IfcVersion v1) : this(Bit(v1)) { }

        public IfcVersionTag(IfcVersion v1, IfcVersion v2) : this((byte)(Bit(v1) | Bit(v2))) { }

        public IfcVersionTag(IfcVersion v1, IfcVersion v2, IfcVersion v3) : this((byte)(Bit(v1) | Bit(v2) | Bit(v3))) { }

        /// <summary>
        /// Version v sets bit v - 1, so a version with value 3 gives 1 &lt;&lt; 2 = 4. Null gives
        /// 0, so passing Null to a constructor adds nothing to the set.
        /// </summary>
        private static byte Bit(IfcVersion version) => version == IfcVersion.Null ? (byte)0 : (byte)(1 << ((byte)version - 1));

        public bool IsEmpty => _mask == 0;

        /// <summary>
        /// Null is never contained, because it has no bit.
        /// </summary>
        public bool Contains(IfcVersion version) => version != IfcVersion.Null && (_mask & Bit(version)) != 0;

        public void Serialize(BinaryWriter writer) => writer.Write(_mask);

        /// <summary>
        /// Any byte is accepted, even one with bits that match none of the three named versions;
        /// ToString leaves those bits out, but Equals still compares them.
        /// </summary>
        public static IfcVersionTag Deserialize(BinaryReader reader) => new IfcVersionTag(reader.ReadByte());

        public bool Equals(IfcVersionTag other) => _mask == other._mask;
        public override bool Equals(object obj) => obj is IfcVersionTag other && Equals(other);
        public override int GetHashCode() => _mask;
        public static bool operator ==(IfcVersionTag left, IfcVersionTag right) => left._mask == right._mask;
        public static bool operator !=(IfcVersionTag left, IfcVersionTag right) => left._mask != right._mask;

        public override string ToString()
        {
            var parts = new System.Collections.Generic.List<string>();
            // The enum has several spellings per value, so the names are written here.
            foreach (var (version, name) in new[] { (IfcVersion.Ifc2x3Tc1, "Ifc2x3Tc1"), (IfcVersion.Ifc4Add2Tc1, "Ifc4Add2Tc1"), (IfcVersion.Ifc4x3Add2, "Ifc4x3Add2") })
            {
                // Names come out in the fixed order of the array above, whatever order the
                // constructor got.
                if (Contains(version))
                    parts.Add(name);
            }
            // For example, a tag of the first and third versions gives "{Ifc2x3Tc1, Ifc4x3Add2}",
            // and the empty tag gives "{}".
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}
