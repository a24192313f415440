using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation and edits of the guided offset: P = C + d u with u = unit(G - C), the point at
    /// distance d from the base curve towards the guide curve at the same parameter (the guide
    /// is a rough offset that fixes the direction). The curves may be shared: edits that change
    /// the shape work on private copies.
    /// </summary>
    public partial class IwOffsetCurveWithGuide
    {
        private IwCurveParameterMap m_paramMap;

        /// <summary>The curve that is offset.</summary>
        public IwCurve BaseCurve => m_crCurve;

        /// <summary>The curve giving the offset direction.</summary>
        public IwCurve GuideCurve => m_crGuideCurve;

        /// <summary>The offset distance.</summary>
        public double OffsetDistance => m_dOffsetDistance;

        /// <summary>
        /// The point and derivatives at the base parameter s: up to the second from the curves'
        /// derivatives, higher ones by differences.
        /// </summary>
        private void EvaluateAtBaseParameter(double s, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> result)
        {
            int analytic = Math.Min(lNumDerivatives, 2);
            Span<IwVector3d> c = stackalloc IwVector3d[analytic + 1];
            Span<IwVector3d> g = stackalloc IwVector3d[analytic + 1];
            m_crCurve.Evaluate(s, analytic, bFromLeft, c);
            m_crGuideCurve.Evaluate(s, analytic, bFromLeft, g);
            Span<IwVector3d> w = stackalloc IwVector3d[analytic + 1];
            for (int k = 0; k <= analytic; k++)
                w[k] = g[k] - c[k];
            Span<IwVector3d> u = stackalloc IwVector3d[analytic + 1];
            UnitVectorDerivatives(w, analytic, u);
            for (int k = 0; k <= analytic; k++)
                result[k] = c[k] + u[k] * m_dOffsetDistance;
        }

        /// <inheritdoc/>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            EvaluateAtBaseParameter(m_paramMap.ToSource(dParameter), lNumDerivatives, m_paramMap.SourceFromLeft(bFromLeft), aPointAndDerivatives);
            int analytic = Math.Min(lNumDerivatives, 2);
            m_paramMap.ScaleDerivatives(analytic, aPointAndDerivatives);
            FillDerivativesByDifferences(dParameter, 3, lNumDerivatives, aPointAndDerivatives);
        }

        /// <summary>A Hermite spline approximation of the offset.</summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic) => ApproximateBySpline();

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
            => PooledApproximateBySpline(out spline);

        /// <summary>
        /// The guided offset of the mirrored base curve towards the mirrored guide.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var mirrored = new IwOffsetCurveWithGuide(Dimension, m_crCurve.CreateMirrorCurve(mirrorPlane), m_vCurveInterval,
                m_crGuideCurve.CreateMirrorCurve(mirrorPlane), m_dOffsetDistance);
            mirrored.m_paramMap = m_paramMap;
            return mirrored;
        }

        /// <summary>
        /// Transforms private copies of both curves; the distance takes the scale factor. Only
        /// similarities keep distances in proportion, so other transforms assert.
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
            IwCurve baseCopy = m_crCurve.Copy();
            baseCopy.Transform(crRotateNMove, cpOptScale);
            IwCurve guideCopy = m_crGuideCurve.Copy();
            guideCopy.Transform(crRotateNMove, cpOptScale);
            m_crCurve = baseCopy;
            m_crGuideCurve = guideCopy;
            m_dOffsetDistance *= factor;
        }

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// An offset's ends follow the base curve and cannot move on their own: nothing is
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
            m_paramMap.Trim(m_vCurveInterval, ref crTrimInterval);
        }

        /// <inheritdoc/>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.EditParameterization(m_vCurveInterval, crNewParameterization);
        }

        /// <inheritdoc/>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Reverse(m_vCurveInterval, crOldInterval, ref rNewInterval);
        }
    }
}
