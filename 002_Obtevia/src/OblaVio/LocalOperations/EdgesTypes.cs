/*
 * Holds two small immutable records: an edge paired with its bound type, and a value key of an
 * integer id plus a face, comparable for hashed lookups.
 */
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.LocalOperations
{
    class EdgeBoundInfo
    {
        public readonly IwEdge Edge;
        public readonly BoundType BoundType;

        public EdgeBoundInfo(IwEdge edge, BoundType boundType)
        {
            Edge = edge;
            BoundType = boundType;
        }
    }

    readonly struct IdWithFace : System.IEquatable<IdWithFace>
    {
        public readonly int Id;
        public readonly IwFace OptFace;

        public IdWithFace(int id, IwFace face)
        {
            Id = id;
            OptFace = face;
        }

        public bool Equals(IdWithFace other)
        {
            // Faces match by reference, not by content, so equal ids with distinct face objects
            // differ, while two null faces with equal ids match.
            return Id == other.Id && ReferenceEquals(OptFace, other.OptFace);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(Id, OptFace);
        }
    }
}
