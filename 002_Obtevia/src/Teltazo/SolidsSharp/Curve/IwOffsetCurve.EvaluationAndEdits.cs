using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation and edits of the planar offset: P = C + d u with u = unit(C' x N), so a
    /// positive distance moves a counterclockwise arc about N outwards (as CreateSimpleOffset
    /// grows such an arc's radius). The base curve may be shared: edits that change the shape
    /// work on a private copy of it.
    /// </summary>
    public partial class IwOffsetCurve
    {
        private IwCurveParameterMap m_paramMap;

        /// <summary>The curve that is offset.</summary>
        public IwCurve BaseCurve => m_crCurve;

        /// <summary>The signed offset distance.</summary>
        public double OffsetDistance => m_dOffsetDistance;

        /// <summary>The unit normal of the offset plane.</summary>
        public IwVector3d OffsetPlaneNormal => m_vOffsetPlaneNorm;

        /// <summary>
        /// The point and derivatives at the base curve's parameter s: up to the second from the
        /// base curve's derivatives (one order more), higher ones by differences.
        /// </summary>
        private void EvaluateAtBaseParameter(double s, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> result)
        {
            int analytic = Math.Min(lNumDerivatives, 2);
            Span<IwVector3d> c = stackalloc IwVector3d[analytic + 2];
            m_crCurve.Evaluate(s, analytic + 1, bFromLeft, c);
            Span<IwVector3d> w = stackalloc IwVector3d[analytic + 1];
            for (int k = 0; k <= analytic; k++)
                w[k] = c[k + 1].CrossProduct(m_vOffsetPlaneNorm);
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

        /// <inheritdoc/>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            Span<IwVector3d> point = stackalloc IwVector3d[1];
            EvaluateAtBaseParameter(m_paramMap.ToSource(dParameter), 0, true, point);
            rPoint = point[0];
        }

        /// <summary>A Hermite spline approximation of the offset.</summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic) => ApproximateBySpline();

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
            => PooledApproximateBySpline(out spline);

        /// <summary>
        /// The offset of the mirrored base curve about the mirrored normal. A mirror reverses
        /// cross products, so the distance changes sign.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            IwCurve mirroredBase = m_crCurve.CreateMirrorCurve(mirrorPlane);
            var mirrored = new IwOffsetCurve(Dimension, mirroredBase, m_vCurveInterval, mirrorPlane.MirrorVector(m_vOffsetPlaneNorm),
                -m_dOffsetDistance);
            mirrored.m_paramMap = m_paramMap;
            return mirrored;
        }

        /// <summary>
        /// Transforms a private copy of the base curve and the normal. The offset of a
        /// transformed curve is the transformed offset only for similarities: the distance takes
        /// the scale factor, and its sign flips with a reflection; other transforms assert.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            double factor = SimilarityFactor(crRotateNMove, cpOptScale, out bool reflects);
            if (!(factor > 0.0))
            {
                IwAssert.Fails();
                return;
            }
            using var scoper = new IwAObject.EditScoper(this);
            IwCurve baseCopy = m_crCurve.Copy();
            baseCopy.Transform(crRotateNMove, cpOptScale);
            m_crCurve = baseCopy;
            m_vOffsetPlaneNorm = TransformVectorWithScale(crRotateNMove, cpOptScale, m_vOffsetPlaneNorm);
            m_vOffsetPlaneNorm.Unitize();
            m_dOffsetDistance *= reflects ? -factor : factor;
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
