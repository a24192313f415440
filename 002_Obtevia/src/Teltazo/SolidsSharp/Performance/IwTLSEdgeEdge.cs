using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSEdgeEdge : IwTLSCurveEdge
    {
        internal IwTLSEdgeEdge(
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

                IwAssert.IsTrue(pObj1 is IwEdge);
                IwAssert.IsTrue(pObj2 is IwEdge);

                // When swapped, the second argument is the first-curve edge. The other edge is
                // then handled by IwTLSCurveEdge as the second curve.
                IwEdge pCurveEdge = (IwEdge)((m_bSwapOrder) ? pObj2 : pObj1);

                // If we get this call, and we are not solving for this topology object, just return.
                // Old mode of behavior called for traverses into twin pointers even if the user requests that
                // the topology object not be traversed.
                if (!m_rTopologySolver.SolveForThisTopology(pCurveEdge)) {
                    return;
                }

                // Fills the first-curve fields, which IwTLSCurveEdge leaves untouched.
                m_pCurveEdge = pCurveEdge;
                m_vInterval = m_pCurveEdge.Interval;
                m_pCurve = m_pCurveEdge.Curve;	

                // Only this edge is replaced by its curve, so the other argument stays an IwEdge
                // for IwTLSCurveEdge to cast.
                if(m_bSwapOrder)
                    base.SolveIt(pObj1, pCurveEdge.Curve);
                else
                    base.SolveIt(pCurveEdge.Curve, pObj2);
            }
    }
}
