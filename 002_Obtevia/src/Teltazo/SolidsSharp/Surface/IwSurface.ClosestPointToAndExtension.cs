using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    public abstract partial class IwSurface
    {
        /// <summary>
        /// The point of the surface closest to the point: over the natural domain when
        /// bWithinDomain, otherwise over the unbounded domain of an analytic surface (the natural
        /// one for others). Null when the solve finds nothing.
        /// </summary>
        public IwVector3d? ClosestPointTo(IwVector3d point, bool bWithinDomain)
        {
            IwExtent2d domain = !bWithinDomain && this is IwAnalyticSurface analytic ? analytic.GetUnboundDomain() : NaturalUVDomain;
            using var pooled = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            GlobalPointSolve(domain, IwSolverOperationType.Minimize, point, 1e-8, null, IwSolutionRequestedType.Single, solutions);
            if (solutions.Count == 0)
                return null;
            return EvaluatePoint(new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]));
        }

        /// <summary>
        /// Grows the domain of an analytic surface so the parameters of the points (their
        /// inversions, near the current domain) lie inside it; the STEP domain is adjusted to the
        /// union. Other surfaces cannot grow in place: their domain already holds every point that
        /// drops onto them, and they are left as they are.
        /// </summary>
        public void ExtendToIncludePoints(List<IwVector3d> points)
        {
            if (points == null || points.Count == 0 || this is not IwAnalyticSurface analytic)
                return;
            IwPeriodicUVDomain current = PeriodicUVDomain;
            IwExtent2d domain = NaturalUVDomain;
            double minU = domain.Min.x, maxU = domain.Max.x, minV = domain.Min.y, maxV = domain.Max.y;
            IwExtent2d unbound = analytic.GetUnboundDomain();
            foreach (IwVector3d p in points)
            {
                analytic.STEPInversion(current, p, 1e-8, out IwVector2d uv, out _);
                uv = unbound.ClampPoint2d(uv);
                minU = Math.Min(minU, uv.x);
                maxU = Math.Max(maxU, uv.x);
                minV = Math.Min(minV, uv.y);
                maxV = Math.Max(maxV, uv.y);
            }
            // A periodic direction never grows past one period.
            if (current.UPeriod is double pu && maxU - minU > pu)
                maxU = minU + pu;
            if (current.VPeriod is double pv && maxV - minV > pv)
                maxV = minV + pv;
            var grown = new IwExtent2d(new IwVector2d(minU, minV), new IwVector2d(maxU, maxV));
            if (grown.IsContainedBy(domain, 0.0))
                return;
            AdjustSTEPUVDomain(grown);
        }
    }
}
