/*
 * Runs a local solve between two topology objects and feeds the answers into a shared topology
 * solver. For the point-curve case, SolveIt reads the point and optional vertex stored by SetPoint
 * and SetPointVertex, solves against the curve over m_vInterval, and tags each answer with the
 * point vertex and the curve, or its owner. The swap flag sets the order of those objects and how
 * signs are handled. Each answer is then added to the topology solver sorted by value.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;

namespace Teltazo.SolidsSharp.Performance
{
  public abstract class IwTopoLocalSolver
  {
    public IwTopologySolver m_rTopologySolver;
    /// <summary>
    /// When true, the curve is the first object and the point the second. This reverses the object
    /// order in SolveIt and flips directions or signs for signed operations.
    /// </summary>
    public bool m_bSwapOrder;
    internal abstract void SolveIt(IwAObject pObj1, IwAObject pObj2);
    internal IwTopoLocalSolver(IwTopologySolver rTopologySolver, bool bSwapOrder)
    {
      this.m_rTopologySolver = rTopologySolver;
      this.m_bSwapOrder = bSwapOrder;
    }
  }
  internal abstract class IwTLSPoint : IwTopoLocalSolver
  {
    internal IwTLSPoint(IwTopologySolver rTopologySolver, bool bSwapOrder)
      : base(rTopologySolver, bSwapOrder)
    {
      this.m_pPointVertex = null;
    }

    internal void SetPoint(IwVector3d crPoint)
    {
      this.m_vPoint = crPoint;
    }

    internal void SetPointVertex(IwVertex pPointVertex)
    {
      this.m_pPointVertex = pPointVertex;
    }

    public IwVector3d m_vPoint;

    public IwVertex m_pPointVertex;
  }
  internal class IwTLSPointCurve : IwTLSPoint
  {
    internal IwTLSPointCurve(IwTopologySolver rTopologySolver, bool bSwapOrder)
      : base(rTopologySolver, bSwapOrder)
    {
      this.m_pCurveOwner = null;
      this.m_pSurfaceCurve = null;
    }

    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
      // sSwapIt only collects the tagging objects in output order. lCount ends as 1 or 2, because
      // the vertex is optional.
      IwSolution sSwapIt = default(IwSolution);
      sSwapIt.m_apObjects[0] = null;
      sSwapIt.m_apObjects[1] = null;
      IwCurve pCurve;
      int lCount = 0;

      if (!this.m_bSwapOrder)
      {
        pCurve = pObj2 as IwCurve;
        if (this.m_pPointVertex != null)
        {
          sSwapIt.m_apObjects[lCount++] = this.m_pPointVertex;
        }
        if (this.m_pCurveOwner != null)
        {
          sSwapIt.m_apObjects[lCount++] = this.m_pCurveOwner;
        }
        else
        {
          sSwapIt.m_apObjects[lCount++] = pCurve;
        }
      }
      else
      {
        pCurve = pObj1 as IwCurve;
        if (this.m_pCurveOwner != null)
        {
          sSwapIt.m_apObjects[lCount++] = this.m_pCurveOwner;
        }
        else
        {
          sSwapIt.m_apObjects[lCount++] = pCurve;
        }
        if (this.m_pPointVertex != null)
        {
          sSwapIt.m_apObjects[lCount++] = this.m_pPointVertex;
        }
      }

      double dBestSolutionValue = 1.7976931348623158e+307;
      // The best value the topology solver returns here is passed on as the cutoff for the curve's
      // point solve.
      this.m_rTopologySolver.GetBestAnswerSoFar(dBestSolutionValue, out dBestSolutionValue);
      double dSignedMultiplier = 1.0;
      IwVector3d[] sVectors = this.m_rTopologySolver.m_cpOptVectors;
      IwVector3d[] sSwappedOptVectors = new IwVector3d[4];
      // With the order swapped, a signed directed minimize reverses the first optimization vector,
      // and only slot 0 of the copy is filled. Other signed operations flip the sign of the cutoff
      // and of every answer instead. For example, a best of 2.0 goes to the curve solve as -2.0,
      // and each answer value is multiplied by -1 on the way back.
      if (this.m_bSwapOrder && this.m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
      {
        sSwappedOptVectors[0] = -this.m_rTopologySolver.m_cpOptVectors[0];
        sVectors = sSwappedOptVectors;
      }
      else if (this.m_bSwapOrder && this.m_rTopologySolver.m_eOperationCategory == IwOperationCategory.OperationSigned)
      {
        dSignedMultiplier = -1.0 * dSignedMultiplier;
      }
      dBestSolutionValue *= dSignedMultiplier;

      using var rCheckoutSolutions = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> rSolutions);
      pCurve.GlobalPointSolve(this.m_vInterval, this.m_rTopologySolver.m_eSolverOperation, this.m_vPoint, this.m_rTopologySolver.m_d3dTolerance, dBestSolutionValue, sVectors, IwSolutionRequestedType.All, rSolutions);
      for (int ii = 0; ii < rSolutions.Count; ii++)
      {
        IwSolution sSolution = rSolutions[ii];
        sSolution.m_lNumVariables = 1;
        // With a surface curve, the curve parameter is replaced by the x and y of that curve's
        // point at it, so the answer has two variables instead of one.
        if (this.m_pSurfaceCurve != null)
        {
          IwVector3d vSurfaceCurvePt = new IwVector3d();
          this.m_pSurfaceCurve.EvaluatePoint(sSolution.m_vStart[0], out vSurfaceCurvePt);
          sSolution.m_vStart[0] = vSurfaceCurvePt.x;
          sSolution.m_vStart[1] = vSurfaceCurvePt.y;
          sSolution.m_lNumVariables = 2;
        }
        // Every answer gets the same one or two objects, in the order chosen above.
        sSolution.m_apObjects[0] = sSwapIt.m_apObjects[0];
        sSolution.m_apObjects[1] = sSwapIt.m_apObjects[1];
        sSolution.m_lNumObjects = lCount;
        sSolution.m_vStart.m_dSolutionValue = dSignedMultiplier * sSolution.m_vStart.m_dSolutionValue;
        // A range answer also carries an end value, which needs the same sign flip.
        if (sSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
        {
          sSolution.m_vEnd.m_dSolutionValue = dSignedMultiplier * sSolution.m_vEnd.m_dSolutionValue;
        }

        this.m_rTopologySolver.AddSortedSolution(sSolution, IwSortKeyType.BySolutionValue);
      }
    }

    internal IwAObject m_pCurveOwner;

    internal IwExtent1d m_vInterval;

    internal IwCurve m_pSurfaceCurve;
  }
  internal partial class IwTLSPointFace : IwTLSPoint
  {
    internal IwTLSPointFace(IwTopologySolver rTopologySolver, bool bSwapOrder)
      : base(rTopologySolver, bSwapOrder)
    {
      // Without an explicit choice, the face boundary is included.
      this.m_bIntersectFaceBoundary = true;
    }

    internal IwTLSPointFace(IwTopologySolver rTopologySolver, bool bSwapOrder, bool bIntersectFaceBoundary)
      : base(rTopologySolver, bSwapOrder)
    {
      this.m_bIntersectFaceBoundary = bIntersectFaceBoundary;
    }

    public bool m_bIntersectFaceBoundary;
  }
}
