/*
 * Runs a global curve-to-curve solve (an intersection or another measure) and stores each result
 * as a solution tagged with the edge, face or curve behind each operand. Subclasses fill the
 * inherited first-operand fields and the fields ending in 2, then call SolveIt. m_bSwapOrder picks
 * which curve drives the solve, and each result's objects and variables follow that same order.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     /// <summary>
     /// The fields ending in 2 mirror the inherited ones and become the first operand when
     /// m_bSwapOrder is set.
     /// </summary>
     internal class IwTLSCurveCurve : IwTLSCurve
    {
        internal Curve.IwCurve 		m_pCurve2;
        internal IwExtent1d	m_vInterval2;
        internal Brep.IwEdge m_pCurveEdge2;
        internal Brep.IwFace m_pCurveFace2;
        internal Curve.IwCurve m_pSurfaceCurve2;		// If operator is face then this maybe non-null.

        internal IwTLSCurveCurve(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
            {
                m_pCurve2 = null;
                m_pCurveEdge2 = null;
                m_pCurveFace2 = null;
                m_pSurfaceCurve2 = null;
            }

	/// <summary>
	/// Turns each raw result, whose first two start values are curve parameters in driving order,
	/// into a solution that carries the owning objects and variables, and adds it to the topology
	/// solver sorted by solution value.
	/// </summary>
	internal override void SolveIt(
            IwAObject	pObj1,
            IwAObject	pObj2)
	    {
                IwSolution vRealStart = new IwSolution();
                vRealStart.m_apObjects[1] = null;
                // If app specifies a near point for either the surface or the curve, we need to handle that as well.
                Curve.IwCurve pTemp = null;
                Curve.IwCurve pTemp2 = null;

                int nNumObjects = 0;
                // Each operand adds exactly one object, preferring the edge, then the face, then
                // the bare curve, so nNumObjects always ends at 2. A face also keeps its surface
                // curve in pTemp or pTemp2.
                if (!m_bSwapOrder) {
                    if (m_pCurveEdge != null)
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveEdge;
                    else
                    if (m_pCurveFace != null) {
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveFace;
                        pTemp = m_pSurfaceCurve;
                    }
                    else
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurve;
                    if (m_pCurveEdge2 != null)
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveEdge2;
                    else
                    if (m_pCurveFace2 != null) {
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveFace2;
                        pTemp2 = m_pSurfaceCurve2;
                    }
                    else
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurve2;
                }
                else {
                    // When swapped, the second operand goes first, so pTemp stays paired with slot
                    // 0 and with d1 from the solve driven by m_pCurve2.
                    if (m_pCurveEdge2 != null)
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveEdge2;
                    else
                    if (m_pCurveFace2 != null) {
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveFace2;
                        pTemp = m_pSurfaceCurve2;
                    }
                    else
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurve2;
                    if (m_pCurveEdge != null)
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveEdge;
                    else
                    if (m_pCurveFace != null) {
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurveFace;
                        pTemp2 = m_pSurfaceCurve;
                    }
                    else
                        vRealStart.m_apObjects[nNumObjects++] = m_pCurve;
                }

                // The optimal value for actual target agument, if any.
                double dMaxDistance = 1.7976931348623158e+307;
                // The topology solver's best answer so far replaces the huge starting bound, and
                // that bound is passed to GlobalCurveSolve below.
                m_rTopologySolver.GetBestAnswerSoFar(dMaxDistance, out dMaxDistance);

                // Signed values depend on operand order, so a swapped solve negates the bound and
                // every result value. For example, a swapped value of 0.5 is stored as -0.5.
                double dFlipOperator = 1.0;
                // Joining/difference operation is signed.
                if (m_bSwapOrder && m_rTopologySolver.m_eOperationCategory == IwOperationCategory.OperationSigned)
                    dFlipOperator *= -1.0;

                dMaxDistance *= dFlipOperator;

                // The using declaration disposes the checkout when SolveIt returns, so results are
                // handed off inside this method.
                using var iwSolutionResult = ObjectPool.CheckoutList<IwSolution>(4, out var pvRealStarts);

                // Intersect needs only the tolerance. Other operations also take the bound and the
                // solver's option vectors, and they ask for all solutions.
                if (!m_bSwapOrder) {
                    if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.Intersect)
                        m_pCurve.GlobalCurveIntersect(m_vInterval, m_pCurve2, m_vInterval2, m_rTopologySolver.m_d3dTolerance, pvRealStarts);
                    else
                        m_pCurve.GlobalCurveSolve(m_vInterval, m_pCurve2, m_vInterval2, m_rTopologySolver.m_eSolverOperation, m_rTopologySolver.m_d3dTolerance, dMaxDistance, m_rTopologySolver.m_cpOptVectors, IwSolutionRequestedType.All, pvRealStarts);		
                }
                else {
                    if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.Intersect)
                        m_pCurve2.GlobalCurveIntersect(m_vInterval2, m_pCurve, m_vInterval, m_rTopologySolver.m_d3dTolerance, pvRealStarts);
                    else
                        m_pCurve2.GlobalCurveSolve(m_vInterval2, m_pCurve, m_vInterval, m_rTopologySolver.m_eSolverOperation, m_rTopologySolver.m_d3dTolerance, dMaxDistance, m_rTopologySolver.m_cpOptVectors, IwSolutionRequestedType.All, pvRealStarts);			
                }
                for (int i = 0; i < pvRealStarts.Count; i++) {
                    IwSolution pRealStart = pvRealStarts[i];
                    double d1, d2;
                    // Both parameters are read first because slot 1 is overwritten when the first
                    // operand is a face.
                    d1 = pRealStart.m_vStart[0];
                    d2 = pRealStart.m_vStart[1];
                    pRealStart.m_apObjects[0] = vRealStart.m_apObjects[0];
                    pRealStart.m_apObjects[1] = vRealStart.m_apObjects[1];
                    pRealStart.m_lNumObjects = nNumObjects;
                    // Variables are rebuilt from zero. A curve adds its parameter, and a face adds
                    // the x and y of its surface curve at that parameter, so an edge followed by a
                    // face gives [d1, x, y] with 3 variables.
                    pRealStart.m_lNumVariables = 0;
                    if (pTemp != null) {
                        IwVector3d vTemp = new IwVector3d(0, 0, 0);
                        pTemp.EvaluatePoint(d1, out vTemp);
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = vTemp.x;
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = vTemp.y;
                    }
                    else
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = d1;
                    if (pTemp2 != null) {
                        IwVector3d vTemp2 = new IwVector3d(0, 0, 0);
                        pTemp2.EvaluatePoint(d2, out vTemp2);
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = vTemp2.x;
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = vTemp2.y;
                    }
                    else
                        pRealStart.m_vStart[pRealStart.m_lNumVariables++] = d2;

                    // The same flip brings the value, and a range's end value, back to one sign
                    // convention.
                    pRealStart.m_vStart.m_dSolutionValue = dFlipOperator*pRealStart.m_vStart.m_dSolutionValue;
                    if (pRealStart.m_eSolutionType == IwSolutionType.RangeOfValues)
                        pRealStart.m_vEnd.m_dSolutionValue = dFlipOperator*pRealStart.m_vEnd.m_dSolutionValue;
                    m_rTopologySolver.AddSortedSolution(pRealStart, IwSortKeyType.BySolutionValue);
                }
            }
    }
}
