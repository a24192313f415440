using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// A boundary blend surface bounded between two to four surfaces/curves.
    /// </summary>
    public partial class IwBlendSurface : IwAdvancedSurfacing, IDisposable
    {
        /// <summary>
        /// The four boundary sections. The four-section constructor assigns them and the other
        /// constructors leave them null, while CreateCoonsBlend, ArcLengthSyncBoundaries,
        /// CreateProfileCurves, CreateCrossCurves, the corner and end blends and the variational
        /// blend all read them, so those methods need an instance built through that constructor.
        /// </summary>
        private IwBlendSection m_pBottomProfile;
        private IwBlendSection m_pTopProfile;
        private IwBlendSection m_pLeftRail;
        private IwBlendSection m_pRightRail;
        /** The profiles to skin the blending surface through. */
        private List<IwBSplineCurve> m_vProfiles = new List<IwBSplineCurve>();
        /** The curves that define the V=Constant surfaces within the blending domain. */
        private List<IwBSplineCurve> m_vCrossCurves = new List<IwBSplineCurve>();
        /// <summary>
        /// Optional spine. When set, InterpolateCurves places each row in the plane normal to the
        /// spine at the row's position instead of at the same fraction of every section's parameter
        /// range.
        /// </summary>
        private IwBSplineCurve m_pSpineCurve;
        /// <summary>
        /// Forwarded to ComputeCrossConstraints when CreateProfileCurves and CreateCrossCurves
        /// build interior curves; false after every constructor shown, and carried over by the copy
        /// constructor and onto the per-row blends of InterpolateLoops.
        /// </summary>
        private bool m_bUseCrossCurveDerivs;
        private bool m_bUCurvesAreRails;
        /// <summary>
        /// Passed to each row's IwBlendCurve in InterpolateCurves; every constructor except the
        /// surface-approximation one sets it to true.
        /// </summary>
        private bool m_bProportionalBlending;
        private bool m_bUseArcLength;
        /// <summary>
        /// Forwarded to each row's IwBlendCurve; the copy constructor carries it over, so
        /// Create3SidedCornerBlend switches it off explicitly on its copy.
        /// </summary>
        private bool m_bPreventInflection;
        /// <summary>
        /// Row blend type override for InterpolateCurves: 3 forces line-segment rows and 4 conic
        /// rows, while any other value keeps the type chosen from the sections' cross-boundary
        /// types. Starts at 0 and is copied by the copy constructor and onto the per-row blends of
        /// InterpolateLoops.
        /// </summary>
        private int m_lBlendType;
        /// <summary>
        /// Two-sided blending and its middle bulge are handed unchanged to every row curve built by
        /// InterpolateCurves.
        /// </summary>
        private bool m_bTwoSidedBlend;
        private double m_dTwoSidedMiddleBulge;
        /// <summary>
        /// Two-sided extension sizes, both 10 unless set. InterpolateCurves gives even-indexed
        /// sections the start size and odd-indexed ones the end size, and with fade-out on it uses
        /// a hundredth of the smaller size as reconstruction accuracy, so both must then be
        /// positive; the defaults give an accuracy of 0.1.
        /// </summary>
        private double m_dTwoSidedStartSize = 10;
        private double m_dTwoSidedEndSize = 10;
        /// <summary>
        /// When both this flag and the two-sided flag are set, each row curve becomes a weighted
        /// average of its two-sided and one-sided versions; the reverse flag makes the weight one
        /// minus the computed value.
        /// </summary>
        private bool m_bFadeOutTwoSided;
        private bool m_bReverseFadeOut;
        /// <summary>
        /// Bias values handed to IwCurve.ComputeBlend together with the row's normalized position
        /// to get the fade-out weight.
        /// </summary>
        private double m_dStartTwoSidedBias;
        private double m_dEndTwoSidedBias;
        /// <summary>
        /// Set by the four-section constructor when the top profile is degenerate within a
        /// hundredth of the tolerance; the copy constructor does not carry it over.
        /// </summary>
        public bool m_bThreeSidedPatch;

        /// <summary>
        /// Constructor for a IwBlendSurface.
        /// </summary>
        /// <param name="d3DTolerance"></param>
        public IwBlendSurface(double d3DTolerance) : base(d3DTolerance)
        {
            // Leaves the G1, G2 and G3 tolerances as the base constructor sets them, unlike the
            // four-argument overload. Step counts start at 0: InterpolateCurves raises the rail
            // steps to 3 in NumberCurves mode, but the step-based builders such as
            // CreateProfileCurves use the counts as given, so callers set them first.
            m_bUseCrossCurveDerivs = false;
            m_bUCurvesAreRails = false;
            m_bProportionalBlending = true;
            m_pSpineCurve = null;
            m_bUseArcLength = false;
            m_lNumberRailSteps = 0;
            m_lNumberProfileSteps = 0;
            // defaults to addaptive surface creation method
            m_lMaxSubdivisionLevel = 8;
            // Adaptive interpolation makes InterpolateCurves start from rows at 0, 1/3, 2/3 and 1
            // and refine within the level limit set above.
            SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);
        }

        /// <summary>
        /// Constructor for a IwBlendSurface with tolerances for geometric
        /// approximation tolerance, angular tolerance, radial curvature
        /// tolerance, and vector (tangency match) tolerance.
        /// </summary>
        /// <param name="d3DTolerance">Geometric approximation tolerance.</param>
        /// <param name="dG1AngleToleranceDeg">Angular Tolerance.</param>
        /// <param name="dG2RadialTolerance">G2 radial curvature tolerance.</param>
        /// <param name="dG3VectorTolerance">G3 vector tolerance.</param>
        public IwBlendSurface(double d3DTolerance, double dG1AngleToleranceDeg,
            double dG2RadialTolerance, double dG3VectorTolerance)
            : base(d3DTolerance)
        {
            // Same defaults as the single-tolerance constructor plus the three continuity
            // tolerances; InterpolateLoops builds its per-row blends through this overload so they
            // inherit all four tolerances.
            m_dG1AngleToleranceDeg = dG1AngleToleranceDeg;
            m_dG2RadialTolerance   = dG2RadialTolerance;
            m_dG3VectorTolerance   = dG3VectorTolerance;
            m_bUseCrossCurveDerivs = false;
            m_bUCurvesAreRails = false;
            m_bProportionalBlending = true;
            m_pSpineCurve = null;
            m_bUseArcLength = false;
            m_lNumberRailSteps = 0;
            m_lNumberProfileSteps = 0;
            // defaults to addaptive surface creation method
            m_lMaxSubdivisionLevel = 8;
            SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);
        }

        /// <summary>
        /// Constructs a Blend Surface from an existing surface.
        /// </summary>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="surfaceToApproximate">Input Surface</param>
        /// <param name="boundaryContinuity">Boundary continuity for the blend</param>
        /// <param name="addaptiveSubdivision">Whether to use addaptive subdivision</param>
        public IwBlendSurface(double tolerance, IwSurface surfaceToApproximate,
            IwContinuityType boundaryContinuity, bool addaptiveSubdivision)
            : base(tolerance)
        {
        }

        #region Constructors

        /// <summary>
        /// Constructs a Blend Surface with the given cross sections and
        /// rail sections.
        /// </summary>
        /// <param name="pLeftRail">Left Rail</param>
        /// <param name="pRightRail">Right Rail</param>
        /// <param name="pBottomProfile">Bottom Profile</param>
        /// <param name="pTopProfile">Top Profile</param>
        /// <param name="d3DTolerance">Approximation Tolerance</param>
        /// <param name="dG1AngleToleranceDeg">Tangency Tolerance in Degrees</param>
        public IwBlendSurface(IwBlendSection pLeftRail, IwBlendSection pRightRail, IwBlendSection pBottomProfile, IwBlendSection pTopProfile, double d3DTolerance, double dG1AngleToleranceDeg) : base(d3DTolerance)
        {
            // This constructor sets neither the step counts, the subdivision level nor the
            // interpolation type, so they keep their field and base defaults; CreateCornerBlend
            // and Create3SidedCornerBlend set rail usage and step counts right after constructing.
            m_dG1AngleToleranceDeg = dG1AngleToleranceDeg;
            m_bUseCrossCurveDerivs = false;
            m_bUCurvesAreRails = false;
            m_bProportionalBlending = true;
            m_bUseArcLength = false;
            m_pSpineCurve = null;
            m_pLeftRail = pLeftRail;
            m_pRightRail = pRightRail;
            m_pBottomProfile = pBottomProfile;
            m_pTopProfile = pTopProfile;
            // pos1 and pos2 only receive evaluated points, which are not used; the calls matter
            // for the derivative lists they fill.
            IwVector3d pos1 = new IwVector3d();
            IwVector3d pos2 = new IwVector3d();

            // Exchanges cross-boundary derivatives at the four corners, up to order 4: a profile
            // evaluated at a rail's end fills that rail's start or end cross-derivative list, and
            // the rail evaluated at the same corner fills the profile's list. For example the
            // bottom at 0 feeds the left rail's start list and the left rail at 0 feeds the
            // bottom's start list. Only the left rail is tested, yet all four sections are
            // dereferenced, so a left rail with a surface requires the other three sections to be
            // non-null.
            if (pLeftRail != null && pLeftRail.m_pSurface != null)
            {
                pBottomProfile.Evaluate(0.0, 4, out pos1, pLeftRail.m_vStartCrossDerivs);
                pLeftRail.Evaluate(0.0, 4, out pos2, pBottomProfile.m_vStartCrossDerivs);
                pTopProfile.Evaluate(0.0, 4, out pos1, pLeftRail.m_vEndCrossDerivs);
                pLeftRail.Evaluate(1.0, 4, out pos1, pTopProfile.m_vStartCrossDerivs);
                pBottomProfile.Evaluate(1.0, 4, out pos1, pRightRail.m_vStartCrossDerivs);
                pRightRail.Evaluate(0.0, 4, out pos1, pBottomProfile.m_vEndCrossDerivs);
                pTopProfile.Evaluate(1.0, 4, out pos1, pRightRail.m_vEndCrossDerivs);
                pRightRail.Evaluate(1.0, 4, out pos1, pTopProfile.m_vEndCrossDerivs);
                
                // A top profile that is degenerate within a hundredth of the approximation
                // tolerance marks the patch as three-sided; a tolerance of 0.01 gives a test
                // length of 0.0001.
                if(pTopProfile.Curve3D.IsDegenerate(d3DTolerance/100.0))
                {
                    m_bThreeSidedPatch = true;
                }

                // Local start and end frames are computed only for sections whose 3D curve is not
                // degenerate.
                if (!pRightRail.m_p3DCurve.IsDegenerate())
                    pRightRail.ComputeLocalStartEndInFrame();

                if (!pLeftRail.m_p3DCurve.IsDegenerate())
                    pLeftRail.ComputeLocalStartEndInFrame();

                if(!pBottomProfile.m_p3DCurve.IsDegenerate())
                    pBottomProfile.ComputeLocalStartEndInFrame();

                if(!pTopProfile.m_p3DCurve.IsDegenerate())
                    pTopProfile.ComputeLocalStartEndInFrame();
            }

            // Both lists start empty; the profile builders or InterpolateCurves fill them before
            // CreateSurface reads them.
            m_vProfiles.Clear();
            m_vCrossCurves.Clear();
        }
        /// <summary>
        /// Copy constructor for IwBlendSurface.
        /// </summary>
        /// <param name="crSource"></param>
        public IwBlendSurface(IwBlendSurface crSource) : base(crSource)
        {
            // Only these six settings are copied; the four sections, spine, profile and
            // cross-curve lists, two-sided settings and three-sided flag stay at their defaults,
            // so a copy must be driven through InterpolateCurves with its own sections, as
            // Create3SidedCornerBlend does.
            m_bUseCrossCurveDerivs = crSource.m_bUseCrossCurveDerivs;
            m_bUCurvesAreRails = crSource.m_bUCurvesAreRails;
            m_bProportionalBlending = crSource.m_bProportionalBlending;
            m_bUseArcLength = crSource.m_bUseArcLength;
            m_lBlendType = crSource.m_lBlendType;
            m_bPreventInflection = crSource.m_bPreventInflection;
        }

        /// <summary>
        /// Destructor for Blend Surface
        /// </summary>
        public virtual void Dispose()
        {
            // Clean up profiles
            foreach (var profile in m_vProfiles)
            {
                // Every curve in both lists is unlinked and the lists emptied, so CreateSurface
                // has nothing to skin until a builder refills them.
                profile.Unlink();
            }
            m_vProfiles.Clear();

            // Clean up cross curves
            foreach (var crossCurve in m_vCrossCurves)
            {
                crossCurve.Unlink();
            }
            m_vCrossCurves.Clear();
        }

        #endregion
        #region Public Static Methods

        /// <summary>
        /// Creates a corner blend from the given curves and surfaces.
        /// </summary>
        public static void CreateCornerBlend(
            List<IwCurve> cr3DCurves,
            List<IwOrientationType> crCurveOrients,
            List<IwBSplineCurve> crUVCurves,
            List<IwSurface> crSurfaces,
            double dApproximationTol,
            double dTangencyTolRadians,
            bool bCoonsOnly,
            bool bSyncronizeRails,
            double? pdPercentOfBlend,
            List<IwSurface> rBlendSurfaces,
            List<IwBSplineCurve> rNewBoundaryCurves,
            out int rlNewCurvesType)
        {
            // The output list is emptied first, so the early returns below leave it empty.
            // rlNewCurvesType stays at 9999 unless the four-sided Coons path reports new boundary
            // curves, which sets it to 2.
            rBlendSurfaces.Clear();
            rlNewCurvesType = 9999; // unknown curve type

            int lCount = cr3DCurves.Count;
            // At least three 3D curves, UV curves and surfaces are required; only the 3D curve
            // count sets lCount, so the UV, surface and orientation lists must be at least that
            // long as well. Fewer than three asserts and returns.
            if (lCount < 3 || crUVCurves.Count < 3 || crSurfaces.Count < 3)
            {
                IwAssert.Fails();
                return;
            }

            // Roles by position: index 0 is the first rail R1, 1 the first side S1, 2 the second
            // rail R2 and 3 the second side S2. With three curves there is no S2 and its role goes
            // to the point curve built below.
            int lR1Index = 0;
            int lS1Index = 1;
            int lR2Index = 2;
            int lS2Index = 3;

            // Local copies of 3D curves and UV curves
            var aF3DCurves = new List<IwBSplineCurve>();

            // Fill local copies of curves and surfaces
            var aF3DAdjCurves = new List<IwBSplineCurve>();
            var aFAdjSurfaces = new List<IwSurface>();
            // A working copy of the surface list, so null entries can be replaced without changing
            // the caller's list.
            aFAdjSurfaces.AddRange(crSurfaces);

            bool bAnyNullSurfaces = false;
            
            for(int cur = 0; cur < lCount; cur++)
            {
                // A direct cast: a curve that is not an IwBSplineCurve throws here, while a null
                // entry passes the cast and is caught by the next check, which asserts and
                // returns.
                var c3d = (IwBSplineCurve)cr3DCurves[cur];
                IwBSplineCurve aRevCrv = null;
                if (c3d == null) { IwAssert.Fails(); return; }

                // adjust cr3Dcurve
                aRevCrv = new IwBSplineCurve(c3d);

                // Force curves to go zero to 1
                var natInt = new IwExtent1d(0, 1);
                // Each copy is reparameterized to run from 0 to 1 and stored before any reversal;
                // the list holds the same object, so the reversal below also applies to the stored
                // curve.
                aRevCrv.EditParameterization(natInt);
                aF3DCurves.Add(aRevCrv);
                var natUV = aRevCrv.NaturalInterval;

                // && binds tighter than ||, so the test reads (R1 or S2 with SameOrientation) or
                // (S1 or R2 without it). R1 and S2 are reversed when flagged as same orientation,
                // S1 and R2 when not: an R1 flagged same is reversed while an S1 flagged same is
                // kept.
                if ((cur == lS2Index || cur == lR1Index) && crCurveOrients[cur] == IwOrientationType.SameOrientation ||
                    (cur == lS1Index || cur == lR2Index) && crCurveOrients[cur] != IwOrientationType.SameOrientation)
                {
                    aRevCrv.ReverseParameterization(natUV, ref natUV);
                }

                // Fix up 2D curves
                var c3duv = crUVCurves[cur];
                // A missing UV curve is stored as null so indices stay aligned with the 3D curves,
                // and the flag sends control through the repair pass below.
                if (c3duv == null)
                {
                    aF3DAdjCurves.Add(null);
                    bAnyNullSurfaces = true;
                    continue;
                }

                // adjust cr3Dcurve
                var aRevCrvUV = new IwBSplineCurve(c3duv);
                // The UV copy takes the 3D curve's interval, so a parameter means the same point
                // on both, and it is reversed under the same rule as its 3D curve.
                aRevCrvUV.EditParameterization(natUV);

                if ((cur == lS2Index || cur == lR1Index) && crCurveOrients[cur] == IwOrientationType.SameOrientation ||
                    (cur == lS1Index || cur == lR2Index) && crCurveOrients[cur] != IwOrientationType.SameOrientation)
                {
                    aRevCrvUV.ReverseParameterization(natUV, ref natUV);
                }

                aF3DAdjCurves.Add(aRevCrvUV);
            }

            // Adjust null surfaces
            var aFAdjAdjSurf = new List<IwSurface>();
            // Repairs every entry whose UV curve is missing. With no surface either, a
            // tangent-field surface and UV curve are built from the neighbouring curves; with a
            // surface, the 3D curve is projected onto it. Entries that already have a UV curve are
            // written back unchanged.
            if (bAnyNullSurfaces)
            {
                for(int cur = 0; cur < lCount; cur++)
                {
                    // 3 possibilities - 1) curve exists, surface doesn't, 2) curve doesn't exist, surface does, 3) both don't exist
                    var c3duv = aF3DAdjCurves[cur];
                    var adjSurf = aFAdjSurfaces[cur];
                    if (c3duv == null && adjSurf == null)
                    {
                        var c3d = aF3DCurves[cur];
                        int lStartIndex, lStopIndex;
                        // Picks the two neighbours whose tangents frame the missing curve: S1 and
                        // S2 for a rail, R1 and R2 for a side. With three curves there is no S2,
                        // so R1 pairs S1 with R2 and R2 pairs S1 with R1.
                        if (cur == lR1Index || cur == lR2Index)
                        {
                            lStartIndex = lS1Index;
                            lStopIndex = lS2Index;
                            if (lCount == 3) // go and adjust prev/next index
                            { 
                                if(cur == lR1Index)
                                    lStopIndex = lR2Index;

                                if(cur == lR2Index)
                                    lStopIndex = lR1Index;
                            }
                        }
                        else
                        {
                            lStartIndex = lR1Index;
                            lStopIndex = lR2Index;
                        }

                        // R2 and S2 sample their neighbours first at parameter 1, R1 and S1 at 0;
                        // the distance checks below switch to the other end when that first guess
                        // does not meet the curve.
                        double u = 0.0;
                        if (cur == lR2Index || cur == lS2Index)
                            u = 1.0;

                        IwVector3d[] tanStart = new IwVector3d[2], tanEnd = new IwVector3d[2];

                        // Cook up a tangent
                        var r1_3DCurve = aF3DCurves[lStartIndex];
                        // If the neighbour's point at u is farther than the approximation
                        // tolerance from this curve's start, the neighbour is evaluated at 1 - u
                        // instead and its first derivative negated; tan1 is the resulting tangent
                        // at the start corner.
                        c3d.EvaluatePoint(c3d.NaturalInterval.Evaluate(0.0), out IwVector3d pos1);
                        r1_3DCurve.Evaluate(r1_3DCurve.NaturalInterval.Evaluate(u), 1, true, tanStart);

                        // Make sure that our curve and rail match up properly
                        if (tanStart[0].DistanceBetween(pos1) > dApproximationTol)
                        {
                            r1_3DCurve.Evaluate(r1_3DCurve.NaturalInterval.Evaluate(1.0 - u), 1, true, tanStart);
                            tanStart[1] = -tanStart[1];
                        }

                        var tan1 = tanStart[1];

                        // The same end test is repeated at this curve's end against the second
                        // neighbour, giving tan2.
                        c3d.EvaluatePoint(c3d.NaturalInterval.Evaluate(1.0), out pos1);

                        var r2_3DCurve = aF3DCurves[lStopIndex];
                        r2_3DCurve.Evaluate(r2_3DCurve.NaturalInterval.Evaluate(u), 1, true, tanEnd);

                        // Make sure that our curve and rail match up properly
                        if (tanEnd[0].DistanceBetween(pos1) > dApproximationTol)
                        {
                            r2_3DCurve.Evaluate(r2_3DCurve.NaturalInterval.Evaluate(1.0 - u), 1, true, tanEnd);
                            tanEnd[1] = -tanEnd[1];
                        }

                        var tan2 = tanEnd[1];
                        // A boundary surface is built along the 3D curve from the two corner
                        // tangents, and its UV curve and base surface become the repaired pair;
                        // the cast requires that UV curve to be a B-spline.
                        IwTangentField.CreateFromVectors(c3d, tan1, tan2, out var aF2dSurf3dBoundary);
                        c3duv = (IwBSplineCurve)aF2dSurf3dBoundary.UVCurve;
                        IwAssert.NotNull(c3duv);
                        adjSurf = aF2dSurf3dBoundary.BaseSurface;
                        aFAdjAdjSurf.Add(adjSurf);
                    }
                    else if (c3duv == null)
                    {
                        // Surface present but UV curve missing: the 3D curve is projected over the
                        // surface's whole domain, one piece is expected, and the first piece is
                        // taken as a NURBS UV curve.
                        var c3d = aF3DCurves[cur];
                        var dropCurves = new List<IwCurve>();
                        adjSurf.DropCurve(adjSurf.NaturalUVDomain, c3d, c3d.NaturalInterval, dApproximationTol, out _, out _, dropCurves);
                        if (dropCurves.Count != 1)
                            IwAssert.Fails();

                        c3duv = dropCurves[0].GetNURBS(true);
                    }

                    // The repaired or unchanged pair is written back at the same index, keeping
                    // all lists aligned.
                    aF3DAdjCurves[cur] = c3duv;
                    aFAdjSurfaces[cur] = adjSurf;
                }
            }

            // Defaults used when the fillet tests are skipped: degree 3 and accuracy 1.0 go to the
            // rail sweep or the three-sided blend.
            int lBlendDegree = 3;
            double mF3DaccuracyTol = 1.0;

            // R1 is tested as a fillet cross-section at ten times the approximation tolerance, 0.1
            // for a tolerance of 0.01. The test sets the blend degree; with four curves a
            // non-fillet R1 switches to Coons only, while three curves continue with the degree
            // found.
            if (!bCoonsOnly)
            {
                var vlcs = new IwAxis2Placement(false);
                var c3D = (IwBSplineCurve)cr3DCurves[lR1Index];
                c3D.TestForFilletCrossSection(10.0 * dApproximationTol, out bool bIsFillet, out lBlendDegree, out _, out _, out mF3DaccuracyTol, ref vlcs);
                if (lCount != 3)
                {
                    if (!bIsFillet)
                        bCoonsOnly = true;
                }
            }

            if (!bCoonsOnly)
            {

                int lBlendDegreeB = 3;
                // cross-sections for R1/R2 must be equal
                var c3d = (IwBSplineCurve)cr3DCurves[lR2Index];
                var vlcs = new IwAxis2Placement(false);
                // R2 gets the same test; with four curves both rails must be fillets of equal
                // degree, otherwise Coons only. mF3DaccuracyTol now holds R2's value while the
                // degree stays R1's.
                c3d.TestForFilletCrossSection(10.0 * dApproximationTol, out var bIsFillet, out lBlendDegreeB, out _, out _, out mF3DaccuracyTol, ref vlcs);

                if (lCount != 3)
                    if (!bIsFillet || lBlendDegree != lBlendDegreeB)
                        bCoonsOnly = true;
            }

            // Radians to degrees for the G1 angle tolerance of the blend surfaces: 0.0174533 rad
            // becomes about 1 degree.
            double dTolerance = dTangencyTolRadians * 180 / Math.PI;

            // Compute Sections
            var rSec = new IwBlendSection(aF3DAdjCurves[lR1Index],
                aFAdjSurfaces[lR1Index],
                aF3DCurves[lR1Index],
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);

            // Like the R1 section above, every section is a U-direction G1 section built from the
            // repaired UV curve, surface and normalized 3D curve at its index.
            var rSec2 = new IwBlendSection(aF3DAdjCurves[lR2Index],
                aFAdjSurfaces[lR2Index],
                aF3DCurves[lR2Index],
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);

            var rSec3 = new IwBlendSection(aF3DAdjCurves[lS1Index],
                aFAdjSurfaces[lS1Index],
                aF3DCurves[lS1Index],
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);

            IwBlendSection rSec4 = null;
            IwBSplineCurve r2_C3d_reduced = null;
            IwBSplineCurve r2_C2d_reduced = null;
            IwSurface r2_S_reduced = null;
            // Three curves: the fourth side is a point curve at R1's end at the maximum of its
            // interval, after any reversal, with no UV curve or surface. Four curves: S2's
            // repaired data.
            if (lCount == 3)
            {
                // I need to constuct a point curve
                var c3d = aF3DCurves[lR1Index];
                c3d.EvaluatePoint(c3d.NaturalInterval.Max, out IwVector3d pos1);
                r2_C3d_reduced = IwBSplineCurve.CreatePointCurve(pos1, 2);
            }
            else
            {
                r2_C2d_reduced = aF3DAdjCurves[lS2Index];
                r2_S_reduced = aFAdjSurfaces[lS2Index];
                r2_C3d_reduced = aF3DCurves[lS2Index];
            }
            
            rSec4 = new IwBlendSection(r2_C2d_reduced, r2_S_reduced, r2_C3d_reduced, IwSrfParamType.UDirection, IwCrossBoundaryType.GeometricContinuity1, false);
            var aerBSplineSurface = (IwBSplineSurface)null;
            // Constructor order is left, right, bottom, top, so S1 and S2 (or the point curve) act
            // as the rails and R1 and R2 as the profiles; rail usage 1 with 12 rail and 3 profile
            // steps sets up the sweep.
            var pFairBlend = new IwBlendSurface(rSec3, rSec4, rSec, rSec2, dApproximationTol, dTolerance);
            pFairBlend.SetRailUsage(1);
            pFairBlend.SetNumberRailSteps(12);
            pFairBlend.SetNumberProfileSteps(3);
            if (!bCoonsOnly)
            {
                // Any exception from the rail sweep is caught; the surface then stays null and the
                // Coons or three-sided branch below runs instead.
                try
                {
                    pFairBlend.CreateRailSweepCornerBlend(bSyncronizeRails, lBlendDegree, mF3DaccuracyTol, out aerBSplineSurface);
                }
                catch
                {
                    bCoonsOnly = true;
                }
            }

            // Order of preference: a rail-sweep surface if one was made, otherwise a Coons patch
            // for four curves, otherwise the three-sided blend.
            if (aerBSplineSurface != null)
            {
                rBlendSurfaces.Add(aerBSplineSurface);
            }
            else if (lCount == 4)
            {
                // Only this branch can report new boundary curves; when any are present the type
                // is set to 2.
                pFairBlend.Create4SidedCornerBlend(dApproximationTol, rBlendSurfaces, rNewBoundaryCurves);
                if (rNewBoundaryCurves.Count > 0)
                    rlNewCurvesType = 2;
            }
            else
            {
                // Must be 3 sided.
                bool bCurveIsFillet;
                // Fillet test on S1 with a radius of 50 times the tolerance, 0.5 for a tolerance
                // of 0.01.
                double dRadius = 50.0 * dApproximationTol;
                rSec3.IsFilletSection(dRadius, out _, out bCurveIsFillet);
                // The three-sided blend swaps roles: R1 and R2 become the rails, S1 the bottom and
                // the point curve the top, so its constructor sets the three-sided flag when that
                // point curve is degenerate.
                var newFairBlend = new IwBlendSurface(rSec, rSec2, rSec3, rSec4, dApproximationTol, dTolerance);
                newFairBlend.SetRailUsage(1);
                newFairBlend.SetNumberRailSteps(12);
                newFairBlend.SetNumberProfileSteps(3);
                // The fillet degree found above is passed as the cross-section code: 3 gives G1, 4
                // gives G2 and 5 gives G3 in Create3SidedCornerBlend.
                newFairBlend.Create3SidedCornerBlend(dApproximationTol, pdPercentOfBlend, lBlendDegree, false, rBlendSurfaces);
            }

            // When no branch produced a surface the method only asserts and the list is returned
            // empty.
            if (rBlendSurfaces.Count == 0)
            {
                IwAssert.Fails();
            }
        }

        /// <summary>
        /// Creates step off blends to offset the surface.
        /// </summary>
        /// <param name="crBaseSurfaces"></param>
        /// <param name="eCrossBoundaryType"></param>
        /// <param name="dStepOffDist"></param>
        /// <param name="dBlendStrength"></param>
        /// <param name="dTolerance"></param>
        /// <param name="rNewSurfaces"></param>
        public void CreateStepOffBlends(List<IwSurface> crBaseSurfaces, IwCrossBoundaryType eCrossBoundaryType, double dStepOffDist, double dBlendStrength, double dTolerance, List<IwSurface> rNewSurfaces)
        {
            // The output list is cleared first, so the early return below yields no surfaces.
            rNewSurfaces.Clear();

            // Compute bounding box
            var bbox = new IwExtent3dBuilder();
            // The union of all base surfaces' bounding boxes sets the scale for the step-off
            // distance.
            for (int i = 0; i < crBaseSurfaces.Count; i++)
            {
                var bb = crBaseSurfaces[i].CalculateBoundingBox(false);
                bbox.AddExtent(bb);
            }

            // When the builder yields no extent the method returns with an empty list.
            var bb2 = bbox.ToExtent(0.0);
            if (bb2 == null) { return; }

            var e = (IwExtent3d)bb2;

            var d = e.DiagonalVector.Length();

            // The step-off distance is relative: one unit is 1/200 of the bounding-box diagonal,
            // so 2.0 with a diagonal of 100 becomes 1.0 in model units.
            dStepOffDist = dStepOffDist * d / 200.0;
            var SurfBlend = new IwSurfaceBlendExec(dTolerance, dStepOffDist, dBlendStrength, eCrossBoundaryType, crBaseSurfaces);
            // The executor's steps run in this order: side blends per surface, trimmed surfaces,
            // blends between surfaces and corner blends; the last two receive this instance.
            SurfBlend.CreateSideBlendsForEachSurface();
            SurfBlend.CreateTrimmedSurfaces();
            SurfBlend.CreateSurfaceBlends(this);
            SurfBlend.CreateCornerBlends(this);

            // Results collect the trimmed surfaces first, skipping nulls, then the blend surfaces
            // of every blend definition.
            for (int i = 0; i < SurfBlend.m_vSurfaceBlends.Count; i++)
            {
                var surf = SurfBlend.m_vSurfaceBlends[i].m_pTrimmedSurface;
                if (surf != null)
                    rNewSurfaces.Add(surf);
            }
            for (int i = 0; i < SurfBlend.m_vBlendDefs.Count; i++)
            {
                var pBlendDef = SurfBlend.m_vBlendDefs[i];
                if (pBlendDef.m_vBlendSurfaces.Count > 0)
                    rNewSurfaces.AddRange(pBlendDef.m_vBlendSurfaces);
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Interpolate a list of curves.
        /// </summary>
        public void InterpolateCurves(List<IwBlendSection> crBlendSections, int lCrossSectionParameterization, int lRailUsage, bool bFairBlend, double dGlobalTangentStrength, out IwBSplineSurface rpBlendingSurface)
        {
            // The output stays null until a level finishes; with m_lMaxSubdivisionLevel at 0 or
            // below the loop never runs and null is returned.
            rpBlendingSurface = null;
            // Orientation runs on the section list before anything reads it, so every later
            // evaluation sees the oriented curves.
            if (m_bAutoOrientCurves || m_bAutoOrientTangents)
            {
                AutoOrientCurves(crBlendSections, m_bAutoOrientTangents);
            }

            int lNumSections = crBlendSections.Count;

            m_lRailUsage = lRailUsage;
            m_vCrossCurves.Clear();

            IwCurve pSection1Curve = null, pSection2Curve = null;
            // The first and last sections bound the blend: they set the row tolerance and, with
            // rail usage, become the cross curves. At least two sections are needed for the
            // division by the number of gaps below.
            IwCurve pSec1 = crBlendSections[0].m_p3DCurve;
            IwCurve pSec2 = crBlendSections[lNumSections - 1].m_p3DCurve;
            double mF1Alpha;
            // Row tolerance: start at a ten-thousandth of the longer end section, raise it to the
            // widest gap between the end sections over 31 evenly spaced parameters, then divide by
            // the gaps between sections. Lengths 50 and 80 start it at 0.008; a widest gap of 12
            // across four sections gives 12 / 3 = 4. It goes to CreateBlendCurve, while curve
            // accuracy uses half of m_d3DTolerance.
            double d3DTolerance = Math.Max(pSec1.ApproximateLength(pSec1.NaturalInterval, 10),
                pSec2.ApproximateLength(pSec2.NaturalInterval, 10)) / 10000.0;
            
            for (int i = 0; i <= 30; i++)
            {
                double p1 = i * 1.0 / 30.0;
                IwVector3d Pos1 = new IwVector3d(), Pos2 = new IwVector3d();
                pSec1.EvaluatePoint(pSec1.NaturalInterval.Evaluate(p1), out Pos1);
                pSec2.EvaluatePoint(pSec2.NaturalInterval.Evaluate(p1), out Pos2);
                var d = Pos1.DistanceBetween(Pos2);
                if (d > d3DTolerance)
                    d3DTolerance = d;
            }
            d3DTolerance /= (lNumSections - 1.0);

            // Working copies, so replacing them by Hermite approximations leaves the sections
            // unchanged.
            pSec1.Copy(out pSection1Curve);
            pSec2.Copy(out pSection2Curve);

            // With rail usage the first and last section curves become the two cross curves that
            // CreateSurface uses as boundary constraints; with usage 0 the list stays empty and
            // the skin passes through the profiles alone.
            if (lRailUsage != 0)
            {
                // Usage 2 replaces both by cubic Hermite approximations with knots only at the
                // interval ends, fitted to a quarter of m_d3DTolerance.
                if (lRailUsage == 2)
                {
                    // Loft as cubic hermite
                    var Knots1 = new List<double>();
                    var nat = pSec1.NaturalInterval;
                    Knots1.Add(nat.Min);
                    Knots1.Add(nat.Max);
                    pSec1.ApproximateCurve(IwApproxAlgorithmType.Hermite, Knots1, m_d3DTolerance / 4, out var Threshold, out var ApproxCurve, false);
                    pSection1Curve = ApproxCurve;
                    nat = pSec2.NaturalInterval;
                    Knots1.Clear();
                    Knots1.Add(nat.Min);
                    Knots1.Add(nat.Max);
                    pSec2.ApproximateCurve(IwApproxAlgorithmType.Hermite, Knots1, m_d3DTolerance / 4, out Threshold, out ApproxCurve, false);
                    pSection2Curve = ApproxCurve;
                }
                // The as casts store null for a working copy that is not an IwBSplineCurve.
                m_vCrossCurves.Add(pSection1Curve as IwBSplineCurve);
                m_vCrossCurves.Add(pSection2Curve as IwBSplineCurve);
                var pSection1_Natural_Interval = pSec1.NaturalInterval;
                var pSection2_Natural_Interval = pSec2.NaturalInterval;
                // The compatibility tolerance is 1e-05 times the longer parameter interval, not a
                // geometric length: intervals of length 1 and 2 give 2e-05.
                var m_d3Dtol = Math.Max(pSection1_Natural_Interval.Length, pSection2_Natural_Interval.Length);
                mF1Alpha = 1e-05 * m_d3Dtol;
                IwBSplineCurve.MakeCurvesCompatible(m_vCrossCurves, mF1Alpha);
            }

            var vAdptSectionParams = new List<double>();

            // Initial row positions as normalized parameters from 0 to 1 along every section;
            // interpolation types not listed leave the list empty, so no rows are built.
            switch (m_eSurfaceInterpolation)
            {
                // Adaptive modes start from three equal intervals and split them later where the
                // fit is poor.
                case IwSurfaceInterpolationType.Addaptive:
                case IwSurfaceInterpolationType.UniformAddaptive:
                    // Create four initial divisions automatically with addaptive method
                    vAdptSectionParams.Add(0.0);
                    vAdptSectionParams.Add(1.0 / 3.0);
                    vAdptSectionParams.Add(2.0 / 3.0);
                    vAdptSectionParams.Add(1.0);
                    break;

                // Preset count: at least three intervals, so 4 rail steps give 0, 0.25, 0.5, 0.75
                // and 1; this mode returns after the first level.
                case IwSurfaceInterpolationType.NumberCurves:
                    // Make sure there are at least three intervals when using number curves
                    if (m_lNumberRailSteps < 3)
                        m_lNumberRailSteps = 3;

                    // Subdivide
                    for (int i = 0; i <= m_lNumberRailSteps; i++)
                    {
                        double pos = 1.0 * i / m_lNumberRailSteps;
                        vAdptSectionParams.Add(pos);
                    }
                    break;

                // Knot modes start from the first working curve's knots, mapped to 0..1.
                case IwSurfaceInterpolationType.Knots:
                case IwSurfaceInterpolationType.KnotsAddaptive:
                    pSection1Curve.GetKnots(vAdptSectionParams);
                    var nat = pSection1Curve.NaturalInterval;
                    for (int i = 0; i < vAdptSectionParams.Count; i++)
                    {
                        double tValue = nat.GetNormalizedParameter(vAdptSectionParams[i]);
                        vAdptSectionParams[i] = tValue;
                    }

                    // Insert occasional new knots for more robust surface
                    if (vAdptSectionParams.Count == 2)
                    {
                        // Two knots get 1/3 and 2/3 added; three knots get the midpoint of the
                        // first two, so 0, 0.5, 1 becomes 0, 0.25, 0.5, 1.
                        vAdptSectionParams.Insert(1, 1.0 / 3.0);
                        vAdptSectionParams.Insert(2, 2.0 / 3.0);
                    }

                    if (vAdptSectionParams.Count == 3)
                    {
                        vAdptSectionParams.Insert(1, (vAdptSectionParams[0] + vAdptSectionParams[1]) / 2.0);
                    }
                    break;
            }

            // vLoopTable gives, for each new parameter, the index of the existing row it goes
            // before; on the first level every entry is 0, so each parameter lands at its own
            // index.
            var vLoopTable = new List<int>();
            for (int i = 0; i < vAdptSectionParams.Count; i++)
                vLoopTable.Add(0);

            // vRows holds, per row, the parameter on the first working curve at the row's point on
            // the first section; vInvertRows holds the row's normalized position. Both stay sorted
            // and index-aligned with m_vProfiles.
            var vRows = new List<double>();
            var vInvertRows = new List<double>();
            bool bFoundRows = false;

            // Find rows
            int lLevel = 0;
            // One pooled solution list serves every intersection and point solve below and goes
            // back to the pool when the loop ends, including through the early return.
            var pLoops = ObjectPool.CheckoutList<IwSolution>(8, out var pSolutions, null);
            using(pLoops)
                while (lLevel < m_lMaxSubdivisionLevel)
                {
                    lLevel++;
                    int lSize = vAdptSectionParams.Count;
                    // Row count after this level: existing rows plus the new parameters; the same
                    // value bounds the interval checks further down.
                    int lDataSize = vRows.Count + lSize;

                    ArrayListUtils.SetDataSize(vRows, lDataSize);
                    ArrayListUtils.SetDataSize(m_vProfiles, lDataSize);

                    // One blend curve across all sections is built for each new parameter.
                    for (int lParam = 0; lParam < lSize; lParam++)
                    {
                        double dPos = vAdptSectionParams[lParam];
                        IwVector3d direction = default, point = default;
                        double dCurveDistance = 0.0;

                        // Path curve stuff
                        if (m_pSpineCurve != null)
                        {
                            // Spine mode: the row lies in the plane through the spine point at
                            // dPos, normal to the unit spine tangent n; dCurveDistance = -n·p puts
                            // that point p on the plane n·x + d = 0.
                            var pLTangs = new IwVector3d[2];
                            var natSpine = m_pSpineCurve.NaturalInterval;
                            m_pSpineCurve.Evaluate(natSpine.Evaluate(dPos), 1, true, pLTangs);
                            direction = pLTangs[1];
                            point = pLTangs[0];
                            direction.Unitize();
                            dCurveDistance = -direction.Dot(pLTangs[0]);
                        }

                        // Insertion slot: the recorded row index plus the number of parameters
                        // already inserted on this level. Rows 0, 1/3, 2/3, 1 with splits before
                        // indices 1 and 3 give slots 1 and 3 + 1 = 4, i.e. 0, a, 1/3, 2/3, b, 1.
                        int lLeftCorr = lParam;
                        int lRightCorr = vLoopTable[lParam] + lLeftCorr;
                        var vSectLoops = new List<IwBlendPoint>();

                        // A G0 or Line section switches the whole row to a line-segment blend, and
                        // later sections in the row do not switch it back.
                        var eType = IwBlendCurveType.InterpolatingBlend;
                        int alCurrLinearContinuity = 0;
                        bool bCreateBlendCurve = true;

                        // Loop through the profiles.
                        for (int cur = 0; cur < lNumSections; cur++)
                        {
                            // Each section contributes one blend point per row, in section order.
                            IwBlendPoint loop = null;
                            var pSection = crBlendSections[cur];
                            var pCurve3D = pSection.m_p3DCurve;
                            var natIntCurve = pCurve3D.NaturalInterval;
                            // Per-section tolerance for checking projections: 0.001 × (1 +
                            // approximate length), 0.1 for a length of 99.
                            double dTolerance = 0.001 * (1.0 + pCurve3D.ApproximateLength(natIntCurve, 5));
                            // dPos is mapped onto the section's own interval, so a row meets every
                            // section at the same fraction of its parameter range.
                            double dParam = natIntCurve.Evaluate(dPos);

                            // redetermine u based on path curve
                            if (m_pSpineCurve != null)
                            {
                                // The section is intersected with the spine plane; with no hit the
                                // row is skipped, and among several hits the one nearest the spine
                                // point sets the parameter.
                                pCurve3D.GlobalPropertyAnalysis(natIntCurve, IwCurvePropertyType.PlaneIntersection, dCurveDistance, direction, m_d3DTolerance / 100.0, pSolutions);
                                if (pSolutions.Count < 1)
                                {
                                    bCreateBlendCurve = false;
                                    break;
                                }

                                // Starts near the largest double so the first hit is always taken.
                                double dDist = 1.7976931348623158e+307;
                                for (int i = 0; i < pSolutions.Count; i++)
                                {
                                    var solution = pSolutions[i];
                                    double dSolParam = solution.m_vStart[0];
                                    var pos = new IwVector3d();
                                    pCurve3D.EvaluatePoint(dSolParam, out pos);

                                    if (pos.DistanceBetween(point) < dDist)
                                    {
                                        dDist = pos.DistanceBetween(point);
                                        dParam = dSolParam;
                                    }
                                }
                            }

                            // Get the surface and UV curve
                            var pSurface = pSection.m_pSurface;
                            pCurve3D.IsDegenerate();

                            // A section on a surface gives a blend point carrying surface, UV
                            // position, cross direction and continuity; a section without a
                            // surface gives a bare 3D point.
                            if (pSurface != null)
                            {
                                // Defaults: U-direction sections take the parameter along v with
                                // the gradient along u, other sections the reverse. The UV
                                // position is replaced below; the gradient is kept.
                                var eParamType = pSection.m_eSurfParam;
                                var vUV = new IwVector2d(dParam, 0);
                                var vGradient = new IwVector2d(0, 1);

                                var pos = new IwVector3d();
                                pCurve3D.EvaluatePoint(dParam, out pos);

                                if (eParamType == IwSrfParamType.UDirection)
                                {
                                    vUV = new IwVector2d(0, dParam);
                                    vGradient = new IwVector2d(1, 0);
                                }

                                // The UV position comes from the section's UV curve at the same
                                // parameter, or from projecting the 3D point when there is none.
                                if (pSection.m_pUVCurve != null)
                                {
                                    var UVPoint = new IwVector3d();
                                    pSection.m_pUVCurve.EvaluatePoint(dParam, out UVPoint);
                                    vUV.x = UVPoint.x;
                                    vUV.y = UVPoint.y;
                                }
                                else
                                    pSurface.DropPoint(pos, out vUV, null);

                                // make sure the drop matches
                                var point_on_surf = new IwVector3d();
                                pSurface.EvaluatePoint(vUV, out point_on_surf);
                                // If the surface point misses the 3D point by more than the
                                // tolerance, a local solve from the current UV is tried, then a
                                // global minimum-distance solve; a result is accepted only below
                                // the tolerance, otherwise the UV stays as it was.
                                if (pos.DistanceBetween(point_on_surf) > dTolerance)
                                {
                                    IwSolution pLocUVPoint = default;
                                    bool bLocSolved;
                                    pSurface.LocalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Intersect, pos, vUV, out bLocSolved, ref pLocUVPoint);
                                    if (bLocSolved && (pLocUVPoint.m_vStart.m_dSolutionValue < dTolerance))
                                    {
                                        vUV.x = pLocUVPoint.m_vStart[0];
                                        vUV.y = pLocUVPoint.m_vStart[1];
                                    }
                                    else
                                    {
                                        pSurface.GlobalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, pos, dTolerance, 0, IwSolutionRequestedType.Single, pSolutions);
                                        if ((pSolutions.Count > 0) && ((pSolutions[0]).m_vStart.m_dSolutionValue < dTolerance))
                                        {
                                            vUV.x = (pSolutions[0]).m_vStart[0];
                                            vUV.y = (pSolutions[0]).m_vStart[1];
                                        }
                                    }
                                }


                                // A section marked for flipping negates the gradient.
                                if (pSection.m_bFlipSurfaceTangentDirection)
                                    vGradient = -vGradient;

                                // Tangent magnitude is the global strength times the section's
                                // scale, e.g. 2 × 0.5 = 1; fair blends use 1 here and pass the
                                // global strength as blend scale instead.
                                double dTangDir = 1.0;
                                dTangDir *= dGlobalTangentStrength;
                                dTangDir *= pSection.m_dTangentScale;
                                if (bFairBlend)
                                    dTangDir = 1.0;

                                // Continuity level per type: Line and G0 give 0, G1 1, G2 2 and
                                // any other type 3; the row keeps the highest.
                                int lCurrLinearContinuity = 0;
                                switch (pSection.m_eCrossBoundaryType)
                                {
                                    case IwCrossBoundaryType.Line:
                                    case IwCrossBoundaryType.GeometricContinuity0:
                                        eType = IwBlendCurveType.LineSegmentBlend;
                                        lCurrLinearContinuity = 0;
                                        break;
                                    case IwCrossBoundaryType.GeometricContinuity1:
                                        lCurrLinearContinuity = 1;
                                        break;
                                    case IwCrossBoundaryType.GeometricContinuity2:
                                        lCurrLinearContinuity = 2;
                                        break;
                                    default:
                                        lCurrLinearContinuity = 3;
                                        break;
                                }
                                if (alCurrLinearContinuity < lCurrLinearContinuity)
                                    alCurrLinearContinuity = lCurrLinearContinuity;

                                // The cross-boundary type is passed as its integer value.
                                loop = new IwBlendPoint(pSurface,
                                    vUV, vGradient, (int)pSection.m_eCrossBoundaryType,
                                    dTangDir, 0.0, 0.0);

                                loop.SetPoint(pos);
                            }
                            else
                            {
                                var vLocation = new IwVector3d();
                                pCurve3D.EvaluatePoint(dParam, out vLocation);
                                loop = new IwBlendPoint(vLocation);
                            }
                            // Even-indexed sections take the start extension and odd-indexed ones
                            // the end extension; with two sections the first gets the start size
                            // and the second the end size.
                            if (cur % 2 == 0)
                                loop.SetTwoSidedBlendExtension(m_dTwoSidedStartSize);
                            else
                                loop.SetTwoSidedBlendExtension(m_dTwoSidedEndSize);

                            vSectLoops.Add(loop);

                            // Save parameters for first section.
                            if (cur == 0)
                            {
                                // Only the first section records the row: its normalized position
                                // and the parameter on the first working curve nearest the point.
                                // That curve may be a Hermite approximation and a spine row may
                                // not sit at dPos, so the parameter comes from a projection rather
                                // than from dParam. A failed projection asserts but still inserts.
                                vInvertRows.Insert(lRightCorr, dPos);
                                double dNextParam;
                                var pos = new IwVector3d();
                                pCurve3D.EvaluatePoint(dParam, out pos);
                                pSection1Curve.DropPoint(pSection1Curve.NaturalInterval, pos, null, dTolerance, null, out var bRetVal, out dNextParam, out _);
                                if (!bRetVal) { IwAssert.Fails(); }
                                vRows.Insert(lRightCorr, dNextParam);
                            }
                        }

                        // Create the curve
                        if (bCreateBlendCurve)
                        {
                            // Blend types 3 and 4 override the row's type whatever the sections
                            // asked for.
                            if (m_lBlendType == 3)
                                eType = IwBlendCurveType.LineSegmentBlend;

                            if (m_lBlendType == 4)
                                eType = IwBlendCurveType.ConicBlend;

                            // Each row curve uses the instance's continuity and, as set below,
                            // half of m_d3DTolerance as accuracy.
                            var pBlendedCurve = new IwBlendCurve(eType,
                                vSectLoops,
                                m_lContinuity,
                                1.0,
                                3,
                                m_d3DTolerance,
                                0,
                                false,
                                false);

                            // Parameterization code: 0 uniform, 1 chord length, 2 centripetal;
                            // other values keep the blend curve's default.
                            if (lCrossSectionParameterization == 0)
                                pBlendedCurve.SetParameterization(IwCurveParameterizationType.Uniform);

                            if (lCrossSectionParameterization == 1)
                                pBlendedCurve.SetParameterization(IwCurveParameterizationType.ChordLength);

                            if (lCrossSectionParameterization == 2)
                                pBlendedCurve.SetParameterization(IwCurveParameterizationType.Centripetal);

                            pBlendedCurve.SetInternalContinuity(m_lContinuity);
                            pBlendedCurve.SetAccuracy(m_d3DTolerance / 2.0);

                            IwBSplineCurve pCurve = null;
                            pBlendedCurve.SetFairBlend(bFairBlend);
                            pBlendedCurve.SetPreventInflection(m_bPreventInflection);
                            pBlendedCurve.SetTwoSidedBlend(m_bTwoSidedBlend);
                            pBlendedCurve.SetTwoSidedMiddleBulge(m_dTwoSidedMiddleBulge);
                            pBlendedCurve.SetProportionalBlending(m_bProportionalBlending);
                            // Fair blends take the global tangent strength as blend scale,
                            // matching the unit tangent magnitude set for them above.
                            if (bFairBlend)
                                pBlendedCurve.SetBlendScale(dGlobalTangentStrength);

                            // In spine mode the row curve receives its plane.
                            if (m_pSpineCurve != null)
                            {
                                pBlendedCurve.SetSpinePlaneNormal(direction);
                                pBlendedCurve.SetSpinePlanePoint(point);
                            }

                            // Built with the row tolerance computed at the start of the method.
                            pBlendedCurve.CreateBlendCurve(d3DTolerance, out pCurve);
                            // This code fades out two-sided blend curves.  It creates a curve
                            // that is a weighted average between a two-sided and one-sided blend.
                            if (m_bTwoSidedBlend && m_bFadeOutTwoSided == true)
                            {
                                // create a 1-sided curve
                                double tCurveAccuracy = Math.Min(m_dTwoSidedStartSize, m_dTwoSidedEndSize) / 100.0;
                                // Fade-out reconstruction: the accuracy is a hundredth of the
                                // smaller two-sided size and the point counts follow from it;
                                // sizes 50 and 80 give 0.5, 6 minimum and 18 fit points.
                                int tMinPoints = (int)(3.0 / tCurveAccuracy);
                                int tFitPoints = tMinPoints * 3;
                                // The weight comes from ComputeBlend at the row's normalized
                                // position with the two biases; reverse fade-out uses one minus
                                // it.
                                double blendFactor = IwCurve.ComputeBlend(dPos, 3, m_dStartTwoSidedBias, m_dEndTwoSidedBias);
                                if (m_bReverseFadeOut == true)
                                    blendFactor = 1 - blendFactor;
                                // The same blend curve object is rebuilt one-sided; the flag is
                                // left off, which affects only this row's object.
                                pBlendedCurve.SetTwoSidedBlend(false);
                                IwBSplineCurve oneSidedCurve;
                                pBlendedCurve.CreateBlendCurve(d3DTolerance, out oneSidedCurve);
                                IwBSplineCurve twoSidedCurveReconstructed;
                                IwBSplineCurve oneSidedCurveReconstructed;
                                // Each version is reconstructed with identical settings, and a
                                // degenerate one becomes a point curve at its start, so both enter
                                // the average in reconstructed form.
                                if (pCurve.IsDegenerate())
                                {
                                    IwVector3d startPt;
                                    IwVector3d endPt;
                                    pCurve.GetEnds(out startPt, out endPt);
                                    twoSidedCurveReconstructed = IwBSplineCurve.CreatePointCurve(startPt, tMinPoints);

                                }
                                else
                                {
                                    pCurve.CurveReconstruction(IwCurveReconstructionType.ApproximatePoints,
                                        2,
                                        false,
                                        tFitPoints,
                                        1e-05,
                                        2.0,
                                        1.0,
                                        3,
                                        tMinPoints,
                                        IwCurveParameterizationType.Uniform,
                                        out twoSidedCurveReconstructed);
                                }
                                if (oneSidedCurve.IsDegenerate())
                                {
                                    IwVector3d startPt;
                                    IwVector3d endPt;
                                    oneSidedCurve.GetEnds(out startPt, out endPt);
                                    oneSidedCurveReconstructed = IwBSplineCurve.CreatePointCurve(startPt, tMinPoints);
                                }
                                else
                                {
                                    oneSidedCurve.CurveReconstruction(IwCurveReconstructionType.ApproximatePoints,
                                        2,
                                        false,
                                        tFitPoints,
                                        1e-05,
                                        2.0,
                                        1.0,
                                        3,
                                        tMinPoints,
                                        IwCurveParameterizationType.Uniform,
                                        out oneSidedCurveReconstructed);
                                }

                                // The two reconstructions are averaged with the weight; the four
                                // intermediate curves are unlinked and the average replaces the
                                // row curve.
                                twoSidedCurveReconstructed.CreateByWeightedAverage(oneSidedCurveReconstructed,
                                    blendFactor,
                                    out var averagedCurve);
                                twoSidedCurveReconstructed.Unlink();
                                oneSidedCurveReconstructed.Unlink();
                                oneSidedCurve.Unlink();
                                pCurve.Unlink();
                                pCurve = averagedCurve;
                            }
                            // The row curve goes into the same slot as its parameters, keeping
                            // m_vProfiles aligned with vRows.
                            m_vProfiles.Insert(lRightCorr, pCurve);
                        }
                    }

                    // Fit the curve through the profiles.
                    IwBSplineSurface pBlendSurface = null;
                    // The first and last row parameters are pinned to the working curve's interval
                    // ends, so projection error cannot shrink the skinned range.
                    vRows[0] = pSection1Curve.NaturalInterval.Min;
                    vRows[vRows.Count - 1] = pSection1Curve.NaturalInterval.Max;
                    // Skins all rows built so far at the recorded parameters.
                    CreateSurface(vRows, out pBlendSurface);

                    // Modes with a preset row set stop after one level.
                    if (m_eSurfaceInterpolation == IwSurfaceInterpolationType.NumberCurves ||
                        m_eSurfaceInterpolation == IwSurfaceInterpolationType.Knots)
                    {
                        rpBlendingSurface = pBlendSurface;
                        return;
                    }

                    // Cleared so the checks below can collect the next level's parameters and
                    // slots.
                    vLoopTable.Clear();
                    vAdptSectionParams.Clear();

                    bool bLevelDone = false;

                    // At the second-to-last level refinement is switched off; once set the flag
                    // stays set, so the accuracy checks do not run again.
                    if (lLevel == m_lMaxSubdivisionLevel - 1)
                    {
                        bFoundRows = true;
                    }

                    // Only if it can add new sections.
                    if (!bFoundRows)
                    {
                        // Each row interval is tested in turn; a failing interval gets its
                        // midpoint as a new row before index i.
                        const int CheckInterval = 4;
                        var cr2SurfParams = pBlendSurface.NaturalUVDomain;

                        // Split between the parameter values.  If error occurs add new values.
                        cr2SurfParams.Evaluate(0, 0);
                        for (int i = 1; i < lDataSize; i++)
                        {
                            // Are curves at the end of the surface required?
                            bool bNewCurves = false;
                            // The interval in normalized positions between rows i-1 and i.
                            var crLocRow = new IwExtent1d(vInvertRows[i - 1], vInvertRows[i]);
                            // First check tangents.
                            if (m_dCurveAngleToleranceDeg != 0)
                            {
                                // Tangent test, when a curve angle tolerance is set: if any
                                // section's tangent turns more than that between the interval
                                // ends, the interval is split and the fit test skipped. With 30
                                // degrees, a 45 degree turn splits it.
                                bool bCheckCurveAngle = false;
                                for (int cur = 0; cur < lNumSections; cur++)
                                {
                                    var pCurve = crBlendSections[cur].m_p3DCurve;
                                    var vInterval = pCurve.NaturalInterval;
                                    // Use the parameter along the cross-section to represent the corresponding parameter along the rail directions
                                    var curMin = vInterval.Evaluate(crLocRow.Min);
                                    var curMax = vInterval.Evaluate(crLocRow.Max);
                                    var curTangsMin = new IwVector3d[2];
                                    var curTangsMax = new IwVector3d[2];
                                    pCurve.Evaluate(curMin, 1, true, curTangsMin);
                                    pCurve.Evaluate(curMax, 1, true, curTangsMax);
                                    curTangsMin[1].AngleBetweenInRadians(curTangsMax[1], out var dAngle);
                                    if (IwMath.RadiansToDegrees(dAngle) > m_dCurveAngleToleranceDeg)
                                    {
                                        bCheckCurveAngle = true;
                                        vAdptSectionParams.Add(crLocRow.Evaluate(0.5));
                                        vLoopTable.Add(i);

                                        bNewCurves = true;
                                        bLevelDone = true;
                                        break;
                                    }
                                }
                                if (bCheckCurveAngle)
                                    continue;
                            }
                            // Fit test at the quarter points, e.g. 0.4167, 0.5 and 0.5833 for
                            // [1/3, 2/3]: each section point is projected onto the surface, and a
                            // distance over a tenth of m_d3DTolerance splits the interval at its
                            // midpoint.
                            for (int lTest = 1; lTest < CheckInterval; lTest++)
                            {
                                double dIntPos = crLocRow.Evaluate(lTest * 1.0 / CheckInterval);

                                // Loop through the profile curves and find out if any of them turn out to be inaccurate.
                                for (int cur = 0; cur < lNumSections; cur++)
                                {
                                    var pSection = crBlendSections[cur];
                                    var pCurve = pSection.m_p3DCurve;
                                    var vInterval = pCurve.NaturalInterval;
                                    double dParam = vInterval.Evaluate(dIntPos);

                                    // DropPoint doesn't work well for some strange curves.
                                    var pos = new IwVector3d();
                                    pCurve.EvaluatePoint(dParam, out pos);
                                    pBlendSurface.GlobalPointSolve(cr2SurfParams, IwSolverOperationType.Minimize, pos,
                                        m_d3DTolerance, null,
                                        IwSolutionRequestedType.All, pSolutions);

                                    if (pSolutions.Count < 1) { IwAssert.Fails(); }

                                    if (Math.Abs((pSolutions[0]).m_vStart.m_dSolutionValue) > m_d3DTolerance / 10)
                                    {
                                        vAdptSectionParams.Add(crLocRow.Evaluate(0.5));
                                        vLoopTable.Add(i);
                                        bNewCurves = true;
                                        bLevelDone = true;
                                        lTest = CheckInterval;
                                        break;
                                    }
                                }
                                if (bNewCurves)
                                    break;
                            }
                        }
                        // No split anywhere means the current fit is accepted.
                        if (!bLevelDone)
                            bFoundRows = true;
                    }
                    // Uniform adaptive mode then evens out row spacing: an interval more than
                    // twice as long as a neighbour is halved unless already split. Rows 0, 0.1,
                    // 0.5, 1 get 0.3 since 0.4 / 0.1 = 4, while 0.5 / 0.4 = 1.25 does not split.
                    if (!bLevelDone && m_eSurfaceInterpolation == IwSurfaceInterpolationType.UniformAddaptive)
                    {
                        // Add sections on long curve sections
                        double dAddRatio = 2.0;
                        for (int lCorr = 0; lCorr < vInvertRows.Count - 1; lCorr++)
                        {
                            double dStart = vInvertRows[lCorr + 1] - vInvertRows[lCorr];
                            int lPossiblePos = lCorr + 1;
                            // lPossiblePos follows the vLoopTable convention of the interval's
                            // upper row index, so an interval recorded for splitting is not added
                            // twice.
                            if (!vLoopTable.Contains(lPossiblePos))
                            {
                                bool bToInsert = false;
                                double dNewParam;

                                if (lCorr > 0)
                                {
                                    double dPrev = vInvertRows[lCorr] - vInvertRows[lCorr - 1];
                                    if (dStart / dPrev > dAddRatio)
                                        bToInsert = true;
                                }

                                if (!bToInsert && lCorr < vInvertRows.Count - 2)
                                {
                                    double dNext = vInvertRows[lCorr + 2] - vInvertRows[lCorr + 1];
                                    if (dStart / dNext > dAddRatio)
                                        bToInsert = true;
                                }

                                if (bToInsert)
                                {
                                    dNewParam = (vInvertRows[lCorr + 1] + vInvertRows[lCorr]) / 2.0;
                                    // Insertion keeps vLoopTable and the parameters ordered by
                                    // slot, as the slot arithmetic of the next level expects.
                                    int lInsertPos = vLoopTable.Count;
                                    for (int lSearch = 0; lSearch < vLoopTable.Count; lSearch++)
                                    {
                                        if (vLoopTable[lSearch] > lPossiblePos)
                                        {
                                            lInsertPos = lSearch;
                                            break;
                                        }
                                    }

                                    vAdptSectionParams.Insert(lInsertPos, dNewParam);
                                    vLoopTable.Insert(lInsertPos, lPossiblePos);
                                    bLevelDone = true;
                                }
                                // end check long curve
                            }
                        }
                    }
                    // A level that adds no rows ends refinement and returns the latest surface.
                    if (!bLevelDone)
                    {
                        rpBlendingSurface = pBlendSurface;
                        break;
                    }
                }
        }

        /// <summary>
        /// Interpolate a list of loops.
        /// </summary>
        public void InterpolateLoops(List<IwBlendSection> crBlendSections,
            List<int> crSectionLoops,
            List<IwCurve> crGuideCurves,
            int lCrossSectionParameterization,
            int lRailUsage,
            bool bFairBlend,
            double dGlobalTangentStrength,
            List<IwBSplineSurface> rpBlendingSurfaces)
        {
            // The output is cleared first. crSectionLoops must hold at least one entry since its
            // first count is read unconditionally.
            rpBlendingSurfaces.Clear();

            // 1) Call InterpolateCurves for each row of (cross-curves in the 
            //    loop table ).
            // 2) If the loop table represents cross-curves then call 
            //    InterpolateCurves for each column of (blend into the 
            //    cross-curves).

            const int lMinNumCurves = 2;

            // Fewer than two sections return the list empty.
            if (crBlendSections.Count < lMinNumCurves)
                return;

            // Homogeneous when every loop count equals the first; curves-only when every count is
            // 1.
            bool bHomogeneousCurves = true;
            bool bCurvesOnly = true;
            int nLoops = crSectionLoops[0];

            for (int cur = 0; cur < crSectionLoops.Count; cur++)
            {
                int nLoops2 = crSectionLoops[cur];
                if (nLoops2 != nLoops)
                    bHomogeneousCurves = false;

                if (nLoops2 != 1)
                    bCurvesOnly = false;
            }
            // All single loops: sections are aligned pairwise with the guide curves and skinned by
            // this instance into one surface.
            if (bCurvesOnly)
            {
                AlignBlendSections(crBlendSections, crGuideCurves);
                IwBSplineSurface pSurface = null;
                InterpolateCurves(crBlendSections,
                    lCrossSectionParameterization,
                    lRailUsage,
                    bFairBlend,
                    dGlobalTangentStrength,
                    out pSurface);
                rpBlendingSurfaces.Add(pSurface);
                return;
            }
            // Equal counts above one: sections are stored loop by loop, so row r of loop c sits at
            // c × lRows + r. With three loops of two, row 0 takes sections 0, 2, 4 and row 1 takes
            // 1, 3, 5.
            if (bHomogeneousCurves)
            {
                var vCurves = new List<IwBlendSection>();
                int lRows = crSectionLoops[0];
                for (int lLocRow = 0; lLocRow < lRows; lLocRow++)
                {
                    vCurves.Clear();
                    for (int lLocCol = 0; lLocCol < crSectionLoops.Count; lLocCol++)
                        vCurves.Add(crBlendSections[lLocCol * lRows + lLocRow]);

                    // A new instance per row with this instance's tolerances and the settings
                    // copied below; spine, two-sided and proportional settings stay at constructor
                    // defaults on it.
                    var pFairBlendLog = new IwBlendSurface(m_d3DTolerance,
                        m_dG1AngleToleranceDeg,
                        m_dG2RadialTolerance,
                        m_dG3VectorTolerance);

                    pFairBlendLog.m_bAutoOrientCurves = m_bAutoOrientCurves;
                    pFairBlendLog.m_bAutoOrientTangents = m_bAutoOrientTangents;
                    pFairBlendLog.m_bUCurvesAreRails = m_bUCurvesAreRails;
                    pFairBlendLog.m_bUseCrossCurveDerivs = m_bUseCrossCurveDerivs;
                    pFairBlendLog.m_eSurfaceInterpolation = m_eSurfaceInterpolation;
                    pFairBlendLog.m_lBlendDegree = m_lBlendDegree;
                    pFairBlendLog.m_lMaxSubdivisionLevel = m_lMaxSubdivisionLevel;
                    pFairBlendLog.m_lNumberProfileSteps = m_lNumberProfileSteps;
                    pFairBlendLog.m_lNumberRailSteps = m_lNumberRailSteps;
                    pFairBlendLog.m_lSyncronizeDivisions = m_lSyncronizeDivisions;
                    pFairBlendLog.m_lBlendType = m_lBlendType;
                    // A row whose profiles are all degenerate within the tolerance adds no
                    // surface, so the output can hold fewer surfaces than rows.
                    var bAllProfilesDegenerate = true;
                    for (int lCur = 0; lCur < vCurves.Count; lCur++)
                    {
                        if (!vCurves[lCur].Curve3D.IsDegenerate(m_d3DTolerance))
                            bAllProfilesDegenerate = false;
                    }
                    if (!bAllProfilesDegenerate)
                    {
                        pFairBlendLog.InterpolateCurves(vCurves,
                            lCrossSectionParameterization,
                            lRailUsage,
                            bFairBlend,
                            dGlobalTangentStrength,
                            out var pSurface);
                        rpBlendingSurfaces.Add(pSurface);
                    }
                }
                return;
            }
        }

        #endregion
        #region Private Methods

       
        /// <summary>
        /// Sets the blend type.
        /// </summary>
        /// <param name="lBlendType">The blend type.</param>
        public void SetBlendType(int lBlendType)
        {
            // Only values 3 and 4 change behaviour, in InterpolateCurves.
            m_lBlendType = lBlendType;
        }

        public void SetProportionalBlending(bool bProportional)
        {
            m_bProportionalBlending = bProportional;
        }

        /// <summary>
        /// Passing null returns InterpolateCurves to rows at equal fractions of each section.
        /// </summary>
        public void SetSpineCurve(IwBSplineCurve pSpine)
        {
            m_pSpineCurve = pSpine;
        }

        public void SetUseArcLength(bool bUseArcLength)
        {
            m_bUseArcLength = bUseArcLength;
        }

        /// <summary>
        /// Private, but callable on other instances of this class, as Create3SidedCornerBlend does.
        /// </summary>
        private void SetPreventInflection(bool bPreventInflection)
        {
            m_bPreventInflection = bPreventInflection;
        }

        public void SetTwoSidedBlend(bool bTwoSidedBlend)
        {
            m_bTwoSidedBlend = bTwoSidedBlend;
        }

        public void SetTwoSidedMiddleBulge(double dBulge)
        {
            m_dTwoSidedMiddleBulge = dBulge;
        }

        public void SetTwoSidedStartSize(double dSize)
        {
            m_dTwoSidedStartSize = dSize;
        }

        public void SetTwoSidedEndSize(double dSize)
        {
            m_dTwoSidedEndSize = dSize;
        }

        public void SetFadeOutTwoSided(bool bFadeOut)
        {
            m_bFadeOutTwoSided = bFadeOut;
        }

        public void SetReverseFadeOut(bool bReverse)
        {
            m_bReverseFadeOut = bReverse;
        }

        public void SetStartTwoSidedBias(double dBias)
        {
            m_dStartTwoSidedBias = dBias;
        }

        public void SetEndTwoSidedBias(double dBias)
        {
            m_dEndTwoSidedBias = dBias;
        }

        public void AlignBlendSections(List<IwBlendSection> crBlendSections, List<IwCurve> crGuideCurves)
        {
            // Aligns each section with the one before it; the first pair passes false and every
            // later pair true. Zero or one section makes no calls.
            for (var cur = 1; cur < crBlendSections.Count; cur++)
            {
                var pSection2 = crBlendSections[cur];
                var pSection1 = crBlendSections[cur - 1];
                if (cur == 1)
                {
                    AlignTwoSections(pSection1, false, pSection2, crGuideCurves);
                }
                else
                {
                    AlignTwoSections(pSection1, true, pSection2, crGuideCurves);
                }
            }
        }

        /// <summary>
        /// Approximate the cross bounday curve between the two sections and create two new B-Spline
        /// curves from the two sections.
        /// </summary>
        public void ApproximateBoundaryCurves(IwBlendSection pSec1, int lNumberSteps, out IwBSplineCurve rpSec1Curve, out double rdAccuracy)
        {
            rpSec1Curve = null;
            var vCrossCurvePoints = new List<IwVector3d>();
            var vCrossCurveTangents = new List<IwVector3d>();
            var vCrossCurveDerivatives = new List<IwVector3d>();
            var dCrossCurveDerivatives = new List<IwVector3d>();
            IwVector3d pos1;

            // Offset endpoints
            pSec1.Evaluate(0.0, 2, out pos1, dCrossCurveDerivatives);
            // End tangents are the first entry of the derivative list each end evaluation fills.
            vCrossCurvePoints.Add(pos1);
            vCrossCurveTangents.Add(dCrossCurveDerivatives[0]);
            pSec1.Evaluate(1.0, 2, out pos1, dCrossCurveDerivatives);
            vCrossCurvePoints.Add(pos1);
            vCrossCurveTangents.Add(dCrossCurveDerivatives[0]);
            int lBlendDegree = 3;
            List<IwVector3d> vDerivs = null;
            if (vCrossCurveDerivatives.Count == 2)
            {
                lBlendDegree = 5;
                vDerivs = vCrossCurveDerivatives;
            }
            if (vCrossCurveDerivatives.Count == 4)
            {
                lBlendDegree = 7;
                vDerivs = vCrossCurveDerivatives;
            }
            // The end points are discarded and replaced by lNumberSteps + 1 evenly spaced samples,
            // e.g. 0, 0.25, 0.5, 0.75 and 1 for 4 steps.
            vCrossCurvePoints.Clear();
            for (var lPos = 0; lPos <= lNumberSteps; lPos++)
            {
                double dPos = lPos * 1.0 / lNumberSteps;

                pSec1.Evaluate(dPos, 0, out var point, dCrossCurveDerivatives);
                vCrossCurvePoints.Add(point);
            }

            if (lNumberSteps > 4)
                vDerivs = null;

            // Interpolates the samples with uniform parameterization and the end tangents.
            IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, lBlendDegree, vCrossCurvePoints, vCrossCurveTangents, vDerivs, out var pCurveA);
            double dAccuracy = 0;

            // Get a feel for the accuracy
            for (int lStep = 1; lStep <= lNumberSteps; lStep++)
            {
                // Accuracy check: three quarter points inside every step are projected onto the
                // new curve and the largest distance is reported; 2 steps test 0.125, 0.25, 0.375,
                // 0.625, 0.75 and 0.875.
                double dP1 = (lStep - 1) * 1.0 / lNumberSteps;
                double dP2 = lStep * 1.0 / lNumberSteps;

                for (int lSub = 1; lSub < 4; lSub++)
                {
                    double dLocalP = dP1 + lSub * 1.0 / 4.0 * (dP2 - dP1);
                    pSec1.Evaluate(dLocalP, 0, out var point, dCrossCurveDerivatives);
                    pCurveA.DropPoint(pCurveA.NaturalInterval, point, null, 1.7976931348623158e+307, null, out _, out _, out var dA);
                    if (dA > dAccuracy)
                        dAccuracy = dA;
                }
            }
            rpSec1Curve = pCurveA;
            rdAccuracy = dAccuracy;
        }

        /// <summary>
        /// Approximate the cross bounday curve between the two sections and create two new B-Spline
        /// curves from the two sections.
        /// </summary>
        public void ApproximateBoundaryCurves(IwBlendSection pSec1, IwBlendSection pSec2, int lNumberSteps, out IwBSplineCurve rpSec1Curve, out IwBSplineCurve rpSec2Curve)
        {
            rpSec1Curve = null;
            rpSec2Curve = null;
            // Up to ten tries, doubling the steps until both curves are within m_d3DTolerance; 3
            // steps grow to 1536 on the tenth try. The last try's curves are returned even when
            // still outside the tolerance.
            for (int cur = 0; cur < 10; cur++)
            {
                ApproximateBoundaryCurves(pSec1, lNumberSteps, out rpSec1Curve, out var dAccuracy);
                ApproximateBoundaryCurves(pSec2, lNumberSteps, out rpSec2Curve, out var dAccuracy2);
                if (dAccuracy <= m_d3DTolerance && dAccuracy2 <= m_d3DTolerance)
                    break;

                // A zero step count would stay zero when doubled, so it is raised to 1.
                lNumberSteps *= 2;
                if (lNumberSteps == 0)
                    lNumberSteps = 1;
            }
            
        }

        /// <summary>
        /// Fits two bspline curves through the boundary curves and a list of points and derivatives at
        /// the boundary.
        /// </summary>
        public void ApproximateIsoBoundaryCurve(IwBlendSection pSec1,
            int lNumberDivisions,
            out IwBSplineCurve rpSec1Curve,
            out IwBSplineCurve rpSec1UVCurve,
            out double rdAccuracy)
        {
            // rpSec1UVCurve is assigned at the end with the other results.
            rpSec1Curve = null;
            rdAccuracy = 0.0;

            // Tangency Flags
            int lDerivType = 1;
            double dRadius = 0, dMinAngle = 0, dMaxAngle = 1;
            bool bIsFillet;
            int degree;
            int lBlendDegree = 3;
            var vlcs = default(IwAxis2Placement);
            // The fillet test sets how many derivative orders are matched: degree 4 gives two
            // orders and blend degree 5, degree 5 gives three orders and degree 7, anything else
            // one order and degree 3.
            pSec1.m_p3DCurve.TestForFilletCrossSection(m_d3DTolerance,
                out bIsFillet, out degree, out dRadius, out dMinAngle, out dMaxAngle, ref vlcs);

            if (degree == 4)
            {
                lDerivType = 2;
                lBlendDegree = 5;
            }
            else if (degree == 5)
            {
                lDerivType = 3;
                lBlendDegree = 7;
            }
            else
            {
                lDerivType = 1;
                lBlendDegree = 3;
            }

            var vCrossCurvePoints = new List<IwVector3d>();
            var vCrossCurvePoints2 = new List<IwVector3d>();
            var vUVTangents = new List<IwVector3d>();
            var vCrossCurveTangents = new List<IwVector3d>();
            var vCrossCurveDerivatives = new List<IwVector3d>();
            var vStartDerivatives = new List<IwVector3d>();
            var vEndDerivatives = new List<IwVector3d>();
            List<IwVector3d> vUVDerivatives = null;

            // Compute endpoint tangents
            pSec1.Evaluate(0.0, lDerivType, out IwVector3d pos1, vStartDerivatives);
            // End tangents come first; higher orders are then added start and end per order, so
            // three orders give start 2nd, end 2nd, start 3rd, end 3rd.
            vCrossCurveTangents.Add(vStartDerivatives[0]);

            pSec1.Evaluate(1.0, lDerivType, out IwVector3d pos2, vEndDerivatives);
            vCrossCurveTangents.Add(vEndDerivatives[0]);

            for (int lDeriv = 1; lDeriv < lDerivType; lDeriv++)
            {
                vCrossCurveDerivatives.Add(vStartDerivatives[lDeriv]);
                vCrossCurveDerivatives.Add(vEndDerivatives[lDeriv]);
            }

            // Compute UV endpoint tangents
            pSec1.EvaluateUV(0.0, 1, out pos1, vStartDerivatives);
            // UV end tangents use one derivative; pos1 and pos2 are only scratch outputs here.
            vUVTangents.Add(vStartDerivatives[0]);
            pSec1.EvaluateUV(1.0, 1, out pos2, vEndDerivatives);
            vUVTangents.Add(vEndDerivatives[0]);

            // Samples are spaced evenly in UV: the box spanned by the UV curve's ends gives a
            // point at each fraction, and the line u = const (v = const for U-direction sections)
            // through it is intersected with the UV curve. Ends at u 0.2 and 0.6 with 4 divisions
            // give u = 0.2, 0.3, 0.4, 0.5, 0.6.
            IwCurve pUVCurve = pSec1.m_pUVCurve;
            pUVCurve.GetEnds(out var pos3, out var pos4);
            var c1 = new IwExtent3d(pos3, pos4, true, 0.0);
            var vUV = new IwVector3d(1, 0, 0);
            if (pSec1.m_eSurfParam == IwSrfParamType.UDirection)
                vUV.Set(0, 1, 0);
            var vSecondStepPointValues = new List<double>();

            using(ObjectPool.CheckoutList<IwSolution>(16, out var pSolutions, null))
            {
                var nat = pUVCurve.NaturalInterval;
                for (int lPos = 0; lPos <= lNumberDivisions; lPos++)
                {
                    double p1 = lPos * 1.0 / lNumberDivisions;
                    var p2 = c1.Evaluate(p1, p1, p1);

                    double d = -p2.Dot(vUV);

                    // Use LocalProp INT
                    IwSolution pSolution = default;
                    // A local intersection from the matching fraction of the curve's interval is
                    // tried first; failing that, a global intersection should find one hit, and
                    // the first is taken after an assertion otherwise.
                    pUVCurve.LocalPropertyAnalysis(nat, IwCurvePropertyType.PlaneIntersection, nat.Evaluate(p1), d, vUV, out var bSolved, ref pSolution);
                    double dSoltValue;
                    if (bSolved)
                    {
                        dSoltValue = pSolution.m_vStart[0];
                    }
                    else
                    {
                        // Use global property.
                        pUVCurve.GlobalPropertyAnalysis(nat, IwCurvePropertyType.PlaneIntersection, d,
                            vUV, m_d3DTolerance, pSolutions);
                        if (pSolutions.Count != 1) { IwAssert.Fails(); }
                        dSoltValue = (pSolutions[0]).m_vStart[0];
                    }
                    vSecondStepPointValues.Add(dSoltValue);
                }

                // The solved parameters are put in ascending order when the curve runs against the
                // box direction.
                if (vSecondStepPointValues[0] > vSecondStepPointValues[vSecondStepPointValues.Count - 1])
                    vSecondStepPointValues.Reverse();

                // Fill the initial lists of actual points and of just points
                vCrossCurvePoints.Clear();
                vCrossCurvePoints2.Clear();
                // 3D and UV points are sampled at the same parameters, so the two fitted curves
                // correspond.
                for (int lPos = 0; lPos < vSecondStepPointValues.Count; lPos++)
                {
                    double dP1 = vSecondStepPointValues[lPos];

                    pSec1.Evaluate(dP1, 0, out pos1, vStartDerivatives);
                    vCrossCurvePoints.Add(pos1);

                    pSec1.EvaluateUV(dP1, 0, out pos2, vEndDerivatives);
                    vCrossCurvePoints2.Add(pos2);
                }

                // A 3D curve with end tangents and higher derivatives and a 2D UV curve with end
                // tangents only, both of the blend degree chosen above.
                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, lBlendDegree,
                    vCrossCurvePoints, vCrossCurveTangents, vCrossCurveDerivatives, out var pCurveA);

                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 2, lBlendDegree,
                    vCrossCurvePoints2, vUVTangents, vUVDerivatives, out var pUVCurveA);

                double dAccuracyTwo = 0;

                // Get a feel for the max error between isoparametric subdivisions
                for (int lStep = 1; lStep < vSecondStepPointValues.Count; lStep++)
                {
                    // Same quarter-point accuracy check as the uniform version, over the solved
                    // parameters.
                    double dP1 = vSecondStepPointValues[lStep - 1];
                    double dP2 = vSecondStepPointValues[lStep];

                    for (int lSub = 1; lSub < 4; lSub++)
                    {
                        double dLocalP = dP1 + lSub * 1.0 / 4.0 * (dP2 - dP1);
                        pSec1.Evaluate(dLocalP, 0, out pos1, vStartDerivatives);
                        pCurveA.DropPoint(pCurveA.NaturalInterval, pos1, null, 1.7976931348623158e+307, null, out _, out _, out var dA);
                        if (dA > dAccuracyTwo)
                            dAccuracyTwo = dA;
                    }
                }
                rpSec1UVCurve = pUVCurveA;
                rpSec1Curve = pCurveA;
                rdAccuracy = dAccuracyTwo;
            }
        }

        public void ApproximateIsoSteppingBoundaryCurves(IwBlendSection pSec1, IwBlendSection pSec2, int lNumberSteps, out IwBSplineCurve rpSec1Curve, out IwBSplineCurve rpSec2Curve, out IwBSplineCurve rpSec1UVCurve, out IwBSplineCurve rpSec2UVCurve)
        {
            // lNumberSteps limits the number of tries here; the division count starts at
            // m_lNumberRailSteps and grows by it each try, e.g. 12, 24, 36.
            rpSec1Curve = null;
            rpSec2Curve = null;
            rpSec1UVCurve = null;
            rpSec2UVCurve = null;
            int lNumSteps = m_lNumberRailSteps;

            for (int cur = 0; cur < lNumberSteps; cur++)
            {
                ApproximateIsoBoundaryCurve(pSec1, lNumSteps, out rpSec1Curve, out rpSec1UVCurve, out var dAccuracy);
                ApproximateIsoBoundaryCurve(pSec2, lNumSteps, out rpSec2Curve, out rpSec2UVCurve, out var dAccuracy2);
                if (dAccuracy <= m_d3DTolerance && dAccuracy2 <= m_d3DTolerance)
                    break;
                // While the try index is at most 9, a failed result is unlinked and the outputs
                // nulled, so ten or fewer tries that never meet the tolerance return nulls; from
                // the eleventh try on a failed result stays in the outputs until overwritten.
                if (cur <= 9)
                {
                    rpSec1Curve.Unlink();
                    rpSec1Curve = null;
                    rpSec2Curve.Unlink();
                    rpSec2Curve = null;
                    rpSec1UVCurve.Unlink();
                    rpSec1UVCurve = null;
                    rpSec2UVCurve.Unlink();
                    rpSec2UVCurve = null;
                }
                // With zero rail steps the count would never grow, so it becomes 1 and stays
                // there.
                lNumSteps += m_lNumberRailSteps;
                if (lNumSteps == 0)
                    lNumSteps = 1;
            }
        }

        /// <summary>
        /// Make each of the boundaries parametrically equivalent.
        /// </summary>
        public void ArcLengthSyncBoundaries(double d3DTolerance, int lNumSynchPoints)
        {
            // The four boundaries are synchronized together by arc length in the order left,
            // right, bottom, top; all four sections need surfaces for the UV rebuild below.
            var vCurves = new List<IwBSplineCurve>();
            var vNewCurves = new List<IwBSplineCurve>();
            vCurves.Add(m_pLeftRail.m_p3DCurve);
            vCurves.Add(m_pRightRail.m_p3DCurve);
            vCurves.Add(m_pBottomProfile.m_p3DCurve);
            vCurves.Add(m_pTopProfile.m_p3DCurve);
            // The synchronized curves come back in input order, so index 0 is the left rail and
            // index 3 the top profile.
            IwBSplineCurve.SyncronizeByArcLength(vCurves,
                lNumSynchPoints,
                vNewCurves);
            // Each section's curve swaps its NURBS data with the synchronized curve of the same
            // index.
            m_pLeftRail.m_p3DCurve.SwapNurbsCurves(vNewCurves[0]);
            m_pRightRail.m_p3DCurve.SwapNurbsCurves(vNewCurves[1]);
            m_pBottomProfile.m_p3DCurve.SwapNurbsCurves(vNewCurves[2]);
            m_pTopProfile.m_p3DCurve.SwapNurbsCurves(vNewCurves[3]);

            // Compute NewUV Curves
            var drop2Dcurves = new List<IwCurve>();
            // Each UV curve is recomputed by projecting the new 3D curve onto its section's
            // surface, expecting one piece each.
            m_pLeftRail.m_pSurface.DropCurve(m_pLeftRail.m_pSurface.NaturalUVDomain, m_pLeftRail.m_p3DCurve, m_pLeftRail.m_p3DCurve.NaturalInterval, d3DTolerance, out _, out _, drop2Dcurves);
            IwAssert.IsTrue(drop2Dcurves.Count == 1);
            m_pLeftRail.m_pUVCurve = drop2Dcurves[0];

            m_pRightRail.m_pSurface.DropCurve(m_pRightRail.m_pSurface.NaturalUVDomain, m_pRightRail.m_p3DCurve, m_pRightRail.m_p3DCurve.NaturalInterval, d3DTolerance, out _, out _, drop2Dcurves);
            IwAssert.IsTrue(drop2Dcurves.Count == 1);
            m_pRightRail.m_pUVCurve = drop2Dcurves[0];

            m_pBottomProfile.m_pSurface.DropCurve(m_pBottomProfile.m_pSurface.NaturalUVDomain, m_pBottomProfile.m_p3DCurve, m_pBottomProfile.m_p3DCurve.NaturalInterval, d3DTolerance, out _, out _, drop2Dcurves);
            IwAssert.IsTrue(drop2Dcurves.Count == 1);
            m_pBottomProfile.m_pUVCurve = drop2Dcurves[0];

            m_pTopProfile.m_pSurface.DropCurve(m_pTopProfile.m_pSurface.NaturalUVDomain, m_pTopProfile.m_p3DCurve, m_pTopProfile.m_p3DCurve.NaturalInterval, d3DTolerance, out _, out _, drop2Dcurves);
            IwAssert.IsTrue(drop2Dcurves.Count == 1);
            m_pTopProfile.m_pUVCurve = drop2Dcurves[0];
        }

        /// <summary>
        /// Construct the ISO curves that compose the blending surface.
        /// </summary>
        public void CreateCrossCurves()
        {
            // The first and last cross curves approximate the left and right rails; interior ones
            // are interpolated at each profile step between them.
            var vPoints = new List<IwVector3d>();
            var vTangents = new List<IwVector3d>();
            var vDerivatives = new List<IwVector3d>();
            ApproximateBoundaryCurves(m_pLeftRail, m_pRightRail, m_lNumberRailSteps, out var pCurveA, out var pCurveB);

            // Add curve to cross curves
            m_vCrossCurves.Add(pCurveA);

            // Compute intermediary cross curves
            for (var lStep = 1; lStep < m_lNumberProfileSteps; lStep++)
            {
                // Interior positions are steps of 1/m_lNumberProfileSteps; 3 steps give 1/3 and
                // 2/3.
                double dPos = lStep * 1.0 / m_lNumberProfileSteps;
                vPoints.Clear();
                vTangents.Clear();
                vDerivatives.Clear();

                // Get the tangents.
                m_pBottomProfile.ComputeCrossConstraints(dPos, m_bUseCrossCurveDerivs, vPoints, vTangents, vDerivatives, null, false);
                // The bottom and top profiles supply end tangents and, depending on the flag,
                // higher derivatives; their points are discarded below.
                m_pTopProfile.ComputeCrossConstraints(dPos, m_bUseCrossCurveDerivs, vPoints, vTangents, vDerivatives, null, false);

                // Create the curve.
                int lBlendDegree = 3;
                // The derivative count picks the degree: 2 entries give degree 5, 4 give degree 7,
                // otherwise degree 3 with no derivatives.
                List<IwVector3d> vDerivs = null;
                if (vDerivatives.Count == 2)
                {
                    lBlendDegree = 5;
                    vDerivs = vDerivatives;
                }
                if (vDerivatives.Count == 4)
                {
                    lBlendDegree = 7;
                    vDerivs = vDerivatives;
                }

                // Points come from evaluating every existing profile at dPos, so m_vProfiles must
                // be filled first, e.g. by CreateProfileCurves.
                vPoints.Clear();
                for (int cur = 0; cur < m_vProfiles.Count; cur++)
                {
                    var pProfile = m_vProfiles[cur];
                    pProfile.EvaluatePoint(dPos, out IwVector3d p1);
                    vPoints.Add(p1);
                }

                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, lBlendDegree, vPoints, vTangents, vDerivs, out var pInterCurve);

                // Add to the vector
                m_vCrossCurves.Add(pInterCurve);
            }
            // Add curve to cross curves
            m_vCrossCurves.Add(pCurveB);
        }

        /// <summary>
        /// Create a blending surface between the bottom profile and the top profile.
        /// </summary>
        public void CreateIsoSteppingBlend(out IwBSplineSurface rpBlendingSurface)
        {
            // Profiles first, then a skin whose row parameters are the knots of the first cross
            // curve, so at least one cross curve must exist.
            CreateIsoSteppingProfileCurves();
            CreateSurface(null, out rpBlendingSurface);
        }

        /// <summary>
        /// Create knots-stepping blending surface by interpolating cross-curves
        /// at linear-segment knots of left rail and right rail.
        /// </summary>
        public void CreateKnotsSteppingBlend(out IwBSplineSurface rpBlendingSurface)
        {
            // Skinned like the iso-stepping blend, then refined and matched to the end surfaces.
            CreateKnotsSteppingProfileCurves();
            CreateSurface(null, out rpBlendingSurface);

            // Add a knot at each end.
            var knots = new List<double>();
            // One knot goes midway into the first and into the last U span, both computed from the
            // knot list read before either insertion; knots 0, 1, 2, 3 give 0.5 and 2.5.
            rpBlendingSurface.GetKnots(IwSrfParamType.UDirection, knots);

            double newKnot = (knots[0] + knots[1]) / 2.0;
            rpBlendingSurface.InsertOneKnot(newKnot, 3, IwSrfParamType.UDirection);
            int lNumKnots = knots.Count;
            newKnot = (knots[lNumKnots - 1] + knots[lNumKnots - 2]) / 2.0;
            rpBlendingSurface.InsertOneKnot(newKnot, 3, IwSrfParamType.UDirection);

            // Match control points
            my_fix_control_points_alignment(rpBlendingSurface, 10 * m_d3DTolerance);

            // Match boundary continuity for end profiles.
            IwBSplineSurface pBoundSurface = null;
            // G1 matching to the bottom surface uses its spline representation; the top surface is
            // matched only when it already is an IwBSplineSurface. Both use tolerance 1e-09.
            pBoundSurface = m_pBottomProfile.m_pSurface.GetSplineRepresentation();
            if (pBoundSurface != null)
            {
                MatchContinuityBetweenTwoSurfaces(pBoundSurface, rpBlendingSurface, IwCrossBoundaryType.GeometricContinuity1, 1e-09);
            }

            var pTopSurface = m_pTopProfile.m_pSurface as IwBSplineSurface;
            pBoundSurface = pTopSurface;
            if (pBoundSurface != null)
            {
                MatchContinuityBetweenTwoSurfaces(pBoundSurface, rpBlendingSurface, IwCrossBoundaryType.GeometricContinuity1, 1e-09);
            }
        }

        /// <summary>
        /// Create a coons surface from the top and bottom profiles and left and right rails.
        /// </summary>
        public void CreateCoonsBlend(double d3DTolerance,
            out IwBSplineSurface rpBlendingSurface)
        {
            int lNumUSteps = 20;
            int lNumVSteps = 20;
            IwVector3d point1, point2, point3, point4;
            EvaluateCoons(new IwVector2d(0.0, 0.0), false, out point1);
            EvaluateCoons(new IwVector2d(1.0, 0.0), false, out point2);
            EvaluateCoons(new IwVector2d(0.0, 1.0), false, out point3);
            EvaluateCoons(new IwVector2d(1.0, 1.0), false, out point4);
            var dVal1 = point1.DistanceBetween(point2) + point3.DistanceBetween(point4);
            var dVal2 = point1.DistanceBetween(point3) + point2.DistanceBetween(point4);
            if (dVal1 > 2.0 * dVal2)
            {
                lNumVSteps = 15;
                lNumUSteps = 30;
            }

            if (dVal2 > 2.0 * dVal1)
            {
                lNumVSteps = 30;
                lNumUSteps = 15;
            }

            if (dVal1 > 4.0 * dVal2)
            {
                lNumVSteps = 10;
                lNumUSteps = 40;
            }

            if (dVal2 > 4.0 * dVal1)
            {
                lNumVSteps = 40;
                lNumUSteps = 10;
            }

            // Each pass below sets the output; the first four passes discard a surface that fails
            // the boundary checks.
            rpBlendingSurface = null;
            var vNewPoints = new List<IwVector3d>(256);
            double res1, res2, res3, res4;

            // The tessellation tolerance is a thousandth of the four boundary lengths summed;
            // lengths 10, 10, 20 and 20 give 0.06, with a 15 degree angular tolerance.
            var nat1 = m_pLeftRail.m_p3DCurve.NaturalInterval;
            res1 = m_pLeftRail.m_p3DCurve.ApproximateLength(nat1, 5);
            var nat2 = m_pRightRail.m_p3DCurve.NaturalInterval;
            res2 = m_pRightRail.m_p3DCurve.ApproximateLength(nat2, 5);
            var nat3 = m_pBottomProfile.m_p3DCurve.NaturalInterval;
            res3 = m_pBottomProfile.m_p3DCurve.ApproximateLength(nat3, 5);
            var nat4 = m_pTopProfile.m_p3DCurve.NaturalInterval;
            res4 = m_pTopProfile.m_p3DCurve.ApproximateLength(nat4, 5);

            double d3DTol = (res1 + res2 + res3 + res4) / 1000.0;
            double dAngularTolerance = 15.0;
            var vVLocations1 = new List<double>();
            var vVLocations2 = new List<double>();
            var vULocations3 = new List<double>();
            var vULocations4 = new List<double>();
            var vVAdjusted = new List<double>();
            var vUAdjusted = new List<double>();
            // Rails give the V locations and profiles the U locations, as parameter values on each
            // curve.
            m_pLeftRail.m_p3DCurve.Tessellate(nat1, d3DTol, dAngularTolerance, 10, vVLocations1, null);
            m_pRightRail.m_p3DCurve.Tessellate(nat2, d3DTol, dAngularTolerance, 10, vVLocations2, null);
            m_pBottomProfile.m_p3DCurve.Tessellate(nat3, d3DTol, dAngularTolerance, 10, vULocations3, null);
            m_pTopProfile.m_p3DCurve.Tessellate(nat4, d3DTol, dAngularTolerance,
                10, vULocations4, null);
            // The denser of each opposite pair is kept together with its interval, so the
            // normalization below matches the curve the locations came from.
            if (vVLocations2.Count > vVLocations1.Count)
            {
                vVLocations1.Clear();
                vVLocations1.AddRange(vVLocations2);
                nat1 = nat2;
            }
            if (vULocations4.Count > vULocations3.Count)
            {
                vULocations3.Clear();
                vULocations3.AddRange(vULocations4);
                nat3 = nat4;
            }
            // Damp knot-vectors.
            for (int lIteration = 0; lIteration < 5; lIteration++)
            {
                // Up to five passes; grid points are Coons evaluations at every normalized V and U
                // location, stored row by row with V outermost.
                double dFactor = 2.5;
                IwGeometryUtilities.DampenKnots(dFactor, 1, vVLocations1, vVAdjusted);
                IwGeometryUtilities.DampenKnots(dFactor, 1, vULocations3, vUAdjusted);
                vNewPoints.Clear();

                for (int lVStep = 0; lVStep < vVLocations1.Count; lVStep++)
                {
                    double dVNat = nat1.GetNormalizedParameter(vVLocations1[lVStep]);
                    for (int lUStep = 0; lUStep < vULocations3.Count; lUStep++)
                    {
                        double dUNat = nat3.GetNormalizedParameter(vULocations3[lUStep]);
                        var dUV = new IwVector2d(dUNat, dVNat);
                        EvaluateCoons(dUV, true, out var point);
                        vNewPoints.Add(point);
                    }
                }

                // Direct bicubic interpolation of the grid, rows by V and columns by U, at the
                // tessellation parameters with centripetal parameterization.
                try
                {
                    IwBSplineSurface.InterpolatePoints(vNewPoints,
                        vVLocations1.Count,                     // Num Rows
                        vULocations3.Count,                     // Num Cols
                        3,                                      // Vector Deg
                        3,                                      // Tang Deg
                        null,                                   // Derivs
                        vVLocations1,                          // Vector Params
                        vULocations3,                          // Tang Params
                        IwCurveParameterizationType.Centripetal, // Param Type
                        out rpBlendingSurface);
                }
                catch
                {
                    // On any exception each row is interpolated as a cubic curve, rows whose curve
                    // is null are dropped, the rows are skinned along V and U and V are swapped on
                    // the result.
                    var vCurTangents = new List<IwVector3d>(32);
                    var vProfileCurves = new List<IwBSplineCurve>();

                    // Old interpolation method
                    int lPointPos = 0;
                    for (int lRow = 0; lRow < vVLocations1.Count; lRow++)
                    {
                        vCurTangents.Clear();
                        for (int lCol = 0; lCol < vULocations3.Count; lCol++)
                            vCurTangents.Add(vNewPoints[lPointPos++]);

                        IwBSplineCurve.InterpolatePoints(vCurTangents,
                            null,
                            3,
                            null,
                            null,
                            false,
                            IwCurveParameterizationType.Centripetal,
                            out var pProfileCurve);
                        if (pProfileCurve != null)
                            vProfileCurves.Add(pProfileCurve);
                    }

                    var vProfiles = new IwBSplineSurface[2];
                    IwBSplineSurface.CreateSkinnedSurface(vProfileCurves, true,
                        IwSrfParamType.VDirection,
                        0.0,
                        null, null, false, null, vProfiles, out rpBlendingSurface, null);

                    rpBlendingSurface.SwapUV();
                }

                // Each boundary's tangency is imposed on the surface: rails along U, profiles
                // along V, with left and bottom passing true and right and top false.
                m_pLeftRail.ForceTangency(rpBlendingSurface,
                    IwSrfParamType.UDirection, true);

                m_pRightRail.ForceTangency(rpBlendingSurface,
                    IwSrfParamType.UDirection, false);

                m_pBottomProfile.ForceTangency(rpBlendingSurface,
                    IwSrfParamType.VDirection, true);

                m_pTopProfile.ForceTangency(rpBlendingSurface, IwSrfParamType.VDirection, false);
                // The surface is accepted only if both directions pass. A failing direction
                // replaces its locations with the adjusted ones from the measurement, and more
                // than 300 locations ends the loop with the current surface.
                var bAccurate = true;

                // Record if coons is accurate
                rpBlendingSurface.MeasureBoundaryAccuracy(IwSrfParamType.VDirection,
                    vVLocations1, d3DTolerance,
                    m_pLeftRail.m_p3DCurve,
                    m_pRightRail.m_p3DCurve,
                    out var vAccurate2, vVAdjusted);

                if (vAccurate2)
                {
                    bAccurate = false;
                    vVLocations1.Clear();
                    vVLocations1.AddRange(vVAdjusted);
                    // Limit step size
                    if (vVLocations1.Count > 300)
                        break;
                }

                rpBlendingSurface.MeasureBoundaryAccuracy(IwSrfParamType.UDirection,
                    vULocations3, d3DTolerance,
                    m_pBottomProfile.m_p3DCurve,
                    m_pTopProfile.m_p3DCurve,
                    out vAccurate2, vUAdjusted);

                if (vAccurate2)
                {
                    bAccurate = false;
                    vULocations3.Clear();
                    vULocations3.AddRange(vUAdjusted);
                    if (vULocations3.Count > 300)
                        break;
                }
                if (bAccurate)
                    break;

                // Passes one to four unlink a failing surface and try again; the fifth keeps its
                // surface even if a boundary is still outside the tolerance.
                if (lIteration < 4)
                {
                    rpBlendingSurface.Unlink();
                    rpBlendingSurface = null;
                }
            }
        }

        /// <summary>
        /// Create a three sided corner blend between the left, right, top profile.
        /// </summary>
        public void Create3SidedCornerBlend(
            double d3DTolerance,
            double? pdPercentOfBlendPortion,
            int lCrossSection,
            bool bComputeBlendPortionOnly,
            List<IwSurface> rBlendSurfaces)
        {
            // First compute the cross-curve type
            IwCrossBoundaryType eBoundary = IwCrossBoundaryType.GeometricContinuity1;
            // Cross-section code: 0 and 1 give a circle section, 3 G1, 4 G2 with continuity 2 and
            // 5 G3 with continuity 3; any other value, such as 2, keeps G1 with continuity 1.
            int lContinuity = 1;

            switch (lCrossSection)
            {
                case 0:
                case 1:
                    eBoundary = IwCrossBoundaryType.Circle;
                    break;

                case 3:
                    eBoundary = IwCrossBoundaryType.GeometricContinuity1;
                    break;

                case 4:
                    lContinuity = 2;
                    eBoundary = IwCrossBoundaryType.GeometricContinuity2;
                    break;

                case 5:
                    lContinuity = 3;
                    eBoundary = IwCrossBoundaryType.GeometricContinuity3;
                    break;
            }
            // Compute the portion of the blend

            var vBlendSections = new List<IwBlendSection>();

            // Copies of the rails' 3D and UV curves, so splitting and reparameterizing leave the
            // sections as they are; vCurves collects them and the pieces made below.
            var vCurves = new List<IwCurve>();
            var leftCurve3D = new IwBSplineCurve(m_pLeftRail.Curve3D);
            vCurves.Add(leftCurve3D);
            var leftCurveUV = new IwBSplineCurve(m_pLeftRail.CurveUV);
            vCurves.Add(leftCurveUV);
            var rightCurve3D = new IwBSplineCurve(m_pRightRail.Curve3D);
            vCurves.Add(rightCurve3D);
            var rightCurveUV = new IwBSplineCurve(m_pRightRail.CurveUV);
            vCurves.Add(rightCurveUV);

            var natleft = leftCurve3D.NaturalInterval;
            var natright = rightCurve3D.NaturalInterval;
            // The blend portion is 0.5 unless a value below 0.601 is given: 0.3 is used as is, 0.7
            // falls back to 0.5.
            double dPercentOfBlend = 0.5;
            if (pdPercentOfBlendPortion != null && pdPercentOfBlendPortion.Value < 0.601)
                dPercentOfBlend = (double)pdPercentOfBlendPortion;
            double reslenleft = leftCurve3D.ApproximateLength(natleft, 5);
            double reslenright = rightCurve3D.ApproximateLength(natright, 5);
            // Each rail is split where its length from the start equals its full length minus a
            // shared blend length, that portion of the shorter rail. Lengths 40 and 30 with
            // portion 0.5 give 15, so the left rail splits at arc length 25 and the right at 15.
            double dLength = dPercentOfBlend * Math.Min(reslenleft, reslenright);

            double reslenleft2 = reslenleft - dLength;
            leftCurve3D.FindEndParameterByLength(natleft.Min, reslenleft2, out var dEnd);
            IwCurve pLeftRail3Dreduced = null;
            leftCurve3D.CreateBySplitCurve(dEnd, out pLeftRail3Dreduced);
            var vLocalNormalInt = new IwExtent1d(0, 1);
            // Both the copy and the split piece are reparameterized to 0..1 after splitting.
            leftCurve3D.EditParameterization(vLocalNormalInt);
            pLeftRail3Dreduced.EditParameterization(vLocalNormalInt);
            vCurves.Add((IwBSplineCurve)pLeftRail3Dreduced);
            IwCurve pLeftRail2Dreduced = null;
            // The UV copy is split at the 3D parameter dEnd, which relies on the UV and 3D curves
            // sharing one parameterization, as CreateCornerBlend arranges by giving both the same
            // interval.
            leftCurveUV.CreateBySplitCurve(dEnd, out pLeftRail2Dreduced);
            leftCurveUV.EditParameterization(vLocalNormalInt);
            pLeftRail2Dreduced.EditParameterization(vLocalNormalInt);
            vCurves.Add((IwBSplineCurve)pLeftRail2Dreduced);

            // The split pieces become the two sections of the partial blend, on the rails'
            // surfaces and with the chosen cross-boundary type.
            var vFirstSec = new IwBlendSection(pLeftRail2Dreduced,
                m_pLeftRail.Surface, (IwBSplineCurve)pLeftRail3Dreduced,
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);
            vFirstSec.CrossBoundaryType = eBoundary;
            vBlendSections.Add(vFirstSec);

            double reslenright2 = reslenright - dLength;
            rightCurve3D.FindEndParameterByLength(natright.Min, reslenright2, out var dEnd2);
            IwCurve pRightRail3Dreduced = null;
            rightCurve3D.CreateBySplitCurve(dEnd2, out pRightRail3Dreduced);
            rightCurve3D.EditParameterization(vLocalNormalInt);
            pRightRail3Dreduced.EditParameterization(vLocalNormalInt);
            vCurves.Add((IwBSplineCurve)pRightRail3Dreduced);
            IwCurve pRightRail2Dreduced = null;
            rightCurveUV.CreateBySplitCurve(dEnd2, out pRightRail2Dreduced);
            rightCurveUV.EditParameterization(vLocalNormalInt);
            pRightRail2Dreduced.EditParameterization(vLocalNormalInt);
            vCurves.Add((IwBSplineCurve)pRightRail2Dreduced);

            var vSecondSec = new IwBlendSection(pRightRail2Dreduced,
                m_pRightRail.Surface,
                (IwBSplineCurve)pRightRail3Dreduced,
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);
            vSecondSec.CrossBoundaryType = eBoundary;
            vBlendSections.Add(vSecondSec);

            // The copy carries this instance's flags; the settings below then set continuity, two
            // rail steps, proportional adaptive blending with auto-orientation, no inflection
            // prevention and 5 synchronized divisions.
            var newFairBlend = new IwBlendSurface(this);
            newFairBlend.SetContinuity(lContinuity);
            newFairBlend.SetNumberRailSteps(2);
            newFairBlend.SetProportionalBlending(true);
            newFairBlend.SetSurfaceInterpolation(IwSurfaceInterpolationType.Addaptive);
            newFairBlend.SetAutoOrientCurves(true);
            newFairBlend.SetAutoOrientTangents(true);
            newFairBlend.SetPreventInflection(false);

            newFairBlend.SetSyncronizeDivisions(5);
            int lNumDivisions = 0;
            int lRailUsage = 0;
            bool bFairBlend = true;
            double dConstant = 1.0;
            IwBSplineSurface rpBlendingSurface = null;
            // Uniform row parameterization, rail usage 0 so no cross curves, and a fair blend with
            // strength 1.
            newFairBlend.InterpolateCurves(vBlendSections, lNumDivisions,
                lRailUsage, bFairBlend, dConstant, out rpBlendingSurface);

            // The partial blend is the first output; with bComputeBlendPortionOnly it is the only
            // one.
            rBlendSurfaces.Add(rpBlendingSurface);

            // Compute the other part of the blend
            if (bComputeBlendPortionOnly)
                return;
            // Use the resulting iso curve to create two new cross sections
            var vIntExtent = rpBlendingSurface.NaturalUVDomain;

            IwCurve pTempCurve = null;

            // The blend's boundary at its minimum second parameter becomes the new top section, as
            // a 3D iso curve and as a straight UV line from (u min, v min) to (u max, v min) on
            // the blend itself.
            var mMinUV = vIntExtent.Evaluate(0.0, 0.0);
            var MaxUV = vIntExtent.Evaluate(1.0, 0.0);
            var eUDir = IwSrfParamType.VDirection;
            double dP = mMinUV.y;
            rpBlendingSurface.CreateIsoParametricCurve(eUDir, dP, m_d3DTolerance, out pTempCurve);
            vCurves.Add(pTempCurve);
            var pC3d1 = IwCurve.CreateLineSegment(2, false, (IwVector3d)mMinUV, (IwVector3d)MaxUV);
            vCurves.Add(pC3d1);
            var vNewSec1 = new IwBlendSection(leftCurveUV, m_pLeftRail.Surface, leftCurve3D,
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);

            var vNewSec2 = new IwBlendSection(rightCurveUV, m_pRightRail.Surface, rightCurve3D,
                IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1,
                false);
            var vNewSec3 = new IwBlendSection(pC3d1.GetNURBS(true), rpBlendingSurface,
                pTempCurve.GetNURBS(true), IwSrfParamType.UDirection,
                IwCrossBoundaryType.GeometricContinuity1, false);

            // The rest is a Coons blend between the rail copies, this instance's bottom profile
            // and the new section, with rail usage 1, 12 rail and 3 profile steps; it is the
            // second output.
            var newFairBlendLog = new IwBlendSurface(vNewSec1, vNewSec2,
                m_pBottomProfile, vNewSec3,
                m_d3DTolerance,
                m_dG1AngleToleranceDeg);

            lRailUsage = 1;
            newFairBlendLog.SetRailUsage(lRailUsage);
            newFairBlendLog.SetNumberRailSteps(12);
            newFairBlendLog.SetNumberProfileSteps(3);
            IwBSplineSurface pRetSurface = null;
            newFairBlendLog.CreateCoonsBlend(m_d3DTolerance, out pRetSurface);
            rBlendSurfaces.Add(pRetSurface);
        }

        /// <summary>
        /// Create a four sided corner blend as a Coons surface of the boundaries.
        /// </summary>
        public void Create4SidedCornerBlend(double d3DTolerance, List<IwSurface> rBlendSurfaces, List<IwBSplineCurve> rNewBoundaryCurves)
        {
            // A Coons patch of the four sections; nothing is added to rNewBoundaryCurves here.
            IwBSplineSurface pRetSurface = null;
            CreateCoonsBlend(d3DTolerance, out pRetSurface);
            rBlendSurfaces.Add(pRetSurface);
        }

        /// <summary>
        /// Create a four sided end blend between the right profile, left profile, left rail, and
        /// right rail.
        /// </summary>
        public void Create4SidedEndBlend(double d3DTolerance,
            List<IwSurface> rBlendSurfaces)
        {
            // A new preset-count blend with this instance's tolerance and rail steps skins from
            // the top profile to the bottom profile; the rails then replace the surface ends.
            var eSurfaceInterpolation = IwSurfaceInterpolationType.NumberCurves;
            var pFairBlend = new IwBlendSurface(m_d3DTolerance);
            pFairBlend.SetNumberRailSteps(m_lNumberRailSteps);
            pFairBlend.SetSurfaceInterpolation(eSurfaceInterpolation);
            pFairBlend.SetAutoOrientCurves(true);
            pFairBlend.SetAutoOrientTangents(true);
            pFairBlend.SetSyncronizeDivisions(0);
            pFairBlend.SetBlendType(0);
            pFairBlend.SetContinuity(1);
            pFairBlend.SetProportionalBlending(true);

            // Only the second assignments take effect: a fair blend with radius 1/3, so the
            // strength passed below is 3 × 1/3 = 1.
            bool bFairBlend = false;
            double mF1FairBlendRadius = 1.0;
            bFairBlend = true;
            mF1FairBlendRadius = 1.0 / 3.0;

            var rSurfV = new List<IwBSplineSurface>();
            var vCurves = new List<IwCurve>();
            var vBlendSecs = new List<IwBlendSection>();
            vBlendSecs.Add(m_pTopProfile);
            vBlendSecs.Add(m_pBottomProfile);

            var lCurveArray = new List<int>();
            lCurveArray.Add(1);
            lCurveArray.Add(1);

            // Two single-loop sections take the curves-only path of InterpolateLoops, which adds
            // one surface, read below as rSurfV[0]; the empty curve list serves as guide curves.
            pFairBlend.InterpolateLoops(vBlendSecs, lCurveArray,
                vCurves, 0, 0, bFairBlend,
                3.0 *
                mF1FairBlendRadius,
                rSurfV);

            var vTemp = new List<IwBlendSection>();
            vTemp.Add(m_pLeftRail);
            vTemp.Add(m_pRightRail);

            var vResSurf = new List<IwBSplineSurface>();
            var SkinnedSurfaceLoc = IwSrfParamType.UDirection;
            var InitialConditionSizesLog = new List<double>();
            InitialConditionSizesLog.Add(20.0);
            InitialConditionSizesLog.Add(20.0);

            // The ends of that surface along U are replaced using the left and right rails, with
            // an initial condition size of 20 for each.
            IwFillSurface.ReplaceSurfaceEnds(d3DTolerance, rSurfV[0],
                SkinnedSurfaceLoc, vTemp,
                InitialConditionSizesLog, vResSurf);

            // The caller's list is cleared only now and refilled with the results.
            rBlendSurfaces.Clear();
            for (int i = 0; i < vResSurf.Count; i++)
                rBlendSurfaces.Add(vResSurf[i]);
        }

        /// <summary>
        /// Creates the ISO curves that compose the blending surface.
        /// </summary>
        public void CreateProfileCurves()
        {
            // The first and last profiles approximate the bottom and top profiles with
            // m_lNumberProfileSteps samples; interior ones come from the rails' cross constraints
            // at each rail step.
            var vPoints = new List<IwVector3d>();
            var vTangents = new List<IwVector3d>();
            var vDerivatives = new List<IwVector3d>();

            // Create boundary curves
            ApproximateBoundaryCurves(m_pBottomProfile, m_pTopProfile, m_lNumberProfileSteps, out var pCurveA, out var pCurveB);

            // Add curve to cross curves
            m_vProfiles.Add(pCurveA);

            // Compute intermediary cross curves
            for (int lStep = 1; lStep < m_lNumberRailSteps; lStep++)
            {
                // Rail steps of 4 give interior rows at 0.25, 0.5 and 0.75, five profiles in all;
                // 0 or 1 leaves only the two boundaries.
                double dPos = lStep * 1.0 / m_lNumberRailSteps;
                vPoints.Clear();
                vTangents.Clear();
                vDerivatives.Clear();

                // Get the tangents
                m_pLeftRail.ComputeCrossConstraints(dPos, m_bUseCrossCurveDerivs, vPoints,
                    vTangents, vDerivatives, m_pRightRail, false);
                // Each rail gets the other as its mate; the right rail passes true for the last
                // flag and the left false.
                m_pRightRail.ComputeCrossConstraints(dPos, m_bUseCrossCurveDerivs, vPoints,
                    vTangents, vDerivatives, m_pLeftRail, true);

                // Create the curve.
                int lBlendDegree = 3;
                // Same degree rule as for the cross curves: 2 derivatives give degree 5, 4 give
                // degree 7.
                List<IwVector3d> vDerivs = null;
                if (vDerivatives.Count == 2)
                {
                    lBlendDegree = 5;
                    vDerivs = vDerivatives;
                }
                if (vDerivatives.Count == 4)
                {
                    lBlendDegree = 7;
                    vDerivs = vDerivatives;
                }

                // vDerivs refers to the same list as vDerivatives, so swapping entries 1 and 2
                // here changes the derivatives handed on.
                if (vDerivatives.Count == 4)
                {
                    var vTemp = vDerivatives[1];
                    vDerivatives[1] = vDerivatives[2];
                    vDerivatives[2] = vTemp;
                }
                // The constraints are faired before interpolation; unlike CreateCrossCurves, the
                // points from the rails are kept.
                IwBSplineCurve.FairBlendCurveDerivatives(vPoints, vTangents,
                    vDerivs, false);
                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, lBlendDegree, vPoints, vTangents, vDerivs, out var pInterCurve);

                // Add to the vector
                m_vProfiles.Add(pInterCurve);
            }
            // Add curve to cross curves
            m_vProfiles.Add(pCurveB);
        }

        /// <summary>
        /// Create the tensor using the curves created by CreateCrossCurves.
        /// </summary>
        public void CreateSurface(List<double> pProfileIntWithRails, out IwBSplineSurface rpBlendingSurface)
        {
            // Row parameters are the given list, or the knots of the first cross curve when null,
            // which then requires at least one cross curve.
            var vCrossCurveParameters = new List<double>();

            if (pProfileIntWithRails != null)
            {
                vCrossCurveParameters.AddRange(pProfileIntWithRails);
            }
            else
            {
                m_vCrossCurves[0].GetKnots(vCrossCurveParameters);
            }

            // Start and end cross curves are taken when present; with a single cross curve the end
            // stays null.
            IwBSplineCurve pStartCurve = null;
            IwBSplineCurve pEndCurve = null;
            if (m_vCrossCurves.Count > 0)
            {
                pStartCurve = m_vCrossCurves[0];
            }

            if (m_vCrossCurves.Count > 1)
            {
                var vCrossCurves = m_vCrossCurves;
                pEndCurve = vCrossCurves[vCrossCurves.Count - 1];
            }

            var vProfiles = new IwBSplineSurface[2];
            // The profiles' knots are synchronized in place before skinning, with tolerance 1e-08.
            IwBSplineCurve.SyncronizeKnotsOfCurves(m_vProfiles, 1e-08, 0.0);

            // Rail usage 0 skins through the profiles alone; otherwise the first and last cross
            // curves constrain the skin's boundaries.
            if (m_lRailUsage == 0)
            {
                IwBSplineSurface.CreateSkinnedSurface(m_vProfiles,
                    true,
                    IwSrfParamType.UDirection,
                    0.0,
                    null, null,
                    false,
                    vCrossCurveParameters,
                    vProfiles,
                    out rpBlendingSurface,
                    null
                    );
            }
            else
            {
                IwBSplineSurface.CreateSkinnedSurface(m_vProfiles,
                    true,
                    IwSrfParamType.UDirection,
                    0.0,
                    pStartCurve, pEndCurve,
                    false,
                    vCrossCurveParameters,
                    vProfiles,
                    out rpBlendingSurface,
                    null);
            }
        }

        /// <summary>
        /// Create a tangent oriented sweep body.
        /// </summary>
        public void CreateTangentOrientedSweep(bool bAdjustNormal, out IwBSplineSurface rpBlendingSurface)
        {
            // The profile step count is zeroed before the sweep profiles are built and stays zero
            // afterwards.
            m_lNumberProfileSteps = 0;
            CreateOrientedSweepProfileCurves(bAdjustNormal);
            CreateSurface(null, out rpBlendingSurface);
        }

        /// <summary>
        /// Create blending surfaces using variational surfacing.
        /// </summary>
        public void CreateVariationalBlendIsoBounded(double d3DTolerance, out IwBSplineSurface rpBlendingSurface)
        {
            IwVector3d eP;
            IwVector3d eQ;
            IwVector3d eP2;
            IwVector3d eQ2;
            var vDerivs = new List<IwVector3d>();

            // All four sections are set to G2 in place, so the caller's sections keep that type
            // after the call.
            m_pBottomProfile.m_eCrossBoundaryType = IwCrossBoundaryType.GeometricContinuity2;
            m_pTopProfile.m_eCrossBoundaryType = IwCrossBoundaryType.GeometricContinuity2;
            m_pLeftRail.m_eCrossBoundaryType = IwCrossBoundaryType.GeometricContinuity2;
            m_pRightRail.m_eCrossBoundaryType = IwCrossBoundaryType.GeometricContinuity2;
            // Compute tolerances
            m_pBottomProfile.Evaluate(0.0, 0, out eP, vDerivs);
            m_pBottomProfile.Evaluate(1.0, 0, out eP2, vDerivs);
            m_pTopProfile.Evaluate(0.0, 0, out eQ, vDerivs);
            m_pTopProfile.Evaluate(1.0, 0, out eQ2, vDerivs);

            // dA combines corner distances as written: P to P2 times P2 to Q2, plus Q2 to Q, plus
            // Q to P. A square of side 10 gives 10 × 10 + 10 + 10 = 120 and a floor of 0.0012 for
            // the solver tolerance.
            var dA = eP.DistanceBetween(eP2) * eP2.DistanceBetween(eQ2) + eQ2.DistanceBetween(eQ) + eQ.DistanceBetween(eP);
            double dAVal = 0.00001 * dA;
            // Unit-square corners in parameter space; the four line segments join them and each is
            // paired with one section below.
            var vP1 = new IwVector3d(0, 0, 0);
            var vP2 = new IwVector3d(0, 1, 0);
            var vP3 = new IwVector3d(1, 0, 0);
            var vP4 = new IwVector3d(1, 1, 0);

            var curveleftcurve = IwBSplineCurve.CreateLineSegment(2, vP1, vP2);
            var curverightcurve = IwBSplineCurve.CreateLineSegment(2, vP2, vP4);
            var curvetopcurve = IwBSplineCurve.CreateLineSegment(2, vP3, vP4);
            var curvebottomcurve = IwBSplineCurve.CreateLineSegment(2, vP1, vP3);

            // The rails are mated to each other, with the right one in reversed order.
            m_pLeftRail.m_pMateSection = m_pRightRail;
            m_pLeftRail.m_bReverseSectionOrder = false;
            m_pRightRail.m_pMateSection = m_pLeftRail;
            m_pRightRail.m_bReverseSectionOrder = true;


            // Build the network blend surface.
            const int LengthOrder = 3;
            const int CurvatureOrder = 1;
            const int VariationOrder = 4;
            const int CoefficientOrder = 4;
            double alpha, beta, eta, zeta;
            // The solver tolerance is the largest of the argument, the instance tolerance and the
            // corner floor.
            double aTolerance = Math.Max(d3DTolerance, m_d3DTolerance);
            aTolerance = Math.Max(aTolerance, dAVal);
            // Subdivision depth 6 with stretching, bending and bend-change stiffness of 0.1, 0.8
            // and 0.1.
            var pBlendSurface = new IwVariationalSurface(
                LengthOrder, CurvatureOrder,
                VariationOrder, CoefficientOrder,
                null, aTolerance, true)
            {
                MaximumSubdivisionLevel = 6,
                m_alphaStreatchingStiffness = 0.1,
                m_betaBendingStiffness = 0.8,
                m_gammaChangeInBend = 0.1
            };
            // Pairing as written: curveleftcurve with the bottom profile, curverightcurve with the
            // right rail, curvetopcurve with the top profile and curvebottomcurve with the left
            // rail.
            pBlendSurface.AddBlendSectionConstraint(
                curveleftcurve, 1.0, m_pBottomProfile,
                IwContinuityType.MathContinuity1And2, 1.0, null);

            pBlendSurface.AddBlendSectionConstraint(
                curverightcurve, 1.0, m_pRightRail,
                IwContinuityType.MathContinuity1And2, 1.0, null);

            pBlendSurface.AddBlendSectionConstraint(
                curvetopcurve, 1.0, m_pTopProfile,
                IwContinuityType.MathContinuity1And2, 1.0, null);

            pBlendSurface.AddBlendSectionConstraint(
                curvebottomcurve, 1.0, m_pLeftRail,
                IwContinuityType.MathContinuity1And2, 1.0, null);

            // The four output coefficients are not used.
            var rpBlendingSurface2 = pBlendSurface.CreateVariationalSurface(true,
                out alpha, out beta, out eta, out zeta);

            rpBlendingSurface = rpBlendingSurface2;
        }

        /// <summary>
        /// Blends two surfaces that meet along a shared side by stepping off from that side.
        /// </summary>
        public bool StepOffBlendTwoSurfaces(IwBSplineSurface pSurface, IwBSplineSurface pOtherSurf, IwCrossBoundaryType eCrossBoundaryType, double dStepOffDist, double dBlendStrength, double dTolerance, out IwBSplineSurface rpBlend)
        {
            // Searches pSurface's four sides for one lying on a side of pOtherSurf where the
            // surfaces meet at a crease; returns true with rpBlend on the first success, false
            // otherwise.
            rpBlend = null;
            var vDomain = pSurface.NaturalUVDomain;
            var vOtherDomain = pOtherSurf.NaturalUVDomain;
            var vMin = vDomain.Min;
            var vMax = vDomain.Max;
            var vOtherMin = vOtherDomain.Min;
            var vOtherMax = vOtherDomain.Max;
            var vDiagonal = vDomain.DiagonalVector;
            // Parameter tolerance for the side tests: 0.001 of the largest diagonal component of
            // pSurface's domain, applied to pOtherSurf's parameters; a 10 by 2 domain gives 0.01.
            double dParamTol = 0.001 * vDiagonal.MaxDimension;
            // eSide is incremented before use, so side index 0 maps to the enum value after
            // Unknown and the rest follow in declaration order.
            var eSide = IwSideType.Unknown;
            for (int lSide = 0; lSide < 4; lSide++)
            {
                eSide++;
                var eOtherSide = IwSideType.Unknown;
                var vUV = default(IwVector2d);
                // Side midpoints: index 0 at u min, 1 at u max (min plus the diagonal), 2 at v
                // min, 3 at v max, each halfway along the other parameter.
                if (lSide < 2)
                    vUV.x = vMin.x + lSide * vDiagonal.x;
                else
                    vUV.y = vMin.y + (lSide - 2) * vDiagonal.y;

                if (lSide < 2)
                    vUV.y = 0.5 * (vMin.y + vMax.y);
                else
                    vUV.x = 0.5 * (vMin.x + vMax.x);

                pSurface.EvaluatePoint(vUV, out IwVector3d vPoint);
                using (ObjectPool.CheckoutList<IwSolution>(16, out var pSolutions, null))
                {
                    // The midpoint must project onto pOtherSurf within dTolerance, otherwise the
                    // next side is tried.
                    pOtherSurf.GlobalPointSolve(vOtherDomain, IwSolverOperationType.Minimize, vPoint, dTolerance, null, IwSolutionRequestedType.Single, pSolutions);
                    if (pSolutions.Count == 0)
                        continue;

                    var solution = pSolutions[0];
                    if (solution.m_vStart.m_dSolutionValue > dTolerance)
                        continue;

                    // Find the side of the other surface that touches this side
                    var vOtherUV = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                    // The hit must lie on a side of the other domain, tested in the order u min, u
                    // max, v min, v max; an interior hit skips this side.
                    if (Math.Abs(vOtherUV.x - vOtherMin.x) < dParamTol)
                        eOtherSide = IwSideType.UMinSide;
                    else if (Math.Abs(vOtherUV.x - vOtherMax.x) < dParamTol)
                        eOtherSide = IwSideType.UMaxSide;
                    else if (Math.Abs(vOtherUV.y - vOtherMin.y) < dParamTol)
                        eOtherSide = IwSideType.VMinSide;
                    else if (Math.Abs(vOtherUV.y - vOtherMax.y) < dParamTol)
                        eOtherSide = IwSideType.VMaxSide;
                    else
                        continue;

                    // Check whether the normals along the side are parallel
                    bool bParallel = true;
                    // Normals are compared at each knot along the side: a side with u held walks
                    // the v knots and vice versa. A knot that fails to project stops the walk,
                    // leaving the result decided by the knots before it.
                    var eKnotDirection = IwSrfParamType.UDirection;
                    if (lSide < 2)
                        eKnotDirection = IwSrfParamType.VDirection;

                    var vKnots = new List<double>();
                    pSurface.GetKnots(eKnotDirection, vKnots);
                    for (int lKnot = 0; lKnot < vKnots.Count; lKnot++)
                    {
                        if (lSide < 2)
                            vUV.y = vKnots[lKnot];
                        else
                            vUV.x = vKnots[lKnot];

                        pSurface.EvaluatePoint(vUV, out IwVector3d vKnotPoint);
                        using (ObjectPool.CheckoutList<IwSolution>(16, out var pKnotSolutions, null))
                        {
                            pOtherSurf.GlobalPointSolve(vOtherDomain, IwSolverOperationType.Minimize, vKnotPoint, dTolerance, null, IwSolutionRequestedType.Single, pKnotSolutions);
                            if (pKnotSolutions.Count == 0)
                                break;

                            var knotSolution = pKnotSolutions[0];
                            if (knotSolution.m_vStart.m_dSolutionValue > dTolerance)
                                break;

                            var vKnotOtherUV = new IwVector2d(knotSolution.m_vStart[0], knotSolution.m_vStart[1]);
                            pSurface.EvaluateNormal(vUV, true, true, out IwVector3d vNormal);
                            pOtherSurf.EvaluateNormal(vKnotOtherUV, true, true, out IwVector3d vOtherNormal);
                            // One pair of normals that IsParallelTo rejects at tolerance 2.0 is
                            // enough to mark a crease.
                            if (!vNormal.IsParallelTo(vOtherNormal, 2.0))
                            {
                                bParallel = false;
                                break;
                            }
                        }
                    }
                    // A smooth join ends the whole search with false, without trying the remaining
                    // sides.
                    if (bParallel)
                        break;

                    if (eOtherSide != IwSideType.Unknown)
                    {
                        var vSections = new List<IwBlendSection>();
                        IwBlendSection pSection1 = null;
                        // Both surfaces are stepped off and trimmed at their touching sides,
                        // pSurface with true and pOtherSurf with false, and the returned sections
                        // get the requested cross-boundary type.
                        my_stepoff_n_trim_surface(pSurface, eSide, true, dStepOffDist, dTolerance, out pSection1);
                        pSection1.CrossBoundaryType = eCrossBoundaryType;
                        IwBlendSection pSection2 = null;
                        my_stepoff_n_trim_surface(pOtherSurf, eOtherSide, false, dStepOffDist, dTolerance, out pSection2);
                        pSection2.CrossBoundaryType = eCrossBoundaryType;
                        vSections.Add(pSection1);
                        vSections.Add(pSection2);
                        // Chord-length rows, rail usage 1 and a fair blend with the given strength
                        // skin the two sections; a null result ends the search with false.
                        int lCrossSectionParameterization = 1;
                        int lRailUsage = 1;
                        bool bFairBlend = true;
                        InterpolateCurves(vSections, lCrossSectionParameterization, lRailUsage, bFairBlend, dBlendStrength, out rpBlend);
                        if (rpBlend == null)
                            break;

                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
