using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.CalculationBasis
{
    public partial class BoundaryDetector
    {
        /// <summary>
        /// The picked point snapped onto the face: moved into the face's frame, dropped onto its
        /// surface and brought back to the world. Null when it cannot be dropped or the snapped
        /// point lies outside the face (boundary allowed, within tol).
        /// </summary>
        private static IwVector3d? AdjustPoint(Face face, TransformSRT toWorld, IwVector3d point, double tol)
        {
            if (face.IsNull())
                return null;
            var local = toWorld.Invert().TransformPoint(point);
            var surface = face.GetSurface(false);
            var uv = surface.DropPoint(local);
            if (!uv.HasValue)
                return null;
            var onSurface = surface.EvaluatePoint(uv.Value);
            if (!face.IsPointOnFace(onSurface, true, tol))
                return null;
            return toWorld.TransformPoint(onSurface);
        }
    }
}
