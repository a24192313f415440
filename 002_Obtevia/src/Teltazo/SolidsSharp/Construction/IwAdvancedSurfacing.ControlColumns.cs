using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwAdvancedSurfacing
    {
        /// <summary>
        /// Normal of the plane best carrying the first <paramref name="lCount"/> points of a
        /// control row (Newell's sum of the fan of cross products about the row's centroid, so
        /// the row's order decides the sign and two rows in the same order compare directly).
        /// A straight or degenerate row gives the zero vector, which is parallel to nothing.
        /// </summary>
        private static void my_compute_column_plane_normal(List<IwVector3d> rColumnPts, int lCount, out IwVector3d rNormal)
        {
            rNormal = default;
            int n = Math.Min(lCount, rColumnPts.Count);
            if (n < 3)
            {
                return;
            }
            IwVector3d vCentroid = default;
            for (int i = 0; i < n; i++)
            {
                vCentroid = vCentroid + rColumnPts[i];
            }
            vCentroid = vCentroid * (1.0 / n);
            IwVector3d vSum = default;
            for (int i = 0; i + 1 < n; i++)
            {
                vSum = vSum + (rColumnPts[i] - vCentroid).CrossProduct(rColumnPts[i + 1] - vCentroid);
            }
            if (!vSum.IsZeroVector())
            {
                rNormal = vSum.Unit();
            }
        }

        /// <summary>
        /// Moves one inner control row of the surface being fixed onto the reference's
        /// cross-boundary lines: each point is taken to the line from the reference's inner point
        /// through the point of the row just fixed (the shared edge on the first pass), at its
        /// own distance from that row, so edge, reference tangent and fixed tangent stay
        /// collinear (tangent continuity) and the surface keeps its tangent lengths. Rows further
        /// from the edge (larger <paramref name="lMaxIters"/>, the passes already made) are
        /// moved only by the 1 / (passes + 1) share of that step, fading the correction into the
        /// untouched rows. The fixed row is returned in <paramref name="rArray2"/>, which on
        /// entry holds the row just fixed.
        /// </summary>
        private static void my_fix_control_column(List<IwVector3d> rRefInnerRow, List<IwVector3d> rArray2, List<IwVector3d> rRowToFix, int lCount, int lMaxIters)
        {
            int n = Math.Min(lCount, Math.Min(rRefInnerRow.Count, Math.Min(rArray2.Count, rRowToFix.Count)));
            double dShare = 1.0 / (Math.Max(lMaxIters, 0) + 1.0);
            for (int i = 0; i < n; i++)
            {
                IwVector3d vPrev = rArray2[i];
                IwVector3d vToFix = rRowToFix[i];
                IwVector3d vDir = vPrev - rRefInnerRow[i];
                double dLen = (vToFix - vPrev).Length();
                if (vDir.IsZeroVector() || dLen <= IwMath.ZERO_TOLERANCE)
                {
                    rArray2[i] = vToFix;
                    continue;
                }
                IwVector3d vOnLine = vPrev + vDir.Unit() * dLen;
                rArray2[i] = vToFix + (vOnLine - vToFix) * dShare;
            }
            for (int i = n; i < rArray2.Count && i < rRowToFix.Count; i++)
            {
                rArray2[i] = rRowToFix[i];
            }
        }
    }
}
