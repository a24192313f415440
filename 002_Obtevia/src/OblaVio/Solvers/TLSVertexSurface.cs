using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.SurfaceAnalysis;

namespace OblaVio.Solvers;

public class TLSVertexSurface : TLSSurface
{
    public TLSVertexSurface(IwTopologySolver rTopologySolver)
        : base(rTopologySolver)
    {
    }

    internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
    {
        // This solver handles only vertex-surface pairs in this order and without projection.
        IwAssert.IsTrue(!m_rTopologySolver.m_bProjectedOperation);
        IwAssert.IsTrue(pObj1 is IwVertex);
        IwAssert.IsTrue(pObj2 is IwSurface);
        IwAssert.IsTrue(!m_bSwapOrder);
        var pVertex = pObj1 as IwVertex;
        var pSurface = pObj2 as IwSurface;
        IwAssert.NotNull(pVertex);
        IwAssert.NotNull(pSurface);
        // Vertex-to-Surface SolveIt
        // There are 2 method options here:
        // 1. Convert the surface to a ray and use GlobalLineIntersect
        // 2. Use GlobalPointSolve on the surface directly

        using var solutionsPool = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

        // Method 1
        if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.RayFire ||
            m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
        {
            // The best answer found so far caps the ray distance, so hits further away are
            // dropped.
            var iMinimumLineSurfaceSolutionValue = double.MaxValue;
            m_rTopologySolver.GetBestAnswerSoFar(iMinimumLineSurfaceSolutionValue,
                out iMinimumLineSurfaceSolutionValue);
            var pRayDirection = m_rTopologySolver.m_cpOptVectors[0]; // normalized
            var bNormalize = true;
            if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D)
                bNormalize = false; // We only apply tolerances to directed calcs

            Surface.GlobalLineIntersect(UVDomain, pVertex.Point, pRayDirection,
                null, bNormalize, m_rTopologySolver.m_d3dTolerance,
                solutions);

            var iSize = solutions.Count;
            for (var j = 0; j < iSize; j++)
            {
                var pLine = solutions[j];
                var iMaxDimension = pVertex.Point.MaxDimension;

                // In RayFire, hits behind the start point by more than a scale-relative epsilon,
                // or beyond the current best plus tolerance, are discarded.
                if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.RayFire &&
                    (pLine.m_vStart[0] < -1e-10 * iMaxDimension ||
                     pLine.m_vStart[0] >
                     iMinimumLineSurfaceSolutionValue + m_rTopologySolver.m_d3dTolerance))
                    continue;


                // Line is shut off at the end or has length elimination
                // The solver should not see the length value that is returned by
                // GlobalLineIntersect

                pLine.m_apObjects[0] = pVertex;
                // Overwrites the line solution so it refers to the vertex and the surface for the
                // solver.
                pLine.m_apObjects[1] = pSurface;
                pLine.m_lNumObjects = 2;
                pLine.m_lNumVariables = 2; // !!!!!!!! Very important we do 1 less instead of 3 less.
                // Since we only use 2 variables in our SolveCalc and EvalCalc.
                pLine.m_vStart.m_dSolutionValue = pLine.m_vStart[0];
                pLine.m_vStart[0] = pLine.m_vStart[1];
                pLine.m_vStart[1] = pLine.m_vStart[2];

                m_rTopologySolver.AddSortedSolution(pLine, IwSortKeyType.BySolutionValue);
            }
        }
        // Method 2
        else
        {
            // Passing the current best lets the point solve prune answers that cannot improve on
            // it.
            var currentBest = double.MaxValue;
            m_rTopologySolver.GetBestAnswerSoFar(currentBest, out currentBest);
            Surface.GlobalPointSolve(UVDomain, m_rTopologySolver.m_eSolverOperation, pVertex.Point,
                m_rTopologySolver.m_d3dTolerance,
                currentBest, IwSolutionRequestedType.All, solutions);


            for (var i = 0; i < solutions.Count; i++)
            {
                var pSolution = solutions[i];

                pSolution.m_apObjects[0] = pVertex;
                pSolution.m_apObjects[1] = pSurface;
                pSolution.m_lNumObjects = 2;
                pSolution.m_lNumVariables = 2; // !!!!!!!! Very important we do 1 less instead of 3 less.

                m_rTopologySolver.AddSortedSolution(pSolution, IwSortKeyType.BySolutionValue);
            }
        }
    }
}
