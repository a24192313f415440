/*
 * Builds the corner topology where one filleted edge runs into a corner met by up to four
 * edgeuses, and the fillet ends against side faces. MakeCornerTopology finds the selected edgeuse
 * among all corner edgeuses, takes its cyclic neighbours, decides whether the corner is concave
 * and creates one rail vertex per side. It then either hands the corner to a global merge or adds
 * a side-face edge, extends the original surface when needed and, for concave corners, closes a
 * triangle of edges through a vertex on the corner. CreateCornerPatch builds the end patch only
 * from that triangle, and CheckNx1Degeneracy is a separate static test on the neighbouring edges.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;
using OblaVio.SurfaceExtensions;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletNx1Corner : IwFilletCorner
    {
        public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_N_x_1; } }

        public IwFilletNx1Corner(IwVertex cpVertex,
                            List<IwEdgeuse> pSolverEUs,
                            List<IwEdgeuse> pAllEUs,
                            IwFilletExecutive pExec,
                            double d3DApproximationTol,
                            double dTangencyTolRadians)
            : base(cpVertex,pSolverEUs,pAllEUs,pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        }

        /// <summary>
        /// Reports whether the two edgeuses on either side of pFilEdgeuse give parallel directions,
        /// within 1e-05, when evaluated at the parameters chosen below. If the clockwise neighbour
        /// and the radial counter-clockwise neighbour are the same edgeuse, its mate is used as the
        /// second one.
        /// </summary>
        public static bool CheckNx1Degeneracy(IwVertex pCornerVert,IwEdgeuse pFilEdgeuse)
        {
            IwEdgeuse pNextEU = pFilEdgeuse.CWEdgeuse;
            IwEdgeuse pPrevEU = pFilEdgeuse.Radial.CCWEdgeuse;

            if (pNextEU == pPrevEU)
                pPrevEU = pNextEU.Mate;

            IwVertex vert1 = pNextEU.Vertexuse.Vertex;
            IwExtent1d ext1 = pNextEU.Edge.Interval;
            double dt1 = ext1.Max;

            // dt1 is Min when the vertexuse's vertex is the corner and the edgeuse runs with its
            // edge, or when it is not the corner and runs against its edge; otherwise it is Max.
            // For example, an interval of [2, 5] with the vertex at the corner and SameOrientation
            // gives 2.
            if (vert1 == pCornerVert && pNextEU.Orientation == IwOrientationType.SameOrientation ||
                vert1 != pCornerVert && pNextEU.Orientation == IwOrientationType.OppositeOrientation)
                dt1 = ext1.Min;

            IwVertex vert2 = pPrevEU.Vertexuse.Vertex;
            IwExtent1d ext2 = pPrevEU.Edge.Interval;
            double dt2 = ext2.Max;

            if (vert2 == pCornerVert && pPrevEU.Orientation == IwOrientationType.SameOrientation ||
                vert2 != pCornerVert && pPrevEU.Orientation == IwOrientationType.OppositeOrientation)
                dt2 = ext2.Min;

            IwVector3d slopeV1, slopeV2;
            IwVector3d binormal1, binormal2;
            IwVector3d tan1, tan2;
            IwVector3d dC;

            pNextEU.EvaluateBinormal(dt1, true, out slopeV1, out binormal1, out tan1, out tan2);
            pPrevEU.EvaluateBinormal(dt2, true, out slopeV2, out binormal2, out tan1, out dC);

            // Only the fourth output of the first evaluation and the fourth output of the second
            // are compared; tan1 is overwritten and the other outputs are not read.
            if (tan2.IsParallelTo(dC, 1e-05))
                return true;

            return false;
        }

        public override void CreateCornerPatch()
        {
           // Three edges are produced only on the concave path of MakeCornerTopology; any other
           // count patches nothing here.
           if (m_vEdges.Count == 3) // including side one Nx1 is like this for 3 edge cases
                CreateEndPatch();
           return;
        }

 
        public override void GetName(string pcMyName)
        {
              pcMyName = "IwFilletNx1Corner";
        }

        public override void MakeCornerTopology()
        {
            IwEdgeuse rpFilselEU = m_pSolverEUs[0];
            IwFilletSolver rpSolver = FilletExecutive.GetFilletSolverOfEdgeuse(rpFilselEU);
            IwAssert.NotNull(rpSolver);


            // A corner with more than four edgeuses is not handled and fails the assertion.
            int nAllEUCount = m_pAllEUs.Count;

            if (nAllEUCount > 4)
                IwAssert.Fails();

            // 99999999 means "not found", and the selected edgeuse must be one of all the
            // edgeuses.
            int ni=99999999;
            for (int i = 0; i < nAllEUCount; i++)
            {
              if (m_pAllEUs[i] == rpFilselEU)
              {
                  ni = i;
                  break;
              }
            }
            IwAssert.IsTrue(ni != 99999999);

            IwEdgeuse[] pNextPrevEU = new IwEdgeuse[2];
            // The neighbours are the previous and next entries in cyclic order. For example, with
            // three edgeuses and ni = 0, (0 - 1 + 3) % 3 = 2 is the previous entry and 1 is the
            // next. With two edgeuses, both formulas give the same entry, which sets
            // bSelfCoincident.
            pNextPrevEU[0] = m_pAllEUs[(ni - 1 + nAllEUCount) % nAllEUCount];
            pNextPrevEU[1] = m_pAllEUs[(ni + 1) % nAllEUCount];

            bool bSelfCoincident = false;

            if (pNextPrevEU[1] == pNextPrevEU[0])
                bSelfCoincident = true;

            IwFilletGeom rpFilGeom = rpSolver.FirstFilletGeom;

            IwFace pConcaveFace = null;

            bool bIsConcave = false;

            bool[] bConcaveEdge = new bool[2];

            IwFace rpConFace;

            // Each neighbour is checked for concavity. When both are concave, pConcaveFace keeps
            // the face from the second check.
            if (my_check_edge_concavity(rpSolver, pNextPrevEU[0], out rpConFace))
            {
                pConcaveFace = rpConFace;
                bConcaveEdge[0] = true;
            }

            if (my_check_edge_concavity(rpSolver, pNextPrevEU[1], out rpConFace))
            {
                pConcaveFace = rpConFace;
                bConcaveEdge[1] = true;
            }

            bool bMidEU = false;
            IwEdgeuse m_pMidEU = null;

            // Only with four edgeuses is there an edgeuse opposite the selected one, at ni + 2;
            // otherwise m_pMidEU stays null.
            if (nAllEUCount == 4)
            {
                m_pMidEU = m_pAllEUs[(ni + 2) % nAllEUCount];
            }


            // If both neighbours are concave, or the vertex is concave as a whole, the per-edge
            // flags and the concave face are cleared so the face is found later from the
            // neighbours. If exactly one neighbour is concave, its flags are kept and bMidEU
            // requests a surface extension. In either case the corner is treated as concave.
            if (bConcaveEdge[0] && bConcaveEdge[1] ||
               my_check_concavity(m_cpVertex, pNextPrevEU[0], pNextPrevEU[1], m_pMidEU))
            {
                bConcaveEdge[0] = bConcaveEdge[1] = false;
                pConcaveFace = null;
                bIsConcave = true;
            }
            else if (bConcaveEdge[0] != bConcaveEdge[1])
            {
                bMidEU = true;
                bIsConcave = true;
            }

			// One rail vertex is made per side: side 0 for the previous neighbour and side 1 for
			// the next. Later code relies on m_vVertices[0] and m_vVertices[1] following this
			// order.
			for (int i=0; i < 2; i++)
			{
			  // for side edges
			   IwFilletVertex	pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
			   m_vVertices.Add(pNewVert);

    		   IwEdgeuse pFilletEuse = null;

                int nRailIndex = 0;
				// For a self-coincident neighbour, the rail index is the side number and the side
				// edgeuse is found on the closed edge. Otherwise, the rail index comes from the
				// side edgeuse found next to the selected edgeuse.
				if (bSelfCoincident)
				{
					nRailIndex = i;
					pFilletEuse = my_find_closed_side_edgeuse(nRailIndex, rpSolver, pNextPrevEU[i]);
				}
				else
				{
					pFilletEuse = my_find_side_edgeuse(rpFilselEU, pNextPrevEU[i]);
					nRailIndex = rpSolver.FindIndexOfRailXSideEdgeuse(pFilletEuse);
				}
				IwFilletEdgeuse pNewEU;

                rpFilGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex,
								      pNewVert, out pNewEU,
									  IwOrientationType.UnknownOrientation, null);

                IwFace pFace = pNextPrevEU[i].Face;

                // The vertex on side i lies on the extended concave face only when the other
                // side's neighbour was the concave one. In that case the neighbour becomes its
                // radial when its face is neither face of the selected edgeuse. In the other
                // branch the neighbour becomes its radial when its face is one of those two faces.
                // The face lookups and original faces below use these possibly swapped neighbours.
                if (bConcaveEdge[1 - i])
                {
                    pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE;
                    pNewVert.SetPointClass(IwPointClassType.Face,pConcaveFace);
                    if (pFace != rpFilselEU.Face && pFace != rpFilselEU.Radial.Face)
                        pNextPrevEU[i] = pNextPrevEU[i].Radial;
                }
                else
                {
				    pNewVert.SetPointClass(IwPointClassType.Edgeuse, pFilletEuse);
                    pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
				    if ( pFace == rpFilselEU.Face || pFace == rpFilselEU.Radial.Face)
					    pNextPrevEU[i] = pNextPrevEU[i].Radial;
                }

			}

			
            // A corner with four edgeuses that is not concave gets only its two rail vertices
            // here; the executive's global merge handles the rest.
            if (nAllEUCount > 3 && !bIsConcave)
			{
				m_pExecutive.SetDoGlobalMerge(true);
				return;
			}

			IwFilletEdge rpNewEdge = null;
			IwFilletEdge.MakeFilletEdge(m_pPseudoBrep,m_vVertices[0],
									   m_vVertices[1],out rpNewEdge, this);

			// This first edge joins the two rail vertices across the side face, and only its
			// primary edgeuse receives the fillet geometry.
			rpNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE);

			((IwFilletEdgeuse)(rpNewEdge.PrimaryEdgeuse)).FilletGeom = rpFilGeom;

			// find the adjacent faces of each edge
			if (pConcaveFace == null)
				pConcaveFace = my_get_face_by_two_edgeuses(pNextPrevEU[0], pNextPrevEU[1]);

			// When the two neighbours share no face, there must be four edgeuses. The face chosen
			// lies between the opposite edgeuse and whichever neighbour has the smaller angle to
			// it; for example, angles of 1.2 and 0.4 pick the face shared with pNextPrevEU[1].
			// That face must then be extended, so bMidEU is set.
			if (pConcaveFace == null)
			{
				if ( nAllEUCount <= 3)
					IwAssert.Fails();

				bMidEU = true;

				double nDirA = my_find_angle_between_edgeuses(m_cpVertex, m_pMidEU,pNextPrevEU[0]);
				double nDirB = my_find_angle_between_edgeuses(m_cpVertex, m_pMidEU, pNextPrevEU[1]);

				if (nDirA > nDirB)
					pConcaveFace = my_get_face_by_two_edgeuses(m_pMidEU, pNextPrevEU[1]);
				else
					pConcaveFace = my_get_face_by_two_edgeuses(m_pMidEU, pNextPrevEU[0]);
            }


			rpNewEdge.SetOriginalFace(pConcaveFace);
			m_vEdges.Add(rpNewEdge);


			// we need to extend the original surface
			if ( bMidEU )
			{
				// The extension distance at the corner is applied according to the surface type. A
				// B-spline gets an extended copy with G1 and G2 continuity, an analytic surface is
				// copied and extended, and an offset surface is only allowed to extend. Any other
				// type fails the assertion. Extended copies are registered against the concave
				// face.
				double dDist = IwFilletCorner.my_find_surface_extension_dist_at_corner(rpFilselEU, rpSolver, m_cpVertex);

				IwBSplineSurface pSurface = pConcaveFace.Surface as IwBSplineSurface;
				if (pSurface == null)
				{
					IwAnalyticSurface pSurface2 = pConcaveFace.Surface as IwAnalyticSurface;
                    if (pSurface2 != null)
					{
						IwSurface newS1 = pSurface2.Copy();
                        SurfaceExtensionTools.Extend(newS1, dDist);
						AddExtendedOriginalSurface(pConcaveFace, newS1);
					}
					else
					{
						IwOffsetSurface pSurface3 = pConcaveFace.Surface as IwOffsetSurface;
						IwAssert.NotNull(pSurface3);
                        pSurface3.SetAllowExtension(true);
					}
				}
				else if(pSurface != null)
				{
					IwSurface newS2;
					pSurface.CreateExtendedSurface(dDist, IwContinuityType.GeometricContinuity1And2).CopyAndAddAnalytics(out newS2);

    				AddExtendedOriginalSurface(pConcaveFace, newS2);
                }
			}

			if ( bIsConcave )
			{
				// The concave case adds a third vertex on the corner vertex and closes the loop 0
				// to 1, 1 to 2, and 2 to 0. This gives the three edges that CreateCornerPatch
				// looks for.
				IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
				pNewVert.SetPointClass(IwPointClassType.Vertex, m_cpVertex);
				pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;
				m_vVertices.Add(pNewVert);

				IwFilletEdge	rpOtherEdge = null;
				IwFilletEdge.MakeFilletEdge(m_pPseudoBrep,m_vVertices[1],
										   m_vVertices[2],out rpOtherEdge, this);
				// An edge that starts at a vertex on an extended edgeuse follows the extended
				// edge. Otherwise it follows the neighbour's original edge, and it is also
				// registered with the executive as a topology edge when that neighbour's face is
				// the concave face.
				if ( m_vVertices[1].TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE)
					rpOtherEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);
				else
				{
					rpOtherEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EDGE);
					if ( pNextPrevEU[1].Face == pConcaveFace)
						m_pExecutive.AddTopoEdges(rpOtherEdge);
					rpOtherEdge.SetOriginalEdge(pNextPrevEU[1].Edge);
				}

				   rpOtherEdge.SetOriginalFace(pNextPrevEU[1].Face);
                   m_vEdges.Add(rpOtherEdge);


				IwFilletEdge rpOtherEdge2 = null;
				// This edge mirrors the previous one for side 0, running from the corner vertex
				// back to the first rail vertex.
				IwFilletEdge.MakeFilletEdge(m_pPseudoBrep,m_vVertices[2],
								  m_vVertices[0],out rpOtherEdge2, this);
				if( m_vVertices[0].TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE)
						rpOtherEdge2.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);
				else
				{
						rpOtherEdge2.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EDGE);
					if ( pNextPrevEU[0].Face == pConcaveFace)
						m_pExecutive.AddTopoEdges(rpOtherEdge2);
					rpOtherEdge2.SetOriginalEdge(pNextPrevEU[0].Edge);
				}

					rpOtherEdge2.SetOriginalFace(pNextPrevEU[0].Face);
					m_vEdges.Add(rpOtherEdge2);
			}
        }
    }
}
