using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwSimple2DLineOrPoint
    {
        /// <summary>
        /// Whether the ray (start + t vector, t &gt;= 0, in the XY plane) passes within this
        /// object's tolerance of it; rdParameter is the ray parameter of the nearest such point
        /// (for a segment the crossing, or the nearest approach of a touching segment).
        /// </summary>
        public bool DoesIntersectRay(IwVector3d crRayStart, IwVector3d crRayVector, out double rdParameter)
        {
            rdParameter = 0.0;
            double vx = crRayVector.x, vy = crRayVector.y;
            double dLengthSq = vx * vx + vy * vy;
            if (dLengthSq <= 0.0)
                return false;
            double dParamTol = m_tolerance / Math.Sqrt(dLengthSq);
            double my_distance_to_ray(in IwVector3d p, out double t)
            {
                t = Math.Max(0.0, ((p.x - crRayStart.x) * vx + (p.y - crRayStart.y) * vy) / dLengthSq);
                double dx = crRayStart.x + vx * t - p.x, dy = crRayStart.y + vy * t - p.y;
                return Math.Sqrt(dx * dx + dy * dy);
            }
            if (m_singlePoint)
            {
                if (my_distance_to_ray(m_startPoint, out double tPoint) > m_tolerance)
                    return false;
                rdParameter = tPoint;
                return true;
            }
            double ex = m_endPoint.x - m_startPoint.x, ey = m_endPoint.y - m_startPoint.y;
            double dDenominator = vx * ey - vy * ex;
            double wx = m_startPoint.x - crRayStart.x, wy = m_startPoint.y - crRayStart.y;
            if (Math.Abs(dDenominator) > 1e-14 * Math.Sqrt(dLengthSq * (ex * ex + ey * ey)))
            {
                double t = (wx * ey - wy * ex) / dDenominator;
                double s = (wx * vy - wy * vx) / dDenominator;
                double dSegTol = m_tolerance / Math.Sqrt(ex * ex + ey * ey);
                if (t >= -dParamTol && s >= -dSegTol && s <= 1.0 + dSegTol)
                {
                    rdParameter = Math.Max(0.0, t);
                    return true;
                }
            }
            // Touching within tolerance at an end of the segment.
            bool bHit = false;
            double dBest = double.MaxValue;
            foreach (var p in new[] { m_startPoint, m_endPoint })
            {
                if (my_distance_to_ray(p, out double tEnd) <= m_tolerance && tEnd < dBest)
                {
                    dBest = tEnd;
                    bHit = true;
                }
            }
            if (bHit)
                rdParameter = dBest;
            return bHit;
        }
    }
}
