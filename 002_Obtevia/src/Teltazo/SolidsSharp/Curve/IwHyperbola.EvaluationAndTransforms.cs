using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation, spline form, mirroring and transformation of IwHyperbola. The hyperbola is
    /// P(t) = O + a cosh(t) X + b sinh(t) Y.
    /// </summary>
    public partial class IwHyperbola
    {
        /// <summary>Reinitializes a pooled hyperbola as a copy of another.</summary>
        protected void PooledInit(IwHyperbola source)
        {
            PooledInit(source.Position.Origin, source.Position.XAxis, source.Position.YAxis,
                source.NaturalInterval.Min, source.NaturalInterval.Max, source.m_dSemiAxis, source.m_dSemiImageAxis, source.Dimension);
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            IwVector3d x = m_vPosition.XAxis * m_dSemiAxis;
            IwVector3d y = m_vPosition.YAxis * m_dSemiImageAxis;
            double ch = Math.Cosh(dParameter), sh = Math.Sinh(dParameter);
            for (int k = 0; k <= lNumDerivatives; k++)
            {
                // Derivatives of cosh and sinh alternate between the two.
                IwVector3d v = k % 2 == 0 ? x * ch + y * sh : x * sh + y * ch;
                aPointAndDerivatives[k] = k == 0 ? m_vPosition.Origin + v : v;
            }
        }

        /// <summary>
        /// The exact rational quadratic spline of the arc, one piece per parameter length of at
        /// most 1 (a piece from t0 to t1 has its middle point at the tangents' meeting point and
        /// weight cosh((t1 - t0) / 2)).
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwExtent1d interval = NaturalInterval;
            int count = Math.Max(1, (int)Math.Ceiling(interval.Length));
            var pieces = new List<(IwVector3d, IwVector3d, double, IwVector3d)>(count);
            IwVector3d x = m_vPosition.XAxis * m_dSemiAxis;
            IwVector3d y = m_vPosition.YAxis * m_dSemiImageAxis;
            IwVector3d o = m_vPosition.Origin;
            for (int i = 0; i < count; i++)
            {
                double t0 = interval.Evaluate((double)i / count), t1 = interval.Evaluate((i + 1.0) / count);
                double half = 0.5 * (t1 - t0), mid = 0.5 * (t0 + t1);
                double w = Math.Cosh(half);
                IwVector3d middle = o + (x * Math.Cosh(mid) + y * Math.Sinh(mid)) / w;
                pieces.Add((o + x * Math.Cosh(t0) + y * Math.Sinh(t0), middle, w, o + x * Math.Cosh(t1) + y * Math.Sinh(t1)));
            }
            return MakeQuadraticSpline(pieces, interval, Dimension);
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var copy = (IwHyperbola)Clone();
            copy.m_vPosition.SetCanonical(mirrorPlane.MirrorPoint(m_vPosition.Origin),
                mirrorPlane.MirrorVector(m_vPosition.XAxis), mirrorPlane.MirrorVector(m_vPosition.YAxis));
            return copy;
        }

        /// <summary>
        /// Scales (in the curve's own coordinates) by the optional scale, then moves by the
        /// placement. P = O + u cosh t + v sinh t stays a hyperbola; its new axes follow from the
        /// hyperbolic turn s with tanh(2 s) = -2 u.v / (|u|^2 + |v|^2), and the interval shifts by s.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            IwVector3d origin = m_vPosition.Origin;
            IwVector3d u = m_vPosition.XAxis * m_dSemiAxis;
            IwVector3d v = m_vPosition.YAxis * m_dSemiImageAxis;
            if (cpOptScale.HasValue)
            {
                origin = origin.Multiply(cpOptScale.Value);
                u = u.Multiply(cpOptScale.Value);
                v = v.Multiply(cpOptScale.Value);
            }
            origin = crRotateNMove.TransformPoint(origin);
            u = crRotateNMove.TransformVector(u);
            v = crRotateNMove.TransformVector(v);

            double s = 0.5 * Math.Atanh(Math.Clamp(-2.0 * u.Dot(v) / (u.LengthSquared() + v.LengthSquared()), -0.999999999999, 0.999999999999));
            // P = O + X' cosh(t - s) + Y' sinh(t - s) with X' = u cosh s + v sinh s,
            // Y' = u sinh s + v cosh s.
            IwVector3d xAxis = u * Math.Cosh(s) + v * Math.Sinh(s);
            IwVector3d yAxis = u * Math.Sinh(s) + v * Math.Cosh(s);
            double a = xAxis.Length(), b = yAxis.Length();
            if (a <= 0.0 || b <= 0.0)
            {
                IwAssert.Fails();
                return;
            }
            using var scoper = new IwAObject.EditScoper(this);
            m_vPosition.SetCanonical(origin, xAxis / a, yAxis / b);
            m_dSemiAxis = a;
            m_dSemiImageAxis = b;
            m_vAnalInterval = new IwPeriodicExtent1d(m_vAnalInterval.Min - s, m_vAnalInterval.Max - s);
        }
    }
}
