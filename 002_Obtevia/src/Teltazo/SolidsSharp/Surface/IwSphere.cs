using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Class to define a canonical sphere.
    /// </summary>
    public partial class IwSphere : IwAnalyticSurface
    {
        private double m_dRadius;	        //Radius
        private bool m_bInsideOut;		//True if inside of sphere is material
        protected IwPeriodicUVDomain m_vAnalUVDomain;
        #region IWSAPI constructor

        /// <summary>
        /// Constructor for a spherical surface based on parameters.
        /// </summary>
        /// <param name="crOrigin">The origin point for the sphere.</param>
        /// <param name="crXAxis">Direction of the u parameter.</param>
        /// <param name="crYAxis">Direction of the v parameter.</param>
        /// <param name="crAnalUVDomain">Define domain of the spherical,
        /// with latitude from -90 degrees to 90 degrees and longitude from 0 to 360 degrees.</param>
        /// <param name="dRadius">The radius of the sphere.</param>
        /// <param name="bSwapUV">True if UVParameters were swapped</param>
        /// <param name="bInsideOut">False means the sphere defines the volume <em>inside</em> the sphere, while 
        /// true means defining the volume <em>outside</em> of the sphere.</param>
        public IwSphere(IwVector3d crOrigin, IwVector3d crXAxis, IwVector3d crYAxis, 
            IwPeriodicUVDomain crAnalUVDomain, double dRadius, bool bSwapUV = false, bool bInsideOut = false)
            : base(crOrigin, crXAxis, crYAxis, bSwapUV)
        {
            // Longitude must lie within 0..360 and latitude within −90..90 before the domain is
            // built with a 360 period on the longitude.
            IwAssert.IsTrue(crAnalUVDomain.Min.x >= 0 && crAnalUVDomain.Max.x <= 360);
            IwAssert.IsTrue(crAnalUVDomain.Min.y >= -90 && crAnalUVDomain.Max.y <= 90);
            m_vAnalUVDomain = new IwPeriodicUVDomain(crAnalUVDomain.Min, crAnalUVDomain.Max, 360);

            SwapUVFlag = bSwapUV;
            m_vPosition.SetCanonical(crOrigin, crXAxis, crYAxis);
            m_dRadius = dRadius;
            m_bInsideOut = bInsideOut;
            // The domain is built in canonical longitude/latitude order and swapped only at the
            // end.
            if (SwapUVFlag)
            {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
        }
        #endregion

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="crSource">The source surface</param>
        public IwSphere(IwSphere crSource)
            : base(crSource)
        {
            m_dRadius = crSource.m_dRadius;
            m_bInsideOut = crSource.m_bInsideOut;
            m_vAnalUVDomain = crSource.m_vAnalUVDomain;
        }

        #region IIwBase Methods

        /// <summary>
        /// Returns the natural domain of this object in the sense of a B-spline. This is also
        /// a bounded domain, even if the actual surface is e.g. periodic or non-trimmed.
        /// </summary>
        public override IwExtent2d NaturalUVDomain => m_vAnalUVDomain.ConvertToExtent2d();

        /// <summary>
        /// Returns the periodic domain of the surface.
        /// </summary>
        public override IwPeriodicUVDomain PeriodicUVDomain => m_vAnalUVDomain;

        /// <summary>
        /// Sphere's U and V parameterization is of degree 2.
        /// </summary>
        /// <param name="eSurfParam">Surface parameter to query.</param>
        /// <returns>Always returns 2.</returns>
        public override int GetDegree(IwSrfParamType eSurfParam)
        {
            return 2;
        }

        /// <summary>
        /// Trims the surface down to the given u, v parameter domain.
        /// <p class="disclaimer"><b>Note:</b> Once a surface has been trimmed, its trim curves cannot be 
        /// redefined or undone.</p>
        /// </summary>
        /// <param name="trimUVDomain">New parameter surface domain.</param>
        public override void TrimWithDomain(IwExtent2d trimUVDomain)
        {
            using var _ = new EditScoper(this);
            // The 360 period goes on the longitude axis, which is v when u and v are swapped.
            var canUVDomain = SwapUVFlag ? new IwPeriodicUVDomain(trimUVDomain, null, 360) :
                new IwPeriodicUVDomain(trimUVDomain, 360, null);
            m_vAnalUVDomain = canUVDomain;
        }

        /// <summary>
        /// Adjusts the range of the STEP application domain by adjusting the canonical interval only.
        /// The quality of the found NURBS representation may vary.
        /// </summary>
        /// <param name="newSTEPUVDomain">New parameter u,v range.</param>
        public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain)
        {
            TrimWithDomain(newSTEPUVDomain);
        }

        #endregion

        #region IIwObject Methods

        /// <summary>
        /// Create a clone of this object.
        /// </summary>
        /// <param name="opts"></param>
        /// <returns>A clone of this object.</returns>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = default)
        {
            return new IwSphere(this);
        }

        #endregion

        #region IWSAPI static creators

        /// <summary>
        /// Create a canonical sphere from a set of geometric parameters.
        /// </summary>
        /// <param name="placement">The position of the sphere.</param>
        /// <param name="radius">Radius of the sphere.</param>
        /// <returns>A new IwSphere object.</returns>
        public static IwSphere CreateCanonical(in IwAxis2Placement placement, double radius)
        {
            IwPeriodicUVDomain canUVDomain = new(new IwVector2d(0, -90), new IwVector2d(360, 90));
            var origin = placement.Origin;
            return new IwSphere(origin, placement.XAxis, placement.YAxis, canUVDomain, radius, false, false);
        }
        #endregion

        public override bool SameGeometryWith(IwSurface otherSurface, double distTol,
            out double maxDistanceBetween, out bool oppositeOrientation)
        {
            if (ReferenceEquals(this, otherSurface))
            {
                maxDistanceBetween = 0;
                oppositeOrientation = false;
                return true;
            }

            if (otherSurface is not IwSphere sphere)
            {
                maxDistanceBetween = 0;
                oppositeOrientation = false;
                return false;
            }

            // The origin distance plus the radius difference bounds how far matching points of the
            // two spheres can lie apart. It is zero only for coincident spheres.
            maxDistanceBetween = Position.Origin.DistanceBetween(sphere.Position.Origin) + 
                                 Math.Abs(Radius - sphere.Radius);
            if (!DoubleCompare.Zero(maxDistanceBetween, distTol))
            {
                oppositeOrientation = false;
                return false;
            }

            // Each of the four flags reverses the normal once. An even number of set flags means
            // both spheres face the same way.
            oppositeOrientation = SwapUVFlag ^ InsideOutFlag ^ sphere.SwapUVFlag ^ sphere.InsideOutFlag;
            return true;
        }


        #region private methods

        /// <summary>
        ///  Reverse the Uparameter
        /// </summary>
        private void ReverseUDirection()
        {  // Method: Spin the surface about the canonical Z-axis by the natural U parametric 
            //interval so that the left side, in increasing U of the canonical surface now occupies the what 
            //was the right side of the old surface.         

            //Invert the inside-outedness flag
            m_bInsideOut = !m_bInsideOut;

            //Calculate the rotation angle from the natural U parameter interval
            double dNewCenterOfRotation = m_vAnalUVDomain.Max.x + m_vAnalUVDomain.Min.x;

            //Rotate the position vectors and set them on the surface
            IwAxis2Placement vMoveForRotation = IwAxis2Placement.Translation(-m_vPosition.Origin);
            // The rotation angle is the sum of the longitude bounds. Example: a domain of 30..90
            // rotates by 120, so the old range maps onto itself in reverse.
            IwAxis2Placement vRotation = IwAxis2Placement.Rotation(dNewCenterOfRotation, m_vPosition.ZAxis);
            IwAxis2Placement vMoveBack = IwAxis2Placement.Translation(m_vPosition.Origin);

            // The origin is translated to zero, rotated about Z, then moved back. Changing the
            // order would rotate about the world origin.
            m_vPosition = ((m_vPosition.TransformAxis2Placement(vMoveForRotation)).
                           TransformAxis2Placement(vRotation)).TransformAxis2Placement(vMoveBack);
        }

        /// <summary>
        /// Reverse the V direction of our parameter range
        /// </summary>
        private void ReverseVDirection(bool assert)
        {
            //Method: Spin the surface about the canonical X-axis by 180 degrees so that the top
            // of the canonical surface now becomes the bottom of the surface.

            //Invert the inside-outedness flag
            m_bInsideOut = !m_bInsideOut;

            //Rotate the surface
            m_vPosition.SetCanonical(m_vPosition.Origin, m_vPosition.XAxis, -m_vPosition.YAxis);

            //Correct the Parameter-Space (Make it roughly as it was)
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(1,
                -m_vAnalUVDomain.Max.y, -m_vAnalUVDomain.Min.y);

            if (assert)
                IwAssert.Fails("V interval of the sphere was changed during Reverse");
        }

        #endregion

        #region IIwSurface members

        /// <summary>
        /// Reverses the u or v direction of the surface, as defined by parameter eSurfaceParam.
        /// </summary>
        /// <param name="surfParam">Which surface direction to reverse.</param>
        public override void Reverse(IwSrfParamType surfParam)
        {
            using var _ = new EditScoper(this);
            if (surfParam == IwSrfParamType.UDirection)
            {
                ReverseUDirection();
            }
            else
            {
                ReverseVDirection(true);
            }
        }

        /// <summary>
        /// Create a new surface which is the mirror of the former surface object. Keep in mind, that knot and
        /// parameter vectors are kept, so the parametrization is only mirrored. Orientation of the underlying
        /// geometry is preserved.
        /// </summary>
        /// <param name="mirrorPlane">The plane according to which the surface is mirrored.</param>
        public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
        {
            //Mirror the position vectors
            var mirroredPos = mirrorPlane.MirrorPoint(m_vPosition.Origin);
            var mirroredXAxis = mirrorPlane.MirrorVector(m_vPosition.XAxis);
            var mirroredYAxis = mirrorPlane.MirrorVector(m_vPosition.YAxis);
            

            //Negate the latitude interval of the mirrored surface, passed in unswapped order
            IwPeriodicUVDomain mirroredUV = !SwapUVFlag
                ? new IwPeriodicUVDomain(PeriodicUVDomain.UInterval,
                    new IwPeriodicExtent1d(-PeriodicUVDomain.VInterval.Max, -PeriodicUVDomain.VInterval.Min))
                : new IwPeriodicUVDomain(PeriodicUVDomain.VInterval,
                    new IwPeriodicExtent1d(-PeriodicUVDomain.UInterval.Max, -PeriodicUVDomain.UInterval.Min));

            return new IwSphere(mirroredPos, mirroredXAxis, mirroredYAxis, mirroredUV, Radius, SwapUVFlag, InsideOutFlag);
        }

        /// <summary>
        /// Creates new surfaces which are offset surfaces from the input surface.
        /// </summary>
        /// <param name="dSignedOffsetDistance">Signed distance of the offset, positive in
        /// the direction of the surface normal.</param>
        /// <param name="dApproximationTolerance">Tolerance that the created surface should
        /// resolve model creation issues in.</param>
        /// <param name="rOffsetSurfaces">List of offset surfaces.</param>
        public override void CreateOffsetSurface(double dSignedOffsetDistance, double dApproximationTolerance,
            System.Collections.Generic.List<IwSurface> rOffsetSurfaces)
        {
            rOffsetSurfaces.Clear();
            IwSrfParamType paramType = IwSrfParamType.UDirection;
            var natUV = NaturalUVDomain;
            double startParam = natUV.Min.x;
            double endParam = m_vAnalUVDomain.Max.x;

            if (SwapUVFlag)
            {
                paramType = IwSrfParamType.VDirection;
                startParam = natUV.Min.y;
                endParam = m_vAnalUVDomain.Max.y;
                // Swapping u and v reverses the normal, so the signed offset is flipped to stay
                // along the actual normal.
                dSignedOffsetDistance *= -1;
            }

            // An inside-out sphere has its normal pointing inward, so a positive offset shrinks
            // the radius.
            if (InsideOutFlag)
                dSignedOffsetDistance *= -1;

            IwCurve lCurve = null;
            // The iso curve at the start parameter is a meridian circle. Its revolution about the
            // Z axis rebuilds the sphere.
            using var _ = PooledCreateIsoParametricCurve(paramType, startParam, dApproximationTolerance/1000, out lCurve);
            var profileCurve = (IwCircle)lCurve;
            IwAxis2Placement arcPosition = profileCurve.Position;
            double arcRadius = profileCurve.Radius;
            double arcStartParam = profileCurve.NaturalInterval.Min;
            double arcEndParam = profileCurve.NaturalInterval.Max;

            //Offset profileCurve
            arcRadius += dSignedOffsetDistance;

            // An offset that collapses the sphere to about a point, or inverts it, returns with
            // the list left empty.
            if (Math.Abs(arcRadius) < dApproximationTolerance) {
                return;
            }

            if (arcRadius < 0.0) {
                return;
            }
                       
            
            IwBSplineCurve profilePointer = IwBSplineCurve.CreateCircleSegment(3, arcPosition, arcRadius, arcStartParam, arcEndParam, IwNurbCircleParam.Quadric);
            IwVector3d axis = m_vPosition.ZAxis;
            // The profile is revolved through the longitude span, so the B-spline covers the
            // same longitude range as the sphere.
            IwBSplineSurface surfacePointer = IwBSplineSurface.CreateSurfOfRevolution(profilePointer, m_vPosition.Origin, axis, endParam - startParam);

            if (SwapUVFlag) {
                surfacePointer.SwapUV();
            }
            // The offset surface takes this sphere's parameter domain, so the two can be evaluated
            // at the same (u, v).
            surfacePointer.Reparameterize(natUV);

            rOffsetSurfaces.Add(surfacePointer);
        }

        /// <summary>
        /// Constructs a silhouette curve in either 3d space or in the parameter space of the analytic surface.
        /// </summary>
        /// <param name="crUVDomain">The domain of the silhouette. If necessary, the curve 
        /// will be clipped to this domain.</param>
        /// <param name="crEyePointOrViewVector">Eye point or view vector defining the view onto the surface.</param>
        /// <param name="bPerspective">Flag if the eyepoint defines a central or parallel projection.</param>
        /// <param name="cpdOpt3DApproximationTol">Improvement tolerance on the parameter space silhouette.</param>
        /// <param name="cpdOptAngleTolRadians">Tolerance for topology creation.</param>
        /// <param name="pOpt3DSilhouetteCurves">The silhouette curve(s) in 3d space.</param>
        /// <param name="pOptUVSilhouetteCurves">The silhouette curve(s) in u,v space.</param>
        public override void CreateSilhouetteCurves(IwExtent2d crUVDomain, IwVector3d crEyePointOrViewVector,
            bool bPerspective, double? cpdOpt3DApproximationTol, double? cpdOptAngleTolRadians, System.Collections.Generic.List<IwCurve> pOpt3DSilhouetteCurves,
            System.Collections.Generic.List<IwCurve> pOptUVSilhouetteCurves)
        {
            //Central projections are handled by the base class
            if (bPerspective)
            {
                // Central projections are delegated to the base class.
                base.CreateSilhouetteCurves(crUVDomain, crEyePointOrViewVector, bPerspective, cpdOpt3DApproximationTol, cpdOptAngleTolRadians, pOpt3DSilhouetteCurves, pOptUVSilhouetteCurves);
                return;
            }

            //Calculate the chord height
            double dChordHeight = Radius * 1e-05;
            if (cpdOpt3DApproximationTol.HasValue)
            {
                dChordHeight = cpdOpt3DApproximationTol.Value;
            }

            //Construct a coordinate system from the view direction vector with the x-axis sharing the same u,v direction
            //as the xaxis of the surface
            IwVector3d vXAxis = m_vPosition.XAxis;
            IwVector3d vView = crEyePointOrViewVector;
            vView.Unitize();
            // The circle's plane is spanned by two unit vectors perpendicular to the view. A
            // parallel projection sees that great circle as the outline.
            vView.MakeUnitOrthoVectors(vXAxis, out _, out var yBasis, out var zBasis);
            IwAxis2Placement vBasis = new IwAxis2Placement(false);
            // The profile is placed at the sphere's origin in that perpendicular plane.
            vBasis.SetCanonical(m_vPosition.Origin, yBasis, zBasis);

            //Create the Great Circle profile as a circle about the view direction in 3d
            IwBSplineCurve pProfile = IwBSplineCurve.CreateCircleSegment(3, vBasis, Radius, 0, 360, IwNurbCircleParam.Quadric);
            IwAssert.NotNull(pProfile);

            //Trim and Clip the Great Circle silhouette curve, we dont care about its parameterization, we drop it down
            IwExtent1d profileInterval = pProfile.NaturalInterval;

            System.Collections.Generic.List<IwCurve> pUVSilhouette = new System.Collections.Generic.List<IwCurve>();
            // The 3D great circle is dropped into parameter space and clipped to the domain. This
            // can produce several pieces.
            DropAndTrimCurve(crUVDomain, pProfile, profileInterval, dChordHeight, out var dCurveMin,
                out var dCurveMax, pUVSilhouette);

            if (pOpt3DSilhouetteCurves != null)
            {
                pOpt3DSilhouetteCurves.Clear();

                foreach (var pUVSilhouetteCurve in pUVSilhouette)
                {
                    // Each clipped parameter-space piece is lifted back to 3D.
                    LiftCurve(crUVDomain, pUVSilhouetteCurve, pUVSilhouetteCurve.NaturalInterval, dChordHeight, out _, 
                              out var pLift, true);
                    IwAssert.NotNull(pLift);
                    pOpt3DSilhouetteCurves.Add(pLift);
                }
            }

            if (pOptUVSilhouetteCurves != null)
            {
                pOptUVSilhouetteCurves.Clear();
                for (int i = 0; i < pUVSilhouette.Count; i++)
                {
                    var pUVSilhouetteCurve = pUVSilhouette[i];
                    pOptUVSilhouetteCurves.Add(pUVSilhouetteCurve);
                }
                // The curves are handed to the caller, and the local list is then emptied.
                pUVSilhouette.Clear();
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Get the defining data of a canonical sphere.
        /// </summary>
        /// <param name="rOrigin">Placement of the sphere.</param>
        /// <param name="rdRadius">The spheres radius.</param>
        public void GetCanonical(ref IwAxis2Placement rOrigin, out double rdRadius)
        {
            rOrigin = m_vPosition;
            rdRadius = m_dRadius;
        }

        /// <summary>
        /// Radius of the sphere.
        /// </summary>
        public double Radius => m_dRadius;

        /// <summary>
        /// This returns the lower latitude bound of the domain, taken from whichever axis holds
        /// latitude.
        /// </summary>
        public double GetStartAngleDegFromNorthPole()
        {
            return SwapUVFlag ? m_vAnalUVDomain.Min.x : m_vAnalUVDomain.Min.y;
        }

        public double GetEndAngleDegFromNorthPole()
        {
            return SwapUVFlag ? m_vAnalUVDomain.Max.x : m_vAnalUVDomain.Max.y;
        }

        /// <summary>
        /// The trimmed periodic domain of the surface as an unbounded extent.
        /// </summary>
        public override IwExtent2d PeriodicUVDomainUnbounded =>
            new IwExtent2d(m_vAnalUVDomain.TrimMin, m_vAnalUVDomain.TrimMax, false);

        /// <summary>
        /// Returns the full sphere domain, starting at the current start longitude.
        /// </summary>
        public override IwExtent2d GetUnboundDomain()
        {
            // The full sphere domain runs 360 degrees from the current start longitude. Example: a
            // start of 30 gives 30..390.
            double startLongitude = SwapUVFlag ? NaturalUVDomain.GetYInterval().Min : NaturalUVDomain.GetXInterval().Min;
            var unboundDomain = new IwExtent2d(new IwVector2d(startLongitude, -90), new IwVector2d(360 + startLongitude, 90), false);
            return SwapUVFlag ? unboundDomain.GetSwapped() : unboundDomain;
        }

        /// <summary>
        /// Swaps the u and v parameters of the surface.
        /// </summary>
        public override void SwapUV()
        {
            using var _ = new EditScoper(this);
            // Both the domain and the flag are flipped in the same edit scope, so they stay
            // consistent.
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            SwapUVFlag = !SwapUVFlag;
        }

        /// <summary>
        /// Applies the scale of a transformation to the radius.
        /// </summary>
        /// <param name="rotateNMove">Rotation and translation.</param>
        /// <param name="optScale">Optional scale.</param>
        protected override void TransformImpl(IwAxis2Placement rotateNMove, IwVector3d? optScale)
        {
            if (!optScale.HasValue)
            {
                return;
            }
            // Only the x component of the scale is applied to the radius.
            m_dRadius *= optScale.Value.x;
        }


        #endregion
        #region private methods

        /// <summary>
        /// Given another surface, try and coalesce our two parameter domains on this and the other surface,
        /// Our UV-space (m_vAnalUVDomain) changes slightly to accommodate for the intersection curve but it does not 
        /// pass through both surface.
        /// </summary>
        /// <param name="surface">The 'other' surface</param>
        /// <returns>True if successful.</returns>
        public override bool UnionCoincidenceDomains(IwSurface surface)
        {
            IwSphere thisObj = this;
            
            //Works for SPHERE-SPHERE only
            if (surface is not IwSphere other)
            {
                return base.UnionCoincidenceDomains(surface);
            }

            double surfOverlapTol = Math.Abs(other.Radius - Radius) + other.Position.Origin.DistanceBetween(
                Position.Origin);

            // This keeps a small nonzero tolerance so that identical spheres still get usable
            // domain calculations.
            if (DoubleCompare.Zero(surfOverlapTol, 1.0e-10))
            {
                surfOverlapTol = 1.0e-10;
            }


            //Calculate the new domains
            var analUvDomain = CalculateNewDomain(thisObj, other, surfOverlapTol);
            // Both domains are computed before either is assigned, so the second calculation still
            // sees the unchanged first sphere.
            var other_AnalUVDomain = CalculateNewDomain(other, thisObj, surfOverlapTol);

            // Both surfaces are opened for editing because both domains are replaced.
            using var edits1 = new EditScoper(this, false);
            using var edits2 = new EditScoper(other, false);
            m_vAnalUVDomain = analUvDomain;
            other.m_vAnalUVDomain = other_AnalUVDomain;

            return true;
        }

        /// <summary>
        /// Adjust STEP underlying B-Spline to the natural boundaries.
        /// </summary>
        /// <param name="crNewSTEPUVDomain">New STEP interval in 2d.</param>
        public override void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain)
        {
            using var _ = new EditScoper(this);
            // As in TrimWithDomain, the period is placed on whichever axis holds the longitude.
            var canUVDomain = SwapUVFlag ? new IwPeriodicUVDomain(crNewSTEPUVDomain.ConvertToExtent2d(), null, 360) : 
                new IwPeriodicUVDomain(crNewSTEPUVDomain.ConvertToExtent2d(), 360, null);
            m_vAnalUVDomain = canUVDomain;
        }

        /// <summary>
        /// Invert the canonical surface and the surface.
        /// </summary>
        public override bool InsideOutFlag
        {
            get => m_bInsideOut;
            set
            {
                if (m_bInsideOut != value)
                {
                    using var _ = new EditScoper(this);
                    m_bInsideOut = value;
                    // Turning the sphere inside out also inverts the longitude interval, so the
                    // parameter rectangle keeps matching the surface.
                    var uv_Interval = SwapUVFlag ? m_vAnalUVDomain.VInterval : m_vAnalUVDomain.UInterval;
                    IwPeriodicExtent1d invertedInterval = uv_Interval.GetInvertedInterval();
                    m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(SwapUVFlag ? 1 : 0, invertedInterval);
                }
            }
        }

        /// <summary>
        /// Do the inversion in parameter space (in UV-space)
        /// </summary>
        /// <param name="crAnalUVDomain">The analytic UV domain.</param>
        /// <param name="crPointOnSurf">Supposed point on this surface, will be transformed to the canonical surface.</param>
        /// <param name="d3DTolerance">3D tolerance for the point to be 'on this surface'.</param>
        /// <param name="rdAnalUVParameter">The UV parameter that was found.</param>
        /// <param name="reLocation">Flag if the solution is on a boundary, see IwLocationType.</param>
        public override void STEPInversion(IwPeriodicUVDomain crAnalUVDomain, IwVector3d crPointOnSurf,
           double d3DTolerance, out IwVector2d rdAnalUVParameter, out IwLocationType reLocation)
        {
            //A canonical sphere cannot maintain a relative position.
            //This causes some inversion problems.
            //The inversion does not give accurate results in some cases. Specifically when the surface is containing 
            //two poles of the sphere primitive.
            reLocation = IwLocationType.Interior;

            //Canonical inversion
            var uvPair = CalculateRawUV(crPointOnSurf, 1e-05);

            //v is simple
            var v = uvPair.v;

            //u can be undefined at poles, default for u is min boundary
            if (!uvPair.u.HasValue) //At the pole
            {
                // At a pole the longitude is undefined, so the domain minimum is used and the
                // location is flagged as a pole.
                rdAnalUVParameter.x = SwapUVFlag ? crAnalUVDomain.Min.y : crAnalUVDomain.Min.x;
                reLocation = IwLocationType.Pole;
            }
            else
            {
                rdAnalUVParameter.x = uvPair.u.Value;
            }
            rdAnalUVParameter.y = v;

            
            // The raw result is in longitude/latitude order and is swapped to match the surface
            // parameters.
            if (SwapUVFlag)
            {
                (rdAnalUVParameter.x, rdAnalUVParameter.y) = (rdAnalUVParameter.y, rdAnalUVParameter.x);
            }
        }
        #endregion

        #region IGeometry Methods

        /// <summary>
        /// Write this surface to a binary object file.
        /// </summary>
        /// <param name="writer">IW object file writer object.</param>
        /// <param name="opts">Serialization options.</param>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The field order here must match ReadFields exactly.
            base.WriteFields(writer, opts);
            writer.Write(m_dRadius);
            writer.Write(m_bInsideOut);
            SerializationUtilities.Write(writer, in m_vAnalUVDomain);
        }

        /// <summary>
        /// Read this surface from a binary object file.
        /// </summary>
        /// <param name="reader">IW object file reader object.</param>
        /// <param name="opts">Serialization options.</param>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            // The fields are read in the order WriteFields writes them: radius, inside-out flag,
            // then domain.
            base.ReadFields(reader, in opts);
            m_dRadius = reader.ReadDouble();
            m_bInsideOut = reader.ReadBoolean();
            m_vAnalUVDomain = SerializationUtilities.ReadPeriodicUVDomain(reader);
        }

        /// <summary>
        /// The exact type of this object.
        /// </summary>
        /// <returns></returns>
        public override SerializationType ObjectType() => SerializationType.eSphere;

        /// <summary>
        /// Invoked by the static creator Read() of IwObject when it initializes this object
        /// from a file storage.
        /// </summary>
        private IwSphere()
            : base()
        {
        }

        /// <summary>
        /// Only used by IwObject to read concrete instances of IwObject from persistent state.
        /// <para>External callers should use one of the provided static builders of IwObject instead.</para>
        /// </summary>
        /// <param name="reader">State object to facilitate format-dependent read implementation.</param>
        /// <param name="opts">serialization options</param>
        /// <returns>The object that was read in</returns>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
            => new IwSphere().Init(reader, opts);
        #endregion

        #region Global
        #region PARAMETER_INTERVAL

        /// <summary>
        /// Determines if a given value is contained in a given parameter interval [Imin,Imax].
        /// If it is, the value itself is the only candidate, otherwise both interval bounds are candidates.
        /// </summary>
        /// <param name="rayUorV">Point rayU the circle in u or v direction</param>
        /// <param name="interval">Parameter Interval to fit points to</param>
        /// <param name="nbCandidates">Resulting number of Diq values.</param>
        /// <param name="candidates">Resulting points. Needs to be array of dimension 2.</param>
        internal static void diq(double rayUorV, in IwPeriodicExtent1d interval, out int nbCandidates, Span<double> candidates)
        {
            // If the ray parameter lies inside the interval, it is the only candidate. Otherwise
            // the extremum along this direction lies on one of the two bounds.
            if (interval.ContainsValue(rayUorV, 1e-10))
            {
                candidates[0] = rayUorV;
                nbCandidates = 1;
            }
            else
            {
                candidates[0] = interval.Min;
                candidates[1] = interval.Max;
                nbCandidates = 2;
            }
        }


        private struct bb
        {
            public IwSphere dul;
            public double dist;
            public IwVector3d extremaPt;
        }
        /// <summary>
        /// dis()  - calculates the extrema point along the iso parametric curve at the given parameter
        /// </summary>
        /// <param name="srfDir">Direction of the iso parametric curve</param>
        /// <param name="param">Circle parameter value</param>
        /// <param name="dir">direction to be maximized</param>
        /// <param name="uvDomain">Canonical domain</param>
        /// <param name="extremaCandidates">Array to store the extrema candidates in 3D</param>
        /// <param name="extremum">Stores most extreme point. Holds extremalPoint and maximum dot product between dir and
        ///                   calculated extremal evaluation pt.</param>
        private void dis(IwSrfParamType srfDir, double param, in IwVector3d dir, in IwExtent2d uvDomain, 
            Span<IwVector3d> extremaCandidates, ref bb extremum)
        {
            using var _ = this.PooledCreateIsoParametricCurve(srfDir, param, 1e-10, out var isocurve, uvDomain);
            // A degenerate iso curve, such as a meridian taken at a pole, is a single point. Only
            // its start point is tested.
            if (isocurve.IsDegenerate())
            {
                double dotProduct = isocurve.StartPoint.Dot(dir);
                // Ties replace the stored point, because the comparison is strict less-than.
                if (dotProduct < extremum.dist) { return; }
                extremum.dist = dotProduct;
                extremum.extremaPt = isocurve.StartPoint;
                return;
            }

            var profileCurve = isocurve as IwCircle;
            //Calculate the ExtremaCandidatePoints, this covers the sample points 
            IwGeometryUtilities.ExtremaCandidatePointsOfCircularArc(
                 profileCurve.Position.Origin, profileCurve.Position.XAxis, profileCurve.Position.YAxis, profileCurve.Radius,
                 profileCurve.NaturalInterval, dir,
                 out var extremalPoints, extremaCandidates);
      
            //Calculate the dotProduct between curve and 'direction'
            for (int i = 0; i < extremalPoints; i++)
            {
                var dotProduct = extremaCandidates[i].Dot(dir);
                if (dotProduct < extremum.dist) { continue; }
                extremum.dist = dotProduct;
                extremum.extremaPt = extremaCandidates[i];
            }
        }



        #endregion
        #endregion
        #region IIwSurface members

        /// <summary>
        /// Checks whether the given parameter lies at a pole of the sphere.
        /// </summary>
        public override bool IsSingularity(IwVector2d uv, double distTol, out IwSrfParamType singularDirection)
        {
            // A sphere contains a singularity for a fixed u, v parameter of +90 or -90 because the boundary for 
            // the parameters is a closed loop at either extrema.
            singularDirection = SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            double vAngle = SwapUVFlag ? uv.x : uv.y;
            // At latitude ±90 cos is 0. The tolerance is divided by the radius, since the distance
            // from the axis is R·cos(latitude). Example: R = 100 and distTol = 0.01 accept cos
            // values within 1e-4.
            return DoubleCompare.Zero(Math.Cos(IwMath.DegreesToRadians(vAngle)), distTol / Radius);
        }

        /// <summary>
        /// Returns the C0, C1 or C2 continuity of the surface at the specific parameter <paramref name="eSurfParam"/>. The methods returns the minimum continuity
        /// at the outer iso parametric lines of the surface. For instance, the minimum parameter line of a B-spline surface may be Math 1, but the intersects with other
        /// parameter lines may result in a discontinuity at that location. Such discontinuities would also be returned by this method.<br/>
        /// If there are no inner knots, the minimum continuity is simply MathC1And2.<br/> If the surface intervals ar not natural splines, the outer parameter lines are
        /// treated like inner knots, meaning, the reMinContinuityInSurfaceKnot is minimum SurfaceC1Towards.
        /// </summary>
        /// <param name="eSurfParam">Which direction to calculate continuity in</param>
        /// <param name="reMinContinuityInSurfaceKnot">The internal minimal continuity referencing the underlying B-Spline, without considering the
        /// continuity of the geometry (i.e. if the geometry representation is stricter).</param>
        /// <param name="rContinuitiesAtKnots">A per-knot list of continuities. There is one element in ‘rContinuitiesAtKnots’ for each distinct built-in knot
        /// at which the inner continuities are checked.<br/>
        ///  For instance a 3rd order surface with internal knot vector [0 0 0 0 0.5 1 1 1 1], it's the parameter values 0, 0.5 and 1 are checked for continuity.<br/>
        /// If there are discontinuities, the continuity last class has continuity "lower than the order".</param>
        public override void CalculateContinuities(IwSrfParamType eSurfParam,
            out IwContinuityType reMinContinuityInSurfaceKnot, System.Collections.Generic.List<IwContinuityType> rContinuitiesAtKnots)
        {
            // A side is reported discontinuous when the domain stops short of the full 0..360
            // longitude or −90..90 latitude. Two entries are always added, one for each end.
            reMinContinuityInSurfaceKnot = IwContinuityType.MathContinuity1And2;
            if (eSurfParam == IwSrfParamType.UDirection)
            {
                if (NaturalUVDomain.Min.x > 0.0)
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                    reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
                }
                else
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.MathContinuity1And2);
                }

                if (NaturalUVDomain.Max.x < 360.0)
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                    reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
                }
                else
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.MathContinuity1And2);
                }
            }
            else
            {
                if (NaturalUVDomain.Min.y > -90.0)
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                    reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
                }
                else
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.MathContinuity1And2);
                }

                if (NaturalUVDomain.Max.y < 90.0)
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                    reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
                }
                else
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.MathContinuity1And2);
                }
            }

        }

        /// <summary>
        /// Calculates a bounding box that surrounds the surface within the given parameter domain.
        /// </summary>
        /// <param name="domain">The parameter domain of the inversion.</param>
        /// <param name="tightBBox">Flag if only the parameter rectangle should be returned or also geometry bases.</param>
        /// <returns>The Bounding box in object space</returns>
        public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
        {
            var iwExtent3dBuilder = new IwExtent3dBuilder();
            Span<IwVector3d> candidates = stackalloc IwVector3d[2];

            // For each axis, the two extreme points along it bound the box along that axis.
            Span<IwVector3d> boundingBoxBasis = stackalloc[] { IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ };

            foreach (var eachVectorInTheBoundingBoxBasis in boundingBoxBasis)
            {
                ExtremaPoints(eachVectorInTheBoundingBoxBasis, domain, candidates);
                iwExtent3dBuilder.AddPoint(candidates[0]);
                iwExtent3dBuilder.AddPoint(candidates[1]);
            }
            return iwExtent3dBuilder.ToExtent();
        }
        
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox, in IwBasis basis)
        {
            var iwPseudoBoxBuilder = new IwPseudoBoxBuilder(basis);
            Span<IwVector3d> candidates = stackalloc IwVector3d[2];

            // The same extremum search is run along each basis vector of the pseudo box.
            foreach (var eachBasisVec in basis.Enumerate())
            {
                ExtremaPoints(eachBasisVec, domain, candidates);
                iwPseudoBoxBuilder.AddPoint(candidates[0]);
                iwPseudoBoxBuilder.AddPoint(candidates[1]);
            }
            return iwPseudoBoxBuilder.ToPseudoBox();
        }

        private IwVector3d ExtremaPoint(IwExtent2d uvDomain, double rayU, double rayV, in IwVector3d dir,
          in IwPeriodicExtent1d uInterval, in IwPeriodicExtent1d vInterval)
        {

            //Calculate Diq point
            Span<double> diqPt_uArray = stackalloc double[2];
            Span<double> diqPt_vArray = stackalloc double[2];
            diq(rayU, uInterval, out var nbCandidates_u, diqPt_uArray);
            diq(rayV, vInterval, out var nbCandidates_v, diqPt_vArray);

            //Special case: Both candidates have only one value
            if (nbCandidates_u == 1 && nbCandidates_v == 1)
            {
                // When both ray parameters lie inside the domain, the unconstrained extremum is on
                // the surface and is evaluated directly.
                return EvaluatePoint(SwapUVFlag ? new(diqPt_vArray[0], diqPt_uArray[0]) : new(diqPt_uArray[0], diqPt_vArray[0]));
            }

            //Init id point with smallest distance
            bb BB;
            BB.dul = this;
            // This starts near the lowest double value, so the first candidate's dot product
            // always replaces it.
            BB.dist = -1.7976931348623158E+307;
            BB.extremaPt = IwVector3d.Zero;

            //Init buffer for evaluation points
            Span<IwVector3d> extremaCandidates = stackalloc IwVector3d[3];

            IwSrfParamType u = SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;//=False->U, True->V
            IwSrfParamType v = SwapUVFlag ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;//=False->V, True->U

            // dis works in canonical order, so the domain is swapped back to longitude/latitude
            // first.
            if (SwapUVFlag)
            {
                uvDomain = uvDomain.GetSwapped();
            }

            // Each boundary candidate iso curve is searched. Only the first nbCandidates entries
            // were set by diq, but both are visited.
            foreach (var eachParam in diqPt_uArray)
            {
                dis(u, eachParam, dir, uvDomain, extremaCandidates, ref BB );
            }


            foreach (var eachParam in diqPt_vArray)
            {
                dis(v, eachParam, dir, uvDomain, extremaCandidates, ref BB);
            }

            return BB.extremaPt;
        }

        /// <summary>
        /// Computes the u and v grid parameters used to tessellate the sphere.
        /// </summary>
        /// <param name="pTolerances">Angle, chord height and side length tolerances of the tessellation.</param>
        /// <param name="uGridKnots">stores parameters uGridKnot, output of the tessellation method.</param>
        /// <param name="vGridKnots">stores parameters vGridKnot, output of the teesellation method.</param>
        internal override void ComputeGridKnots(TessellationTolerances pTolerances, List<double> uGridKnots, List<double> vGridKnots)
        {
            double angleTolInRadians = pTolerances.AngleInRadians;
            double chordHeight = pTolerances.ChordHeight;
            // A zero angle tolerance means no angle limit. The huge value makes Math.Min below
            // always pick the chord-based angle instead.
            double angleTolDegree = angleTolInRadians == 0.0 ? 1.7976931348623158E+307 : angleTolInRadians * 180.0 / Math.PI;
            double radius = m_dRadius;
            // A chord height above the radius would push the acos argument below −1 and give NaN.
            // Setting it to zero makes the next lines treat the chord limit as absent.
            if (chordHeight > radius)
            {
                chordHeight = 0.0;
            }

            // The chord of height h on a circle of radius r spans the angle 2·acos((r − h) / r).
            // This value is in radians until the next line converts it, despite its name. For r =
            // 10 and h = 0.1: acos(0.99) ≈ 0.1415, so the angle is ≈ 0.283 rad ≈ 16.2 degrees.
            double angleTolDegreeForChord = 2.0 * Math.Acos((radius - chordHeight) / radius);
            // A zero chord height likewise disables the chord limit. If both limits are disabled,
            // minDegrees is huge and each direction gets a single division.
            double angleTolDegreeForChordDegree = chordHeight == 0.0 ? 1.7976931348623158E+307 : angleTolDegreeForChord * 180.0 / Math.PI;

            //Caution!<This class is generic for any canonical surface>, hence we are interested in the span of the
            //canonical interval and not the natural interval. If the orientation is switched we still get the 
            //correct canonical span by calculating u as the default direction and v as a column for us to invert
            //for this edge case. 
            double spanOfX = NaturalUVDomain.DiagonalVector.x;
            double spanOfY = NaturalUVDomain.DiagonalVector.y;


            // Spans are compared against the canonical longitude/latitude, so they are crossed
            // back when the parameters are swapped. The division counts are crossed again before
            // sampling the natural intervals.
            if (SwapUVFlag)
            {
                //Cross the canonical U, V spans when we have flipped orientation of the canonical interval
                (spanOfY, spanOfX) = (spanOfX, spanOfY);
            }

            double minDegrees = Math.Min(angleTolDegree, angleTolDegreeForChordDegree);
            // Example: a 360 degree span with a 16.2 degree limit gives ceil(22.2) = 23 divisions.
            int numDivisionsInU = (int)(Math.Ceiling(spanOfX / minDegrees));
            int numDivisonsInV = (int)(Math.Ceiling(spanOfY / minDegrees));

            //No side length tolerances given
            if (pTolerances.MaximumSideLength3D == 0.0 && pTolerances.MinimumSideLength3D == 0.0 &&
               pTolerances.MinimumSideLengthRatioUV == 0.0)
            {
                if (SwapUVFlag) { (numDivisionsInU, numDivisonsInV) = (numDivisonsInV, numDivisionsInU); }
                NaturalUVDomain.GetXInterval().SampleIntervalUniformly(numDivisionsInU, uGridKnots);
                NaturalUVDomain.GetYInterval().SampleIntervalUniformly(numDivisonsInV, vGridKnots);
                return;
            }

            double deltaDivisionInV = spanOfY / numDivisonsInV;
            double deltaDivisionInU = spanOfX / numDivisionsInU;

            var beginPt = this.EvaluatePoint(NaturalUVDomain.Min);

            var pt_nextDivision_justU = this.EvaluatePoint(SwapUVFlag ? 
                new IwVector2d(NaturalUVDomain.Min.x, NaturalUVDomain.Min.y + deltaDivisionInU):
                new IwVector2d(NaturalUVDomain.Min.x + deltaDivisionInU, NaturalUVDomain.Min.y));


            var pt_nextDivision_justV = this.EvaluatePoint(SwapUVFlag ?
                new IwVector2d(NaturalUVDomain.Min.x + deltaDivisionInV, NaturalUVDomain.Min.y) :
                new IwVector2d(NaturalUVDomain.Min.x, NaturalUVDomain.Min.y + deltaDivisionInV));

            double length_nextDivision_justU = beginPt.DistanceBetween(pt_nextDivision_justU);
            double length_nextDivision_justV = beginPt.DistanceBetween(pt_nextDivision_justV);

            double maxLength = pTolerances.MaximumSideLength3D == 0.0
                ? length_nextDivision_justU : pTolerances.MaximumSideLength3D;
            double clampedLength_u = Math.Max(pTolerances.MinimumSideLength3D, Math.Min(maxLength, length_nextDivision_justU));
            double clampedLength_v;

            // When the side length was clamped, the parametric step is scaled by the same ratio.
            // Example: a step of 10 degrees giving 2.0 units, clamped to 1.0, becomes 5 degrees,
            // which doubles the division count.
            if (clampedLength_u != length_nextDivision_justU)
            {
                //Test a division first
                var divInU = deltaDivisionInU * clampedLength_u / length_nextDivision_justU;

                //Divide and if it gets too big, go back to the original one
                numDivisionsInU = (int)Math.Ceiling(spanOfX / divInU);
            }

            // The V side length is measured from the same start point, one V step along.
            length_nextDivision_justV = beginPt.DistanceBetween(pt_nextDivision_justV);
            maxLength = pTolerances.MaximumSideLength3D == 0.0 ? length_nextDivision_justV : pTolerances.MaximumSideLength3D;
            clampedLength_v = Math.Max(pTolerances.MinimumSideLength3D, Math.Min(maxLength, length_nextDivision_justV));

            if (clampedLength_v != length_nextDivision_justV)
            {
                //Test a division first
                var divInV = deltaDivisionInV * clampedLength_v / length_nextDivision_justV;

                //Divide and if it gets too big, go back to the original one
                numDivisonsInV = (int)Math.Ceiling(spanOfY / divInV);
            }

            if (pTolerances.MinimumSideLengthRatioUV != 0.0)
            {

                // The ratio caps the division count in both directions. Example: a ratio of 0.25
                // allows at most 4 divisions.
                var uv_integralergebnis = (int)(1.0 / pTolerances.MinimumSideLengthRatioUV);
                numDivisionsInU = Math.Min(numDivisionsInU, uv_integralergebnis);
                numDivisonsInV = Math.Min(numDivisonsInV, uv_integralergebnis);

            }

            if (SwapUVFlag) { (numDivisionsInU, numDivisonsInV) = (numDivisonsInV, numDivisionsInU); }

            NaturalUVDomain.GetXInterval().SampleIntervalUniformly(numDivisionsInU, uGridKnots);
            NaturalUVDomain.GetYInterval().SampleIntervalUniformly(numDivisonsInV, vGridKnots);
        }

        #endregion
    }
}
