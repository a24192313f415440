using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation, spline form, mirroring and reversal of IwSine. The curve is
    /// P(t) = O + t X + A sin(f t + phase) Y, with the sine's argument in degrees.
    /// </summary>
    public partial class IwSine
    {
        /// <summary>Reinitializes a pooled sine curve as a copy of another.</summary>
        protected void PooledInit(IwSine source)
        {
            _phaseDeg = source._phaseDeg;
            _frequency = source._frequency;
            _amplitude = source._amplitude;
            PooledInit(source.m_vPosition, source.m_vAnalInterval, source.Dimension);
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            const double c = Math.PI / 180.0;
            double arg = (_frequency * dParameter + _phaseDeg) * c;
            double rate = _frequency * c;
            IwVector3d x = m_vPosition.XAxis, y = m_vPosition.YAxis;
            aPointAndDerivatives[0] = m_vPosition.Origin + x * dParameter + y * (_amplitude * Math.Sin(arg));
            double factor = rate;
            for (int k = 1; k <= lNumDerivatives; k++)
            {
                IwVector3d v = y * (_amplitude * factor * Math.Sin(arg + k * 0.5 * Math.PI));
                aPointAndDerivatives[k] = k == 1 ? v + x : v;
                factor *= rate;
            }
        }

        /// <summary>
        /// A cubic spline within 1e-6 of the curve's size (Hermite spans halved until close).
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwExtent1d interval = NaturalInterval;
            double size = Math.Max(interval.Length, Math.Abs(_amplitude));
            var breaks = new List<double> { interval.Min, interval.Max };
            using var checkout = PooledApproximateCurve(IwApproxAlgorithmType.Hermite, breaks, 1e-6 * Math.Max(size, 1.0),
                out _, out IwBSplineCurve spline, false);
            return spline;
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var copy = new IwSine(this);
            copy.m_vPosition.SetCanonical(mirrorPlane.MirrorPoint(m_vPosition.Origin),
                mirrorPlane.MirrorVector(m_vPosition.XAxis), mirrorPlane.MirrorVector(m_vPosition.YAxis));
            return copy;
        }

        /// <summary>
        /// Reverses the direction: t becomes -t, with X reversed and the phase negated (and the
        /// amplitude's sign kept by the sine's oddness), so every point stays.
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            rNewInterval = new IwExtent1d(-crOldInterval.Max, -crOldInterval.Min);
            m_vAnalInterval = m_vAnalInterval.GetInvertedInterval();
            // A sin(f t + p) = A sin(f (-t') + p) = -A sin(f t' - p).
            m_vPosition.SetCanonical(m_vPosition.Origin, -m_vPosition.XAxis, m_vPosition.YAxis);
            _phaseDeg = -_phaseDeg;
            _amplitude = -_amplitude;
        }
    
        /// <summary>
        /// Applies the component-wise scale to the sine in place (before the placement's move):
        /// exact when the stretched X and Y axes keep their directions (each along a world axis,
        /// or the scale uniform); otherwise the scaled curve is no sine and an IwException tells.
        /// </summary>
        private void my_apply_scale(IwVector3d scale)
        {
            IwVector3d x = m_vPosition.XAxis, y = m_vPosition.YAxis;
            IwVector3d sx = x.Multiply(scale), sy = y.Multiply(scale);
            double kx = sx.Length(), ky = sy.Length();
            if (!(kx > 0.0) || !(ky > 0.0) || sx.CrossProduct(x).Length() > 1e-12 * kx || sy.CrossProduct(y).Length() > 1e-12 * ky)
                throw new IwException("IwSine: a scale that turns the sine's axes does not keep it a sine");
            IwVector3d origin = m_vPosition.Origin.Multiply(scale);
            m_vPosition.SetCanonical(origin, x, y);
            IwExtent1d interval = NaturalInterval;
            m_vAnalInterval = new IwPeriodicExtent1d(interval.Min * kx, interval.Max * kx, m_vAnalInterval.Period is double p ? p * kx : null);
            _frequency /= kx;
            _amplitude *= ky;
        }
    }
}
