/*
 * Classifies a product as horizontal or vertical from the normal of its reference lead surface,
 * evaluated at the middle of that surface's natural UV domain. A missing or cancelled lead-surface
 * result, or the lack of a reference surface, yields Unknown.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using OblaVio.MathUtilities;
using System;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public static class SharedHeuristics
    {
        public enum Orientation
        {
            Unknown=0,
            Horizontal=1,
            Vertical=2
        }

        public static async Task<Orientation> GetOrientation(this QGuid product, Model model, ScopeFilter scopeFilter)
        {
            var (leadSurfaces, optCancel) = await (await model.GetGeometryCache()).GetLeadSurfaces(product, model, scopeFilter, false);

            if (leadSurfaces == null || optCancel != null)
            {
                return Orientation.Unknown;
            }

            var optRefSurface = leadSurfaces.GetReferenceSurface();

            if (optRefSurface == null)
            {
                return Orientation.Unknown;
            }

            var refSurface = optRefSurface;

            var refUomDomain = optRefSurface.NaturalUVDomain;
            var refUOM = refUomDomain.Mid;

            var refNormal = refSurface.EvaluateNormal(in refUOM, true, true);

            if (IsVerticalDirection(refNormal))
            {
                return Orientation.Vertical;
            }
            else
            {
                return Orientation.Horizontal;
            }
        }

        private static bool IsVerticalDirection(IwVector3d dir)
        {
            var angle = dir.AngleBetweenInDegrees(IwVector3d.UnitZ);
            // A normal 45 to 135 degrees from +Z, inclusive within 1e-10, means Vertical. A normal
            // of (1,0,0) gives 90 degrees and so Vertical, while (0,0,1) gives 0 degrees and so
            // Horizontal.
            return DoubleCompare.GreaterOrEqual(angle, 45, 1e-10) && DoubleCompare.LessOrEqual(angle, 135, 1e-10);
        }
    }
}
