using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace OblaVio.Transformations
{
    /// <summary>
    /// Scale-Rotation-Translation transform in 3D.
    /// *Invariants*: X and Y rotation axis are unit vector, orthogonal to each other,
    /// the scale factor is uniform (applied on all coordinates) and >0 and the transform can have a flip (see flip property).
    /// </summary>
    public readonly partial struct TransformSRT
    {
        #region Class members

        /// <summary>
        /// Represents the new X basis vector.
        /// </summary>
        public readonly IwVector3d XAxis;

        /// <summary>
        /// Represents the new Y basis vector.
        /// </summary>
        public readonly IwVector3d YAxis;

        /// <summary>
        /// Represents the new Z basis vector.
        /// </summary>
        public readonly IwVector3d ZAxis;

        /// <summary>
        /// Represents the translation applies by this transformation.
        /// </summary>
        public readonly IwVector3d Translation;

        /// <summary>
        /// Represents the uniform scaling which is applied by this transformation.
        /// </summary>
        public readonly double Scale;

        /// <summary>
        /// Indicates if the transformation is identity.
        /// </summary>
        public readonly bool IsIdentity;

        /// <summary>
        /// Indicates whether the transformation has a flip, i.e. is left-handed.
        /// </summary>
        public readonly bool HasFlip;

        /// <summary>
        /// Indicates whether the transformation has a rotation, i.e. if XAxis isn't UnitX and YAxis isn't UnitY.
        /// </summary>
        public readonly bool HasRotation;

        /// <summary>
        /// Indicates whether the transformation has a translation.
        /// </summary>
        public readonly bool HasTranslation;

        #endregion Class members

        #region Construction, serialization

        /// <summary>
        /// Get a new identity <see cref="TransformSRT"/>
        /// </summary>
        /// <returns>A new identity <see cref="TransformSRT"/></returns>
        public static TransformSRT Identity()
        {
            // A new instance is built on each call. The constructor derives ZAxis and the flags
            // from the four inputs.
            return new TransformSRT(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 1);
        }


        /// <summary>
        /// Clone this TransformSRT object
        /// </summary>
        /// <returns>A deep copy clone of this TransformSRT</returns>
        public TransformSRT Clone()
        {
            // Only the four stored inputs are passed in. ZAxis and the flags are rebuilt by the
            // constructor, so they stay consistent with the inputs.
            return new TransformSRT(Translation, XAxis, YAxis, Scale);
        }


        /// <summary>
        /// Write this structure to binary.
        /// </summary>
        /// <param name="writer">A binary writer to write to.</param>
        public void SerializeBinary(BinaryWriter writer)
        {
            // The layout is ten doubles, 80 bytes in all: XAxis, YAxis, Translation, then Scale.
            // DeserializeBinary must read them in exactly this order. ZAxis and the flags are not
            // written because the constructor rebuilds them.
            writer.Write(XAxis.x);
            writer.Write(XAxis.y);
            writer.Write(XAxis.z);

            writer.Write(YAxis.x);
            writer.Write(YAxis.y);
            writer.Write(YAxis.z);

            writer.Write(Translation.x);
            writer.Write(Translation.y);
            writer.Write(Translation.z);
            writer.Write(Scale);
        }


        /// <summary>
        /// Read this structure from binary.
        /// </summary>
        /// <param name="reader">A binary reader to read from.</param>
        /// <returns>The deserialized TransformSRT object.</returns>
        public static TransformSRT DeserializeBinary(BinaryReader reader)
        {
            // C# evaluates arguments left to right, so the three reads fill x, y and z in the
            // order they were written.
            var xAxis = new IwVector3d(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            var yAxis = new IwVector3d(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            var translation = new IwVector3d(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());
            var scale = reader.ReadDouble();

            // The constructor recomputes ZAxis, IsIdentity and the other flags from the values
            // that were read.
            return new TransformSRT(translation, xAxis, yAxis, scale);
        }

        #endregion Construction, serialization

        #region Transformation of objects

        /// <summary>
        /// Transforms the given vector by the transform.
        /// </summary>
        /// <param name="vec">The vector to transform.</param>
        /// <returns>The transformed vector.</returns>
        public IwVector3d TransformVector(IwVector3d vec)
        {
            // Vectors have no position, so Translation is never applied to them. Only scale and
            // rotation act.
            if (IsIdentity) return vec;

            IwVector3d transformed = ScaleAndRotate(vec);

            return transformed;
        }

        /// <summary>
        /// Transforms the given basis by the transform.
        /// </summary>
        /// <param name="basis">The basis to transform.</param>
        /// <returns>The transformed basis.</returns>
        public IwBasis TransformBasis(in IwBasis basis)
        {
            // The result axes are scaled by Scale and so are not unit length. Callers such as the
            // OBB path normalize them afterwards.
            if (IsIdentity) return basis;
            return new IwBasis(
                TransformVector(basis.XAxis),
                TransformVector(basis.YAxis),
                TransformVector(basis.ZAxis));
        }

        /// <summary>
        /// Transforms the given <see cref="IwBrep"/> by the transform.
        /// </summary>
        /// <param name="brep">The <see cref="IwBrep"/> to transform.</param>
        public void TransformIwBrep(IwBrep brep)
        {
            if (IsIdentity) return;

            // A scale of exactly 1 becomes null, so the scaling step is skipped entirely.
            IwVector3d? scale = (Scale != 1) ? new IwVector3d(Scale, Scale, Scale) : (IwVector3d?)null;
            if (HasFlip)
            {
                // The flip is applied first as a mirror of all three axes. The remaining rotation
                // and translation then act on the mirrored body.
                brep.Mirror(true, true, true);
                scale = -scale;
            }
            brep.ScaleRotateTranslate(Translation, XAxis, YAxis, scale);
        }

        /// <summary>
        /// Transforms the given polyBrep by the transform.
        /// </summary>
        /// <param name="polyBrep">The polyBrep to transform.</param>
        public void TransformPolyBrep(IwPolyBrep polyBrep)
        {
            if (IsIdentity) return;

            IwVector3d? scale = (Scale != 1) ? new IwVector3d(Scale, Scale, Scale) : (IwVector3d?)null;
            if (HasFlip)
            {
                polyBrep.Mirror(true, true, true);
                scale = -scale;
            }
            polyBrep.ScaleRotateTranslate(Translation, XAxis, YAxis, scale);
        }

        /// <summary>
        /// Transforms the given brep by the transform.
        /// </summary>
        /// <param name="brep">The <see cref="Brep"/> to transform.</param>
        public void TransformBrep(Brep brep)
        {
            // Only IwBrep and IwPolyBrep geometry is transformed. Any other geometry type is left
            // unchanged without an error.
            var geometry = brep.Get();
            if (geometry is IwBrep iwBrep)
                TransformIwBrep(iwBrep);
            else if (geometry is IwPolyBrep polyBrep)
                TransformPolyBrep(polyBrep);
        }

        /// <summary>
        /// Get a transformed copy of the given <see cref="IwSurface"/>.
        /// </summary>
        /// <param name="surface">The surface to transform.</param>
        /// <returns>The transformed <see cref="IwSurface"/>,
        /// or <c>null</c> if the transformation fails.</returns>
        public IwSurface GetTransformedSurface(IwSurface surface)
        {
            IwSurface transformedSurface = null;

            if (IsIdentity)
            {
                // The identity path still returns a copy, so callers can always take ownership of
                // the result.
                surface.Copy(out transformedSurface);
                return transformedSurface;
            }

            IwVector3d? scale = (Scale != 1) ? new IwVector3d(Scale, Scale, Scale) : (IwVector3d?)null;
            if (HasFlip)
            {
                // When the flip is applied, the mirror step already yields a new surface, so no
                // further copy is made below.
                transformedSurface = surface.GetMirroredSurface(true, true, true);
                scale = -scale;
            }
            // When there is no flip, the copy made here keeps the input surface unmodified by the
            // in-place transform.
            if (transformedSurface == null) surface.Copy(out transformedSurface);

            transformedSurface.ScaleRotateTranslate(Translation, XAxis, YAxis, scale);

            return transformedSurface;
        }

        /// <summary>
        /// Get a transformed copy of the given <see cref="IwCurve"/>.
        /// </summary>
        /// <param name="curve">The curve to transform.</param>
        /// <returns>The transformed <see cref="IwCurve"/>,
        /// or <c>null</c> if the transformation fails.</returns>
        public IwCurve GetTransformedCurve(IwCurve curve)
        {
            // A null input returns null and never reaches Copy.
            if (curve == null) return null;

            IwCurve transformedCurve = null;

            if (IsIdentity)
            {
                curve.Copy(out transformedCurve);
                return transformedCurve;
            }

            IwVector3d? scale = (Scale != 1) ? new IwVector3d(Scale, Scale, Scale) : (IwVector3d?)null;
            if (HasFlip)
            {
                // The mirrored curve is already a separate copy, so the in-place transform below
                // does not touch the input.
                transformedCurve = curve.GetMirroredCurve(true, true, true);
                scale = -scale;
            }
            if (transformedCurve == null) curve.Copy(out transformedCurve);

            transformedCurve.ScaleRotateTranslate(Translation, XAxis, YAxis, scale);

            return transformedCurve;
        }


        #endregion Transformation of objects

        #region Concatenation and overrides

        /// <summary>
        /// Concatenate this TransformSRT with another TransformSRT,
        /// so the new transform has the same effect as if the two other ones were
        /// both performed in succession, i.e T1 = this, T2 = other => T = T1 * T2
        /// </summary>
        /// <param name="other">The TransformSRT to concatenate with the current one.</param>
        /// <returns>The consecutive transformations as one transformation.</returns>
        public TransformSRT ConcatenateAfter(TransformSRT other)
        {
            // Concatenating with an identity on either side returns the other transform unchanged.
            if (other.IsIdentity) return this;
            if (this.IsIdentity) return other;

            // The other transform's origin is carried through this transform, so the result's
            // translation is where the other's origin lands.
            IwVector3d position = this.TransformPoint(other.Translation);
            // Scales multiply. For example, 2 followed by 0.5 gives 1.
            double scale = this.Scale * other.Scale;

            if (this.HasRotation)
            {
                // Each component is this rotation applied to the other transform's X axis. The
                // columns are XAxis, YAxis and ZAxis, and their weights are the other axis's x, y
                // and z.
                IwVector3d xAxis = new IwVector3d(
                    (this.XAxis.x * other.XAxis.x) + (this.YAxis.x * other.XAxis.y) + (this.ZAxis.x * other.XAxis.z),
                    (this.XAxis.y * other.XAxis.x) + (this.YAxis.y * other.XAxis.y) + (this.ZAxis.y * other.XAxis.z),
                    (this.XAxis.z * other.XAxis.x) + (this.YAxis.z * other.XAxis.y) + (this.ZAxis.z * other.XAxis.z)
                );

                IwVector3d yAxis = new IwVector3d(
                    (this.XAxis.x * other.YAxis.x) + (this.YAxis.x * other.YAxis.y) + (this.ZAxis.x * other.YAxis.z),
                    (this.XAxis.y * other.YAxis.x) + (this.YAxis.y * other.YAxis.y) + (this.ZAxis.y * other.YAxis.z),
                    (this.XAxis.z * other.YAxis.x) + (this.YAxis.z * other.YAxis.y) + (this.ZAxis.z * other.YAxis.z)
                );

                // ZAxis is not composed here. The constructor derives it from the composed X and Y
                // axes.
                return new TransformSRT(position, xAxis, yAxis, scale);
            }
            // Without a rotation on this side, the other transform's axes carry over unchanged.
            return new TransformSRT(position, other.XAxis, other.YAxis, scale);
        }


        /// <summary>
        /// Concatenate another TransformSRT with this TransformSRT,
        /// so the new transform has the same effect as if the two other ones were
        /// both performed in succession, i.e T1 = other, T2 = this => T = T1 * T2
        /// </summary>
        /// <param name="other">The TransformSRT to concatenate with the current one.</param>
        /// <returns>The consecutive transformations as one transformation.</returns>
        public TransformSRT ConcatenateBefore(TransformSRT other)
        {
            // The same product is formed with the operands swapped.
            return other.ConcatenateAfter(this);
        }


        /// <summary>
        /// To string override
        /// </summary>
        /// <returns>String value representing the TransformSRT</returns>
        public override string ToString()
        {
            return string.Format("TranformSRT - Translation = {0}, X Axis = {1}, Y Axis = {2}, Scale = {3}", Translation, XAxis, YAxis, Scale);
        }


        /// <summary>
        /// Object equals override.
        /// </summary>
        /// <param name="obj">The object to check for equality.</param>
        /// <returns>True if this object is equal to the other object, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // This is exact comparison on the four stored inputs. ZAxis and the flags are derived
            // from them, so they need no separate check. Use Equal for tolerant comparison.
            if (obj is TransformSRT other)
                return EqualityComparer<IwVector3d>.Default.Equals(XAxis, other.XAxis) &&
                       EqualityComparer<IwVector3d>.Default.Equals(YAxis, other.YAxis) &&
                       EqualityComparer<IwVector3d>.Default.Equals(Translation, other.Translation) &&
                       EqualityComparer<double>.Default.Equals(Scale, other.Scale);
            return false;
        }


        /// <summary>
        /// Get the hash code for this object.
        /// </summary>
        /// <returns>The hash code for this object.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same four fields as Equals, so equal transforms always hash alike.
            return HashCode.Combine(XAxis, YAxis, Translation, Scale);
        }


        /// <summary>
        /// Test an approximate floating point equality between a pair of TransformSRTs.
        /// </summary>
        /// <param name="other">The TransformSRT to test against.</param>
        /// <param name="tol">Tolerance</param>
        /// <returns>True if the TransformSRTs are approximately equal, false otherwise.</returns>
        public bool Equal(TransformSRT other, double tol = 1e-10)
        {
            // This compares each component within tol. It is not transitive, so it cannot back
            // GetHashCode.
            return VectorCompare.Equal(this.XAxis, other.XAxis, tol) &&
                VectorCompare.Equal(this.YAxis, other.YAxis, tol) &&
                VectorCompare.Equal(this.Translation, other.Translation, tol) &&
                DoubleCompare.Equal(this.Scale, other.Scale, tol);
        }

        /// <summary>
        /// Sanity check that the TransformSRT is valid.
        /// </summary>
        /// <param name="checkTol">Tolerance for the sanity check.</param>
        /// <returns>True if the TransformSRT is valid, false otherwise.</returns>
        private bool SanityCheck(double checkTol)
        {
            // A squared length is compared against 2·tol because |v|² is about 1 + 2ε when |v| = 1
            // + ε.
            if (!DoubleCompare.Equal(XAxis.LengthSquared(), 1.0, 2.0 * checkTol))
                return false;
            if (!DoubleCompare.Equal(YAxis.LengthSquared(), 1.0, 2.0 * checkTol))
                return false;
            // A dot product near zero means the axes are orthogonal within the tolerance.
            if (!DoubleCompare.Zero(XAxis.Dot(YAxis), 2.0 * checkTol))
                return false;
            // Only a zero scale is rejected here. A negative value is not checked.
            if (DoubleCompare.Zero(Scale, checkTol))
                return false;

            return true;
        }

        #endregion Concatenation and overrides
    }
}
