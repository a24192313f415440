using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwOffsetGeometryCreation
    {
        /// <summary>
        /// The blend that closes the gap between the offsets of the two faces at an edge: where
        /// face 1 was moved away from the side face 2 lies on (the edge is convex towards the
        /// offset), the offset faces separate and are joined by a rolling-ball blend of the offset
        /// distance around the edge (IwBrep.CreateEdgeEdgeBlend, ConstantRadius: cross sections
        /// leaving each offset face along its tangent plane, circular where the configuration is);
        /// otherwise the offset faces meet by extension and trimming and no blend is made. No blend
        /// either for a lamina edge or a missing offset, or when the offset edges already touch.
        /// The blend face takes the surface's natural boundary (rCurves and rOrientations are left
        /// empty); rSelfIntersections is not used by this kind of blend.
        /// </summary>
        public virtual void EdgeuseOffset(IwOffsetExecutive cpOffsetExecutive, IwEdgeuse pEdgeuse, IwEdgeuse pOtherEdgeuse,
            IwEdgeuse pOffsetEdgeuse, IwEdgeuse pOtherOffsetEdgeuse, out IwSurface pBlendSurface,
            List<IwCurve> rCurves, List<IwOrientationType> rOrientations, IwSSIData rSelfIntersections)
        {
            pBlendSurface = null;
            rCurves.Clear();
            rOrientations.Clear();
            if (pEdgeuse == null || pOtherEdgeuse == null || pOffsetEdgeuse == null || pOtherOffsetEdgeuse == null)
            {
                return;
            }
            IwEdge pEdge = pEdgeuse.Edge;
            double dTol = Math.Max(m_dApproximationTol, pEdge.Brep?.Tolerance ?? 0.0);

            // Middle of the original edge, the binormal of the other face there, and the offset of
            // the first face's edge near it.
            double dMid = pEdge.Interval.Evaluate(0.5);
            pOtherEdgeuse.EvaluateBinormal(dMid, false, out IwVector3d vEdgePoint, out IwVector3d vOtherBinormal);
            pOffsetEdgeuse.Edge.ClosestPoint(vEdgePoint, out bool bFound, out double dOffsetParameter, out _);
            pOtherOffsetEdgeuse.Edge.ClosestPoint(vEdgePoint, out bool bOtherFound, out double dOtherParameter, out _);
            if (!bFound || !bOtherFound)
            {
                return;
            }
            pOffsetEdgeuse.Edge.Curve.EvaluatePoint(dOffsetParameter, out IwVector3d vOffsetPoint);
            pOtherOffsetEdgeuse.Edge.Curve.EvaluatePoint(dOtherParameter, out IwVector3d vOtherOffsetPoint);
            if (vOffsetPoint.DistanceBetween(vOtherOffsetPoint) <= dTol)
            {
                return;
            }
            IwVector3d vDisplacement = vOffsetPoint - vEdgePoint;
            if (vDisplacement.Dot(vOtherBinormal) >= 0.0)
            {
                // Concave towards the offset: the offset faces intersect.
                return;
            }

            var blend = new IwEdgeEdgeBlend
            {
                m_lBlendType = (int)IwEdgeEdgeBlend.BlendType.ConstantRadius,
                m_dApproximationTol = m_dApproximationTol,
                m_dAngleTol = GetTangencyTolDegrees(),
            };
            IwBrep pBrep = pOffsetEdgeuse.Edge.Brep;
            pBrep.CreateEdgeEdgeBlend(blend, pOffsetEdgeuse, pOtherOffsetEdgeuse, out pBlendSurface);
        }

        /// <summary>
        /// The part of an intersection curve of the extended offset surfaces that replaces the
        /// offset edge: the curve is valid when both ends of the offset edge lie near it (within
        /// a quarter of the edge's length, at least a hundred tolerances; a curve elsewhere, such
        /// as one along a seam of the extended surfaces, is not), and the trim interval is
        /// between the curve parameters closest to those ends. The UV curves share the 3D curve's
        /// parameterization, so the same interval trims them.
        /// </summary>
        public void TrimExtendedEdge(IwOffsetExecutive cpOffsetExecutive, IwEdgeuse pEdgeuse, IwEdgeuse pOtherEdgeuse,
            IwEdgeuse pOffsetEdgeuse, IwEdgeuse pOtherOffsetEdgeuse, IwCurve p3DCurve, IwCurve pUVCurve1, IwCurve pUVCurve2,
            out bool rbValidCurve, out IwExtent1d? rvNewTrimExtent)
        {
            rbValidCurve = false;
            rvNewTrimExtent = null;
            if (p3DCurve == null || pOffsetEdgeuse == null)
            {
                return;
            }
            IwEdge pOffsetEdge = pOffsetEdgeuse.Edge;
            IwVector3d vStart = pOffsetEdge.StartVertex.Point;
            IwVector3d vEnd = pOffsetEdge.EndVertex.Point;
            double dTol = Math.Max(m_dApproximationTol, pEdgeuse?.Edge.Brep?.Tolerance ?? 0.0);
            double dReach = Math.Max(100.0 * dTol, 0.25 * vStart.DistanceBetween(vEnd));
            IwExtent1d sInterval = p3DCurve.NaturalInterval;
            using var lease = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            double? t0 = ClosestParameter(p3DCurve, sInterval, vStart, dReach, solutions);
            double? t1 = ClosestParameter(p3DCurve, sInterval, vEnd, dReach, solutions);
            if (!t0.HasValue || !t1.HasValue)
            {
                return;
            }
            double dMin = Math.Min(t0.Value, t1.Value);
            double dMax = Math.Max(t0.Value, t1.Value);
            if (dMax - dMin <= 1.0e-10 * (1.0 + sInterval.Length))
            {
                return;
            }
            if (pUVCurve1 != null && !pUVCurve1.NaturalInterval.ContainsValue(dMin) && !pUVCurve1.NaturalInterval.ContainsValue(dMax))
            {
                return;
            }
            if (pUVCurve2 != null && !pUVCurve2.NaturalInterval.ContainsValue(dMin) && !pUVCurve2.NaturalInterval.ContainsValue(dMax))
            {
                return;
            }
            rvNewTrimExtent = new IwExtent1d(dMin, dMax);
            rbValidCurve = true;
        }

        private static double? ClosestParameter(IwCurve pCurve, IwExtent1d sInterval, IwVector3d vPoint, double dReach, List<IwSolution> solutions)
        {
            solutions.Clear();
            pCurve.GlobalPointSolve(sInterval, IwSolverOperationType.Minimize, vPoint, dReach, null, null, IwSolutionRequestedType.Single, solutions);
            if (solutions.Count == 0 || solutions[0].m_vStart.m_dSolutionValue > dReach)
            {
                return null;
            }
            return solutions[0].m_vStart[0];
        }
    }
}
