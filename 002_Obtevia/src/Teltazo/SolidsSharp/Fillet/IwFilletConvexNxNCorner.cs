/*
 * Builds the corner topology of a vertex where N fillets meet, in two passes over the edgeuses in
 * m_pAllEUs, taken as cyclic neighbour pairs starting with (last, first). The first pass places
 * vertices on the face shared by each pair and ends the two fillets' rails there. Without a
 * setback this is one vertex per pair; with a setback it is a mate vertex followed by a setback
 * vertex. The second pass walks those vertices in order, wrapping round, and links them with
 * cross-section edges, with rail-rail interpolation edges for setbacks, or with edges to a central
 * vertex when bevelling.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Fillet;


namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletConvexNxNCorner : IwFilletNxNCorner
    {
        public IwFilletConvexNxNCorner(IwVertex cpVertex, 
                                         List<IwEdgeuse> pSolverEUs, 
                                         List<IwEdgeuse> pAllEUs,
                                         IwFilletExecutive pExec,
                                         double d3DApproximationTol,
                                         double dTangencyTolRadians)
            : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        }

        public override IwFilletCornerType CornerType => IwFilletCornerType.IW_FCR_N_x_N_CONVEX;

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwFilletConvexNxNCorner";
        }

        public bool IsChamferCorner()
        {
            return m_bChamfer;
        }

        public override void MakeCornerTopology()
        {
            bool bSetback = false;
            // This uses the same threshold as the concave corner: a setback applies only above 100
            // times the 3D tolerance.
            if (m_dSetBackDist > m_d3DApproximationTol * 100)
            {
                bSetback = true;
            }

            List<IwEdge> edges = new List<IwEdge>();
            m_cpVertex.GetEdges(edges);

            int sz = m_pAllEUs.Count;
            IwEdgeuse pLastEU = m_pAllEUs[sz - 1];
            // A solver may be registered under the mate edgeuse instead, so each lookup retries
            // with Mate.
            IwFilletSolver pLastFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pLastEU);
            if (pLastFilletSolver == null)
            {
                pLastFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pLastEU.Mate);
            }
            IwAssert.NotNull(pLastFilletSolver);
            IwFilletSolver pPrevFilletSolver = pLastFilletSolver;

            for (int i = 0; i < sz; i++)
            {
                IwEdgeuse pNextEU = m_pAllEUs[i];
                IwFilletSolver pFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pNextEU);
                if (pFilletSolver == null)
                {
                    pFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pNextEU.Mate);
                    IwAssert.NotNull(pFilletSolver);
                }

                IwFace pCommonFilletSolverFace = IwFilletCorner.my_get_face_by_two_edgeuses(pLastEU, pNextEU, null);
                IwAssert.NotNull(pCommonFilletSolverFace);

                // Both solvers have a rail on the shared face: the previous fillet's rail ends
                // here and this fillet's rail starts here.
                int lPrevFaceRail = pPrevFilletSolver.FindIndexOfRailOnFace(pCommonFilletSolverFace);
                int lFaceRail = pFilletSolver.FindIndexOfRailOnFace(pCommonFilletSolverFace);

                IwFilletVertex pNewVertex = new IwFilletVertex(m_pPseudoBrep, this);
                pNewVertex.SetPointClass(IwPointClassType.Face, pCommonFilletSolverFace);

                IwFilletGeom pPrevFilletGeom = pPrevFilletSolver.FirstFilletGeom;
                IwFilletGeom pFilletGeom = pFilletSolver.FirstFilletGeom;

                if (!bSetback)
                {
                    pNewVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;

                    pPrevFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lPrevFaceRail, pNewVertex, out IwFilletEdgeuse _);
                    pFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lFaceRail, pNewVertex, out IwFilletEdgeuse _);

                    m_vVertices.Add(pNewVertex);
                }
                else
                {
                    // With a setback the two rails stop at separate points. The mate vertex ends
                    // the previous rail and the setback vertex starts this one, and they are added
                    // in that order so the second pass sees mate then setback for each pair.
                    IwFilletVertex pMateVertex = new IwFilletVertex(m_pPseudoBrep, this);
                    pMateVertex.SetPointClass(IwPointClassType.Face, pCommonFilletSolverFace);
                    pMateVertex.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
                    m_vVertices.Add(pMateVertex);
                    m_vVertices.Add(pNewVertex);

                    pPrevFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lPrevFaceRail, pMateVertex, out IwFilletEdgeuse _);

                    pNewVertex.TypeOfVertex = IwFilletVertexType.IW_FV_SETBACK;
                    pFilletGeom.MakeRailEdgeuse(m_pPseudoBrep, lFaceRail, pNewVertex, out IwFilletEdgeuse _);
                }

                pPrevFilletSolver = pFilletSolver;
                pLastEU = pNextEU;
            }

            IwFilletVertex pCornerFilletVertex = null;
            // A bevel is only handled for exactly three edgeuses; it adds one vertex where the
            // fillets cross and turns blending off.
            if (m_bBevel)
            {
                m_bBlending = false;
                if (sz != 3)
                {
                    IwAssert.Fails();
                }
                pCornerFilletVertex = new IwFilletVertex(m_pPseudoBrep, this);
                pCornerFilletVertex.TypeOfVertex = IwFilletVertexType.IW_FV_FILLET_X2_FILLETS;
            }
            else
            {
                m_bBlending = true;
            }

            // The count is taken before the bevel vertex is appended, so the cyclic index covers
            // only rail vertices.
            int icntVertices = m_vVertices.Count;
            pPrevFilletSolver = pLastFilletSolver;
            int index = 0;
            // pLastVertex starts at the first pair's vertex, and each step advances index with
            // wraparound.
            IwFilletVertex pLastVertex = m_vVertices[index];

            for (int i = 0; i < sz; i++)
            {
                IwEdgeuse pNextEU = m_pAllEUs[i];
                IwFilletSolver pFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pNextEU);
                if (pFilletSolver == null)
                {
                    pFilletSolver = FilletExecutive.GetFilletSolverOfEdgeuse(pNextEU.Mate);
                    IwAssert.NotNull(pFilletSolver);
                }

                IwFilletGeom pPrevFilletGeom = pPrevFilletSolver.FirstFilletGeom;
                IwFilletGeom pFilletGeom = pFilletSolver.FirstFilletGeom;

                ++index;
                index %= icntVertices;
                IwFilletVertex pThirdVertex = m_vVertices[index];

                // Setback trace with three edgeuses, where the vertices are M0, S0, M1, S1, M2,
                // S2: step 0 makes the face edge M0 to S0, then the cross-section S0 to M1 across
                // edgeuse 0's fillet. The last step's cross-section, S2 to M0, wraps through the
                // modulo.
                if (bSetback)
                {
                    IwFilletEdge pEdge = null;
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pLastVertex, pThirdVertex, out pEdge, this);
                    pEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
                    // The face comes from the point class that the first pass set on the vertex.
                    IwFace pOriginalFace = (IwFace)pThirdVertex.PointClassObject;
                    IwAssert.NotNull(pOriginalFace);
                    pEdge.SetOriginalFace(pOriginalFace);
                    m_vEdges.Add(pEdge);
                    pLastVertex = pThirdVertex;

                    ++index;
                    index %= icntVertices;
                    pThirdVertex = m_vVertices[index];
                }

                IwFilletEdge pNewEdge = null;

                // Each rail vertex lies between the previous fillet and the current one, so the
                // edge to the centre gets the previous geometry on its primary edgeuse and the
                // current geometry on its mate.
                if (m_bBevel)
                {
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pLastVertex, pCornerFilletVertex, out pNewEdge, this);
                    pNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
                    IwFilletEdgeuse pFeu1 = (IwFilletEdgeuse)pNewEdge.PrimaryEdgeuse;
                    IwFilletEdgeuse pFeu2 = (IwFilletEdgeuse)pFeu1.Mate;
                    pFeu1.FilletGeom = pPrevFilletGeom;
                    pFeu2.FilletGeom = pFilletGeom;
                }
                else
                {
                    // Without a setback, the edge from vertex i to vertex i+1 crosses the fillet
                    // of edgeuse i, whose geometry goes on the primary edgeuse.
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pLastVertex, pThirdVertex, out pNewEdge, this);
                    pNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    ((IwFilletEdgeuse)pNewEdge.PrimaryEdgeuse).FilletGeom = pFilletGeom;

                    
                    if (bSetback)
                    {
                        // The two ends of a setback cross-section are mated with each other.
                        pLastVertex.SetMate(0, pThirdVertex);
                        pThirdVertex.SetMate(0, pLastVertex);
                    }
                }

                m_vEdges.Add(pNewEdge);

                pLastVertex = pThirdVertex;

                pPrevFilletSolver = pFilletSolver;
            }

            // The bevel vertex is appended last so that the indexing above stayed on rail vertices
            // only.
            if (pCornerFilletVertex != null)
            {
                m_vVertices.Add(pCornerFilletVertex);
            }
        }
    }
}
