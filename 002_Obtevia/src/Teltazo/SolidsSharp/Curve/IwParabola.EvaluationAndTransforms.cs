using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation, spline form, mirroring and transformation of IwParabola. The parabola is
    /// P(t) = O + f t^2 X + 2 f t Y (f the focal distance, O the vertex).
    /// </summary>
    public partial class IwParabola
    {
        /// <summary>Reinitializes a pooled parabola as a copy of another.</summary>
        protected void PooledInit(IwParabola source)
        {
            PooledInit(source.Position.Origin, source.Position.XAxis, source.Position.YAxis,
                source.NaturalInterval.Min, source.NaturalInterval.Max, source.m_dFocalDist, source.Dimension);
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            double f = m_dFocalDist, t = dParameter;
            IwVector3d x = m_vPosition.XAxis, y = m_vPosition.YAxis;
            aPointAndDerivatives[0] = m_vPosition.Origin + x * (f * t * t) + y * (2.0 * f * t);
            if (lNumDerivatives >= 1)
                aPointAndDerivatives[1] = x * (2.0 * f * t) + y * (2.0 * f);
            if (lNumDerivatives >= 2)
                aPointAndDerivatives[2] = x * (2.0 * f);
            for (int k = 3; k <= lNumDerivatives; k++)
                aPointAndDerivatives[k] = IwVector3d.Zero;
        }

        /// <summary>
        /// The exact quadratic (non-rational) Bezier of the arc, with the same parameterization:
        /// its middle point is P(t0) + P'(t0) (t1 - t0) / 2.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwExtent1d interval = NaturalInterval;
            Span<IwVector3d> d = stackalloc IwVector3d[2];
            Evaluate(interval.Min, 1, true, d);
            IwVector3d end = EvaluatePoint(interval.Max);
            var pieces = new List<(IwVector3d, IwVector3d, double, IwVector3d)>
            {
                (d[0], d[0] + d[1] * (0.5 * interval.Length), 1.0, end)
            };
            return MakeQuadraticSpline(pieces, interval, Dimension);
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var copy = (IwParabola)Clone();
            copy.m_vPosition.SetCanonical(mirrorPlane.MirrorPoint(m_vPosition.Origin),
                mirrorPlane.MirrorVector(m_vPosition.XAxis), mirrorPlane.MirrorVector(m_vPosition.YAxis));
            return copy;
        }

        /// <summary>
        /// Scales (in the curve's own coordinates) by the optional scale, then moves by the
        /// placement. P = O + t^2 A + t B stays a parabola: its vertex is at t = c with
        /// (2 c A + B).A = 0, and the new parameter is k (t - c).
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            IwVector3d origin = m_vPosition.Origin;
            IwVector3d a = m_vPosition.XAxis * m_dFocalDist;
            IwVector3d b = m_vPosition.YAxis * (2.0 * m_dFocalDist);
            if (cpOptScale.HasValue)
            {
                origin = origin.Multiply(cpOptScale.Value);
                a = a.Multiply(cpOptScale.Value);
                b = b.Multiply(cpOptScale.Value);
            }
            origin = crRotateNMove.TransformPoint(origin);
            a = crRotateNMove.TransformVector(a);
            b = crRotateNMove.TransformVector(b);
            double aa = a.LengthSquared();
            if (aa <= 0.0)
            {
                IwAssert.Fails();
                return;
            }
            double c = -a.Dot(b) / (2.0 * aa);
            IwVector3d vertex = origin + a * (c * c) + b * c;
            IwVector3d side = a * (2.0 * c) + b;
            double sideLength = side.Length();
            if (sideLength <= 0.0)
            {
                IwAssert.Fails();
                return;
            }
            // f' k^2 = |A| and 2 f' k = |2 c A + B|.
            double alen = Math.Sqrt(aa);
            double k = 2.0 * alen / sideLength;
            double focal = alen / (k * k);
            using var scoper = new IwAObject.EditScoper(this);
            m_vPosition.SetCanonical(vertex, a / alen, side / sideLength);
            m_dFocalDist = focal;
            m_vAnalInterval = new IwPeriodicExtent1d(k * (m_vAnalInterval.Min - c), k * (m_vAnalInterval.Max - c));
        }
    }
}
