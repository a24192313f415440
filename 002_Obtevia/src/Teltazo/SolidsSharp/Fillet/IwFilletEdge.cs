using System;
using System.Collections.Generic;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet
{
    using Teltazo.SolidsSharp.Brep;
    using Teltazo.SolidsSharp.BrepOperations;
    using Teltazo.SolidsSharp.Construction;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Curve;
    using Teltazo.SolidsSharp.Surface;

    public partial class IwFilletEdge : IwEdge
    {
        public IwFilletEdgeType m_typeOfEdge;

        public double m_dDeviation;
        public IwEdge m_pOrigEdge;     // Pointer to the orignal Brep edge.
        public IwFace m_pOrigFace;     // Pointer to the orginal face.
                                       // If this edge id b-rep edge then this will be null.
        public IwCurveClass m_pCurveClass;
        public IwFilletCorner m_cpCorner;      // Fillet corner for this edge.
        public IwFilStatus m_eStatus;          // Status to be used for various purpose.
        public IwEdge m_pFilletBrepEdge2;     // Fillet Brep Edge grouping map pointer.

        public IwFilletEdge(IwFilletBrep pPseudoBrep, IwFilletCorner cpCorner)
        {
            TypeOfEdge = IwFilletEdgeType.IW_FE_UNKNOWN;
            m_eStatus = IwFilStatus.Unprocessed;
            m_pOrigEdge = null;
            m_pOrigFace = null;
            m_pCurveClass = null;
            m_pFilletBrepEdge2 = null;
            // The constructor adds the edge to the pseudo brep.
            m_cpCorner = cpCorner; // Multiple vertuses can share this corner instance.
                                   // However Edges must be created one at a time.
            pPseudoBrep.AddEdge(this); 
        }

        public IwFilletEdgeType TypeOfEdge
        {
            get { return m_typeOfEdge; }
            set { m_typeOfEdge = value; }
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                if (m_pCurveClass != null)
                {
                    m_pCurveClass.ReSet();
                }
                // Each edgeuse's vertexuse is removed from its vertex's list before disposal, so
                // vertices keep no uses of a disposed edge.
                var edgeuses = new List<IwEdgeuse>();
                GetEdgeuses(edgeuses);
                foreach (var edgeuse in edgeuses)
                {
                    var fvu = edgeuse.Vertexuse;
                    if (fvu.Vertex != null)
                    {
                        fvu.Vertex.VertexuseList.Remove(fvu);
                    }
                    edgeuse.Dispose();
                    fvu.Dispose();
                }

                IsDisposed = true;
            }
        }

        // This method computes the curve and trim curve geometry of this IwFilletEdge
        // according to TypeOfEdge.
        public virtual void CalcCornerEdgeGeom(
            double dApproximationTol,
            bool usePureAnalytics)
        {
            // Every geometry routine reads from the corner, so a corner must be set before this
            // call.
            IwAssert.NotNull(m_cpCorner);

            switch (TypeOfEdge)
            {
                case IwFilletEdgeType.IW_FE_CROSS_SECTION:
                    {
                        CalcCrossSection(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_FILLET_X_FILLET:
                    {
                        CalcFilletIntFillet(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE:
                    {
                        CalcFilletIntSideFace(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION:
                    {
                        CalcRailRailInterpolation(m_cpCorner, usePureAnalytics);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_ON_EDGE:
                    {
                        CalcEdgeOnEdge(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE:
                    {
                        CalcEdgeOnExtendedEdge(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_FILLET_END:
                    {
                        CalcFilletEnd(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_RAIL_EXTENSION:
                    {
                        CalcRailExtension(m_cpCorner);
                        break;
                    }
                case IwFilletEdgeType.IW_FE_BLENDING_RAIL:
                    {
                        CalcBlendingRail();
                        break;
                    }
                case IwFilletEdgeType.IW_FE_TOPO_EDGE_ON_SIDE_FACE:
                    {
                        CalcTopoEdgeOnSideFace(m_cpCorner);
                        break;
                    }
                // These types get their geometry elsewhere, so this method leaves them unchanged.
                case IwFilletEdgeType.IW_FE_CLIFF_RAIL:
                case IwFilletEdgeType.IW_FE_PRECOMPUTED:
                case IwFilletEdgeType.IW_FE_RAIL:
                case IwFilletEdgeType.IW_FE_SETBACK_RAIL:
                case IwFilletEdgeType.IW_FE_SPLIT_FACE:
                default:
                    {
                        // -- No Computation Needed -- 
                        break;
                    }
            }
        }

        // This method computes the 3D curve and UV curve for the Cross Section Edge and its mate.
        // Handles The Cases   3 x 2,    4 x 2,   and    N x 1 Closed Corners
        // The Cases N x 2, N x 3, and N x 4 do not produce FE_CROSS_SECTION edges.
        public void CalcCrossSection(IwFilletCorner pCorner)
        {
            var pStartFVertex = (IwFilletVertex)Vertex;
            var pEndFVertex = (IwFilletVertex)GetOtherVertex(pStartFVertex);
            var pFlpEU = (IwFilletEdgeuse)PrimaryEdgeuse;
            var pSlpEU = (IwFilletEdgeuse)pFlpEU.Mate;
            var pFlpGeom = pFlpEU.FilletGeom;
            var pSlpGeom = pSlpEU.FilletGeom;

            IwFilletSolver pFlpSolver = null;
            IwFilletSolver pSlpSolver = null;
            IwSurface pFlpSurface = null;
            IwSurface pSlpSurface = null;
            bool b_is_start_v_of_flp = true;  // Is start vertex the 0th rail of fillet surface ?
            bool b_is_start_v_of_slp = false; // Is start vertex the 0th rail of fillet surface ?
            bool bSpecialCollision = false;   // Special collision exists which needs repair.

            double dFp_approx_tol;

            if (pFlpGeom != null)
            {
                pFlpSolver = pFlpGeom.FilletSolver;
                pFlpSurface = pFlpGeom.FilletSurface;
                IwAssert.NotNull(pFlpSurface);

                if (pSlpGeom != null &&
                    pSlpGeom != pFlpGeom) // Secondary geom might not exist.
                                          // Primary geom should exist.
                {
                    pSlpSolver = pSlpGeom.FilletSolver;
                    IwAssert.NotNull(pSlpSolver);
                    pSlpSurface = pSlpGeom.FilletSurface;
                    IwAssert.NotNull(pSlpSurface);
                }
                dFp_approx_tol = pFlpSolver.ApproximationTol;

                // Inform b_is_start_v_of_flp and b_is_start_v_of_slp
                if (pCorner != null &&
                    pSlpGeom != null &&
                    pFlpGeom.FilletGeomType != IwFilletGeomType.IW_FG_CLIFF_ROLLOVER &&
                    pSlpGeom.FilletGeomType != IwFilletGeomType.IW_FG_CLIFF_ROLLOVER)
                {
                    IwVertex pPCornerVertex = pCorner.FilletedVertex;

                    switch (pCorner.CornerType)
                    {
                        case IwFilletCornerType.IW_FCR_3_x_2:
                        case IwFilletCornerType.IW_FCR_4_x_2:
                            {
                                // In this case the fillet residing of the Primary Face m_pFlpSurface
                                //	must contain the corner vertex as one of the rails. If the corner vertex
                                //	is not the the 0th rail, set b_is_start_v_of_flp as false.
                                // Whereas, if the corner vertex is the 0th rail of the non-primary
                                //	face's fillet, set b_is_start_v_of_slp as true.
                                if (pFlpSolver.GetVertex(0) != pPCornerVertex)
                                {
                                    b_is_start_v_of_flp = false;
                                }
                                if (pSlpSolver.GetVertex(0) == pPCornerVertex)
                                {
                                    b_is_start_v_of_slp = true;
                                }
                                bSpecialCollision = true;
                                break;
                            }
                        case IwFilletCornerType.IW_FCR_N_x_1_CLOSED:
                            {
                                if (pCorner.IsBlendingCorner())
                                {
                                    bSpecialCollision = true;
                                    break;
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            else
            {
                IwFace pOrigSurface = OriginalFace;
                IwAssert.NotNull(pOrigSurface);
                pFlpSurface = pOrigSurface.Surface;
                IwAssert.NotNull(pFlpSurface);
                dFp_approx_tol = pOrigSurface.Tolerance;
            }

            // The repair moves the control points of one fillet surface onto its neighbour. Any
            // exception from it is swallowed, so cross-section computation goes on with the
            // surfaces it was given.
            if (bSpecialCollision)
            {
                // Exceptions occur  while computing non-analytic Fillet Brep Topology
                try
                {
                    my_examine_n_fix_fillet_geoms(pFlpGeom, b_is_start_v_of_flp, pSlpGeom,
                                                b_is_start_v_of_slp, pStartFVertex, pEndFVertex,
                                                dFp_approx_tol);
                }
                catch
                {
                }
            }

            IwCurve p3DCurve = null;
            IwCurve pFlpUVCurve = null;
            IwCurve pSlpUVCurve = null;

            // UV trim curves must end precisely on iso curves of the surface.  We never compute a UV trim
            // curve itself by intersecting two surfaces, but rather by dropping 3D curves to the quilt of
            // the surfaces.  Therefore, it is important that recalculated vertex points such as seam join
            // points be within tolerance of the original vertex points, so that if 3D curves are dropped
            // onto the fillet surfaces, the end will snap to the iso curves.
            my_create_uv_curve(pStartFVertex, pEndFVertex, bSpecialCollision, pFlpSurface,
                    dFp_approx_tol, out p3DCurve, out pFlpUVCurve, out pSlpUVCurve);

            // We may get the 3D curve from the surface intersection, OR we got the UV curve of the
            // FE edge from a drop operation computing a clean end point on the surface, and must
            // now lift the UV curve back to 3D.
            if (p3DCurve == null)
            {
                IwAssert.NotNull(pFlpUVCurve);
                pFlpSurface.LiftCurve(pFlpSurface.NaturalUVDomain, pFlpUVCurve,
                                            pFlpUVCurve.NaturalInterval, dFp_approx_tol / 10.0, 
                                            out _, out p3DCurve, false);
                IwAssert.NotNull(p3DCurve);
            }
            Curve = p3DCurve;
            p3DCurve.OwningEdge = this;
            pFlpEU.CurveUV = pFlpUVCurve; // Note: UV curves must not extend outside the domain.
            // In a closed N x 1 corner both edgeuses sit on the same fillet geom, so the mate's UV
            // curve comes from the same call.
            if (pCorner != null &&
                pCorner.CornerType == IwFilletCornerType.IW_FCR_N_x_1_CLOSED &&
                pFlpGeom == pSlpGeom)
            {
                IwAssert.NotNull(pSlpUVCurve);
                pSlpEU.CurveUV = pSlpUVCurve;
                pFlpGeom.AddSideFilletEdgeuse(pSlpEU);
            }
            if (pFlpGeom != null)
            {
                pFlpGeom.AddSideFilletEdgeuse(pFlpEU);
            }

            // This branch runs only when a distinct secondary fillet surface exists; its tolerance
            // then comes from the secondary solver.
            if (pSlpSurface != null) // Note: Primary might be null.
            {
                dFp_approx_tol = pSlpSolver.ApproximationTol;

                IwCurve pUnUsed_Curve3D;
                IwCurve pSlpUVCurve1;
                IwCurve pUnUsed_ExtCurve3D;

                my_create_uv_curve(pStartFVertex, pEndFVertex, bSpecialCollision,
                                    pSlpSurface, dFp_approx_tol,
                                    out pUnUsed_Curve3D, out pSlpUVCurve1, out pUnUsed_ExtCurve3D);

                pSlpEU.CurveUV = pSlpUVCurve1;

                pSlpGeom.AddSideFilletEdgeuse(pSlpEU);
            }

        }

        // This method computes the curve and trim curve geometry of Fillet Edge of the type
        // FE_ON_EDGE relative to the otherVertex of this edge.
        // The Vertex must be of the type IW_FV_RAIL_ON_EDGE or IW_FV_INTEREIOR_RAIL_ON_EDGE.
        // Attempt will be made to connect the vertex to the pOpt Corner if it exists.
        public void CalcEdgeOnEdge(IwFilletCorner pOptCorner)
        {
            var pFilVx = (IwFilletVertex)Vertex;
            var pFilOVx = (IwFilletVertex)GetOtherVertex(pFilVx);

            // The edge on whcih pStVx0 is lying, plus corresponding EdgeUse.
            IwEdge pSupOwnerEdge = GetOriginalEdge();

            IwCurve pSupCrv = pSupOwnerEdge.Curve; // 3D Curve
            IwAssert.NotNull(pSupCrv);
            var pSupBsCrv = pSupCrv as IwBSplineCurve;
            if (pSupBsCrv == null)
                pSupBsCrv = pSupCrv.GetNURBS(false);
            IwAssert.NotNull(pSupBsCrv);

            // We will compute the cut B-Curve from the above b curve.
            IwCurve p3DCrv;
            pSupBsCrv.Copy(out p3DCrv);

            IwExtent1d curveDomain = p3DCrv.NaturalInterval;

            // Take a point on the other end of the vertex edge used in the primary Face.
            // Do support curve drop. Get the paramter of that point.

            // Project (drop) a curve point on this curve.
            bool bDropSucceeded;
            double dPntParam1 = 0.0;
            double dPntParam2 = 0.0;
            double dErrorDist;
            // The vertex points may lie up to ten times the edge tolerance off the support curve
            // and still be found.
            double dDropSearchTolerance = 10.0 * pSupOwnerEdge.Tolerance;

            try
            {
                p3DCrv.DropPoint
                    (curveDomain,         // Trim curve's domain
                    pFilVx.Point,           // Interrogation point
                    null,                 // no initial guess: global search
                    dDropSearchTolerance, // search tolerance
                    null,                 // no closest distance limit
                    out bDropSucceeded,           // If succeeded, the point has been found.
                    out dPntParam1,                // If succeeded, par of the curve for the papram point
                    out dErrorDist);              // Mesure of error in drop. We don't use it.
                if (!bDropSucceeded)
                {
                    IwAssert.Fails();
                }
            }
            catch // Exceptions not implemnted.
            {
                SetStatus(IwFilStatus.EndPointDropFailure);
                IwAssert.Fails();
            }

            try
            {
                p3DCrv.DropPoint
                    (curveDomain,                   // Trim curve's domain
                    pFilOVx.Point,                    // Interrogation point
                    null,                             // no initial guess: global search
                    dDropSearchTolerance,                          // search tolerance
                    null,                           // no closest distance limit
                    out bDropSucceeded,             // If succeeded, the point has been found.
                    out dPntParam2,                 // If succeeded, par of the curve for the papram point
                    out dErrorDist);                // Mesure of error in drop. We don't use it.
                if (!bDropSucceeded)
                {
                    IwAssert.Fails();
                }
            }
            catch // Exceptions not implemnted.
            {
                SetStatus(IwFilStatus.EndPointDropFailure);
                IwAssert.Fails();
            }

            var pFlpEu = PrimaryEdgeuse as IwFilletEdgeuse;
            // Trim the support curve to make it a usable trim curve.
            IwExtent1d crvDomain = new IwExtent1d(dPntParam1, dPntParam2, true); // New trim curve's domain.

            // Adjust the edge direction

            if (pOptCorner == null)
            {
                // Without a corner, the curve is trimmed to the two dropped parameters and
                // reversed when the start vertex drops past the end vertex, so the curve runs from
                // the start vertex.
                p3DCrv.Trim(ref crvDomain);
                if (dPntParam1 > dPntParam2)
                {
                    p3DCrv.ReverseParameterization(crvDomain, ref crvDomain); // reverse all
                }
            }
            else
            {
                // With a corner present the curve is not trimmed or reversed here; the reversed
                // parameter order is handled by flipping both edgeuse orientations, which must be
                // opposite to each other.
                if (dPntParam1 > dPntParam2 &&
                    pFlpEu.Orientation == IwOrientationType.SameOrientation)
                {
                    pFlpEu.SetOrientation(IwOrientationType.OppositeOrientation);
                    var pSlpEu = pFlpEu.Mate;
                    IwAssert.IsTrue(pSlpEu.Orientation == IwOrientationType.OppositeOrientation);
                    pSlpEu.SetOrientation(IwOrientationType.SameOrientation);
                }
            }

            Interval = crvDomain;
            Curve = p3DCrv;
            p3DCrv.OwningEdge = this;

            var pFlpGeom = pFlpEu.FilletGeom;
            if (pFlpGeom != null)
            {
                var pFilSurff = pFlpGeom.FilletSurface;
                IwAssert.NotNull(pFilSurff);

                double dParOnFilSurff = 0.0;
                List<IwCurve> hHistory = new List<IwCurve>();
                // The UV curve is dropped over curveDomain, the interval taken before trimming,
                // not over the trimmed interval.
                _ = pFilSurff.DropCurve(pFilSurff.NaturalUVDomain,
                                    p3DCrv,
                                    curveDomain,
                                    dDropSearchTolerance,
                                    out dParOnFilSurff, out _,
                                    hHistory);

                IwAssert.IsTrue(hHistory.Count == 1);
                IwCurve pUVCurve = hHistory[0];

                pFlpEu.CurveUV = pUVCurve;
            }
        }

        // This method computes the curve and trim curve geometry of Fillet Edge of the type
        // FE_RAIL_EXTENSION relative to the otherVertex of this edge.
        public void CalcRailExtension(IwFilletCorner pOptCorner)
        {
            var pFlpEu = (IwFilletEdgeuse)PrimaryEdgeuse;
            var pSlpEu = (IwFilletEdgeuse)pFlpEu.Mate;

            var pFilGeom = pFlpEu.FilletGeom;  // Exists for the Primary Face
            IwAssert.NotNull(pFilGeom);
            var pFilSolver = pFilGeom.FilletSolver;

            // Find the Fillet Geom. Find the rail.
            var pOrigFace = OriginalFace;
            IwAssert.NotNull(pOrigFace);
            var lRailIndex = pFilSolver.FindIndexOfRailOnFace(pOrigFace);

            var pRailEdge = pFilGeom.GetRail(lRailIndex); // IwFilletEdge
            var p3DCurve = (IwBSplineCurve)pRailEdge.Curve; // This is the curve considered till now.
            IwAssert.NotNull(p3DCurve);

            var pRailEu = (IwFilletEdgeuse)pRailEdge.PrimaryEdgeuse;
            var pRailMateEu = (IwFilletEdgeuse)pRailEu.Mate;
            var pRailEU_UVCur = pRailEu.UVTrimCurvePointer;
            var pRailMateEU_UVCur = pRailMateEu.UVTrimCurvePointer;

            // Now extend the "Rail" with proper rail extension approach - Using GeomExtend.
            var pCopyCrv = new IwBSplineCurve(p3DCurve);    // Pure Extension
            var p3DCurveDom = pCopyCrv.NaturalInterval;

            IwCurve pMateUV = null;          // This will be new mate UV
            if (pRailMateEU_UVCur != null)
            {
                pRailMateEU_UVCur.Copy(out pMateUV);
            }

            IwCurve pPrimaryUV = null;      // and the primary UV.
            if (pRailEU_UVCur != null)
            {
                // This will remain in sync with 3D rail extension exercise
                pRailEU_UVCur.Copy(out pPrimaryUV);
            }
            else
            {
                // Compute the UV curve using the evaluation of the curve.
                var pSrfP = pFilGeom.FilletSurface; //data object is a BSpline srf but type filsrf is base
                IwExtent2d tSurfDom = pSrfP.NaturalUVDomain;
                IwVector3d tCvPoint = default;        // (0.0 , 0.0, 0.0);
                IwVector3d tSrfPnt = default;         // (0.0 , 0.0, 0.0);

                // A fixed fraction of the domain, away from both ends, serves as a probe: the rail
                // is expected to be a U iso curve at V-min or V-max, with its parameter equal to
                // surface U.
                double dStepPoint = 0.34567;    // Point to iterrogate in the curve domain
                var dCrvParam = p3DCurveDom.Evaluate(dStepPoint); // Param to iterrogate in surf dom.
                pCopyCrv.EvaluatePoint(dCrvParam, out tCvPoint);

                // use V min
                var dCurveV = tSurfDom.Min.y;
                var tuvrPar = new IwVector2d(dCrvParam, dCurveV);
                pSrfP.EvaluatePoint(tuvrPar, out tSrfPnt);

                // Compare tSrfPnt with tCvPoint. If within tolerance, we have an UV curve.
                // Else try with V max.
                var dDistTol = pFilSolver.ApproximationTol;
                // If the probe point is not on V-min within the approximation tolerance, V-max is
                // tried; failing both, the assertion fires.
                if (tCvPoint.DistanceBetween(tSrfPnt) > dDistTol)
                {
                    // try with max
                    dCurveV = tSurfDom.Max.y;
                    tuvrPar.y = dCurveV;
                    pSrfP.EvaluatePoint(tuvrPar, out tSrfPnt);
                    if (tCvPoint.DistanceBetween(tSrfPnt) > dDistTol)
                    {
                        IwAssert.Fails(); // Assumptions failed.
                    }
                }

                // Create Line Curve - whose direction is U and v is known.
                var tCrPt1 = new IwVector2d(p3DCurveDom.Min, dCurveV);
                var tCrPt2 = new IwVector2d(p3DCurveDom.Max, dCurveV);
                pPrimaryUV = IwCurve.CreateLineSegment((byte)IwDimensionality.TwoSpace,
                                                        true,
                                                        new IwVector3d(tCrPt1),
                                                        new IwVector3d(tCrPt2));
                IwAssert.NotNull(pPrimaryUV);
                // The UV line is given the 3D curve's parameterization, so one trim interval fits
                // both the 3D curve and the UV curve.
                pPrimaryUV.EditParameterization(p3DCurveDom);
                pFlpEu.CurveUV = pPrimaryUV;

            }

            IwVector3d tStVtx, tEdVtx;     // Start and End Vertex of the Extension Rail Edge being Favored.
            var pStFilVx = (IwFilletVertex)Vertex;
            var pEdFilVx = (IwFilletVertex)GetOtherVertex(pStFilVx);

            if (!pStFilVx.IsProcessed())
            {
                IwAssert.Fails();
            }
            tStVtx = pStFilVx.Point;

            if (!pEdFilVx.IsProcessed())
            {
                IwAssert.Fails();
            }
            tEdVtx = pEdFilVx.Point;

            var dApproxTol = pFilSolver.ApproximationTol;
            var dNew_Start_Param = p3DCurveDom.Min;
            var dNew_End_Param = p3DCurveDom.Max;
            bool bDropSucceeded;
            double dErrorDist;

            // Try dropping the point on the Curve
            try
            {
                pCopyCrv.DropPoint(p3DCurveDom, tStVtx,
                                    null,
                                    dApproxTol * 10.0, null,
                                    out bDropSucceeded, out dNew_Start_Param, out dErrorDist);
                if (!bDropSucceeded)
                {
                    IwAssert.Fails();
                }
            }
            catch
            {
                SetStatus(IwFilStatus.EndPointDropFailure);
                IwAssert.Fails();
            }

            try
            {
                pCopyCrv.DropPoint(p3DCurveDom, tEdVtx, null,
                                dApproxTol * 10.0, null,
                                out bDropSucceeded, out dNew_End_Param, out dErrorDist);
            }
            catch
            {
                SetStatus(IwFilStatus.EndPointDropFailure);
                IwAssert.Fails();
            }

            bool bNeedsReverse = false;
            // The 3D curve and the UV curves are trimmed with one ascending interval and reversed
            // together, so they stay parameter-matched.
            if (dNew_Start_Param > dNew_End_Param)
            {
                bNeedsReverse = true;
                p3DCurveDom = new IwExtent1d(dNew_End_Param, dNew_Start_Param);
            }
            else
            {
                p3DCurveDom = new IwExtent1d(dNew_Start_Param, dNew_End_Param);
            }

            // pPrimaryUV is not null here: it is either copied from the rail or built as a line
            // above.
            pCopyCrv.Trim(ref p3DCurveDom);
            pPrimaryUV.Trim(ref p3DCurveDom);
            pMateUV?.Trim(ref p3DCurveDom);

            if (bNeedsReverse)
            {
                // Re-reverse all, now that we computed both start and stop params.
                var tCrvDom = pCopyCrv.NaturalInterval;
                pCopyCrv.ReverseParameterization(tCrvDom, ref tCrvDom);
                pPrimaryUV.ReverseParameterization(tCrvDom, ref tCrvDom);
                pMateUV?.ReverseParameterization(tCrvDom, ref tCrvDom);
            }

            Curve = pCopyCrv;
            pCopyCrv.OwningEdge = this;
            // Now the only thing left to do is to add the uv curve to a side edge.
            pSlpEu.CurveUV = pMateUV;

            pFlpEu.FilletGeom.AddSideFilletEdgeuse(pFlpEu);
        }
        // This method computes the curve and trim curve geometry of Fillet Edge of the type
        // FE_TopoEdgeOnSideFace relative to the otherVertex of this edge. The start vertex must
        // be of the type IW_FV_RAIL_X_EDGEUSE and the end vertex of the type IW_FV_SETBACK.
        public void CalcTopoEdgeOnSideFace(IwFilletCorner pCorner)
        {
            var pStartFVertex = (IwFilletVertex)this.Vertex;
            var pEndFVertex = (IwFilletVertex)this.GetOtherVertex(pStartFVertex);
            IwAssert.IsTrue(pStartFVertex.IsProcessed() && pEndFVertex.IsProcessed());
            IwAssert.IsTrue(pStartFVertex.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE &&
                    pEndFVertex.TypeOfVertex == IwFilletVertexType.IW_FV_SETBACK);

            // Build a line between these two FilletVertices.
            IwVector3d tStartVertexPoint, tEndVertexPoint;
            tStartVertexPoint = pStartFVertex.Point;
            tEndVertexPoint = pEndFVertex.Point;

            // Create UV curve on base surface. This would be made a mate of the fillet curve.
            var pFilOwnerEdge = (IwFilletEdge)this;
            var pFilOriginalFace = pFilOwnerEdge.OriginalFace;

            IwAssert.NotNull(pFilOriginalFace);
            IwSurface pBaseSurface = null;

            // Use the corner's extended surface if there is one.
            if (pCorner is not null)
                pBaseSurface = pCorner.GetExtendedSurface(pFilOriginalFace);
            if (pBaseSurface is null)
                pBaseSurface = pFilOriginalFace.Surface;

            var tSupportCurve = IwCurve.CreateLineSegment((byte)IwDimensionality.ThreeSpace,
                    true, tStartVertexPoint, tEndVertexPoint);
            List<IwCurve> hHistory = new();
            // The line is dropped onto the corner's extended surface when one exists, so the end
            // at the setback vertex may lie outside the face's own surface.
            var tCrvDom = tSupportCurve.NaturalInterval;

            var tSurfDom = pBaseSurface.NaturalUVDomain;
            double dToleranceToUse = pFilOriginalFace.Tolerance;

            double ucurve_s, ucurve_e;

            _ = pBaseSurface.DropCurve(tSurfDom, tSupportCurve, tCrvDom,
                                        dToleranceToUse, out ucurve_s, out ucurve_e, hHistory);
            // Exactly one dropped piece is expected; a split drop is an assertion failure.
            if (hHistory.Count != 1)
            {
                IwAssert.Fails();
            }

            IwCurve pUVCurve = hHistory[0];

            // UV trim curves must end precisely on iso curves of the surface. Fillet Edges on side surfaces
            //	are created by dropping a 3D curves to the quilt of the surfaces. 


            Curve = tSupportCurve;
            tSupportCurve.OwningEdge = this;

            // Put the UV curve into the Mate EdgeUse.
            var pFlpEu = (IwFilletEdgeuse)((IwFilletEdgeuse)PrimaryEdgeuse).Mate;
            pFlpEu.CurveUV = pUVCurve;
        }

        // This function finds the brep edges matching this fillet edge and links them to it
        // through a fillet attribute.
        public void FindFilletBrepEdge
        (List<IwEdge> crEdges,     // Brep edges.
         bool bFindMultipleEdges) // Set to true iff more than one edges possible (like cross sections).
        {
            // For a single match an existing link ends the search; cross sections may match
            // several brep edges and always search again.
            if (!bFindMultipleEdges)
            {
                if (GetFilletBrepEdge() != null)
                    return;  // filletBrepEdge is already set.
            }

            // Add the map attribute to keep track of fillet edge in each brep edge grouping.
            var pFilAttribute = new IwFilletAttribute(0, FilletTags.FilletEdgeMapId);
            AddAttribute(pFilAttribute);

            IwCurve pCurv = Curve;
            IwAssert.NotNull(pCurv);

            // A degenerate curve has no usable midpoint to compare, so it is left unmatched but
            // keeps the attribute.
            if (pCurv.IsDegenerate())
                return; // Can't project a degenerate curve to the other.

            IwExtent1d dCurvDom = pCurv.NaturalInterval;
            // ON_EDGE edges keep the full support curve and carry the trimmed range in Interval,
            // so the midpoint must come from Interval.
            if (FilletEdgeType == IwFilletEdgeType.IW_FE_ON_EDGE)
            {
                dCurvDom = Interval; // based on the owner edge's interval.
            }

            IwVector3d pMidVertex = default; // mid point of the curve.

            pCurv.EvaluatePoint(dCurvDom.Evaluate(0.5), out pMidVertex);

            bool bFoundFilletAttibute = false; // to store match.
            for (int i = 0; i < crEdges.Count; i++)
            {
                var pEdge = crEdges[i];

                IwVector3d midVertex = default; // mid vertex.
                pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(0.5), out midVertex);

                if (!bFindMultipleEdges)
                {
                    // Single match: the midpoints must agree within the brep edge's tolerance.
                    // Multiple matches: the brep edge's midpoint only has to lie on this curve, so
                    // several brep pieces along one fillet edge all match.
                    if (midVertex.DistanceBetween(pMidVertex) < pEdge.Tolerance)
                    {
                        pEdge.AddAttribute(pFilAttribute);
                        return;
                    }
                }
                else // bFindMultipleEdges
                {
                    using var tReturnSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

                    pCurv.GlobalPointSolve(dCurvDom, IwSolverOperationType.Intersect,
                            midVertex,
                            pEdge.Tolerance, null,
                            null, // No Mask
                            IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count >= 1)
                    {
                        pEdge.AddAttribute(pFilAttribute);
                        bFoundFilletAttibute = true;
                    }
                }
            }

            if (bFoundFilletAttibute)
                return; // done.

            RemoveAttribute(pFilAttribute);
            IwAssert.Message("Possible Problem");
            IwAssert.Fails(); // Match failed.
        }
        public IwCurveClass CurveClass => m_pCurveClass;

        public IwEdge GetFilletBrepEdge()
        {
            var pFilAttribute = IwTaggedAttribute.FindFirstAttribute<IwFilletAttribute>(this, FilletTags.FilletEdgeMapId);
            if (pFilAttribute is not null)
            {
                // Iterate to find the right pair for this fillet edge.
                var edges = pFilAttribute.GetEdgeUsers();

                foreach (var pEdge in edges)
                {
                    // The attribute is shared by this edge and its matched brep edges; every user
                    // but this edge is a match.
                    if (pEdge != this)  return pEdge;
                }
            }

            return null;
        }
        public void GetFilletBrepEdges(List<IwEdge> rEdges)
        {
            rEdges.Clear();

            var pFilAttribute = IwTaggedAttribute.FindFirstAttribute<IwFilletAttribute>(this, FilletTags.FilletEdgeMapId);

            if (pFilAttribute != null)
            {
                // Iterate to find the right pair for this fillet edge.
                var kids = pFilAttribute.GetEdgeUsers();

                foreach (var pEdge in kids)
                {
                    if (pEdge != this)
                        rEdges.Add(pEdge);
                }
            }
        }

        public IwFilletCorner FilletCorner => m_cpCorner;
        public IwFilletEdgeType FilletEdgeType => TypeOfEdge;

        public virtual void GetName(string pcMyName)
        {
            switch (TypeOfEdge)
            {
                case IwFilletEdgeType.IW_FE_CROSS_SECTION:
                    // pcMyName is a string passed by value, so these assignments do not reach the
                    // caller.
                    pcMyName = "IW_FE_CROSS_SECTION";
                    break;
                case IwFilletEdgeType.IW_FE_FILLET_X_FILLET:
                    pcMyName = "IW_FE_FILLET_X_FILLET";
                    break;
                case IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE:
                    pcMyName = "IW_FE_FILLET_X_SIDE_FACE";
                    break;
                case IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION:
                    pcMyName = "IW_FE_RAIL_RAIL_INTERPOLATION";
                    break;
                case IwFilletEdgeType.IW_FE_ON_EDGE:
                    pcMyName = "IW_FE_ON_EDGE";
                    break;
                case IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE:
                    pcMyName = "IW_FE_ON_EXTEND_EDGE";
                    break;
                case IwFilletEdgeType.IW_FE_FILLET_END:
                    pcMyName = "IW_FE_FILLET_END";
                    break;
                case IwFilletEdgeType.IW_FE_RAIL_EXTENSION:
                    pcMyName = "IW_FE_RAIL_EXTENSION";
                    break;
                case IwFilletEdgeType.IW_FE_RAIL:
                    pcMyName = "IW_FE_RAIL";
                    break;
                case IwFilletEdgeType.IW_FE_CLIFF_RAIL:
                case IwFilletEdgeType.IW_FE_PRECOMPUTED:
                default:
                    break;
            }
        }

        // Return the original edge.
        public IwEdge GetOriginalEdge()
        {
            return m_pOrigEdge;
        }

        public IwFace OriginalFace => m_pOrigFace;

        public IwCurve GetOriginalUVCurve() //Returns the Orignal UV Curve on Srf. 
        {
            // The mate edgeuse is the one on the original face, so its UV curve is the trim curve
            // on that surface.
            return PrimaryEdgeuse.Mate.UVTrimCurvePointer;
        }

        public void GetBlendingSectionData
        (
            out IwCurve rp3DCurve,                 // Spine 3D curve
            out IwCurve rpPSCurve,                // Parameter Space curve on the base surface
            out IwSurface rpBaseSurface
        )
        {
            rp3DCurve = Curve as IwBSplineCurve;
            IwAssert.NotNull(rp3DCurve);
            rpPSCurve = null;
            rpBaseSurface = null;

            var pFlpEu = PrimaryEdgeuse as IwFilletEdgeuse;
            var pSlpEu = pFlpEu.Mate as IwFilletEdgeuse;

            switch (FilletEdgeType)
            {
                case IwFilletEdgeType.IW_FE_BLENDING_RAIL:
                    {
                        // PS curve is on Base Surface.
                        rpPSCurve = pSlpEu.UVTrimCurve;
                        rpBaseSurface = OriginalFace.Surface;
                        break;
                    }
                case IwFilletEdgeType.IW_FE_CROSS_SECTION:
                    {
                        rpPSCurve = pFlpEu.UVTrimCurve;
                        rpBaseSurface = pFlpEu.FilletGeom.FilletSurface;
                        break;
                    }
                case IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION:
                    {
                        rpPSCurve = pSlpEu.UVTrimCurve;
                        rpBaseSurface = OriginalFace.Surface; // coz Interpolation
                        break;
                    }
                default:
                    {
                        IwAssert.Fails();
                        break;
                    }
            }
        }

        // Get the Status of the Fillet Edge
        public IwFilStatus GetStatus()
        {
            return m_eStatus;
        }

        // a Static method to Create a Complete Fillet Edge.
        // Creates a new Fillet Edge, It's two Fillet Edge Uses and two  new Fillet Vertex Uses and
        // attaches them to the specified vertices. NOTE:  The orientation of the edgeuses will be
        // determined based on the order of the vertices that are passed to the function.
        public static void MakeFilletEdge(
                IwFilletBrep pPseudoBrep,
                IwFilletVertex pStartVertex,
                IwFilletVertex pEndVertex,
                out IwFilletEdge rpNewEdge,
                IwFilletCorner cpCorner)
        {
            IwAssert.NotNull(pStartVertex);
            IwAssert.NotNull(pEndVertex);

            // Creates a new Fillet Edge Instance.
            var pFilEdge = new IwFilletEdge(pPseudoBrep, cpCorner);
            IwAssert.NotNull(pFilEdge);

            // Creates its two Fillet Edge Uses. on edge is Positively oriented and off edge
            // is Negatively Oriented.
            var pStartEu = new IwFilletEdgeuse(pPseudoBrep);
            IwAssert.NotNull(pStartEu);

            var pEndEu = new IwFilletEdgeuse(pPseudoBrep);
            IwAssert.NotNull(pEndEu);

            // Creates two new Fillet Vertex Uses.
            var pStartFVtxU = new IwFilletVertexuse();
            IwAssert.NotNull(pStartFVtxU);
            pStartFVtxU.SetProperty(pStartEu);

            var pEndFVtxU = new IwFilletVertexuse();
            IwAssert.NotNull(pEndFVtxU);
            pEndFVtxU.SetProperty(pEndEu);

            // Attaches the new Edge Uses to the Vertexes.
            pStartVertex.VertexuseList.PostInsert(pStartFVtxU);
            pEndVertex.VertexuseList.PostInsert(pEndFVtxU);

            // Adjust the Edgeuse's orientation.
            // Edgeuse orientation is computed as follows:
            //		S.V Usage			ED_A1	ED_A2
            //		SameOrientation		Same	Opposite
            //		OppositeOriemtation	Opp		Same
            pStartEu.SetOrientation(IwOrientationType.SameOrientation);
            pEndEu.SetOrientation(IwOrientationType.OppositeOrientation);

            // Assigns Edge Uses into the Fillet Edge's Usage List.
            pFilEdge.EdgeuseList.PreInsert(pStartEu);
            pFilEdge.EdgeuseList.PostInsert(pEndEu);

            // Assign Fillet Vertex Uses to the Acquired Fillet Edge Uses.
            pStartEu.FilletVertexuse = pStartFVtxU;
            pEndEu.FilletVertexuse = pEndFVtxU;

            rpNewEdge = pFilEdge;
        }

        public void SetCurveClass(IwCurveClass pCurveClass)
        {
            m_pCurveClass = pCurveClass;
        }
        public void SetFilletEdgeType(IwFilletEdgeType eType)
        {
            TypeOfEdge = eType;
        }
        public void SetFilletCorner(IwFilletCorner pCorner)
        {
            m_cpCorner = pCorner;
        }
        public void SetOriginalEdge(IwEdge pEdge)
        {
            m_pOrigEdge = pEdge;
        }
        public void SetOriginalFace(IwFace pFace)
        {
            m_pOrigFace = pFace;
        }
        public void SetStatus(IwFilStatus eStatus)
        {
            m_eStatus = eStatus;
        }

        public static void my_evaluate_mate
        (
            IwFace pFace,                 // We always need a surface that has UV range of a fillet surface.
            IwVector2d crUV,                  // UV point. Surface will decide if it is on range.
            out IwVector3d rPnt               // UV Evaluated 3D point is going to be stored.
        )
        {
            var pSurface = pFace.Surface;
            IwAssert.NotNull(pSurface);
            var srfDUVomain = pSurface.NaturalUVDomain;

            // Offset and analytic surfaces are evaluated directly even outside the domain. A
            // B-spline surface outside the domain (1e-10 slack) must use extended evaluation, and
            // any other surface type there fails the assertion.
            if (pSurface is IwOffsetSurface
                || srfDUVomain.ContainsPoint2d(crUV, 1e-10)  // Fillet Srf is in Range.
                || pSurface is IwAnalyticSurface)
            {
                pSurface.EvaluatePoint(crUV, out rPnt);
                return;
            }

            // Surface intersection sweep might be lying outside the fillet surface domain.
            // This is a deviation to mere fillet formulation. However we must continue
            // solving the algoritm. To do that, we can't use evalute(). Therefore we
            // call an extended evaluation of BSplince Surface.
            var pBsSurface = pSurface as IwBSplineSurface;
            IwAssert.NotNull(pBsSurface);

            pBsSurface.EvaluatePointOnExtendedSurface(crUV, out rPnt);
            return;
        }

        public static void my_surface_drop_point
        (
            IwSurface pSurface,
            IwVector3d rPnt,
            double dApproxTol,
            List<IwSolution> rSolutions
        )
        {
            rSolutions.Clear();

            var tSrvDom = pSurface.NaturalUVDomain;

            // Range of SurfaceDrop appears to be 10^-06 for a Radius of 500.0;
            // So starting with 10^-08 will make sense.
            var dPrecision = 0.01 * dApproxTol;

            // Loop maximum 5 times.
            for (int i = 0; i < 5; i++)
            {
                pSurface.GlobalPointSolve(tSrvDom, IwSolverOperationType.Minimize, rPnt,
                                            dPrecision,
                                            null, IwSolutionRequestedType.All, rSolutions);
                if (rSolutions.Count > 0)
                    return;

                // Bump the precision to make sure we get a solution
                dPrecision *= 10.0;
            }

            // We should never get here. Falltrough is an unexpected condition.
            IwAssert.Fails();
        }

        public static void my_surface_drop_point
        (
            IwSurface pSurface,
            IwVector3d rPnt,
            double dApproxTol,
            out bool bFoundSolution, // Tells whether we found a solution
            ref IwSolution sSolution
        )
        {
            // The single-solution variant does not assert on failure; the caller checks
            // bFoundSolution.
            bFoundSolution = false;

            using var tReturnSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            var tSrvDom = pSurface.NaturalUVDomain;

            // Range of SurfaceDrop appears to be 10^-06 for a Radius of 500.0;
            // So starting with 10^-08 will make sense.
            var dPrecision = 0.01 * dApproxTol;

            // Loop maximum 5 times.
            for (int i = 0; i < 5; i++)
            {
                pSurface.GlobalPointSolve(tSrvDom, IwSolverOperationType.Minimize, rPnt,
                                            dPrecision,
                                            null,
                                            IwSolutionRequestedType.Single, solutions);

                if (solutions.Count > 0)
                {
                    sSolution = solutions[0];
                    bFoundSolution = true;
                    return;
                }

                // Bump the precision to make sure we get a solution
                dPrecision *= 10.0;
            }
        }

        // Computes th stepoff distances on edges of fFilletgeom, find Binormal vectors,
        // drops these points on the parent surfaces to find UVs.
        public static void my_find_stepoff_uv
        (
            IwFilletSolver pFilSolver,
            double dCurveParam,
            double dStepoffDist,
            IwVector2d[] sUVs             // size must be 2
        )
        {
            for (int i = 0; i < 2; i++)
            {
                var pEu = pFilSolver.GetEdgeuse(i);
                var pSurf = pEu.Face.Surface;

                // The step-off distance is taken as an absolute value, so its sign has no effect.
                // Only the first step-off point is dropped onto each side surface.
                pEu.EvaluateBinormalStepOff(dCurveParam,
                                            System.Math.Abs(dStepoffDist),
                                            out var tLine_A,
                                            out var tLine_B,
                                            out var tLine_in_surface);

                var dApprox_Tol = pFilSolver.ApproximationTol;
                IwSolution sSolution = default;
                my_surface_drop_point(pSurf, tLine_A,
                                        dApprox_Tol,
                                        out var bFlag,
                                        ref sSolution);

                if (!bFlag) // No solution
                {
                    IwAssert.Fails();
                }

                // The first two entries of the solution's start vector are the U and V on the side
                // surface.
                sUVs[i] = new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1]);
            }
        }


        public static void my_srf_srf_intersection
        (
            // These vertex args are optional. if Vertex is passed, 
            //   the resultant curves are made to end at the Vertices, 
            // otherwise, the resultant curves are returned as it is.
            IwVertex pStartV,          // These three can be null, however the surfaces
            IwVertex pEndV,            // must be passed.
            IwVector3d? pOptDirOrRefPnt,
            IwSurface pSurf1,
            IwSurface pSurf2,
            double dApproxTol,
            double dAngleTol,
            out IwCurve rp3DCurve,
            out IwCurve rpUVCurve1,
            out IwCurve rpUVCurve2,
            bool bOptSkipTwoPntsIntersection
        )
        {
            rp3DCurve = rpUVCurve1 = rpUVCurve2 = null;

            if (pStartV == null && pEndV != null)
                IwAssert.Fails(); // If no startv then no endv.

            IwAssert.NotNull(pSurf1); // Both surfaces must exist.
            IwAssert.NotNull(pSurf2); // Both surfaces must exist.

            // Surface domains.
            var tSurfDom1 = pSurf1.NaturalUVDomain;
            var tSurfDom2 = pSurf2.NaturalUVDomain;

            // Estimate tolerances for surface intersections.
            var tInputSurfBBox = pSurf1.CalculateBoundingBox();
            var tOutputSurfBBox = pSurf2.CalculateBoundingBox();

            if (!(tInputSurfBBox.HasValue && tOutputSurfBBox.HasValue))
                return; // Safe exit

            var dInSrfDiagLngth = tInputSurfBBox.Value.DiagonalVector.MaxDimension;
            var dOutSrfDiagLngth = tOutputSurfBBox.Value.DiagonalVector.MaxDimension;

            var dSrfDiag = System.Math.Min
                (dInSrfDiagLngth, dOutSrfDiagLngth); // Dimension of smaller surface.

            // The intersection tolerance scales with the smaller surface's largest box dimension.
            // For example, a 200-unit surface gives 0.002.
            var dSurfIntTol = 0.00001 * dSrfDiag;

            var bABCD = new bool[] { true, true };

            var p3DcrvCollect = new List<IwCurve>();
            var pUV1Collect = new List<IwCurve>();
            var pUV2Collect = new List<IwCurve>();

            // Only analytic-analytic pairs or pairs with a plane get the global intersector; a
            // plane given as pSurf1 is passed as the second argument, and the UV lists swap to
            // match.
            if (pSurf1 is IwAnalyticSurface && pSurf2 is IwAnalyticSurface)
            {
                pSurf1.GlobalSurfaceIntersect(tSurfDom1, pSurf2, tSurfDom2,
                        bABCD,
                        dSurfIntTol, dAngleTol,
                        p3DcrvCollect, pUV1Collect, pUV2Collect,
                        null, null);
            }
            else
            {
                var pPlane = pSurf1 as IwPlane;
                if (pPlane is not null)
                {
                    pSurf2.GlobalSurfaceIntersect(tSurfDom2,
                                        pPlane, tSurfDom1,
                                        bABCD,
                                        dSurfIntTol, dAngleTol,
                                        p3DcrvCollect, pUV2Collect, pUV1Collect,
                                        null, null);
                }
                else
                {
                    var pPlane2 = pSurf2 as IwPlane;
                    if (pPlane2 is not null)
                    {
                        pSurf1.GlobalSurfaceIntersect(tSurfDom1,
                                            pPlane2, tSurfDom2,
                                            bABCD,
                                            dSurfIntTol, dAngleTol,
                                            p3DcrvCollect, pUV1Collect, pUV2Collect,
                                            null, null);
                    }
                }
            }

            // If the above call to globalsurface intersect failed, we might try direct call to
            // TwoPointIntersection.
            if (p3DcrvCollect.Count == 0 &&
                !bOptSkipTwoPntsIntersection &&
                pStartV != null &&
                pOptDirOrRefPnt != null) // If direction is given, try once more.
            {
                var tStDir = pOptDirOrRefPnt.Value;

                if (pEndV != null)
                {
                    IwSurfaceIntersector.TwoPointsIntersection(
                        pStartV.Point, pEndV.Point, tStDir, pSurf1, pSurf2, dApproxTol,
                        out var pCrv3Dir, // The new 3D curve is returned here.
                        out var pCrvPS1,
                        out var pCrvPS2);

                    rp3DCurve = pCrv3Dir;
                    rpUVCurve1 = pCrvPS1;
                    rpUVCurve2 = pCrvPS2;
                }
                else
                {
                    IwSurfaceIntersector.TwoPointsIntersection(
                              pStartV.Point, 
                              null, 
                              tStDir, pSurf1, pSurf2, dApproxTol , 
                              out var pCrv3Dir, // The new 3D curve is returned here.
                              out var pCrvPS1,
                              out var pCrvPS2
                              );
                    rp3DCurve = pCrv3Dir;
                    rpUVCurve1 = pCrvPS1;
                    rpUVCurve2 = pCrvPS2;
                }

                if (rp3DCurve != null)
                {
                    // With only a start vertex, the two-point result is returned without checking
                    // its ends.
                    if (pEndV == null) // Special case - no end vertics - no need to check the end.
                        return;

                    var dCrvParam = rp3DCurve.NaturalInterval;   // Curve Param.
                    rp3DCurve.EvaluatePoint(dCrvParam.Min, out IwVector3d tStVtxBoundary);

                    rp3DCurve.EvaluatePoint(dCrvParam.Max, out IwVector3d tEdVtxBoundary);

                    // Check that the curve ends at the vertices.
                    if (tStVtxBoundary.DistanceBetween(pStartV.Point) < (100.0 * dApproxTol))
                    {
                        if (tEdVtxBoundary.DistanceBetween(pEndV.Point) < (100.0 * dApproxTol))
                        {
                            return; // We are done.
                        }
                    }
                }
            }

            if (p3DcrvCollect.Count == 0)
            {
                var adv_srf_intx = new IwAdvSurfaceIntersection(
                        pSurf1, tSurfDom1, pSurf2, tSurfDom2);

                adv_srf_intx.DoIntersection(dSurfIntTol, dAngleTol,
                                            p3DcrvCollect, pUV1Collect, pUV2Collect,
                                            null, null);
            }

            // If there are multiple curves intersecting at this junction. Pick up the
            // closest one to our start point.

            int raja = 9999; // Intersection index.
            double dGirth = 0.0;            // No girth.
            double dDist = 1.7976931348623158e+307;

            for (int i = 0; i < p3DcrvCollect.Count; ++i)
            {
                var p3Dcrv = p3DcrvCollect[i];
                var p1Curv = pUV1Collect[i];
                var p2Curv = pUV2Collect[i];

                var crvDom = p3Dcrv.NaturalInterval;

                // Adjust the curves to end at Vertex positions provided.
                if (pStartV != null)
                {
                    p3Dcrv.DropPoint(crvDom,              // Trim curve's domain
                                    pStartV.Point,       // Interrogation point
                                    null,                // no initial guess: global search
                                    10.0 * dApproxTol,   // search tolerance
                                    null,                // no closest distance limit
                                    out var bDropSucceeded, // If succeeded, the point has been found.
                                    out var dPntParam1,  // If succeeded, par of the curve for the papram point
                                    out var dErrorDist); // Mesure of error in drop. We don't use it.

                    if (!bDropSucceeded)
                        continue;

                    // There might be only one vertex sent. In that case, no end is computed.
                    if (pEndV != null)
                    {
                        // Drop the end point as well.
                        p3Dcrv.DropPoint(crvDom,              // Trim curve's domain
                                        pEndV.Point,      // Interrogation point
                                        null,             // no initial guess: global search
                                        10.0 * dApproxTol,// search tolerance
                                        null,             // no closest distance limit
                                        out bDropSucceeded, // If succeeded, the point has been found.
                                        out var dPntParam2, // If succeeded, par of the curve for the papram pt
                                        out dErrorDist); // Mesure of error in drop. We don't use it.

                        if (!bDropSucceeded)
                            continue;

                        bool bNeedsReverse = false;
                        if (dPntParam1 > dPntParam2)
                        {
                            bNeedsReverse = true;
                            Obtevia.Utils.Std.Swap(ref dPntParam1, ref dPntParam2);
                        }

                        crvDom = new IwExtent1d(dPntParam1, dPntParam2);

                        p3Dcrv.Trim(ref crvDom);
                        p1Curv?.Trim(ref crvDom);
                        p2Curv?.Trim(ref crvDom);
                        if (bNeedsReverse)
                        {
                            p3Dcrv.ReverseParameterization(crvDom, ref crvDom);
                            p1Curv?.ReverseParameterization(crvDom, ref crvDom);
                            p2Curv?.ReverseParameterization(crvDom, ref crvDom);
                        }
                    }

                    raja = i;
                    break; // Escape the curve loop.
                }

                // If this section is reached, no vertext was give. Attempt to pick the nearest one.
                // by comparing the 3D distance Start point of the curve collected vs. ref point given.
                if (pOptDirOrRefPnt != null)
                {
                    p3Dcrv.EvaluatePoint(crvDom.Min, out IwVector3d tRefPnt);

                    var dCurDist = tRefPnt.DistanceBetween(pOptDirOrRefPnt.Value);
                    if (dCurDist < dDist)
                    {
                        dDist = dCurDist;
                        raja = i;
                    }
                }
                else
                {
                    // NO suitable candidates provided (vertices or direction vector).

                    // Compute maqima.
                    double dCurGirth = p3Dcrv.ApproximateLength(crvDom, 5 /*arbitrary*/);
                    if (dCurGirth > dGirth)
                    {
                        dGirth = dCurGirth;
                        raja = i;
                    }
                }
            }

            // 9999 marks that no candidate was chosen, including when there were none at all.
            if (raja == 9999)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            // Keep the chosen curve and unlink the UV curves of the others.
            for (int i = 0; i < p3DcrvCollect.Count; ++i)
            {
                if (i != raja)
                {
                    var p1Curv = pUV1Collect[i];
                    var p2Curv = pUV2Collect[i];
                    p1Curv?.Unlink();
                    // and
                    p2Curv?.Unlink();
                }
            }

            // Return the new, trimmed curves.
            rp3DCurve = p3DcrvCollect[raja];
            rpUVCurve1 = pUV1Collect[raja];
            rpUVCurve2 = pUV2Collect[raja];

            // Ensure that UV curves are created.
            var dCurveDom = rp3DCurve.NaturalInterval;

            // Any UV curve the intersector did not return is dropped from the chosen 3D curve;
            // exactly one piece is required.
            if (rpUVCurve1 == null)
            {
                var pUV1Dropped = new List<IwCurve>();
                pSurf1.DropCurve(tSurfDom1, rp3DCurve, dCurveDom, dApproxTol,
                        out _, out _, pUV1Dropped);
                IwAssert.IsTrue(pUV1Dropped.Count == 1);
                rpUVCurve1 = pUV1Dropped[0];
            }

            if (rpUVCurve2 == null)
            {
                var pUV2Dropped = new List<IwCurve>();
                pSurf2.DropCurve(tSurfDom2, rp3DCurve, dCurveDom, dApproxTol,
                        out _, out _, pUV2Dropped);
                IwAssert.IsTrue(pUV2Dropped.Count == 1);
                rpUVCurve2 = pUV2Dropped[0];
            }
        }

        public static void my_adjust_uv_on_seam
        (
            IwSurface pSurf,
            IwVector3d rRefDirection,
            IwVector2d rUV
        )
        {
            var tSurfDom = pSurf.NaturalUVDomain;
            var tSurfMin = tSurfDom.Min;
            var tSurfMax = tSurfDom.Max;
            var dToleranceToUse = 0.00001; // arbitrary

            // The seam test compares the iso direction's derivative with rRefDirection. For
            // example, on a U-closed surface, a UV at U-min whose V derivative points more than 90
            // degrees from the reference is moved to U-max.
            pSurf.Evaluate1stDerivatives(rUV, true, true,
                                out var tPnt, out var tUDervative, out var tVDervative);

            // U Closed - v is unclosed.
            if (pSurf.IsClosed(tSurfDom, IwSrfParamType.UDirection))
            {
                if (System.Math.Abs(rUV.x - tSurfMin.x) < dToleranceToUse)   // This is a seam   rUV(U == 0)
                {
                    // rUV is a struct parameter, so in the caller's value these seam snaps take
                    // effect only if IwVector2d is a reference type.
                    rUV.x = tSurfMin.x;  // For outmost exactness.
                    tVDervative.AngleBetweenInRadians(rRefDirection, out var dAngle1); // Vertical alinement
                    if (dAngle1 > (0.5 * System.Math.PI))
                    {
                        rUV.x = tSurfMax.x;
                        return;   // There is no further processing.
                    }
                }
                else
                {
                    if (System.Math.Abs(rUV.x - tSurfMax.x) < dToleranceToUse)
                    {
                        rUV.x = tSurfMax.x;
                        // At U-max the derivative is negated before the angle test, so the same
                        // rule picks the other side of the seam.
                        tVDervative = -tVDervative; // Reverse the derivative
                        tVDervative.AngleBetweenInRadians(rRefDirection, out var dAngle2);
                        if (dAngle2 > 0.5 * System.Math.PI)
                        {
                            rUV.x = tSurfMin.x;
                        }
                    }
                }
            }
            else
            if (pSurf.IsClosed(tSurfDom, IwSrfParamType.VDirection))
            {
                if (System.Math.Abs(rUV.y - tSurfMin.y) < dToleranceToUse)
                {
                    rUV.y = tSurfMin.y; // must keep to closed parameter value.
                    tUDervative.AngleBetweenInRadians(rRefDirection, out var dAngle1);
                    if (dAngle1 > 0.5 * System.Math.PI)
                    {
                        rUV.y = tSurfMax.y;
                        return;
                    }
                }
                else
                {
                    if (System.Math.Abs(rUV.y - tSurfMax.y) < dToleranceToUse)
                    {
                        rUV.y = tSurfMax.y; // must keep to closed parameter value.
                        tUDervative = -tUDervative; // Reverse the derivative.
                        tUDervative.AngleBetweenInRadians(
                            rRefDirection,
                            out var dAngle2);
                        if (dAngle2 > 0.5 * System.Math.PI)
                        {
                            rUV.y = tSurfMin.y;
                        }
                    }
                }
            }
            return;
        }
        // This function extends the fillet geometry along the direction of rail (and side
        // faces) until the rail is crossing the side edge of other faces.
        public static void my_extend_fillet_to_side_edge
        (
            IwFilletGeom pFilletGeom,
            int lRailIndex,
            IwEdgeuse pSideEU, // face being extended by the fillet geom.
                               // This is a spine edge - rail is being extended.
            IwFilletVertexuse pVU, // side vertex use which has the vertex point.
            double rdEdgeParameter, // gives the corresponding stop point of the rail's edge
                                    // after computation.
            out bool rbSuccess
        )
        {
            rbSuccess = false;

            var pFilletSurface = pFilletGeom.FilletSurface as IwBSplineSurface;
            var pFilEdge = pFilletGeom.GetRail(lRailIndex); // Rail edge pointer.
            var pFilEdgeEu = (IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse.Mate;
            var pFilEdgeUVTrimCrv = pFilEdgeEu.UVTrimCurve;

            var tOwnerCurveInterval = pFilEdgeUVTrimCrv.NaturalInterval; // Rail's original interval.

            bool bExtendValue = true;  // Boolean to indicate whether to extend
                                        // the bounds of the curve by increasing or
                                        // decreasing the intervals. by default we
                                        // seem to extend by increasing the intervals

            // Look FilEdgeEU's orientation
            var pOrientation = pFilEdgeEu.Orientation;

            // The opposite vertex need to be determined to depict the direction of extension

            double oMin = tOwnerCurveInterval.Min;

            var pOwnerVx = pFilEdgeEu.Vertexuse.Vertex;
            var ptopVx = pVU.Vertex;

            // The rail extends toward pVU's vertex: it grows below its interval minimum or above
            // its maximum, depending on whether the edgeuse's start vertex is pVU's vertex and on
            // its orientation.
            if ((pOwnerVx != ptopVx && pOrientation == IwOrientationType.SameOrientation)
                    || (pOwnerVx == ptopVx && pOrientation == IwOrientationType.OppositeOrientation))
            {
                bExtendValue = false;
                oMin = tOwnerCurveInterval.Max;
            }
            var method = bExtendValue;

            // Find Normal to the fillet edge of this fillet geom at the the parameter computed
            var tEvalInfs = new IwVector3d[2];

            pFilEdgeUVTrimCrv.Evaluate(oMin, 1, true, tEvalInfs);

            var op_return = tEvalInfs[1]; // first derivative.

            var pSideCurve = pSideEU.UVTrimCurve;
            IwAssert.NotNull(pSideCurve);

            var tSideCrvDom = pSideCurve.NaturalInterval;

            using var tReturnSolutions = ObjectPool.CheckoutList<IwSolution>(8, out var solutions);

            // We need to find point closest to the base point of the line with the cylinder
            pSideCurve.GlobalPointSolve(tSideCrvDom,
                                                IwSolverOperationType.Minimize,
                                                tEvalInfs[0],
                                                1e-10,
                                                null,
                                                null,
                                                IwSolutionRequestedType.Single,
                                                solutions);
            IwAssert.IsTrue(solutions.Count == 1, "Geometric Movement not computed");

            // This is the solutuion
            var dSideCurveParam1 = solutions[0].m_vStart[0];

            // Now Move along the normal's direction untill get at the
            //  local max  maximum distanced from the base point tEvalInfs[0]
            pSideCurve.EvaluatePoint(dSideCurveParam1, out IwVector3d tSideCrvPoint);

            // This is an arbitray value

            var dDistance = 2.0 * tSideCrvPoint.DistanceBetween(tEvalInfs[0]) / op_return.Length();

            var dNewEndParam = oMin + dDistance;  // Chances may exist that the distance is to much
                                                  // to travel.
                                                  // This function gives an estimate.

            if (method)
            {
                dNewEndParam = oMin - dDistance;
            }

            // Now Create a New Curve.
            var pNewCurve =
                pFilEdgeUVTrimCrv.CreateExtendedCurve(dNewEndParam,
                                                    IwContinuityType.GeometricContinuity1And2,
                                                    true);

            IwAssert.NotNull(pNewCurve);


            // Intersect the curve with spine edge's support curve's extended start or stop.
            // The approximate parameters are already known and are refined here.
            var tNewEU_Interval = new IwExtent1d();
            double dNewCuveParam1 = 0.0;
            double dNewCuveParam2 = 0.0;
            double hz_32Distance = 0.0;

            var tNewUVCrvDomain = pNewCurve.NaturalInterval;

            pNewCurve.LocalCurveIntersect
                (tNewUVCrvDomain,
                    pSideCurve,  // and side curve.
                    tSideCrvDom,
                    0.00001, // arbitrary tolerance for curve intersect in UV curve.
                    dNewEndParam, // Suggest for the var 1 we wish to approximate.
                    dSideCurveParam1, // Suggest for the var2 we wish to approximate.
                    out var bFoundIntx,
                    out dNewCuveParam1, out dNewCuveParam2,
                    out hz_32Distance);

            // The intersection starts from the estimated end parameter and the side-curve
            // parameter; if the extension falls short of the side curve, the assertion fires.
            if (!bFoundIntx)
            {
                IwAssert.Fails();
            }

            // rdEdgeParameter is passed by value, so the caller does not see this side-curve
            // parameter.
            rdEdgeParameter = dNewCuveParam2;
            pVU.IntersectionPoint.m_vUVCurvePV[lRailIndex, 0] = new IwVector2d(tSideCrvPoint.x, tSideCrvPoint.y);

            var pCurCrv = pNewCurve.Clone() as IwCurve; // Return variable


            if (method) // Extend value is true. Move toward edge
            {
                tNewEU_Interval = new IwExtent1d(dNewCuveParam1, tOwnerCurveInterval.Max);
            }
            else
            {
                tNewEU_Interval = new IwExtent1d(tOwnerCurveInterval.Min, dNewCuveParam1);
            }

            pCurCrv.Trim(ref tNewEU_Interval);

            // Trim the new curve to the new interval. Above resolution trims both curves at
            // intersection.

            if (method)
            {
                tNewEU_Interval = new IwExtent1d(dNewCuveParam1, tOwnerCurveInterval.Min);
            }
            else
            {
                tNewEU_Interval = new IwExtent1d(tOwnerCurveInterval.Max, dNewCuveParam1);
            }
            pNewCurve.Trim(ref tNewEU_Interval);

            // When extending past the maximum, the trimmed piece runs from max to the
            // intersection, and is reversed so it starts at the intersection.
            if (method == false)
            {
                pNewCurve.ReverseParameterization(tNewEU_Interval, ref tNewEU_Interval);
            }

            var sSideFace = pSideEU.Face.Surface; // Needed for lifting the new support curve.

            var surfaceDom = sSideFace.NaturalUVDomain;
            var toleranceUse = pFilletGeom.FilletSolver.ApproximationTol;

            IwCurve pUVCurve = null;

            sSideFace.LiftCurve(surfaceDom, 
                                    pNewCurve,
                                    tNewEU_Interval, 
                                    toleranceUse,
                                    out var _, 
                                    out pUVCurve, 
                                    false);

            var pBsHandle = pUVCurve.GetNURBS(true); // Trim first.


            //  Now create the rail curve which was the Owner of this Edge of this fillet geom.
            pFilletSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection,
                                                        oMin, 
                                                        0.0, 
                                                        out var pNewCrv);
            var endcrv = pNewCrv.GetNURBS(true);
            var pOwnerBoundCurve = endcrv;

            // Create the surface by sweeping operation.
            var tBSurfaceSweeper = new IwSurfaceSweeper(.001, 2, 0, 0);
            tBSurfaceSweeper.SetBlendDegree(1);
            tBSurfaceSweeper.SetNumberRailSteps(5);

            var tempSrf = sSideFace;
            {
                IwAssert.NotNull(tempSrf);
                var boundaryCurves = new List<IwBSplineCurve>();
                boundaryCurves.Add(pOwnerBoundCurve);

                tBSurfaceSweeper.SetUpTwoRailSweep(pBsHandle, 
                                                    null, 
                                                    1, 
                                                    1, 
                                                    default(IwVector3d),
                                                    boundaryCurves, 
                                                    null,
                                                    null, 
                                                    tempSrf, 
                                                    null);

                tBSurfaceSweeper.LeftRail.MorphType = (int)IwSweepProfileMorphType.SW_PROFILE_MORPH_NONE;
                tBSurfaceSweeper.LeftRail.NumMorphControlPoints = 0;
                tBSurfaceSweeper.CreateRailSweep(out var pSweptSrf, false);

                // Reverse the surface to align its direction for Srf Join.
                if (lRailIndex == 1) // rail to right side of the fillet.
                    pSweptSrf.Reverse(IwSrfParamType.VDirection);


                var domUse = pSweptSrf.NaturalUVDomain;
                var p1 = domUse.Min;
                var p2 = domUse.Max;

                // Need a new one
                p1.x = tNewEU_Interval.Min;
                p2.x = tNewEU_Interval.Max;

                domUse = new IwExtent2d(p1, p2);
                pSweptSrf.Reparameterize(domUse);

                pFilletSurface.JoinWith(
                                // This surface
						IwSrfParamType.UDirection, 
                                bExtendValue,
                                // with This surface
						pSweptSrf, 
                                        IwSrfParamType.UDirection, 
                                        true, // replace
						toleranceUse / 100.0 // small Join tol
					);
            }

            var pOwnerCurve = pFilEdgeUVTrimCrv.OwningEdge as IwFilletEdge;

            pFilEdgeEu.CurveUV = pUVCurve as IwBSplineCurve; // From Lift operation.

            var p3Dlocal = pOwnerCurve.Curve;
            _ = p3Dlocal as IwBSplineCurve;

            var locDom = pFilletSurface.NaturalUVDomain;
            var edgeCoordinate = locDom.Min.y;

            if (lRailIndex == 1)
                edgeCoordinate = locDom.Max.y;

            // The owner's 3D curve is rebuilt from the extended fillet surface's V-min iso curve,
            // or V-max for rail 1.
            pFilletSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, edgeCoordinate, 0.0, out pCurCrv);

            pOwnerCurve.Curve = pCurCrv;      // Set the owner edge's Curve.
                                              // Old member will be destroyed.
            pCurCrv.OwningEdge = pOwnerCurve; // Reset the backward pointer.

            rbSuccess = true;
        }

        internal static void my_cleanup_noise(IwVector2d rUV)
        {
            rUV.x = IwMath.CleanUpNoise(rUV.x);
            rUV.y = IwMath.CleanUpNoise(rUV.y);
        }

        // Note: The order of the arguments to the functions are alwasy FlipGeom and SlipGeom.
        // Calling Sequence may not be this.

        public static void my_examine_n_fix_fillet_geoms
        (
            IwFilletGeom pFilletGeom1,          // Inputs
            bool bAtStartOfGeom1,
            IwFilletGeom pFilletGeom2,
            bool bAtStartOfGeom2,
            IwVertex pStartFV,
            IwVertex pEndFV,
            double dDistTol
        )
        {
            var tStartV = pStartFV.Point;
            var tEndV = pEndFV.Point; // Has the End pointer

            var pFlpSurf = pFilletGeom1.FilletSurface as IwBSplineSurface;
            var pSlpSurf = pFilletGeom2.FilletSurface as IwBSplineSurface;

            IwAssert.NotNull(pFlpSurf);
            IwAssert.NotNull(pSlpSurf);

            // Both surfaces must be either rational or non-rational.
            if (pFlpSurf.IsRational() != pSlpSurf.IsRational())
            {
                IwAssert.Warning($"Unable to check gap between" +
                                        $" two fillets");
                return;
            }

            if (pFlpSurf.GetDegree(IwSrfParamType.VDirection) !=
                pSlpSurf.GetDegree(IwSrfParamType.VDirection))
            {
                IwAssert.Warning("Unable to check gap between two fillets");
                return;
            }

            var geom = new IwBSplineSurface[2];
            var bstartend = new bool[2];
            var orientations = new IwOrientationType[2];
            var gapDistances = new double[2];

            geom[0] = pFlpSurf;
            geom[1] = pSlpSurf;

            bstartend[0] = bAtStartOfGeom1;
            bstartend[1] = bAtStartOfGeom2;

            for (int i = 0; i < 2; ++i) // i goes from 0 to 1
            {
                var dom = geom[i].NaturalUVDomain;
                IwVector2d p1 = default, p2 = default;

                if (bstartend[i])
                {
                    p1 = dom.Evaluate(0, 0);
                    p2 = dom.Evaluate(0, 1);
                }
                else
                {
                    p1 = dom.Evaluate(1, 0);
                    p2 = dom.Evaluate(1, 1);
                }

                geom[i].EvaluatePoint(p1, out var pp1);
                geom[i].EvaluatePoint(p2, out var pp2);

                var td32UVPar1 = tStartV.DistanceBetween(pp1);
                var td32UVPar2 = tStartV.DistanceBetween(pp2);
                double tDist;

                // The boundary end nearer the start vertex is matched to the start; when the far
                // end is nearer, the boundary runs against the edge and the orientation is marked
                // opposite.
                if (td32UVPar1 < td32UVPar2)
                {
                    tDist = tEndV.DistanceBetween(pp2);
                }
                else
                {
                    td32UVPar1 = td32UVPar2;
                    tDist = tEndV.DistanceBetween(pp1);
                    orientations[i] = IwOrientationType.OppositeOrientation;
                }

                gapDistances[i] = System.Math.Max(td32UVPar1, tDist);
                // A gap above 500 times the tolerance is treated as unrelated geometry rather than
                // a gap, and the repair throws.
                if (gapDistances[i] > 500.0 * dDistTol) // Distance lengths are too big !!
                {
                    IwAssert.Throw(IwThrowExceptions.InvalidData);
                }
            } // i.

            double TolMultiplier = dDistTol * 100.0;

            if (gapDistances[0] < dDistTol && gapDistances[1] < dDistTol)
            {
                // When both gaps are already below tolerance, two distinct surfaces are left
                // alone; the same surface on both sides returns only if both gaps are below 1e-10,
                // otherwise it falls through to the equal-gap check and may still copy control
                // points.
                if (pFlpSurf != pSlpSurf || (gapDistances[0] < 1e-10 && gapDistances[1] < 1e-10))
                    return; // we are done.
            }
            else
            {
                // When both gaps exceed 100 times the tolerance, neither surface can serve as the
                // fixed reference, so the repair throws.
                if (gapDistances[0] > TolMultiplier && gapDistances[1] > TolMultiplier)
                {
                    // Cannot do much about the problem.
                    IwAssert.Throw(IwThrowExceptions.InvalidData);
                }
            }

            if (System.Math.Abs(gapDistances[0] - gapDistances[1]) < 1e-10 &&
                gapDistances[0] < dDistTol && gapDistances[1] < dDistTol && pFlpSurf == pSlpSurf)
                return; // same Fillet on both sides.

            // The geom with the larger gap moves onto the other; when the gaps are equal, geom 1
            // is the one that moves.
            var pMovingFilletGeom = pFilletGeom1;

            if (gapDistances[0] < gapDistances[1])
            {
                pMovingFilletGeom = pFilletGeom2;
            }

            var pMovingSurf = pMovingFilletGeom.FilletSurface;

            // now that we know which fillet geom's curve needs adjustment, test that fillets have the
            // same spans so that we can replace shapes with matchibng spans.
            var nurbPointer_for_spans_ = pFlpSurf.NurbPointer;

            int dv = nurbPointer_for_spans_.NumVCtrlPts;

            var control_check = pSlpSurf.NurbPointer;
            int Rajan = control_check.NumVCtrlPts;

            // Copying control points needs the same V control point count; if the counts differ,
            // knot synchronization must leave the surfaces as they are, or the repair stops.
            if (dv != Rajan)
            {
                if (pFlpSurf.SyncronizeSurfaceKnots(pSlpSurf,
                    IwSrfParamType.VDirection) != IwStatus.Success)
                {
                    IwAssert.Fails();
                    return;
                }
            }

            IwNurbsSurface pNurbMovingFilEdge = null;
            IwNurbsSurface pNurbFixingFilEdge = null;


            int fixingRow = 0, fixingLastV = 0, movingRow = 0, movingLastV = 0;

            for (int i = 0; i < 2; ++i)
            {
                var pNURBSSurf = geom[i].NurbPointer;

                // Of the two surfaces, the one with the larger gap is the moving one and the other
                // is fixed; this matches the choice of pMovingFilletGeom above. With equal gaps
                // both passes take the fixing branch, so pNurbMovingFilEdge stays null.
                if (gapDistances[i] > gapDistances[1 - i])
                {
                    pNurbMovingFilEdge = pNURBSSurf;

                    // Edge control points are at the end when the vertex is not at the start.
                    if (!bstartend[i])
                        movingRow = pNurbMovingFilEdge.NumUCtrlPts - 1;

                    movingLastV
                        = pNurbMovingFilEdge.NumVCtrlPts - 1;
                }
                else
                {
                    pNurbFixingFilEdge = pNURBSSurf;
                    if (!bstartend[i])
                        fixingRow = pNurbFixingFilEdge.NumUCtrlPts - 1;

                    fixingLastV = pNurbFixingFilEdge.NumVCtrlPts - 1;
                }
            } // i

            var rational = pNurbMovingFilEdge.IsRational();
            var fixingIsRational = pNurbFixingFilEdge.IsRational();

            // now make the moving edge copy control points of the fixed edge for the common
            // edge portion.
            if (orientations[0] == orientations[1])
            {
                // The same V count on both sides is required here; it was checked above, or knots
                // were synchronized, before this loop.
                for (int bbb = 0; bbb <= movingLastV; ++bbb)
                {
                    pNurbMovingFilEdge.m_controlPoints[movingRow, bbb] =
                        pNurbFixingFilEdge.m_controlPoints[fixingRow, bbb];

                    // Weights are copied only when both surfaces are rational; earlier the
                    // rational flags were required to match.
                    if (rational && fixingIsRational)
                        pNurbMovingFilEdge.m_weights[movingRow, bbb] =
                            pNurbFixingFilEdge.m_weights[fixingRow, bbb];
                }
            }
            else
            {
                for (int i = 0; i <= movingLastV; ++i)
                {
                    pNurbMovingFilEdge.m_controlPoints[movingRow, i] =
                    pNurbFixingFilEdge.m_controlPoints[fixingRow, movingLastV - i];
                    if (rational && fixingIsRational)
                        pNurbMovingFilEdge.m_weights[movingRow, i] =
                            pNurbFixingFilEdge.m_weights[fixingRow, movingLastV - i];
                }
            }

            // Fix the rail curves of the moving fillet geom.
            var FlpUvDom = pMovingSurf.NaturalUVDomain;
            var pMovingSolver = pMovingFilletGeom.FilletSolver;

            // After the boundary control points change, both rails of the moving geom are rebuilt
            // from the V-min and V-max iso curves, so the rail curves stay on the changed surface.
            for (int i = 0; i < 2; ++i)
            {
                var pFilEdgeU = pMovingFilletGeom.GetRail(i);
                double tV = FlpUvDom.Min.y;

                if (i == 1)
                    tV = FlpUvDom.Max.y;

                pMovingSurf.CreateIsoParametricCurve(IwSrfParamType.VDirection, tV,
                                            0.0, out var pVIsoCurveHandle);
                var pCurveerHandle = pFilEdgeU.Curve; // Holder for later deallocation.

                pFilEdgeU.Curve = pVIsoCurveHandle;

                pVIsoCurveHandle.OwningEdge = pFilEdgeU;

                pCurveerHandle?.Unlink();

                // Drop the new rail curve on the solver's side surface at zero offset
                // to recompute the rail's trim curve.
                var pOffsetSurf = pMovingSolver.GetSurface(i);
                IwAssert.NotNull(pOffsetSurf);
                double dOffsetDist = pOffsetSurf.OffsetDistance;
                // The offset is set to zero for the drop so the rail lands on the side surface
                // itself; the original offset is put back right after, whether or not the drop
                // succeeded.
                pOffsetSurf.SetOffsetDistance(0.0);

                var hHistory = new List<IwCurve>();
                int iDropStatus = pOffsetSurf.DropCurve(pOffsetSurf.NaturalUVDomain, pVIsoCurveHandle,
                                            pVIsoCurveHandle.NaturalInterval, dDistTol,
                                            out _, out _, hHistory);
                pOffsetSurf.SetOffsetDistance(dOffsetDist);

                // The trim curve is replaced only when the drop returns status 0 with exactly one
                // piece; otherwise the old UV curve stays.
                if (iDropStatus == 0 && hHistory.Count == 1)
                {
                    var mUV_Crv = (IwFilletEdgeuse)((IwFilletEdgeuse)pFilEdgeU.PrimaryEdgeuse).Mate;
                    var pUVCur = mUV_Crv.UVTrimCurvePointer;
                    pUVCur?.Unlink();
                    pUVCur = hHistory[0];
                    mUV_Crv.CurveUV = pUVCur;
                    pUVCur.OwningEdgeuse = mUV_Crv;
                }
            } // the i variable.
        }
        public override string ToString()
        {
            // TypeOfEdge and status come first, followed by the base edge's text.
            return $"IwFilletEdge: {TypeOfEdge} Status: {m_eStatus}" + base.ToString();
        }
    }
}
