using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Base of the curves with a closed form (lines and the planar conics and sine curves). Their
    /// parameter range is an analytic interval, periodic for the closed curves; each subclass
    /// writes and reads that interval with its own fields.
    /// </summary>
    public abstract class IwAnalyticCurve : IwCurve
    {
        /// <summary>
        /// Tolerances of the analytic curves' comparisons: Epsilon for parameters and lengths,
        /// MinEpsilon for the sines of angles between axes.
        /// </summary>
        protected static class Tol
        {
            public const double Epsilon = 1.0e-10;
            public const double MinEpsilon = 1.0e-12;
        }

        /// <summary>
        /// The parameter range of the curve (degrees for the periodic curves).
        /// </summary>
        protected IwPeriodicExtent1d m_vAnalInterval;

        protected IwAnalyticCurve(byte dimension) : base(dimension)
        {
        }

        protected IwAnalyticCurve(IwAnalyticCurve sourceCurve) : base(sourceCurve)
        {
            m_vAnalInterval = sourceCurve.m_vAnalInterval;
        }

        protected IwAnalyticCurve()
        {
        }

        /// <summary>
        /// The analytic interval as an increasing interval: a wrapped periodic range such as
        /// (300, 60) reads as (300, 420).
        /// </summary>
        public override IwExtent1d NaturalInterval => m_vAnalInterval.ToNonPeriodic();

        /// <summary>
        /// The widest parameter range the curve's equation allows.
        /// </summary>
        public abstract IwExtent1d GetUnboundInterval();

        /// <summary>
        /// Copies the dimension and the analytic interval; subclasses add their own fields.
        /// </summary>
        public void CopyTo(IwAnalyticCurve result)
        {
            result.m_lDim = m_lDim;
            result.m_vAnalInterval = m_vAnalInterval;
        }
    }
}
