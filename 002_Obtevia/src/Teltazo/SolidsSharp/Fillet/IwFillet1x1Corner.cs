/*
 * Builds the corner topology where one filleted edge meets a corner: two mated vertices, one on
 * each face of the selected edgeuse, joined by a cross-section edge, with rail edgeuses leaving
 * each vertex. MakeCornerTopology takes the first solver edgeuse and gets its solver from the
 * fillet executive. It appends the new vertices and edge to the corner's shared m_vVertices and
 * m_vEdges lists, then marks the corner as blending. IwFillet2x2Corner derives from this class and
 * replaces the same topology step.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFillet1x1Corner : IwFilletCorner
    {
        public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_1_x_1;} }

        public IwFillet1x1Corner(IwVertex cpVertex,
                                 List<IwEdgeuse> pSolverEUs,
                                 List<IwEdgeuse> pAllEUs,
                                 IwFilletExecutive pExec,
                                 double d3DApproximationTol,
                                 double dTangencyTolRadians) : base(cpVertex,pSolverEUs,pAllEUs,
                                                                pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        }


        public override void GetName(string pcMyName)
        {
              pcMyName = "IwFillet1x1Corner";
        }

        public override void MakeCornerTopology()
        {
          IwEdgeuse rpFilselEU = m_pSolverEUs[0];
          // The solver supplies the fillet geometry and the rail lookup used below, so a missing
          // solver stops here at the assertion.
          IwFilletSolver rpSolver = FilletExecutive.GetFilletSolverOfEdgeuse(rpFilselEU);
          IwAssert.NotNull(rpSolver);

          // crossection vertex

           IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
           IwFace pRFace = rpFilselEU.Face;
           pNewVert.SetPointClass(IwPointClassType.Face, pRFace);
           pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_ON_CROSS_SECTION;
           m_vVertices.Add(pNewVert);

           // The mate vertex sits on the face across the edge, which is the radial edgeuse's face,
           // and forms the second end of the cross-section.
           IwFilletVertex pMateVert = new IwFilletVertex(m_pPseudoBrep, this);
           IwFace pLFace = rpFilselEU.Radial.Face;
           pMateVert.SetPointClass(IwPointClassType.Face, pLFace);
           pMateVert.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;

           pMateVert.SetMate(0, pNewVert); // set each other mate
           pNewVert.SetMate(0, pMateVert);

           m_vVertices.Add(pMateVert);


           // Crossection edge

            IwFilletEdge rpNewEdge = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pNewVert, pMateVert, out rpNewEdge, this);

            rpNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);

            List<IwEdgeuse> rvEUs = new List<IwEdgeuse>();
            rpNewEdge.GetEdgeuses(rvEUs);
            // MakeFilletEdge is expected to give the new edge exactly two edgeuses, a primary and
            // its mate. Both receive the same fillet geometry below, and the cast on pP.Mate
            // relies on that.
            if (rvEUs.Count != 2)
                IwAssert.Fails();
		    IwFilletEdgeuse	pP = (IwFilletEdgeuse)(rpNewEdge.PrimaryEdgeuse);
            IwFilletGeom FilletGeom = rpSolver.FirstFilletGeom;
		    pP.FilletGeom = FilletGeom;
		    ((IwFilletEdgeuse)(pP.Mate)).FilletGeom = FilletGeom;

           m_vEdges.Add(rpNewEdge);

          // Add four rail edgeuses

          int nRailIndex = rpSolver.FindIndexOfRailOnFace(pRFace); 
		  IwFilletEdgeuse rpNewEU;
           FilletGeom.MakeRailEdgeuse(m_pPseudoBrep,nRailIndex,
									 pNewVert, out rpNewEU,
										 IwOrientationType.SameOrientation, null);
		   FilletGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex,
									 pNewVert, out rpNewEU,
									 IwOrientationType.OppositeOrientation, null);


	       FilletGeom.MakeRailEdgeuse(m_pPseudoBrep,1 - nRailIndex,
									 pMateVert, out rpNewEU,
									 IwOrientationType.SameOrientation, null);
		   FilletGeom.MakeRailEdgeuse(m_pPseudoBrep,1 - nRailIndex,
									 pMateVert, out rpNewEU,
									 IwOrientationType.OppositeOrientation, null);

          // The cross-section lets the fillet blend straight through this corner.
          m_bBlending = true;
        }

    }
}
