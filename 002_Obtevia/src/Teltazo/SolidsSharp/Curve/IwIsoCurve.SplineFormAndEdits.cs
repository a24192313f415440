using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Spline form and edits of the iso curve. Trims, reparameterizations and reversals go into
    /// the parameter map between the curve parameter and the surface parameter; a transform
    /// moves a private copy of the surface, since the surface may be shared.
    /// </summary>
    public partial class IwIsoCurve
    {
        private IwCurveParameterMap m_paramMap;

        /// <summary>The surface the curve lies on.</summary>
        public IwSurface Surface => m_crSurface;

        /// <summary>The surface direction held fixed.</summary>
        public IwSrfParamType FixedParameterDirection => m_eSurfParam;

        /// <summary>The value of the fixed surface parameter.</summary>
        public double IsoParameter => m_dIsoParameter;

        /// <summary>
        /// The surface's own iso curve (exact for spline surfaces) when it is a spline, or has a
        /// spline form, parameterized like the surface; otherwise a Hermite approximation of this
        /// curve. The result has this curve's interval and direction.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwExtent1d full = SurfaceInterval;
            m_crSurface.CreateIsoParametricCurve(m_eSurfParam, m_dIsoParameter, ProceduralApproximationTolerance(), out IwCurve iso, null);
            IwBSplineCurve spline = iso as IwBSplineCurve ?? iso?.GetNURBS(bAnalytic);
            if (spline != null)
            {
                IwExtent1d splineInterval = spline.NaturalInterval;
                double tol = 1e-9 * System.Math.Max(1.0, full.Length);
                if (IwMath.AreSame(splineInterval.Min, full.Min, tol) && IwMath.AreSame(splineInterval.Max, full.Max, tol))
                {
                    m_paramMap.ApplyToSpline(full, spline);
                    return spline;
                }
            }
            return ApproximateBySpline();
        }

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            spline = GetNURBS(bAnalytic);
            return new Obtevia.ManagedObjectPool.Checkout { Object = spline };
        }

        /// <inheritdoc/>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane) => CreateMirrorCurveThroughSpline(mirrorPlane);

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// Transforms the curve: the surface is copied and the copy transformed, so the curve
        /// keeps its parameters and other users of the surface are not moved.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_crSurface.Copy(out IwSurface surfaceCopy);
            surfaceCopy.Transform(crRotateNMove, cpOptScale);
            m_crSurface = surfaceCopy;
        }

        /// <summary>
        /// An iso curve's end lies on the surface at its interval end and cannot move: nothing is
        /// edited and false is returned (true when the end already is at the point).
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            IwExtent1d interval = NaturalInterval;
            EvaluatePoint(editStartPoint ? interval.Min : interval.Max, out IwVector3d end);
            return end.DistanceBetween(newEndPoint) <= tol;
        }

        /// <inheritdoc/>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Trim(SurfaceInterval, ref crTrimInterval);
        }

        /// <inheritdoc/>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.EditParameterization(SurfaceInterval, crNewParameterization);
        }

        /// <inheritdoc/>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Reverse(SurfaceInterval, crOldInterval, ref rNewInterval);
        }
    }
}
