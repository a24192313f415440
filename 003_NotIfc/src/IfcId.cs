/*
 * Wraps an integer id whose sign sets its kind: positive ids are references, zero is the null id
 * and negative ids are inline. Equality, hashing and ordering all use the raw integer.
 */
using System;

namespace NotIfc
{
    public struct IfcId : IComparable<IfcId>, IEquatable<IfcId>
    {
        public static readonly IfcId Null = new IfcId(0);

        public readonly int Id;

        public IfcId(int id)
        {
            Id = id;
        }

        public bool IsReference => Id > 0;

        public bool IsNull => Id == 0;

        public bool IsInline => Id < 0;

        public static bool operator ==(IfcId left, IfcId right) => left.Id == right.Id;

        public static bool operator !=(IfcId left, IfcId right) => left.Id != right.Id;

        public bool Equals(IfcId other) => Id == other.Id;

        public override bool Equals(object obj) => obj != null && obj is IfcId other && Id == other.Id;

        public override int GetHashCode() => Id;

        public int CompareTo(IfcId other) => Id.CompareTo(other.Id);

        public override string ToString()
        {
            // Null prints as "#0" because zero takes this branch; an id of -3 prints as
            // "INLINE(-3)".
            if (Id >= 0) return "#" + Id.ToString();
            return "INLINE(" + Id.ToString() + ")";
        }
    }
}
