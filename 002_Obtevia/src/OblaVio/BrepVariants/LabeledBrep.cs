/*
 * Bundles a Brep with a numeric id and a TransformSRT into an immutable value that compares and
 * hashes by all three fields, with an empty form built from an empty Brep, id 0 and the identity
 * transform.
 */
using System;
using OblaVio.Transformations;
using OblaVio.Utils;

namespace OblaVio.BrepVariants
{
    public readonly struct LabeledBrep: IEquatable<LabeledBrep>
    {
        public readonly Brep Brep;
        public readonly uint Id;
        public readonly TransformSRT Transformation;

        public LabeledBrep(Brep brep, uint id, TransformSRT transformation)
        {
            Brep = brep;
            Id = id;
            Transformation = transformation;
        }

        public static LabeledBrep Empty()
        {
            return new LabeledBrep(
                Brep.Empty(),
                0,
                TransformSRT.Identity());
        }

        public override bool Equals(object obj)
        {
            if (obj is LabeledBrep labeledBrep)
            {
                return Equals(labeledBrep);
            }
            return false;
        }

        /// <summary>
        /// The id is compared first, so a differing id returns false without comparing the
        /// transformation or the Brep.
        /// </summary>
        public bool Equals(LabeledBrep other)
        {
            return Id == other.Id &&
                   Transformation.Equals(other.Transformation) &&
                   Brep.Equals(other.Brep);
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal values hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(Brep, Id, Transformation);
        }

        /// <summary>
        /// Emptiness depends on the Brep alone, so a nonzero id or a non-identity transform does
        /// not make the value non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Brep.IsEmpty();
        }
    }
}
