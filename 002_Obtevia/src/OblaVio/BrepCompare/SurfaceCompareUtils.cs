/*
 * Extension method that treats two 2D extents as equal when both their Min and Max corners match
 * through VectorCompare. It uses Tolerance.Linear, or 1e-6 when no tolerance is given.
 */
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public static class SurfaceCompareUtils
    {
        /// <summary>
        /// Compares two extents.
        /// </summary>
        public static bool Equal(this IwExtent2d extent, IwExtent2d otherExtent, Tolerance tolerance = null)
        {
            double tol = tolerance != null ? tolerance.Linear : 0.000001;

            return VectorCompare.Equal(extent.Min, otherExtent.Min, tol) &&
                VectorCompare.Equal(extent.Max, otherExtent.Max, tol);
        }
    }
}
