using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;

namespace Obtevia.CalculationBasis
{
    public static partial class BoundaryUtils
    {
        /// <summary>
        /// How a corner of a face moved outward slides along the vent surface bounding it: the
        /// face normal made tangent to the vent surface and scaled so that one unit of offset
        /// moves the corner one unit along the normal. Null when the vent is perpendicular to the
        /// face (the corner moves straight along the normal, no extension needed), when the vent
        /// lies parallel to the face, or when a normal cannot be evaluated.
        /// </summary>
        private static PointExtension? FindExtension(IwFace face, IwSurface ventSurface, IwVector3d point, double thickness, double tol)
        {
            var faceNormal = ((Face)face).GetFaceNormalInPoint(point, tol);
            var ventNormal = ventSurface.GetNormalInPoint(point, tol);
            if (faceNormal == null || ventNormal == null)
                return null;

            var n = faceNormal.Value.Normalize();
            var m = ventNormal.Value.Normalize();
            var tangent = n - m * n.Dot(m);
            double along = tangent.Dot(n);
            if (along < 1e-6)
                return null;
            var vector = tangent * (1.0 / along);
            if ((vector - n).Length() * thickness <= tol)
                return null;
            return new PointExtension(point, vector);
        }
    }
}
