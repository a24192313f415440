using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwCurveClass
    {
        /// <summary>
        /// Adds the crossings and overlaps of the curve with the edges: a crossing becomes an edge
        /// break at the curve parameter (with the edge parameter), an overlap an edge interval, as
        /// InsertCurveClassSolutions does. Hits count within this curve's tolerance plus the edge
        /// tolerance. With bUseProjection, a closest approach farther than that is still taken
        /// when both closest points project onto the same point of crSurface (within the same
        /// tolerance, at most 1000 times the edge tolerance apart in space), as IntersectVertices
        /// does for vertices; the projection uses pTempSurface, or a copy of crSurface made once.
        /// An overlap with a seam edge of crSurface is kept like any other (whatever
        /// bClassifySeamCurve): a curve running along the seam lies on that edge, not inside the face.
        /// </summary>
        public virtual void IntersectEdges(List<IwEdge> crEdges, IwSurface crSurface, bool bUseProjection = false,
            IwSurface pTempSurface = null, bool bClassifySeamCurve = false)
        {
            IwSurface pProjectionSurface = pTempSurface;
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions))
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSurfaceSolutions))
            {
                for (int i = 0; i < crEdges.Count; i++)
                {
                    IwEdge pEdge = crEdges[i];
                    IwAssert.NotNull(pEdge);
                    double dTol = m_dTolerance + pEdge.Tolerance;
                    IwExtent3d? sEdgeBox = pEdge.CalculateBoundingBox(false, true);
                    double dReach = bUseProjection ? dTol + pEdge.Tolerance * 1000.0 : dTol;
                    if (sEdgeBox.HasValue && m_bboxOf3DCurve.AreDisjoint(sEdgeBox.Value, dReach))
                    {
                        continue;
                    }

                    rSolutions.Clear();
                    m_cpCurve.GlobalCurveIntersect(m_vInterval, pEdge.Curve, pEdge.Interval, dTol, rSolutions);
                    if (rSolutions.Count == 0 && bUseProjection && crSurface != null)
                    {
                        // The closest approach, accepted when both ends land on the same surface
                        // point.
                        m_cpCurve.GlobalCurveSolve(m_vInterval, pEdge.Curve, pEdge.Interval, IwSolverOperationType.Minimize,
                            dReach, null, null, IwSolutionRequestedType.Single, rSolutions);
                        for (int j = rSolutions.Count - 1; j >= 0; j--)
                        {
                            IwSolution sSolution = rSolutions[j];
                            bool bKeep = sSolution.m_eSolutionType == IwSolutionType.SingleValue
                                && sSolution.m_vStart.m_dSolutionValue <= dReach;
                            if (bKeep)
                            {
                                if (pProjectionSurface == null)
                                {
                                    crSurface.Copy(out pProjectionSurface);
                                }
                                m_cpCurve.EvaluatePoint(sSolution.m_vStart[0], out IwVector3d vCurvePoint);
                                pEdge.Curve.EvaluatePoint(sSolution.m_vStart[1], out IwVector3d vEdgePoint);
                                bKeep = ProjectsToSamePoint(pProjectionSurface, vCurvePoint, vEdgePoint, dTol, rSurfaceSolutions);
                            }
                            if (!bKeep)
                            {
                                rSolutions.RemoveAt(j);
                            }
                        }
                    }
                    if (rSolutions.Count == 0)
                    {
                        continue;
                    }

                    InsertCurveClassSolutions(this, rSolutions, pEdge);
                }
            }
        }

        /// <summary>
        /// Whether the two points drop onto the surface at points within dTolerance of each other.
        /// </summary>
        private static bool ProjectsToSamePoint(IwSurface pSurface, in IwVector3d crPoint1, in IwVector3d crPoint2,
            double dTolerance, List<IwSolution> rScratch)
        {
            rScratch.Clear();
            pSurface.GlobalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, crPoint1, dTolerance, null,
                IwSolutionRequestedType.Single, rScratch);
            if (rScratch.Count == 0)
            {
                return false;
            }
            pSurface.EvaluatePoint(new IwVector2d(rScratch[0].m_vStart[0], rScratch[0].m_vStart[1]), out IwVector3d vOnSurface1);
            rScratch.Clear();
            pSurface.GlobalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, crPoint2, dTolerance, null,
                IwSolutionRequestedType.Single, rScratch);
            if (rScratch.Count == 0)
            {
                return false;
            }
            pSurface.EvaluatePoint(new IwVector2d(rScratch[0].m_vStart[0], rScratch[0].m_vStart[1]), out IwVector3d vOnSurface2);
            return vOnSurface1.DistanceBetween(vOnSurface2) <= dTolerance;
        }
    }
}
