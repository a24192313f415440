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
            if (vDisplacement.Dot(vOtherBinormal) >= 0.0 || cpOffsetExecutive.ExtendConvexEdgesFlag)
            {
                // Concave towards the offset, or an extended offset: the offset faces meet along
                // the intersection of their extended surfaces (MateEdges; where that gives no
                // curve near the edge, the original trim extended onto them, ExtendTrimEdges),
                // and each face takes the domain of its new trims.
                try
                {
                    MateEdges(cpOffsetExecutive, pEdgeuse, pOtherEdgeuse, pOffsetEdgeuse, pOtherOffsetEdgeuse);
                }
                catch (NullReferenceException)
                {
                    ExtendTrimEdges(cpOffsetExecutive, pEdgeuse, pOtherEdgeuse, pOffsetEdgeuse, pOtherOffsetEdgeuse);
                }
                foreach (IwEdgeuse pUse in new[] { pOffsetEdgeuse, pOtherOffsetEdgeuse })
                {
                    IwExtent2d vDomain = new IwExtent2d();
                    cpOffsetExecutive.GetCreateExtendedSurface(pUse.Face.Surface, ref vDomain, out IwSurface pExtended);
                    UpdateFaceSurfaceDomain(pUse.Face, pExtended);
                }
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
        /// a quarter of the edge's length, at least a hundred tolerances and five offset
        /// distances, as far as the surfaces are extended; a curve elsewhere, such as one along a
        /// seam of the extended surfaces, is not). Each end of the trim interval is the corner
        /// there, where the curve meets the extended surface of the third offset face at the
        /// original vertex (CornerParameter; in a rounded offset only where that shortens the
        /// edge), else the curve parameter closest to the offset edge's end. The UV curves share
        /// the 3D curve's parameterization, so the same interval trims them.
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
            // The ends of the offset edge's own curve: a vertex the mate of the face's other edge
            // there has already moved lies at that mate's end, not at this edge's.
            pOffsetEdge.Curve.EvaluatePoint(pOffsetEdge.Interval.Min, out IwVector3d vStart);
            pOffsetEdge.Curve.EvaluatePoint(pOffsetEdge.Interval.Max, out IwVector3d vEnd);
            double dTol = Math.Max(m_dApproximationTol, pEdgeuse?.Edge.Brep?.Tolerance ?? 0.0);
            double dReach = Math.Max(Math.Max(100.0 * dTol, 0.25 * vStart.DistanceBetween(vEnd)), 5.0 * Math.Abs(m_dOffsetDistance));
            IwExtent1d sInterval = p3DCurve.NaturalInterval;
            using var lease = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            double? t0 = ClosestParameter(p3DCurve, sInterval, vStart, dReach, solutions);
            double? t1 = ClosestParameter(p3DCurve, sInterval, vEnd, dReach, solutions);
            if (!t0.HasValue || !t1.HasValue)
            {
                return;
            }
            if (pEdgeuse != null)
            {
                // The offset edge runs along the original edge, so its start is the offset of
                // the original end it runs away from (the nearer vertex need not be: a notch's
                // corners move diagonally by more than its edges are long).
                bool bAlong = (vEnd - vStart).Dot(pEdgeuse.Edge.EndVertex.Point - pEdgeuse.Edge.StartVertex.Point) >= 0.0;
                // In a rounded offset a corner beyond the edge's end lies where the third face
                // moved away from the edge; the blends joining it to the two faces close that
                // end, so the edge keeps its own end there.
                double? c0 = CornerParameter(cpOffsetExecutive, bAlong ? pEdgeuse.Edge.StartVertex : pEdgeuse.Edge.EndVertex, pOffsetEdgeuse, pOtherOffsetEdgeuse, p3DCurve, vStart, dReach, dTol, solutions);
                double? c1 = CornerParameter(cpOffsetExecutive, bAlong ? pEdgeuse.Edge.EndVertex : pEdgeuse.Edge.StartVertex, pOffsetEdgeuse, pOtherOffsetEdgeuse, p3DCurve, vEnd, dReach, dTol, solutions);
                double s0 = t0.Value, s1 = t1.Value;
                if (c0.HasValue && (cpOffsetExecutive.ExtendConvexEdgesFlag || (c0.Value - s0) * (s1 - s0) >= 0.0)) t0 = c0;
                if (c1.HasValue && (cpOffsetExecutive.ExtendConvexEdgesFlag || (c1.Value - s1) * (s0 - s1) >= 0.0)) t1 = c1;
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

        /// <summary>
        /// The parameter of the corner on the curve at the offset edge's end vEnd: where the
        /// curve meets the extended surface of another offset face at the original vertex there
        /// (pVertex, the offset faces are found through the offsets of the edgeuses at the
        /// vertex), nearest to vEnd; at a vertex of four faces the curve may run parallel to one
        /// of the two others. Null where the vertex has no other offset face, or the curve does
        /// not meet one within dReach of vEnd.
        /// </summary>
        private static double? CornerParameter(IwOffsetExecutive cpOffsetExecutive, IwVertex pVertex, IwEdgeuse pOffsetEdgeuse,
            IwEdgeuse pOtherOffsetEdgeuse, IwCurve p3DCurve, IwVector3d vEnd, double dReach, double dTol, List<IwSolution> solutions)
        {
            var surfaces = new List<IwSurface>();
            var edges = new List<IwEdge>();
            var edgeuses = new List<IwEdgeuse>();
            pVertex.GetEdges(edges);
            foreach (IwEdge pEdge in edges)
            {
                pEdge.GetEdgeuses(edgeuses);
                foreach (IwEdgeuse pUse in edgeuses)
                {
                    IwFace pFace = cpOffsetExecutive.GetOffsetEdgeuse(pUse)?.Face;
                    if (pFace != null && pFace != pOffsetEdgeuse.Face && pFace != pOtherOffsetEdgeuse?.Face && !surfaces.Contains(pFace.Surface))
                    {
                        surfaces.Add(pFace.Surface);
                    }
                }
            }
            IwExtent1d sInterval = p3DCurve.NaturalInterval;
            IwVector3d? vCorner = null;
            foreach (IwSurface pSurface in surfaces)
            {
                IwExtent2d vDomain = new IwExtent2d();
                cpOffsetExecutive.GetCreateExtendedSurface(pSurface, ref vDomain, out IwSurface pExtended);
                pExtended.GlobalCurveIntersect(vDomain, p3DCurve, sInterval, dTol, solutions);
                foreach (IwSolution solution in solutions)
                {
                    IwVector3d vPoint = pExtended.EvaluatePoint(new IwVector2d(solution.m_vStart[1], solution.m_vStart[2]));
                    if (vPoint.DistanceBetween(vEnd) <= dReach && (!vCorner.HasValue || vPoint.DistanceBetween(vEnd) < vCorner.Value.DistanceBetween(vEnd)))
                    {
                        vCorner = vPoint;
                    }
                }
            }
            return vCorner.HasValue ? ClosestParameter(p3DCurve, sInterval, vCorner.Value, dReach, solutions) : null;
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
