using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation, spline form and edits of user-defined curves. A user-defined curve is known
    /// only through its evaluator, so its edits are kept beside it: a parameter map (trims,
    /// reparameterizations, reversals) that subclasses apply through SourceParameter, and an
    /// affine post-transform (transforms, mirrors) that they apply through FinishPoint and
    /// FinishVector. Derivatives are finite differences of the points unless a subclass gives
    /// them exactly.
    /// </summary>
    public abstract partial class IwUserDefinedCurve
    {
        private IwCurveParameterMap m_paramMap;

        // The post-transform p -> O + X p.x + Y p.y + Z p.z (identity until the curve is moved).
        private bool m_bHasPostTransform;
        private IwVector3d m_vPostX = new IwVector3d(1.0, 0.0, 0.0);
        private IwVector3d m_vPostY = new IwVector3d(0.0, 1.0, 0.0);
        private IwVector3d m_vPostZ = new IwVector3d(0.0, 0.0, 1.0);
        private IwVector3d m_vPostO = new IwVector3d(0.0, 0.0, 0.0);

        /// <summary>The parameter the subclass evaluates at for the curve parameter t.</summary>
        protected double SourceParameter(double dParameter) => m_paramMap.ToSource(dParameter);

        /// <summary>The derivative of the source parameter with respect to the curve parameter.</summary>
        protected double SourceScale => m_paramMap.Scale;

        /// <summary>A point computed by the subclass, under the curve's post-transform.</summary>
        protected IwVector3d FinishPoint(IwVector3d point)
        {
            if (!m_bHasPostTransform)
                return point;
            return m_vPostO + m_vPostX * point.x + m_vPostY * point.y + m_vPostZ * point.z;
        }

        /// <summary>A derivative computed by the subclass, under the curve's post-transform.</summary>
        protected IwVector3d FinishVector(IwVector3d vector)
        {
            if (!m_bHasPostTransform)
                return vector;
            return m_vPostX * vector.x + m_vPostY * vector.y + m_vPostZ * vector.z;
        }

        /// <summary>Turns the knots of the source into the curve's (see IwCurveParameterMap.MapKnots).</summary>
        protected void MapSourceKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            m_paramMap.MapKnots(m_vCurveInterval, rKnots, pKnotMultiplicities);
        }

        /// <summary>
        /// The point from the subclass's EvaluatePoint and the derivatives by finite differences.
        /// </summary>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            EvaluatePoint(dParameter, out aPointAndDerivatives[0]);
            FillDerivativesByDifferences(dParameter, 1, lNumDerivatives, aPointAndDerivatives);
        }

        /// <summary>A Hermite spline approximation of the curve.</summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic) => ApproximateBySpline();

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
            => PooledApproximateBySpline(out spline);

        /// <summary>
        /// A copy of the curve whose post-transform is followed by the mirror.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var copy = (IwUserDefinedCurve)Copy();
            copy.m_vPostO = mirrorPlane.MirrorPoint(m_vPostO);
            copy.m_vPostX = mirrorPlane.MirrorVector(m_vPostX);
            copy.m_vPostY = mirrorPlane.MirrorVector(m_vPostY);
            copy.m_vPostZ = mirrorPlane.MirrorVector(m_vPostZ);
            copy.m_bHasPostTransform = true;
            return copy;
        }

        /// <summary>
        /// Follows the post-transform by the transform (scale, then rotation and move).
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_vPostO = TransformPointWithScale(crRotateNMove, cpOptScale, m_vPostO);
            m_vPostX = TransformVectorWithScale(crRotateNMove, cpOptScale, m_vPostX);
            m_vPostY = TransformVectorWithScale(crRotateNMove, cpOptScale, m_vPostY);
            m_vPostZ = TransformVectorWithScale(crRotateNMove, cpOptScale, m_vPostZ);
            m_bHasPostTransform = true;
        }

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// The ends of a user-defined curve come from its evaluator and cannot move: nothing is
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
