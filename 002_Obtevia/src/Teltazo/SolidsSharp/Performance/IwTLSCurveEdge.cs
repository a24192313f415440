using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSCurveEdge : IwTLSCurveCurve
    {
		internal IwTLSCurveEdge(	
            IwTopologySolver	rTopologySolver,
            bool		bSwapOrder) : base(rTopologySolver, bSwapOrder)
		    {
		    }

	internal override void SolveIt(
            IwAObject	pObj1,
            IwAObject	pObj2)
	    {

                // The edge is the second argument unless the order is swapped.
                IwEdge pCurveOwner = (IwEdge)((m_bSwapOrder) ? pObj1 : pObj2);

                // If we get this call, and we are not solving for this topology object, just return.
                // Old mode of behavior called for traverses into twin pointers even if the user requests that
                // the topology object not be traversed.
                if (!m_rTopologySolver.SolveForThisTopology(pCurveOwner)) {
                    return;
                }

                // The edge fills the second-curve fields. The first curve must already be set,
                // through SetCurve or a subclass.
                m_pCurve2 = pCurveOwner.Curve;
                m_vInterval2 = pCurveOwner.Interval;
                m_pCurveEdge2 = pCurveOwner;

                // The edge's curve takes the edge's place. The base solve reads only fields, so
                // this keeps nothing but the argument order.
                if(m_bSwapOrder)
                    base.SolveIt(pCurveOwner.Curve, pObj2);
                else
                    base.SolveIt(pObj1, pCurveOwner.Curve);
            }
    }
}
