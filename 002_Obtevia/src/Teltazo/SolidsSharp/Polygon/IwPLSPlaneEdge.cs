/*
 * Finds, for one polygon edge, its point nearest the plane and that point's signed distance, then
 * offers it to the poly solver as a sorted single-value solution. Candidates farther than the
 * solver's current bound are dropped, so the solver keeps only competitive answers.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPLSPlaneEdge
    {
        /// <summary>
        /// The edge's point nearest the plane, as IwPLSPlaneVertex reports a vertex: where the
        /// edge crosses the plane, else its end of smaller signed distance; the signed distance
        /// is the solution value.
        /// </summary>
        internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
        {
            var pEdge = pObj1 as IwPolyEdge;
            IwAssert.NotNull(pEdge);
            // Only minimisation is handled; any other operation asserts and adds nothing.
            if (m_rPolySolver.m_eSolverOperation != IwSolverOperationType.Minimize)
            {
                IwAssert.Fails();
                return;
            }
            pEdge.GetEnds(out IwVector3d vStart, out IwVector3d vEnd);
            IwGeometryUtilities.PlanePointDistance(in m_vPlanePoint, in m_vPlaneNormal, in vStart, out double d0);
            IwGeometryUtilities.PlanePointDistance(in m_vPlanePoint, in m_vPlaneNormal, in vEnd, out double d1);
            IwVector3d vPoint;
            double dDistance;
            // Ends on opposite sides, or one touching the plane, means the edge meets it.
            if ((d0 <= 0.0 && d1 >= 0.0) || (d0 >= 0.0 && d1 <= 0.0))
            {
                // Linear interpolation of the zero: d0 = 2, d1 = -6 gives t = 0.25; equal values
                // here can only both be zero, so the start is used.
                double t = d0 == d1 ? 0.0 : d0 / (d0 - d1);
                vPoint = vStart + (vEnd - vStart) * t;
                dDistance = 0.0;
            }
            else
            {
                vPoint = d0 < d1 ? vStart : vEnd;
                dDistance = d0 < d1 ? d0 : d1;
            }

            // The first value from GetBestAnswerSoFar bounds the search; ties are still added.
            m_rPolySolver.GetBestAnswerSoFar(out double dMaxAnswer, out _);
            if (dDistance > dMaxAnswer)
                return;

            IwSolution sSol = new IwSolution();
            sSol.m_apObjects[0] = pEdge;
            sSol.m_lNumObjects = 1;
            sSol.m_vStart[0] = vPoint.x;
            sSol.m_vStart[1] = vPoint.y;
            sSol.m_vStart[2] = vPoint.z;
            sSol.m_lNumVariables = 3;
            sSol.m_eSolutionType = IwSolutionType.SingleValue;
            sSol.m_vStart.m_dSolutionValue = dDistance;
            m_rPolySolver.AddSortedSolution(sSol, IwSortKeyType.BySolutionValue);
        }
    }
}
