using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// The bounding planes of the four boundaries of a patch: the plane of each boundary curve
    /// (for a straight boundary, the plane through it that holds the surface normal at its
    /// middle), its normal pointing away from the patch (the patch's middle lies on its negative
    /// side), its tolerance the largest distance of the boundary's samples from it. A boundary
    /// counts as planar when that distance is within a millionth of its size, and as degenerate
    /// when it has (almost) no length.
    /// </summary>
    public partial class IwPatchBoundaryBoundingPlanes
    {
        /// <summary>
        /// Computes the four boundary records; returns true (no planes) only without a surface.
        /// </summary>
        private bool ComputeBoundingPlanes()
        {
            if (m_pSurface == null)
                return true;
            IwVector2d mid = m_sUVDomain.Mid;
            IwVector3d patchMiddle = m_pSurface.EvaluatePoint(mid);
            IwExtent3d? patchBox = m_pSurface.CalculateBoundingBox(m_sUVDomain);
            double patchSize = patchBox?.DiagonalVector.Length() ?? 1.0;

            for (int index = 0; index < 4; index++)
            {
                ref Data data = ref this[index];
                data = default;
                CreateBoundaryCurveForIndex(index, out IwCurve boundary);
                // The boundary's interval is the domain's side.
                bool alongU = index == 0 || index == 2;
                var interval = alongU ? new IwExtent1d(m_sUVDomain.Min.x, m_sUVDomain.Max.x) : new IwExtent1d(m_sUVDomain.Min.y, m_sUVDomain.Max.y);
                IwExtent1d natural = boundary.NaturalInterval;
                interval = new IwExtent1d(Math.Max(interval.Min, natural.Min), Math.Min(interval.Max, natural.Max));
                if (interval.Length < 0.0)
                    interval = natural;

                const int samples = 32;
                var points = new List<IwVector3d>(samples + 1);
                double length = 0.0;
                for (int i = 0; i <= samples; i++)
                {
                    boundary.EvaluatePoint(interval.Evaluate((double)i / samples), out IwVector3d p);
                    if (i > 0)
                        length += p.DistanceBetween(points[^1]);
                    points.Add(p);
                }
                if (length <= 1e-10 * (1.0 + patchSize))
                {
                    data.IsBoundaryCurveDegenerate = true;
                    continue;
                }

                IwVector3d basePoint, normal;
                IwGeometryUtilities.BestFitLine(points, out IwVector3d linePoint, out IwVector3d lineDirection);
                double lineDeviation = 0.0;
                foreach (var p in points)
                {
                    IwVector3d offset = p - linePoint;
                    lineDeviation = Math.Max(lineDeviation, (offset - lineDirection * offset.Dot(lineDirection)).Length());
                }
                if (lineDeviation <= 1e-9 * (1.0 + length))
                {
                    // A straight boundary: the plane through it holding the surface normal.
                    var boundaryMid = alongU ? new IwVector2d(mid.x, index == 0 ? m_sUVDomain.Min.y : m_sUVDomain.Max.y)
                        : new IwVector2d(index == 3 ? m_sUVDomain.Min.x : m_sUVDomain.Max.x, mid.y);
                    m_pSurface.EvaluateNormal(boundaryMid, true, true, out IwVector3d surfaceNormal);
                    normal = lineDirection.CrossProduct(surfaceNormal);
                    if (!(normal.Length() > 1e-12))
                        continue;
                    normal = normal.Unit();
                    basePoint = linePoint;
                }
                else
                {
                    if (!IwGeometryUtilities.BestFitPlane(points, null, out normal, out basePoint))
                        continue;
                    normal = normal.Unit();
                }

                double deviation = 0.0;
                foreach (var p in points)
                    deviation = Math.Max(deviation, Math.Abs((p - basePoint).Dot(normal)));
                if (deviation > 1e-6 * (1.0 + length))
                    continue;

                // The patch's middle (or, when it lies in the plane, a point a little inside the
                // patch from the boundary's middle) decides the outward side.
                double side = (patchMiddle - basePoint).Dot(normal);
                if (Math.Abs(side) <= deviation + 1e-12 * (1.0 + patchSize))
                {
                    var boundaryMid = alongU ? new IwVector2d(mid.x, index == 0 ? m_sUVDomain.Min.y : m_sUVDomain.Max.y)
                        : new IwVector2d(index == 3 ? m_sUVDomain.Min.x : m_sUVDomain.Max.x, mid.y);
                    var inside = new IwVector2d(boundaryMid.x + 0.01 * (mid.x - boundaryMid.x), boundaryMid.y + 0.01 * (mid.y - boundaryMid.y));
                    side = (m_pSurface.EvaluatePoint(inside) - basePoint).Dot(normal);
                }
                if (side > 0.0)
                    normal = -normal;

                data.BasePoint = basePoint;
                data.NormalVector = normal;
                data.PlaneTolerance = Math.Max(deviation, 1e-12 * (1.0 + patchSize));
                data.IsBoundaryCurvePlanar = true;
            }
            m_bPlanesComputed = true;
            return false;
        }
    }
}
