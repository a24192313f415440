using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// The cubic Hermite curve H(s) = P1 + D1 s + C s^2 + D s^3 over s in [0,1], with
    /// C = 3(P2 - P1) - 2 D1 - D2 and D = 2(P1 - P2) + D1 + D2, so that H(0) = P1, H'(0) = D1,
    /// H(1) = P2, H'(1) = D2. Its Bezier form is P1, P1 + D1/3, P2 - D2/3, P2. The curve's own
    /// interval (initially [0,1]) is mapped linearly onto s; trimming and reversal rebuild the
    /// data so that they always describe the curve over its interval, in its direction.
    /// </summary>
    public partial class IwHermiteCurve
    {
        private IwExtent1d m_vInterval = new IwExtent1d(0.0, 1.0);

        /// <summary>
        /// Constructs a 2D Hermite curve from UV points and derivatives.
        /// </summary>
        public IwHermiteCurve(IwVector2d crP1, IwVector2d crD1, IwVector2d crP2, IwVector2d crD2)
            : this(crP1, crD1, crP2, crD2, (byte)2)
        {
        }

        /// <summary>The data parameter s in [0,1] of the curve parameter t.</summary>
        private double ToDataParameter(double dParameter) => (dParameter - m_vInterval.Min) / m_vInterval.Length;

        /// <summary>The four Bezier points of the curve (its bounding hull).</summary>
        private void FillWithBoundingPoint(Span<IwVector3d> points)
        {
            m_data.GetBezierPoints(out points[0], out points[1], out points[2], out points[3]);
        }

        /// <summary>Start point, start derivative, end point and end derivative over [0,1].</summary>
        public void GetHermiteData(out IwVector3d rP1, out IwVector3d rD1, out IwVector3d rP2, out IwVector3d rD2)
        {
            rP1 = m_data.m_vP1;
            rD1 = m_data.m_vD1;
            rP2 = m_data.m_vP2;
            rD2 = m_data.m_vD2;
        }

        /// <summary>
        /// Evaluates the point and up to any number of derivatives (those above the third vanish).
        /// </summary>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            m_data.Evaluate(ToDataParameter(dParameter), lNumDerivatives, aPointAndDerivatives);
            double ds = 1.0 / m_vInterval.Length;
            double factor = 1.0;
            for (int k = 1; k <= lNumDerivatives; k++)
            {
                factor *= ds;
                aPointAndDerivatives[k] = aPointAndDerivatives[k] * factor;
            }
        }

        /// <inheritdoc/>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = default)
        {
            var copy = new IwHermiteCurve(m_data.m_vP1, m_data.m_vD1, m_data.m_vP2, m_data.m_vD2, Dimension);
            copy.m_data = m_data;
            copy.m_vInterval = m_vInterval;
            return copy;
        }

        /// <summary>
        /// The mirror image: the points are mirrored as points, the derivatives as vectors.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var mirrored = new IwHermiteCurve(mirrorPlane.MirrorPoint(m_data.m_vP1), mirrorPlane.MirrorVector(m_data.m_vD1),
                mirrorPlane.MirrorPoint(m_data.m_vP2), mirrorPlane.MirrorVector(m_data.m_vD2), Dimension);
            mirrored.m_vInterval = m_vInterval;
            return mirrored;
        }

        /// <summary>
        /// Transforms the curve: a cubic is affine invariant, so the end points are transformed as
        /// points and the derivatives as vectors.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_data = new Data(TransformPointWithScale(crRotateNMove, cpOptScale, m_data.m_vP1),
                TransformVectorWithScale(crRotateNMove, cpOptScale, m_data.m_vD1),
                TransformPointWithScale(crRotateNMove, cpOptScale, m_data.m_vP2),
                TransformVectorWithScale(crRotateNMove, cpOptScale, m_data.m_vD2), false);
        }

        /// <summary>
        /// The exact spline form: one cubic Bezier span over the curve's interval.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            m_data.GetBezierPoints(out IwVector3d b0, out IwVector3d b1, out IwVector3d b2, out IwVector3d b3);
            var points = new List<IwVector3d> { b0, b1, b2, b3 };
            var knots = new List<double> { m_vInterval.Min, m_vInterval.Max };
            var multiplicities = new List<int> { 4, 4 };
            IwBSplineCurve.CreateCanonical(Dimension, 3, points, IwBSplineCurveForm.Unspecified, multiplicities, knots,
                IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve spline, true);
            return spline;
        }

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            spline = GetNURBS(bAnalytic);
            return new Obtevia.ManagedObjectPool.Checkout { Object = spline };
        }

        /// <summary>
        /// Reverses the direction over the unchanged interval: the ends swap and the derivatives
        /// change sign.
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_data = new Data(m_data.m_vP2, -m_data.m_vD2, m_data.m_vP1, -m_data.m_vD1, false);
            double sum = m_vInterval.Min + m_vInterval.Max;
            rNewInterval = new IwExtent1d(sum - crOldInterval.Max, sum - crOldInterval.Min, true);
        }

        /// <summary>
        /// Moves the start or end point; the end derivatives are kept. A Hermite curve has no
        /// weights, so optWeight is not used.
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            IwVector3d current = editStartPoint ? m_data.m_vP1 : m_data.m_vP2;
            if (current.DistanceBetween(newEndPoint) <= tol)
                return true;
            using var scoper = new IwAObject.EditScoper(this);
            if (editStartPoint)
                m_data = new Data(newEndPoint, m_data.m_vD1, m_data.m_vP2, m_data.m_vD2, false);
            else
                m_data = new Data(m_data.m_vP1, m_data.m_vD1, newEndPoint, m_data.m_vD2, false);
            return true;
        }

        /// <summary>
        /// Maps the curve's interval onto a new one; the shape does not change.
        /// </summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            IwAssert.IsTrue(crNewParameterization.Length > 0.0);
            if (!(crNewParameterization.Length > 0.0))
                return;
            using var scoper = new IwAObject.EditScoper(this);
            m_vInterval = crNewParameterization;
        }

        /// <summary>
        /// Restricts the curve to the trim interval (clipped to its interval). The restriction of
        /// a cubic is a cubic: its new data are the points at the ends and the derivatives scaled
        /// to the sub-interval.
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            IwExtent1d? overlap = m_vInterval.Intersect(crTrimInterval);
            IwAssert.IsTrue(overlap.HasValue && overlap.Value.Length > 0.0);
            if (!overlap.HasValue || !(overlap.Value.Length > 0.0))
            {
                crTrimInterval = m_vInterval;
                return;
            }
            using var scoper = new IwAObject.EditScoper(this);
            IwExtent1d trim = overlap.Value;
            double s0 = ToDataParameter(trim.Min);
            double s1 = ToDataParameter(trim.Max);
            Span<IwVector3d> at0 = stackalloc IwVector3d[2];
            Span<IwVector3d> at1 = stackalloc IwVector3d[2];
            m_data.Evaluate(s0, 1, at0);
            m_data.Evaluate(s1, 1, at1);
            double ds = s1 - s0;
            m_data = new Data(at0[0], at0[1] * ds, at1[0], at1[1] * ds, false);
            m_vInterval = trim;
            crTrimInterval = trim;
        }

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        public partial struct Data
        {
            /// <summary>
            /// True when the ends are returned exactly at s = 0 and s = 1 (the data were built
            /// with round-off correction).
            /// </summary>
            private bool m_bExactEnds;

            /// <summary>
            /// Builds the power form of the Hermite cubic. Without bFast the cubic coefficient is
            /// taken as (P2 - P1) - D1 - C, so the coefficients sum to P2 - P1, and the ends are
            /// returned exactly; with bFast it is the textbook 2(P1 - P2) + D1 + D2.
            /// </summary>
            public Data(IwVector3d crP1, IwVector3d crD1, IwVector3d crP2, IwVector3d crD2, bool bFast)
            {
                m_vP1 = crP1;
                m_vD1 = crD1;
                m_vP2 = crP2;
                m_vD2 = crD2;
                IwVector3d chord = crP2 - crP1;
                m_vC = chord * 3.0 - crD1 * 2.0 - crD2;
                m_vD = bFast ? (crP1 - crP2) * 2.0 + crD1 + crD2 : chord - crD1 - m_vC;
                m_bExactEnds = !bFast;
            }

            /// <summary>
            /// Builds the data from 2D points and derivatives (z = 0).
            /// </summary>
            public Data(IwVector2d crP1, IwVector2d crD1, IwVector2d crP2, IwVector2d crD2, bool bFast)
                : this(new IwVector3d(crP1.x, crP1.y, 0.0), new IwVector3d(crD1.x, crD1.y, 0.0),
                       new IwVector3d(crP2.x, crP2.y, 0.0), new IwVector3d(crD2.x, crD2.y, 0.0), bFast)
            {
            }

            /// <summary>
            /// The point at s (Horner form).
            /// </summary>
            public readonly void EvaluatePoint(double s, out IwVector3d rPoint)
            {
                if (m_bExactEnds)
                {
                    if (s == 0.0)
                    {
                        rPoint = m_vP1;
                        return;
                    }
                    if (s == 1.0)
                    {
                        rPoint = m_vP2;
                        return;
                    }
                }
                rPoint = m_vP1 + (m_vD1 + (m_vC + m_vD * s) * s) * s;
            }

            /// <summary>
            /// The point and derivatives at s: H' = D1 + 2Cs + 3Ds^2, H'' = 2C + 6Ds, H''' = 6D.
            /// </summary>
            public readonly void Evaluate(double s, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
            {
                EvaluatePoint(s, out aPointAndDerivatives[0]);
                if (lNumDerivatives >= 1)
                    aPointAndDerivatives[1] = m_vD1 + (m_vC * 2.0 + m_vD * (3.0 * s)) * s;
                if (lNumDerivatives >= 2)
                    aPointAndDerivatives[2] = m_vC * 2.0 + m_vD * (6.0 * s);
                if (lNumDerivatives >= 3)
                    aPointAndDerivatives[3] = m_vD * 6.0;
                for (int k = 4; k <= lNumDerivatives; k++)
                    aPointAndDerivatives[k] = new IwVector3d(0.0, 0.0, 0.0);
            }

            /// <summary>
            /// The Bezier control polygon: P1, P1 + D1/3, P2 - D2/3, P2.
            /// </summary>
            public readonly void GetBezierPoints(out IwVector3d rP1, out IwVector3d rP2, out IwVector3d rP3, out IwVector3d rP4)
            {
                rP1 = m_vP1;
                rP2 = m_vP1 + m_vD1 * (1.0 / 3.0);
                rP3 = m_vP2 - m_vD2 * (1.0 / 3.0);
                rP4 = m_vP2;
            }
        }
    }
}
