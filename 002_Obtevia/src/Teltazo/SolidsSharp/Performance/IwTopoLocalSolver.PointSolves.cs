/*
 * Matches the solver's query point against one vertex or one face for the shared topology solver,
 * whose operation, tolerance, target distance and ray vectors drive each solve. For a vertex the
 * distance is computed here and filtered by operation; for a face the face's own global point
 * solve or line intersection does the work. Both methods order the point's vertex, when there is
 * one, and the other object by m_bSwapOrder, then add every answer to the solver sorted by
 * solution value.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
  internal partial class IwTLSPointVertex
  {
    /// <summary>
    /// The query point against a vertex: the distance between them (for RayFire the distance
    /// along the ray when the vertex lies on it), with no parameters. The objects follow the
    /// swap order as IwTLSPointCurve orders them.
    /// </summary>
    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
      IwVertex pVertex = (m_bSwapOrder ? pObj1 : pObj2) as IwVertex;
      // The point's own vertex is never reported as an answer against itself.
      if (pVertex == null || pVertex == m_pPointVertex)
        return;
      IwVector3d vVertexPoint = pVertex.Point;
      double dTolerance = m_rTopologySolver.m_d3dTolerance;
      double dValue = m_vPoint.DistanceBetween(vVertexPoint);
      // Operations not listed here, such as Minimize or Maximize, keep the plain distance with no
      // filtering and leave pruning to the solver.
      switch (m_rTopologySolver.m_eSolverOperation)
      {
        case IwSolverOperationType.Intersect:
          // The looser of the two tolerances applies: with a solver tolerance of 1e-6 and a vertex
          // tolerance of 1e-4, a vertex 5e-5 away still counts as a hit.
          if (dValue > Math.Max(dTolerance, pVertex.Tolerance))
            return;
          break;
        case IwSolverOperationType.AtGivenDistance:
          if (Math.Abs(dValue - m_rTopologySolver.m_dAtDistance) > dTolerance)
            return;
          break;
        case IwSolverOperationType.RayFire:
          {
            IwVector3d[] vectors = m_rTopologySolver.m_cpOptVectors;
            if (vectors == null || vectors.Length == 0 || vectors[0].LengthSquared() < 1e-300)
              return;
            IwVector3d vRay = vectors[0] / vectors[0].Length();
            // t is the vertex's projection onto the unit ray; for a start at the origin, ray
            // (2,0,0) and vertex (3,1e-5,0), t = 3 and the vertex lies 1e-5 off the ray.
            double t = (vVertexPoint - m_vPoint).Dot(vRay);
            if (t < -dTolerance || (m_vPoint + vRay * t).DistanceBetween(vVertexPoint) > Math.Max(dTolerance, pVertex.Tolerance))
              return;
            // A vertex just behind the start, within tolerance, is reported at distance zero.
            dValue = Math.Max(t, 0.0);
            break;
          }
      }
      IwSolution sSolution = default;
      int lCount = 0;
      // lCount ends at 1 without a point vertex, else 2, and becomes m_lNumObjects.
      if (!m_bSwapOrder)
      {
        if (m_pPointVertex != null)
          sSolution.m_apObjects[lCount++] = m_pPointVertex;
        sSolution.m_apObjects[lCount++] = pVertex;
      }
      else
      {
        sSolution.m_apObjects[lCount++] = pVertex;
        if (m_pPointVertex != null)
          sSolution.m_apObjects[lCount++] = m_pPointVertex;
      }
      sSolution.m_lNumObjects = lCount;
      sSolution.m_lNumVariables = 0;
      sSolution.m_eSolutionType = IwSolutionType.SingleValue;
      sSolution.m_vStart.m_dSolutionValue = dValue;
      m_rTopologySolver.AddSortedSolution(sSolution, IwSortKeyType.BySolutionValue);
    }
  }

  internal partial class IwTLSPointFace
  {
    /// <summary>
    /// The query point against a face: the face's own global point solve (its boundary taken
    /// into account when m_bIntersectFaceBoundary), or for RayFire its line intersection along
    /// the ray; the answers are added with the objects in swap order, signed values turned to
    /// the caller's side as IwTLSPointCurve does.
    /// </summary>
    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
      IwFace pFace = (m_bSwapOrder ? pObj1 : pObj2) as IwFace;
      if (pFace == null)
        return;
      IwSolution sSwapIt = default;
      int lCount = 0;
      if (!m_bSwapOrder)
      {
        if (m_pPointVertex != null)
          sSwapIt.m_apObjects[lCount++] = m_pPointVertex;
        sSwapIt.m_apObjects[lCount++] = pFace;
      }
      else
      {
        sSwapIt.m_apObjects[lCount++] = pFace;
        if (m_pPointVertex != null)
          sSwapIt.m_apObjects[lCount++] = m_pPointVertex;
      }

      IwSolverOperationType eOperation = m_rTopologySolver.m_eSolverOperation;
      // For signed operations, swapping the objects negates every value so that its sign still
      // reads from the caller's object order.
      double dSignedMultiplier = m_bSwapOrder && m_rTopologySolver.m_eOperationCategory == IwOperationCategory.OperationSigned ? -1.0 : 1.0;
      using var rCheckoutSolutions = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> rSolutions);
      if (eOperation == IwSolverOperationType.RayFire)
      {
        IwVector3d[] vectors = m_rTopologySolver.m_cpOptVectors;
        if (vectors == null || vectors.Length == 0)
          return;
        pFace.GlobalLineIntersect(m_vPoint, vectors[0], null, true, m_rTopologySolver.m_d3dTolerance, rSolutions, m_bIntersectFaceBoundary);
      }
      else
      {
        // Only AtGivenDistance passes a target distance to the face solve.
        double? dTarget = eOperation == IwSolverOperationType.AtGivenDistance ? m_rTopologySolver.m_dAtDistance : null;
        pFace.GlobalPointSolve(eOperation, m_vPoint, m_rTopologySolver.m_d3dTolerance, dTarget,
          m_rTopologySolver.m_eSolutionRequested, rSolutions, m_bIntersectFaceBoundary);
      }
      for (int ii = 0; ii < rSolutions.Count; ii++)
      {
        IwSolution sSolution = rSolutions[ii];
        // Only the first lCount object slots are meaningful; slot 1 stays unset when there is no
        // point vertex.
        sSolution.m_apObjects[0] = sSwapIt.m_apObjects[0];
        sSolution.m_apObjects[1] = sSwapIt.m_apObjects[1];
        sSolution.m_lNumObjects = lCount;
        sSolution.m_vStart.m_dSolutionValue = dSignedMultiplier * sSolution.m_vStart.m_dSolutionValue;
        // A range answer has its end value negated as well, keeping both ends on the same side.
        if (sSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
          sSolution.m_vEnd.m_dSolutionValue = dSignedMultiplier * sSolution.m_vEnd.m_dSolutionValue;
        m_rTopologySolver.AddSortedSolution(sSolution, IwSortKeyType.BySolutionValue);
      }
    }
  }
}
