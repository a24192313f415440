using System;
using System.Collections.Generic;
using System.Numerics;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// This class represents a 3d bounded cone or a cylinder. 
    /// It is defined by the u and v interval of its periodic domain, radii, height, and angle.
    /// <br/><br/><c>IwCone</c> objects are instantiated and appended to a model with 
    /// <see cref="Teltazo.SolidsSharp.Core.IwModel">IwModel</see>::<see cref="Teltazo.SolidsSharp.Core.IwModel.CreateAnalyticSurface(IwExtent2d, IwAnalyticSurface.AnalyticSurfaceCreationDelegate&lt;IwCone&gt;)">CreateAnalyticSurface( IwPeriodicUVDomain, AnalyticSurfaceCreationDelegate)</see>
    /// or 
    /// <see cref="Teltazo.SolidsSharp.Core.IwModel">IwModel</see>::<see cref="Teltazo.SolidsSharp.Core.IwModel.CreateAnalyticSurface(AnalyticSurfaceCreationDelegate{IwCone})" >CreateAnalyticSurface( IwUVParamRangeBuilder, Callback)</see><br/>
    /// </summary>
    public partial class IwCone : IwAnalyticSurface
    {
        /// <summary>
        /// radius of cone at bottom. 0 &lt; Bottom radius &lt;= Top radius
        /// </summary>
        protected double m_dBotRadius;
        /// <summary>
        /// semi angle in degrees 0 &lt; =SemiAngle &lt; =90
        /// </summary>
        public double SemiAngle { get; private set; }
        /// <summary>
        /// normals pointing out or in
        /// </summary>
        protected bool m_insideOut;
        /// <summary>
        /// The periodic UV Domain of the <see cref="IwCone"/>
        /// </summary>
        protected IwPeriodicUVDomain m_vAnalUVDomain;
        /// <summary>
        /// Constructs a cone IwCone with provided origin, X and Y axes. Region is provided as "radius" and "angle".
        /// <para/>
        /// The u-direction travels along the the base of the cone and represents angle, swept about the Z-axis (normal).
        /// The v-direction runs along the "radius" direction and represents distance.
        /// <para/>
        /// <br/>
        /// Infinite (not finite) SW original data may require the application to use a large number as a finite representation.
        /// <para/>
        /// </summary>
        /// <param name="crOrigin">origin in xyz space</param>
        /// <param name="crXAxis">x axis in xyz space</param>
        /// <param name="crYAxis">y axis in xyz space</param>
        /// <param name="dBotRadius">radius of the base of the cone</param>
        /// <param name="dSemiAngle">Semi-angle defines angle of taper</param>
        /// <param name="bSwapUV">swap UV during construction.</param>
        /// <param name="insideOutFlag">by default normals point outwards from surface, 
        /// set to true to have them point inwards</param>
        public IwCone(IwVector3d crOrigin,
                      IwVector3d crXAxis,
                      IwVector3d crYAxis,
                      double dBotRadius,
                      double dSemiAngle,
                      bool bSwapUV = false,
                      bool insideOutFlag = false)
        {
            SwapUVFlag = bSwapUV;
            m_vPosition.SetCanonical(in crOrigin, in crXAxis, in crYAxis);
            m_dBotRadius = dBotRadius;
            SemiAngle = dSemiAngle;
            m_insideOut = insideOutFlag;
            // The asserted range excludes 90 degrees, where tan would be infinite in the normal
            // and the radius formulas.
            IwAssert.IsTrue(dSemiAngle >= 0.0 && dSemiAngle < 90.0);
            // The angle spans a full period of 360. The height spans the fixed symmetric bound,
            // because this form takes no height.
            m_vAnalUVDomain = new IwPeriodicUVDomain(
                new IwPeriodicExtent1d(0.0, 360.0, 360.0),
                new IwPeriodicExtent1d(-1.234567e+06, 1.234567e+06));
            // The domain is stored in swapped order so that x and y always match the parameter
            // order seen by callers.
            if (SwapUVFlag)
            {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
        }

        /// <summary>
        /// Constructs a cone IwCone with provided origin, X and Y axes. Region is provided as "start angle",
        /// "end angle", "radii" and "height".
        /// <para/>
        /// The u-direction encircles the cone about the Z-axis (normal) and represents angle.
        /// The v-direction travels along the height of the cone and represents distance.
        /// <para/>
        /// <br/>
        /// Infinite (not finite) SW original data may require the application to use a large number as a finite representation.
        /// <para/>
        /// </summary>
        /// <param name="crOrigin">origin in xyz space</param>
        /// <param name="crXAxis">x axis in xyz space</param>
        /// <param name="crYAxis">y axis in xyz space</param>
        /// <param name="dBotRadius">radius of bottom of cone</param> 
        /// <param name="dTopRadius">radius of top of cone</param> 
        /// <param name="dStartAngle">angle about surface normal (Z-axis)</param>
        /// <param name="dEndAngle">angle about surface normal (Z-axis)</param>
        /// <param name="dHeight">height in mm of cone</param> 
        /// <param name="bSwapUV">swap UV during construction.</param>
        /// <param name="insideOutFlag">by default normals point outwards from surface, 
        /// set to true to have them point inwards</param>
        public IwCone(IwVector3d crOrigin,
                      IwVector3d crXAxis,
                      IwVector3d crYAxis,
                      double dBotRadius,
                      double dTopRadius,
                      double dStartAngle,
                      double dEndAngle,
                      double dHeight,
                      bool bSwapUV = false,
                      bool insideOutFlag = false)
        {
            SwapUVFlag = bSwapUV;
            m_vPosition.SetCanonical(in crOrigin, in crXAxis, in crYAxis);
            m_dBotRadius = dBotRadius;
            m_insideOut = insideOutFlag;
            SemiAngle = 0.0;
            // The semi-angle comes from the change in radius over the height. For example, bottom
            // 2, top 5 and height 3 give atan2(3, 3) = 45 degrees.
            var dRadiiDelta = dTopRadius - dBotRadius;
            // Radii that differ by less than 1e-10 are kept as an exact cylinder with SemiAngle 0,
            // so that IsCylinder's test holds.
            if (Math.Abs(dRadiiDelta) > 1.0e-10)
            {
                // Atan2 keeps the sign of the radius change, so a top radius smaller than the
                // bottom gives a negative SemiAngle.
                SemiAngle = IwMath.RadiansToDegrees(Math.Atan2(dRadiiDelta, dHeight));
            }
            m_vAnalUVDomain = new IwPeriodicUVDomain(
                new IwPeriodicExtent1d(dStartAngle, dEndAngle, 360.0),
                new IwPeriodicExtent1d(0.0, dHeight));

            if (SwapUVFlag)
            {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
        }

        /// <summary>
        /// Constructs a cone IwCone with provided origin Axis placement and top and bottom radii.
        /// <para/>
        /// The u-direction encircles the cone about the Z-axis (normal) and represents angle.
        /// The v-direction travels along the height of the cone and represents distance.
        /// <para/>
        /// <br/>
        /// Infinte (not finite) SW original data may require the application to use a large number as a finite representation.
        /// <para/>
        /// </summary>
        /// <param name="crOrigin">origin in xyz space</param>
        /// <param name="crXAxis">x axis in xyz space</param>
        /// <param name="crYAxis">y axis in xyz space</param>
        /// <param name="dBotRadius">radius of bottom of cone</param> 
        /// <param name="dTopRadius">radius of top of cone</param> 
        /// <param name="domain">domain of resulting IwCone surface</param>
        /// <param name="bSwapUV">swap UV during construction.</param>
        /// <param name="insideOutFlag">by default normals point outwards from surface, 
        /// set to true to have them point inwards</param>
        public IwCone(IwVector3d crOrigin,
                      IwVector3d crXAxis,
                      IwVector3d crYAxis,
                      double dBotRadius,
                      double dTopRadius,
                      IwPeriodicUVDomain domain,
                      bool bSwapUV = false,
                      bool insideOutFlag = false)
        {
            SwapUVFlag = bSwapUV;
            m_vPosition.SetCanonical(in crOrigin, in crXAxis, in crYAxis);
            m_dBotRadius = dBotRadius;
            m_insideOut = insideOutFlag;
            double c;

            var p_vHeightInterval = domain.VInterval;
            // The height is taken as the length of the supplied v interval, not from a separate
            // argument.
            c = p_vHeightInterval.GetLength();

            SemiAngle = 0.0;
            var b = dTopRadius - dBotRadius;
            if (Math.Abs(b) > 1.0e-10)
            {
                SemiAngle = IwMath.RadiansToDegrees(Math.Atan2(b, c));
            }
            // Only u is made periodic with 360, and only after the height has been read from the
            // unswapped domain.
            m_vAnalUVDomain = new IwPeriodicUVDomain(domain.Min, domain.Max, 360.0, null);
            if (SwapUVFlag)
            {
                m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            }
        }

        /// <summary>
        /// Copy Constructor - Constructs an IwCone with attributes copied from provided <see cref="IwCone"/>.
        /// </summary>
        /// <param name="crCone">Cone to copy.</param>
        public IwCone(IwCone crCone) : base(crCone)
        {
            m_dBotRadius = crCone.m_dBotRadius;
            SemiAngle = crCone.SemiAngle;
            m_insideOut = crCone.m_insideOut;
            m_vAnalUVDomain = crCone.m_vAnalUVDomain;
        }

        /// <summary>
        /// returns 2 for the u direction, and 1 for the v direction (rulings on the surface).
        /// </summary>
        /// <param name="eSurfParam"><c>IwSurface.eUDirection</c> or <c>IwSurface.eVDirection</c></param>
        /// <returns>integer</returns>
        public override int GetDegree(IwSrfParamType eSurfParam)
        {
            // The degree is asked by parameter direction, so when swapped the request is mapped
            // back to the stored order. Degree 2 is the circular direction and 1 is the straight
            // ruling.
            if (SwapUVFlag)
            {
                IwSrfParamTypeUtils.Swap(ref eSurfParam);
            }

            if (eSurfParam == IwSrfParamType.UDirection)
            {
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// This function scales and translates this object such that its natural domain would exactly match the corresponding parameters of the given domain. 
        /// If the given domain has a larger area than the natural domain of this object, this object will be scaled to a smaller size. Similarly, if the 
        /// given domain has a smaller area than the natural domain of this object, this object will be scaled to a larger size.
        /// <para/>
        /// The natural domain of a cylinder is the same as its periodic domain, but cones are more complicated.  The natural v-domain is the full range between 
        /// its top and bottom edges, whereas the natural u-domain is the full 360 degrees.
        /// </summary>
        /// <param name="newSTEPUVDomain">an <see cref="IwExtent2d"/> object</param>
        public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain)
        {
            IwPeriodicUVDomain domain;
            // Only the angular axis of the incoming extent gets a period of 360, on y when the
            // parameters are swapped.
            domain = SwapUVFlag
                    ? new IwPeriodicUVDomain(
                        new IwPeriodicExtent1d(newSTEPUVDomain.Min.x, newSTEPUVDomain.Max.x),
                        new IwPeriodicExtent1d(newSTEPUVDomain.Min.y, newSTEPUVDomain.Max.y, 360.0))
                    : new IwPeriodicUVDomain(
                        new IwPeriodicExtent1d(newSTEPUVDomain.Min.x, newSTEPUVDomain.Max.x, 360.0),
                        new IwPeriodicExtent1d(newSTEPUVDomain.Min.y, newSTEPUVDomain.Max.y));

            AdjustSTEPUVDomain(domain);
        }

        /// <summary>
        /// This function scales and translates this object such that its natural domain would exactly match the corresponding parameters of the given domain. 
        /// If the given domain has a larger area than the natural domain of this object, this object will be scaled to a smaller size. Similarly, if the 
        /// given domain has a smaller area than the natural domain of this object, this object will be scaled to a larger size.<para/>
        /// 
        /// The natural domain of a plane is the same as its periodic domain, but cones are more complicated. The natural v-domain is the full range between 
        /// its top and bottom edges, whereas the natural u-domain is the full 360 degrees.
        /// </summary>
        /// <param name="crNewSTEPUVDomain">a <see cref="IwPeriodicUVDomain"/> object</param>
        public override void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain)
        {
            using var _ = new EditScoper(this);
            // The new domain is taken as given, with periodicity placed on the angular axis for
            // the current swap state.
            m_vAnalUVDomain = new IwPeriodicUVDomain(
                crNewSTEPUVDomain.Min, crNewSTEPUVDomain.Max,
                SwapUVFlag ? null : (double?)360.0,
                SwapUVFlag ? (double?)360.0 : null);
        }

        /// <summary>
        /// Gets the periodic range of all UV-parameter.
        /// <para/>
        /// For a cone, the natural interval value will be the total area of the XY parameters that the cone consumes 
        /// in parameter space. The true interval is the actual trimmed around part of the cone in parameter
        /// space.
        /// </summary>
        public override IwPeriodicUVDomain PeriodicUVDomain
        {
            get { return m_vAnalUVDomain; }
        }

        /// <summary>
        /// The start angle in degrees of the cone.
        /// </summary>
        public double StartAngleInDegrees
        {
            get
            {
                return SwapUVFlag
                        ? m_vAnalUVDomain.Min.y
                        : m_vAnalUVDomain.Min.x;
            }
        }

        /// <summary>
        /// The end angle in degrees of the cone.
        /// </summary>
        public double EndAngleInDegrees
        {
            get
            {
                return SwapUVFlag
                        ? m_vAnalUVDomain.Max.y
                        : m_vAnalUVDomain.Max.x;
            }
        }

        /// <summary>
        /// <c>NaturalUVDomain</c> for Cones. The natural u-domain is the full 360 degrees and the 
        /// natural v-domain is the full range between the top and bottom edges.
        /// </summary>
        public override IwExtent2d NaturalUVDomain
        {
            get { return m_vAnalUVDomain.ConvertToExtent2d(); }
        }

        /// <summary>
        /// Returns the periodic UV domain of the cone, the u or v domain may have infinite entries.
        /// </summary>
        /// <remarks>
        /// Both dimensions of an analytic surface are theoretically infinite.  However, surface operations, such as surface trimming, may only be supported on 
        /// UV-domains that are bounded.  Therefore, this function returns a domain that is larger than the periodic domain.  For periodic surfaces, the area outside 
        /// the periodic domain is a repeat of the area within the periodic domain (this is why the surface is periodic).  
        /// The amount that is added to the periodic domain to create the unbounded domain should be at least the period value of the surface with respect to the given direction.
        /// </remarks>
        public override IwExtent2d PeriodicUVDomainUnbounded
        {
            get
            {
                return new IwExtent2d(m_vAnalUVDomain.TrimMin, m_vAnalUVDomain.TrimMax, false);
            }
        }

        /// <summary>
        /// Get a surface with an unbound domain.
        /// </summary>
        /// <returns></returns>
        public override IwExtent2d GetUnboundDomain()
        {
            // For a cone this is the height at which the radius shrinks to zero,
            // -BottomRadius/tan(SemiAngle). For example, radius 5 at 45 degrees gives -5.
            var yMin = IsCylinder() ? 1.234567e+06 : -BottomRadius / Math.Tan(IwMath.DegreesToRadians(SemiAngle));
            double yMax;
            // A cone is unbounded only on the side away from its apex, from the apex height up to
            // the fixed bound. A cylinder runs between the two opposite fixed bounds.
            if (SemiAngle >= 0.0 && !IsCylinder())
            {
                //cone
                yMax = 1.234567e+06;
            }
            else
            {
                //also applies if IsCylinder()
                yMax = yMin;
                yMin = -1.234567e+06;
            }
            var min = new IwVector2d(StartAngleInDegrees, yMin);
            // The angular extent is always exactly one period starting at the current start angle.
            var max = new IwVector2d(360 + StartAngleInDegrees, yMax);
            var domain = new IwExtent2d(min, max, false);
            return SwapUVFlag ? domain.GetSwapped() : domain;
        }

        /// <summary>
        ///  create a memberwise clone of this instance. 
        /// </summary>
        /// <param name="opts">
        ///  IwObject.CloneOpts objects control which sub-objects are cloned or shared between the source and clone. 
        ///  If no options are supplied, IwObject.CloneOpts.Standard is used.
        /// </param>
        /// <returns>a copy of this instance.</returns>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = default)
        {
            return new IwCone(this);
        }

        /// <summary>
        /// Constructs new instance of <see cref="IwCone"/> using an <see cref="IwAxis2Placement"/> object.
        /// </summary>
        /// <param name="origin">An <see cref="IwAxis2Placement"/> object</param>
        /// <param name="radius">cylinder/cone radius</param>
        /// <param name="semiAngle">A number between[0, 90)</param>
        /// <returns></returns>
        public new static IwCone CreateCanonical(in IwAxis2Placement origin, double radius, double semiAngle)
        {
            IwAssert.IsTrue(semiAngle >= 0.0 && semiAngle < 90.0);
            IwAxis2Placement position = origin;
            return new IwCone(position.Origin, origin.XAxis, origin.YAxis, radius, semiAngle, false, false);
        }

        /// <summary>
        /// is the UV-point passed in at the pole of a sphere or at any other singular point on the graph.
        /// </summary>
        /// <param name="crUVToTest">a <see cref="IwVector2d"/> to test</param>
        /// <param name="distTol">distance between the UV point and pole</param>
        /// <param name="reSingularDirection">the singular <see cref="IwSrfParamType"/> direction is returned</param>
        /// <returns><c>true</c> if the UV-point passed in is at the singular point on the graph</returns>
        public override bool IsSingularity(IwVector2d crUVToTest, double distTol, out IwSrfParamType reSingularDirection)
        {
            // The direction is always reported as the angular one. The singular point is the apex,
            // where every angle meets at one point.
            reSingularDirection = SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            if (IsCylinder()) return false;
            // A point counts as singular when it evaluates to within distTol of the apex. A
            // cylinder has no apex, so it never has a singularity.
            return VectorCompare.Equal(EvaluatePoint(crUVToTest), Vertex().Value, distTol);
        }

        /// <summary>
        /// Indicates if the surface is closed over the given extents.
        /// <para/>
        /// <c>true</c> is returned if the surface is periodic (PeriodicInU() or PeriodicInV() returns true and the specificed extents are greater than the periodic domain)
        /// or if SurfaceClosedOverRange() returns true at any boundary of the given extents.
        /// </summary>
        /// <param name="crUVDomain">A <see cref="IwExtent2d"/>object</param> 
        /// <param name="eSurfParam">a <see cref="IwSrfParamType"/>indicates u or v direction.</param> 
        /// <param name="pdOptTolerance">tolerance to correct problem</param>
        /// <returns>Of type <see cref="System.Boolean"/></returns>
        public override bool IsClosed(IwExtent2d crUVDomain, IwSrfParamType eSurfParam, double? pdOptTolerance)
        {
            var surfParam = SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
            if (eSurfParam == surfParam)
            {
                if (!SwapUVFlag)
                {
                    // The surface is closed around the cone when the requested angular span
                    // reaches the full period. The height direction is never closed.
                    return DoubleCompare.GreaterOrEqual(crUVDomain.DiagonalVector.x, PeriodicUVDomain.UInterval.Period!.Value);
                }

                return DoubleCompare.GreaterOrEqual(crUVDomain.DiagonalVector.y, PeriodicUVDomain.VInterval.Period!.Value);
            }

            return false;
        }

        private void ReverseUDirection()
        {
            // Reversing u changes the side the normals face, so the inside-out flag is toggled
            // together with the frame rotation.
            m_insideOut = !m_insideOut;

            // The rotation angle is the sum of the u limits. The frame is turned by that angle
            // about its own origin, so the reversed u range maps onto the same part of the
            // surface.
            double uMid = m_vAnalUVDomain.Max.x + m_vAnalUVDomain.Min.x;

            // The placement is moved to the world origin, rotated, and moved back, so that the
            // rotation turns about the cone's own axis.
            var toOrigin = IwAxis2Placement.Translation(-m_vPosition.Origin);
            var rotate = IwAxis2Placement.Rotation(uMid, m_vPosition.ZAxis);
            var revert = IwAxis2Placement.Translation(m_vPosition.Origin);
            m_vPosition = m_vPosition.TransformAxis2Placement(toOrigin).TransformAxis2Placement(rotate).TransformAxis2Placement(revert);
        }

        /// <summary>
        /// Reverse the surface parameter. Virtual.
        /// </summary>
        /// <param name="surfParam">indicates which parameter should be reversed.</param>
        public override void Reverse(IwSrfParamType surfParam)
        {
            using var _ = new EditScoper(this); // Recurrent call to EditBegin
            if (surfParam == IwSrfParamType.UDirection)
            {
                ReverseUDirection();
            }
            else
            {
                ReverseVDirection();
            }
        }

        /// <summary>
        /// Create a mirror copy of this surface in the provided plane. Virtual.<para/>
        /// This function creates a mirror copy of this surface located in the plane that is defined by the provided position. 
        /// The plane's XAxis and YAxis define the two axes of symmetry whereas the the origin of the plane will be the origin of the mirrored object.
        /// </summary>
        /// <param name="mirrorPlane"> the origin and x/y axes to define the reflection transform for this surface. </param>
        /// <returns> the newly created surface. </returns>
        public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
        {
            IwAxis2Placement mirror = mirrorPlane;
            var origin = mirror.MirrorPoint(m_vPosition.Origin);
            var xaxis = mirror.MirrorVector(m_vPosition.XAxis);

            var zaxis = mirror.MirrorVector(m_vPosition.ZAxis);
            // A mirror reverses handedness. Y is rebuilt from the mirrored Z and X so that the
            // frame stays right-handed.
            var yaxis = zaxis.CrossProduct(xaxis);

            // Mirroring reverses the sense of the angle, so the angular interval (the stored V when
            // swapped) is inverted. The domain is passed in unswapped order, as the constructor
            // swaps it.
            IwPeriodicExtent1d newUInterval = PeriodicUVDomain.UInterval.GetInvertedInterval();
            var domain = SwapUVFlag
                    ? new IwPeriodicUVDomain(PeriodicUVDomain.VInterval.GetInvertedInterval(), PeriodicUVDomain.UInterval)
                    : new IwPeriodicUVDomain(newUInterval, PeriodicUVDomain.VInterval);

            // The radii are passed rather than SemiAngle, so the new cone recomputes its angle
            // from them over the domain's v length.
            return new IwCone(origin, xaxis, yaxis, BottomRadius, TopRadius, domain, SwapUVFlag, InsideOutFlag);
        }

        /// <summary>
        /// Surface point at u, v, with the included normal vector. Part of Adhoc API. Virtual.
        /// </summary>
        /// <param name="uv">uv parameters of point one wishes to locate</param>
        /// <param name="bUFromLeft">Continuity from left or right.</param>
        /// <param name="bVFromLeft">Continuity from left or right.</param>
        /// <param name="surfacePoint">point</param>
        /// <param name="surfaceNormal">For a cone, the normal is along the cone element of the cone nearest "parameter"</param>
        public override void EvaluateNormal(IwVector2d uv, bool bUFromLeft, bool bVFromLeft, out IwVector3d surfacePoint, out IwVector3d surfaceNormal)
        {
            EvaluatePoint(uv, out surfacePoint);
            // This is the outward normal at angle zero in the local frame. It tilts downward by
            // tan(SemiAngle), so a cylinder gives (1,0,0).
            surfaceNormal = new IwVector3d(1.0, 0.0, -Math.Tan(IwMath.DegreesToRadians(SemiAngle)));
            surfaceNormal.Unitize();

            var param = SwapUVFlag ? uv.y : uv.x;
            // When the surface is inside-out, the angle is mirrored so that the normal follows the
            // reversed angular direction.
            if (m_insideOut)
            {
                param = -param;
            }

            var rotate = IwAxis2Placement.Rotation(param, IwVector3d.UnitZ);

            IwAxis2Placement position = RefPosition;
            surfaceNormal = position.TransformVector(rotate.TransformVector(surfaceNormal));
            // The normal is flipped when exactly one of the swap and inside-out flags is set. When
            // both are set, the two flips cancel.
            if (SwapUVFlag ^ m_insideOut)
            {
                surfaceNormal = -surfaceNormal;
            }
        }

        /// <summary>
        /// Get the data which defines this cone in 3-space as a cylinder or cone.
        /// </summary>
        /// <param name="rOrigin">coordinate system of cone is returned.</param>
        /// <param name="rdRadius">radius of surface of revolution is returned.</param>
        /// <param name="rdSemiAngle">in degrees.</param>
        public void GetCanonical(ref IwAxis2Placement rOrigin, out double rdRadius, out double rdSemiAngle)
        {
            rOrigin = m_vPosition;
            rdRadius = m_dBotRadius;
            rdSemiAngle = SemiAngle;
        }

        /// <summary>
        /// normals pointing out or in
        /// </summary>
        public override bool InsideOutFlag
        {
            get
            {
                return m_insideOut;
            }
            set
            {
                if (m_insideOut != value)
                {
                    using var _ = new EditScoper(this);

                    m_insideOut = value;
                    // Changing the normal side also inverts the angular interval, which keeps the
                    // parameter direction consistent with the flipped normal.
                    var domain = (SwapUVFlag ? m_vAnalUVDomain.VInterval : m_vAnalUVDomain.UInterval).GetInvertedInterval();
                    m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(SwapUVFlag ? 1 : 0, domain);
                }
            }
        }

        /// <summary>
        /// Cone height at bottom - always zero for generic cone.
        /// </summary>
        public double BottomHeight
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// radius of cone at bottom. 0 &lt; Bottom radius &lt; = Top radius
        /// </summary>
        public double BottomRadius
        {
            get
            {
                return m_dBotRadius;
            }
            set
            {
                // The top radius is read before the bottom radius changes, then written back. This
                // recomputes SemiAngle so the top rim stays where it was.
                var topRadius = TopRadius;
                m_dBotRadius = value;
                TopRadius = topRadius;
            }
        }

        /// <summary>
        /// radius of cone at top - Top radius must be >= Bottom radius
        /// </summary>
        /// <remarks>
        /// Top Radius must be greater than bottom Radius. Top radius must range from 0 to infinity.
        /// </remarks>
        public double TopRadius
        {
            get
            {
                var angle = IwMath.DegreesToRadians(this.SemiAngle);
                // The top radius is the bottom radius plus tan(SemiAngle) times the height. For
                // example, bottom 2 at 45 degrees with height 3 gives 5.
                double dTopRadius = m_dBotRadius + (Math.Tan(angle) * Height);
                return dTopRadius;
            }

            set
            {
                // This sets SemiAngle from the radius change over the current height. The stored
                // height and bottom radius do not change. A height of 0 leads to a division by
                // zero.
                this.SemiAngle = IwMath.RadiansToDegrees(Math.Atan((value - this.BottomRadius) / this.Height));
            }
        }

        /// <summary>
        /// height in between top and bottom, will always be positive
        /// </summary>
        public double Height
        {
            get
            {
                // The height is read from whichever stored axis holds the linear parameter, so it
                // depends on SwapUVFlag.
                return SwapUVFlag
                    ? m_vAnalUVDomain.Max.x - m_vAnalUVDomain.Min.x
                    : m_vAnalUVDomain.Max.y - m_vAnalUVDomain.Min.y;
            }
        }

        /// <summary>
        /// Retrieve linear parameter range
        /// </summary>
        private IwExtent1d GetLinearParamExtent(out IwSrfParamType pSurfParam)
        {
            IwExtent1d dRange;
            var domain = NaturalUVDomain;
            if (!SwapUVFlag)
            {
                dRange = new IwExtent1d(domain.Min.y, domain.Max.y, false);
                pSurfParam = IwSrfParamType.VDirection;
            }
            else
            {
                dRange = new IwExtent1d(domain.Min.x, domain.Max.x, false);
                pSurfParam = IwSrfParamType.UDirection;
            }

            return dRange;
        }

        /// <summary>
        /// height in between top and bottom, will always be positive
        /// </summary>
        public double TopHeight
        {
            get
            {
                return Height;
            }
        }

        /// <summary>
        /// This function returns the edge parameter range (in the increasing direction) in a surface parameter that corresponds to a linear surface edge 
        /// (i.e., the parameter direction is along one of the four primary edges of the surface). The returned extent will be the total range in the direction
        /// of the primary edge. 
        /// </summary>
        /// <param name="pSurfParam"> the parameter that corresponds to the linear edge will be returned in this parameter. </param>
        /// <returns> the linear surface edge parameter extent. </returns>
        public IwExtent1d GetSTEPLinearParamExtent(out IwSrfParamType pSurfParam)
        {
            IwExtent1d dRange;
            var domain = NaturalUVDomain;
            if (SwapUVFlag)
            {
                dRange = new IwExtent1d(domain.Min.x, domain.Max.x, false);
                pSurfParam = IwSrfParamType.UDirection;
            }
            else
            {
                dRange = new IwExtent1d(domain.Min.y, domain.Max.y, false);
                pSurfParam = IwSrfParamType.VDirection;
            }
            return dRange;
        }

        /// <summary>
        /// The GlobalPointSolveSTEP function changes a generic 3d point to closest U and V of surface.
        /// Essentially, it projects a point from 3D onto a surface and returns the resulting parameters of that projection.
        /// <para/>
        /// See <see cref="GlobalPointSolve"/> for more.
        /// </summary>
        /// <param name="crAnalUVDomain">domain to consider when solutions</param>
        /// <param name="eSolverOperation">Which operation to perform.</param>
        /// <param name="crTestPoint">point to project onto this surface</param>
        /// <param name="dDistanceTolerance">distance which is sufficient to terminate problem.</param>
        /// <param name="cpdOptTargetDistance">optional target distance end criteria.</param>
        /// <param name="eSolutionRequested">See <see cref="IwSolutionRequestedType"/> for more.</param>
        /// <param name="rSolutions">solution stored as u,v parameters<br/>
        /// m_vStart[ 0 ]  is u of surface<br/>
        /// m_vStart[ 1 ] is v of surface</param>
        public override void GlobalPointSolveSTEP(IwExtent2d crAnalUVDomain, IwSolverOperationType eSolverOperation, IwVector3d crTestPoint,
            double dDistanceTolerance, double? cpdOptTargetDistance, IwSolutionRequestedType eSolutionRequested,
            List<IwSolution> rSolutions)
        {
            IwAssert.IsTrue(
                eSolverOperation == IwSolverOperationType.Minimize
                || eSolverOperation == IwSolverOperationType.Maximize
                || eSolverOperation == IwSolverOperationType.Normalize
                || eSolverOperation == IwSolverOperationType.Intersect
            );
            // The domain is replaced by the caller's domain before solving. This call changes
            // m_vAnalUVDomain on this instance.
            AdjustSTEPUVDomain(crAnalUVDomain);

            var domain = NaturalUVDomain;
            GlobalPointSolve(domain, eSolverOperation, crTestPoint, dDistanceTolerance, cpdOptTargetDistance, eSolutionRequested, rSolutions);

            if (rSolutions.Count == 0)
            {
                return;
            }

            // The uv tolerance grows with the size of the domain. For example, a 360 by 10 domain
            // gives 0.001*(1+360+10) = 0.371.
            double uvTol = 0.001 * (1 + crAnalUVDomain.DiagonalVector.x + crAnalUVDomain.DiagonalVector.y);
            int botPoleCount = 0;
            int uvSeamPointCount = 0;
            for (int i = 0; i < rSolutions.Count; ++i)
            {
                IwVector3d surfPoint = new IwVector3d();
                IwSolution solution = rSolutions[i];
                //
                // Need to ensure that the evaluation point is periodic
                //
                IwVector2d param = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                EvaluatePoint(param, out surfPoint);
                IwVector2d uvPoint;
                IwLocationType locationType;
                // Each solution is evaluated to 3D and then inverted back against the caller's
                // domain. This brings parameters that fall outside the periodic range back inside
                // it and tells whether they land on a seam or the pole.
                var domainP = new IwPeriodicUVDomain(crAnalUVDomain);
                STEPInversion(domainP, surfPoint, dDistanceTolerance, out uvPoint, out locationType);
                solution.m_vStart[0] = uvPoint.x;
                solution.m_vStart[1] = uvPoint.y;
                rSolutions[i] = solution;

                switch (locationType)
                {
                    case IwLocationType.Interior:
                        break;
                    case IwLocationType.Pole:
                        ++botPoleCount;
                        break;
                    case IwLocationType.UVSeam:
                        ++uvSeamPointCount;
                        break;
                }

                // Interior points cannot coincide with another solution across a seam, so only
                // boundary points are checked against earlier ones.
                if (locationType == IwLocationType.Interior)
                {
                    continue;
                }

                // Earlier solutions within uvTol of this one are duplicates found on the other
                // side of a seam or at the pole. This solution is moved to the opposite boundary
                // so the two stay distinct.
                for (int j = 0; j < i; ++j)
                {
                    IwSolution otherSolution = rSolutions[j];
                    IwVector2d otherUVPoint = new IwVector2d(otherSolution.m_vStart[0], otherSolution.m_vStart[1]);
                    if (uvPoint.DistanceBetween(otherUVPoint) > uvTol)
                    {
                        continue;
                    }

                    switch (locationType)
                    {
                        case IwLocationType.USeam:
                            solution.m_vStart[0] =
                                360.0; //edge case where cone duplicates solution from bottom edge of cone instead of the top
                            break;
                        case IwLocationType.VSeam:
                            solution.m_vStart[1] = crAnalUVDomain.Max.y;
                            break;
                        case IwLocationType.UVSeam:
                            // The seam counters include the current point. An even count sends
                            // every second corner duplicate to the top v edge, and a count above 2
                            // also moves it to the far u edge.
                            if (uvSeamPointCount > 2)
                            {
                                solution.m_vStart[0] =
                                    360.0; //edge case where cone duplicates solution from bottom edge of cone instead of the top
                            }

                            if (uvSeamPointCount % 2 == 0)
                            {
                                solution.m_vStart[1] = crAnalUVDomain.Max.y;
                            }

                            break;
                        case IwLocationType.Pole:
                            // The second pole hit is moved to the far u end. Later hits are spread
                            // across u in steps of the u span over (solution count - 1).
                            if (botPoleCount == 2)
                            {
                                solution.m_vStart[0] = crAnalUVDomain.Max.x;
                            }
                            else if (botPoleCount > 2)
                            {
                                // For example, a 360 degree span with 5 solutions gives steps of
                                // 90. The third pole hit then lands at Min.x + 90.
                                double uInStep = crAnalUVDomain.DiagonalVector.x / (rSolutions.Count - 1);
                                solution.m_vStart[0] = crAnalUVDomain.Min.x + uInStep * (botPoleCount - 2);
                            }

                            break;
                    }
                }

                // The solution is a value copy, so the seam and pole edits take effect only once
                // it is stored back.
                rSolutions[i] = solution;
            }
        }

        /// <summary>
        /// Returns true if this cone is a right circular cylinder, false otherwise.<para/>
        /// Virtual
        /// </summary>
        public virtual bool IsCylinder()
        {
            bool bCylinder = false;
            if (Math.Abs(SemiAngle) < 1.0e-10)
            {
                bCylinder = true;
            }

            return bCylinder;
        }

        /// <summary>
        /// This function determines if the surface is bounded in both the u- and v-directions. 
        /// <br />
        /// Cones are always bounded.
        /// </summary>
        /// <returns> true  </returns>
        public override bool IsBounded()
        {
            return true;
        }

        /// <summary>
        /// Scale and/or rotate and/or move. Companion to <see cref="IwPoint.TransformPoint(IwTransformer)"/>.
        /// </summary>
        /// <param name="rotateNMove">The IwAxis2Placement describing current origin, x and y axes is rotated and moved by rotateNMove.</param>
        /// <param name="optScale">scales x, y, z appropriately.</param>
        protected override void TransformImpl(IwAxis2Placement rotateNMove, IwVector3d? optScale)
        {
            // Without a scale, rotation and translation alone need no change to the radius or the
            // domain.
            if (!optScale.HasValue)
            {
                return;
            }

            //rotateNMove is handled with the base class
            m_dBotRadius *= optScale.Value.x; //treat scaling as single value because we can't do a non-uniform scale on a surface

            var maxLoc = SwapUVFlag
                ? m_vAnalUVDomain.Max.x
                : m_vAnalUVDomain.Max.y;

            var minLoc = SwapUVFlag
                ? m_vAnalUVDomain.Min.x
                : m_vAnalUVDomain.Min.y;

            maxLoc *= optScale.Value.x;
            minLoc *= optScale.Value.x;
            // Only the linear interval is scaled. The angular interval keeps its degrees.
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(SwapUVFlag ? 0 : 1, minLoc, maxLoc);
        }

        /// <summary>
        /// Swap U and V domains.
        /// </summary>
        public override void SwapUV()
        {
            using var _ = new EditScoper(this);

            // The V interval must span [0,360]. Swap the UV domain...
            m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
            // and store our new swap state so that EvalPoint() gives the correct values.
            SwapUVFlag = !SwapUVFlag;
        }

        /// <summary>
        /// Trims a surface to a subset of its domain. This function modifies the periodic U and V domains of the surface.
        /// The new domain must lie completely in the current natural domain of the surface.
        /// </summary>
        /// <param name="newDomain">the parameters of the section to which to trim the surface.</param>
        public override void TrimWithDomain(IwExtent2d newDomain)
        {
            var domain = NaturalUVDomain;

            // The new domain must lie inside the current natural domain, within 1e-10.
            if (!newDomain.IsContainedBy(domain, 1.0E-10))
            {
                IwAssert.Fails();
            }

            // A domain that already covers the whole natural domain leaves the surface unchanged.
            if (domain.IsContainedBy(newDomain, 1.0E-10))
            {
                return;
            }

            using var _ = new EditScoper(this);
            // Periodicity of 360 stays on whichever axis holds the angle.
            var vPeriodic0 = SwapUVFlag ? null : (double?)360.0;
            var vPeriodic1 = SwapUVFlag ? (double?)360.0 : null;
            m_vAnalUVDomain = new IwPeriodicUVDomain(newDomain, vPeriodic0, vPeriodic1);
        }

        /// <summary>
        /// This fills uGridKnots and vGridKnots with uniform tessellation samples over the natural
        /// domain. Index 0 below always means the angular direction and index 1 the height
        /// direction, whatever the swap state.
        /// </summary>
        internal override void ComputeGridKnots(TessellationTolerances pTolerances, List<double> uGridKnots, List<double> vGridKnots)
        {
            double topRadius = this.TopRadius, baseRadius = this.BottomRadius;
            double angleTol = pTolerances.AngleInRadians, chordHeightTol = pTolerances.ChordHeight;

            bool isTopRadiusLarger = (topRadius > baseRadius);

            double angleToleranceDegrees;

            // Convert to degrees right away
            if (angleTol == 0)
            {
                angleToleranceDegrees = 1.7976931348623158e+307;
            }
            else
            {
                angleToleranceDegrees = angleTol*180/Math.PI;
            }

            double rMaxRadius = Math.Max(baseRadius, topRadius);
            // A chord height larger than the radius would push the Acos argument below zero. Such
            // a tolerance is treated as unset instead.
            if (chordHeightTol > rMaxRadius)
            {
                chordHeightTol = 0.0;
            }

            // chord ht = r - r Cos(theta) = r(1-Cos(theta))
            // 1-chordHeight/r = Cos(theta)
            // theta = 2*Acos(1-chordHeight/r);

            var chordHeightInRadians = 2*Math.Acos((rMaxRadius - chordHeightTol)/rMaxRadius);
            double chordHeightToleranceDegrees;
            // Don't want to divide by zero
            if (chordHeightTol == 0)
            {
                chordHeightToleranceDegrees = 1.7976931348623158e+307;
            }
            else
            {
                chordHeightToleranceDegrees = chordHeightInRadians*180/Math.PI;
            }

            double dParamLength0 = NaturalUVDomain.DiagonalVector.x; //get the Extent length of u-domain;
            double dParamLength1 = NaturalUVDomain.DiagonalVector.y; //get the Extent length of v-domain;

            // The lengths are put into angular-first order so that index 0 always means around the
            // cone. The counts are swapped back before sampling.
            if (SwapUVFlag)
            {
                (dParamLength1, dParamLength0) = (dParamLength0, dParamLength1); //switch 2 spans
            }

            //
            // All the quads around one axis represent a radius_swept of angleTol;
            // the number of quads is given by:
            //
            int nNumSegments0 = (int)Math.Ceiling(dParamLength0 / Math.Min(angleToleranceDegrees, chordHeightToleranceDegrees));
            //
            int nNumSegments1 = 1; //knot vectors for v-direction must have only 2 values (0, 1)

            //Tolerance tests. Please note, in this case that the old tests guarantee that the tolerance
            //will be satisfied when the tessellation grid is uniform (except for t0p area with deg 3).
            //Please extend as necessary to guarantee that other degrees p where p > 3, will also be accurate.
            //Also, using the tessellation tests with the larger of the two radii is inaccurate once t0p
            //(thickness in parameter space crosses a certain threshold (.177+sm_chordHeightToleranceQuad^2)/2), 
            //but should be good enough.
            if (pTolerances.MaximumSideLength3D == 0 && pTolerances.MinimumSideLength3D == 0 && pTolerances.MinimumSideLengthRatioUV == 0)
            {
                if (SwapUVFlag)
                {
                    (nNumSegments0, nNumSegments1) = (nNumSegments1, nNumSegments0);
                }

                //Use natural domain in the calculations since we are providing the control points.

                NaturalUVDomain.GetXInterval().SampleIntervalUniformly(nNumSegments0, uGridKnots);
                NaturalUVDomain.GetYInterval().SampleIntervalUniformly(nNumSegments1, vGridKnots);
                return;
            }

            if (pTolerances.MinimumSideLength3D != 0)
            {
                // A minimum side longer than the smaller rim's circumference could not be met by
                // any number of segments around the cone.
                IwAssert.IsTrue(
                    pTolerances.MinimumSideLength3D <= Math.Min(baseRadius, topRadius) * Math.PI * 2);
            }

            double param1 = dParamLength1 / nNumSegments1;
            double param0 = dParamLength0 / nNumSegments0;
            // This constant converts degrees to radians, because param0 and SemiAngle are both
            // held in degrees.
            const double DegToRad = 0.01745329251994329576;
            //Conical area using direction of velocity convention.
            if (pTolerances.MinimumSideLength3D != 0)
            {
                double sideLenMin;
                if (isTopRadiusLarger)
                {
                    // Arc length equals radius times the step in radians. The smaller of the two
                    // radii gives the shortest quad edge around the cone.
                    sideLenMin = BottomRadius * (param0 * DegToRad);
                }
                else
                {
                    sideLenMin = TopRadius * (param0 * DegToRad);
                }

                // Arcs on the smaller rim are shorter than minLen, so the step is widened by
                // minLen/sideLenMin. This keeps the smallest arc at least the minimum length.
                if (sideLenMin < pTolerances.MinimumSideLength3D)
                {
                    // Bot radius, i.e, min radius, is too small to have spaces larger than minLen. Must reset divisions accordingly.
                    double paramLenMin = param0 * pTolerances.MinimumSideLength3D / sideLenMin;
                    nNumSegments0 = (int)Math.Ceiling(dParamLength0 / paramLenMin);
                    param0 = dParamLength0 / nNumSegments0;
                }
            }

            if (pTolerances.MaximumSideLength3D != 0)
            {
                double sideLenMax;
                if (isTopRadiusLarger)
                {
                    // The larger radius gives the longest arc around the cone, so it is the one
                    // compared against the maximum side length.
                    sideLenMax = TopRadius * (param0 * DegToRad);
                }
                else
                {
                    sideLenMax = BottomRadius * (param0 * DegToRad);
                }

                // The step is rescaled by max/sideLenMax. The segment count is recomputed, but
                // param0 is not updated here.
                if (sideLenMax > pTolerances.MaximumSideLength3D)
                {
                    //Base Radius, i.e, max radius, is too large to meet maxLen. Must reset samples accordingly.
                    double paramLenMax = param0 * pTolerances.MaximumSideLength3D / sideLenMax;
                    nNumSegments0 = (int)Math.Ceiling(dParamLength0 / paramLenMax);
                }
            }

            // This is the 3D length of a ruling across one v segment. The v parameter measures
            // height, and a ruling tilted by SemiAngle is longer by 1/cos. For example, 10 of
            // height at 60 degrees gives 20.
            double rulingLength = param1 / Math.Cos(SemiAngle * DegToRad);
            double maxSideLen;
            if (pTolerances.MaximumSideLength3D == 0)
            {
                maxSideLen = rulingLength;
            }
            else
            {
                maxSideLen = pTolerances.MaximumSideLength3D;
            }

            // The side length is clamped into [MinimumSideLength3D, min(max, ruling)]. The v
            // direction is split further only when this clamp changes the full ruling length.
            double sideLen = Math.Max(pTolerances.MinimumSideLength3D, Math.Min(maxSideLen, rulingLength));
            if (sideLen != rulingLength)
            {
                // This scales the v parameter span down to the chosen 3D side length. For example,
                // a ruling of 20, a side of 5 and a height of 10 give a step of 2.5 and 4
                // segments.
                double param2 = dParamLength1 * sideLen / rulingLength;
                nNumSegments1 = (int)Math.Ceiling(dParamLength1 / param2);
            }

            if (pTolerances.MinimumSideLengthRatioUV != 0)
            {
                //maxParamLenRatio is 1 over the min side len ratio in uv.
                int maxParamLenRatio = (int)(1 / pTolerances.MinimumSideLengthRatioUV);
                //If maxParamLenRatio > nNumSegments0 or nNumSegments1, don't modify (as long as min isn't < min to satisfy surf constraints).
                nNumSegments0 = Math.Min(nNumSegments0, maxParamLenRatio);
                nNumSegments1 = Math.Min(nNumSegments1, maxParamLenRatio);
            }

            // This swap returns the angular count to whichever stored axis holds the angle, so
            // each grid list matches NaturalUVDomain x and y.
            if (SwapUVFlag)
            {
                (nNumSegments0, nNumSegments1) = (nNumSegments1, nNumSegments0);
            }

            NaturalUVDomain.GetXInterval().SampleIntervalUniformly(nNumSegments0, uGridKnots);
            NaturalUVDomain.GetYInterval().SampleIntervalUniformly(nNumSegments1, vGridKnots);
        }

        /// <summary>
        /// This finds the candidate points with the smallest and largest projection onto dir over
        /// the bottom and top rims of uvDomain. The domain is first put into angle-then-height
        /// order.
        /// </summary>
        private void ExtremaPoints(IwVector3d dir, IwExtent2d uvDomain, Span<IwVector3d> minMax)
        {
            if (SwapUVFlag)
            {
                uvDomain = uvDomain.GetSwapped();
            }

            // Each rim gives its candidates into one shared six-slot buffer. The second call
            // writes just after the first rim's candidates.
            Span<IwVector3d> pnts = stackalloc IwVector3d[6];
            EnumerateCandidates(dir, uvDomain.Min.y, uvDomain, out var nCands0, pnts);
            EnumerateCandidates(dir, uvDomain.Max.y, uvDomain, out var nCands1, pnts.Slice(nCands0));

            // The values compared are projections onto dir, not squared radii. The extreme start
            // values ensure that the first candidate sets both the minimum and the maximum.
            double maxSqR = -1.7976931348623158e+307, minSqR = 1.7976931348623158e+307;
            IwVector3d maxSqRPnt = IwVector3d.Zero;
            IwVector3d minSqRPnt = IwVector3d.Zero;

            for (int i = 0; i < nCands0 + nCands1; ++i)
            {
                var pnt = pnts[i];
                double dist = pnt.Dot(dir);
                if (dist > maxSqR)
                {
                    maxSqR = dist;
                    maxSqRPnt = pnt;
                }

                if (dist < minSqR)
                {
                    minSqR = dist;
                    minSqRPnt = pnt;
                }
            }

            minMax[0] = minSqRPnt;
            minMax[1] = maxSqRPnt;
        }

        /// <inheritdoc cref="IwSurface.CalculateBoundingBox"/>
        public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
        {
            var builder = new IwExtent3dBuilder();
            // One minimum and one maximum point per world axis is enough to fix every face of the
            // axis-aligned box.
            Span<IwVector3d> dirs = stackalloc[] { IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ };

            Span<IwVector3d> MinMax = stackalloc IwVector3d[2];
            foreach (var dir in dirs)
            {
                ExtremaPoints(dir, domain, MinMax);
                builder.AddPoint(MinMax[0]);
                builder.AddPoint(MinMax[1]);
            }

            return builder.ToExtent();
        }

        /// <inheritdoc cref="IwSurface.CalculatePseudoBox"/>
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox, in IwBasis basis)
        {
            var builder = new IwPseudoBoxBuilder(basis);
            Span<IwVector3d> MinMax = stackalloc IwVector3d[2];
            foreach (var dir in basis.Enumerate())
            {
                ExtremaPoints(dir, domain, MinMax);
                builder.AddPoint(MinMax[0]);
                builder.AddPoint(MinMax[1]);
            }

            return builder.ToPseudoBox();
        }

        /// <summary>
        /// The CalculateContinuities function calculates the surface continuities and locates all the surface knots in
        /// the direction specified. This function is used primarily in IwPolylineizer surface algorithms, therefore, it
        /// assumes that the IwPolylineizerPolygonize function is being called with the bMathContinuity flag set to false.
        /// The CalculateContinuities function uses IwContinuityType::Discontinuous when there are knots in the given
        /// eSurfParam and IwContinuityType::CornersOnly when there are no knots in the given eSurfParam.
        /// If there are interior knots in the given eSurfParam the CornersOnly continuity will only apply to the
        /// surface corners, when IwPolylineizerPolygonize is called with bMathContinuity set to false, therefore, the
        /// lateral edges will be shared to avoid cracks. When there are interior knots in the given eSurfParam the
        /// Discontinuous continuity will be applied to the knots.
        /// </summary>
        /// <param name="eSurfParam"> of type IwSurface::IwSurfaceParameter, in the direction to use to look for knots. </param>
        /// <param name="reMinContinuityInSurfaceKnot"> the minimum of the set of continuity values for surface knots is returned in this reference. </param>
        /// <param name="rContinuitiesAtKnots"> the continuity types are stored in this output array. Each element contains the continuity type at a knot. </param>
        public override void CalculateContinuities(IwSrfParamType eSurfParam, out IwContinuityType reMinContinuityInSurfaceKnot, List<IwContinuityType> rContinuitiesAtKnots)
        {
            reMinContinuityInSurfaceKnot = IwContinuityType.MathContinuity1And2;

            if (eSurfParam == IwSrfParamType.UDirection)
            {
                // An angular range that starts above 0 or ends below 360 leaves an open edge, so
                // that end is reported as discontinuous.
                if (NaturalUVDomain.Min.x > 0.0)
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                    reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
                }
                else
                {
                    rContinuitiesAtKnots.Add(IwContinuityType.MathContinuity1And2);
                }

                if (NaturalUVDomain.Max.x < (360))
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
                // The height direction always ends at two open rims, so both ends are
                // discontinuous.
                rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                rContinuitiesAtKnots.Add(IwContinuityType.Discontinuous);
                reMinContinuityInSurfaceKnot = IwContinuityType.Discontinuous;
            }
        }

        /// <summary>
        /// Writes an object to the file or archive specified by the <paramref name="writer"/> parameter.
        /// </summary>
        /// <param name="writer">the writable archive.</param>
        /// <param name="opts">The <see cref="SerializationOpts"/> object to use for this write operation.  
        /// See the documentation on SerializationOpts for more information.</param>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The field order here must match ReadFields exactly: radius, semi-angle, inside-out
            // flag, then domain.
            base.WriteFields(writer, in opts);
            writer.Write(m_dBotRadius);
            writer.Write(SemiAngle);
            writer.Write(m_insideOut);
            writer.Write(m_vAnalUVDomain);
        }

        /// <summary>
        /// Reads an object from the file or archive specified in the <paramref name="reader"/> parameter.
        /// </summary>
        /// <param name="reader">The archive object specified by the Read function. The supplied archive object provides member functions
        /// that parse and retrieve the objects in the accompanying archive file.</param>
        /// <param name="opts">SerializationOpts object to apply to this read operation.</param>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            // The read order must mirror WriteFields.
            m_dBotRadius = reader.ReadDouble();
            SemiAngle =    reader.ReadDouble();
            m_insideOut =  reader.ReadBoolean();

            m_vAnalUVDomain = reader.ReadPeriodicUVDomain();
        }

        /// <summary>
        /// Serialization cannot yet support setting subclass only aspects of an abstract "root" class. 
        /// So for a cylinder, write just the data that a cylinder cares about.
        /// </summary>
        public void WriteFieldsAsCylinder(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The cylinder form leaves out SemiAngle. Data written this way must be read with
            // ReadFieldsAsCylinder, never ReadFields.
            base.WriteFields(writer, in opts);
            writer.Write(m_dBotRadius);
            writer.Write(m_insideOut);
            writer.Write(m_vAnalUVDomain);
        }

        /// <summary>
        /// See <see cref="WriteFieldsAsCylinder"/> for more.
        /// </summary>
        public void ReadFieldsAsCylinder(IwObjectsReader reader, in SerializationOpts opts)
        {
            // SemiAngle is not read here, so it keeps whatever value the instance already holds.
            base.ReadFields(reader, in opts);
            m_dBotRadius = reader.ReadDouble();
            m_insideOut = reader.ReadBoolean();
            m_vAnalUVDomain = reader.ReadPeriodicUVDomain();
        }

        /// <summary>
        /// Type of this object.
        /// </summary>
        public override SerializationType ObjectType()
        {
            return SerializationType.eCone;
        }

        /// <summary>
        /// Constructor for Serialization use only.
        /// </summary>
        protected IwCone() { }

        /// <summary>
        /// Static method used by the Polymorphic Reader to read an Object of this type.
        /// </summary>
        /// <param name="reader">The archive object specified by the Read function. The supplied archive object
        /// provides member functions that parse and retrieve the objects in the accompanying archive file.</param>
        /// <param name="opts">The opts.
        /// objects control which sub-objects are cloned or shared between the source and clone.
        /// If no options are supplied, IwObject.CloneOpts.Standard is used.</param>
        /// <returns>The IwObject that was read from the archive.</returns>
        public new static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwCone().Init(reader, in opts);
        }

        private void SetDomainIntervals(IwCone cone, in IwPeriodicExtent1d periodicUInterval, in IwExtent1d vInterval)
        {
            var periodicV = new IwPeriodicExtent1d(vInterval.Min, vInterval.Max);
            IwPeriodicUVDomain domain = cone.SwapUVFlag
                    ? new IwPeriodicUVDomain(periodicV, periodicUInterval)
                    : new IwPeriodicUVDomain(periodicUInterval, periodicV);

            using var _ = new EditScoper(this);
            // This writes into cone's domain while the edit scope is opened on this instance.
            cone.m_vAnalUVDomain = domain;
        }
    }
}
