/*
 * Computes and stores the 3D position of each vertex that fillet corner processing adds to a
 * fillet pseudo-brep, choosing the method from the vertex type. CalcCornerVertGeom is the
 * dispatcher: it calls the routine for the type, and each routine writes Point, often the curve
 * parameter or surface UV in the point class, and finally the status. Rail-end vertexuses
 * (GetVUAtRailEnd) and fillet geometries (GetFilletGeoms) connect a vertex to the fillet solver's
 * intersection data. Several routines also write the position and UV of the one or two mate
 * vertices, so the same corner point appears on neighbouring faces and later calls skip vertices
 * already marked Processed.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet;

public partial class IwFilletVertex : IwVertex
{
    /// <summary>
    /// Selects the branch taken by CalcCornerVertGeom; starts as IW_FV_UNKNOWN, which the
    /// dispatcher ignores.
    /// </summary>
    private  IwFilletVertexType m_typeOfVertex;
    /// <summary>
    /// Holds the classified object (edgeuse, face or vertex) plus its curve parameter or surface
    /// UV; the Original* accessors and Set* methods all read or write this one value.
    /// </summary>
    private   IwPointClass m_vPointClass;

    /// <summary>
    /// Processed makes CalcCornerVertGeom return at once and causes mate updates in
    /// CalcRailIntEdgeuse to skip this vertex; the failure values record why a calculation stopped.
    /// </summary>
    private IwFilStatus m_statusOfVertex;

    public  IwFilStatus StatusOfVertex { get => m_statusOfVertex; set => m_statusOfVertex = value; }
    public IwFilletVertexType TypeOfVertex { get => m_typeOfVertex; set => m_typeOfVertex = value; }

    /// <summary>
    /// Two mate slots, index 0 and 1, filled only through SetMate; links are not made both ways
    /// automatically, so each side must be set by the caller.
    /// </summary>
    private IwFilletVertex[] m_pMate;

    /// <summary>
    /// The corner that owns this vertex; most calculations need its filleted vertex, extended
    /// surfaces or set-back distance, and only CalcRailIntExtendedEdgeuse tolerates it being null.
    /// </summary>
    private IwFilletCorner m_cpCorner;

    /// <summary>
    /// Registers the new vertex with the pseudo-brep at once, so it is part of the brep even before
    /// its type and point class are set; both mate slots start empty.
    /// </summary>
    public IwFilletVertex(IwFilletBrep pPseudoBrep, IwFilletCorner cpCorner)
    {
        TypeOfVertex = IwFilletVertexType.IW_FV_UNKNOWN;
        m_statusOfVertex = IwFilStatus.Unprocessed;
        m_cpCorner = cpCorner;
        pPseudoBrep.AddVertex(this);
        m_pMate = new IwFilletVertex[2];
        m_pMate[0] = m_pMate[1] = null;
    }

    /// <summary>
    /// Disposing twice does nothing because IsDisposed is checked first and set last.
    /// </summary>
    public override void Dispose()
    {
        if (!IsDisposed)
        {
            // The vertexuses are disposed first, while this vertex can still enumerate them.
            List<IwVertexuse> vus = new List<IwVertexuse>();
            GetVertexuses(vus);
            for (int i = 0; i < vus.Count; i++)
            {
                ((IwFilletVertexuse)vus[i]).Dispose();
            }

            // Clears back-links from each mate so no mate keeps pointing at a disposed vertex;
            // only the first mate slot that refers to this vertex is cleared, and this vertex's
            // own slots are left as they are.
            for (int i = 0; i < 2; i++)
            {
                if (m_pMate[i] != null)
                {
                    if (this == m_pMate[i].GetMate(0))
                    {
                        m_pMate[i].SetMate(0, null);
                    }
                    else if (this == m_pMate[i].GetMate(1))
                    {
                        m_pMate[i].SetMate(1, null);
                    }
                }
            }

            IsDisposed = true;
        }
    }

    /// <summary>
    /// Calculate the vertex geometry for the vertex type
    /// </summary>
    public virtual void CalcCornerVertGeom()
    {
        // A vertex already computed, for example as a mate by another vertex's routine, is never
        // computed again.
        if (IsProcessed())
        {
            return;
        }

        switch (TypeOfVertex)
        {
            default:
                // don't know what to do
                break;
            // Each type maps to one routine; the two calls with null get no preferred fillet
            // geometry, so both rail sides are processed.
            case IwFilletVertexType.IW_FV_FILLET_X_FILLET:
                CalcFilletIntFillet();
                break;
            case IwFilletVertexType.IW_FV_ON_VERTEX:
                CalcVertOnVert();
                break;
            case IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE:
                CalcRailIntEdgeuse(null);
                break;
            case IwFilletVertexType.IW_FV_RAIL_X_RAIL:
                CalcRailIntRail();
                break;
            case IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE:
                CalcRailIntExtendedEdgeuse();
                break;
            case IwFilletVertexType.IW_FV_FILLET_X2_FILLETS:
                CalcFilletInt2Fillets();
                break;
            case IwFilletVertexType.IW_FV_ON_CROSS_SECTION:
                CalcVertOnCrossSection(null);
                break;
            case IwFilletVertexType.IW_FV_SETBACK:
                CalcSetBackVert();
                break;
            // These types have no calculation here and leave the status unchanged.
            case IwFilletVertexType.IW_FV_MATE:
            case IwFilletVertexType.IW_FV_CLIFF_RAIL_X_EDGE:
            case IwFilletVertexType.IW_FV_RAIL_END:
            case IwFilletVertexType.IW_FV_RAIL_X_VERTEX:
                break;
        }
    }

    /// <summary>
    /// A cliff rail line nase's rail line is on end a rail edge
    /// This is giving it the surface position at this cliff edge's curves parameter
    /// </summary>
    /// <param name="pFillet">  Its surface </param>
    /// <param name="dApproximationTol"> Regener ap tol</param>
    public void CalcCliffRailIntEdge(IwSurface pFillet, double dApproximationTol)
    {
        // The point class object must be an edgeuse; its edge curve is intersected, over its whole
        // natural interval, with the fillet surface over its whole natural UV domain.
        IwAssert.NotNull(pFillet);
        var crv = ((IwEdgeuse)PointClassObject).Edge.Curve;
        var crvInterval = crv.NaturalInterval;
        using var __ = ObjectPool.CheckoutList<IwSolution>(4, out var solList);
        pFillet.GlobalCurveIntersect(pFillet.NaturalUVDomain, crv,
                                     crvInterval, dApproximationTol, solList);
        // No intersection is an assertion failure; with several, the first solution's curve
        // parameter is used.
        if (solList.Count < 1)
        {
            IwAssert.Fails();
        }

        // The point is taken from the edge curve, not the fillet surface, so it lies exactly on
        // the edge.
        IwVector3d vPoint = new IwVector3d();
        crv.EvaluatePoint(solList[0].m_vStart[0], out vPoint);
        Point = vPoint;
        StatusOfVertex = IwFilStatus.Processed;

    }

    /// <summary>
    /// Compute the rail line intersection with supporting surfaces and rail on edgeuse
    /// </summary>
    /// <param name="pOptFG"></param>
    public void CalcRailIntEdgeuse(IwFilletGeom pOptFG)
    {
        // Works for up to two fillet geometries meeting the edgeuse held in the point class: the
        // first is solved along that edgeuse, the second along its radial, and each result is also
        // written to one matching mate vertex.
        IwAssert.NotNull(m_cpCorner);
        var pVert = m_cpCorner.FilletedVertex;

        var pvGeom = new List<IwFilletGeom>();

        GetFilletGeoms(pvGeom);
        int nGeoms = pvGeom.Count;
        if (nGeoms < 1)
        {
            IwAssert.Fails();
        }

        var pFG1 = pvGeom[0];
        IwFilletGeom pFG2 = null;

        if (nGeoms == 2)
        {
            pFG2 = pvGeom[1];
        }
        var pBKE = (IwEdgeuse)PointClassObject;

        // Found before pOptFG can null either geometry, so the second pass can still exclude this
        // vertexuse and obtain a different one.
        IwFilletVertexuse pVU1 = GetVUAtRailEnd(pFG1, null);

        double dEndT = 0;

        // Nine trial parameters at fractions 0.01 to 0.99 of the edge interval, ordered from the
        // filleted vertex outward; for an interval from 0 to 10 starting at the vertex, the tries
        // are 0.1, 0.5, 1, 2.3, 5, 7.7, 9, 9.5 and 9.9.
        Span<double> adRailTValTry = stackalloc double[9];

        var pEnE = pBKE.Edge;
        var Ivl = pEnE.Interval;

        bool bAtStartVert = true;

        // On a closed edge both ends are the same vertex, so the edgeuse orientation decides which
        // end the search starts from; on an open edge the start vertex is compared with the
        // filleted vertex.
        if (pEnE.IsClosed())
        {
            if (pBKE.Orientation == IwOrientationType.OppositeOrientation)
            {
                bAtStartVert = false;
            }
        }
        else
        {
            if (pEnE.StartVertex != pVert)
            {
                bAtStartVert = false;
            }
        }

        if (bAtStartVert)
        {
            adRailTValTry[0] = Ivl.Evaluate(0.01);
            adRailTValTry[1] = Ivl.Evaluate(0.05);
            adRailTValTry[2] = Ivl.Evaluate(0.1);
            adRailTValTry[3] = Ivl.Evaluate(0.23);
            adRailTValTry[4] = Ivl.Evaluate(0.5);
            adRailTValTry[5] = Ivl.Evaluate(0.77);
            adRailTValTry[6] = Ivl.Evaluate(0.9);
            adRailTValTry[7] = Ivl.Evaluate(0.95);
            adRailTValTry[8] = Ivl.Evaluate(0.99);
        }
        else
        {
            adRailTValTry[0] = Ivl.Evaluate(0.99);
            adRailTValTry[1] = Ivl.Evaluate(0.95);
            adRailTValTry[2] = Ivl.Evaluate(0.9);
            adRailTValTry[3] = Ivl.Evaluate(0.77);
            adRailTValTry[4] = Ivl.Evaluate(0.5);
            adRailTValTry[5] = Ivl.Evaluate(0.23);
            adRailTValTry[6] = Ivl.Evaluate(0.1);
            adRailTValTry[7] = Ivl.Evaluate(0.05);
            adRailTValTry[8] = Ivl.Evaluate(0.01);
        }

        // A given geometry limits the work to that side: matching the first drops the second and
        // matching the second drops the first, while a geometry matching neither leaves both in
        // place.
        if (pOptFG != null)
        {
            if (pOptFG == pFG1)
            {
                pFG2 = null;
            }
            else if (pOptFG == pFG2)

            {
                pFG1 = null;
            }
        }
        // flags


        bool bAtSingularity = false;
        bool bRailLeaveSrfTol = false;

        if (pFG1 != null)
        {
            var pFS = pFG1.FilletSolver;
            IwAssert.NotNull(pFS);
            // The rail index picks which of the solver's two edgeuses crosses pBKE; the other one
            // (1 - index) gives the face whose surface is tested for a singularity at the corner.
            int lRailXIdx = pFS.FindIndexOfRailXSideEdgeuse(pBKE);
            var pEtheR = pFS.GetEdgeuse(1 - lRailXIdx);

            var pVU = pEtheR.Vertexuse;

            // If the other edgeuse's vertexuse is not at the filleted vertex, its mate edgeuse is
            // used, and that one must be at the vertex.
            if (pVert != pVU.Vertex)
            {
                pEtheR = pEtheR.Mate;
                pVU = pEtheR.Vertexuse;
                IwAssert.IsTrue(pVert == pVU.Vertex);
            }
            // check to see if surface goes trhu origianl face
            var Uvp = new IwVector2d();

            // The surface is copied before ComputeUVPoint and IsSingularity are called on it, and
            // the face tolerance is used for the singularity test.
            pEtheR.Face.Surface.Copy(out var pSrf);

            pVU.ComputeUVPoint(ref Uvp, pSrf);

            bAtSingularity = pSrf.IsSingularity(Uvp, pEtheR.Face.Tolerance, out _);

            bool bSrfLeaveBound = false;



            var VU = pVU1.IntersectionPoint;
            // Tries the parameters in order and stops at the first one for which the solver
            // reports leaving the surface bound; VU and dEndT keep the values from the last
            // attempt.
            for (int i = 0; i < 9; i++)
            {
                pFS.RailEdgeuseIntersect(lRailXIdx, pBKE, adRailTValTry[i], out bSrfLeaveBound, VU, out dEndT);
                if (bSrfLeaveBound)
                {
                    break;
                }
            }

            // At a singular point a boundary hit is checked again against the base surfaces with
            // offset-extended domains; if evaluating the point values throws, the hit is
            // discarded.
            if (bSrfLeaveBound && bAtSingularity)
            {
                // try to extend the surface to intersection surface

                var pOSrf0 = pFS.GetSurface(0);
                var pOSrf1 = pFS.GetSurface(1);
                var psSrf = pOSrf0.BaseSurface;
                IwAssert.NotNull(psSrf);

                var pCSrf = pOSrf1.BaseSurface;
                IwAssert.NotNull(pCSrf);

                var SUVDom = psSrf.NaturalUVDomain;
                var CUVDom = pCSrf.NaturalUVDomain;

                // Both domains grow by the solver's extension factor before the intersection
                // object is built on them.
                IwFilletSolver.SetupOffsetExtension(psSrf, ref SUVDom, pFS.SurfaceExtensionFactor);
                IwFilletSolver.SetupOffsetExtension(pCSrf, ref CUVDom, pFS.SurfaceExtensionFactor);

                var FI = new IwFilletIntersection(pOSrf0, SUVDom, pOSrf1,
                                                  CUVDom, pFS, null);

                var tmpPP = new IwTsectPnt(VU);

                Span<IwVector2d> UV = stackalloc IwVector2d[2];

                UV[0] = VU.m_vUVCurvePV[0, 0];
                UV[1] = VU.m_vUVCurvePV[1, 0];

                try
                {
                    FI.ComputePointValues(UV, tmpPP);
                }
                catch
                {
                    // The rail result is rejected: both UV entries are overwritten with a fixed
                    // constant, and bRailLeaveSrfTol stops the second geometry from running its
                    // own rail search.
                    bSrfLeaveBound = false;
                    VU.m_vUVCurvePV[0, 0] = new IwVector2d(-1.7976931348623158e+307, -1.7976931348623158e+307);
                    VU.m_vUVCurvePV[1, 0] = new IwVector2d(-1.7976931348623158e+307, -1.7976931348623158e+307);

                    bRailLeaveSrfTol = true;

                }
            }

            // Without a boundary hit, the only other way forward is to extend the fillet surface
            // to the side edge, which is tried only when a fillet surface exists and the corner is
            // singular.
            if (!bSrfLeaveBound)
            {
                // set a limit fillet for rail extended edgeuse

                if (pFG1.FilletSurface != null)
                {
                    if (bAtSingularity)
                    {
                        IwFilletEdge.my_extend_fillet_to_side_edge(pFG1, lRailXIdx, pBKE, pVU1, dEndT, out bSrfLeaveBound);
                    }
                }

                // Still unresolved: the vertex is marked as not converged and the method returns
                // without running the second pass, and at a blending corner this is an assertion
                // failure.
                if (!bSrfLeaveBound)
                {
                    // at this point we gotten the best position of the rail line on the surface
                    // may not be good enough because it may not intersect the rail curve
                    StatusOfVertex = IwFilStatus.SolverNotConverge;
                    if (m_cpCorner.IsBlendingCorner())
                    {
                        IwAssert.Fails();
                    }
                    return;
                }
            }
            // all vertex value has been calculated, we need to check to see if they are good
            var vUV1 = VU.m_vUVCurvePV[lRailXIdx, 0];

            // Compares the surface point at the rail UV with the edge curve point at dEndT, to
            // check that the parameter found is close enough.
            pFS.GetSurface(lRailXIdx).BaseSurface.EvaluatePoint(vUV1, out var VPOS1);

            var crv = pBKE.Edge.Curve;
            crv.EvaluatePoint(dEndT, out IwVector3d V2);

            // check the parameter to see if it is the closet point
            // on the edgeuse move t value if need to
            if (V2.DistanceBetween(VPOS1) > pFS.ApproximationTol)
            {
                // When the two points differ by more than the approximation tolerance, a local
                // minimization on the curve starting from dEndT looks for a closer parameter, and
                // it is taken only if its distance value is below that tolerance.
                IwSolution Sol = new();
                crv.LocalPointSolve(crv.NaturalInterval, IwSolverOperationType.Minimize, VPOS1, null, null, null,
                                    dEndT, out _, ref Sol);

                if (Sol.m_vStart.m_dSolutionValue < pFS.ApproximationTol)
                {
                    dEndT = Sol.m_vStart[0];
                    crv.EvaluatePoint(dEndT, out V2);
                }
            }
            // The vertex lies on the edge curve; dEndT is also kept as the original curve
            // parameter.
            Point = V2;
            // store actual t param values
            SetOriginalTParam(dEndT);

            // When both rail vertexuses use the same fillet geometry, the UV on the other surface
            // is moved onto the seam using the edgeuse binormal at dEndT.
            if (pFG1 == pFG2)
            {

                // its the same corner type.
                // need to check that is on the correase seam and adjust accordingly
                var v1 = new IwVector3d();
                var v2 = new IwVector3d();
                pBKE.EvaluateBinormal(dEndT, false, out v1, out v2);

                IwFilletEdge.my_adjust_uv_on_seam(pFS.GetSurface(1 - lRailXIdx).BaseSurface, v2, VU.m_vUVCurvePV[1 - lRailXIdx, 0]);
            }
            // also set the same value to the mate rail intersecton
            for (int i = 0; i < 2; i++)
            {
                // Only the first mate with a rail-end vertexuse on this geometry is updated; its
                // face is evaluated at the UV from the non-rail side, and it is marked Processed.
                var pMate1 = GetMate(i);
                if (pMate1 != null && pMate1.GetVUAtRailEnd(pFG1, null) != null)
                {
                    var pFce = (IwFace)pMate1.PointClassObject;
                    IwAssert.NotNull(pFce);
                    IwVector2d vUV = VU.m_vUVCurvePV[1 - lRailXIdx, 0];
                    IwFilletEdge.my_evaluate_mate(pFce, vUV, out var pV);
                    pMate1.SetOriginalUV(vUV);
                    pMate1.Point = pV;
                    pMate1.StatusOfVertex = IwFilStatus.Processed;
                    break;
                }
            }
            StatusOfVertex = IwFilStatus.Processed;
        }
        // The second geometry is solved on the radial edgeuse; it can overwrite the Processed
        // status set above with SolverNotConverge.
        var pFG2a = pFG2;

        if (pFG2a != null)
        {
            var pFS2 = pFG2a.FilletSolver;
            var pRBE = pBKE.Radial;
            int lRailXR = pFS2.FindIndexOfRailXSideEdgeuse(pRBE);
            // Excludes pVU1 so the second geometry gets a different rail-end vertexuse from the
            // first.
            var pVU2 = GetVUAtRailEnd(pFG2a, pVU1);

            bool bSrfLeaveBound2 = false;
            var VU = pVU2.IntersectionPoint;
            double dRailRadT = 0.0;

            // Uses the same nine trial parameters as the first pass, which is skipped after a
            // rejected result; bSrfLeaveBound2 then stays false and only the fillet extension
            // remains.
            if (!bRailLeaveSrfTol)
            {
                for (int i = 0; i < 9; i++)
                {
                    pFS2.RailEdgeuseIntersect(lRailXR, pRBE, adRailTValTry[i], out bSrfLeaveBound2, VU, out dRailRadT);
                    if (bSrfLeaveBound2)
                    {
                        break;
                    }
                }
            }
            if (!bSrfLeaveBound2)
            {
                if (pFG2a.FilletSurface != null)
                {
                    if (bAtSingularity)
                    {
                        IwFilletEdge.my_extend_fillet_to_side_edge(pFG2a, lRailXR, pRBE, pVU2, dRailRadT, out bSrfLeaveBound2);
                    }
                }
                if (!bSrfLeaveBound2)
                {
                    // Unlike the first pass, this failure is not an assertion even at a blending
                    // corner.
                    StatusOfVertex = IwFilStatus.SolverNotConverge;
                    return;
                }
            }
            // The same seam adjustment as for the first geometry, using the radial edgeuse and its
            // parameter.
            if (pFG1 == pFG2a)
            {

                var v1 = new IwVector3d();
                var v2 = new IwVector3d();
                pRBE.EvaluateBinormal(dRailRadT, false, out v1, out v2);
                IwFilletEdge.my_adjust_uv_on_seam(pFS2.GetSurface(1 - lRailXR).BaseSurface, v2, VU.m_vUVCurvePV[1 - lRailXR, 0]);
            }
            // also set the same value to the mate rail intersecton
            for (int i = 0; i < 2; i++)
            {
                var pMate2 = GetMate(i);
                // Mates already marked Processed, such as the one updated in the first pass, are
                // skipped, so each mate gets at most one write.
                if (pMate2 != null && !pMate2.IsProcessed() && pMate2.GetVUAtRailEnd(pFG2a, null) != null)
                {
                    var pFce = (IwFace)pMate2.PointClassObject;
                    IwAssert.NotNull(pFce);
                    var vUV = VU.m_vUVCurvePV[1 - lRailXR, 0];
                    IwFilletEdge.my_evaluate_mate(pFce, vUV, out var pV);
                    pMate2.SetOriginalUV(vUV);
                    pMate2.Point = pV;
                    pMate2.StatusOfVertex = IwFilStatus.Processed;
                    break;
                }
            }
            StatusOfVertex = IwFilStatus.Processed;
        }
    }

    /// <summary>
    /// intersect rail with extend edge use
    /// </summary>
    public void CalcRailIntExtendedEdgeuse()
    {
        IwFilletEdge pEdge = null;
        var cEdgeV = new List<IwEdge>();

        GetEdges(cEdgeV);

        // At a 3 x 2 mixed corner the point is found on a cross-section edge; otherwise it is
        // found on the fillet-to-side-face edge, and the first edge of that type is used.
        bool bAtMixedOuterCorner = false;

        if (m_cpCorner != null)
        {
            if (m_cpCorner.CornerType == IwFilletCornerType.IW_FCR_3_x_2_MIXED)
            {
                bAtMixedOuterCorner = true;
            }
        }

        var eType = IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE;

        if (bAtMixedOuterCorner)
        {
            eType = IwFilletEdgeType.IW_FE_CROSS_SECTION;
        }
        // if it is a mix side corner. there should be at least 2 existing fillets on the same edge and extend edge use intersect
        for (int i = 0; i < cEdgeV.Count; i++)
        {
            var pFE = (IwFilletEdge)cEdgeV[i];

            if (pFE.FilletEdgeType == eType)
            {
                pEdge = pFE;
                break;
            }
        }
        IwAssert.NotNull(pEdge);

        // The primary edgeuse carries the fillet geometry and its mate gets the second UV curve
        // when the curve is installed below.
        var pPEU = (IwFilletEdgeuse)pEdge.PrimaryEdgeuse;
        var pREU = (IwFilletEdgeuse)pPEU.Mate;

        var pFG = pPEU.FilletGeom;

        IwAssert.NotNull(pFG);

        var pSrf = pFG.FilletSurface;

        // With no fillet surface yet, the method returns and the vertex stays unprocessed.
        if (pSrf == null)
        {
            return;
        }
        // got the fillet surface
        IwFilletVertex pOtherFOV = null;

        IwFace pOrgFace = null;
        IwFace pOppOrgFace = null;

        if (bAtMixedOuterCorner)
        {
            // Starts with this edgeuse's face and the radial face; if the fillet solver already
            // uses the first, the two are swapped, so pOrgFace becomes the radial face and
            // pOppOrgFace this edgeuse's face.
            var pMyEdgeuse = (IwEdgeuse)PointClassObject;
            IwAssert.NotNull(pMyEdgeuse);
            pOrgFace = pMyEdgeuse.Face;
            pOppOrgFace = pMyEdgeuse.Radial.Face;
            for (int i = 0; i < 2; i++)
            {
                var pEU = pFG.FilletSolver.GetEdgeuse(i);
                if (pEU.Face == pOrgFace)
                {
                    Obtevia.Utils.Std.Swap(ref pOrgFace, ref pOppOrgFace);
                    break;
                }
            }
        }
        else
        {
            // The other end of the edge must already be processed, because its point decides below
            // which end of the intersection curve belongs to this vertex.
            pOtherFOV = (IwFilletVertex)pEdge.GetOtherVertex(this);
            if (!pOtherFOV.IsProcessed())
            {
                IwAssert.Fails();
            }
            pOrgFace = pEdge.OriginalFace;
        }

        IwAssert.NotNull(pOrgFace);

        // The corner's extended surface for the face is used, so the fillet can be intersected
        // beyond the face's own bounds.
        var pOFaceSrf = m_cpCorner.GetExtendedSurface(pOrgFace);

        IwAssert.NotNull(pOFaceSrf);

        var pFIO = pFG.FilletSolver;

        var dApprTol = pFIO.ApproximationTol;
        var dAngTol = pFIO.AngleTolerance;
        IwCurve pCV = null;
        IwCurve pUV1 = null;
        IwCurve pUV2 = null;

        try
        {
            // Any exception, or a null curve, marks both this vertex and the edge as a surface
            // intersection failure and ends in an assertion failure.
            IwFilletEdge.my_srf_srf_intersection(pOtherFOV, null, null, pSrf, pOFaceSrf, dApprTol,
                                                 dAngTol, out pCV, out pUV1, out pUV2, false);
            if (pCV == null)
            {
                IwAssert.Fails();
            }
        }
        catch
        {
            StatusOfVertex = IwFilStatus.SurfaceIntersectionFailure;

            pEdge.SetStatus(IwFilStatus.SurfaceIntersectionFailure);
            IwAssert.Fails();
        }

        var Ivl = pCV.NaturalInterval;

        var v1 = new IwVector3d();
        var v2 = new IwVector3d();

        // Only the two ends of the intersection curve are candidates for the vertex.
        pCV.EvaluatePoint(Ivl.Min, out v1);
        pCV.EvaluatePoint(Ivl.Max, out v2);

        if (bAtMixedOuterCorner)
        {
            var pOldSrf = pOppOrgFace.Surface;

            using var __ = ObjectPool.CheckoutList<IwSolution>(10, out var solList);
            // At a mixed corner the end that lies on the opposite face's surface within ten times
            // the approximation tolerance wins, and v1 is tried first; if neither end lies on it,
            // the assertion fails.
            double dPosTol = pFIO.ApproximationTol * 10.0;

            pOldSrf.GlobalPointSolve(pOldSrf.NaturalUVDomain, IwSolverOperationType.Intersect, v1,
                                     dPosTol, null, IwSolutionRequestedType.All, solList);

            if (solList.Count > 0)
            {
                Point = v1;
                StatusOfVertex = IwFilStatus.Processed;
                return;
            }

            pOldSrf.GlobalPointSolve(pOldSrf.NaturalUVDomain, IwSolverOperationType.Intersect, v2,
                                     dPosTol, null, IwSolutionRequestedType.All, solList);

            if (solList.Count > 0)
            {
                Point = v2;
                StatusOfVertex = IwFilStatus.Processed;
                return;
            }
            else
            {
                IwAssert.Fails();
            }
            return;
        }

        // For the side-face edge this vertex takes the curve end farther from the other vertex's
        // point; bRev is set so that the curve starts at the edge's Vertex end.
        var pMyV = v1;

        bool bRev = false;

        var pOV = pOtherFOV.Point;

        // Example: if this is the edge's Vertex and the other point is nearer v1, this vertex
        // takes v2 and the curve is reversed so v2 becomes its start.
        if (pEdge.Vertex == this)
        {
            if (pOV.DistanceBetween(v1) < pOV.DistanceBetween(v2))
            {
                pMyV = v2;
                bRev = true;
            }
        }
        else
        {
            if (pOV.DistanceBetween(v1) < pOV.DistanceBetween(v2))
            {
                pMyV = v2;
            }
            else
            {
                bRev = true;
            }
        }

        // The 3D curve and both UV curves are reversed together, with the interval updated in
        // place, so their parameters stay in step.
        if (bRev)
        {
            pCV.ReverseParameterization(Ivl, ref Ivl);
            pUV1.ReverseParameterization(Ivl, ref Ivl);
            pUV2.ReverseParameterization(Ivl, ref Ivl);
        }

        // The intersection becomes the edge geometry: the 3D curve and interval go on the edge,
        // the first UV curve on the primary edgeuse and the second on its mate.
        pEdge.Curve = pCV;
        pCV.OwningEdge = pEdge;
        pEdge.Interval = Ivl;
        pPEU.CurveUV = pUV1;
        pREU.CurveUV = pUV2;

        Point = pMyV;
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// compute the corner vertex (rail line) due to set back
    /// </summary>
    public void CalcSetBackVert()
    {
        // Moves the set-back distance along the solver's first edge curve from the filleted
        // vertex, then solves for the rail point through that position on both solver surfaces.
        IwAssert.NotNull(m_cpCorner);

        var pVert = m_cpCorner.FilletedVertex;
        double dSetBackDist = m_cpCorner.GetSetBackDist();

        // attempt to computer the point by parameter distance to the rail end
        var pvGeom = new List<IwFilletGeom>();
        GetFilletGeoms(pvGeom);

        // Exactly one fillet geometry must reach this vertex; otherwise the assertion fails.
        if (pvGeom.Count != 1)
        {
            IwAssert.Fails();
        }

        var pFG = pvGeom[0];

        var pFS = pFG.FilletSolver;
        IwAssert.NotNull(pFS);

        var pBKE = pFS.GetEdgeuse(0);
        var pEdge = pBKE.Edge;

        var pCurve = pEdge.Curve;
        IwAssert.NotNull(pCurve);

        var Ivl = pEdge.Interval;

        var dT = Ivl.Min;

        var vuA = pBKE.Vertexuse.Vertex;

        // If the filleted vertex is at the interval's maximum end, the search starts at Max and
        // the distance is negated so it runs back into the edge.
        if (pVert == vuA && pBKE.Orientation == IwOrientationType.OppositeOrientation ||
            pVert != vuA && pBKE.Orientation == IwOrientationType.SameOrientation)
        {

            dT = Ivl.Max;
            dSetBackDist = -dSetBackDist;
        }

        double dEndT = 1.7976931348623158e+307;

        // dEndT is the parameter at the set-back arc length; position and first derivative there
        // form the input to the plane solve.
        pCurve.FindEndParameterByLength(dT, dSetBackDist,
                                        out dEndT);
        Span<IwVector3d> C = stackalloc IwVector3d[2];
        pCurve.Evaluate(dEndT, 1, true, C);

        var Pos = C[0];
        var Derv = C[1];

        // attmpt to get vertex using surface 3pt approach
        var pSrf0 = pFS.GetSurface(0);
        var pSrf1 = pFS.GetSurface(1);

        var OUVS0 = pSrf0.NaturalUVDomain;
        var OUVS1 = pSrf1.NaturalUVDomain;

        bool bSolved = false;

        // The rail-end vertexuse's intersection point receives the solved UV pair.
        var vuLast = GetVUAtRailEnd(pFG, null);

        var VU = vuLast.IntersectionPoint;

        // solve surface first
        using var __ = ObjectPool.CheckoutList<IwSolution>(10, out var solList);

        double dApproximationTol = pFS.ApproximationTol;
        // Each surface gets its own closest-point search over its whole domain, and the first
        // solution gives the starting UV; no solution on either surface is an assertion failure.
        pSrf0.GlobalPointSolve(OUVS0, IwSolverOperationType.Minimize,
                               Pos, dApproximationTol, null, IwSolutionRequestedType.All, solList);

        if (solList.Count < 1)
        {
            IwAssert.Fails();
        }
        var UV0 = new IwVector2d(solList[0].m_vStart[0], solList[0].m_vStart[1]);
        // solve second surface using the first solution
        pSrf1.GlobalPointSolve(OUVS1, IwSolverOperationType.Minimize,
                               Pos, dApproximationTol, null, IwSolutionRequestedType.All, solList);

        if (solList.Count < 1)
        {
            IwAssert.Fails();
        }

        var UV1 = new IwVector2d(solList[0].m_vStart[0], solList[0].m_vStart[1]);

        // solve for three point to enforce tangent plane
        pFS.PointOnPlaneSolve(Pos, Derv, OUVS0, OUVS1, UV0, UV1, out bSolved, VU);

        // Without convergence, the vertex is marked and left without a point.
        if (!bSolved)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }

        // need to check to see which surface is it
        var pFace = (IwFace)PointClassObject;
        IwAssert.NotNull(pFace);

        // UV index 0 belongs to the solver's first edgeuse's face; this vertex uses that index
        // only if its own face is that face, otherwise index 1.
        int lIdx = 1;
        if (pBKE.Face == pFace)
        {
            lIdx = 0;
        }
        var VUV = VU.m_vUVCurvePV[lIdx, 0];

        pFace.Surface.EvaluatePoint(VUV, out var V);

        // The point comes from evaluating this vertex's face surface, not from the curve position
        // used as the target.
        SetOriginalUV(VUV);
        Point = V;

        StatusOfVertex = IwFilStatus.Processed;

        // also set the same value to the mate rail intersecton
        var pMyMate = GetMate(0);

        // Only mate slot 0 is updated here, and only if that mate has a rail-end vertexuse on the
        // same geometry.
        if (pMyMate == null)
        {
            return;
        }

        var pMateRail = pMyMate.GetVUAtRailEnd(pFG, null);

        if (pMateRail == null)
        {
            return;
        }
        var ppVU = pMateRail.IntersectionPoint;

        // copy data over
        for (int i = 0; i < 2; i++)
        {
            // Both UV entries are copied so the mate's intersection point matches this one.
            ppVU.m_vUVCurvePV[i, 0] = VU.m_vUVCurvePV[i, 0];
        }

        var pFce2 = (IwFace)pMyMate.PointClassObject;


        // The mate uses the other surface index, so it lands on the other side of the rail.
        VUV = VU.m_vUVCurvePV[1 - lIdx, 0];
        pFce2.Surface.EvaluatePoint(VUV, out V);

        pMyMate.SetOriginalUV(VUV);
        pMyMate.Point = V;
        pMyMate.StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// copy vertex point to the vertex
    /// </summary>
    public void CalcVertOnVert()
    {
        var pVert = (IwVertex)PointClassObject;
        Point = pVert.Point;
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// calculate the point for fillet vertex on a cross sectoin
    /// </summary>
    public void CalcMateVert()
    {
        // where my point ehre is on a perpendicular cross sectoin
        var pCrossSectionFace = (IwFace)PointClassObject;
        // The point class object must be the cross-section face; the UV comes from mate 0's
        // rail-end intersection point.
        IwAssert.NotNull (pCrossSectionFace);   

        // Searches only the first two fillet geometries of mate 0; a solver returns 99999999 when
        // it has no rail on the face, and the first geometry with such a rail is used.
        var pMateFV = GetMate(0);

        var vFilGeo = new List<IwFilletGeom>();

        pMateFV.GetFilletGeoms(vFilGeo);

        int lIdx = 99999999;
        IwFilletGeom pFG = null;

        // find the rail on this
        for (int i = 0; i < 2; i++)
        {
            lIdx = vFilGeo[i].FilletSolver.FindIndexOfRailOnFace(pCrossSectionFace);
            if (lIdx != 99999999)
            {
                pFG = vFilGeo[i];
                break;
            }
        }
        IwAssert.NotNull(pFG);

        var pVU = pMateFV.GetVUAtRailEnd(pFG, null);

        // The rail index found also selects which UV entry of the intersection point lies on the
        // cross-section surface.
        var UVPos = pVU.IntersectionPoint.m_vUVCurvePV[lIdx, 0];
        // need to find the surface on the cross section
        var pSrf = pCrossSectionFace.Surface;

        IwAssert.NotNull(pSrf);

        var uvDomain = pSrf.NaturalUVDomain;
        // store this uv point to cross section surface pointer
        var v = new IwVector3d();
        // A UV outside the natural domain by more than 1e-10 is evaluated on the extended surface
        // when the surface is a B-spline; every other case uses a plain evaluation.
        if (uvDomain.ContainsPoint2d(UVPos, 1.0e-10) == false &&
            (pSrf is IwBSplineSurface) is var pNBSP && pNBSP)
        {
            var pSrfBSP = (IwBSplineSurface)pSrf;

            pSrfBSP.EvaluatePointOnExtendedSurface(UVPos, out v);
        }
        else
        {
            pSrf.EvaluatePoint(UVPos, out v);
        }

        // The UV is stored as the original surface parameter, so OriginalSurfaceUV returns it.
        SetOriginalUV(UVPos);
        Point = v;
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// copy a point class into the 
    /// </summary>
    /// <param name="rPC"> The point class to copy</param>
    public void CopyPointClass(IwPointClass rPC)
    {
        // Replaces the whole point class, so type, object and parameters all come from rPC.
        m_vPointClass = rPC;
    }

    public IwFilletCorner FilletCorner { get => m_cpCorner; }

    /// <summary>
    /// Gets a vector list of fillet geometry with rail line whose fillet geom has been attached to this vertex
    /// </summary>
    /// <param name="rGeoms">This fillet vertex rail geometry</param>
    public void GetFilletGeoms(List<IwFilletGeom> rGeoms)
    {
        // Clears the list first; the same geometry is added once for each rail vertexuse that
        // carries it, which is how CalcRailIntEdgeuse can see the same geometry on both sides.
        rGeoms.Clear();
        var pVUs = new List<IwVertexuse>();
        GetVertexuses(pVUs);

        for (int i = 0; i < pVUs.Count; i++)
        {
            // Every vertexuse's edgeuse and edge are cast to their fillet types, so every
            // vertexuse must belong to a fillet edge.
            var pFEU = (IwFilletEdgeuse)pVUs[i].Edgeuse;
            var pFE = (IwFilletEdge)pFEU.Edge;

            if (pFE.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL)
            {
                var pFG = pFEU.FilletGeom;
                if (pFG != null)
                {
                    rGeoms.Add(pFG);
                }
            }
        }
    }

    /// <summary>
    /// Get the IwFilletvVertex's mate object given an integer index
    /// </summary>
    /// <param name="lIndex">Integer to tell which mate vertex pointer</param>
    /// <returns>Mate corner vertex</returns>
    public IwFilletVertex GetMate(int lIndex)
    {
        // Valid indexes are 0 and 1; an empty slot returns null.
        return m_pMate[lIndex];
    }

    /// <summary>
    /// Get a fillet vertex name from an IW_FV_* define
    /// </summary>
    /// <param name="pcMyName">An ascii character string</param>

    public virtual void GetName(string pcMyName)
    {

        switch (TypeOfVertex)
        {
            default:
                return;
            case IwFilletVertexType.IW_FV_RAIL_X_RAIL:
                pcMyName = "IW_FV_RAIL_X_RAIL";
                break;
            case IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE:
                pcMyName = "IW_FV_RAIL_X_EDGEUSE";
                break;
            case IwFilletVertexType.IW_FV_ON_VERTEX:
                pcMyName = "IW_FV_ON_VERTEX";
                break;
            case IwFilletVertexType.IW_FV_FILLET_X_FILLET:
                pcMyName = "IW_FV_FILLET_X_FILLET";
                break;
            case IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE:
                pcMyName = "IW_FV_RAIL_X_EXTENDED_EDGEUSE";
                break;
            case IwFilletVertexType.IW_FV_FILLET_X2_FILLETS:
                pcMyName = "IW_FV_FILLET_X2_FILLETS";
                break;
            case IwFilletVertexType.IW_FV_ON_CROSS_SECTION:
                pcMyName = "IW_FV_ON_CROSS_SECTION";
                break;
            case IwFilletVertexType.IW_FV_SETBACK:
                pcMyName = "IW_FV_SETBACK";
                break;
            case IwFilletVertexType.IW_FV_MATE:
                pcMyName = "IW_FV_MATE";
                break;
            case IwFilletVertexType.IW_FV_CLIFF_RAIL_X_EDGE:
            case IwFilletVertexType.IW_FV_RAIL_END:
            case IwFilletVertexType.IW_FV_RAIL_X_VERTEX:
                break;
        }
    }

    /// <summary>
    /// Get the object parameter value
    /// </summary>
    public double OriginalCurveParameter { get => m_vPointClass.CrvParameter; }

    /// <summary>
    ///  Get the original surface UV value
    /// </summary>
    public IwVector2d OriginalSurfaceUV { get => m_vPointClass.SurfUVParameter; }

    /// <summary>
    /// Get the object type
    /// </summary>
    public IwPointClassType PointClassType { get => m_vPointClass.PointClass; }

    /// <summary>
    /// get the point class object
    /// </summary>
    public object PointClassObject { get => m_vPointClass.ObjectUsed; }

    /// <summary>
    /// Of the given geometry, ge the vertexuse on a rail end
    /// </summary>
    /// <param name="pOptFilletGeom">optional fillet geometry</param>
    /// <param name="pOptExculdeVU">optional  fillet vertex use</param>
    /// <returns> the vertex use at the rail end</returns>
    public IwFilletVertexuse GetVUAtRailEnd(IwFilletGeom pOptFilletGeom, IwFilletVertexuse pOptExculdeVU = null)
    {
        // Returns the first match in GetVertexuses order, or null if there is none.
        var vVUs = new List<IwVertexuse>();
        GetVertexuses(vVUs);

        for (int i = 0; i < vVUs.Count; i++)
        {
            var pVU = (IwFilletVertexuse)vVUs[i];
            var pEU = (IwFilletEdgeuse)pVU.Edgeuse;
            var pEdge = (IwFilletEdge)pEU.Edge;

            // Rail, side-face and cliff-rail edges count as rail ends, which is wider than
            // GetFilletGeoms, which only looks at rail edges.
            if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL ||
                pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_SIDE_FACE ||
                pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_CLIFF_RAIL)
            {
                if (pOptExculdeVU == null || pVU != pOptExculdeVU)
                {
                    var pFG = pEU.FilletGeom;

                    // A null geometry accepts the first rail-end vertexuse of any geometry.
                    if (pOptFilletGeom == null ||
                        pFG == pOptFilletGeom)
                    {
                        return pVU;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Check to see if this vertex is been processed
    /// </summary>
    /// <returns></returns>
    public bool IsProcessed()
    {
        // Any failure status also counts as not processed, so the vertex can be calculated again.
        return StatusOfVertex == IwFilStatus.Processed;
    }

    /// <summary>
    /// Set the fillet vertex's corner pointer
    /// </summary>
    /// <param name="pCorner"></param>
    public void SetFilletCorner(IwFilletCorner pCorner)
    {
        // Replaces the corner given to the constructor; later calculations use the new corner.
        m_cpCorner = pCorner;
    }

    /// <summary>
    /// SEt the mate of offset vertex 
    /// </summary>
    /// <param name="lIndex"></param>
    /// <param name="pMate"></param>

    public void SetMate(int lIndex, IwFilletVertex pMate)
    {
        // Sets only this side of the link; the mate keeps its own slots as they are.
        m_pMate[lIndex] = pMate;
    }

    /// <summary>
    /// Set the fillet vertex's  originla curve parameter
    /// </summary>
    /// <param name="dT"></param>
    public void SetOriginalTParam(double dT)
    {
        // Writes into the stored point class, which OriginalCurveParameter then reads.
        m_vPointClass.CrvParameter = dT;
    }

    /// <summary>
    /// Set the fillet vertex's original UV parameter
    /// </summary>
    /// <param name="crUVParam"></param>
    public void SetOriginalUV(IwVector2d crUVParam)
    {
        m_vPointClass.SurfUVParameter = crUVParam;
    }

    /// <summary>
    /// set the fillet vertex origianl point class
    /// </summary>
    /// <param name="eType"></param>
    /// <param name="pObj"></param>
    public void SetPointClass(IwPointClassType eType, IwAObject pObj)
    {
        // Sets type and object but keeps the stored curve parameter and UV.
        m_vPointClass.PointClass = eType;
        m_vPointClass.ObjectUsed = pObj;

    }

    /// <summary>
    /// Calculate the vertex if it is a 3 way fillet's side face rail intersect fillet corner.
    /// </summary>
    /// <param name="pFV">fillet vertex. </param>
    public static void my_calc_Nx2_vert_fillet_x_fillet(IwFilletVertex pFV)
    {
        var pSrfA = new IwVector3d();

        IwSurface pSrf1 = null; IwSurface pSrf2 = null;
        // Both tolerances start very large and become the smallest values found on the
        // cross-section edges' solvers.
        double dApprTol = 1.7976931348623158e+307, dAngTol = 1.7976931348623158e+307;


        var pvEdge = new List<IwEdge>();

        // The cross-section edges give the two fillet surfaces: the first found is pSrf1 and any
        // later one becomes pSrf2, so with more than two the last one wins.
        pFV.GetEdges(pvEdge);

        for (int i = 0; i < pvEdge.Count; i++)
        {

            var pFE = (IwFilletEdge)pvEdge[i];

            var eType = pFE.FilletEdgeType;

            switch (eType)
            {
                case IwFilletEdgeType.IW_FE_CROSS_SECTION:
                    var pFG = ((IwFilletEdgeuse)pFE.PrimaryEdgeuse).FilletGeom;
                    IwAssert.NotNull(pFG);
                    var pFilterSolver = pFG.FilletSolver;

                    dApprTol = Math.Min(dApprTol, pFilterSolver.ApproximationTol);
                    dAngTol = Math.Min(dAngTol, pFilterSolver.AngleTolerance);
                    if (pSrf1 == null)
                    {
                        pSrf1 = pFG.FilletSurface;
                    }
                    else
                    {
                        pSrf2 = pFG.FilletSurface;
                    }
                    break;
                // The side-face edge's other vertex must already be processed; its point is the
                // reference that picks the end of the intersection curve.
                case IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE:
                    var pFV1 = (IwFilletVertex)pFE.GetOtherVertex(pFV);
                    if (!pFV1.IsProcessed())
                    {
                        IwAssert.Fails();
                    }

                    pSrfA = pFV1.Point;
                    break;
                default:
                    break;
            }
        }

        IwCurve pCV = null, pUV1 = null, pUV2 = null;

        // The filleted vertex point is passed to the intersection of the two fillet surfaces.
        var PtemPoint = pFV.FilletCorner.FilletedVertex.Point;

        try
        {
            IwFilletEdge.my_srf_srf_intersection(null, null, PtemPoint, pSrf1, pSrf2, dApprTol, dAngTol, out pCV, out pUV1, out pUV2, false);
            if (pCV == null)
            {
                IwAssert.Fails();
            }
        }
        catch
        {
            // Any exception marks the vertex as a surface intersection failure and ends in an
            // assertion failure.
            pFV.StatusOfVertex = IwFilStatus.SurfaceIntersectionFailure;

            IwAssert.Fails();
        }
        var InVl = pCV.NaturalInterval;
        var V1 = new IwVector3d();
        var V2 = new IwVector3d();

        pCV.EvaluatePoint(InVl.Min, out V1);
        pCV.EvaluatePoint(InVl.Max, out V2);

        // The curve end farther from the reference point is chosen; bRev stays true when that end
        // is V1, the start, and becomes false when it is V2.
        var pMyV = V1;

        bool bRev = true;

        if (pSrfA.DistanceBetween(V1) < pSrfA.DistanceBetween(V2))
        {
            pMyV = V2;
            bRev = false;
        }

        pFV.Point = pMyV;
        pFV.StatusOfVertex = IwFilStatus.Processed;

        // do the other fillet vertex as well



        for (int i = 0; i < 2; i++)
        {
            // Each mate is moved onto its own fillet surface at the matching end, then dropped
            // onto its face to get a UV.
            var pFV1 = pFV.GetMate(i);

            if (pFV1 != null)
            {
                var pvvFilGeo = new List<IwFilletGeom>();

                pFV1.GetFilletGeoms(pvvFilGeo);

                // A mate must have exactly one fillet geometry; its surface chooses between the
                // two UV curves.
                if (pvvFilGeo.Count != 1)
                {
                    IwAssert.Fails();
                }
                IwCurve pUVCV = pUV1;
                if (pvvFilGeo[0].FilletSurface != pSrf1)
                {
                    pUVCV = pUV2;
                }

                var pv1 = new IwVector3d();
                var pv2 = new IwVector3d();

                pUVCV.EvaluatePoint(InVl.Min, out pv1);
                pUVCV.EvaluatePoint(InVl.Max, out pv2);

                // After this swap pv1 is always the UV at the chosen end and pv2 the UV at the
                // other end.
                if (!bRev)
                {
                    Obtevia.Utils.Std.Swap(ref pv1, ref pv2);
                }
                var Uv = pvvFilGeo[0].FilletSurface.NaturalUVDomain;

                // The mate keeps u from the chosen end and v is snapped to a domain edge: to the
                // maximum when v increases toward the other end, otherwise to the minimum, for
                // example pv1 (0.3, 0.2) and pv2 (0.3, 0.8) give (0.3, Max.y).
                var UVP = new IwVector2d(pv1.x, Uv.Min.y);

                if (pv1.y < pv2.y)
                {
                    UVP.y = Uv.Max.y;
                }

                var pMyV2 = new IwVector3d();

                pvvFilGeo[0].FilletSurface.EvaluatePoint(UVP, out pMyV2);

                // now we need to get the 2nd geom's face and its the uv parameter
                var pFce = (IwFace)pFV1.PointClassObject;

                IwAssert.NotNull(pFce);
                var pSrf = pFce.Surface;

                using var __ = ObjectPool.CheckoutList<IwSolution>(4, out var solList);

                // The 3D point on the fillet surface is projected onto the mate's face surface,
                // and exactly one solution is required.
                IwFilletEdge.my_surface_drop_point(pSrf, pMyV2, dApprTol, solList);

                if (solList.Count != 1)
                {
                    IwAssert.Fails();
                }

                var uvPos = new IwVector2d(solList[0].m_vStart[0], solList[0].m_vStart[1]);
                // The mate keeps the fillet surface point as its position, and the projected UV
                // becomes its original surface parameter.
                pFV1.Point = pMyV2;
                pFV1.SetOriginalUV(uvPos);
                pFV1.StatusOfVertex = IwFilStatus.Processed;
            }
        }
    }

    public override string ToString()
    {
        return $"IwFilletVertex: {TypeOfVertex} Status: {StatusOfVertex}";
    }
}
