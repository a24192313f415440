/*
 * Builds the corner topology where two filleted edges, each with its own solver, join across a
 * single cross-section. MakeCornerTopology takes the first two solver edgeuses. It creates a
 * vertex on the first edgeuse's face and a mated vertex on that edgeuse's radial face, then joins
 * them with a cross-section edge whose two edgeuses carry different fillet geometries. It adds two
 * rail edgeuses from each geometry. The constructor passes straight through IwFillet1x1Corner, but
 * the whole topology step is replaced here.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.BrepOperations;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwFillet2x2Corner : IwFillet1x1Corner
    {
        public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_2_x_2; } }
        public IwFillet2x2Corner(IwVertex cpVertex,
                                 List<IwEdgeuse> pSolverEUs,
                                 List<IwEdgeuse> pAllEUs,
                                 IwFilletExecutive pExec,
                                 double d3DApproximationTol,
                                 double dTangencyTolRadians
                                ) : base(cpVertex, pSolverEUs, pAllEUs,
                                         pExec, d3DApproximationTol, dTangencyTolRadians)
        {
        }


        public override void GetName(string pcMyName)
        {
              pcMyName = "IwFillet2x2Corner";
        }

        public override void MakeCornerTopology()
        {
          IwEdgeuse rpFilselEU1 = m_pSolverEUs[0];
          IwEdgeuse rpFilselEU2 = m_pSolverEUs[1];

          IwFilletSolver rpSolver1 = FilletExecutive.GetFilletSolverOfEdgeuse(rpFilselEU1);
          IwFilletSolver rpSolver2 = FilletExecutive.GetFilletSolverOfEdgeuse(rpFilselEU2);
          IwAssert.NotNull(rpSolver1);
          // Both solvers must exist, because each one provides the fillet geometry and rail
          // indices for one side of the cross-section.
          IwAssert.NotNull(rpSolver2);

          // crossection vertex

           IwFilletVertex pNewVert = new IwFilletVertex(m_pPseudoBrep, this);
           IwFace pRFace = rpFilselEU1.Face;
           pNewVert.SetPointClass(IwPointClassType.Face, pRFace);
           pNewVert.TypeOfVertex = IwFilletVertexType.IW_FV_ON_CROSS_SECTION;
           m_vVertices.Add(pNewVert);

           IwFilletVertex pMateVert = new IwFilletVertex(m_pPseudoBrep, this);
           IwFace pLFace = rpFilselEU1.Radial.Face;
           pMateVert.SetPointClass(IwPointClassType.Face, pLFace);
           pMateVert.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;

           pMateVert.SetMate(0, pNewVert); // set each other mate
           pNewVert.SetMate(0, pMateVert);

           m_vVertices.Add(pMateVert);


           // Make cross section edge and then create four rail edgeses
            IwFilletEdge rpNewEdge = null;

            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pNewVert, pMateVert, out rpNewEdge, this);

            rpNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);

            // Unlike the 1x1 corner, the primary edgeuse takes the first solver's geometry and the
            // mate edgeuse takes the second solver's, so the cross-section is where the two
            // fillets meet.
            IwFilletEdgeuse pP = (IwFilletEdgeuse)(rpNewEdge.PrimaryEdgeuse);
            IwFilletGeom FilletGeom1 = rpSolver1.FirstFilletGeom;
            pP.FilletGeom = FilletGeom1;

            IwFilletEdgeuse Ppp = (IwFilletEdgeuse)(pP.Mate);
            IwFilletGeom FilletGeom2 = rpSolver2.FirstFilletGeom;
            Ppp.FilletGeom = FilletGeom2;

            m_vEdges.Add(rpNewEdge);

          // Add four rail edgeuses

            int nRailIndex1 = rpSolver1.FindIndexOfRailOnFace(pRFace);
            IwFilletEdgeuse rpNewEU;
            FilletGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex1,
                                      pNewVert, out rpNewEU,
                                        IwOrientationType.UnknownOrientation, null);

            FilletGeom1.MakeRailEdgeuse(m_pPseudoBrep, 1 - nRailIndex1,
                                      pMateVert, out rpNewEU,
                                        IwOrientationType.UnknownOrientation, null);

            // The second solver is asked about the same face pRFace, so its rail index can differ
            // from the first solver's when its rails are numbered the other way round. Together
            // with the two rails above, this gives four rail edgeuses.
            int nRailIndex2 = rpSolver2.FindIndexOfRailOnFace(pRFace);


            FilletGeom2.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex2,
                                      pNewVert, out rpNewEU,
                                        IwOrientationType.UnknownOrientation, null);

            FilletGeom2.MakeRailEdgeuse(m_pPseudoBrep, 1-nRailIndex2,
                                      pMateVert, out rpNewEU,
                                        IwOrientationType.UnknownOrientation, null);
            m_bBlending = true;
        }
    }
}
