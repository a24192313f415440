using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;

namespace OblaVio.Transformations
{
    /// <summary>
    /// Scale-Rotation-Translation transform in the XY-plane of the world.
    /// Invariant: Scale must not be 0.
    /// </summary>
    public partial struct TransformSRT2D
    {
        #region Class members

        /// <summary>
        /// Indicates if the transformation is identity.
        /// </summary>
        public readonly bool IsIdentity;

        /// <summary>
        /// Indicates whether the transformation has a flip, i.e. is left-handed.
        /// </summary>
        public readonly bool HasFlip;

        /// <summary>
        /// This 3D transform holds all the state. IsIdentity and HasFlip are copies taken from it
        /// at construction.
        /// </summary>
        private TransformSRT _transform3D;

        #endregion Class members

        #region Public methods

        /// <summary>
        /// Get a new identity <see cref="TransformSRT2D"/>
        /// </summary>
        /// <returns>A new identity <see cref="TransformSRT2D"/></returns>
        public static TransformSRT2D Identity()
        {
            // The boolean is the fourth constructor argument. The identity uses false.
            return new TransformSRT2D(IwVector2d.Zero, IwVector2d.UnitX, 1, false);
        }

        /// <summary>
        /// Returns the 3D transformation corresponding to this transformation, and with Z-offset = MathUtilities.OFFSET.
        /// The purpose of this is to be able to nullify any Z-offset occuring during the transform.
        /// </summary>
        /// <returns>TransformSRT corresponding to this transformation</returns>
        public TransformSRT GetAs3DTransform()
        {
            // The stored 3D transform is returned by value, since TransformSRT is a struct.
            return this._transform3D;
        }

        /// <summary>
        /// Transforms the given 2D vector by the transform.
        /// </summary>
        /// <param name="vec">The 2D vector to transform.</param>
        /// <returns>The transformed 2D vector.</returns>
        public IwVector2d TransformVector(IwVector2d vec)
        {
            if (IsIdentity) return vec;

            // The vector is lifted to 3D, transformed, then reduced back to 2D. Any Z component
            // produced by the 3D transform is dropped.
            return To2D(_transform3D.TransformVector(To3D(vec)));
        }

        /// <summary>
        /// Transforms the given 2D point by the transform.
        /// </summary>
        /// <param name="point">The 2D point to transform.</param>
        /// <returns>The transformed 2D point.</returns>
        public IwVector2d TransformPoint(IwVector2d point)
        {
            if (IsIdentity) return point;

            // A point takes the same lift-and-drop path as a vector but also gets the translation.
            // A Z offset in the translation is lost in To2D.
            return To2D(_transform3D.TransformPoint(To3D(point)));
        }

        /// <summary>
        /// Get a transformed copy of the given <see cref="IwCurve"/>.
        /// </summary>
        /// <param name="curve">The curve to transform.</param>
        /// <returns>The transformed <see cref="IwCurve"/>,
        /// or <c>null</c> if the transformation fails.</returns>
        public IwCurve GetTransformedCurve(IwCurve curve)
        {
            // The curve is transformed fully in 3D. Unlike the point and vector paths, the result
            // keeps any Z offset.
            return _transform3D.GetTransformedCurve(curve);
        }

        /// <summary>
        /// Concatenate this TransformSRT2D with another TransformSRT2D,
        /// so the new transform has the same effect as if the two other ones were
        /// both performed in succession, i.e T1 = this, T2 = other => T = T1 * T2
        /// </summary>
        /// <param name="other">The TransformSRT2D to concatenate with the current one.</param>
        /// <returns>The consecutive transformations as one transformation.</returns>
        public TransformSRT2D ConcatenateAfter(TransformSRT2D other)
        {
            // This composes through the 3D transforms. The Z parts of the composed result have no
            // effect on the 2D point and vector outputs.
            return new TransformSRT2D(_transform3D.ConcatenateAfter(other._transform3D));
        }

        /// <summary>
        /// Concatenate another TransformSRT2D with this TransformSRT2D,
        /// so the new transform has the same effect as if the two other ones were
        /// both performed in succession, i.e T1 = other, T2 = this => T = T1 * T2
        /// </summary>
        /// <param name="other">The TransformSRT2D to concatenate with the current one.</param>
        /// <returns>The consecutive transformations as one transformation.</returns>
        public TransformSRT2D ConcatenateBefore(TransformSRT2D other)
        {
            // The same product is formed with the operands swapped.
            return other.ConcatenateAfter(this);
        }

        /// <summary>
        /// Invert this transformation and return the inverted one.
        /// </summary>
        /// <returns>Inverse of this transformation.</returns>
        public TransformSRT2D Invert()
        {
            // Inversion is done on the 3D transform and wrapped again, so IsIdentity and HasFlip
            // are recomputed from the result.
            return new TransformSRT2D(_transform3D.Invert());
        }

        /// <summary>
        /// Test equality override
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>Whether the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            // Equality is exact on the wrapped 3D transform and follows the same fields as
            // TransformSRT.Equals.
            return (obj is TransformSRT2D other) && EqualityComparer<TransformSRT>.Default.Equals(_transform3D, other._transform3D);
        }

        /// <summary>
        /// Hash code override
        /// </summary>
        /// <returns>The hash code for this object.</returns>
        public override int GetHashCode()
        {
            // This matches Equals by hashing only the wrapped 3D transform.
            return _transform3D.GetHashCode();
        }


        #endregion Public methods

        #region non-public methods

        /// <summary>
        /// Convert given 2D vector to 3D. With Z-offset = 0.
        /// </summary>
        /// <param name="v">Strandard 2D vector</param>
        /// <returns>3D vector corresponding to given 2D vector</returns>
        private static IwVector3d To3D(IwVector2d v)
        {
            // The constructor used here creates the 3D vector from the 2D one, with z = 0.
            return new IwVector3d(v);
        }

        /// <summary>
        /// Convert given 3D vector to 2D. Removes z-component.
        /// </summary>
        /// <param name="v">Standard 3D vector</param>
        /// <returns>2D vector corresponding to the given 3D vector, without z-component</returns>
        private static IwVector2d To2D(IwVector3d v)
        {
            // The z component is discarded without any check that it is zero.
            return new IwVector2d(v.x, v.y);
        }

        public override string ToString()
        {
            return _transform3D.ToString();
        }

        #endregion non-public methods

        #region private constructors

        /// <summary>
        /// Initializes a new instance of the TransformSRT2D structure corresponding to the given 3D transform (Z-offset won't be respected).
        /// </summary>
        /// <param name="transform3D"></param>
        private TransformSRT2D(TransformSRT transform3D)
        {
            this._transform3D = transform3D;
            // The flags are copied once here. They stay valid because the wrapped transform is
            // only ever set in this constructor.
            this.IsIdentity = transform3D.IsIdentity;
            this.HasFlip = transform3D.HasFlip;
        }

        #endregion private constructors
    }
}
