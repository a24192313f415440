/*
 * Builds the corner topology where N fillets meet at a vertex that has two concave edges. With a
 * large setback it uses the convex corner's setback build. Otherwise it makes one vertex for each
 * cyclic pair of neighbouring edgeuses in m_pAllEUs, starting with the pair (last, first), and
 * joins the vertices with cross-section edges. For the pair formed by the two concave edgeuses, an
 * extra mate vertex and a rail-rail interpolation edge split the corner on their shared face.
 * Blending is turned on at the end.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;


namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletConcaveNxNCorner : IwFilletConvexNxNCorner
    {
        public IwFilletConcaveNxNCorner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs, List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol, double dTangencyTolRadians)
            : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        }

        public override IwFilletCornerType CornerType => IwFilletCornerType.IW_FCR_N_x_N_CONCAVE;

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwFilletConcaveNxNCorner";
        }

        public override void MakeCornerTopology()
        {
            // Setback counts only above 100 times the 3D tolerance; for example, with a tolerance
            // of 1e-5 a setback of 0.002 is above 0.001 and takes the convex path.
            if (m_dSetBackDist > m_d3DApproximationTol * 100)
            {
                base.MakeCornerTopology();
                return;
            }

            List<IwEdgeuse> pConcaveEUs = new List<IwEdgeuse>();
            // Exactly two concave edgeuses are expected, and the pair test in the loop reads both
            // of them.
            IwFilletCorner.my_find_concave_edgeuses(m_cpVertex, m_pAllEUs, pConcaveEUs);
            if (pConcaveEUs.Count != 2)
            {
                IwAssert.Fails();
            }
            IwEdgeuse pConcaveEU1 = pConcaveEUs[0];
            IwEdgeuse pConcaveEU2 = pConcaveEUs[1];
            // icnt tracks the live vertex count, which grows by one when a mate vertex is
            // inserted, so the modulo lookup in the loop wraps over the right length.
            int sz = m_pAllEUs.Count;
            int icnt = sz;
            for (int i = 0; i < icnt; i++)
            {
                IwFilletVertex pNewVertex = new IwFilletVertex(m_pPseudoBrep, this);
                m_vVertices.Add(pNewVertex);
            }

            // Starting from the last edgeuse makes the first pair (last, first), so every cyclic
            // neighbour pair is visited once.
            IwEdgeuse pLastEU = m_pAllEUs[sz - 1];
            IwFilletSolver pLastFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pLastEU);
            IwAssert.NotNull(pLastFilletSolver);

            // The previous vertex for the first pair is the final corner vertex, which closes the
            // loop.
            IwFilletVertex pPrevVertex = m_vVertices[icnt - 1];

            int index = 0;
            int jndex = 0;
            for (; index < sz; index++)
            {
                IwEdgeuse pNextEU = m_pAllEUs[index];
                IwFilletVertex pCornerVertex = m_vVertices[jndex];

                IwFace pCommonFilletSolverFace = IwFilletCorner.my_get_face_by_two_edgeuses(pLastEU, pNextEU, null);
                IwAssert.NotNull(pCommonFilletSolverFace);
                pCornerVertex.SetPointClass(IwPointClassType.Face, pCommonFilletSolverFace);

                IwFilletSolver pNextFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pNextEU);
                IwAssert.NotNull(pNextFilletSolver);

                // Each solver has a rail on the shared face, and these indices pick the rail that
                // ends at the corner vertex.
                int lFilletSolverRail = pLastFilletSolver.FindIndexOfRailOnFace(pCommonFilletSolverFace);
                int lNextFilletSolverRail = pNextFilletSolver.FindIndexOfRailOnFace(pCommonFilletSolverFace);

                IwFilletGeom pFilletGeom = pLastFilletSolver.FirstFilletGeom;
                IwFilletGeom pNextFilletGeom = pNextFilletSolver.FirstFilletGeom;

                // The concave pair can arrive in either order, so both orders are tested.
                if ((ReferenceEquals(pLastEU, pConcaveEU1) && ReferenceEquals(pNextEU, pConcaveEU2)) ||
                     (ReferenceEquals(pLastEU, pConcaveEU2) && ReferenceEquals(pNextEU, pConcaveEU1)))
                {
                    IwFilletVertex pMateVertex = new IwFilletVertex(m_pPseudoBrep, this);
                    // The mate vertex is inserted before the corner vertex and jndex moves past
                    // it, so jndex again indexes pCornerVertex.
                    m_vVertices.Insert(jndex++, pMateVertex);
                    icnt++;
                    pMateVertex.SetPointClass(IwPointClassType.Face, pCommonFilletSolverFace);
                    pMateVertex.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;

                    pFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lFilletSolverRail, pMateVertex, out IwFilletEdgeuse pFeu);

                    // The mate vertex and the previous vertex are the two ends of the same
                    // cross-section, so they are mated with each other.
                    pMateVertex.SetMate(0, pPrevVertex);
                    pPrevVertex.SetMate(0, pMateVertex);

                    IwFilletEdge pTEdge1 = null;
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pPrevVertex, pMateVertex, out pTEdge1, this);
                    pTEdge1.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    ((IwFilletEdgeuse)pTEdge1.PrimaryEdgeuse).FilletGeom = pFilletGeom;
                    m_vEdges.Add(pTEdge1);

                    pCornerVertex.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
                    pNextFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lNextFilletSolverRail, pCornerVertex, out _);

                    // The corner vertex is mated with the next pair's vertex. For example, with
                    // three edgeuses and the concave pair met at index 2, the mate is inserted at
                    // 2, jndex becomes 3 and icnt becomes 4, so (3+1)%4 = 0 picks the first corner
                    // vertex.
                    IwFilletVertex pLastMateVertex = m_vVertices[(jndex + 1) % icnt];
                    pCornerVertex.SetMate(0, pLastMateVertex);
                    pLastMateVertex.SetMate(0, pCornerVertex);

                    IwFilletEdge pTEdge2 = null;
                    // This edge runs along the common face, from the end of one rail to the start
                    // of the other.
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pMateVertex, pCornerVertex, out pTEdge2, this);
                    pTEdge2.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
                    pTEdge2.SetOriginalFace(pCommonFilletSolverFace);
                    m_vEdges.Add(pTEdge2);
                }
                else
                {
                    // An ordinary pair meets at a single vertex where both rails end.
                    pCornerVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;
                    pFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lFilletSolverRail, pCornerVertex, out _);
                    pNextFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lNextFilletSolverRail, pCornerVertex, out _);

                    IwFilletEdge pNewEdge = null;
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pPrevVertex, pCornerVertex, out pNewEdge, this);
                    pNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    ((IwFilletEdgeuse)pNewEdge.PrimaryEdgeuse).FilletGeom = pFilletGeom;
                    m_vEdges.Add(pNewEdge);
                }
                // Shift the window so that this pair's second edgeuse, solver and vertex become
                // the first ones of the next pair.
                pLastFilletSolver = pNextFilletSolver;
                pPrevVertex = pCornerVertex;
                pLastEU = pNextEU;
                jndex++;
            }
            m_bBlending = true;
        }
    }
}
