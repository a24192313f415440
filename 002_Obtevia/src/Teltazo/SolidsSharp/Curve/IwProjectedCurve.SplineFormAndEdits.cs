using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Knots, spline form and edits of the projected curve (the base curve projected along the
    /// plane normal onto the view plane). The base curve may be shared: edits that change the
    /// shape work on a private copy of it.
    /// </summary>
    public partial class IwProjectedCurve
    {
        private IwCurveParameterMap m_paramMap;

        /// <summary>The curve that is projected.</summary>
        public IwCurve BaseCurve => m_cpCurve;

        /// <summary>The base curve's knots, in this curve's parameter.</summary>
        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            m_cpCurve.GetKnots(rKnots, pKnotMultiplicities);
            m_paramMap.MapKnots(m_cpCurve.NaturalInterval, rKnots, pKnotMultiplicities);
        }

        /// <summary>
        /// The exact spline form: the base curve's spline projected along the plane normal (a
        /// parallel projection maps control points and keeps weights).
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwBSplineCurve baseSpline = m_cpCurve.GetNURBS(bAnalytic);
            if (baseSpline != null)
            {
                baseSpline.CreatePlaneProjection(IwProjectionType.Parallel, m_vViewPlanePoint, m_vViewPlaneNormalOrEye,
                    m_vViewPlaneNormalOrEye, out IwCurve projected);
                if (projected is IwBSplineCurve spline)
                {
                    m_paramMap.ApplyToSpline(m_cpCurve.NaturalInterval, spline);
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

        /// <summary>
        /// The projection of the mirrored base curve onto the mirrored plane (a mirror keeps
        /// orthogonal projections).
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var mirrored = new IwProjectedCurve();
            mirrored.SetCanonical(m_cpCurve.CreateMirrorCurve(mirrorPlane), mirrorPlane.MirrorPoint(m_vViewPlanePoint),
                mirrorPlane.MirrorVector(m_vViewPlaneNormalOrEye), m_eProjType);
            mirrored.m_paramMap = m_paramMap;
            return mirrored;
        }

        /// <summary>
        /// Transforms a private copy of the base curve and the plane. Orthogonal projection
        /// commutes only with similarities; other transforms assert.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            double factor = SimilarityFactor(crRotateNMove, cpOptScale, out _);
            if (!(factor > 0.0))
            {
                IwAssert.Fails();
                return;
            }
            using var scoper = new IwAObject.EditScoper(this);
            IwCurve baseCopy = m_cpCurve.Copy();
            baseCopy.Transform(crRotateNMove, cpOptScale);
            m_cpCurve = baseCopy;
            m_vViewPlanePoint = TransformPointWithScale(crRotateNMove, cpOptScale, m_vViewPlanePoint);
            m_vViewPlaneNormalOrEye = TransformVectorWithScale(crRotateNMove, cpOptScale, m_vViewPlaneNormalOrEye);
        }

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// A projection's ends follow the base curve and cannot move on their own: nothing is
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
            m_paramMap.Trim(m_cpCurve.NaturalInterval, ref crTrimInterval);
        }

        /// <inheritdoc/>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.EditParameterization(m_cpCurve.NaturalInterval, crNewParameterization);
        }

        /// <inheritdoc/>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Reverse(m_cpCurve.NaturalInterval, crOldInterval, ref rNewInterval);
        }
    }
}
