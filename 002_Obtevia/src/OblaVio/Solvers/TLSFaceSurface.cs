/*
 * Solves a face against a surface for the topology solver, in one of two ways. For projected
 * operations it extracts the face's silhouette curves along the solver's optimization vectors and
 * solves each as a curve-versus-face problem. Otherwise it runs a global surface-surface solve
 * between the face's surface and this solver's surface, then adds each solution to the solver's
 * sorted collection.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System.Collections.Generic;

namespace OblaVio.Solvers
{
  public class TLSFaceSurface : TLSSurface
  {
    public TLSFaceSurface(IwTopologySolver rTopologySolver) : base(rTopologySolver) { }

    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
      IwAssert.IsTrue(pObj1 is IwFace);
      IwAssert.IsTrue(pObj2 is IwSurface);
      IwAssert.IsTrue(!m_bSwapOrder);

      IwFace rFace = (IwFace)pObj1;

      // The face's brep is expected to have editing disabled; the assert flags it, but execution
      // continues.
      if (rFace.Brep.EditingEnabled)
      {
        // how did this happen?
        IwAssert.Fails();
      }

      double tmp = double.MaxValue;
      // The best answer so far is read before either branch, but only the direct surface solve
      // uses it.
      m_rTopologySolver.GetBestAnswerSoFar(tmp, out tmp);

      // Is this one of the cases where we do a projection case?
      if (m_rTopologySolver.m_bProjectedOperation)
      {
        // yes - get the silhouettes and do that
        List<IwCurve> inputSilhouettes;
        List<IwCurve> outputSilhouettes;

        inputSilhouettes = new List<IwCurve>();
        outputSilhouettes = new List<IwCurve>();

        // Fills the two lists in parallel: output entry i is paired with input curve i below, so
        // the output list must be at least as long as the input list.
        IwTopologySolver.my_get_face_silhouettes(rFace,
          m_rTopologySolver.m_cpOptVectors,
          m_rTopologySolver.m_d3dTolerance,
          inputSilhouettes,
          outputSilhouettes);

        // solve the silhouettes
        for (int i = 0; i < inputSilhouettes.Count; i++)
        {
          IwCurve pCurve = inputSilhouettes[i];

          // Each silhouette gets its own curve-face solver with no edge and the curve's natural
          // interval, sharing this solver's topology solver and order flag.
          IwTLSCurveFace pTLSCurveFace = new IwTLSCurveFace(m_rTopologySolver, m_bSwapOrder)
          {
            m_pCurve = pCurve,
            m_pCurveFace = rFace,
            m_pCurveEdge = null,
            m_vInterval = pCurve.NaturalInterval,
            m_pSurfaceCurve = outputSilhouettes[i]
          };

          // This solver's Surface is passed as both arguments.
          pTLSCurveFace.SolveIt(Surface, Surface);
        }

        // Returning here skips the surface-surface solve entirely.
        return;
      }

      using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> pSolutions))
      {
        // Unlike the edge solver, the requested solution type comes from the topology solver
        // rather than being fixed to All.
        rFace.Surface.GlobalSurfaceSolve(rFace.UVDomain,
          Surface,
          UVDomain,
          m_rTopologySolver.m_eSolverOperation,
          m_rTopologySolver.m_d3dTolerance,
          tmp,
          m_rTopologySolver.m_cpOptVectors,
          m_rTopologySolver.m_eSolutionRequested,
          pSolutions);
        for (int i = 0; i < pSolutions.Count; i++)
        {
          IwSolution pSolution = pSolutions[i];
          pSolution.m_apObjects[0] = rFace;
          // The second recorded object is the inherited Surface, not pObj2.
          pSolution.m_apObjects[1] = Surface;
          pSolution.m_lNumObjects = 2;
          pSolution.m_lNumVariables = 4;

          m_rTopologySolver.AddSortedSolution(pSolution, IwSortKeyType.BySolutionValue);
        }
      }
    }
  }
}
