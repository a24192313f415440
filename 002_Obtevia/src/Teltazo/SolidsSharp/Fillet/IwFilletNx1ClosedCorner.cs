/*
 * Builds the corner topology at a vertex where the selected fillet edge is closed and meets
 * itself. The code tests G1 continuity of that edge at the corner and creates a
 * rail-crosses-edgeuse vertex, with two rail edgeuses, for every other edgeuse at the corner. When
 * only two edgeuses meet, it adds a second vertex on the remaining face. The first two vertices
 * are then joined by one edge. That edge is a blending cross-section when the closure is smooth;
 * otherwise it is a fillet-crosses-fillet edge and the fillet geometry is flagged for splitting.
 */
using System.Collections.Generic;

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFilletNx1ClosedCorner : IwFilletCorner
    {
        /// <summary>
        /// The constructor sets this to false, and nothing in this class changes it.
        /// </summary>
        public bool m_bG1Case;
        public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_N_x_1_CLOSED; } }
        public IwFilletNx1ClosedCorner(IwVertex cpVertex,
                                     List<IwEdgeuse> pSolverEUs, 
                                     List<IwEdgeuse> pAllEUs,
                                     IwFilletExecutive pExec,
                                     double d3DApproximationTol,
                                     double dTangencyTolRadians
                                    ) : base(cpVertex, pSolverEUs, pAllEUs,
                                             pExec, d3DApproximationTol, dTangencyTolRadians)
        {
            m_bG1Case = false;
        }

        public override void GetName(string pcMyName)
        {
              pcMyName = "IwFilletNx1ClosedCorner";
        }

        public override void MakeCornerTopology()
        {
          IwEdgeuse rpFilselEU = m_pSolverEUs[0];
          IwFilletSolver rpSolver = FilletExecutive.GetFilletSolverOfEdgeuse(rpFilselEU);
          IwFilletGeom FilletGeom = rpSolver.FirstFilletGeom;
          int	nAllEUCount = m_pAllEUs.Count;

          // get the coincident eu
		  IwEdgeuse pCoinEU = null;
		  IwEdge pSelEdge = rpFilselEU.Edge;
		  double dCosof;

		  // The selected edge is passed as both edges, so continuity is tested between the closed
		  // edge's own ends at the corner. dCosof is not read afterwards.
		  bool bG1 = my_test_G1_continuity(m_cpVertex, pSelEdge, pSelEdge, m_dTangencyTolRadians, out dCosof);

          IwVector3d[] v = new IwVector3d[2];
		  // make rail edgeuses on edges 
           
		  for ( int i=0; i < nAllEUCount; i++)
		    {
			 IwEdgeuse pEU = m_pAllEUs[i];
			 if ( pEU != rpFilselEU )
			  {
			    pCoinEU = pEU;

				
				IwVector3d binorm1 = new IwVector3d();
				IwVector3d c1 = new IwVector3d();

				// The parameter is the end of each edge chosen by orientation: Max when the
				// edgeuse runs with its edge, Min otherwise. For example, an interval of [0, 1]
				// with SameOrientation gives 1.
				IwExtent1d ext2 = pCoinEU.Edge.Interval;
				double dPar = ext2.Min;
				if ( pCoinEU.Orientation == IwOrientationType.SameOrientation )
				   dPar = ext2.Max;
				pCoinEU.EvaluateBinormal(dPar,true, out c1, out binorm1);

				IwExtent1d ext1 = rpFilselEU.Edge.Interval;
				dPar = ext1.Min;
				if ( rpFilselEU.Orientation == IwOrientationType.SameOrientation )
				   dPar = ext1.Max;
                rpFilselEU.Edge.Curve.Evaluate(dPar, 1, true, v);


                // pick the side which is smooth to the curve at closed edge.
                if ( v[1].Dot(binorm1) < 0.0)
				   pCoinEU = pCoinEU.Radial;
                
                IwAssert.NotNull(pCoinEU);

				IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
				pNewVert.SetPointClass(IwPointClassType.Edgeuse, pCoinEU);
				pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
				m_vVertices.Add(pNewVert);

				int nRailIndex = rpSolver.FindIndexOfRailXSideEdgeuse(pCoinEU);
				IwFilletEdgeuse rpNewEU;
				FilletGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex,
											pNewVert, out rpNewEU,
											IwOrientationType.SameOrientation, null);

												
				FilletGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex,
											pNewVert, out rpNewEU,
											IwOrientationType.OppositeOrientation, null);
											 
			  }
		    }

		  IwFilletVertex pFirstVert = m_vVertices[0];

		  // for single 1 x 1 corner CASE 
		  if ( nAllEUCount == 2 )
		   {
              // With exactly two edgeuses, the second vertex goes on whichever face of the
              // selected edgeuse is not pCoinEU's face.
              IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
			  IwFace rFace = rpFilselEU.Face;

			  if ( rFace == pCoinEU.Face )
				  rFace = rpFilselEU.Radial.Face;

			  pNewVert.SetPointClass(IwPointClassType.Face,rFace);

			  // A smooth closure makes this vertex the mate of the first vertex; otherwise the two
			  // vertices mark where fillet meets fillet.
			  if ( bG1 )
			   {
			    pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
			    pNewVert.SetMate(0,pFirstVert);
			    pFirstVert.SetMate(0, pNewVert);
			   }
			  else
			   {
			    pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_FILLET_X_FILLET;
			   }

			  m_vVertices.Add(pNewVert);

			   // add rail edgeuses
	          int nRailIndex = rpSolver.FindIndexOfRailOnFace(rFace);

	          IwFilletEdgeuse rpNewEU;
              FilletGeom.MakeRailEdgeuse( m_pPseudoBrep,nRailIndex,
										   pNewVert, out rpNewEU,
											IwOrientationType.SameOrientation, null);
											 
	          FilletGeom.MakeRailEdgeuse( m_pPseudoBrep, nRailIndex,
										   pNewVert, out rpNewEU,
											IwOrientationType.OppositeOrientation, null);
		   }

		  // At least two vertices exist here: there are two or more other edgeuses, or there is
		  // one other edgeuse and the two-edgeuse branch added a vertex.
		  IwFilletVertex	Vert2 = m_vVertices[1];

		  IwFilletEdge rpNewEdge;

		  IwFilletEdge.MakeFilletEdge(m_pPseudoBrep,pFirstVert,
									  Vert2,out rpNewEdge, this);

		  if ( bG1)
		   {
			rpNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
			m_bBlending = true;
		   }
		  else
		   {
  		     // Without G1 continuity, the fillet geometry is marked for splitting and the corner
  		     // does not blend.
  		     FilletGeom.SetSplitFlag(true);
             rpNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
			 m_bBlending = false;
		   }

		  List<IwEdgeuse> vEUs = new List<IwEdgeuse>();
		  rpNewEdge.GetEdgeuses(vEUs);
		  // Both edgeuses of the new edge share the single fillet geometry.
		  if ( vEUs.Count != 2)
		       IwAssert.Fails();

		  IwFilletEdgeuse pP = (IwFilletEdgeuse)(rpNewEdge.PrimaryEdgeuse);
		  pP.FilletGeom = FilletGeom;
		  ((IwFilletEdgeuse)(pP.Mate)).FilletGeom = FilletGeom;

		m_vEdges.Add(rpNewEdge);
        }
        
    }
}
