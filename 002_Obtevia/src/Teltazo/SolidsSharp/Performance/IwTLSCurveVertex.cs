/*
 * Solves a curve against a vertex by handing the work to a new IwTLSPointCurve, which uses the
 * vertex position as its point.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSCurveVertex : IwTLSCurve
    {
        internal IwTLSCurveVertex(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
            {
            }

	internal override void SolveIt(
            IwAObject	pObj1,
            IwAObject	pObj2)
	    {
                IwTLSPointCurve pPointCurve = new IwTLSPointCurve(m_rTopologySolver, m_bSwapOrder);
		// The point solver gets the inverse of this solver's swap flag, which overrides the value
		// given to its constructor.
		if (m_bSwapOrder)
		    pPointCurve.m_bSwapOrder = false;
		else
		    pPointCurve.m_bSwapOrder = true;

                // When an edge is set, it supplies both the owner and its own interval; otherwise
                // the stored interval is used.
                if (m_pCurveEdge != null) {
                    pPointCurve.m_pCurveOwner = m_pCurveEdge;
                    pPointCurve.m_vInterval = m_pCurveEdge.Interval;
                }
                else
                    pPointCurve.m_vInterval = m_vInterval;
                // The vertex is always read from pObj2, and IwTLSEdgeVertex passes it in both
                // slots.
                pPointCurve.m_pPointVertex = (IwVertex)pObj2;
                pPointCurve.m_vPoint = pPointCurve.m_pPointVertex.Point;
                pPointCurve.SolveIt(m_pCurve, m_pCurve);
            }
    }
}
