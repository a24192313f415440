/*
 * Solves a vertex against a face by recording the vertex and its position, then passing both
 * objects unchanged to IwTLSPointFace.SolveIt.
 */
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Performance 
{
     internal class IwTLSVertexFace : IwTLSPointFace
    {
        internal IwTLSVertexFace(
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

                // Which slot holds the vertex depends on m_bSwapOrder, and the asserts check that
                // the face is in the other slot.
                if (!m_bSwapOrder) {
                    IwAssert.IsTrue(pObj1 is IwVertex);
                    IwAssert.IsTrue(pObj2 is IwFace);
                    m_pPointVertex = (IwVertex)pObj1;
                }
                else
                {
                    IwAssert.IsTrue(pObj1 is IwFace);
                    IwAssert.IsTrue(pObj2 is IwVertex);
                    m_pPointVertex = (IwVertex)pObj2;
                }
                // The position is cached here because the base call receives only the two objects.
                m_vPoint = m_pPointVertex.Point;

                base.SolveIt(pObj1, pObj2);
            }
    }
}
