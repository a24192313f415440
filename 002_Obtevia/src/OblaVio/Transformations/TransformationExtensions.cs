using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Runtime.InteropServices;
using OblaVio;

namespace OblaVio.Transformations
{
    /// <summary>
    /// Extension methods applying a <see cref="TransformSRT"/> to SOLAO objects
    /// (BREPs, polyBREPs, surfaces, curves, extents and OBBs).
    /// </summary>
    public static class TransformationExtensions
    {
        #region Public BREP methods

        /// <summary>
        /// Extension method for the <see cref="IwBrep"/> class. Transforms it with the respective transformation.
        /// </summary>
        /// <param name="brep">The brep to transform.</param>
        /// <param name="transformation">The transform to transform with.</param>
        public static void Transform(this IwBrep brep, TransformSRT transformation)
        {
            // The brep is changed in place. An identity transform returns at once inside
            // TransformIwBrep.
            transformation.TransformIwBrep(brep);
        }

        /// <summary>
        /// Extension method for the <see cref="IwPolyBrep"/> class. Transforms it with the respective transformation.
        /// </summary>
        /// <param name="polyBrep">The polyBrep to transform.</param>
        /// <param name="transformation">The transform to transform with.</param>
        public static void Transform(this IwPolyBrep polyBrep, TransformSRT transformation)
        {
            // The polyBrep is changed in place. An identity transform returns at once inside
            // TransformPolyBrep.
            transformation.TransformPolyBrep(polyBrep);
        }

        #endregion Public BREP methods

        #region Public surface methods

        /// <summary>
        /// Extension method for the <see cref="IwSurface"/> class. Applies the given transformation
        /// to a copy of the surface and returns it.
        /// </summary>
        /// <param name="surface">The surface to transform.</param>
        /// <param name="transformation">The transformation to apply.</param>
        /// <returns>The transformed surface, or null if the transformation fails.</returns>
        public static IwSurface GetTransformed(this IwSurface surface, TransformSRT transformation)
        {
            // The input surface is never changed. Even an identity transform returns a new copy.
            return transformation.GetTransformedSurface(surface);
        }

        #endregion Public surface methods

        #region Public curve methods

        /// <summary>
        /// Extension method for the <see cref="IwCurve"/> class. Applies the given transformation
        /// to a copy of the curve and returns it.
        /// </summary>
        /// <param name="curve">The curve to transform.</param>
        /// <param name="transformation">The transformation to apply.</param>
        /// <returns>The transformed curve, or null if the transformation fails.</returns>
        public static IwCurve GetTransformed(this IwCurve curve, TransformSRT transformation)
        {
            // The input curve is never changed. A null curve gives null and an identity transform
            // gives a copy.
            return transformation.GetTransformedCurve(curve);
        }

        #endregion Public curve methods

        #region Public extent methods

        /// <summary>
        /// Extension method for the <see cref="IwExtent3d"/> struct. Applies the given transformation
        /// to the extent's eight corners and returns a new extent containing them.
        /// </summary>
        /// <param name="ext">The extent to transform.</param>
        /// <param name="transformation">The transformation to apply.</param>
        /// <returns>The transformed extent.</returns>
        public static IwExtent3d GetTransformed(this IwExtent3d ext, TransformSRT transformation)
        {
            // The extent is a value, so returning it unchanged costs nothing and skips eight point
            // transforms.
            if (transformation.IsIdentity) return ext;

            // Eight corners fit on the stack, so no heap allocation is needed for a single
            // bounding box.
            Span<IwVector3d> boxPoints = stackalloc IwVector3d[8];
            ext.ComputeEightCorners(boxPoints);

            // Under rotation the box is no longer axis-aligned. Enclosing all eight transformed
            // corners gives the smallest axis-aligned box that still contains the rotated one. For
            // example, a unit cube rotated 45 degrees about Z spans about 1.414 in X and Y.
            IwExtent3dBuilder addPoints = new IwExtent3dBuilder();
            foreach (IwVector3d p in boxPoints)
            {
                IwVector3d pt = transformation.TransformPoint(p);
                addPoints.AddPoint(pt);
            }

            // All eight corners are always added, so the builder is never empty and Value holds a
            // result.
            return addPoints.ToExtent().Value;
        }

        #endregion Public extent methods

        #region Public IwPseudoBox methods

        /// <summary>
        /// Extension method for the <see cref="IwPseudoBox"/> record struct. Applies the given transformation
        /// to the OBB and returns the transformed one.
        /// </summary>
        /// <param name="obb">The OBB to transform.</param>
        /// <param name="transformation">The transformation to apply.</param>
        /// <returns>The transformed OBB.</returns>
        public static IwPseudoBox GetTransformed(this IwPseudoBox obb, TransformSRT transformation)
        {
            // A record struct is a value, so the unchanged OBB can be returned without a copy.
            if (transformation.IsIdentity) return obb;

            IwBasis baseBasis = obb.GetBasis();
            // TransformVector also multiplies by Scale. Normalizing brings the axes back to unit
            // length, so the scale is carried only by the intervals below.
            IwBasis normalBasis = transformation.TransformBasis(baseBasis).GetNormalized();

            // also scale the extent of the basis
            IwExtent3d baseExtent = obb.GetIntervals();
            // The intervals are scaled separately because the basis was normalized. Scale 2 turns
            // an interval of [-1, 1] into [-2, 2] along each axis.
            IwExtent3d normalizedExtents = baseExtent.Scale(transformation.Scale);

            // Translation comes last so the box is moved in world space after it has been rotated
            // and scaled about its own frame.
            return new IwPseudoBox(normalBasis, normalizedExtents).Translate(transformation.Translation);
        }

        #endregion Public IwPseudoBox methods

        #region Private BREP methods

        /// <summary>
        /// Mirror the <see cref="IwBrep"/> along the specified axis.
        /// </summary>
        /// <param name="brep">The <see cref="IwBrep"/> to mirror.</param>
        /// <param name="mirrorX">True: Mirror along the x-axis. False: Do not mirror along the x-axis.</param>
        /// <param name="mirrorY">True: Mirror along the y-axis. False: Do not mirror along the y-axis.</param>
        /// <param name="mirrorZ">True: Mirror along the z-axis. False: Do not mirror along the z-axis.</param>
        public static void Mirror(this IwBrep brep, bool mirrorX, bool mirrorY, bool mirrorZ)
        {
            // With no axis selected the brep is left untouched and no mirror call is made.
            if (!mirrorX && !mirrorY && !mirrorZ) return;

            // The second argument is true only on the last mirror call made for this set of flags.
            // With X alone it is true. With X and Y it is false here and true on the Y call.
            if (mirrorX) brep.Mirror(GetMirrorSystem(true, false, false), (!mirrorY && !mirrorZ));
            // This call is the last one only when Z is not mirrored as well.
            if (mirrorY) brep.Mirror(GetMirrorSystem(false, true, false), !mirrorZ);
            // Z is always the last mirror applied when it is selected, so its flag is always true.
            if (mirrorZ) brep.Mirror(GetMirrorSystem(false, false, true), true);
        }

        #endregion Private BREP methods

        #region Public BREP methods

        /// <summary>
        /// Apply a scaling/rotation/translation transform to the <see cref="IwBrep"/>.
        /// </summary>
        /// <param name="brep">The <see cref="IwBrep"/> to transform.</param>
        /// <param name="targetOrigin">The new base point in world coordinates after transformation.</param>
        /// <param name="targetXDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="targetYDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="scale">Optional uniform scaling factors for the respective directions.</param>
        public static void ScaleRotateTranslate(this IwBrep brep, IwVector3d targetOrigin, IwVector3d targetXDir, IwVector3d targetYDir, IwVector3d? scale = null)
        {
            // The placement holds the target frame. The scale is passed through unchanged,
            // including null.
            IwAxis2Placement targetPlacement = new IwAxis2Placement(targetOrigin, targetXDir, targetYDir);
            brep.Transform(targetPlacement, scale);
        }

        #endregion Public BREP methods

        #region Private polyBREP methods

        /// <summary>
        /// Mirror the <see cref="IwPolyBrep"/> along the specified axis.
        /// </summary>
        /// <param name="polyBrep">The <see cref="IwPolyBrep"/> to mirror.</param>
        /// <param name="mirrorX">True: Mirror along the x-axis. False: Do not mirror along the x-axis.</param>
        /// <param name="mirrorY">True: Mirror along the y-axis. False: Do not mirror along the y-axis.</param>
        /// <param name="mirrorZ">True: Mirror along the z-axis. False: Do not mirror along the z-axis.</param>
        public static void Mirror(this IwPolyBrep polyBrep, bool mirrorX, bool mirrorY, bool mirrorZ)
        {
            if (!mirrorX && !mirrorY && !mirrorZ) return;

            // Each selected axis is applied as a separate single-axis mirror in the order X, Y, Z.
            // Mirroring all three is a point reflection through the origin.
            if (mirrorX) polyBrep.Mirror(GetMirrorSystem(true, false, false));
            if (mirrorY) polyBrep.Mirror(GetMirrorSystem(false, true, false));
            if (mirrorZ) polyBrep.Mirror(GetMirrorSystem(false, false, true));
        }

        #endregion Private polyBREP methods

        #region Public polyBREP methods

        /// <summary>
        /// Apply a scaling/rotation/translation transform to the <see cref="IwPolyBrep"/>.
        /// </summary>
        /// <param name="polyBrep">The <see cref="IwPolyBrep"/> to transform.</param>
        /// <param name="targetOrigin">The new base point in world coordinates after transformation.</param>
        /// <param name="targetXDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="targetYDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="scale">Optional uniform scaling factors for the respective directions.</param>
        public static void ScaleRotateTranslate(this IwPolyBrep polyBrep, IwVector3d targetOrigin, IwVector3d targetXDir, IwVector3d targetYDir, IwVector3d? scale = null)
        {
            // A null scale is passed on as the zero vector because this Transform overload takes a
            // non-nullable scale.
            if (scale != null)
                polyBrep.Transform(new IwAxis2Placement(targetOrigin, targetXDir, targetYDir), scale.Value);
            else
                polyBrep.Transform(new IwAxis2Placement(targetOrigin, targetXDir, targetYDir), IwVector3d.Zero);
        }

        #endregion Public polyBREP methods

        #region Private surface methods

        /// <summary>
        /// Mirror a copy of the <see cref="IwSurface"/> along the specified axis.
        /// </summary>
        /// <param name="surface">The <see cref="IwSurface"/> to mirror.</param>
        /// <param name="mirrorX">True: Mirror along the x-axis. False: Do not mirror along the x-axis.</param>
        /// <param name="mirrorY">True: Mirror along the y-axis. False: Do not mirror along the y-axis.</param>
        /// <param name="mirrorZ">True: Mirror along the z-axis. False: Do not mirror along the z-axis.</param>
        /// <returns>The mirrored <see cref="IwSurface"/> as a seperate copy, analytic surface will also be recreated. Returns null if no mirroring is applied.</returns>
        public static IwSurface GetMirroredSurface(this IwSurface surface, bool mirrorX, bool mirrorY, bool mirrorZ)
        {
            // Callers treat null as "nothing was mirrored" and make their own copy in that case,
            // as GetTransformedSurface does.
            if (!mirrorX && !mirrorY && !mirrorZ) return null;

            // Each CreateMirrorSurface step builds a new surface from the previous one, so the
            // input surface itself is never mirrored in place.
            IwSurface mirroredSurface = surface;
            if (mirrorX) mirroredSurface = mirroredSurface.CreateMirrorSurface(GetMirrorSystem(true, false, false));
            if (mirrorY) mirroredSurface = mirroredSurface.CreateMirrorSurface(GetMirrorSystem(false, true, false));
            if (mirrorZ) mirroredSurface = mirroredSurface.CreateMirrorSurface(GetMirrorSystem(false, false, true));

            // The copy carries the analytic surface data again, which the mirrored result would
            // not otherwise have.
            mirroredSurface.CopyAndAddAnalytics(out IwSurface copy);

            return copy;
        }

        #endregion Private surface methods

        #region Public surface methods

        /// <summary>
        /// Apply a scaling/rotation/translation transform to the <see cref="IwSurface"/>.
        /// </summary>
        /// <param name="surface">The <see cref="IwSurface"/> to transform.</param>
        /// <param name="targetOrigin">The new base point in world coordinates after transformation.</param>
        /// <param name="targetXDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="targetYDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="scale">Optional uniform scaling factors for the respective directions.</param>
        public static void ScaleRotateTranslate(this IwSurface surface, IwVector3d targetOrigin, IwVector3d targetXDir, IwVector3d targetYDir, IwVector3d? scale = null)
        {
            // The surface is changed in place. Callers that need the original should pass a copy,
            // as GetTransformedSurface does.
            IwAxis2Placement targetPlacement = new IwAxis2Placement(targetOrigin, targetXDir, targetYDir);
            surface.Transform(targetPlacement, scale);
        }

        #endregion Public surface methods

        #region Private curve methods

        /// <summary>
        /// Mirror a copy of the <see cref="IwCurve"/> along the specified axis.
        /// </summary>
        /// <param name="curve">The <see cref="IwCurve"/> to mirror.</param>
        /// <param name="mirrorX">True: Mirror along the x-axis. False: Do not mirror along the x-axis.</param>
        /// <param name="mirrorY">True: Mirror along the y-axis. False: Do not mirror along the y-axis.</param>
        /// <param name="mirrorZ">True: Mirror along the z-axis. False: Do not mirror along the z-axis.</param>
        /// <returns>The mirrored <see cref="IwCurve"/> as a seperate copy. Returns null if no mirroring is applied.</returns>
        public static IwCurve GetMirroredCurve(this IwCurve curve, bool mirrorX, bool mirrorY, bool mirrorZ)
        {
            // Null means nothing was mirrored, and the caller then makes its own copy.
            // GetTransformedCurve relies on this.
            if (!mirrorX && !mirrorY && !mirrorZ) return null;

            // The steps chain: each mirror works on the result of the one before, and the input
            // curve is never modified.
            IwCurve mirroredCurve = curve;
            if (mirrorX) mirroredCurve = mirroredCurve.CreateMirrorCurve(GetMirrorSystem(true, false, false));
            if (mirrorY) mirroredCurve = mirroredCurve.CreateMirrorCurve(GetMirrorSystem(false, true, false));
            if (mirrorZ) mirroredCurve = mirroredCurve.CreateMirrorCurve(GetMirrorSystem(false, false, true));

            return mirroredCurve;
        }

        #endregion Private curve methods

        #region Public curve methods

        /// <summary>
        /// Apply a scaling/rotation/translation transform to the <see cref="IwCurve"/>.
        /// </summary>
        /// <param name="curve">The <see cref="IwCurve"/> to transform.</param>
        /// <param name="targetOrigin">The new base point in world coordinates after transformation.</param>
        /// <param name="targetXDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="targetYDir">The new base vector in world coordinates after transformation.</param>
        /// <param name="scale">Optional uniform scaling factors for the respective directions.</param>
        public static void ScaleRotateTranslate(this IwCurve curve, IwVector3d targetOrigin, IwVector3d targetXDir, IwVector3d targetYDir, IwVector3d? scale = null)
        {
            // The curve is changed in place. Callers needing the original should pass a copy.
            IwAxis2Placement targetPlacement = new IwAxis2Placement(targetOrigin, targetXDir, targetYDir);
            curve.Transform(targetPlacement, scale);
        }

        #endregion Public curve methods

        #region non-public methods

        /// <summary>
        /// Get an <see cref="IwAxis2Placement"/> that represents a specific mirror transform (its XY plane is the mirror plane of the one axis given).
        /// </summary>
        /// <param name="mirrorX">Mirror along X-axis</param>
        /// <param name="mirrorY">Mirror along Y-axis</param>
        /// <param name="mirrorZ">Mirror along Z-axis</param>
        /// <returns></returns>
        private static IwAxis2Placement GetMirrorSystem(bool mirrorX, bool mirrorY, bool mirrorZ)
        {
            // The mirror plane is the placement's XY plane, so its Z axis is the mirrored axis. For
            // example, mirrorX gives the Z axis (1, 0, 0), which reflects across the YZ plane.
            return new IwAxis2Placement(IwVector3d.Zero, new IwVector3d(mirrorX ? 1 : 0, mirrorY ? 1 : 0, mirrorZ ? 1 : 0));
        }

        #endregion non-public methods
    }
}
