using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Class for a surface of revolution, swept by a profile curve. The revolving vector 
    /// is defined by origin, XAxis and YAxis
    /// </summary>
    public partial class IwSurfOfRevolution : IwAnalyticSurface
    {
        private IwCurve m_pGenCurve;
        private bool m_bPlanarGenerator;
        private bool m_insideOut;
        /// <summary>
        /// Lets the reader assign the generator curve once its reference is resolved, since the
        /// field is private and the curve may be read after this object.
        /// </summary>
        private static Action<IwObject, IwObject> _setGenCurve = (surfOfRevolution, obj) =>
                ((IwSurfOfRevolution)surfOfRevolution).m_pGenCurve = obj as IwCurve;

        protected IwPeriodicUVDomain m_vAnalUVDomain;

        //constructor

        /// <summary>
        /// IwSurfOfRevolution constructor
        /// </summary>
        /// <param name="pGenCurve">Curve which define the shape of the surface</param>
        /// <param name="crOrigin">Start point of revolving vector </param>
        /// <param name="crXAxis">XAxis vector</param>
        /// <param name="crYAxis">YAxis vector. Perpendicular to XAxis</param>
        /// <param name="crAnalUVDomain">
        /// Revolving Domain (left side) and curveDomain (right side)
        /// </param>
        /// <param name="bSwapUV">swap UV flag. If true surface u direction will be vertical and V will be horizontal</param>
        /// <param name="insideOut">inside out flag of the surface</param>
        public IwSurfOfRevolution(IwCurve pGenCurve,
          IwVector3d crOrigin,
          IwVector3d crXAxis,
          IwVector3d crYAxis,
          IwPeriodicUVDomain crAnalUVDomain,
          bool bSwapUV = false, bool insideOut = false)
        {
            // Must be set before CorrectDomain, which reads m_pGenCurve to decide whether the
            // generator direction gets a period.
            m_pGenCurve = pGenCurve;

            // The domain arrives unswapped (angle first, generator second) and is corrected before
            // any swap is applied.
            m_vAnalUVDomain = CorrectDomain(crAnalUVDomain);
            if (bSwapUV)
            {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
            // Every accessor that picks the angle or the generator parameter from m_vAnalUVDomain
            // reads this flag, so it must agree with the swap done just above.
            SwapUVFlag = bSwapUV;
            // Assumed planar until one of the two checks below fails. A generator is required:
            // CorrectDomain above already reads it, as does nearly every member, and the reader
            // uses the parameterless constructor instead.
            m_bPlanarGenerator = true;
            m_insideOut = insideOut;

            if (pGenCurve != null)
            {
                IwCurve curve = pGenCurve;
                curve.EvaluatePoint(pGenCurve.NaturalInterval.Evaluate(0.5), out IwVector3d midPt);
                // Tolerance grows with the size of the curve: a mid point whose largest coordinate
                // is 1000 gives 1e-08 * 1001, about 1.0e-05.
                double tolerance = 1e-08 * (1.0 + midPt.MaxDimension);
                if (!pGenCurve.IsPlanar(tolerance, out var startPt, out var endPt))
                {
                    m_bPlanarGenerator = false;
                }
                // Planar is not enough: the generator must also lie in the plane through the
                // origin with normal crYAxis.
                if (!pGenCurve.IsOnPlane(crOrigin, crYAxis, tolerance))
                {
                    m_bPlanarGenerator = false;
                }
            }

            // The position is set last; the planarity checks above use the raw arguments and not
            // m_vPosition.
            m_vPosition.SetCanonical(crOrigin, crXAxis, crYAxis);
        }

        /// <summary>
        /// IwSurfOfRevolution copy constructor.
        /// </summary>
        public IwSurfOfRevolution(IwSurfOfRevolution crSource) : base(crSource) {
            // The copy takes its own copy of the generator below, so edits to one surface's curve
            // do not reach the other.
            m_vPosition = crSource.m_vPosition;
            m_vAnalUVDomain = crSource.m_vAnalUVDomain;
            SwapUVFlag = crSource.SwapUVFlag;
            m_bPlanarGenerator = crSource.m_bPlanarGenerator;
            m_insideOut = crSource.m_insideOut;

            if (crSource.m_pGenCurve != null) {
                crSource.m_pGenCurve.Copy(out m_pGenCurve);

                if (m_pGenCurve == null) { IwAssert.Message("Possible Problem"); }
            }
            else
            {
                IwAssert.Message("Possible Problem");
            }
        }

        // Call this function with the *original* domain from either the
        // constructor or AdjustSTEPUVDomain when the curve may be periodic.  We don't
        // update this domain based on editing operations performed on the generating
        // curve, as the user may expect a circular surface from a periodic circular
        // generating curve, whereas a non-circular natural interval defines a radial
        // section of the surface.
        /// <summary>
        /// Returns the <paramref name="domain"/> provided with the periods of the surface UV Domain set
        /// </summary>
        private IwPeriodicUVDomain CorrectDomain(
          in IwPeriodicUVDomain domain)
        {
            // The revolution direction always has a period of 360 degrees.
            double udom = 360.0;
            double? vdom;
            // A B-spline generator, or one that is not periodic, leaves the generator direction
            // non-periodic.
            if (m_pGenCurve is IwBSplineCurve ||
               !m_pGenCurve.IsPeriodic())
            {
                vdom = null;
            }
            else
            {
                // Otherwise the period equals the length of the curve's natural interval; an
                // interval of [0, 10] gives a period of 10.
                vdom = m_pGenCurve.NaturalInterval.Length;
            }
            return new IwPeriodicUVDomain(domain, udom, vdom);
        }

        /// <summary>
        /// Sets the UV domain of the surface and the interval of the generator curve from the given STEP domain
        /// </summary>
        public override void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain) {
            // Containment both ways means the domains are equal, so nothing is edited and the
            // generator keeps its interval.
            if (crNewSTEPUVDomain.IsContainedBy(m_vAnalUVDomain) && m_vAnalUVDomain.IsContainedBy(crNewSTEPUVDomain)) {
                return;
            }

            using var _ = new EditScoper(this);
            // Always corrected from the incoming domain and not from the curve's current interval,
            // as the note above CorrectDomain explains. CorrectDomain takes the angle first, so a
            // swapped domain is unswapped for it and swapped back afterwards.
            m_vAnalUVDomain = CorrectDomain(SwapUVFlag ? crNewSTEPUVDomain.GetWithSwappedUV() : crNewSTEPUVDomain);
            if (SwapUVFlag) {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
            // The generator interval is taken from the generator side of the corrected domain.
            IwExtent1d crNewInterval = new IwExtent1d(GetGeneratorStartParam(), GetGeneratorEndParam());
            m_pGenCurve.AdjustSTEPInterval(crNewInterval);
        }

        public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain) {
            var STEPUVDomain = new IwPeriodicUVDomain(newSTEPUVDomain);
            AdjustSTEPUVDomain(STEPUVDomain);
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) {
            return new IwSurfOfRevolution(this);
        }

        /// <summary>
        /// Given a curve that works like a generator, returns the parts of it found by classifying 
        /// the curve against the plane through the revolution axis
        /// </summary>
        /// <param name="curve">Generator curve</param>
        private List<IwCurve> SplitCurveToPartsByZAxis(IwCurve curve, double tolerance) {
            var result = new List<IwCurve>();
            var XAxis = m_vPosition.XAxis;
            // Offset of the plane through the axis origin with normal XAxis; an origin of (2,0,0)
            // with XAxis (1,0,0) gives -2.
            double planeDistance = -XAxis.Dot(m_vPosition.Origin);
            var zAxisPlCoefs = new IwVector3d[] { XAxis };

            using var problem = ObjectPool.CheckoutList<IwSolution>(4, out var problemSolutions);

            curve.GlobalPropertyAnalysis(curve.NaturalInterval, IwCurvePropertyType.PlaneClassify,
                    planeDistance, zAxisPlCoefs, tolerance, problemSolutions);

            foreach (var solution in problemSolutions)
            {
                // Each classified range becomes its own B-spline copy trimmed to that range, so
                // the input curve is never changed.
                var curveEnd = new IwBSplineCurve(curve.GetNURBS(true));
                var tmpExt = new IwExtent1d(solution.m_vStart[0], solution.m_vEnd[0]);

                curveEnd.Trim(ref tmpExt);
                result.Add(curveEnd);
            }

            return result;
        }

        /// <summary>
        /// The property returns the generator curve of the revolving surface and the canonical values of 
        /// the vector axis. 
        /// </summary>
        /// <param name="pSweptCurve">Generator curve of revolution surface</param>
        /// <param name="rAxisPoint">Start Point of the revolving vector</param>
        /// <param name="rAxisDirection">Direction of the revolving vector</param>
        public void GetCanonical(
          out IwCurve pSweptCurve,
          out IwVector3d rAxisPoint,
          out IwVector3d rAxisDirection)
        {
            pSweptCurve = m_pGenCurve;
            rAxisPoint = m_vPosition.Origin;
            rAxisDirection = m_vPosition.ZAxis;
        }

        //properties

        public override bool InsideOutFlag
        {
            get => m_insideOut;
            set
            {
                using var _ = new EditScoper(this);
                m_insideOut = value;
            }
        }
        /// <summary>
        /// Trimmed bounds, which can differ from the natural domain bounds.
        /// </summary>
        public override IwExtent2d PeriodicUVDomainUnbounded => new(m_vAnalUVDomain.TrimMin, m_vAnalUVDomain.TrimMax);
        public override IwExtent2d GetUnboundDomain() {
            // The generator range is limited to where it meets the axis, while the angle always
            // covers one full turn.
            var radVInterval = FindIntervalIntersectionWithAxis();
            var vDerInter1 = new IwVector2d(StartAngleInDegrees, radVInterval.Min);
            // Exactly one period from the start angle: a start of 30 gives [30, 390].
            var vDerInter2 = new IwVector2d(360 + StartAngleInDegrees, radVInterval.Max);
            var natUVDom = new IwExtent2d(vDerInter1, vDerInter2);
            return SwapUVFlag ? natUVDom.GetSwapped() : natUVDom;
        }

        /// <summary>
        /// Start angle of the Surface in degrees. Returns m_vAnalUVDomain.Min.x or m_vAnalUVDomain.Min.y 
        /// depending of the direction of the surface.
        /// </summary>
        public double StartAngleInDegrees => SwapUVFlag ? m_vAnalUVDomain.Min.y : m_vAnalUVDomain.Min.x;

        /// <summary>
        /// End angle of the Surface in degrees. Returns m_vAnalUVDomain.Max.y  or m_vAnalUVDomain.Max.x
        /// depending of the direction of the surface.
        /// </summary>
        public double EndAngleInDegrees => SwapUVFlag ? m_vAnalUVDomain.Max.y : m_vAnalUVDomain.Max.x;

        /// <summary>
        /// Start Generator parameter Returns m_vAnalUVDomain.Min.x or m_vAnalUVDomain.Min.y depending of 
        /// the direction of the surface.
        /// </summary>
        public double GetGeneratorStartParam() => SwapUVFlag ? m_vAnalUVDomain.Min.x : m_vAnalUVDomain.Min.y;

        /// <summary>
        /// End Generator parameter Returns m_vAnalUVDomain.Max.y or m_vAnalUVDomain.Max.x depending of 
        /// the direction of the surface.
        /// </summary>
        public double GetGeneratorEndParam() => SwapUVFlag ? m_vAnalUVDomain.Max.x : m_vAnalUVDomain.Max.y;

        /// <summary>
        /// Returns the UV range of the surface's parameter space. 
        /// </summary>
        public override IwExtent2d NaturalUVDomain => m_vAnalUVDomain.ConvertToExtent2d();

        /// <summary>
        /// Returns the UV range including the periodic values of the surface parameter space. 
        /// </summary>
        public override IwPeriodicUVDomain PeriodicUVDomain => m_vAnalUVDomain;

        /// <summary>
        /// Generator curve of the revolving surface
        /// </summary>
        /// <returns>return the value of m_pGenCurve which is the generator curve of the revolving surface.</returns>
        public IwCurve GetGenCurve() => m_pGenCurve;

        /// <summary>
        /// Determines if the generator curve is planar or not
        /// </summary>
        /// <returns>return the value of m_bPlanarGenerator which determine if the generator curve is planar or not</returns>
        public bool IsPlanarGenerator() => m_bPlanarGenerator;

        /// <summary>
        /// Creates a copy of the generator curve rotated about the revolution axis by the given angle
        /// </summary>
        /// <param name="dAngleDegArg">Rotation angle in degrees</param>
        /// <param name="rpGeneratorCurveArg">Generator Curve</param>
        public override void CreateGeneratorFromAngle(double dAngleDegArg,
          out IwCurve rpGeneratorCurveArg)
        {
            IwCurve retCurve = null;
            m_pGenCurve.Copy(out retCurve);

            // An inside-out surface runs its angle the other way, so the rotation is negated to
            // reach the same place on the surface.
            if (m_insideOut) { dAngleDegArg = -dAngleDegArg; }

            // Rotations smaller than 1e-10 degrees are skipped and the copy is returned unchanged.
            if (!DoubleCompare.Zero(dAngleDegArg, 1e-10))
            {
                var scaleMatr = new IwAxis2Placement(false);
                scaleMatr.RotateAboutAxisAtPointDegrees(dAngleDegArg, m_vPosition.Origin, m_vPosition.ZAxis);
                retCurve.Transform(scaleMatr);
            }

            rpGeneratorCurveArg = retCurve;
        }

        /// <summary>
        /// Union of the Coincidence Domains between two surfaces. In case there will be any, true will be 
        /// returned and the new UVDomain will be updated in both surfaces.
        /// </summary>
        public override bool UnionCoincidenceDomains(IwSurface pSurface) {
            // Only another surface of revolution can share a domain; any other type returns false
            // without edits.
            if (pSurface is not IwSurfOfRevolution surf) { return false; }

            // select U direction to set the domains
            var (myuDom, otheruDom) = UnionCanonicalUIntervals(this, surf);

            #region New Generator creation to check domains coincidence with reference curve
            // rotate the surface to check the curve coincidences between both surfaces
            var normalVec = m_vPosition.ZAxis;
            // Angle from this X axis to the other X axis, measured about this Z axis; curveB is
            // rotated by its negative so that it lies in this surface's start frame.
            double theAngle = normalVec.CCWAngleBetweenInDegrees(m_vPosition.XAxis, surf.m_vPosition.XAxis);
            var curveB = surf.m_pGenCurve.Copy();

            // Moving the origin to zero, rotating and moving back gives a rotation about the axis
            // line itself and not about the world origin.
            var tTotOne = IwAxis2Placement.Translation(-m_vPosition.Origin);
            var tTotTwo = IwAxis2Placement.Translation(m_vPosition.Origin);
            var tRo = IwAxis2Placement.Rotation(-theAngle, m_vPosition.ZAxis);

            // use the same point mover for the newPosition
            var tTot = tTotOne.TransformAxis2Placement(tRo).TransformAxis2Placement(tTotTwo);

            curveB.Transform(tTot);
            #endregion

            // Calculate the coincidence domain
            using var _ = ObjectPool.CheckoutList<IwSolution>(4, out var coincidenceSolutions);
            // Uses this face's tolerance, then the other face's, and falls back to 1e-10 when
            // neither surface has a face.
            double maxAcceptableDist = (OwningFace?.Tolerance ?? pSurface.OwningFace?.Tolerance ?? 1e-10);
            m_pGenCurve.GlobalCoincidenceChecker(m_pGenCurve.NaturalInterval, curveB, curveB.NaturalInterval,
                    maxAcceptableDist, out var isOutOfTolerance, coincidenceSolutions);


            // Only the first coincidence solution is examined, and it must be a range; isolated
            // touching points do not count.
            if (isOutOfTolerance || coincidenceSolutions[0].m_eSolutionType != IwSolutionType.RangeOfValues) 
            {
                return false;
            }

            // indicate from where will be updated the domain between both surfaces
            var solutionA = coincidenceSolutions[0];
            var genCrvDomA = new IwExtent1d(solutionA.m_vStart[0], solutionA.m_vEnd[0]);
            // Reads the same solution as A; index 1 holds the parameter range on curve B, and
            // index 0 the range on this curve.
            var solutionB = coincidenceSolutions[0];
            var displacementInParamB = new IwExtent1d(solutionB.m_vStart[1], solutionB.m_vEnd[1]);

            // The match covers the whole of this generator, so this surface takes the rotated copy
            // of B as its generator and both domains are rebuilt from that curve's interval.
            if (ExtentCompare.Equal(genCrvDomA, m_pGenCurve.NaturalInterval, 1e-10))
            {
                // set original
                using var _EditA = new EditScoper(this);
                {
                    m_pGenCurve = curveB;

                    // Domains are rebuilt unswapped and swapped afterwards, keeping the
                    // angle-first order that GetWithSwappedUV expects.
                    this.m_vAnalUVDomain = new IwPeriodicUVDomain(
                        myuDom, new IwPeriodicExtent1d(m_pGenCurve.NaturalInterval));
                    if (SwapUVFlag) {
                        m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
                    }

                    // set new
                    using var _EditB = new EditScoper(surf);
                    {
                        surf.m_vAnalUVDomain = new IwPeriodicUVDomain(
                            otheruDom, new IwPeriodicExtent1d(curveB.NaturalInterval));
                        if (surf.SwapUVFlag) {
                            surf.m_vAnalUVDomain = surf.m_vAnalUVDomain.GetWithSwappedUV();
                        }
                    }
                    return true;
                }
            }
            else if (ExtentCompare.Equal(displacementInParamB, curveB.NaturalInterval, 1e-10))
            {
                // Curves are matching over the whole of B (new start point not the original)
                using var _EditA = new EditScoper(this);
                {
                    this.m_vAnalUVDomain = new IwPeriodicUVDomain(
                            myuDom, new IwPeriodicExtent1d(m_pGenCurve.NaturalInterval));
                    if (this.SwapUVFlag) {
                        m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
                    }

                    // The earlier curveB is replaced; this copy starts from this surface's
                    // generator.
                    curveB = m_pGenCurve.Copy();
                    var tRoth = IwAxis2Placement.Rotation(theAngle, m_vPosition.ZAxis);
                    tTot = tTotOne.TransformAxis2Placement(tRoth).TransformAxis2Placement(tTotTwo);
                    curveB.Transform(tTot);
                    
                    using var _editB = new EditScoper(surf);
                    {
                        surf.m_pGenCurve = curveB;

                        surf.m_vAnalUVDomain = new IwPeriodicUVDomain(
                                otheruDom, new IwPeriodicExtent1d(curveB.NaturalInterval));
                        if (surf.SwapUVFlag) {
                            surf.m_vAnalUVDomain = surf.m_vAnalUVDomain.GetWithSwappedUV();
                        }
                    }
                    return true;
                }
            }
                        
            return false;
        }

        public override void EvaluateNormal(IwVector2d uv,
            bool uFromLeft,
            bool vFromLeft,
            out IwVector3d point,
            out IwVector3d surfaceNormal)
        {
            // The point is evaluated with the uv as given, before it is reordered and negated
            // below.
            point = EvaluatePoint(uv);

            // Brings the uv into angle-first, generator-second order for the math below.
            if (SwapUVFlag) {
                var tmp1 = uv.x;
                uv.x = uv.y;
                uv.y = tmp1;
            }

            // Inside-out surfaces run the angle the other way.
            if (m_insideOut) {
                uv.x = -uv.x;
            }

            // Angles in the domain are in degrees; the trigonometry needs radians.
            double angleRad = IwMath.DegreesToRadians(uv.x);

            // tangent of the revolving surface.
            var tangVec1 = new IwVector3d(-Math.Sin(angleRad), Math.Cos(angleRad), 0);

            // the second tangent lies along the generator curve and depends on the 
            // evaluation point
            tangVec1 = Position.TransformVector(tangVec1);
            // Tangent of the generator at parameter v; vFromLeft picks the side at a knot or
            // boundary.
            m_pGenCurve.Evaluate1st(uv.y, vFromLeft, out IwVector3d tangVec2Pt, out IwVector3d tangVec2);
            // The angle tangent is Z x (the point's offset from the axis): it turns round for a
            // generator on the negative X side. A point on the axis takes its generator's side.
            double side = (tangVec2Pt - m_vPosition.Origin).Dot(m_vPosition.XAxis);
            if (DoubleCompare.Zero(side, 1e-10)) {
                side = (m_pGenCurve.EvaluatePoint3d((GetGeneratorStartParam() + GetGeneratorEndParam()) / 2) - m_vPosition.Origin).Dot(m_vPosition.XAxis);
            }
            if (side < 0) { tangVec1 = -tangVec1; }
            // Rotates the generator tangent to the same angle as the point.
            tangVec2 = IwAxis2Placement.Rotation(uv.x, m_vPosition.ZAxis).TransformVector(tangVec2);

            // A vanishing tangent leaves no defined normal, so a zero vector is returned instead
            // of normalising a zero cross product.
            if (DoubleCompare.Zero(tangVec1.LengthSquared(), 1e-20) || DoubleCompare.Zero(tangVec2.LengthSquared(), 1e-20))
            {
                surfaceNormal = IwVector3d.Zero;
            }
            else if (!SwapUVFlag)
            {
                // The operand order follows the u and v order, so the normal is always u tangent
                // cross v tangent for the current swap state.
                surfaceNormal = tangVec1.CrossProduct(tangVec2).Normalize();
            }
            else
            {
                surfaceNormal = tangVec2.CrossProduct(tangVec1).Normalize();
            }
        }

        public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots,
          List<int> pKnotMultiplicities)
        {
            rKnots.Clear();
            pKnotMultiplicities?.Clear();

            if (SwapUVFlag) {
                IwSrfParamTypeUtils.Swap(ref eSurfParam);
            }

            // The revolution direction has only its two end knots, each with multiplicity 1.
            if (eSurfParam == IwSrfParamType.UDirection) {
                rKnots.Add(StartAngleInDegrees);
                rKnots.Add(EndAngleInDegrees);

                if (pKnotMultiplicities != null) {
                    pKnotMultiplicities.Add(1);
                    pKnotMultiplicities.Add(1);
                }
            } else {
                // The generator's knots are returned as they are, in the curve's own parameters.
                m_pGenCurve.GetKnots(rKnots, pKnotMultiplicities);
            }

        }

        public override bool SameGeometryWith(IwSurface otherSurface,
              double distTol,
              out double maxDistanceBetween,
              out bool oppositeOrientation)
        {
            maxDistanceBetween = 0.0;
            oppositeOrientation = false;

            // The same instance is equal by reference, with zero distance and the same
            // orientation.
            if (this == otherSurface) {
                maxDistanceBetween = 0.0;
                oppositeOrientation = false;
                return true;
            }

            if (otherSurface is not IwSurfOfRevolution surf) { return false; }

            var thisZrevVec = Position.ZAxis;
            var otherZrevVec = surf.Position.ZAxis;

            /* RULE: 
                Two surfaces are equal if:
                    - the revolution vectors are parallel/antiparallel and colinear
                    - the generator curves are equal (their derivatives may be opposite if orientation is opposite)
             */

            // Check colinearity of the revolution points.
            IwGeometryUtilities.LinePointDistance(
                    Position.Origin, thisZrevVec, surf.Position.Origin, out maxDistanceBetween);
            // Each origin is checked against the other surface's axis line, since a point near one
            // line does not by itself make the lines collinear.
            if (maxDistanceBetween > distTol) { return false; }

            // Check colinearity of the revolution points.
            IwGeometryUtilities.LinePointDistance(
                    surf.Position.Origin, otherZrevVec, Position.Origin, out maxDistanceBetween);
            if (maxDistanceBetween > distTol) { return false; }

            // Check for parallelism
            if (!thisZrevVec.IsParallelTo(otherZrevVec, 0.01)) { return false; }

            // now create a copy of the generator curve. Align it with the "this" rev curve.
            var myFullDomain = new IwPeriodicUVDomain(new IwVector2d(0.0, m_pGenCurve.NaturalInterval.Min),
                    new IwVector2d(360.0, m_pGenCurve.NaturalInterval.Max), null, null);
            // Full, unswapped and not inside-out copies, so trims and flags do not affect the
            // comparison of section curves.
            var myClonedSurface = new IwSurfOfRevolution(
                    m_pGenCurve, Position.Origin, Position.XAxis, Position.YAxis, myFullDomain, false, false);

            // create a copy of surf and align it as well
            var othrFullDomain = new IwPeriodicUVDomain(new IwVector2d(0.0, surf.m_pGenCurve.NaturalInterval.Min),
                    new IwVector2d(360.0, surf.m_pGenCurve.NaturalInterval.Max), null, null);
            var othrClonedSurface = new IwSurfOfRevolution(surf.m_pGenCurve, surf.Position.Origin,
                surf.Position.XAxis, surf.Position.YAxis, othrFullDomain, false, false);
            // One cutting plane through this axis, with normal XAxis, is used for both surfaces so
            // their sections can be compared.
            var planeScan = new IwPlane(Position.Origin, Position.XAxis);

            Span<bool> uvSwapped = stackalloc bool[2] { false, false };

            // Two surfaces equal iff they have same generator curve (their derivatives may be opposite), 
            //and rev vectors are parallel and colinear

            // intersection from the 2 surfaces with orientation
            var thisSectionCurves = new List<IwCurve>();
            myClonedSurface.GlobalSurfaceIntersect(myClonedSurface.NaturalUVDomain, planeScan,
                planeScan.NaturalUVDomain, uvSwapped, distTol, IwMath.DegreesToRadians(0.01), thisSectionCurves);

            var otherSectionCurves = new List<IwCurve>();
            othrClonedSurface.GlobalSurfaceIntersect(othrClonedSurface.NaturalUVDomain, planeScan,
                    planeScan.NaturalUVDomain, uvSwapped, distTol, IwMath.DegreesToRadians(0.01), otherSectionCurves);
                        
            // if number of curves is different, return false
            if (thisSectionCurves.Count != otherSectionCurves.Count) { return false; }

            foreach (var curve in thisSectionCurves)
            {
                bool hasAMatch = false;
                for (int j = 0; j < otherSectionCurves.Count; j++)
                {
                    var curve2 = otherSectionCurves[j];
                    using var pooled = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
                    curve.GlobalCoincidenceChecker(curve.NaturalInterval, curve2, curve2.NaturalInterval,
                            distTol, out bool _, solutions);
                    // if paths coincide
                    if (solutions.Any(s => s.m_eSolutionType == IwSolutionType.RangeOfValues))
                    {
                        hasAMatch = true;
                        // A matched curve is removed so that no curve of the other surface can
                        // match two curves of this one.
                        otherSectionCurves.RemoveAt(j);
                        break;
                    }
                }

                // couldn't find match with original boundary, revolution surface isn't the same returns false
                if (hasAMatch == false) { return false; }
            }

            var zAxisAngle = VectorAngleUtils.GetUnsignedAngleDegreesTo(Position.XAxis, surf.Position.XAxis, thisZrevVec);
            // Angles just under a full turn fold to near zero: 359.995 becomes -0.005.
            zAxisAngle -= zAxisAngle > 359.99 ? 360.0 : 0;

            // curve isn't needed anymore, get uv from u/vDomain 
            // vs otherU/vDomain and check distance, then check for anyof
            //	anyuvertex and anyvvertex if anyu in otherurange and anyv in othervrange
            var uDomain = (this.SwapUVFlag ? this.PeriodicUVDomain.VInterval : 
                this.PeriodicUVDomain.UInterval).ToNonPeriodic();
            var otherUDomain = (surf.SwapUVFlag ? surf.PeriodicUVDomain.VInterval : 
                surf.PeriodicUVDomain.UInterval).ToNonPeriodic();

            // Same axis direction shifts the other angle range by the offset; opposite direction
            // mirrors it. With an offset of 90 and another range of [0, 45], this gives [90, 135]
            // or [45, 90].
            if (DoubleCompare.Positive(thisZrevVec.Dot(otherZrevVec), 1e-10)) {
                otherUDomain = new IwExtent1d(zAxisAngle + otherUDomain.Min, zAxisAngle + otherUDomain.Max);
            } else {
                otherUDomain = new IwExtent1d(zAxisAngle - otherUDomain.Max, zAxisAngle - otherUDomain.Min);
            }

            // A bound that falls outside [0, 360] is wrapped by one period before the test, and
            // the tests go from least to most strict.
            bool coincides = uDomain.ContainsValueNotOnBoundary((otherUDomain.Min < 0.0) ? (otherUDomain.Min + 360.0) : otherUDomain.Min, 0.01);
            if (!coincides) {
                coincides = uDomain.ContainsValueNotOnBoundary((otherUDomain.Max > 360.0) ? (otherUDomain.Max - 360.0) : otherUDomain.Max, 0.01);
            }
            if (!coincides) {
                coincides = uDomain.IsContainedBy(otherUDomain, 1e-10);
            }

            if (coincides) {
                // Orientation is reported as opposite only when the swap flags differ.
                oppositeOrientation = (SwapUVFlag != surf.SwapUVFlag);
            }
            return coincides;
        }

        public override void GlobalPointSolveSTEP(IwExtent2d crAnalUVDomain,
          IwSolverOperationType eSolverOperation,
          IwVector3d crTestPoint,
          double dDistanceTolerance,
          double? cpdOptTargetDistance,
          IwSolutionRequestedType eSolutionRequested,
          List<IwSolution> rSolutions)
        {
            IwAssert.IsTrue(eSolverOperation == IwSolverOperationType.Minimize || eSolverOperation == IwSolverOperationType.Maximize ||
                   eSolverOperation == IwSolverOperationType.Normalize || eSolverOperation == IwSolverOperationType.Intersect);

            // This surface's own domain and generator interval are changed to match the given
            // domain before solving.
            AdjustSTEPUVDomain(crAnalUVDomain);

            var natUVDom = NaturalUVDomain;
            GlobalPointSolve(natUVDom, eSolverOperation, crTestPoint, dDistanceTolerance,
                cpdOptTargetDistance, eSolutionRequested, rSolutions);

            if (rSolutions.Count == 0) { return; }

            var iVSize = crAnalUVDomain.DiagonalVector;
            // Closeness tolerance grows with the domain size: a domain of 360 by 10 gives 0.001 *
            // 371 = 0.371.
            double tolerance = 0.001 * (1.0 + iVSize.x + iVSize.y);
            int polePointsCount = 0;
            int seamPointsCount = 0;

            for (int rlIndex = 0; rlIndex < rSolutions.Count; rlIndex++)
            {
                var vEvaluationPt = new IwVector3d();

                var topSolution = rSolutions[rlIndex];
                var tSoVec = new IwVector2d(topSolution.m_vStart[0], topSolution.m_vStart[1]);
                EvaluatePoint(tSoVec, out vEvaluationPt);
                var uv = new IwVector2d();
                IwLocationType eLoc;

                var stepUVDomain = new IwPeriodicUVDomain(crAnalUVDomain);
                // Each solution is mapped back into the given domain and tagged as interior, seam
                // or pole.
                STEPInversion(stepUVDomain, vEvaluationPt, dDistanceTolerance, out uv, out eLoc);
                topSolution.m_vStart[0] = uv.x;
                topSolution.m_vStart[1] = uv.y;
                rSolutions[rlIndex] = topSolution;
                if (eLoc == IwLocationType.Interior) {
                    continue;
                }

                if (eLoc == IwLocationType.Pole) {
                    ++polePointsCount;
                } else if (eLoc == IwLocationType.UVSeam) {
                    ++seamPointsCount;
                }

                // Compared only with earlier solutions, so the first of two coincident points
                // keeps its value and the later one is moved.
                for (int i = 0; i < rlIndex; i++)
                {
                    var prevSol = rSolutions[i];
                    var prevSolUV = new IwVector2d(prevSol.m_vStart[0], prevSol.m_vStart[1]);
                    if (uv.DistanceBetween(prevSolUV) > tolerance) {
                        continue;
                    }

                    switch (eLoc)
                    {
                        // If it coincides with a pole or seam, go to the seam/pole max domain.
                        case IwLocationType.USeam:
                            topSolution.m_vStart[0] = 360.0;
                            break;
                        case IwLocationType.VSeam:
                            topSolution.m_vStart[1] = crAnalUVDomain.Max.y;
                            break;
                        case IwLocationType.UVSeam:
                            if (seamPointsCount > 2) { topSolution.m_vStart[0] = 360.0; }
                            // An odd count of seam points leaves this point as it is, and the next
                            // earlier solution is checked.
                            if (seamPointsCount % 2 != 0) {
                                continue;
                            }

                            topSolution.m_vStart[1] = crAnalUVDomain.Max.y;
                            break;
                        case IwLocationType.Pole:
                            if (polePointsCount == 2) {
                                topSolution.m_vStart[0] = crAnalUVDomain.Max.x;
                            } else if (polePointsCount > 2) {
                                // Distribute multiple points at a pole evenly
                                double stepValue = iVSize.x / (rSolutions.Count - 1);
                                topSolution.m_vStart[0] = crAnalUVDomain.Min.x + (stepValue * (polePointsCount - 2));
                            }
                            break;
                    }
                }

                // Written back, because topSolution is a copy of the list entry.
                rSolutions[rlIndex] = topSolution;
            }
        }

        public override bool IsPointOnSurface(in IwVector3d testPt, in IwExtent2d domain,
                 double distTol, double angleTolDegrees, bool checkOnlyDomain = false) {
            // Inverts against the surface's own periodic domain; the domain argument is not used.
            STEPInversion(PeriodicUVDomain, testPt, distTol, out IwVector2d uv,
                    out _);

            var uvOnDomain = PeriodicUVDomain.ContainsPoint2d(uv, angleTolDegrees);
            // The uv must be inside the domain and also evaluate back to the test point within
            // distTol.
            return uvOnDomain && VectorCompare.Equal(EvaluatePoint(uv), testPt, distTol);
        }

        /// <summary>
        /// The surface is bounded when its generator curve is bounded
        /// </summary>
        public override bool IsBounded() { return m_pGenCurve.IsBounded; }

        public void RotationAboutAxisZ(double dAngleDeg, out IwSurfOfRevolution rpNewSurf) {

            IwCurve newGenCircle;
            CreateGeneratorFromAngle(dAngleDeg, out newGenCircle);
            var auxRot = new IwAxis2Placement(false);
            auxRot.RotateAboutAxisAtPointDegrees(dAngleDeg, m_vPosition.Origin, m_vPosition.ZAxis);
            var new2Pos = new IwAxis2Placement(false);
            m_vPosition.TransformAxis2Placement(auxRot, ref new2Pos);
            // The rotated generator is stored as its NURBS form, with the same domain and flags as
            // this surface; the constructor takes the domain unswapped.
            rpNewSurf = new IwSurfOfRevolution((IwCurve)newGenCircle.GetNURBS(true),
                new2Pos.Origin, new2Pos.XAxis, new2Pos.YAxis, SwapUVFlag ? m_vAnalUVDomain.GetWithSwappedUV() : m_vAnalUVDomain, SwapUVFlag, m_insideOut);
        }

        public override void SplitAt(double dParam, IwSrfParamType eSurfParam, out IwSurface rpLeftSurface, out IwSurface rpRightSurface) {
            rpLeftSurface = null;
            rpRightSurface = null;

            if ((eSurfParam == IwSrfParamType.UDirection) != SwapUVFlag) {
                // Only the generator direction can be split; both outputs stay null for the angle
                // direction (U, or V when swapped).
                IwAssert.Fails("Not implemented yet");
                return;
            }

            m_pGenCurve.Copy(out var firstHalfCurve);
            firstHalfCurve.CreateBySplitCurve(dParam, out var secondHalfCurve);

            // Each half keeps the full angle range, its own curve interval and this surface's swap.
            var splittedRevSurf = new IwCurve[2] { firstHalfCurve, secondHalfCurve }.Select(
                    c => new IwSurfOfRevolution(c, m_vPosition.Origin, m_vPosition.XAxis, m_vPosition.YAxis,
                        new IwPeriodicUVDomain(
                            new IwVector2d(StartAngleInDegrees, c.STEPInterval.Min),
                            new IwVector2d(EndAngleInDegrees, c.STEPInterval.Max), null, null), SwapUVFlag, m_insideOut)).ToArray();
            rpLeftSurface = splittedRevSurf[0];
            rpRightSurface = splittedRevSurf[1];

        }

        /// <summary>
        /// Swaps the U and V parameter directions of the surface.
        /// </summary>
        public override void SwapUV() {
            using var _ = new EditScoper(this);
            SwapUVFlag = !SwapUVFlag;
            // The flag and the domain order must change together, or the accessors pick the wrong
            // sides.
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
        }

        public virtual void TransformPointToStartPlane(IwVector3d crPointToTransform, out IwVector3d rTransformedPoint,
            out int rlNumAngles, Span<double> adAnglesDeg) {
            var surfOfRevPeriodicUVDomain = PeriodicUVDomain;
            TransformPointToStartPlane(surfOfRevPeriodicUVDomain, crPointToTransform, out rTransformedPoint,
                out rlNumAngles, adAnglesDeg, true);
        }

        protected override void TransformImpl(IwAxis2Placement rotateNMove,
              IwVector3d? optScale)
        {
            m_pGenCurve.Transform(rotateNMove, optScale);

            // Without a scale only the geometry moves and the domain is kept; with a scale the
            // generator's interval is copied into the generator side of the domain.
            if (optScale == null)
            {
                return;
            }

            var myNewInterval = m_pGenCurve.NaturalInterval;
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval( SwapUVFlag ? 0 : 1, myNewInterval.Min, myNewInterval.Max);
        }

        /// <summary>
        /// Reverse the angle direction (U, or V when swapped) with a rigid body transformation
        /// </summary>
        private void ReverseUDirection() {
            m_insideOut = !m_insideOut;

            // Sum of the angle bounds: a range of [30, 90] gives a rotation of 120 degrees,
            // applied together with the inside-out flip.
            double prevBox = EndAngleInDegrees + StartAngleInDegrees;

            var tTotOne = IwAxis2Placement.Translation(-m_vPosition.Origin);
            var tRo = IwAxis2Placement.Rotation(prevBox, m_vPosition.ZAxis);
            var tTotTwo = IwAxis2Placement.Translation(m_vPosition.Origin);

            var tTot = tTotOne.TransformAxis2Placement(tRo).TransformAxis2Placement(tTotTwo);
            // The frame and the generator are turned by the same transform, so the surface is only
            // reparameterised.
            m_vPosition = m_vPosition.TransformAxis2Placement(tTot);

            m_pGenCurve.Transform(tTot);
        }

        /// <summary>
        /// Reverse the generator direction (V, or U when swapped) with a rigid body transformation
        /// </summary>
        protected void ReverseVDirection() {
            m_pGenCurve.ReverseParameterization();

            // The generator side of the domain is refreshed from the reversed curve's interval.
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval( SwapUVFlag ? 0 : 1, m_pGenCurve.NaturalInterval.Min, m_pGenCurve.NaturalInterval.Max);
        }

        public override void Reverse(IwSrfParamType surfParam) {
            using var _ = new EditScoper(this); 

            if ((surfParam == IwSrfParamType.UDirection) != SwapUVFlag) {
                ReverseUDirection();
            } else {
                ReverseVDirection();
            }
        }

        public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane) {

            var newOrigin = mirrorPlane.MirrorPoint(m_vPosition.Origin);
            var newXAxis = mirrorPlane.MirrorVector(m_vPosition.XAxis);
            var newYAxis = mirrorPlane.MirrorVector(m_vPosition.YAxis);
            var mirroredGenerCurve = m_pGenCurve.CreateMirrorCurve(mirrorPlane);

            // After the curve is mirrored, the curve may change orientation but the revolution
            // angles do not
            var periodicUVDomain = PeriodicUVDomain;
            // Mirroring the curve can reverse its parameter, but the angle range is kept as it
            // was.
            var udom = SwapUVFlag ? periodicUVDomain.VInterval : periodicUVDomain.UInterval;

            var mirroredVKnot = new IwPeriodicExtent1d(mirroredGenerCurve.NaturalInterval);
            var surfParsDomain = new IwPeriodicUVDomain(udom, mirroredVKnot);
            return new IwSurfOfRevolution(mirroredGenerCurve, newOrigin, newXAxis, newYAxis, surfParsDomain, SwapUVFlag,
                    InsideOutFlag);
        }

        /// <summary>
        /// Trim with the UV surface domain <paramref name="trimDomain"/> both sides of the revolving surface.
        /// These parametes will be cut from the parameter space of the surface and therefore the surface domain
        /// will become smaller
        /// </summary>
        /// <param name="trimDomain">Domain of the surface that will be cut</param>
        public override void TrimWithDomain(IwExtent2d trimDomain) {
            var natUVDomain = NaturalUVDomain;
            // The trim must lie within the current natural domain.
            if (!trimDomain.IsContainedBy(in natUVDomain, 1e-10)) {
                IwAssert.Fails();
            }
            // A trim covering the whole domain changes nothing.
            if (natUVDomain.IsContainedBy(in trimDomain, 1e-10)) {
                return;
            }
            
            using var _ = new EditScoper(this);

            var crExtent2dMin = trimDomain.Min;
            var crExtent2dMax = trimDomain.Max;

            m_vAnalUVDomain = m_vAnalUVDomain.GetWithMinMax(crExtent2dMin, crExtent2dMax);

            // The generator interval is the side that is not the angle: x when swapped, y
            // otherwise.
            var crNewSTEPInterval = SwapUVFlag ?
                new IwExtent1d(crExtent2dMin.x, crExtent2dMax.x) :
                new IwExtent1d(crExtent2dMin.y, crExtent2dMax.y);
            m_pGenCurve.AdjustSTEPInterval(crNewSTEPInterval);
        }

        public override void CalculateContinuities(IwSrfParamType surfParam, out IwContinuityType minContinuityInSurfaceKnot, 
            List<IwContinuityType> continuitiesAtKnots) {
            if (SwapUVFlag) {
                IwSrfParamTypeUtils.Swap(ref surfParam);
            }

            if (surfParam == IwSrfParamType.UDirection) {
                // A full turn joins its ends with tangent continuity; a partial turn is only C0
                // there. The value is added once for each end knot.
                minContinuityInSurfaceKnot = (SwapUVFlag ? PeriodicUVDomain.VInterval : PeriodicUVDomain.UInterval).IsFullPeriod ?
                  IwContinuityType.GeometricContinuity1 : IwContinuityType.MathContinuity0;

                continuitiesAtKnots.Add(minContinuityInSurfaceKnot);
                continuitiesAtKnots.Add(minContinuityInSurfaceKnot);
            }
            else {
                m_pGenCurve.CalculateContinuities(out minContinuityInSurfaceKnot, continuitiesAtKnots);
            }
        }

        /// <summary>
        /// Tries to convert the surface into a cone, a sphere or a torus; returns null if none of them fits
        /// </summary>
        public IwAnalyticSurface ToSimplerSurface(double distTol) {

            // Cone is tried first, then sphere, then torus; the first that fits within distTol is
            // returned.
            var shape = ToCone(true, distTol);
            if (shape == null) {
                shape = ToSphere(distTol);
                if (shape == null) {
                    shape = ToTorus(distTol);
                }
            }
            return shape;
        }

        public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false) {
            // Create the generating line.
            var swappableDomain = SwapUVFlag ? domain.GetSwapped() : domain;

            var revDomain = swappableDomain.GetXInterval();
            var startRevAngleRange = swappableDomain.GetYInterval();

            var crossBasis = IwBasis.ForAABB();
            using var _checkoutPoss = ObjectPool.CheckoutList<IwAxis2Placement>(9, out var locPossible);

            // Fills locPossible with the placements of generator copies needed to bound the given
            // angle range.
            GetBoundingCurvesTransfs(revDomain, startRevAngleRange, crossBasis, locPossible);
            using var _pooledReturnEdgeCurve = m_pGenCurve.PooledCopy(out var returnEdgeCurve);

            var overallBBox = new IwExtent3dBuilder();
            IwExtent3d? edgeBbox;
            for (int i = 0; i < locPossible.Count; i++) {
                // Transform with the point position according to the rule in GetBoundingCurvesTransfs 
                var transMatrix = locPossible[i];
                // The same copy is transformed in each pass, so every placement is applied on top
                // of the ones before it.
                returnEdgeCurve.Transform(transMatrix);

                // Select the whole U space, because we have already divided the box
                edgeBbox = returnEdgeCurve.CalculateBoundingBox(startRevAngleRange, tightBBox);
                overallBBox.AddExtent(edgeBbox);
            }

            // The box is the union over all placed copies, with no padding.
            return overallBBox.ToExtent(0.0);
        }

        public override IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox,
            in IwBasis basis) {

            var bBoxExt = new IwPseudoBoxBuilder(basis);
            // Create the generating line.
            var swappableDomain = SwapUVFlag ? domain.GetSwapped() : domain;

            var revDomain = swappableDomain.GetXInterval();
            var rubberVDomain = swappableDomain.GetYInterval();

            using var _checkoutPoss = ObjectPool.CheckoutList<IwAxis2Placement>(9, out var locPossible);

            GetBoundingCurvesTransfs(revDomain, rubberVDomain, basis, locPossible);

            using var _pooledReturnEdgeCurve = m_pGenCurve.PooledCopy(out var returnEdgeCurve);

            IwPseudoBox? edgepseudo;
            for (int i = 0; i < locPossible.Count; i++) {
                var transMatrix = locPossible[i];
                returnEdgeCurve.Transform(transMatrix);

                // Select the whole U space, because we have already divided the box
                edgepseudo = returnEdgeCurve.CalculatePseudoBox(rubberVDomain, tightBBox, basis);
                bBoxExt.AddAlignedBox(in edgepseudo);
            }

            return bBoxExt.ToPseudoBox(0.0);
        }

        public override int GetDegree(IwSrfParamType surfParam) {
            // The revolution direction has degree 2; the generator direction takes the curve's
            // degree, and the swap flag picks which is which.
            return (surfParam == IwSrfParamType.UDirection) ?
                 (SwapUVFlag ? m_pGenCurve.Degree : 2) :
                 (SwapUVFlag ? 2 : m_pGenCurve.Degree);
        }

        #region serialization
        /// <summary>
        /// Writes the fields needed to regenerate this instance.
        /// </summary>
        /// <param name="writer">Output Destination</param>
        /// <param name="opts">Serialization options</param>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts) {
            base.WriteFields(writer, opts);

            // Write the arguments that were passed into the class constructor
            writer.WriteReference( m_pGenCurve, ERefType.eOwner);
            // The write order must match ReadFields exactly: curve reference, planarity flag,
            // inside-out flag, domain.
            writer.Write(m_bPlanarGenerator);
            writer.Write(m_insideOut);
            SerializationUtilities.Write(writer, m_vAnalUVDomain);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts) {
            base.ReadFields(reader, opts);
            // The curve may be resolved later, through _setGenCurve, and not in this call.
            reader.ReadReference(this, _setGenCurve);
            m_bPlanarGenerator = reader.ReadBoolean();
            m_insideOut = reader.ReadBoolean();
            m_vAnalUVDomain = SerializationUtilities.ReadPeriodicUVDomain(reader);
        }

        public override SerializationType ObjectType() { return SerializationType.eSurfOfRevolution; }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts) {
            return new IwSurfOfRevolution().Init(reader, opts);
        }

        /// <summary>
        /// Leaves every field unset; Init fills them through ReadFields.
        /// </summary>
        IwSurfOfRevolution() { } // Purely for serialization purposes
        #endregion
    }
}
