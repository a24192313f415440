/*
 * Builds the fillet topology at a vertex where four edgeuses meet, either with two filleted edges
 * (4x2) or with three (4x3), inside the executive's pseudo-brep. MakeCornerTopology creates the
 * corner's fillet vertices and edges into the shared m_vVertices and m_vEdges lists, and ties each
 * vertex to the solvers' first fillet geoms by building rail edgeuses at it. In the two-fillet
 * case it picks a blending, bevel or concave layout. AdjustTopology must run later, once those
 * vertices are processed (it asserts this): for a blending 4x2 corner it compares where each
 * geom's rail ends fall along the solver's edge curve and may replace the single shared edge with
 * edges through new mate vertices. The abstract NxN class supplies empty defaults for other
 * corners.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// Corner whose two solver edgeuses, m_pSolverEUs[0] and [1], are filleted among the four in
    /// m_pAllEUs; the flags m_bBlending and m_bBevel set in MakeCornerTopology decide what
    /// AdjustTopology does later.
    /// </summary>
    public class IwFillet4x2Corner : IwFillet3x2Corner
    {
        public IwFillet4x2Corner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs,
            List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol,
            double dTangencyTolRadians)
            : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol,
                dTangencyTolRadians)
        {
        }

        /// <summary>
        /// Offset surfaces, analytic surfaces and any UV inside the natural domain (to within
        /// 1e-10) use the plain evaluator; any other surface must be a B-spline (asserted) and is
        /// evaluated on its extension, so a UV slightly outside the face still yields a point.
        /// Always returns Success.
        /// </summary>
        static IwStatus my_evaluate_mate(
            IwFace pFace,
            IwVector2d crUV,
            out IwVector3d rPnt)
        {
            var pSrf = pFace.Surface;
            IwAssert.NotNull(pSrf);

            var domain = pSrf.NaturalUVDomain;

            if (pSrf is IwOffsetSurface ||
                domain.ContainsPoint2d(crUV, 1e-10) ||
                pSrf is IwAnalyticSurface)
            {
                pSrf.EvaluatePoint(crUV, out rPnt);
            }
            else
            {
                IwBSplineSurface? pBs = pSrf as IwBSplineSurface;
                IwAssert.NotNull(pBs);

                pBs.EvaluatePointOnExtendedSurface(crUV, out rPnt);
            }

            return IwStatus.Success;
        }


        public override void AdjustTopology()
        {
            // Only a blending layout that still has its single shared edge is reconsidered here;
            // every other layout keeps the base-class behaviour.
            if (m_vEdges.Count != 1 || !m_bBlending)
            {
                base.AdjustTopology();
                return;
            }

            var pMainTVertex = m_vVertices[0];
            var pMateTVertex = m_vVertices[1];

            // Both ends must already be processed rail-x-edgeuse vertices, because their
            // vertexuses at the rail ends and the intersection points stored on them are read
            // below.
            if (pMainTVertex.TypeOfVertex != IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE ||
                pMateTVertex.TypeOfVertex != IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE ||
                !pMainTVertex.IsProcessed() ||
                !pMateTVertex.IsProcessed())
            {
                IwAssert.Fails();
            }

            var vGeoms = new List<IwFilletGeom>();
            pMainTVertex.GetFilletGeoms(vGeoms);
            if (vGeoms.Count != 2)
            {
                IwAssert.Fails();
            }

            if (m_vEdges.Count != 1)
            {
                IwAssert.Fails();
                return;
            }

            var pSharedEdge = m_vEdges[0];
            var pOriginalEdgeuse = pMainTVertex.PointClassObject as IwEdgeuse;
            IwAssert.NotNull(pOriginalEdgeuse);

            double dEdgeTol = pOriginalEdgeuse.Edge.Tolerance;
            // Comparison tolerance is ten times the larger of the two tolerances, e.g. edge
            // tolerance 1e-6 and approximation tolerance 1e-4 give 1e-3.
            double dPntTol = 10 * Math.Max(dEdgeTol, m_d3DApproximationTol);

            // nSuccess counts geoms whose main-end point projects no farther from the middle of
            // the widened edge range than the mate-end point; nFailure counts the reverse; a geom
            // whose two ends coincide counts as neither.
            int nFailure = 0;
            int nSuccess = 0;

            bool bSwap = false;
            for (int iGeom = 0; iGeom < 2; iGeom++)
            {
                var pGeom = vGeoms[iGeom];

                var pMainVu = pMainTVertex.GetVUAtRailEnd(pGeom);
                var pMateVu = pMateTVertex.GetVUAtRailEnd(pGeom);

                var pMainIntPoint = pMainVu.IntersectionPoint;
                var pMateIntPoint = pMateVu.IntersectionPoint;

                int nGrid = 0;
                // Both rail-end UVs are taken on grid 0 and evaluated on the same solver surface,
                // so the two 3D points can be compared directly.
                var pUvMainF = pMainIntPoint.m_vUVCurvePV[nGrid, 0];
                var pUvMateF = pMateIntPoint.m_vUVCurvePV[nGrid, 0];

                var pSolver = pGeom.FilletSolver;
                var pSrf = pSolver.m_pSurfaces[nGrid].BaseSurface;

                pSrf.EvaluatePoint(pUvMainF, out var pMainF);
                pSrf.EvaluatePoint(pUvMateF, out var pMateF);

                // Rail ends that meet at one point need no change for this geom.
                if (pMainF.DistanceBetween(pMateF) < dPntTol)
                {
                    continue;
                }

                var pEU = pSolver.GetEdgeuse(nGrid);
                var pEdge = pEU.Edge;
                var pCu = pEdge.Curve;

                //find t'
                var ext = pEdge.Interval;
                // The widened range serves as the projection range and supplies the midpoint; the
                // curve is extended wherever that range leaves its natural interval, so a
                // projection can land beyond the edge's ends.
                var extMod = ext.GetExpanded(0.25 * pEdge.Interval.Length);
                var extModC = pCu.NaturalInterval;
                IwCurve pTempCurve1 = null;
                if (extMod.Min < extModC.Min)
                {
                    pTempCurve1 = pCu.CreateExtendedCurve(extMod.Min, IwContinuityType.GeometricContinuity1, true);
                }
                else
                {
                    pTempCurve1 = pCu;
                }

                IwCurve pTempCurve2 = null;
                if (extMod.Max > extModC.Max)
                {
                    // Extends the possibly already start-extended curve, so both ends can be
                    // extended in turn with G1 continuity.
                    pTempCurve2 = pTempCurve1.CreateExtendedCurve(extMod.Max, IwContinuityType.GeometricContinuity1, true);
                }
                else
                {
                    pTempCurve2 = pTempCurve1;
                }

                using var _ = ObjectPool.CheckoutList(8, out List<IwSolution> vSolutions);

                //find mainF
                pTempCurve2.GlobalPointSolve(extMod, IwSolverOperationType.Minimize, pMainF, m_d3DApproximationTol,
                null, (IwVector3d[])null, IwSolutionRequestedType.Single, vSolutions);
                // Exactly one closest parameter is expected; the parameter is read from
                // m_vStart[0].
                if (vSolutions.Count != 1)
                {
                    IwAssert.Fails();
                }

                IwSolution pMainSolution = vSolutions[0];
                var mainT = pMainSolution.m_vStart[0];
                //find mateF
                pTempCurve2.GlobalPointSolve(extMod, IwSolverOperationType.Minimize, pMateF, m_d3DApproximationTol,
                null, (IwVector3d[])null, IwSolutionRequestedType.Single, vSolutions);
                if (vSolutions.Count != 1)
                {
                    IwAssert.Fails();
                }

                pMainSolution = vSolutions[0];
                var mateT = pMainSolution.m_vStart[0];

                //get t mid
                var midT = extMod.Evaluate(0.5f);

                //if current curve parameter of mate blending edge is closer to mid than
                //current curve parameter of mainF blending edge
                if (Math.Abs(mainT - midT) > Math.Abs(mateT - midT))
                {
                    // For example, with mainT 0.4, mateT 0.45 and midT 0.5, the main end is 0.1
                    // from the middle and the mate end 0.05, so this geom counts as a failure.
                    nFailure++;
                    continue;
                }

                nSuccess++;
                // bSwap is set only when geom 0 succeeds, so that the succeeding geom is moved to
                // index 1 before the topology is rebuilt.
                if (iGeom == 0)
                {
                    bSwap = true;
                }
            }

            // Both geoms had coincident ends, so the existing edge is kept as it is.
            if (nFailure == 0 && nSuccess == 0)
            {
                return;
            }

            // When both geoms agree, the shared edge is kept but retyped fillet-x-fillet, and
            // clearing m_bBlending sends any later call straight to the base class.
            if (nFailure == 2 || nSuccess == 2)
            {
                pSharedEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
                m_bBlending = false;
                return;
            }

            // Remaining cases are one success with one failure, or one of them with the other geom
            // skipped.
            if (bSwap)
            {
                (vGeoms[0], vGeoms[1]) = (vGeoms[1], vGeoms[0]);
            }

            // The shared edge is discarded and m_vEdges is rebuilt from scratch below.
            pSharedEdge.Dispose();
            m_vEdges.Clear();

            //topology
            for (int iGeom = 0; iGeom < 2; iGeom++)
            {
                var pMainTVertex1 = pMainTVertex;
                var pMateTVertex1 = pMateTVertex;
                // The second geom runs with main and mate ends exchanged, so each split places its
                // new vertex at a different end.
                if (iGeom == 1)
                {
                    pMainTVertex1 = pMateTVertex;
                    pMateTVertex1 = pMainTVertex;
                }
                var pGeom = vGeoms[iGeom];
                IwFilletEdge? pPrevFilEdge = null;
                IwFilletEdge? pNextFilEdge = null;
                // Index 0 keeps a single cross-section edge only when no geom failed, index 1 only
                // when none succeeded; e.g. geom 0 succeeding and geom 1 skipped swaps them,
                // leaving index 0 single and index 1 split.
                if ((iGeom == 0 && nFailure == 0) ||
                    (iGeom == 1 && nSuccess == 0))
                {
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pMateTVertex1, pMainTVertex1, out pPrevFilEdge, this);
                    pPrevFilEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    ((IwFilletEdgeuse)pPrevFilEdge.PrimaryEdgeuse).FilletGeom = pGeom;
                    m_vEdges.Add(pPrevFilEdge);
                }
                else
                {
                    // Split branch: a new mate vertex on a face is inserted between the mate end
                    // and the main end.
                    IwFilletVertex pMateFilVertex = new IwFilletVertex(m_pPseudoBrep, this);
                    var pMainVu = pMainTVertex1.GetVUAtRailEnd(pGeom);
                    var pMateVu = pMateTVertex1.GetVUAtRailEnd(pGeom);

                    var pMainIntPoint = pMainVu.IntersectionPoint;
                    var pMateIntPoint = pMateVu.IntersectionPoint;

                    pOriginalEdgeuse = pMainTVertex1.PointClassObject as IwEdgeuse;
                    IwFace pOriginalFace = pOriginalEdgeuse.Face;

                    int nFace = 0;
                    var pSolver = pGeom.FilletSolver;
                    IwFace pMateFace = pSolver.GetEdgeuse(nFace).Face;
                    // Uses solver face 0 if it is the original edgeuse's face or its radial's
                    // face, otherwise solver face 1.
                    if (pMateFace != pOriginalFace && pMateFace != pOriginalEdgeuse.Radial.Face)
                    {
                        nFace = 1;
                        pMateFace = pSolver.GetEdgeuse(nFace).Face;
                    }

                    pMateFilVertex.SetPointClass(IwPointClassType.Face, pMateFace);
                    pMateFilVertex.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
                    pMateFilVertex.SetMate(0, pMateTVertex1);
                    // The new vertex and the mate end are made each other's mates.
                    pMateTVertex1.SetMate(0, pMateFilVertex);

                    //move vertex use
                    pMainTVertex1.VertexuseList.Remove(pMainVu);
                    // Moving the main vertexuse makes this geom's rail end at the new vertex
                    // instead of at the main end.
                    pMateFilVertex.VertexuseList.PostInsert(pMainVu);

                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pMateTVertex1, pMateFilVertex, out pPrevFilEdge, this);
                    m_vEdges.Add(pPrevFilEdge);
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pMateFilVertex, pMainTVertex1, out pNextFilEdge, this);
                    m_vEdges.Add(pNextFilEdge);

                    pPrevFilEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    // The first edge is a cross section carrying the geom; the second runs along
                    // the blending rail on the mate face.
                    pNextFilEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_BLENDING_RAIL);

                    ((IwFilletEdgeuse)pPrevFilEdge.PrimaryEdgeuse).FilletGeom = pGeom;
                    pNextFilEdge.SetOriginalFace(pMateFace);

                    var pUV = pMateIntPoint.m_vUVCurvePV[nFace, 0];
                    // The UV comes from the grid matching nFace and may lie beyond the face's
                    // domain, which my_evaluate_mate handles.
                    my_evaluate_mate(pMateFace, pUV, out var pPnt);

                    pMateFilVertex.SetOriginalUV(pUV);
                    pMateFilVertex.Point = pPnt;
                    // Its point and UV are now set, so the vertex needs no further solving.
                    pMateFilVertex.StatusOfVertex = IwFilStatus.Processed;
                }
            }

            //set m_vVertices again as we may added new vertices
            m_vVertices.Clear();
            // Vertices are rebuilt as each edge's start vertex in edge order, giving three when
            // one geom was split and four when both were.
            for (int iV = 0; iV < m_vEdges.Count; iV++)
            {
                m_vVertices.Add(((IwFilletVertex)m_vEdges[iV].StartVertex));
            }
        }


        public override IwFilletCornerType CornerType => IwFilletCornerType.IW_FCR_4_x_2;

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwFilletNx2Corner";
        }

        public override void MakeCornerTopology()
        {
            // The two filleted edgeuses; pTEU0 and pTEU1 may be swapped below when blending.
            IwEdgeuse pTEU0 = m_pSolverEUs[0];
            IwEdgeuse pTEU1 = m_pSolverEUs[1];

            int nEdgeuses = m_pAllEUs.Count;

            // At most four edgeuses are allowed here.
            if (nEdgeuses > 4)
            {
                IwAssert.Fails();
            }

            // check for blending
            if (IwFilletCorner.my_test_G1_continuity(m_cpVertex, pTEU0.Edge, pTEU1.Edge,
                m_dTangencyTolRadians, out _))
            {
                // test next edge
                var pNextEdge = pTEU0.Edge.Curve;
                var pPrevEdge = pTEU1.Edge.Curve;

                // When pTEU0's curve is not close to a line but pTEU1's is, they are swapped so
                // that pTEU0 is the near-straight one.
                if (!pNextEdge.IsApproxLine(5, m_d3DApproximationTol, out _, out _))
                {
                    if (pPrevEdge.IsApproxLine(5, m_d3DApproximationTol, out _, out _))
                    {
                        // make pEU1 the next one so that sx and sy match up with the edge
                        Std.Swap(ref pTEU0, ref pTEU1);

                    }
                }

                m_bBlending = true;
            }
            else
            {
                // Check for bevel

                for (int i = 0; i < 4; i++)
                {
                    // A tangential non-solver edgeuse at a concave corner switches to the
                    // three-vertex concave layout instead of the single-edge one.
                    IwEdgeuse pEU = m_pAllEUs[i];

                    if (pEU != pTEU0 && pEU != pTEU1)
                    {
                        if (IwFilletCorner.my_check_tangential_edgeuse(pEU, m_dTangencyTolRadians))
                        {
                            if (IwFilletCorner.my_check_concavity(m_cpVertex, pTEU0, pTEU1, null))
                            {
                                Make4x2ConcaveCornerTopology();
                                return;
                            }
                        }
                    }
                }

                // Not G1 and not concave: the two fillets meet in a bevel.
                m_bBevel = true;
            }

            IwFilletSolver pSolver0 = FilletExecutive.GetFilletSolverOfEdgeuse(pTEU0);
            IwFilletSolver pSolver1 = FilletExecutive.GetFilletSolverOfEdgeuse(pTEU1);
            IwFilletGeom pGeom0 = pSolver0.FirstFilletGeom;
            IwFilletGeom pGeom1 = pSolver1.FirstFilletGeom;
            // Each non-solver edgeuse gets one vertex shared by both fillets: geom0's rail ends on
            // the side edgeuse, geom1's on its radial, the same edge seen from the other face.
            for (int i = 0; i < nEdgeuses; i++)
            {
                IwEdgeuse pEU = m_pAllEUs[i];

                if (pEU != pTEU0 && pEU != pTEU1)
                {
                    IwFilletVertex pFilVtx = new IwFilletVertex(m_pPseudoBrep, this);
                    m_vVertices.Add(pFilVtx);
                    IwEdgeuse? pOurSideEdgeuse = IwFilletCorner.my_find_side_edgeuse(pTEU0, pEU);

                    pFilVtx.SetPointClass(IwPointClassType.Edgeuse, pOurSideEdgeuse);
                    pFilVtx.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;

                    int nRailIndex0 = pSolver0.FindIndexOfRailXSideEdgeuse(pOurSideEdgeuse);
                    pGeom0.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex0, pFilVtx, out _);

                    int nRailIndex1 = pSolver1.FindIndexOfRailXSideEdgeuse(pOurSideEdgeuse!.Radial);
                    pGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex1, pFilVtx, out _);
                }
            }

            // Four edgeuses minus the two solver ones should leave exactly two vertices.
            if (m_vVertices.Count != 2)
            {
                IwAssert.Fails();
            }

            IwFilletEdge? pEdge = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, m_vVertices[0], m_vVertices[1], out pEdge, this);
            IwFilletEdgeuse pFilEU = (IwFilletEdgeuse)pEdge.PrimaryEdgeuse;
            // The single edge separates both fillets, so its primary edgeuse carries geom0 and its
            // mate geom1.
            pFilEU.FilletGeom = pGeom0;
            ((IwFilletEdgeuse)pFilEU.Mate).FilletGeom = pGeom1;

            if (m_bBlending)
            {
                pEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
            }
            else
            {
                pEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
            }

            m_vEdges.Add(pEdge);
        }

        /// <summary>
        /// Builds a triangle of three edges for a concave corner where a non-solver edgeuse is
        /// tangential: the two edgeuse vertices plus an extra face vertex mated to the
        /// blended-outside vertex; the tangential edgeuse's vertex is split between the two fillets
        /// by the angles it makes with each solver edgeuse.
        /// </summary>
        public void Make4x2ConcaveCornerTopology()
        {
            //used for concave corner
            IwEdgeuse pTEU0 = m_pSolverEUs[0];
            IwEdgeuse pTEU1 = m_pSolverEUs[1];

            IwFilletSolver pSolver0 = FilletExecutive.GetFilletSolverOfEdgeuse(pTEU0);
            IwFilletSolver pSolver1 = FilletExecutive.GetFilletSolverOfEdgeuse(pTEU1);
            IwFilletGeom pGeom0 = pSolver0.FirstFilletGeom;
            IwFilletGeom pGeom1 = pSolver1.FirstFilletGeom;

            IwFace pMateFace = null;
            IwFilletVertex pVertexAdjacentMate = null;
            IwFilletVertex pBlendedOutsideVertex = null;
            IwFilletGeom pGeomAdjacentMate = null;
            IwFilletGeom pGeomBlendedOutside = null;

            for (int i = 0; i < 4; i++)
            {
                IwEdgeuse pEU = m_pAllEUs[i];

                if (pEU != pTEU0 && pEU != pTEU1)
                {
                    IwFilletVertex pFilVtx = new IwFilletVertex(m_pPseudoBrep, this);
                    m_vVertices.Add(pFilVtx);

                    IwEdgeuse pOurSideEdgeuse = IwFilletCorner.my_find_side_edgeuse(pTEU0, pEU);

                    pFilVtx.SetPointClass(IwPointClassType.Edgeuse, pOurSideEdgeuse);
                    pFilVtx.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;

                    IwFilletVertex? pMateFilVtx = null;
                    // A tangential edgeuse needs a second vertex on the face it shares with the
                    // solver edgeuse it makes the larger angle with.
                    if (IwFilletCorner.my_check_tangential_edgeuse(pEU, m_dTangencyTolRadians))
                    {
                        //set vertex
                        double dAngle0 = IwFilletCorner.my_find_angle_between_edgeuses(m_cpVertex, pEU, pTEU0);
                        double dAngle1 = IwFilletCorner.my_find_angle_between_edgeuses(m_cpVertex, pEU, pTEU1);
                        if (dAngle0 > dAngle1)
                        {
                            pMateFace = IwFilletCorner.my_get_face_by_two_edgeuses(pEU, pTEU0);
                            pFilVtx.SetPointClass(IwPointClassType.Edgeuse, pOurSideEdgeuse.Radial);

                            pVertexAdjacentMate = new IwFilletVertex(m_pPseudoBrep, this);
                            pVertexAdjacentMate.SetPointClass(IwPointClassType.Face, pMateFace);
                            pMateFilVtx = pVertexAdjacentMate;
                            pMateFilVtx.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;

                            // After the swap, geom0's rail below ends at the new face vertex and
                            // geom1's rail at the edgeuse vertex already stored in m_vVertices.
                            Std.Swap(ref pFilVtx, ref pMateFilVtx);

                            pGeomAdjacentMate = pGeom1; //corresponds to pMateFilVtx
                            pGeomBlendedOutside = pGeom0; //corresponds to pFilVtx
                        }
                        else if (dAngle0 < dAngle1)
                        {
                            // Here the new face vertex stays in pMateFilVtx, so geom0's rail ends
                            // at the edgeuse vertex and geom1's at the face vertex.
                            pMateFace = IwFilletCorner.my_get_face_by_two_edgeuses(pEU, pTEU1);

                            pVertexAdjacentMate = new IwFilletVertex(m_pPseudoBrep, this);
                            pVertexAdjacentMate.SetPointClass(IwPointClassType.Face, pMateFace);
                            pMateFilVtx = pVertexAdjacentMate;
                            pMateFilVtx.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;

                            pGeomAdjacentMate = pGeom0; //corresponds to pMateFilVtx
                            pGeomBlendedOutside = pGeom1; //corresponds to pFilVtx
                        }
                    }
                    else
                    {
                        // A non-tangential edgeuse keeps one vertex that both geoms' rails end at;
                        // it becomes the blended-outside vertex.
                        pMateFilVtx = pFilVtx;
                        pBlendedOutsideVertex = pFilVtx;
                    }
                    int nRailIndex0 = pSolver0.FindIndexOfRailXSideEdgeuse(pOurSideEdgeuse);
                    pGeom0.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex0, pFilVtx, out _);

                    int nRailIndex1 = pSolver1.FindIndexOfRailXSideEdgeuse(pOurSideEdgeuse.Radial);
                    pGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex1, pMateFilVtx, out _);
                }
            }

            // Both a face vertex and a blended-outside vertex must have been found among the two
            // non-solver edgeuses.
            IwAssert.NotNull(pVertexAdjacentMate as object);
            IwAssert.NotNull(pBlendedOutsideVertex as object);

            pVertexAdjacentMate.SetMate(0, pBlendedOutsideVertex);
            pBlendedOutsideVertex.SetMate(0, pVertexAdjacentMate);

            // add the missing vertex and edge
            m_vVertices.Add(pVertexAdjacentMate);

            // Edges run face vertex→v0, v0→v1 and v1→face vertex, closing the loop because the
            // face vertex is appended as m_vVertices[2].
            IwFilletVertex pStartVertex = pVertexAdjacentMate;
            for (int i = 0; i < 3; i++)
            {
                IwFilletVertex pEndVertex = m_vVertices[i];
                IwFilletEdge pEdge = null;

                // Edge i==1 and any edge touching the blended-outside vertex are cross sections;
                // the one edge linking the face vertex to the tangential edgeuse's vertex
                // interpolates between rails on the mate face. E.g. with v0 blended-outside: i=0
                // cross, i=1 cross, i=2 interpolation.
                if (i == 1 || pEndVertex == pBlendedOutsideVertex ||
                    pStartVertex == pBlendedOutsideVertex)
                {
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pStartVertex, pEndVertex, out pEdge, this);
                    pEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    IwFilletEdgeuse pFilEU = (IwFilletEdgeuse)pEdge.PrimaryEdgeuse;

                    if (i == 1)
                    {
                        pFilEU.FilletGeom = pGeomAdjacentMate;
                    }
                    else
                    {
                        pFilEU.FilletGeom = pGeomBlendedOutside;
                    }
                }
                else
                {
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pStartVertex, pEndVertex, out pEdge, this);
                    pEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
                    pEdge.SetOriginalFace(pMateFace);
                }

                m_vEdges.Add(pEdge);

                pStartVertex = pEndVertex;
            }
        }
    }


    /// <summary>
    /// Corner with four edgeuses of which three carry fillet solvers; the cross-section edges form
    /// a closed loop of three vertices and three edges.
    /// </summary>
    public class IwFillet4x3Corner : IwFilletCorner
    {
        public IwFillet4x3Corner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs,
            List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol,
            double dTangencyTolRadians)
            : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol,
                dTangencyTolRadians)
        {
        }


        public override void AdjustTopology()
        {
        }


        public override IwFilletCornerType CornerType => IwFilletCornerType.IW_FCR_4_x_3;

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwFillet4x3Corner";
        }

        public override void MakeCornerTopology()
        {
            int nEdgeuses = m_pAllEUs.Count;
            int nSolverEUs = m_pSolverEUs.Count;

            // Exactly one edgeuse at the vertex has no solver.
            IwAssert.IsTrue(nEdgeuses == nSolverEUs + 1);

            // One vertex per solver edgeuse, filled in by the walk below.
            for (int i = 0; i < nSolverEUs; i++)
            {
                var pTVertex = new IwFilletVertex(m_pPseudoBrep, this);
                m_vVertices.Add(pTVertex);
            }

            var pFilletExecutive = FilletExecutive;
            var pEU = m_pAllEUs[0];
            var pSolver = pFilletExecutive.GetFilletSolverOfEdgeuse(pEU);
            int nSolver = 0;
            var pCurTVertex = m_vVertices[nSolver];

            // Walks the edgeuses cyclically, building a vertex between each solver edgeuse and the
            // next one with a solver. E.g. with EU0 unfilleted: i=0 makes v0 rail-x-edgeuse and
            // edge v0→v1; i=1 and i=2 make rail-x-rail vertices and edges v1→v2, v2→v0; i=3 only
            // clears pSolver.
            for (int i = 0; i < nEdgeuses; i++)
            {
                var pNextEU = m_pAllEUs[(i + 1) % nEdgeuses];
                var pNextSolver = pFilletExecutive.GetFilletSolverOfEdgeuse(pNextEU);

                //allow blended vertices so that all vertices
                //can always have corresponding solvers

                if (pNextSolver == null)
                {
                    // A null pSolver marks that the current edgeuse is the unfilleted one, which
                    // the next iteration reads.
                    pSolver = null;
                    pEU = pNextEU;
                }
                else
                {
                    var pNextGeom = pNextSolver.FirstFilletGeom;
                    if (pSolver == null)
                    {
                        // The unfilleted edgeuse sits between its two neighbours, so the vertex
                        // lies on the side edgeuse between the previous solver edgeuse and the
                        // unfilleted one, with the next solver's rail on its radial.
                        var pPrevEU = m_pAllEUs[(i - 1 + nEdgeuses) % nEdgeuses];
                        var pPrevSolver = pFilletExecutive.GetFilletSolverOfEdgeuse(pPrevEU);

                        IwAssert.NotNull(pPrevSolver);
                        IwAssert.NotNull(pNextSolver);

                        var pPrevGeom = pPrevSolver.FirstFilletGeom;

                        //set point class and vertex type
                        var pRailSidePrevEU = my_find_side_edgeuse(pPrevEU, pEU);
                        pCurTVertex.SetPointClass(IwPointClassType.Edgeuse, pRailSidePrevEU);
                        pCurTVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;

                        int nPrevRailIndex = pPrevSolver.FindIndexOfRailXSideEdgeuse(pRailSidePrevEU);
                        int nNextRailIndex = pNextSolver.FindIndexOfRailXSideEdgeuse(pRailSidePrevEU.Radial);

                        //make rail edgeuses
                        pPrevGeom.MakeRailEdgeuse(m_pPseudoBrep, nPrevRailIndex, pCurTVertex, out _);
                        pNextGeom.MakeRailEdgeuse(m_pPseudoBrep, nNextRailIndex, pCurTVertex, out _);
                    }
                    else
                    {
                        //find shared face of rails
                        var pSharedFace = my_get_face_by_two_edgeuses(pEU, pNextEU);
                        // Adjacent filleted edgeuses share a face, where their rails cross.
                        IwAssert.NotNull(pSharedFace);

                        pCurTVertex.SetPointClass(IwPointClassType.Face, pSharedFace);
                        pCurTVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;

                        var pGeom = pSolver.FirstFilletGeom;


                        int nRailIndex = pSolver.FindIndexOfRailOnFace(pSharedFace);
                        int nNextRailIndex = pNextSolver.FindIndexOfRailOnFace(pSharedFace);

                        pGeom.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex, pCurTVertex,
                            out _);
                        pNextGeom.MakeRailEdgeuse(m_pPseudoBrep, nNextRailIndex, pCurTVertex,
                            out _);
                    }

                    nSolver++;
                    // The modulo makes the last edge return to m_vVertices[0], closing the loop.
                    var pNextTVertex = m_vVertices[nSolver % nSolverEUs];

                    IwFilletEdge? pFilEdge = null;
                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pCurTVertex, pNextTVertex, out pFilEdge, this);
                    pFilEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
                    ((IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse).FilletGeom = pNextGeom;
                    m_vEdges.Add(pFilEdge);

                    pSolver = pNextSolver;
                    pEU = pNextEU;
                    pCurTVertex = pNextTVertex;
                }
            }
        }
    }

    /// <summary>
    /// Abstract base for other corner kinds, with an empty AdjustTopology.
    /// </summary>
    public abstract class IwFilletNxNCorner : IwFilletCorner
    {
        public IwFilletNxNCorner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs,
            List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol,
            double dTangencyTolRadians)
            : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol,
                dTangencyTolRadians)
        {
        }

        public override void AdjustTopology()
        {
        }

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwFilletNxNCorner";
        }
    }
}
