/*
 * Solves an edge against a surface for the topology solver. It either intersects the edge's curve
 * with the surface, or runs the solver's other operation over the edge interval and the surface's
 * UV domain, then adds each resulting solution to the solver's sorted collection.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System.Collections.Generic;

namespace OblaVio.Solvers
{
  public class TLSEdgeSurface : TLSSurface
  {
    public TLSEdgeSurface(IwTopologySolver rTopologySolver) : base(rTopologySolver) { }

    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
      // Projected operations are not handled here, and the edge must come first in the pair.
      IwAssert.IsTrue(!m_rTopologySolver.m_bProjectedOperation);
      IwAssert.IsTrue(pObj1 is IwEdge);
      IwAssert.IsTrue(pObj2 is IwSurface);
      IwAssert.IsTrue(!m_bSwapOrder);

      IwEdge rEdge = (IwEdge)pObj1;
      IwAssert.NotNull(rEdge);
      // The null checks back up the asserts, so a bad pair returns without adding any solutions.
      if (rEdge == null) return;

      IwSurface srf = pObj2 as IwSurface;
      IwAssert.NotNull(srf);
      if (srf == null) return;

      double tmp = double.MaxValue;
      // Seeds with double.MaxValue and receives the solver's current best answer; that bound is
      // passed only to GlobalCurveSolve, not to the intersection.
      m_rTopologySolver.GetBestAnswerSoFar(tmp, out tmp);

      using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> pSolutionsTmp))
      using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> pSolutions))
      {
        if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.Intersect)
        {
          Surface.GlobalCurveIntersect(UVDomain, rEdge.Curve, rEdge.Interval, m_rTopologySolver.m_d3dTolerance, pSolutions);
        }
        else
        {
          IwVector3d[] vOptimizationVectors = m_rTopologySolver.m_cpOptVectors;
          Surface.GlobalCurveSolve(UVDomain, rEdge.Curve, rEdge.Interval, m_rTopologySolver.m_eSolverOperation, m_rTopologySolver.m_d3dTolerance, tmp, vOptimizationVectors, IwSolutionRequestedType.All, pSolutions);
        }

        for (int i = 0; i < pSolutions.Count; i++)
        {
          IwSolution pSolution = pSolutions[i];
          // Each solution records the edge and the passed surface as its two objects, while the
          // search itself ran on the inherited Surface and UVDomain.
          pSolution.m_apObjects[0] = rEdge;
          pSolution.m_apObjects[1] = srf;
          pSolution.m_lNumObjects = 2;
          pSolution.m_lNumVariables = 3;

          // Sorted insertion by solution value keeps results ranked in the shared solver; nothing
          // stays in the pooled lists after the using block.
          m_rTopologySolver.AddSortedSolution(pSolution, IwSortKeyType.BySolutionValue);
        }
      }
    }
  }
}
