/*
 * Solves a vertex against an edge. It stores the vertex and its position, then lets IwTLSPointEdge
 * pick the edge from the other slot, check whether that edge is solved for, and run the
 * point-curve solve on its curve.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSVertexEdge : IwTLSPointEdge
    {
        internal IwTLSVertexEdge(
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

                // When unswapped the vertex is pObj1, and when swapped it is pObj2; the asserts
                // check that the edge sits in the other slot.
                if (!m_bSwapOrder) {
                    IwAssert.IsTrue(pObj1 is IwVertex);
                    IwAssert.IsTrue(pObj2 is IwEdge);
                    m_pPointVertex = (IwVertex)pObj1;
                }
                else
                {
                    IwAssert.IsTrue(pObj1 is IwEdge);
                    IwAssert.IsTrue(pObj2 is IwVertex);
                    m_pPointVertex = (IwVertex)pObj2;
                }
                m_vPoint = m_pPointVertex.Point;

                base.SolveIt(pObj1, pObj2);
            }
    }
}
