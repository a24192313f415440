/*
 * Builds fillet geometry and merges it into a target brep. Callers register one IwFilletSolver per
 * filleted edge with LoadFilletSolver, which also files each solver's edgeuses under their end
 * vertices in m_vVertexCornerMap; CreateFilletCorners then replaces each vertex's edgeuse list
 * with an IwFilletCorner. DoFilleting calls CreateFilletBrep, which drives corners and solvers
 * through a fixed order of geometry stages into the separate m_pFilletBrep, and then
 * piecewise-merges that brep, combines it only, or inserts intersection topology, trims the
 * original faces, merges and sews it into the target. The surface entry points skip corners: they
 * intersect offset surfaces to seed solvers and finish in DoSurfaceFilleting. Failures are caught
 * item by item and recorded through the three error methods into an optional IwFilletErrorInfo.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Teltazo.SolidsSharp.Fillet { 
public partial class IwFilletExecutive : IwMerge
{
    /// <summary>
    /// The brep being filleted; the constructor locks it against editing and DoFilleting unlocks it
    /// just before merging the fillets into it.
    /// </summary>
    public IwBrep m_pTargetBrep;
    /// <summary>
    /// Separate brep that collects the fillet faces built by CreateFilletBrep or
    /// DoSurfaceFilleting; DoFilleting's trimming branch and DoPiecewiseMerge set it to null once
    /// its contents have gone into the target.
    /// </summary>
    public IwBrep m_pFilletBrep;
    public IwFilletBrep m_pPseudoBrep;
    /// <summary>
    /// When true, DoFilleting and DoSurfaceFilleting insert each fillet's intersection topology
    /// before trimming; on by default.
    /// </summary>
    public bool m_bDoTopologyInsertion;
    /// <summary>
    /// When true, original faces are trimmed against the fillets and the hidden faces deleted; on
    /// by default, and VariableRadiusSurfaceFilleting switches it on regardless.
    /// </summary>
    public bool m_bDoTrimming;
    public IwSelfIntersectionHandler m_pSelfIntersectionHandler;
    /// <summary>
    /// When true, CreateFilletBrep runs the rollover test on every solver and rebuilds the edges of
    /// each corner the test changes.
    /// </summary>
    public bool m_bDoClassificationFlag;
    /// <summary>
    /// When true, DoFilleting runs a full intersect-insert-relate between target and fillet brep
    /// before trimming; off by default.
    /// </summary>
    public bool m_bDoGlobalMerge;
    /// <summary>
    /// When true, DoFilleting hands the whole merge to DoPiecewiseMerge and returns; the
    /// constructor never sets it, so it starts false.
    /// </summary>
    public bool m_bDoPiecewiseMerge;
    /// <summary>
    /// One attribute instance, tagged AllFilletEdgesId, that CreateFilletBrep and
    /// DoSurfaceFilleting pass to AddAttribute for every edge of the fillet brep.
    /// </summary>
    public IwTaggedIntAttribute m_pAttributeE;
    /// <summary>
    /// When true, DoFilleting combines the fillet brep into the target after topology insertion and
    /// returns without trimming or sewing.
    /// </summary>
    public bool m_bMergeFilletsOnly;
    /// <summary>
    /// Taken from the argument of CreateFilletBrep; while it is null the error methods only raise
    /// an assert message and record no indices.
    /// </summary>
    public IwFilletErrorInfo m_pFilletErrors;
    public readonly bool UsePureAnalytics;

    /// <summary>
    /// Sets the default stage flags, creates an empty editable fillet brep and locks the target. A
    /// null target is accepted, as CreateSurfaceFillets uses it, but CreateFilletBrep asserts on it
    /// and then reads its tolerance, so the brep pipeline needs a real target.
    /// </summary>
    public IwFilletExecutive(
        IwBrep pTargetBrep,
        bool bMergeFilletsOnly,
        bool usePureAnalytics = false)
    {
        m_pTargetBrep = pTargetBrep;
        m_pFilletBrep = null;
        m_bDoTopologyInsertion = true;
        m_bDoTrimming = true;
        m_bDoClassificationFlag = true;
        m_bDoGlobalMerge = false;
        m_bMergeFilletsOnly = bMergeFilletsOnly;
        m_pFilletErrors = null;
        m_pPseudoBrep = new IwFilletBrep();
        m_pPseudoBrep.EditingEnabled = true;
        // The lists are already created by their field initialisers, which run before this body,
        // so these calls leave them empty.
        m_vFilletSolvers.Clear();
        m_vFilletCorners.Clear();
        m_vTopoEdges.Clear();
        m_pSelfIntersectionHandler = null;
        // The intersector later driven by DoFilleting and DoSurfaceFilleting is told to ignore
        // tangent contacts.
        TopologyIntersector.m_bIgnoreTangency = true;
        m_pAttributeE = new IwFilletAttribute(0, FilletTags.AllFilletEdgesId);

        if (pTargetBrep != null)
        {
            // Locked so that nothing edits the target while fillet geometry is computed;
            // DoFilleting re-enables editing before merging.
            pTargetBrep.EditingEnabled = false;
        }

        // Composites are enabled on the fillet brep, matching what DoFilleting enables on the
        // target before merging the two.
        m_pFilletBrep = new IwBrep();
        m_pFilletBrep.EditingEnabled = true;
        m_pFilletBrep.MakeComposites = true;

        this.UsePureAnalytics = usePureAnalytics;
    }


    // Public interface
    public List<IwFilletSolver> m_vFilletSolvers = new();

    /// <summary>
    /// Corners built by CreateFilletCorners, one per filleted vertex for which
    /// IwFilletCorner.Create returned a corner.
    /// </summary>
    public List<IwFilletCorner> m_vFilletCorners = new();

    /// <summary>
    /// Every end vertex of a loaded solver's edgeuses, each listed once; CreateFilletCorners walks
    /// this list to build corners.
    /// </summary>
    public List<IwVertex> m_vFilletedVertices = new();

    /// <summary>
    /// Fillet topology edges. AddTopoEdges fills it; after the local merge DoFilleting rebuilds it
    /// with the matching target edges so that RemoveTopoEdges can delete them.
    /// </summary>
    public List<IwEdge> m_vTopoEdges = new();

    public Dictionary<IwFace, IwSurface> m_vExtendedSurfacesMap = new();

    /// <summary>
    /// Keyed by filleted vertex. LoadFilletSolver stores a List&lt;IwEdgeuse&gt; per vertex and
    /// CreateFilletCorners replaces it with the IwFilletCorner, so every reader casts to the type
    /// of the current phase.
    /// </summary>
    public Dictionary<IwVertex, Object> m_vVertexCornerMap = new();
    /// <summary>
    /// Maps each loaded solver's edgeuses to their solver; Dictionary.Add throws if the same
    /// edgeuse is loaded twice.
    /// </summary>
    public Dictionary<IwEdgeuse, IwFilletSolver> m_vEdgeuseSolverMap = new();

    public void AddTopoEdges(IwFilletEdge pTopoEdge)
    {
        this.m_vTopoEdges.Add(pTopoEdge);
    }

    /// <summary>
    /// Linear scan that is true when any stored handle point lies strictly closer than dTolerance
    /// to the test point, and false for an empty list.
    /// </summary>
    static bool my_find_coincident_handle(List<IwVector3d> rHandlePnts, IwVector3d sTestHandle, double dTolerance)
    {
        bool bFound = false;
        for (int k = 0; k < rHandlePnts.Count; k++)
        {
            var v = rHandlePnts[k];
            if (sTestHandle.DistanceBetween(v) < dTolerance)
            {
                bFound = true;
                break;
            }
        }
        return bFound;
    }


    /// <summary>
    /// Picks the fillet geom whose first rail has an end vertex nearest to sRailEnd, excluding
    /// geoms whose surface midpoint coincides with a handle point. A geom at the same distance as
    /// the current best replaces it, so the last of equal candidates wins. If none qualifies, index
    /// 0 is returned; the result is always true, and an empty list makes the indexer throw.
    /// </summary>
    static bool my_find_connected_fillet(List<IwFilletGeom> rFGeoms, IwVector3d sRailEnd, double dTolerance, List<IwVector3d> rHandlePnts, out IwFilletGeom rpFG)
    {
        // Starts far above any real distance so the first qualifying geom sets the best value.
        double dMinDist = 1.7976931348623158e+307;
        int nFound = 0;
        for (int k = 0; k < rFGeoms.Count; k++)
        {
            IwFilletGeom pFG = rFGeoms[k];
            IwFilletEdge pFE = pFG.GetRail(0);
            IwVertex pVS = pFE.StartVertex;
            IwVector3d sPS = pVS.Point;
            IwVector3d sPE = pFE.GetOtherVertex(pVS).Point;
            // Holds the nearer of the two end distances: ends 3 and 7 away from sRailEnd give 3.
            double dMaxDist = Math.Min(sPS.DistanceBetween(sRailEnd), sPE.DistanceBetween(sRailEnd));
            if (dMaxDist > dMinDist)
                continue;


            IwSurface pSurf = pFG.FilletSurface;
            // The point at the middle of the natural UV domain stands for the whole fillet
            // surface; a match with any handle point excludes this geom.
            pSurf.EvaluatePoint(pSurf.NaturalUVDomain.Mid, out IwVector3d sMidPnt);
            if (my_find_coincident_handle(rHandlePnts, sMidPnt, dTolerance))
            {
                continue;
            }
            else
            {
                dMinDist = dMaxDist;
                nFound = k;
            }
        }

        // Only a warning: the nearest candidate is still returned when it lies farther than
        // dTolerance.
        if (dMinDist > dTolerance)
        {
            IwAssert.Message("Possible Problem");
        }

        rpFG = rFGeoms[nFound];
        return true;
    }

    /// <summary>
    /// Reports the first interval whose midpoint classification refers to pTargetFace; when none
    /// does, rbFound stays false and the index keeps the sentinel 99999999.
    /// </summary>
    public static void my_find_good_interval_in_face(IwCurveClass pCC, IwFace pTargetFace, out bool rbFound, out int rlFoundIndex)
    {
        rbFound = false;
        rlFoundIndex = 99999999;
        for (int n = 0; n < pCC.Intervals.Count; n++)
        {
            if (pCC.Intervals[n].MidPointClass.ObjectUsed == pTargetFace)
            {
                rbFound = true;
                rlFoundIndex = n;
                break;
            }
        }
    }

    //FILLET EXECUTIVE - CONSTANTDISTANCE ON SURFACES
    public void ConstDistSurfaceFilleting(
    List<IwFace> rFaces, int rlCurrFaceIndex,
    List<IwFace> rFaces2, int rlCurrFaceIndex2,
    bool bOr1, bool bOr2,
    double dDistance, IwBoundaryTrimmingType eTrimType, int lCrossSectionType, double dTolerance, double dBlendScale)
    {
        // Offsets both face surfaces by the fillet distance, intersects the two offsets to find
        // where a fillet centre can lie, and starts one IwConstantDistanceFS per intersection
        // branch before DoSurfaceFilleting builds and trims the faces.
        IwFace pFace = rFaces[rlCurrFaceIndex];
        IwFace pFace2 = rFaces2[rlCurrFaceIndex2];
        IwSurface pSurface1 = pFace.Surface;
        IwSurface pSurface2 = pFace2.Surface;

        // The side flags choose the offset side: bOr1 false with distance 2 offsets surface 1 by
        // -2.
        double dSide1 = 1.0;
        double dSide2 = 1.0;
        if (!bOr1) dSide1 = -1.0;
        if (!bOr2) dSide2 = -1.0;
        IwOffsetSurface pOffsetSurface1 = new IwOffsetSurface(dSide1 * dDistance, pSurface1, false);
        IwOffsetSurface pOffsetSurface2 = new IwOffsetSurface(dSide2 * dDistance, pSurface2, false);

        List<IwCurve> vUVCurves1 = new List<IwCurve>(); List<IwCurve> vUVCurves2 = new List<IwCurve>();

        bool[] pbInOrder = new bool[] { true, true };
        // UV tolerance scales with the distance: a distance of 5 gives 0.005.
        double dUVTol = System.Math.Abs(dDistance) / 1000;

        // The seed loop below indexes vUVCurves1 and vUVCurves2 with the same i, so their entries
        // are taken to match branch by branch.
        pOffsetSurface1.GlobalSurfaceIntersect(pOffsetSurface1.NaturalUVDomain, pOffsetSurface2, pOffsetSurface2.NaturalUVDomain,
            pbInOrder, dUVTol, 0.0, null, vUVCurves1, vUVCurves2, null, null);

        // No intersection means the offsets never meet, so no fillet exists and nothing is built
        // or loaded.
        if (vUVCurves1.Count == 0) return;
        // With several branches, every pair is tested for crossings in the first surface's
        // parameter space; any crossing is reported through IwAssert.Fails.
        if (vUVCurves1.Count > 1)
        {
            for (int i = 0; i < vUVCurves1.Count; i++)
            {
                IwCurve pTIDCurve1 = vUVCurves1[i];
                IwExtent1d sExt1 = pTIDCurve1.NaturalInterval;

                for (int j = i + 1; j < vUVCurves1.Count; j++)
                {
                    IwCurve pTIDCurve2 = vUVCurves1[j];
                    IwExtent1d sExt2 = pTIDCurve2.NaturalInterval;

                    // The solution list is borrowed from ObjectPool for the length of the using
                    // block.
                    using (ObjectPool.CheckoutList<IwSolution>(10, out List<IwSolution> rSolns))
                    {
                        pTIDCurve1.GlobalCurveIntersect(sExt1, pTIDCurve2, sExt2, dUVTol, rSolns);
                        if (rSolns.Count > 0)
                        {
                            IwAssert.Fails();
                        }
                    }
                }
            }
        }

        IwFilletSurfaceGenerator pFSG = null;
        bool bCircular = false;
        // The flag passed to the circular generator is true only when the type value is 1, so the
        // two circular cases share one constructor call and can differ only through it.
        if (lCrossSectionType == 1) bCircular = true;
        switch (lCrossSectionType)
        {
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR:
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR_FORCE_G2:
                // The circular generator's tolerance is 100 times the fillet tolerance: 0.001
                // gives 0.1.
                pFSG = new IwCircularCrossSectionFSG(bCircular, 100.0 * dTolerance, false, false);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_LINEAR:
                pFSG = new IwLinearCrossSectionFSG();
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_COMPROMISE:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 1);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_PERPENDICULAR:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 2);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_HERMITE_CUBIC:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 3);
                break;
            // An unknown type is reported and leaves pFSG null, which is still handed to every
            // solver below.
            default:
                IwAssert.Fails();
                break;
        }

        IwConstantDistanceFS pConstantRadiusFS;
        for (int i = 0; i < vUVCurves1.Count; i++)
        {
            IwCurve pTIDCurve1 = vUVCurves1[i];
            IwExtent1d sExt1 = pTIDCurve1.NaturalInterval;

            IwCurve pTIDCurve2 = vUVCurves2[i];
            IwExtent1d sExt2 = pTIDCurve2.NaturalInterval;

            // Seeds come from an interior, off-centre parameter of each branch: natural interval
            // [0,10] gives parameter 4.567. The UV curves carry u and v in x and y, so z is
            // dropped.
            pTIDCurve1.EvaluatePoint(sExt1.Evaluate(0.4567), out IwVector3d vPnt);
            pTIDCurve2.EvaluatePoint(sExt2.Evaluate(0.4567), out IwVector3d vPnt2);
            IwVector2d cUVPoint = new IwVector2d();
            IwVector2d cUVPoint2 = new IwVector2d();

            cUVPoint.x = vPnt.x; cUVPoint.y = vPnt.y;
            cUVPoint2.x = vPnt2.x; cUVPoint2.y = vPnt2.y;

            // One solver per branch, all sharing the same generator instance; the angles 30 and 1
            // degree are passed in radians. Loading puts the solver into m_vFilletSolvers, the
            // list DoSurfaceFilleting walks.
            pConstantRadiusFS = new IwConstantDistanceFS(dTolerance, IwMath.DegreesToRadians(30.0), IwMath.DegreesToRadians(1.0), dDistance, pSurface1, pSurface2, bOr1, bOr2);
            pConstantRadiusFS.SetFilletSurfaceGenerator(pFSG);
            LoadFilletSolver(pConstantRadiusFS);
            pConstantRadiusFS.CalcSurfaceFilletGeom(cUVPoint, cUVPoint2, eTrimType);
        }
        // Builds faces for every loaded solver, including any loaded earlier on this executive.
        DoSurfaceFilleting(null);
    }


    //FILLET EXECUTIVE - CONSTANTRADIUS ON SURFACES
    public void ConstRadiusSurfaceFilleting(
        List<IwFace> rFaces, int rlCurrFaceIndex,
        List<IwFace> rFaces2, int rlCurrFaceIndex2,
        double dFilletRadius1, double dFilletRadius2,
        IwBoundaryTrimmingType eTrimType, int lCrossSectionType, double dTolerance, double dBlendScale)
    {
        // Same flow as ConstDistSurfaceFilleting, but each surface has its own signed radius: the
        // sign selects the side and the solver receives absolute values.
        IwFace pFace = rFaces[rlCurrFaceIndex];
        IwFace pFace2 = rFaces2[rlCurrFaceIndex2];

        IwSurface pSurface1 = pFace.Surface;
        IwSurface pSurface2 = pFace2.Surface;

        // The signed radii are used directly as offset distances, so a negative radius offsets to
        // the opposite side of its surface.
        IwOffsetSurface pOffsetSurface1 = new IwOffsetSurface(dFilletRadius1, pSurface1, false);
        IwOffsetSurface pOffsetSurface2 = new IwOffsetSurface(dFilletRadius2, pSurface2, false);

        List<IwCurve> vUVCurves1 = new(); List<IwCurve> vUVCurves2 = new();

        // Tolerance from both radii: 2 and -3 give (2 + 3) / 1000 = 0.005.
        double dUVTol = (System.Math.Abs(dFilletRadius1) + System.Math.Abs(dFilletRadius2)) / 1000;

        bool[] pbInOrder = new bool[] { true, true };

        pOffsetSurface1.GlobalSurfaceIntersect(pOffsetSurface1.NaturalUVDomain, pOffsetSurface2, pOffsetSurface2.NaturalUVDomain,
            pbInOrder, dUVTol, null, null, vUVCurves1, vUVCurves2, null, null);

        if (vUVCurves1.Count == 0) return;
        if (vUVCurves1.Count > 1)
        {
            for (int i = 0; i < vUVCurves1.Count; i++)
            {
                IwCurve pTIDCurve1 = vUVCurves1[i];
                IwExtent1d sExt1 = pTIDCurve1.NaturalInterval;

                for (int j = i + 1; j < vUVCurves1.Count; j++)
                {
                    IwCurve pTIDCurve2 = vUVCurves1[j];
                    IwExtent1d sExt2 = pTIDCurve2.NaturalInterval;

                    using (ObjectPool.CheckoutList<IwSolution>(10, out List<IwSolution> rSolns))
                    {
                        pTIDCurve1.GlobalCurveIntersect(sExt1, pTIDCurve2, sExt2, dUVTol, rSolns);
                        if (rSolns.Count > 0)
                        {
                            IwAssert.Fails();
                        }
                    }
                }
            }
        }

        IwFilletSurfaceGenerator pFSG = null;
        bool bCircular = false;
        if (lCrossSectionType == 1) bCircular = true;
        switch (lCrossSectionType)
        {
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR:
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR_FORCE_G2:
                pFSG = new IwCircularCrossSectionFSG(bCircular, 100.0 * dTolerance, false, false);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_LINEAR:
                pFSG = new IwLinearCrossSectionFSG();
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_COMPROMISE:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 1);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_PERPENDICULAR:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 2);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_HERMITE_CUBIC:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 3);
                break;
            default:
                IwAssert.Fails();
                break;
        }

        IwConstantRadiusFS pConstantRadiusFS;
        for (int i = 0; i < vUVCurves1.Count; i++)
        {
            IwCurve pTIDCurve1 = vUVCurves1[i];
            IwExtent1d sExt1 = pTIDCurve1.NaturalInterval;

            IwCurve pTIDCurve2 = vUVCurves2[i];
            IwExtent1d sExt2 = pTIDCurve2.NaturalInterval;

            pTIDCurve1.EvaluatePoint(sExt1.Evaluate(0.4567), out IwVector3d vPnt);
            pTIDCurve2.EvaluatePoint(sExt2.Evaluate(0.4567), out IwVector3d vPnt2);
            IwVector2d cUVPoint = new IwVector2d();
            IwVector2d cUVPoint2 = new IwVector2d();

            cUVPoint.x = vPnt.x; cUVPoint.y = vPnt.y;
            cUVPoint2.x = vPnt2.x; cUVPoint2.y = vPnt2.y;

            // A negative radius turns off that side's flag: radius -3 gives bOr2 false, and the
            // solver is built with 3.
            bool bOr1 = true;
            bool bOr2 = true;
            if (dFilletRadius1 < 0.0) bOr1 = false;
            if (dFilletRadius2 < 0.0) bOr2 = false;

            pConstantRadiusFS = new IwConstantRadiusFS(dTolerance, IwMath.DegreesToRadians(30.0), IwMath.DegreesToRadians(1.0),
                System.Math.Abs(dFilletRadius1), System.Math.Abs(dFilletRadius2), pSurface1, pSurface2, bOr1, bOr2);
            pConstantRadiusFS.SetFilletSurfaceGenerator(pFSG);
            LoadFilletSolver(pConstantRadiusFS);
            pConstantRadiusFS.CalcSurfaceFilletGeom(cUVPoint, cUVPoint2, eTrimType);
        }
        DoSurfaceFilleting(null);
    }


    //CVARIABLE RADIUS FILLETS BETWEEN SURFACES

    public void VariableRadiusSurfaceFilleting(IwFace pFace, IwFace pFace2, bool bOr1, bool bOr2, IwLawCurve pLaw, IwBoundaryTrimmingType eTrimType,
        int lCrossSectionType, double dTolerance, double dBlendScale)
    {
        // Fillets two faces with a radius that follows pLaw: offsets at one representative radius
        // locate the branches, then each branch goes to a variable-radius solver together with an
        // extended, trimmed copy of its curve.
        IwSurface pSurface1 = pFace.Surface;
        IwSurface pSurface2 = pFace2.Surface;
        IwExtent1d sLawLimits = new(0, 1);
        Span<double> pLawResults = stackalloc double[3];

        // The law is sampled once at the middle of [0,1]; its first result is the radius for both
        // offsets and for the UV tolerance, so a law value of 4 gives offsets of ±4 and tolerance
        // 0.004.
        pLaw.Evaluate(sLawLimits.Evaluate(0.5), sLawLimits, false, pLawResults);
        double dSide1 = 1.0;
        double dSide2 = 1.0;

        double dRadiusValue = pLawResults[0];

        if (!bOr1) dSide1 = -1.0;
        if (!bOr2) dSide2 = -1.0;
        IwOffsetSurface pOffsetSurface1 = new IwOffsetSurface(dSide1 * dRadiusValue, pSurface1, false);
        // Extension is enabled on both offsets because the second intersection below runs over
        // domains enlarged past their natural bounds.
        pOffsetSurface1.SetAllowExtension(true);
        IwOffsetSurface pOffsetSurface2 = new IwOffsetSurface(dSide2 * dRadiusValue, pSurface2, false);
        pOffsetSurface2.SetAllowExtension(true);

        List<IwCurve> vActualUVCurves1 = new List<IwCurve>(); List<IwCurve> vUVCurves1 = new List<IwCurve>(); List<IwCurve> vUVCurves2 = new List<IwCurve>();
        List<IwCurve> vUVCurves3 = new List<IwCurve>();
        bool[] pbOrIRSP = new bool[] { true, true };

        IwSurface pBaseSurface1 = pOffsetSurface1.BaseSurface;
        IwAssert.NotNull(pBaseSurface1);
        IwSurface pBaseSurface2 = pOffsetSurface2.BaseSurface;
        IwAssert.NotNull(pBaseSurface2);

        IwExtent2d sUVDomain1 = pBaseSurface1.NaturalUVDomain;
        IwExtent2d sUVDomain2 = pBaseSurface2.NaturalUVDomain;

        double dUVTol = dRadiusValue / 1000;

        // First pass over the natural domains. vActualUVCurves1 receives the curves from the
        // output slot before the two UV lists, which get the branches on each surface.
        pOffsetSurface1.GlobalSurfaceIntersect(sUVDomain1, pOffsetSurface2, sUVDomain2,
            pbOrIRSP, dUVTol, null, vActualUVCurves1, vUVCurves1, vUVCurves2, null, null);
        // Both base domains are enlarged by SetupOffsetExtension with factor 0.2, and the second
        // pass fills vUVCurves3 from the same slot as vActualUVCurves1; the loop below pairs the
        // two by index and reports unequal counts.
        IwFilletSolver.SetupOffsetExtension(pBaseSurface1, ref sUVDomain1, 0.2);
        IwFilletSolver.SetupOffsetExtension(pBaseSurface2, ref sUVDomain2, 0.2);
        pOffsetSurface1.GlobalSurfaceIntersect(sUVDomain1, pOffsetSurface2, sUVDomain2,
            pbOrIRSP, dUVTol, null, vUVCurves3, null, null, null, null);


        if (vUVCurves1.Count == 0)
        {
            return;
        }

        if (vUVCurves1.Count > 1)
        {
            for (int i = 0; i < vUVCurves1.Count; i++)
            {
                IwCurve pTIDCurve1 = vUVCurves1[i];
                IwExtent1d sExt1 = pTIDCurve1.NaturalInterval;

                for (int j = i + 1; j < vUVCurves1.Count; j++)
                {
                    IwCurve pTIDCurve2 = vUVCurves1[j];
                    IwExtent1d sExt2 = pTIDCurve2.NaturalInterval;

                    using (ObjectPool.CheckoutList<IwSolution>(10, out List<IwSolution> rSolns))
                    {
                        pTIDCurve1.GlobalCurveIntersect(sExt1, pTIDCurve2, sExt2, dUVTol, rSolns);
                        if (rSolns.Count > 0)
                        {
                            IwAssert.Fails();
                        }
                    }
                }
            }
        }
        IwFilletSurfaceGenerator pFSG = null;
        bool bCircular = false;

        if (lCrossSectionType == 1) bCircular = true;
        switch (lCrossSectionType)
        {
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR:
            case (int)IwFilletSurfaceGenType.IW_FSG_CIRCULAR_FORCE_G2:
                pFSG = new IwCircularCrossSectionFSG(bCircular, 100.0 * dTolerance, false, false);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_LINEAR:
                pFSG = new IwLinearCrossSectionFSG();
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_COMPROMISE:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 1);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_PERPENDICULAR:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 2);
                break;
            case (int)IwFilletSurfaceGenType.IW_FSG_BLEND_CURVE_HERMITE_CUBIC:
                pFSG = new IwBlendCurveCrossSectionFSG(dBlendScale, 3);
                break;
            default:
                IwAssert.Fails();
                break;
        }

        if (vActualUVCurves1.Count != vUVCurves3.Count) IwAssert.Fails();
        for (int i = 0; i < vActualUVCurves1.Count; i++)
        {
            IwCurve pTIDCurve1 = vUVCurves3[i];
            IwExtent1d sIntervalC1 = vUVCurves1[i].NaturalInterval;
            IwExtent1d sIntervalC2 = vUVCurves2[i].NaturalInterval;

            IwExtent1d sExtIntersal;
            // The span to fillet per branch: MINIMAL keeps the overlap of the two UV curve
            // intervals and skips the branch when they are disjoint; every other trim type takes
            // their union. Intervals [0,4] and [1,6] give [1,4] or [0,6].
            if (eTrimType == IwBoundaryTrimmingType.IW_BT_MINIMAL)
            {
                IwExtent1d? rExt = sIntervalC1.Intersect(sIntervalC2);
                if (rExt == null)
                    continue;

                sExtIntersal = (IwExtent1d)rExt;
            }
            else
            {
                sExtIntersal = sIntervalC1.Union(sIntervalC2);
            }

            
            // An open extended curve is cut down near the span: the actual curve's points at the
            // span ends are projected onto it with tolerance 100 * dTolerance, and the branch is
            // skipped when either projection fails.
            if (!pTIDCurve1.IsClosed(sExtIntersal))
            {
                IwCurve pActualCurve = vActualUVCurves1[i];
                pActualCurve.EvaluatePoint(sExtIntersal.Min, out IwVector3d vStartPnt);
                pActualCurve.EvaluatePoint(sExtIntersal.Max, out IwVector3d vEndPnt);

                IwExtent1d sCurveExt = pTIDCurve1.NaturalInterval;

                pTIDCurve1.DropPoint(sCurveExt, vStartPnt, null, 100 * dTolerance, null, out bool bFirstV1, out double UfirstV1, out _);
                pTIDCurve1.DropPoint(sCurveExt, vEndPnt, null, 100 * dTolerance, null, out bool bLastV1, out double UlastV1, out _);
                if (!bFirstV1 || !bLastV1)
                    continue;

                sExtIntersal = new IwExtent1d(UfirstV1, UlastV1, true);

                // Pads the projected span by 20% of its length on each side and clamps to the
                // curve: projected parameters 2 and 6 give 1.2 to 6.8, or 1.2 to 6.5 if the curve
                // ends at 6.5.
                double dMin = sExtIntersal.Min - 0.2 * sExtIntersal.Length;
                double dMax = sExtIntersal.Max + 0.2 * sExtIntersal.Length;
                dMin = sCurveExt.ClampValue(dMin);
                dMax = sCurveExt.ClampValue(dMax);

                sExtIntersal = new IwExtent1d(dMin, dMax);
                pTIDCurve1.Trim(ref sExtIntersal);
            }

            IwCurve pIwC1 = vUVCurves1[i];
            IwCurve pIwC2 = vUVCurves2[i];
            // Seeds still come from the natural-domain UV curves, not from the extended curve.
            pIwC1.EvaluatePoint(sIntervalC1.Evaluate(0.4567), out IwVector3d vPnt);
            pIwC2.EvaluatePoint(sIntervalC2.Evaluate(0.4567), out IwVector3d vPnt2);

            IwVector2d cUVPoint = new IwVector2d();
            IwVector2d cUVPoint2 = new IwVector2d();
            cUVPoint.x = vPnt.x; cUVPoint.y = vPnt.y;
            cUVPoint2.x = vPnt2.x; cUVPoint2.y = vPnt2.y;

            // This solver takes the numeric side signs rather than the flags, plus the trimmed
            // extended curve and the law.
            IwVariableRadiusSurfaceSurfaceFS pVariableRadiusFS = new IwVariableRadiusSurfaceSurfaceFS(dTolerance,
            IwMath.DegreesToRadians(30.0), IwMath.DegreesToRadians(1.0), pSurface1, pSurface2, dSide1, dSide2, pTIDCurve1, pLaw, false);
            pVariableRadiusFS.SetFilletSurfaceGenerator(pFSG);
            LoadFilletSolver(pVariableRadiusFS);
            pVariableRadiusFS.CalcSurfaceFilletGeom(cUVPoint, cUVPoint2, eTrimType);
        }

        // Trimming is forced on here whatever was set earlier, and the setting stays on the
        // executive afterwards.
        SetDoTrimming(true);
        DoSurfaceFilleting(null);
    }

    /// <summary>
    /// Returns the solution with the smallest starting solution value, keeping the earliest on
    /// ties. An empty list, or one whose values all reach the initial bound, leaves the index at
    /// 999999 and the indexer throws.
    /// </summary>
    static IwSolution my_get_best_solution(List<IwSolution> rSolutions)
    {
        double dBestValue = 1.7976931348623158e+307;
        int idx = 999999;
        for (int i = 0; i < rSolutions.Count; i++)
        {
            var sSolution = rSolutions[i];
            if (sSolution.m_vStart.m_dSolutionValue < dBestValue)
            {
                dBestValue = sSolution.m_vStart.m_dSolutionValue;
                idx = i;
            }
        }
        return rSolutions[idx];
    }

    /// <summary>
    /// Builds constant-radius fillet surfaces between two bare surfaces with no target brep: a
    /// throwaway executive hosts one solver, seeds come from the two UV curves, and the resulting
    /// surfaces are appended to rFilletSurfs. Nothing is trimmed, merged or sewn.
    /// </summary>
    public static void CreateSurfaceFillets(
        IwSurface pSurface1, IwSurface pSurface2,
        IwCurve pUVCurve1, IwCurve pUVCurve2,
        double dTolerance, double dFilletRadius1, double dFilletRadius2, int lCrossSectionType,
        List<IwSurface> rFilletSurfs)
    {
        IwFilletExecutive pFX = new IwFilletExecutive(null, false, false);


        // Create IwFilletSurfaceGenerator
        IwFilletSurfaceGenerator pFSG = null;
        bool bCircular = true;
        // Fixed generator settings: tolerance 0.1, with the other two flags false.
        double dTol = 0.1;
        bool bTolIsTimesPositionTol = false;
        bool bMakeFillet = false;

        // This switch uses its own numbering, not the enum used by the other entry points: 1 is
        // linear, 2 circular with the flag false, 3 circular with it true; anything else is
        // reported and leaves pFSG null.
        switch (lCrossSectionType)
        {
            case 1:
                pFSG = new IwLinearCrossSectionFSG();
                break;
            case 2: bCircular = false; goto case 3;
            case 3:
                pFSG = new IwCircularCrossSectionFSG(bCircular, dTol, bTolIsTimesPositionTol, bMakeFillet);
                break;
            default:
                IwAssert.Fails();
                break;
        }

        // Get approximate midpoints of the UV curves (for circular trim loops, the midpoint of the natural interval
        // may not be a point on the curve, so use an extreme interior point).
        IwExtent1d sUVCurveExtentU = pUVCurve1.NaturalInterval;
        IwExtent1d sUVCurveExtentV = pUVCurve2.NaturalInterval;
        pUVCurve1.EvaluatePoint(sUVCurveExtentU.Evaluate(0.4567), out IwVector3d sUVMidpntU);
        pUVCurve2.EvaluatePoint(sUVCurveExtentV.Evaluate(0.4567), out IwVector3d sUVMidpntV);
        IwVector2d sUVU = new IwVector2d();
        IwVector2d sUVV = new IwVector2d();

        sUVU.x = sUVMidpntU.x; sUVU.y = sUVMidpntU.y;
        sUVV.x = sUVMidpntV.x; sUVV.y = sUVMidpntV.y;

        // A negative radius selects the reverse side and the solver receives the absolute value,
        // as in ConstRadiusSurfaceFilleting.
        bool bOr1 = true;
        bool bOr2 = true;
        if (dFilletRadius1 < 0.0) bOr1 = false;
        if (dFilletRadius2 < 0.0) bOr2 = false;

        IwConstantRadiusFS pConstantRadiusFS = new IwConstantRadiusFS(dTolerance, IwMath.DegreesToRadians(30.0), IwMath.DegreesToRadians(1.0),
                System.Math.Abs(dFilletRadius1), System.Math.Abs(dFilletRadius2), pSurface1, pSurface2, bOr1, bOr2);

        // Reverse trimming is turned off before any geometry is computed.
        pConstantRadiusFS.SetReverseTrim(false);
        pConstantRadiusFS.SetFilletSurfaceGenerator(pFSG);

        pFX.LoadFilletSolver(pConstantRadiusFS);

        // Create a brep face from pSurface1 and pSurface2 for user purpose
        IwBrep pTempBrep = new IwBrep();
        // Faces spanning each surface's whole natural UV domain are made in a temporary brep; the
        // solver itself is built from the surfaces.
        IwFace pFace1 = null;
        IwFace pFace2 = null;
        pTempBrep.CreateFaceFromSurface(pSurface1, pSurface1.NaturalUVDomain, out pFace1);
        pTempBrep.CreateFaceFromSurface(pSurface2, pSurface2.NaturalUVDomain, out pFace2);
        pTempBrep.EditingEnabled = true;

        // Get geometry of the fillet
        pConstantRadiusFS.CalcSurfaceFilletGeom(sUVU, sUVV, IwBoundaryTrimmingType.IW_BT_NONE);

        List<IwFilletGeom> rFGeoms = new();
        pConstantRadiusFS.GetFilletGeoms(rFGeoms);

        // Each surface is moved to the caller's list and the geom's reference is cleared, so the
        // geom no longer holds it; geoms without a surface add nothing.
        for (int i = 0; i < rFGeoms.Count; i++)
        {
            IwFilletGeom pFG = rFGeoms[i];
            {
                IwSurface pSurface = pFG.FilletSurface;
                if (pSurface != null)
                {
                    rFilletSurfs.Add(pSurface);
                    pFG.FilletSurface = null;
                }
            }
        }
    }
    /// <summary>
    /// Debug view: clears the display, draws each face in red with the normal of its surface in
    /// cyan at the middle of the surface's natural domain (not the face's trimmed domain), then
    /// shows the picture. A null brep draws nothing.
    /// </summary>
    public void DrawFacesDebug(IwBrep pBrep)
    {
        if (pBrep == null) return;

        List<IwFace> pvFaces = new();
        pBrep.GetFaces(pvFaces);
        Gfx.Erase();
        for (int i = 0; i < pvFaces.Count; i++)
        {
            Gfx.Red();
            var pFace = pvFaces[i];
            pFace.DrawDebug();
            var pSurf = pFace.Surface;

            pSurf.EvaluateNormal(pSurf.NaturalUVDomain.Mid, true, true, out IwVector3d vPnt, out IwVector3d sNorm);

            Gfx.Cyan();
            sNorm.Draw(vPnt);
        }
        Gfx.Show();
    }

    // Calls the M.S. specific methods to do the filleting
    public IwStatus CreateFilletBrep(IwFilletErrorInfo pOptFilletErrorInfo)
    {
        // Runs the fillet stages over every corner and solver in a fixed order. A failing item is
        // caught, recorded against its vertex or edge, and the loop goes on; status becomes Error
        // and stays so, so the check after each stage reports again at every later stage. Corner
        // vertex geometry is computed both before and after the solvers run, and corner edges only
        // after them.
        IwAssert.NotNull(m_pTargetBrep);
        IwStatus status = IwStatus.Success;
        // The fillet brep is built at a tenth of the target tolerance and restored to the full
        // value before returning: target 0.01 gives 0.001 while building.
        double dOriginalTol = m_pTargetBrep.Tolerance;

        m_pFilletBrep.SetTolerance(0.1 * dOriginalTol, false);

        m_pFilletErrors = pOptFilletErrorInfo;

        int i;
        for (i = 0; i < m_vFilletCorners.Count; i++)
        {
            IwFilletCorner pCorner = m_vFilletCorners[i];
            try
            {
                // When corner topology cannot be made, vertex geometry is not attempted for that
                // corner.
                pCorner.MakeCornerTopology();
            }
            catch
            {
                FilletCornerErr(pCorner, IwFilletErrorType.CornerUnableToMakeTopology);
                status = IwStatus.Error;
                continue;
            }
            try
            {
                pCorner.CalcCornerVertGeom();
            }
            catch
            {
                FilletCornerErr(pCorner, IwFilletErrorType.CornerVertexComputationFailure);
                status = IwStatus.Error;
            }

        }

        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }
        for (i = 0; i < m_vFilletCorners.Count; i++)
        {
            IwFilletCorner pCorner = m_vFilletCorners[i];
            // Degenerate corners keep their topology as made; only the others are adjusted.
            bool bDegenerate = pCorner.CheckDegeneracy();
            if (!bDegenerate)
            {
                try
                {
                    pCorner.AdjustTopology();
                }
                catch
                {
                    FilletCornerErr(pCorner, IwFilletErrorType.CornerTopologyAdjustmentFailure);
                    status = IwStatus.Error;
                }
            }
        }

        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }

        for (i = 0; i < m_vFilletSolvers.Count; i++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i];
            try
            {
                // Per-edge fillet geometry, computed once every corner has its topology.
                pSolver.CalcFilletGeom();
            }
            catch
            {
                FilletSolverErr(pSolver, IwFilletErrorType.EdgeSurfaceComputationFailure);
                status = IwStatus.Error;
            }
        }

        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }

        for (i = 0; i < m_vFilletCorners.Count; i++)
        {
            IwFilletCorner pCorner = m_vFilletCorners[i];
            try
            {
                // Vertex geometry is recomputed now that the solvers' geometry exists, then corner
                // edge geometry is built.
                pCorner.CalcCornerVertGeom();
            }
            catch
            {
                FilletCornerErr(pCorner, IwFilletErrorType.CornerVertexComputationFailure);
                status = IwStatus.Error;
            }
            try
            {
                pCorner.CalcCornerEdgeGeom();
            }
            catch
            {
                FilletCornerErr(pCorner, IwFilletErrorType.CornerEdgeComputationFailure);
                status = IwStatus.Error;
            }
        }

        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }

        for (int i2 = 0; i2 < m_vFilletSolvers.Count; i2++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i2];
            try
            {
                // Rails are trimmed after the corners have their edge geometry.
                pSolver.TrimRails();
            }
            catch
            {
                FilletSolverErr(pSolver, IwFilletErrorType.EdgeUnableToTrimRailCurve);
                status = IwStatus.Error;
            }
        }
        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }

        // The rollover test may change corners, which it collects in pvModifiedCorners; each
        // collected corner has its edges reinitialised and its edge geometry rebuilt.
        if (m_bDoClassificationFlag)
        {
            List<IwFilletCorner> pvModifiedCorners = new();
            for (int j = 0; j < m_vFilletSolvers.Count; j++)
            {
                IwFilletSolver pSolver = m_vFilletSolvers[j];
                try
                {
                    pSolver.TestRollOver(pvModifiedCorners);
                }
                catch
                {
                    FilletSolverErr(pSolver, IwFilletErrorType.UnableToProcessRollover);
                    status = IwStatus.Error;
                }
            }

            for (i = 0; i < pvModifiedCorners.Count; i++)
            {
                IwFilletCorner pCorner = pvModifiedCorners[i];
                // Get reconcile the corner edges with the newly adjusted fillets
                pCorner.ReInitializeCornerEdges();
                try
                {
                    pCorner.CalcCornerEdgeGeom();
                }
                catch
                {
                    FilletCornerErr(pCorner, IwFilletErrorType.CornerEdgeComputationFailure);
                    status = IwStatus.Error;
                }
            }

        }

        if (status != IwStatus.Success) IwAssert.Fails();

        // Step 5: Calculate the surface geometry for all the pieces
        for (i = 0; i < m_vFilletCorners.Count; i++)
        {
            IwFilletCorner pCorner = m_vFilletCorners[i];
            try
            {
                // Corner surface geometry comes last among the geometry stages, after any rollover
                // changes.
                pCorner.CalcCornerGeom();
            }
            catch
            {
                FilletCornerErr(pCorner, IwFilletErrorType.CornerGeometryComputationFailure);
                status = IwStatus.Error;
            }
        }
        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }

        //
        // Step 6 : Create IwBrep to represent the final fillet answer
        //
        for (i = 0; i < m_vFilletSolvers.Count; i++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i];
            for (int j = 0; j < pSolver.m_vFilletGeoms.Count; j++)
            {
                // Each fillet geom adds its face to m_pFilletBrep; a failure is recorded against
                // the solver's first edge.
                IwFilletGeom pFilletGeom = pSolver.m_vFilletGeoms[j];
                try
                {
                    pFilletGeom.MakeFaceBrep(m_pFilletBrep);
                }
                catch
                {
                    FilletSolverErr(pSolver, IwFilletErrorType.EdgeFilletFaceCreation);
                    status = IwStatus.Error;
                }
            }
        }

        if (status != IwStatus.Success)
        {
            IwAssert.Fails();
        }


        // Every fillet-brep edge receives the shared attribute before sewing.
        List<IwEdge> pvEdges3 = new();
        m_pFilletBrep.GetEdges(pvEdges3);
        for (i = 0; i < pvEdges3.Count; i++)
        {
            pvEdges3[i].AddAttribute(m_pAttributeE);
        }

        // The sewer starts at the lowered fillet-brep tolerance, ignores problems, and skips
        // region nesting and validation.
        IwSew pSewFillets = new IwSew(new IwSewCallBack(), m_pFilletBrep.Tolerance, true, true);
        pSewFillets.m_bDoRegionNesting = false;
        pSewFillets.m_bIgnoreProblems = true;
        pSewFillets.m_bFastEdgeCompare = true;
        pSewFillets.m_bValidateResult = false;

        try
        {
            var options = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };
            pSewFillets.DoSewing(m_pFilletBrep, options, null, null, out _, out _, out _, out _, false);
        }
        catch
        {
            FilletExecErr(IwFilletErrorType.ExecErrorSewingFillets);
            IwAssert.Fails();
        }

        try
        {
            // Two more sewing passes at one and two times the original tolerance: 0.01 gives
            // passes at 0.01 and 0.02 after the first at 0.001.
            for (i = 1; i <= 2; i++)
            {
                pSewFillets.SetSewingTolerance(i * dOriginalTol);
                var options = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };
                pSewFillets.DoSewing(m_pFilletBrep, options, null, null, out _, out _, out _, out _, false);
            }
        }
        catch
        {
            FilletExecErr(IwFilletErrorType.ExecErrorSewingFillets);
            IwAssert.Fails();
        }

        m_pFilletBrep.SetTolerance(dOriginalTol, false);
        return status;
    }

    public void CreateFilletCorners(bool bMakeBevelCorner, IwFilletErrorInfo pOptFilletErrorInfo)
    {
        // Needs LoadFilletSolver to have filled m_vFilletedVertices. Each vertex's edgeuse list
        // goes to IwFilletCorner.Create; a null result drops the vertex from the map, otherwise
        // the entry is replaced by the corner. After this call map values are corners, so a second
        // call fails the list cast.
        for (int i = 0; i < m_vFilletedVertices.Count; i++)
        {
            IwVertex pVertex = m_vFilletedVertices[i];
            var vUses = (List<IwEdgeuse>)m_vVertexCornerMap[pVertex];
            IwAssert.NotNull(vUses);
            IwFilletCorner pCorner = IwFilletCorner.Create(pVertex, vUses, this);

            if (pCorner == null)
            {
                IwAssert.Message("Error or Unimplemented corner case");
                m_vVertexCornerMap.Remove(pVertex);
                continue;
            }

            m_vFilletCorners.Add(pCorner);
            m_vVertexCornerMap.Remove(pVertex);
            m_vVertexCornerMap.Add(pVertex, pCorner);
        }
    }

    // Calls the generic method to do the filleting and then the MS specific method
    public IwStatus DoFilleting(IwFilletErrorInfo pOptFilletErrorInfo)
    {
        // Stage markers in the error info record how far the run got; CreatedFilletBrep is set
        // even when building failed, and the failure then shows only in status.
        if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.None;
        // Starts as Error so that an exception from CreateFilletBrep leaves the result Error.
        IwStatus status = IwStatus.Error;
        try
        {
            status = CreateFilletBrep(pOptFilletErrorInfo);
        }
        catch
        {
            FilletExecErr(IwFilletErrorType.ExecErrorCreatingFilletBrep);
            IwAssert.Fails();
        }
        if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.CreatedFilletBrep;
        
        // The target is unlocked and both breps are registered with the intersector, which every
        // branch below works through.
        m_pTargetBrep.EditingEnabled = true;
        m_pTargetBrep.MakeComposites = true;
        TopologyIntersector.SetPrimaryBrep(m_pTargetBrep);
        TopologyIntersector.SetOtherBrep(m_pFilletBrep);

        // Piecewise mode returns right after DoPiecewiseMerge, skipping the edge map, trimming and
        // the final manifold check.
        if (m_bDoPiecewiseMerge)
        {
            DoPiecewiseMerge();
            return status;
        }

        // Links fillet edges to the fillet brep's edges; the attribute tagging below reads these
        // links through GetFilletBrepEdge.
        SetFilletBrepEdgeMap();

        List<IwFilletGeom> pvFGeoms = new();

        // Topology Insertion
        if (m_bDoTopologyInsertion)
        {
            for (int i = 0; i < m_vFilletSolvers.Count; i++)
            {
                IwFilletSolver pSolver = m_vFilletSolvers[i];
                pSolver.GetFilletGeoms(pvFGeoms);
                for (int j = 0; j < pvFGeoms.Count; j++)
                {
                    IwFilletGeom pFG = pvFGeoms[j];
                    pFG.InsertIntersectionTopology();
                }
            }

            for (int i = 0; i < m_vFilletCorners.Count; i++)
            {
                IwFilletCorner pCorner = m_vFilletCorners[i];
                pCorner.InsertIntersectionTopology();
            }


            if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.TopologyInsertion;
        }

        // Merge-only mode combines the fillet brep into the target after insertion and returns
        // without global merge, trimming, sewing or the manifold check.
        if (m_bMergeFilletsOnly)
        {
            m_pTargetBrep.MergeBrep(m_pFilletBrep, IwMergeOperationType.CombineOnly, 0, false);
            return status;
        }

        if (m_bDoGlobalMerge)
        {
            // Global merge intersects the two whole breps, lamina edges included, at the target's
            // tolerance.
            TopologyIntersector.m_lIntersectLaminaEdges = 1;
            TopologyIntersector.Set3DApproximationTolerance(m_pTargetBrep.Tolerance);
            TopologyIntersector.IntersectInsertRelate();

            if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.GlobalMerge;
        }

        if (m_bDoTrimming)
        {
            var pTI = TopologyIntersector;
            // A fresh mark generation; each target vertex and edge that the intersector pairs with
            // one in the other brep is marked together with its partner before the geoms trim the
            // original surfaces.
            IwTopology.NewMark();

            {
                List<IwVertex> pvVts = new();
                m_pTargetBrep.GetVertices(pvVts);
                for (int i = 0; i < pvVts.Count; i++)
                {
                    if (pTI.GetOther(pvVts[i]) is IwVertex pOther)
                    {
                        pOther.Mark();
                        pvVts[i].Mark();
                    }
                }

                List<IwEdge> pvEdges = new();
                m_pTargetBrep.GetEdges(pvEdges);
                int nEdgesMarked = 0;

                for (int i = 0; i < pvEdges.Count; i++)
                {
                    var pEdge = pvEdges[i];
                    IwEdge pOther = (IwEdge)pTI.GetOther(pEdge);
                    if (pOther != null)
                    {
                        nEdgesMarked++;
                        pEdge.Mark();
                        pOther.Mark();
                    }
                }

                List<IwFace> pvFacesToKill = new(32);

                List<IwFace> pvFOTrim = new(32);

                for (int i = 0; i < m_vFilletSolvers.Count; i++)
                {
                    IwFilletSolver pSolver = m_vFilletSolvers[i];
                    pSolver.GetFilletGeoms(pvFGeoms);
                    for (int j = 0; j < pvFGeoms.Count; j++)
                    {
                        IwFilletGeom pFG = pvFGeoms[j];
                        // Each geom adds the faces it trims to pvFOTrim and the faces to remove to
                        // pvFacesToKill.
                        pFG.TrimOriginalSurfaces(pvFOTrim, pvFacesToKill);
                    }
                }

                List<IwFace> pvFilletFaces = new(32);
                List<IwFace> pvOrphanedOriginalFaces = new(32);
                m_pFilletBrep.GetFaces(pvFilletFaces);
                // Fillet-brep faces that no geom put in pvFOTrim are collected without duplicates
                // and deleted along with the hidden faces.
                for (int i = 0; i < pvFilletFaces.Count; i++)
                {
                    IwFace pFace = pvFilletFaces[i];
                    if (!pvFOTrim.Contains(pFace))
                    {
                        pvOrphanedOriginalFaces.AddUnique(pFace);
                    }
                }

                pTI.DeleteFaces(pvFacesToKill, true);
                pTI.DeleteFaces(pvOrphanedOriginalFaces, true);
            }

            // Fillet-brep edges standing for fillet edges that lie on an original edge or on a
            // side face get a fresh FilletEdgesId attribute, kept in pvFilletAttribs; after
            // merging and sewing these attributes are used to find the target edges carrying them.
            List<IwFilletAttribute> pvFilletAttribs = new();
            {
                List<IwEdge> pvFilletBrepEdges = new();
                m_pFilletBrep.GetEdges(pvFilletBrepEdges);
                for (int i = 0; i < m_vTopoEdges.Count; i++)
                {
                    if (m_vTopoEdges[i] is IwFilletEdge pFilletEdge)
                    {
                        if (pFilletEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_ON_EDGE ||
                            pFilletEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_TOPO_EDGE_ON_SIDE_FACE)
                        {
                            IwCurve pCurve = pFilletEdge.Curve;
                            if (pCurve != null)
                            {
                                IwEdge pEdge = pFilletEdge.GetFilletBrepEdge(); // edge on pFilletBrep
                                if (pEdge != null)
                                {
                                    if (pvFilletBrepEdges.Contains(pEdge))
                                    {
                                        IwFilletAttribute pTEA = new IwFilletAttribute(0, FilletTags.FilletEdgesId);
                                        pEdge.AddAttribute(pTEA);
                                        pvFilletAttribs.Add(pTEA); // store attrib ptr in a vector
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Combines the trimmed fillet brep into the target; the fillet brep's edges and
            // composite edges are disposed right after.
            m_pTargetBrep.MergeBrep(m_pFilletBrep, IwMergeOperationType.CombineOnly, 0, false);

            if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.LocalMerge;

            {
                List<IwCEdge> pvCEdges = new();
                m_pFilletBrep.GetCEdges(pvCEdges);
                foreach (var pE in System.Linq.Enumerable.Concat(m_pFilletBrep.GetEdges(), pvCEdges))
                    pE.Dispose();
            }

            // Sews the target starting at a tenth of its tolerance and doubles until no lamina
            // edges remain or the tolerance reaches 0.0008 of the largest bounding-box dimension.
            // Tolerance 0.01 and largest dimension 100 give passes at 0.001, 0.002 up to 0.064,
            // seven at most. A failed pass also doubles the tolerance.
            double Tol = 0.1 * m_pTargetBrep.Tolerance;
            IwExtent3d? pBBoxW = m_pTargetBrep.CalculateBoundingBox();
            // Without a bounding box the method returns here, before topo-edge removal and the
            // manifold check.
            if (pBBoxW == null) return status;
            double dMaxTol = 0.0008 * pBBoxW.Value.DiagonalVector.MaxDimension;
            IwSew pSewOrig = new IwSew(new IwSewCallBack(), Tol, true, true);
            pSewOrig.m_bDoRegionNesting = true;
            pSewOrig.m_bIgnoreProblems = false;
            pSewOrig.m_bValidateResult = false;
            while (Tol < dMaxTol)
            {
                pSewOrig.SetSewingTolerance(Tol);
                int lLamCount = 0;
                try
                {
                    var options = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };
                    pSewOrig.DoSewing(m_pTargetBrep, options, null, null, out _, out lLamCount, out _, out _, false);
                    if (lLamCount == 0)
                        break;

                    Tol = Tol * 2.0;
                    pSewOrig.SetSewingTolerance(Tol);
                }
                catch
                {
                    FilletExecErr(IwFilletErrorType.ExecErrorSewingToOriginalBrep);
                    IwAssert.Fails();
                    Tol = Tol * 2.0;
                }
            }

            pTI.SetPrimaryBrep(m_pTargetBrep);
            m_vTopoEdges.Clear();

            // Rebuilds m_vTopoEdges from the kept attributes: one with no edge users is given the
            // target brep as owner and queried again, is skipped if still unused, and otherwise
            // must have exactly one edge.
            for (int i = 0; i < pvFilletAttribs.Count; i++)
            {
                IwFilletAttribute pTEA = pvFilletAttribs[i];
                List<IwEdge> pvET = pTEA.GetEdgeUsers();
                if (pvET.Count == 0)
                {
                    pTEA.AddOwner(m_pTargetBrep);
                    pvET = pTEA.GetEdgeUsers();
                    if (pvET.Count == 0)
                    {
                        continue;
                    }
                }
                IwAssert.IsTrue(pvET.Count == 1);
                m_vTopoEdges.Add(pvET[0]);
            }

            // Removes the fillet topology edges from the merged target, then runs the boolean
            // post-processing.
            RemoveTopoEdges();
            BooleanPostProcess(true);

            m_pFilletBrep = null;

            if (pOptFilletErrorInfo != null) pOptFilletErrorInfo.m_eStage = IwFilletStageType.LocalSewAndClean;
        }

        // Test whether all edges are manifold
        {
            // Any target edge that is neither manifold, lamina nor wire fails the whole run with
            // ExecEdgesWithMoreThanTwoFaces, even after a successful status.
            List<IwEdge> pvEdges4 = new();
            m_pTargetBrep.GetEdges(pvEdges4);

            for (int i = 0; i < pvEdges4.Count; i++)
            {
                var pEdge = pvEdges4[i];
                if (!pEdge.IsManifold() && !pEdge.IsLamina() && !pEdge.IsWire())
                {
                    FilletExecErr(IwFilletErrorType.ExecEdgesWithMoreThanTwoFaces);
                    return IwStatus.Error;
                }
            }
        }

        return status;
    }

    public void DoPiecewiseMerge()
    {
        // Records whether the target was a closed manifold solid before merging; at the end the
        // target is made manifold when solid regions exist or it was not closed.
        bool bPrimaryClosed = false;
        if (m_pTargetBrep.IsManifoldSolid())
            bPrimaryClosed = true;

        List<IwRegion> pvRegions = new();
        m_pTargetBrep.GetRegions(pvRegions);
        // Each region is tagged with its original kind, 1 for void and 0 otherwise, so that
        // regions can be reclassified after the merge.
        for (int i = 0; i < pvRegions.Count; i++)
        {
            var pRegion = pvRegions[i];
            int nRegType = 0;
            if (pRegion.IsVoidRegion) nRegType = 1;
            IwFilletAttribute pITA = new IwFilletAttribute(nRegType, FilletTags.FilletRegionMapId);
            pRegion.AddAttribute(pITA);
        }

        // Create the surface map for each fillet geom
        IwRelation<IwSurface, IwSurface> pMap1 = new IwRelation<IwSurface, IwSurface>(IwRelationCardinalityType.ManyToMany);
        // Relates each fillet surface, many to many, to the original surfaces it meets;
        // PiecewiseMerge consumes this relation.
        List<IwFilletGeom> pvFGeoms = new();
        for (int i = 0; i < m_vFilletSolvers.Count; i++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i];
            pSolver.GetFilletGeoms(pvFGeoms);
            for (int j = 0; j < pvFGeoms.Count; j++)
            {
                IwFilletGeom pFG = pvFGeoms[j];

                // Cliff side patches get no relation. For the others, the region of the solver's
                // first edgeuse's shell decides the tag: data 1 when that region is not void, 0
                // when it is. The tag is added once for each rail with an original face and
                // surface, so a fillet surface can carry two.
                if (pFG.FilletGeomType != IwFilletGeomType.IW_FG_CLIFF_SIDE_PATCH)
                {
                    IwEdgeuse pSolverEdgeUse = pSolver.GetEdgeuse(0);
                    IwAssert.NotNull(pSolverEdgeUse);
                    IwAssert.NotNull(pSolverEdgeUse.Edge);

                    IwShell pShell = pSolverEdgeUse.Shell;
                    IwAssert.NotNull(pShell);

                    IwRegion pShellRegion = pShell.Region;
                    bool bRegionIsSolid = true;
                    if (pShellRegion.IsVoidRegion)
                    {
                        bRegionIsSolid = false;
                    }

                    for (int k = 0; k < 2; k++)
                    {
                        IwFace pOFace = pFG.GetRail(k).OriginalFace;
                        if (pOFace != null)
                        {
                            IwSurface pOSurf = pOFace.Surface;
                            if (pOSurf != null)
                            {
                                IwSurface pFilletSurface = pFG.FilletSurface;
                                if (pFilletSurface != null)
                                {
                                    int nVoid = 0;
                                    if (bRegionIsSolid) nVoid = 1;
                                    IwFilletAttribute pITA = new IwFilletAttribute(nVoid, FilletTags.FilletEdgeMapId);
                                    pFilletSurface.AddAttribute(pITA);
                                    pMap1.RelatePair(pFilletSurface, pOSurf);
                                }
                            }
                        }
                    }
                }
            }
        }

        List<IwFace> pvFaces = new();

        for (int i = 0; i < m_vFilletCorners.Count; i++)
        {
            IwFilletCorner pCorner = m_vFilletCorners[i];
            pCorner.InsertIntersectionTopology();
            // Blending corners relate each of their surfaces to every surface around the corner
            // vertex and add a vertex-map tag per pair; every corner also relates its surfaces to
            // the original faces of its edges.
            if (pCorner.m_bBlending)
            {
                pCorner.m_cpVertex.GetFaces(pvFaces);
                for (int k = 0; k < pvFaces.Count; k++)
                {
                    IwSurface pOSurf = pvFaces[k].Surface;
                    if (pOSurf != null)
                    {
                        for (int j = 0; j < pCorner.m_vSurfaces.Count; j++)
                        {
                            IwSurface pFilletSurface = pCorner.m_vSurfaces[j];
                            pMap1.RelatePair(pFilletSurface, pOSurf);
                            IwFilletAttribute pITA = new IwFilletAttribute(0, FilletTags.FilletVertexMapId);
                            pFilletSurface.AddAttribute(pITA);
                        }
                    }
                }
            }
            for (int j = 0; j < pCorner.m_vEdges.Count; j++)
            {
                IwFilletEdge pFEdge = pCorner.m_vEdges[j];
                if (pFEdge != null)
                {
                    IwFace pOFace = pFEdge.OriginalFace;
                    if (pOFace != null)
                    {
                        IwSurface pOSurf = pOFace.Surface;
                        if (pOSurf != null)
                        {
                            for (int k = 0; k < pCorner.m_vSurfaces.Count; k++)
                            {
                                IwSurface pFilletSurface = pCorner.m_vSurfaces[k];
                                pMap1.RelatePair(pFilletSurface, pOSurf);
                            }
                        }
                    }
                }
            }
        }
        // The approximation tolerance is taken from the intersector's other brep, the fillet brep.
        TopologyIntersector.Set3DApproximationTolerance(TopologyIntersector.GetOtherBrep().Tolerance);
        PiecewiseMerge(pMap1, true, true, out IwBrep pMergedBrep);

        // Use the map to set void and solid regions
        List<IwFace> pvFaces1 = new();
        m_pTargetBrep.GetFaces(pvFaces1);
        // Marks make sure each region is reclassified once, by the first tagged face found
        // bordering it.
        IwTopology.NewMark();
        for (int i = 0; i < pvFaces1.Count; i++)
        {
            var pFace = pvFaces1[i];
            IwAssert.NotNull(pFace);
            IwSurface pSurface = pFace.Surface;
            IwAssert.NotNull(pSurface);
            IwTaggedIntAttribute pITA = pSurface.FindFirstAttribute<IwTaggedIntAttribute>(FilletTags.FilletEdgeMapId);
            if (pITA != null)
            {
                // The face side is chosen from the surface normal and cross derivative at the
                // middle of the face's UV domain: a positive dot product switches to the opposite
                // faceuse, and a cross derivative shorter than 1e-10 skips the face.
                IwVector3d vNorm = new IwVector3d();
                pSurface.EvaluateNormal(pFace.UVDomain.Mid, true, true, out vNorm);
                pSurface.Evaluate2ndDerivatives(pFace.UVDomain.Mid, true, true, out IwVector3d vU, out IwVector3d vV, out IwVector3d vUU, out IwVector3d vUV, out IwVector3d vVV, out IwVector3d vCrossDer);
                bool bRegionIsSolid = false;
                {
                    if (pITA.Data == 1) bRegionIsSolid = true;
                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;
                    if (vCrossDer.Length() < 1e-10) { continue; }
                    if (vNorm.Dot(vCrossDer) > 0.0) pFaceuse = pFaceuse.OtherFaceuse;

                    IwRegion pRegion = pFaceuse.Shell.Region;
                    IwRegion pOtherRegion = pFaceuse.OtherFaceuse.Shell.Region;
                    // Only faces with different regions on their two sides classify anything; the
                    // region receives the opposite of its original tag, so a region tagged void
                    // becomes non-void and the reverse.
                    if (pOtherRegion != pRegion)
                    {
                        if (!pRegion.IsMarked())
                        {
                            IwTaggedIntAttribute pITA1 = pRegion.FindFirstAttribute<IwTaggedIntAttribute>(FilletTags.FilletRegionMapId);

                            if (pITA1.Data == 1)
                            {
                                bRegionIsSolid = false;
                            }
                            else
                            {
                                bRegionIsSolid = true;
                            }

                            pRegion.Mark();

                            if (bRegionIsSolid)
                            {
                                pRegion.IsVoidRegion = true;
                            }
                            else
                            {
                                pRegion.IsVoidRegion = false;
                            }
                        }
                    }
                }
            }
        }

        //Remove attribute from pocket edges
        for (int i = 0; i < pvFaces1.Count; i++)
        {
            var pFace = pvFaces1[i];
            IwAssert.NotNull(pFace);
            IwSurface pSurface = pFace.Surface;
            IwAssert.NotNull(pSurface);

            {
                IwTaggedIntAttribute pITA = pSurface.FindFirstAttribute<IwTaggedIntAttribute>(FilletTags.FilletEdgeMapId);
                if (pITA != null)
                {
                    pSurface.RemoveAttribute(pITA);
                }
                pITA = pSurface.FindFirstAttribute<IwTaggedIntAttribute>(FilletTags.FilletVertexMapId);
                if (pITA != null)
                {
                    pSurface.RemoveAttribute(pITA);
                }
            }
        }
        List<IwRegion> pSolids = new();

        // Non-void regions other than the infinite region are the solids passed to MakeManifold.
        m_pTargetBrep.GetRegions(pvRegions);
        for (int i = 0; i < pvRegions.Count; i++)
        {
            var pRegion = pvRegions[i];
            if ((pRegion.IsVoidRegion == false) && (pRegion != m_pTargetBrep.InfiniteRegion))
            {
                pSolids.Add(pRegion);
            }

        }
        if (pSolids.Count > 0 || !bPrimaryClosed)
        {
            m_pTargetBrep.MakeManifold(pSolids, false);
        }
        m_pFilletBrep = null;
    }

    public void DoSurfaceFilleting(IwFilletErrorInfo pOptFilletErrorInfo)
    {
        // Works on the fillet brep: its tolerance is the largest approximation tolerance among the
        // solvers (0 with none), every geom with a surface becomes a face, the faces are sewn at
        // that tolerance, and insertion and trimming follow the executive's flags.
        IwBrep pAnnotBrep = m_pFilletBrep;
        // calculate surface tolerance
        double dMaxTolerance = 0.0;
        int i;
        for (i = 0; i < m_vFilletSolvers.Count; i++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i];
            dMaxTolerance = System.Math.Max(dMaxTolerance, pSolver.ApproximationTol);
        }

        pAnnotBrep.SetTolerance(dMaxTolerance, false);

        // generate final fillet geometry and topology
        List<IwFilletGeom> pvFGeoms = new();
        for (i = 0; i < m_vFilletSolvers.Count; i++)
        {
            IwFilletSolver pSolver = m_vFilletSolvers[i];
            pSolver.GetFilletGeoms(pvFGeoms);
            for (int j = 0; j < pSolver.m_vFilletGeoms.Count; j++)
            {
                IwFilletGeom pFilletGeom = pvFGeoms[j];
                if (pFilletGeom.FilletSurface != null) pFilletGeom.MakeFaceBrep(pAnnotBrep);
            }
        }

        List<IwEdge> pvEdges = new();
        pAnnotBrep.GetEdges(pvEdges);
        for (i = 0; i < pvEdges.Count; i++)
        {
            pvEdges[i].AddAttribute(m_pAttributeE);
        }

        pAnnotBrep.EditingEnabled = true;
        pAnnotBrep.SewFaces(dMaxTolerance, out _, out _, out _, out _);

        // The edge map is set after sewing, so it links fillet edges to the sewn edges.
        SetFilletBrepEdgeMap();
        if (m_bDoTopologyInsertion)
        {
            for (int j = 0; j < m_vFilletSolvers.Count; j++)
            {
                IwFilletSolver pSolver = m_vFilletSolvers[j];
                List<IwFilletGeom> pvFGeoms1 = new();
                pSolver.GetFilletGeoms(pvFGeoms1);
                for (i = 0; i < pvFGeoms1.Count; i++)
                {
                    IwFilletGeom pFilletGeom = pvFGeoms1[i];
                    if (pFilletGeom.FilletSurface != null) pFilletGeom.InsertIntersectionTopology(pAnnotBrep);
                }
            }
        }
        pAnnotBrep.EditingEnabled = false;

        if (m_bDoTrimming)
        {
            var pTI = TopologyIntersector;
            // As in DoFilleting, vertices and edges the intersector pairs are marked on both sides
            // before the geoms trim the original surfaces; the hidden faces are then deleted with
            // the flag false, where DoFilleting passes true.
            IwTopology.NewMark();
            List<IwVertex> pvVts = new();
            pAnnotBrep.GetVertices(pvVts);
            int j;
            for (j = 0; j < pvVts.Count; j++)
            {
                IwVertex pOther = (IwVertex)pTI.GetBrep(pvVts[j]);
                if (pOther != null)
                {
                    pOther.Mark();
                    pvVts[j].Mark();
                }
            }

            List<IwEdge> pvEdges1 = new();
            pAnnotBrep.GetEdges(pvEdges1);
            for (j = 0; j < pvEdges1.Count; j++)
            {
                var pDTObject = pvEdges1[j];
                IwEdge pOther = (IwEdge)pTI.GetBrep(pDTObject);
                if (pOther != null)
                {
                    pOther.Mark();
                    pDTObject.Mark();
                }
            }

            List<IwFace> pvFOTrim = new();
            List<IwFace> pvFacesToKill = new();

            for (j = 0; j < m_vFilletSolvers.Count; j++)
            {
                var pSolver = m_vFilletSolvers[j];
                List<IwFilletGeom> pvFGeoms1 = new();
                pSolver.GetFilletGeoms(pvFGeoms1);
                {
                    for (i = 0; i < pvFGeoms1.Count; i++)
                    {
                        IwFilletGeom pFGeom = pvFGeoms1[i];
                        if (pFGeom.FilletSurface != null)
                        {
                            pFGeom.TrimOriginalSurfaces(pvFOTrim, pvFacesToKill);
                        }
                    }
                }
            }

            // Delete the trimmed hidden faces
            pTI.DeleteFaces(pvFacesToKill, false);
        }
    }

    public bool DoClassificationFlag => m_bDoClassificationFlag;

    public bool DoGlobalMergeFlag => m_bDoGlobalMerge; 

    public IwBrep FilletBrep => m_pFilletBrep;

    public List<IwFilletCorner> GetFilletCorners()
    {
        return m_vFilletCorners;
    }

    /// <summary>
    /// Valid only after CreateFilletCorners: before it the map holds edgeuse lists and the cast
    /// throws, and a vertex with no entry makes the indexer throw.
    /// </summary>
    public IwFilletCorner GetFilletCornerOfVertex(IwVertex pVertex)
    {
        return (IwFilletCorner)m_vVertexCornerMap[pVertex];
    }

    public List<IwFilletSolver> GetFilletSolvers()
    {
        return m_vFilletSolvers;
    }

    /// <summary>
    /// Returns null for an edgeuse that no loaded solver owns.
    /// </summary>
    public IwFilletSolver GetFilletSolverOfEdgeuse(IwEdgeuse pEdgeuse)
    {
        IwFilletSolver pFS = null;
        if (m_vEdgeuseSolverMap.ContainsKey(pEdgeuse))
        {
            pFS = m_vEdgeuseSolverMap[pEdgeuse];
        }
        return pFS;
    }

    public IwFilletBrep PseudoBrep => m_pPseudoBrep;

    /// <summary>
    /// Registers a solver: checks that both surfaces are set, records the G1 knots of its edge
    /// curve, adds it to the solver list and edgeuse map, and files its edgeuses under their end
    /// vertices for CreateFilletCorners.
    /// </summary>
    public void LoadFilletSolver(IwFilletSolver pFS)
    {
        // Since we work with facing sides, there should be no case where we would need to reverse
        // the surface normal interpretation of a side
        for (int i = 0; i < 2; i++)
        {
            if (pFS.m_pSurfaces[i] == null)
            {
                IwAssert.Fails();
            }
        }

        // Identify the edges to be smoothened if their corresponding sides are cliff cases
        IwEdgeuse pEU = pFS.GetEdgeuse(0);
        if (pEU != null)
        {
            // The cache's continuity array is read in step with the knot list: a G1 entry at
            // position i adds knot i to the solver's m_vG1Knots.
            IwCurve pCurve = pEU.Edge.Curve;
            IwAssert.NotNull(pCurve);

            List<IwEdge> pvEdges = new();
            List<double> pvKnots = new();

            pCurve.GetKnots(pvKnots);
            IwCurveCacheRef pCache = pCurve.GetCache(true); // Calc cache if it doesnt exist
            IwAssert.NotNull(pCache);
            List<IwContinuityType> continuities = pCache.GetContinuitiesArray();
            for (int i = 0; i < continuities.Count; i++)
            {
                if (continuities[i] == IwContinuityType.GeometricContinuity1)
                {
                    pFS.m_vG1Knots.Add(pvKnots[i]);
                }
            }
        }

        // Add the solver to the list of Fillet solvers
        m_vFilletSolvers.Add(pFS);
        pFS.SetFilletExecutive(this);

        // Add the fillet edgeuses to the map
        IwEdgeuse[] pEUs = new IwEdgeuse[2];
        IwVertex[] pVs = new IwVertex[2];
        for (int i = 0; i < 2; i++)
        {
            pEUs[i] = pFS.GetEdgeuse(i);
            if (pEUs[i] != null)
            {
                // Dictionary.Add throws if this edgeuse was already loaded with a solver.
                m_vEdgeuseSolverMap.Add(pEUs[i], pFS);
                pVs[i] = pEUs[i].Vertexuse.Vertex;
            }
        }

        // Add the fillet vertices and edges to the maps
        for (int j = 0; j < 2; j++)
        {
            // For each end vertex: if it is already filed, the edgeuse is added unless one on the
            // same edge is there; otherwise a new list holding this edgeuse is filed. Two solvers
            // whose edges meet at vertex V leave V with a list of two edgeuses.
            List<IwEdgeuse> pvEdgeuses = null;
            bool bVertFound = false;
            for (int i = 0; i < m_vFilletedVertices.Count; i++)
            {
                IwVertex pFilletedVertex = m_vFilletedVertices[i];
                if (pVs[j] == pFilletedVertex)
                {
                    pvEdgeuses = (List<IwEdgeuse>)m_vVertexCornerMap[pFilletedVertex];
                    IwAssert.NotNull(pvEdgeuses);
                    bVertFound = true;
                    bool bFound = false;
                    for (int k = 0; k < pvEdgeuses.Count; k++)
                    {
                        IwEdgeuse pEU1 = pvEdgeuses[k];
                        if (pEUs[j].Edge == pEU1.Edge)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        pvEdgeuses.Add(pEUs[j]);
                    }

                    break;
                }
            }

            if (!bVertFound && pEUs[0] != null)
            {
                var pVEdgeuses = new List<IwEdgeuse>();
                IwAssert.NotNull(pVEdgeuses);
                pVEdgeuses.Add(pEUs[j]);
                m_vFilletedVertices.Add(pVs[j]);
                m_vVertexCornerMap.Add(pVs[j], pVEdgeuses);
            }
        }
    }

    public void RemoveTopoEdges()
    {
        // Deletes each fillet topology edge from the target and tidies what it leaves. An edge
        // with exactly two faces on different surfaces first has those faces put on one surface;
        // edges with another face count are left in place.
        for (int i = 0; i < m_vTopoEdges.Count; i++)
        {
            IwEdge pOrigTopoEdge = m_vTopoEdges[i];
            List<IwVertex> pvVertsOTE = new();
            pOrigTopoEdge.GetVertices(pvVertsOTE);
            {
                List<IwFace> pvAdjFaces = new();
                pOrigTopoEdge.GetFaces(pvAdjFaces);

                if (pvAdjFaces.Count == 2)
                {
                    IwSurface pSurface1 = pvAdjFaces[0].Surface;
                    IwSurface pSurface2 = null;

                    if (pvAdjFaces.Count == 2) pSurface2 = pvAdjFaces[1].Surface;

                    if (pSurface2 != null)
                    {
                        if (pSurface1 != pSurface2)
                        {
                            IwExtent2d sSurfUVDomain1 = pSurface1.NaturalUVDomain;
                            IwExtent2d sSurfUVDomain2 = pSurface2.NaturalUVDomain;

                            IwSurface pKeepSurface = null;
                            IwSurface pDiscardSurface = null;


                            // Picks the surface to keep by natural UV domain containment within
                            // 1e-10: [0,1]×[0,1] and [0,2]×[0,1] keep the second, the larger; if
                            // the first is not inside the second, the first is kept; equal domains
                            // keep both and only align each face's first loop orientation.
                            if (sSurfUVDomain1.IsContainedBy(in sSurfUVDomain2, 1e-10))
                            {
                                if (sSurfUVDomain2.IsContainedBy(in sSurfUVDomain1, 1e-10))
                                {
                                    {
                                        {
                                            List<IwLoop> loops = new List<IwLoop>(32);
                                            pvAdjFaces[0].GetLoops(loops);
                                            pvAdjFaces[0].ComputeLoopOrientation(loops[0], out var rLoopSum, out _);
                                            if (rLoopSum != IwOrientationType.SameOrientation)
                                            {
                                                pvAdjFaces[0].FlipFaceOrientation();
                                            }
                                            pvAdjFaces[1].GetLoops(loops);
                                            pvAdjFaces[1].ComputeLoopOrientation(loops[0], out rLoopSum, out _);
                                            if (rLoopSum != IwOrientationType.SameOrientation)
                                            {
                                                pvAdjFaces[1].FlipFaceOrientation();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    pKeepSurface = pSurface2;
                                    pDiscardSurface = pSurface1;
                                }
                            }
                            else
                            {
                                pKeepSurface = pSurface1;
                                pDiscardSurface = pSurface2;
                            }

                            {
                                if (pDiscardSurface != null)
                                {
                                    // The kept surface is copied, and every face of the discarded
                                    // surface, plus a composite face owning the first surface, is
                                    // moved onto the copy over its full natural domain.
                                    pKeepSurface.CopyAndAddAnalytics(out IwSurface pNewSurface1);

                                    IwExtent2d sNewExtent = pNewSurface1.NaturalUVDomain;

                                    foreach (var pFace in IwBrep.EnumerateFacesOfSurface(pDiscardSurface))
                                    {
                                        pFace.UVDomain = sNewExtent;
                                        pFace.Surface = pNewSurface1;
                                        pNewSurface1.OwningFace = pFace;
                                    }

                                    if (pSurface1.OwningFace is IwCFace sF0)
                                    {
                                        sF0.UVDomain = sNewExtent;
                                        sF0.Surface = pNewSurface1;
                                        pNewSurface1.OwningFace = sF0;
                                    }
                                }
                            }
                        }
                    }

                    // When deletion fails, the vertices are left alone and the next edge is tried.
                    try
                    {
                        m_pTargetBrep.DeleteEdge(pOrigTopoEdge, false);
                    }
                    catch {
                        IwAssert.Message("Possible Problem");
                        continue; }

                    // Each former end vertex with no edges left is deleted; one with two distinct
                    // manifold edges and four vertexuses is removed by joining them, with the
                    // shorter edge (length estimated from 5 samples) given to
                    // DeleteTopologicalVertex and dropped from m_vTopoEdges.
                    for (int j = 0; j < pvVertsOTE.Count; j++)
                    {
                        IwVertex pVertex = pvVertsOTE[j];
                        List<IwEdge> pvEdges1 = new();
                        pVertex.GetEdges(pvEdges1);
                        switch (pvEdges1.Count)
                        {
                            case 0:
                                m_pTargetBrep.DeleteVertex(pVertex, false);
                                break;
                            case 2:
                                {
                                    IwEdge pEdge1 = pvEdges1[0];
                                    IwEdge pEdge2 = pvEdges1[1];

                                    List<IwVertexuse> pvVertexUses = new();
                                    pVertex.GetVertexuses(pvVertexUses);
                                    if (pvVertexUses.Count == 4 && pEdge1.IsManifold() && pEdge2.IsManifold() && pEdge1 != pEdge2)
                                    {
                                        double dLen1 = pEdge1.Curve.ApproximateLength(pEdge1.Interval, 5);
                                        double dLen2 = pEdge2.Curve.ApproximateLength(pEdge2.Interval, 5);
                                        IwEdge pDelEdge = pEdge1;
                                        if (dLen2 < dLen1)
                                            pDelEdge = pEdge2;

                                        try
                                        {
                                            m_pTargetBrep.DeleteTopologicalVertex(pVertex, pDelEdge, false);
                                            m_vTopoEdges.Remove(pDelEdge);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Needs the corner to exist; before CreateFilletCorners the map holds a list and the cast
    /// fails.
    /// </summary>
    public void SetBevelCorner(IwVertex pCornerVert)
    {
        var pCorner = (IwFilletCorner)m_vVertexCornerMap[pCornerVert];
        IwAssert.NotNull(pCorner);

        pCorner.SetBevel(true);
    }

    /// <summary>
    /// These setters only store flags; they take effect when DoFilleting, CreateFilletBrep or
    /// DoSurfaceFilleting next run.
    /// </summary>
    public void SetDoClassification(bool bDoClassification)
    {
        m_bDoClassificationFlag = bDoClassification;
    }

    public void SetDoGlobalMerge(bool bDoGlobalMerge)
    {
        m_bDoGlobalMerge = bDoGlobalMerge;
    }

    public void SetDoPiecewiseMerge(bool bDoPiecewiseMerge)
    {
        m_bDoPiecewiseMerge = bDoPiecewiseMerge;
    }

    public void SetMergeFilletsOnly(bool bMergeFilletsOnly)
    {
        m_bMergeFilletsOnly = bMergeFilletsOnly;
    }

    public void SetDoTopologyInsertion(bool bDoInsert)
    {
        m_bDoTopologyInsertion = bDoInsert;
    }

    public void SetDoTrimming(bool bDoTrim)
    {
        m_bDoTrimming = bDoTrim;
    }

    /// <summary>
    /// Finds, for each fillet edge, its counterpart among the fillet brep's current edges: both
    /// rails and the other rails of every geom, side edges with an original face, and corner edges
    /// with an original face or edge. Corner edges pass true as the second argument only when the
    /// corner's setback exceeds 1e-10.
    /// </summary>
    public void SetFilletBrepEdgeMap()
    {
        List<IwEdge> pvEdges = new();
        m_pFilletBrep.GetEdges(pvEdges);

        List<IwFilletGeom> pvFGeoms = new();
        // Populate the edge map
        for (int i = 0; i < m_vFilletSolvers.Count; i++)
        {
            m_vFilletSolvers[i].GetFilletGeoms(pvFGeoms);
            for (int j = 0; j < pvFGeoms.Count; j++)
            {
                IwFilletGeom pFG = pvFGeoms[j];
                var vRE = new List<IwFilletEdge>()
                {
                    pFG.m_vRails[0],
                    pFG.m_vRails[1]
                };
                vRE.AddRange(pFG.m_vOtherRails1);
                vRE.AddRange(pFG.m_vOtherRails2);
                for (int k = 0; k < vRE.Count; k++)
                {
                    vRE[k].FindFilletBrepEdge(pvEdges, false);
                }

                for (int k = 0; k < pFG.m_vSideEUs.Count; k++)
                {
                    IwFilletEdgeuse pTEU = pFG.m_vSideEUs[k];
                    var pFE = (IwFilletEdge)pTEU.Edge;
                    if (pFE.OriginalFace != null)
                    {
                        pFE.FindFilletBrepEdge(pvEdges, false);
                    }
                }
            }
        }

        for (int j = 0; j < m_vFilletCorners.Count; j++)
        {
            IwFilletCorner pFCorner = m_vFilletCorners[j];

            bool bBlendingSet = false;
            if (pFCorner.GetSetBackDist() > 1e-10)
            {
                bBlendingSet = true;
            }

            for (int j1 = 0; j1 < pFCorner.m_vEdges.Count; j1++)
            {
                IwFilletEdge pFeC = pFCorner.m_vEdges[j1];
                if (pFeC != null)
                {
                    if (pFeC.OriginalFace != null || pFeC.GetOriginalEdge() != null)
                    {
                        pFeC.FindFilletBrepEdge(pvEdges, bBlendingSet);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the primary edgeuse out of the edge's list and reinserts it with PostInsert, changing
    /// its place in the list.
    /// </summary>
    public static void MY_REVERSE_FILLET_EDGE(IwFilletEdge e)
    {
        IwFilletEdgeuse eu = (IwFilletEdgeuse)e.PrimaryEdgeuse;
        IwFilletEdgeuse mate_eu = (IwFilletEdgeuse)eu.Mate;
        e.EdgeuseList.Remove(eu);
        e.EdgeuseList.PostInsert(eu);
    }

    /// <summary>
    /// Detaches fg from a corner edge's edgeuse pair: a primary edgeuse on fg takes the mate's
    /// geom, and the mate's geom is always cleared. Primary on fg and mate on G leaves primary on G
    /// and mate on null.
    /// </summary>
    public static void MY_MODIFY_CORNEREDGE_FILLET_RELATION(IwFilletEdge e, IwFilletGeom fg)
    {
        IwFilletEdgeuse eu = (IwFilletEdgeuse)e.PrimaryEdgeuse;

        IwFilletEdgeuse mate_eu = (IwFilletEdgeuse)eu.Mate;
        if (eu.FilletGeom == fg)
            eu.FilletGeom = mate_eu.FilletGeom;

        mate_eu.FilletGeom = null;
    }

    public void SetSelfIntersectionHandler(IwSelfIntersectionHandler pSelfIntersectionHandler)
    {
        m_pSelfIntersectionHandler = pSelfIntersectionHandler;
    }

    /// <summary>
    /// Each error method overwrites the error code, so only the last error's code remains; without
    /// an error info they just raise an assert message.
    /// </summary>
    public void FilletExecErr(IwFilletErrorType eErrorType)
    {
        if (m_pFilletErrors == null)
        {
            IwAssert.Message(eErrorType.ToString());
            return;
        }
        m_pFilletErrors.m_lErrorCode = (int)eErrorType;
    }

    public void FilletCornerErr(IwFilletCorner pCorner, IwFilletErrorType eErrorType)
    {
        if (m_pFilletErrors == null)
        {
            IwAssert.Message(eErrorType.ToString());
            return;
        }

        m_pFilletErrors.m_lErrorCode = (int)eErrorType;

        // Target vertices are numbered in UserIndex1 by their position in GetVertices, overwriting
        // earlier values, so the corner's vertex is reported by that position; index and error
        // type are appended to two lists kept in step.
        List<IwVertex> pvVertices = new List<IwVertex>(32);
        m_pTargetBrep.GetVertices(pvVertices);
        for (int i = 0; i < pvVertices.Count; i++)
        {
            pvVertices[i].UserIndex1 = i;   // Mark
        }

        IwVertex pFilletedVertex = pCorner.FilletedVertex;
        if (pFilletedVertex != null)
        {
            int nVertexIndex = pFilletedVertex.UserIndex1;
            if (nVertexIndex < pvVertices.Count)
            {
                m_pFilletErrors.m_vProblemVertices.Add(nVertexIndex);
                m_pFilletErrors.m_vVertexProblems.Add((int)eErrorType);
            }
        }
    }

    public void FilletSolverErr(IwFilletSolver pSolver, IwFilletErrorType eErrorType)
    {
        if (m_pFilletErrors == null)
        {
            IwAssert.Message(eErrorType.ToString());
            return;
        }
        m_pFilletErrors.m_lErrorCode = (int)eErrorType;

        // Edges are numbered the same way, and the solver is reported by the position of its first
        // edgeuse's edge, which must exist.
        List<IwEdge> pvEdges = new List<IwEdge>(32);
        m_pTargetBrep.GetEdges(pvEdges);
        for (int i = 0; i < pvEdges.Count; i++)
        {
            pvEdges[i].UserIndex1 = i;       // Mark
        }

        int nEdgeIndex = pSolver.GetEdgeuse(0).Edge.UserIndex1;
        if (nEdgeIndex < pvEdges.Count)
        {
            m_pFilletErrors.m_vProblemEdges.Add(nEdgeIndex);
            m_pFilletErrors.m_vEdgeProblems.Add((int)eErrorType);
        }
    }
}
}
