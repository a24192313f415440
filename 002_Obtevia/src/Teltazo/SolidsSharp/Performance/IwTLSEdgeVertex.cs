using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSEdgeVertex : IwTLSCurveVertex
    {
		internal IwTLSEdgeVertex(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
		    {
		    }

		// Make certain we are solving for the correct first point and solve.
	internal override void SolveIt(
            IwAObject	pObj1,
            IwAObject	pObj2)
	    {
            IwAssert.IsTrue(pObj1 != null && pObj2 != null);

            IwVertex pPointVertex;

            if (!m_bSwapOrder) {
                IwAssert.IsTrue(pObj1 is IwEdge);
                IwAssert.IsTrue(pObj2 is IwVertex);
                pPointVertex = (IwVertex)pObj2;
            }
            else {
                IwAssert.IsTrue(pObj1 is IwVertex);
                IwAssert.IsTrue(pObj2 is IwEdge);
                pPointVertex = (IwVertex)pObj1;
            }

            // The edge is whichever argument is not the vertex.
            IwEdge pCurveEdge = (IwEdge)((m_bSwapOrder) ? pObj2 : pObj1);

            // If we get this call, and we are not solving for this topology object, just return.
            // Old mode of behavior called for traverses into twin pointers even if the user requests that
            // the topology object not be traversed.
            if (!m_rTopologySolver.SolveForThisTopology(pCurveEdge)) {
                return;
            }

            // Set here because the base solver reads the edge, interval and curve from fields, not
            // from its arguments.
            m_pCurveEdge = pCurveEdge;
            m_vInterval = m_pCurveEdge.Interval;
            m_pCurve = m_pCurveEdge.Curve;	

            // The vertex is passed in both positions because the base always casts pObj2 to
            // IwVertex, whatever the order.
            base.SolveIt(pPointVertex, pPointVertex);
        }
    }
}
