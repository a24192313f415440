using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSPointEdge : IwTLSPointCurve
    {
        internal IwTLSPointEdge(
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
            {
            }

		// Make certain we are solving for the correct first point and solve.
	internal override void SolveIt(
            IwAObject	pObj1,
            IwAObject	pObj2)
	    {

                // With the order swapped the edge is the first argument, otherwise the second.
                IwEdge pEdge = (IwEdge)((m_bSwapOrder) ? pObj1 : pObj2);

                // If we get this call, and we are not solving for this topology object, just return.
                // Old mode of behavior called for traverses into twin pointers even if the user requests that
                // the topology object not be traversed.
                if (!m_rTopologySolver.SolveForThisTopology(pEdge)) {
                    return;
                }

                // The edge becomes the curve owner, and its interval limits the search to the
                // edge's own span of the curve.
                m_pCurveOwner = pEdge;

                m_vInterval = pEdge.Interval;

                // Both arguments are the edge's curve, and the point comes from fields set before
                // this call.
                base.SolveIt(pEdge.Curve, pEdge.Curve);
            }
    }
}
