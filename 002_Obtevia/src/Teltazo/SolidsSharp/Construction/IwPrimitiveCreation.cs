/*
 * Builds B-rep geometry inside a target region's brep: faces trimmed from a surface, boxes, tori,
 * swept, skinned and swung surfaces, plus static helpers for a planar circle, a plane, 2D booleans
 * on planar breps and profile offsets. Instance methods share the region given at construction and
 * add new faces to that region's brep. When the tag id is nonzero, they finish by tagging the brep
 * ordinally. Sweep and skin methods first build a temporary profile brep and turn its boundaries
 * into curves or edges. They then create side faces, optionally cap the ends with planar faces,
 * and sew. OffsetProfile passes its offset brep and its original profile brep to Boolean2D, which
 * subtracts one from the other when a shelled result is requested.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwPrimitiveCreation
    {
        /// <summary>
        /// Region that receives every face the instance methods create; its Brep supplies the
        /// tolerance and does the editing, so it must be set before any instance method is called.
        /// </summary>
        IwRegion m_pRegion;
        /// <summary>
        /// When nonzero, the brep is tagged ordinally with this id after a sweep, skin or swung
        /// primitive is built; zero skips tagging.
        /// </summary>
        int m_lTagID;

        /// <summary>
        /// Leaves the region null, so instance methods that read m_pRegion.Brep cannot be used
        /// until a region is supplied another way.
        /// </summary>
        public IwPrimitiveCreation() { }
        public IwPrimitiveCreation(IwRegion pRegion, int lTagID)
        {
            m_pRegion = pRegion;
            m_lTagID = lTagID;
        }
        /// <summary>
        /// Sets only the region; the tag id stays 0, so no ordinal tagging happens.
        /// </summary>
        public IwPrimitiveCreation(IwRegion pRegion) => m_pRegion = pRegion;
        void Become(IwRegion pRegion)
        {
        }
        /// <summary>
        /// Adds one face to the region, made from the given surface over its natural UV domain and
        /// bounded by the trimming curves. The curves are first ordered and oriented into a trim
        /// boundary.
        /// </summary>
        public void CreateByTrimmingSurface(IwSurface surface, List<IwCurve> trimmingCurves)
        {
            // The boundary is built from copies, so the caller's curve objects are not handed to
            // the brep.
            List<IwCurve> copiedTrimmingCurves = new List<IwCurve>();
            foreach (IwCurve trimmingCurve in trimmingCurves)
            {
                trimmingCurve.Copy(out IwCurve tcNew);
                copiedTrimmingCurves.Add(tcNew);
            }
            List<IwCurve> arrOtherCurves = new List<IwCurve>();
            List<IwOrientationType> arrCurveOrientations = new List<IwOrientationType>();
            List<int> arrCurveTrimTypes = new List<int>();
            List<IwVector3d> arrCurveRefSurfaceDirections = new List<IwVector3d>();

            IwBrep pBrep = m_pRegion.Brep;
            // Curves are grouped into loops with a gap allowance 100 times the brep tolerance,
            // e.g. tolerance 0.001 gives a fuzz of 0.1, so slightly open chains can still close.
            double pdFuzz = pBrep.Tolerance * 100;
            IwFace.FormCurvesIntoTrimBoundary(copiedTrimmingCurves, pdFuzz, arrCurveTrimTypes, arrOtherCurves, arrCurveOrientations);
            // The reference surface direction list is passed empty. The face keeps the surface's
            // orientation, and the new region, shell and face outputs are discarded.
            pBrep.MakeFaceWithCurves(m_pRegion, arrCurveTrimTypes, arrOtherCurves, null, 
                arrCurveOrientations, arrCurveRefSurfaceDirections, surface, surface.NaturalUVDomain, 
                IwOrientationType.SameOrientation, 
                out IwRegion rpNewRegion,
                out IwShell rpNewShell, out IwFace rpNewFace);
        }
        /// <summary>
        /// Builds an axis-aligned box in the given frame by passing the three dimensions, the
        /// origin and the frame's X, Y and Z axes to CreateShearedBox. With the frame's orthogonal
        /// axes the shear is zero.
        /// </summary>
        public void CreateBox(double dLength, double dWidth, double dHeight, IwAxis2Placement rRefFrame)
        {
            double lineLength = dLength;
            double lineWidth = dWidth;
            double lineHeight = dHeight;
            IwVector3d origin = rRefFrame.Origin;
            CreateShearedBox(lineLength, lineWidth, lineHeight, in origin,
                rRefFrame.XAxis, rRefFrame.YAxis, rRefFrame.ZAxis);
        }
        /// <summary>
        /// Forwards to the six-argument overload with false as its last argument.
        /// </summary>
        public void CreateTorus(double dMajorRadius, double dMinorRadius, double dStartAngle, double dEndAngle, IwAxis2Placement rRefFrame)
        {
            CreateTorus(dMajorRadius, dMinorRadius, dStartAngle, dEndAngle, rRefFrame, false);
        }
        /// <summary>
        /// Sweeps a profile made from r3DCurves along pPathCurve into side faces of the region's
        /// brep. Start and end caps are added only when the profile forms a planar face and
        /// bCapEnds is set. The three face lists are cleared and then filled as outputs.
        /// </summary>
        public void CreateCurveSweep(List<IwCurve> r3DCurves, IwBSplineCurve pPathCurve, IwBSplineCurve pScaleReference, IwBSplineCurve pScaleCurve, double dApproximationTolerance, bool bCapEnds, bool bTranslationalSweep, bool bMoveProfileCenterToPath, bool bOrientProfilePurpendicularToPath, List<IwFace> rStartFaces, List<IwFace> rSideFaces, List<IwFace> rEndFaces)
        {
            IwAssert.Fails();
            rStartFaces.Clear();
            rEndFaces.Clear();
            rSideFaces.Clear();
            IwBrep pBrep = m_pRegion.Brep;
            double dTolerance = pBrep.Tolerance;
            pBrep.EditingEnabled = true;
            IwBrep pProfileBrep = new IwBrep();
            // The temporary profile brep uses the approximation tolerance, while the planar face
            // below is built with the target brep's own tolerance.
            pProfileBrep.SetTolerance(dApproximationTolerance, false);
            pProfileBrep.EditingEnabled = true;
            List<IwFace> arrProfileFaces = new List<IwFace>();
            List<IwEdge> arrProfileEdges = new List<IwEdge>();
            // A nonzero status means the curves did not form a planar face. Each curve then
            // becomes a separate wire edge, and the sweep proceeds from those open edges.
            if (pProfileBrep.CreatePlanarFacesWith3DCurves(pProfileBrep.InfiniteRegion, r3DCurves, dTolerance, arrProfileFaces, false, true) != 0)
            {
                for (int i = 0; i < r3DCurves.Count; i++)
                {
                    IwCurve pCurve = r3DCurves[i];
                    pProfileBrep.CreateWireEdgeFromCurve(pCurve, pCurve.NaturalInterval, out IwEdge pEdge);
                    arrProfileEdges.Add(pEdge);
                }
                ArrayListUtils.SetSize(arrProfileFaces, 0);
            }
            // If a planar face was formed, its edges become the profile edges. The face list is
            // emptied in both branches, so CreateCurveSweepFromFaces always receives the profile
            // as edges.
            if (arrProfileFaces.Count != 0)
            {
                arrProfileFaces[0].GetEdges(arrProfileEdges);
                ArrayListUtils.SetSize(arrProfileFaces, 0);
            }
            else
            {
                // An open wire profile has no closed boundary to cap, so capping is turned off.
                bCapEnds = false;
            }
            CreateCurveSweepFromFaces(arrProfileFaces, arrProfileEdges, pPathCurve, pScaleReference, pScaleCurve,
                dApproximationTolerance, bTranslationalSweep, bMoveProfileCenterToPath, bOrientProfilePurpendicularToPath,
                rSideFaces);
            if (bCapEnds)
            {
                List<IwCurve> arrStartCurves = new List<IwCurve>();
                List<IwCurve> arrEndCurves = new List<IwCurve>();
                // For each side face, the iso curve at the start of the sweep parameter and the
                // one at its end are collected. The sweep parameter is U normally and V for a
                // translational sweep. The start curves then bound the start cap and the end
                // curves bound the end cap.
                for (int i = 0; i < rSideFaces.Count; i++)
                {
                    IwSurface pSurface = rSideFaces[i].Surface;
                    IwExtent2d uvDomain = pSurface.NaturalUVDomain;
                    IwSrfParamType eDirection = IwSrfParamType.UDirection;
                    double dParameter = uvDomain.Min.x;
                    if (bTranslationalSweep)
                    {
                        eDirection = IwSrfParamType.VDirection;
                        dParameter = uvDomain.Min.y;
                    }
                    // Iso curves are fitted to a tenth of the approximation tolerance, e.g. 0.01
                    // gives 0.001, leaving room within the cap's own tolerance.
                    pSurface.CreateIsoParametricCurve(eDirection, dParameter, dApproximationTolerance / 10.0, out IwCurve pIsoCurve);
                    arrStartCurves.Add(pIsoCurve);
                    dParameter = uvDomain.Max.x;
                    if (bTranslationalSweep)
                    {
                        eDirection = IwSrfParamType.VDirection;
                        dParameter = uvDomain.Max.y;
                    }
                    pSurface.CreateIsoParametricCurve(eDirection, dParameter, dApproximationTolerance / 10.0, out pIsoCurve);
                    arrEndCurves.Add(pIsoCurve);
                }
                pBrep.CreatePlanarFacesWith3DCurves(m_pRegion, arrStartCurves, dApproximationTolerance, rStartFaces, false, true);
                pBrep.CreatePlanarFacesWith3DCurves(m_pRegion, arrEndCurves, dApproximationTolerance, rEndFaces, false, true);
                // Sewing joins the new caps to the side faces along their shared iso curve edges;
                // its four result counts are discarded.
                pBrep.SewFaces(dApproximationTolerance, out _, out _, out _, out _);
            }
            if (m_lTagID != 0)
            {
                pBrep.TagBrepOrdinally(m_lTagID);
            }
        }

        /// <summary>
        /// Pipe sweeps are not built here; the method only calls IwAssert.Fails and leaves the face
        /// lists untouched.
        /// </summary>
        public void CreatePipeSweep(double dPipeRadius, IwBSplineCurve pPathCurve, IwBSplineCurve pPipeSeam, bool bKeepPurpendicularToPath, double dApproximationTolerance, bool bCapEnds, bool bTranslationalSweep, List<IwFace> rStartFaces, List<IwFace> rSideFaces, List<IwFace> rEndFaces)
        {
            IwAssert.Fails();
        }

        /// <summary>
        /// Lofts through several profiles into side faces of the region's brep.
        /// rCurvesInEachProfile gives how many consecutive curves of r3DCurves form each profile,
        /// e.g. counts [3, 4] use curves 0–2 for the first profile and 3–6 for the second.
        /// </summary>
        public void CreateSkinPrimitive(List<int> rCurvesInEachProfile, List<IwCurve> r3DCurves, double dApproximationTolerance, int lDegree, bool bCapEnds, List<IwFace> rStartFaces, List<IwFace> rSideFaces, List<IwFace> rEndFaces)
        {
            IwAssert.Fails();
            rStartFaces.Clear();
            rEndFaces.Clear();
            rSideFaces.Clear();
            // A loft needs at least two profiles.
            if (rCurvesInEachProfile.Count < 2)
            {
                IwAssert.Fails();
            }
            IwBrep pBrep = m_pRegion.Brep;
            double dTolerance = pBrep.Tolerance;
            pBrep.EditingEnabled = true;
            IwBrep pProfileBrep = new IwBrep();
            pProfileBrep.SetTolerance(dTolerance, false);
            pProfileBrep.EditingEnabled = true;
            List<IwFace> arrProfileFaces = new List<IwFace>();
            List<IwCurve> arrProfileCurves = new List<IwCurve>();
            int lCurveIndex = 0;
            List<IwFace> arrPlanarFaces = new List<IwFace>();
            List<IwBSplineCurve> arrCurvesToLoft = new List<IwBSplineCurve>();
            // Becomes true once one profile fails to form a planar face; it then stays true, so
            // every later profile also goes down the non-planar path.
            bool bNonPlanar = false;
            for (int i = 0; i < rCurvesInEachProfile.Count; i++)
            {
                arrProfileCurves.Clear();
                for (int j = 0; j < rCurvesInEachProfile[i]; j++)
                {
                    // lCurveIndex carries across profiles, so the counts must add up to at most
                    // r3DCurves.Count or the indexer throws.
                    arrProfileCurves.Add(r3DCurves[lCurveIndex++]);
                }
                if (!bNonPlanar && pProfileBrep.CreatePlanarFacesWith3DCurves(pProfileBrep.InfiniteRegion, arrProfileCurves, dTolerance, arrPlanarFaces, false, true) != 0)
                {
                    bNonPlanar = true;
                }
                if (bNonPlanar)
                {
                    double dLoopTolerance = pBrep.Tolerance;
                    List<IwCompositeCurve> arrComposites = new List<IwCompositeCurve>();
                    // A non-planar profile must chain into exactly one composite curve, which is
                    // turned into a single NURBS curve to loft through.
                    IwCompositeCurve.BuildCompositesFromCurves(arrProfileCurves, true, 0.0, dLoopTolerance, 0.0, 0.0, 0.0, 0.0, arrComposites);
                    if (arrComposites.Count != 1)
                    {
                        IwAssert.Fails();
                    }
                    arrComposites[0].MakeCompositeNurb(out IwBSplineCurve pCurveToLoft);
                    arrCurvesToLoft.Add(pCurveToLoft);
                }
                // Each profile may contribute at most one planar face.
                if (arrPlanarFaces.Count > 1)
                {
                    IwAssert.Fails();
                }
                arrProfileFaces.AddRange(arrPlanarFaces);
            }
            // With fewer than two planar profile faces there are no end faces to cap from.
            if (arrProfileFaces.Count < 2)
            {
                bCapEnds = false;
            }
            // Side faces are lofted either through the planar faces' boundary composites or, when
            // no faces exist, through the collected NURBS curves.
            CreateSkinFromFaces(arrProfileFaces, arrCurvesToLoft, dApproximationTolerance, lDegree, rSideFaces);
            if (bCapEnds && rSideFaces.Count == 0)
            {
                List<IwCurve> arrStartCurves = new List<IwCurve>();
                List<IwCurve> arrEndCurves = new List<IwCurve>();
                for (int i = 0; i < rSideFaces.Count; i++)
                {
                    IwSurface pSurface = rSideFaces[i].Surface;
                    IwExtent2d uvDomain = pSurface.NaturalUVDomain;
                    pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Min.x, dApproximationTolerance / 10.0, out IwCurve pIsoCurve);
                    arrStartCurves.Add(pIsoCurve);
                    pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Max.x, dApproximationTolerance / 10.0, out pIsoCurve);
                    arrEndCurves.Add(pIsoCurve);
                }
                pBrep.CreatePlanarFacesWith3DCurves(m_pRegion, arrStartCurves, dApproximationTolerance, rStartFaces, false, true);
                pBrep.CreatePlanarFacesWith3DCurves(m_pRegion, arrEndCurves, dApproximationTolerance, rEndFaces, false, true);
                pBrep.SewFaces(pBrep.Tolerance * 10.0, out _, out _, out _, out _);
            }
            else if (bCapEnds)
            {
                pBrep.SewFaces(pBrep.Tolerance * 10.0, out _, out _, out _, out _);
                pBrep.FillPlanarHoles(true);
            }
            if (m_lTagID != 0)
            {
                pBrep.TagBrepOrdinally(m_lTagID);
            }
        }

        /// <summary>
        /// Builds faces from swung surfaces, one for each non-null pair of XY and XZ B-spline
        /// curves. All pairs share one scale factor that is derived from the first pair. The cast
        /// to IwBSplineCurve throws for any other curve type, while null entries pass the cast and
        /// are skipped.
        /// </summary>
        public void CreateSwungPrimitive(List<IwCurve> rXYCurves, List<IwCurve> rXZCurves, double dScale, double dApproximationTolerance)
        {
            // Set only when the first pair (i = 0, j = 0) is processed. If that pair is null,
            // later pairs swing with a zero scale factor.
            double dScaleFactor = 0.0;
            List<IwFace> arrNewFaces = new List<IwFace>();
            IwRegion pRegion = m_pRegion;
            for (int i = 0; i < rXYCurves.Count; i++)
            {
                IwBSplineCurve pXYCurve = (IwBSplineCurve)rXYCurves[i];
                if (pXYCurve != null)
                {
                    for (int j = 0; j < rXZCurves.Count; j++)
                    {
                        IwBSplineCurve pXZCurve = (IwBSplineCurve)rXZCurves[j];
                        if (pXZCurve != null)
                        {
                            if (i == 0 && j == 0)
                            {
                                // Starts as the XZ curve's first point and is replaced by a point
                                // on the XY curve, if one is found, at that point's height.
                                IwVector3d oPoint = default(IwVector3d);
                                pXZCurve.EvaluatePoint(pXZCurve.NaturalInterval.Min, out oPoint);
                                IwVector3d oPlaneNormal = new IwVector3d(0.0, 1.0, 0.0);
                                // The plane normal is +Y, so this distance is minus the point's y
                                // coordinate.
                                double dPlaneDistance = -oPoint.Dot(in oPlaneNormal);
                                var checkout = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> arrSolutions, null);
                                try
                                {
                                    pXYCurve.GlobalPropertyAnalysis(pXYCurve.NaturalInterval, IwCurvePropertyType.PlaneIntersection,
                                        dPlaneDistance, oPlaneNormal, dApproximationTolerance, arrSolutions);
                                    // Only the first intersection is used. Without one, oPoint
                                    // keeps the XZ start point.
                                    if (arrSolutions.Count > 0)
                                    {
                                        IwSolution oSolution = arrSolutions[0];
                                        pXYCurve.EvaluatePoint(oSolution.m_vStart[0], out oPoint);
                                    }
                                    // Scales so that the XY curve's crossing sits at unit
                                    // distance, e.g. a crossing at x = 2 gives 0.5, and dScale 3
                                    // then swings with 1.5. An x of 0 gives an infinite factor.
                                    dScaleFactor = Math.Abs(1.0 / oPoint.x);
                                }
                                finally
                                {
                                    // The pooled list is returned in finally, so it goes back to
                                    // the pool even when the analysis throws.
                                    checkout.Dispose();
                                }
                            }
                            IwBSplineSurface.CreateSwungSurface(pXZCurve, pXYCurve, dScale * dScaleFactor, out IwBSplineSurface pSwungSurface);
                            pRegion.Brep.CreateFacesFromSurface(pSwungSurface, pSwungSurface.NaturalUVDomain,
                                IwContinuityType.GeometricContinuity1, arrNewFaces);
                        }
                    }
                }
            }
            if (m_lTagID != 0)
            {
                pRegion.Brep.TagBrepOrdinally(m_lTagID);
            }
        }

        /// <summary>
        /// Builds one skinned surface for each boundary loop index. For every face, its composite
        /// boundaries are converted to NURBS curves and labelled by their position j. Each surface
        /// then passes through the curves with the same label, in face order. For example, three
        /// faces that each have an outer loop and one hole give two surfaces through three
        /// cross-sections each.
        /// </summary>
        public void CreateSkinFromFaces(List<IwFace> rFaces, List<IwBSplineCurve> rCurvesToLoft, double dApproximationTolerance, int lDegree, List<IwFace> rNewFaces)
        {
            IwAssert.Fails();
            rNewFaces.Clear();
            List<int> arrCompositeIndices = new List<int>();
            List<IwBSplineCurve> arrProfileCurves = new List<IwBSplineCurve>();
            List<IwCompositeCurve> arrComposites = new List<IwCompositeCurve>();
            int lCompositeCount = 0;
            for (int i = 0; i < rFaces.Count; i++)
            {
                IwFace pFace = rFaces[i];
                IwSurface pSurface = pFace.Surface;
                IwExtent2d uvDomain = pFace.UVDomain;
                IwVector2d uvMid = uvDomain.Mid;
                pSurface.EvaluateNormal(in uvMid, true, true, out IwVector3d oNormal);
                pFace.CreateComposites(arrComposites);
                // The first face sets the loop count, and every later face must have the same
                // number of composites so that the labels line up.
                if (i == 0)
                {
                    lCompositeCount = arrComposites.Count;
                }
                else if (lCompositeCount != arrComposites.Count)
                {
                    IwAssert.Fails();
                }
                for (int j = 0; j < arrComposites.Count; j++)
                {
                    arrComposites[j].MakeCompositeNurb(out IwBSplineCurve pCurve);
                    arrProfileCurves.Add(pCurve);
                    arrCompositeIndices.Add(j);
                }
            }
            // With no faces, all given loft curves become cross-sections of a single surface under
            // label 0.
            if (rFaces.Count == 0)
            {
                arrProfileCurves.AddRange(rCurvesToLoft);
                lCompositeCount = 1;
                for (int i = 0; i < arrProfileCurves.Count; i++)
                {
                    arrCompositeIndices.Add(0);
                }
            }
            List<IwBSplineCurve> arrCrossSections = new List<IwBSplineCurve>();
            List<IwFace> arrFaces = new List<IwFace>();
            for (int i = 0; i < lCompositeCount; i++)
            {
                arrCrossSections.Clear();
                for (int j = 0; j < arrProfileCurves.Count; j++)
                {
                    if (i == arrCompositeIndices[j])
                    {
                        arrCrossSections.Add(arrProfileCurves[j]);
                    }
                }
                // No rails are passed, so the surface is skinned through the cross-sections alone;
                // a nonzero status means it could not be built.
                if (IwBSplineSurface.CreateRailsSweeperSurface(new List<IwBSplineCurve>(), arrCrossSections, out IwBSplineSurface pSkinSurface, null) != 0)
                {
                    IwAssert.Fails();
                }
                m_pRegion.Brep.CreateFacesFromSurface(pSkinSurface, pSkinSurface.NaturalUVDomain,
                    IwContinuityType.GeometricContinuity1, arrFaces);
                rNewFaces.AddRange(arrFaces);
            }
        }

        /// <summary>
        /// Returns a new brep that holds one planar disk bounded by a full 0–360 degree circle of
        /// the given radius in the frame. The circle is a degree-3 B-spline. Null is returned when
        /// the circle or the face cannot be created.
        /// </summary>
        public static IwBrep CreateCircle(double dToleranceOfBrep, double dRadius, IwAxis2Placement crRefFrame)
        {
            // The radius must exceed the brep tolerance, or the circle would collapse within
            // tolerance.
            IwAssert.IsTrue(dRadius > dToleranceOfBrep);
            IwBrep pBrep = new IwBrep();
            if (pBrep == null)
            {
                IwAssert.Message("Possible Problem");
                return null;
            }
            pBrep.SetTolerance(dToleranceOfBrep, false);
            IwCurve pCurve = IwBSplineCurve.CreateCircleSegment(3, crRefFrame, dRadius, 0.0, 360.0);
            if (pCurve == null)
            {
                IwAssert.Message("Possible Problem");
                return null;
            }
            List<IwCurve> rCurves = new List<IwCurve>();
            rCurves.Add(pCurve);
            pBrep.EditingEnabled = true;
            // An exception from face creation is caught and reported, and null is returned instead
            // of a half-built brep.
            try
            {
                pBrep.CreatePlanarFaceWith3DCurves(pBrep.InfiniteRegion, rCurves, dToleranceOfBrep, out IwFace rpNewFace);
            }
            catch 
            {
                IwAssert.Message("Possible Problem");
                return null;
            }
            // Editing is switched off again only on success; the returned brep is read-only until
            // a caller enables it.
            pBrep.EditingEnabled = false;
            return pBrep;
        }

        /// <summary>
        /// Returns a plane through planePoint whose axes are two unit vectors orthogonal to
        /// planeNormal. Both directions are scaled by planeSize, and the UV extent runs from -1 to
        /// 1 on each axis.
        /// </summary>
        public static IwPlane CreatePlane(in IwVector3d planePoint, in IwVector3d planeNormal, in double planeSize)
        {
            planeNormal.MakeUnitOrthoVectors(null, out IwVector3d oZ, out IwVector3d xAxis, out IwVector3d yAxis);
            IwVector2d iuvScale = new IwVector2d(planeSize, planeSize);
            return new IwPlane(planePoint, xAxis, yAxis, iuvScale,
                new IwExtent2d(new IwVector2d(-1.0, -1.0), new IwVector2d(1.0, 1.0)));
        }

        /// <summary>
        /// Applies a 2D boolean to two breps that each lie on a single plane and returns the result
        /// in pBrepA, which is edited in place. Faces are related across the shared edges found by
        /// intersection. Then A's faces are deleted by operation type, unrelated B faces are copied
        /// onto A's plane, and the result is sewn and merged.
        /// </summary>
        public static void Boolean2D(IwBrep pBrepA, IwBrep pBrepB, Iw2DBooleanOperationType eBooleanType, out IwBrep rpResult)
        {
            rpResult = null;
            // Intersection uses the looser of the two tolerances and a 20 degree angular
            // tolerance.
            IwTopologyIntersector iwTopologyIntersector = new IwTopologyIntersector(pBrepA, pBrepB,
                Math.Max(pBrepA.Tolerance, pBrepB.Tolerance), 
                IwMath.DegToRad(20.0));
            // Only A's previous editing state is saved, and the finally block restores it.
            bool editingEnabled = pBrepA.EditingEnabled;
            pBrepA.EditingEnabled = true;
            pBrepB.EditingEnabled = true;
            pBrepA.MakeComposites = true;
            pBrepB.MakeComposites = true;
            try
            {
                List<IwSurface> arrSurfaces = new List<IwSurface>();
                pBrepA.GetSurfaces(arrSurfaces);
                if (arrSurfaces.Count != 1)
                    IwAssert.Fails();
                IwPlane iwPlane = arrSurfaces[0] as IwPlane;
                if (iwPlane == null)
                    IwAssert.Fails();
                pBrepB.GetSurfaces(arrSurfaces);
                if (arrSurfaces.Count != 1)
                    IwAssert.Fails();
                IwPlane pSnapTo = arrSurfaces[0] as IwPlane;
                if (pSnapTo == null)
                    IwAssert.Fails();
                // The two planes' coincident domains are joined, so that B's faces can later be
                // rebuilt on A's plane.
                if (!iwPlane.UnionCoincidenceDomains(pSnapTo))
                    IwAssert.Fails();
                iwTopologyIntersector.IntersectInsertRelate();
                List<IwEdge> arrEdgesA = new List<IwEdge>();
                List<IwEdge> arrEdgesB = new List<IwEdge>();
                iwTopologyIntersector.GetCommonEdges(arrEdgesA, arrEdgesB);
                // Starts a fresh marking pass. Marked common edges and vertices, and faces already
                // paired, are not paired again below.
                IwTopology.NewMark();
                for (int i = 0; i < arrEdgesA.Count; i++)
                {
                    IwEdge pEdgeA = arrEdgesA[i];
                    IwEdge pEdgeB = arrEdgesB[i];
                    pEdgeA.Mark();
                    pEdgeB.Mark();
                }
                List<IwVertex> arrVerticesA = new List<IwVertex>();
                List<IwVertex> arrVerticesB = new List<IwVertex>();
                iwTopologyIntersector.GetCommonVertices(arrVerticesA, arrVerticesB);
                List<IwEdge> arrAdjacentEdges = new List<IwEdge>(32);
                List<IwEdgeuse> arrIncomingEdgeuses = new List<IwEdgeuse>();
                for (int j = 0; j < arrVerticesA.Count; j++)
                {
                    IwVertex pVertexA = arrVerticesA[j];
                    IwVertex pVertexB = arrVerticesB[j];
                    pVertexA.Mark();
                    pVertexB.Mark();
                    pVertexA.GetEdges(arrAdjacentEdges);
                }
                // For each shared edge, faces of A are paired with the face of B lying in the same
                // radial sector, and then B's faces with A's. Relate records each pair so that
                // GetOther and GetBrep can later tell whether a face has a partner.
                for (int k = 0; k < arrEdgesA.Count; k++)
                {
                    IwEdge pEdgeA = arrEdgesA[k];
                    IwEdge pEdgeB = arrEdgesB[k];
                    pEdgeA.GetEdgeuses(arrIncomingEdgeuses);
                    for (int lIndexA = 0; lIndexA < arrIncomingEdgeuses.Count; lIndexA++)
                    {
                        IwEdgeuse pEdgeuseA = arrIncomingEdgeuses[lIndexA];
                        lIndexA++;
                        IwFace pFaceA = pEdgeuseA.Face;
                        if (!pFaceA.IsMarked())
                        {
                            pFaceA.Mark();
                            pEdgeB.FindRadialSector(pEdgeuseA, null, IwOrientationType.SameOrientation, 
                                out IwEdgeuse pOutgoingEdgeuse, out IwFaceuse rMatingFaceuse);
                            if (rMatingFaceuse != null)
                            {
                                IwFace pMatingFaceB = rMatingFaceuse.Face;
                                pMatingFaceB.Mark();
                                iwTopologyIntersector.Relate(pFaceA, pMatingFaceB);
                            }
                        }
                    }
                    pEdgeB.GetEdgeuses(arrIncomingEdgeuses);
                    for (int lIndexB = 0; lIndexB < arrIncomingEdgeuses.Count; lIndexB++)
                    {
                        IwEdgeuse pEdgeuseB = arrIncomingEdgeuses[lIndexB];
                        lIndexB++;
                        IwFace pFaceB = pEdgeuseB.Face;
                        if (!pFaceB.IsMarked())
                        {
                            pFaceB.Mark();
                            IwFaceuse rMatingFaceuse2;
                            try
                            {
                                pEdgeA.FindRadialSector(pEdgeuseB, null, IwOrientationType.SameOrientation, out IwEdgeuse pOutgoingEdgeuse2, out rMatingFaceuse2);
                            }
                            catch
                            {
                                // A failed sector lookup for one B face skips it and does not
                                // abort the boolean.
                                continue;
                            }
                            if (rMatingFaceuse2 != null)
                            {
                                IwFace pMatingFaceA = rMatingFaceuse2.Face;
                                pMatingFaceA.Mark();
                                iwTopologyIntersector.Relate(pMatingFaceA, pFaceB);
                            }
                        }
                    }
                }
                List<IwFace> arrFacesToDelete = new List<IwFace>();
                List<IwFace> arrFaces = new List<IwFace>();
                pBrepA.GetFaces(arrFaces);
                for (int lFaceIndex = 0; lFaceIndex < arrFaces.Count; lFaceIndex++)
                {
                    bool bRelated = false;
                    IwFace pFace = arrFaces[lFaceIndex];
                    if (iwTopologyIntersector.GetOther(pFace) is IwFace)
                    {
                        bRelated = true;
                    }
                    // Deletion rule for A's faces: Intersection2D removes those without a partner,
                    // Difference2D removes those with one, and Union2D and Merge2D keep all of
                    // them.
                    if (eBooleanType != Iw2DBooleanOperationType.Intersection2D)
                    {
                        if (eBooleanType == Iw2DBooleanOperationType.Difference2D && bRelated)
                        {
                            arrFacesToDelete.Add(pFace);
                        }
                    }
                    else if (!bRelated)
                    {
                        arrFacesToDelete.Add(pFace);
                    }
                }
                iwTopologyIntersector.DeleteFaces(arrFacesToDelete, false);
                bool bFacesAdded = false;
                List<int> arrCurveTrimTypes = new List<int>();
                List<IwCurve> arrOtherCurves = new List<IwCurve>();
                List<IwOrientationType> arrCurveOrientations = new List<IwOrientationType>();
                List<IwVector3d> arrCurveRefSurfaceDirections = new List<IwVector3d>();
                pBrepB.GetFaces(arrFaces);
                for (int l = 0; l < arrFaces.Count; l++)
                {
                    bool bRelated = false;
                    IwFace pFaceB = arrFaces[l];
                    if (iwTopologyIntersector.GetBrep(pFaceB) != null)
                    {
                        bRelated = true;
                    }
                    // Only Union2D and Merge2D copy B's unrelated faces into A. Each is rebuilt
                    // from its boundary curves on A's plane, which is why the planes' domains were
                    // joined earlier.
                    if (eBooleanType == Iw2DBooleanOperationType.Union2D || eBooleanType == Iw2DBooleanOperationType.Merge2D)
                    {
                        if (!bRelated)
                        {
                            bFacesAdded = true;
                            arrCurveTrimTypes.Clear();
                            arrOtherCurves.Clear();
                            arrCurveOrientations.Clear();
                            arrCurveRefSurfaceDirections.Clear();
                            pFaceB.CreateCurvesFromFace(IwOrientationType.SameOrientation, 
                                arrCurveTrimTypes, arrOtherCurves, null, arrCurveOrientations, arrCurveRefSurfaceDirections);
                            pBrepA.MakeFaceWithCurves(pBrepA.InfiniteRegion, arrCurveTrimTypes, arrOtherCurves, null,
                                arrCurveOrientations, arrCurveRefSurfaceDirections, iwPlane, iwPlane.NaturalUVDomain, IwOrientationType.SameOrientation,
                                out _, out _, out _);
                        }
                    }
                }
                // Except for Merge2D, added faces are sewn to A. Every edge that IsManifold
                // reports true for is then deleted, followed by every vertex left with no edges,
                // so adjoining faces merge into larger regions. Merge2D keeps them as separate
                // faces.
                if (bFacesAdded && eBooleanType != Iw2DBooleanOperationType.Merge2D)
                {
                    pBrepA.SewFaces(pBrepA.Tolerance, out _, out _, out _, out _);
                    pBrepA.GetEdges(arrEdgesA);
                    for (int m = 0; m < arrEdgesA.Count; m++)
                    {
                        IwEdge pEdge = arrEdgesA[m];
                        if (pEdge.IsManifold())
                        {
                            pBrepA.DeleteEdge(pEdge, false);
                        }
                    }
                    pBrepA.GetVertices(arrVerticesA);
                    for (int n = 0; n < arrVerticesA.Count; n++)
                    {
                        IwVertex pVertex = arrVerticesA[n];
                        pVertex.GetEdges(arrEdgesA);
                        if (arrEdgesA.Count == 0)
                        {
                            pBrepA.DeleteVertex(pVertex, false);
                        }
                    }
                }
                rpResult = pBrepA;
            }
            finally
            {
                pBrepA.EditingEnabled = editingEnabled;
            }
        }

        /// <summary>
        /// Offsets a profile of curves by dOffsetDistance and returns a planar brep bounded by the
        /// offset curves. With bShellResult and offset type 1 or 2, one brep is subtracted from the
        /// other to leave the band between them. When the curves are not planar, cpOptZAxis
        /// supplies the offset plane's normal.
        /// </summary>
        public static void OffsetProfile(List<IwCurve> r3DCurves, double dApproximationTolerance, double dOffsetDistance, int lOffsetType, bool bRoundCorners, bool bShellResult, out IwBrep pResult, IwVector3d? cpOptZAxis)
        {
            IwAssert.Fails();
            pResult = null;
            IwBrep pProfileBrep = new IwBrep();
            IwExtent3dBuilder extentBuilder = default(IwExtent3dBuilder);
            // Starts just below double's maximum, so the first curve's length always replaces it.
            double dMinCurveLength = 1.7976931348623158E+307;
            for (int i = 0; i < r3DCurves.Count; i++)
            {
                IwExtent3d? curveExtent = r3DCurves[i].CalculateBoundingBox(false);
                extentBuilder.AddExtent(curveExtent);
                double dCurveLength = r3DCurves[i].ApproximateLength(r3DCurves[i].NaturalInterval, 5);
                if (dCurveLength < dMinCurveLength)
                {
                    dMinCurveLength = dCurveLength;
                }
            }
            // With no curves, or no extents, there is nothing to offset and pResult stays null.
            IwExtent3d? profileExtent = extentBuilder.ToExtent(0.0);
            if (!profileExtent.HasValue)
            {
                return;
            }
            IwExtent3d oExtent = profileExtent.Value;
            IwVector3d oDiagonal = oExtent.DiagonalVector;
            double dDiagonalLength = oDiagonal.Length();
            // Caps the tolerance at a tenth of the shortest curve, e.g. curves of length 4 and 20
            // with tolerance 1 give 0.4, so no curve is smaller than the tolerance.
            if (dApproximationTolerance > dMinCurveLength / 10.0)
            {
                dApproximationTolerance = dMinCurveLength / 10.0;
            }
            pProfileBrep.SetTolerance(dApproximationTolerance, false);
            List<IwFace> arrPlanarFaces = new List<IwFace>();
            pProfileBrep.EditingEnabled = true;
            pProfileBrep.MakeComposites = true;
            List<int> arrOffsetTypesOfCurves = new List<int>();
            List<IwCompositeCurve> arrFaceComposites = new List<IwCompositeCurve>();
            List<IwCompositeCurve> rArrCompositeCurves = new List<IwCompositeCurve>();
            IwVector3d oZ = default(IwVector3d);
            // If the curves form planar faces, their boundary composites are offset. Each gets
            // lOffsetType, and the offset normal is the normal at the face's UV midpoint unless
            // cpOptZAxis overrides it.
            if (pProfileBrep.CreatePlanarFacesWith3DCurves(pProfileBrep.InfiniteRegion, r3DCurves, pProfileBrep.Tolerance, arrPlanarFaces, false, true) == IwStatus.Success)
            {
                for (int j = 0; j < arrPlanarFaces.Count; j++)
                {
                    IwFace iwFace = arrPlanarFaces[j];
                    IwSurface surface = iwFace.Surface;
                    IwExtent2d uVDomain = iwFace.UVDomain;
                    IwVector2d uvMid = uVDomain.Mid;
                    surface.EvaluateNormal(in uvMid, true, true, out oZ);
                    iwFace.CreateComposites(arrFaceComposites);
                    for (int k = 0; k < arrFaceComposites.Count; k++)
                    {
                        arrOffsetTypesOfCurves.Add(lOffsetType);
                    }
                    rArrCompositeCurves.AddRange(arrFaceComposites);
                    if (cpOptZAxis.HasValue)
                    {
                        oZ = cpOptZAxis.Value;
                    }
                }
            }
            else if (cpOptZAxis.HasValue)
            {
                oZ = cpOptZAxis.Value;
                List<IwCurve> arrCurvesForBuilding = new List<IwCurve>();
                foreach (IwCurve pCurve in r3DCurves)
                {
                    if (pCurve is IwBSplineCurve)
                    {
                        arrCurvesForBuilding.Add(pCurve);
                    }
                    else
                    {
                        IwAssert.Fails();
                    }
                }
                IwCompositeCurve.BuildCompositesFromCurves(arrCurvesForBuilding, false, dApproximationTolerance, dApproximationTolerance, 0.0, 0.0, 0.0, 0.0, rArrCompositeCurves);
                for (int l = 0; l < rArrCompositeCurves.Count; l++)
                {
                    arrOffsetTypesOfCurves.Add(lOffsetType);
                }
            }
            else
            {
                IwAssert.Fails();
            }
            // Corners are joined by extending the offset segments, or filleted when bRoundCorners
            // is set.
            IwOffsetCornerType lCornerTransition = IwOffsetCornerType.LinearExtension;
            if (bRoundCorners)
            {
                lCornerTransition = IwOffsetCornerType.FilletCorner;
            }
            List<IwBSplineCurve> rArrOffsetedCurves = new List<IwBSplineCurve>();
            IwCompositeCurve.CreateOffsetsOfManyCurves(rArrCompositeCurves, arrOffsetTypesOfCurves, dApproximationTolerance, oZ, lCornerTransition, 
                true, dOffsetDistance, rArrOffsetedCurves);
            IwBrep pOffsetBrep = new IwBrep();
            pOffsetBrep.EditingEnabled = true;
            pOffsetBrep.MakeComposites = true;
            // The offset brep's tolerance is 1e-5 of the profile's bounding box diagonal, e.g. a
            // diagonal of 100 gives 0.001.
            pOffsetBrep.SetTolerance(dDiagonalLength * 1E-05, false);
            // Copies are made before the try block so that the fallback in catch still has
            // untouched curves if face building consumed or altered the originals.
            List<IwCurve> arrCurveCopies = new List<IwCurve>();
            for (int m = 0; m < rArrOffsetedCurves.Count; m++)
            {
                rArrOffsetedCurves[m].Copy(out IwCurve pCurveCopy);
                arrCurveCopies.Add(pCurveCopy);
            }
            try
            {
                List<IwCurve> arrOffsetCurves = new List<IwCurve>();
                foreach (IwBSplineCurve pOffsetCurve in rArrOffsetedCurves)
                {
                    arrOffsetCurves.Add(pOffsetCurve);
                }
                if (pOffsetBrep.CreatePlanarFacesWith3DCurves(pOffsetBrep.InfiniteRegion, arrOffsetCurves, pOffsetBrep.Tolerance, arrPlanarFaces, false, true) != IwStatus.Success)
                {
                    IwAssert.Fails();
                }
                // A zero offset leaves nothing between the two outlines, so the shelled result is
                // dropped.
                if (IwMath.IsZero(dOffsetDistance))
                {
                    bShellResult = false;
                }
                // Type 1 removes the offset area from the profile and type 2 removes the profile
                // from the offset area; each time the first brep is edited and returned. Other
                // types return the plain offset brep.
                if (bShellResult && lOffsetType == 1)
                {
                    Boolean2D(pProfileBrep, pOffsetBrep, Iw2DBooleanOperationType.Difference2D, out pResult);
                }
                else if (bShellResult && lOffsetType == 2)
                {
                    Boolean2D(pOffsetBrep, pProfileBrep, Iw2DBooleanOperationType.Difference2D, out pResult);
                }
                else
                {
                    pResult = pOffsetBrep;
                }
            }
            catch
            {
                for (int n = 0; n < rArrOffsetedCurves.Count; n++)
                {
                    arrCurveCopies[n].Copy(out IwCurve pWireCurve);
                    pOffsetBrep.CreateWireEdgeFromCurve(pWireCurve, pWireCurve.NaturalInterval, out IwEdge _);
                }
                pResult = pOffsetBrep;
            }
        }
    }
}
