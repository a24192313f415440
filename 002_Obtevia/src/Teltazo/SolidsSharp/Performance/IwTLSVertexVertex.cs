/*
 * Solves one vertex against another. The first operand, chosen by m_bSwapOrder, becomes the point,
 * and its position is cached before both objects pass unchanged to IwTLSPointVertex.SolveIt.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSVertexVertex : IwTLSPointVertex
    {
        internal IwTLSVertexVertex(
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

                IwAssert.IsTrue(pObj1 is IwVertex);
                IwAssert.IsTrue(pObj2 is IwVertex);

                // When unswapped the point comes from pObj1, and when swapped from pObj2; both
                // slots must hold vertices.
                if(!m_bSwapOrder)
                    m_pPointVertex = (IwVertex)pObj1;
                else
                    m_pPointVertex = (IwVertex)pObj2;
                m_vPoint = m_pPointVertex.Point;

                base.SolveIt(pObj1, pObj2);
            }
    }
}
