/*
 * Builds a degenerate fillet corner, where the fillet collapses onto the corner vertex instead of
 * ending on a cross-section. The constructor flags the corner as degenerate. MakeCornerTopology
 * creates one processed vertex at the corner point and finds that point's UV on each of the
 * solver's two base surfaces. It then grows one rail edgeuse from that single vertex toward each
 * neighbouring edgeuse. Because this vertex has no cross-section to solve, the UVs found
 * beforehand are written straight into each rail's intersection point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletDegenerateCorner : IwFilletCorner
    {
        public override IwFilletCornerType CornerType
        {
            get { return IwFilletCornerType.IW_FCR_DEGENERATE; }
        }

     

        public IwFilletDegenerateCorner(IwVertex cpVertex,
        List<IwEdgeuse> pSolverEUs,
        List<IwEdgeuse> pAllEUs,
        IwFilletExecutive pExec,
        double d3DApproximationTol,
        double dTangencyTolRadians) : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        m_bDegenerate = true;
        }


        public override void GetName(string pcMyName)      
        {
          pcMyName = "IwFilletDegenerateCorner";
        }

        public override void MakeCornerTopology()
        {
          // find only number of edges, no faces are connected
          List<IwEdge> pCornerEdges = new List<IwEdge>();
          m_cpVertex.GetEdges(pCornerEdges);

          IwEdgeuse rpFilselEU = m_pSolverEUs[0];
          IwEdgeuse[] pNextPrevEU = new IwEdgeuse[2];
          // These are the two neighbours of the selected edgeuse at the corner: the clockwise
          // edgeuse on its own side and the counter-clockwise edgeuse on the radial side. Each
          // neighbour gets one rail.
          pNextPrevEU[0] = rpFilselEU.CWEdgeuse;
          pNextPrevEU[1] = rpFilselEU.Radial.CCWEdgeuse;

          IwFilletSolver rpSolver = m_pExecutive.GetFilletSolverOfEdgeuse(rpFilselEU);

          // No tangency with a face, create a vertex on the corner vertex.
				IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
				pNewVert.SetPointClass(IwPointClassType.Vertex, m_cpVertex);
				pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;
				IwVector3d P1 = m_cpVertex.Point;
				pNewVert.Point = P1;
				// The point is copied from the corner vertex, and the vertex is marked processed,
				// so its position is taken as final.
				pNewVert.StatusOfVertex = IwFilStatus.Processed;
                m_vVertices.Add(pNewVert);

                // find the corresponding uv on the both faces of the edge
               IwVector2d[] dRailUV = new IwVector2d[2];

 			    for (int i=0; i < 2; i++)
 			      {
                    IwSurface pSurface1 = rpSolver.m_pSurfaces[i].BaseSurface;

                    // On surface i, the corner point is intersected using ten times the vertex
                    // tolerance, and exactly one solution is required. Its start parameters become
                    // the UV for rail i. The checked-out list is used only inside the using block,
                    // whose end disposes the checkout.
                    var pCheckoutUV1 = ObjectPool.CheckoutList<IwSolution>(16, out List<IwSolution> vSolutions);
                    using (pCheckoutUV1)
                    {
                        pSurface1.GlobalPointSolve(pSurface1.NaturalUVDomain, IwSolverOperationType.Intersect,
                                                P1, m_cpVertex.Tolerance * 10.0, null, IwSolutionRequestedType.Single,
                                                vSolutions);
                        if (vSolutions.Count != 1)
                            IwAssert.Fails();

                        dRailUV[i].x = vSolutions[0].m_vStart[0];
                        dRailUV[i].y = vSolutions[0].m_vStart[1];

                    }
                }

			    // make rail edgeuses in both sides 
				IwFilletGeom FilletGeom = rpSolver.FirstFilletGeom;

			    for (int i=0; i < 2; i++)
			     {
				    // The rail index comes from the neighbour on side i, so the rail order may
				    // differ from the loop order.
				    int nRailIndex = rpSolver.FindIndexOfRailXSideEdgeuse(pNextPrevEU[i]);
				    IwFilletEdgeuse pRailEU = null;
				    FilletGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex,
											   pNewVert, out pRailEU,
											   IwOrientationType.UnknownOrientation, null);


				    IwVertexuse pVU = pRailEU.Vertexuse;
                    IwTsectPnt pIT = ((IwFilletVertexuse)pVU).IntersectionPoint;

				    // set the side UVs also, as its not solvable
                    pIT.m_vUVCurvePV[nRailIndex,  0] = dRailUV[nRailIndex];
                    pIT.m_vUVCurvePV[1 - nRailIndex, 0] = dRailUV[1 - nRailIndex];

                    pIT.m_ePointType = IwIntersectionPointType.IW_IP_TANGENT_POINT;

			    }
        }
    }
}
