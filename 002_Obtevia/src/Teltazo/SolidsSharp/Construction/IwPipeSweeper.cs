/*
 * Sets up a pipe sweep from either a fixed radius or a law curve, plus an optional angle span.
 * Both constructors start the span at 0 to 360 degrees and replace either end only when a value is
 * given. The base receives just the tolerance, with zeros for its other three settings.
 */
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwPipeSweeper : IwSurfaceSweeper
    {
        private double m_dRadius;
        private double m_dStartAngleDeg;
        private double m_dEndAngleDeg;
        private bool m_bKeepPurpendicular;
        private IwLawCurve m_pLaw;
        /// <summary>
        /// Fixed-radius form; no law curve is set.
        /// </summary>
        public IwPipeSweeper(double d3DTolerance, double dRadius, double? pStartAngleDeg, double? pEndAngleDeg, bool bKeepPurpendicular) : base(d3DTolerance, 0.0, 0.0, 0.0)
        {
            m_dRadius = dRadius;
            m_dStartAngleDeg = 0.0;
            m_dEndAngleDeg = 360.0;
            m_bKeepPurpendicular = bKeepPurpendicular;
            m_pLaw = null;

            // A null angle keeps the default, so passing only an end angle of 180 gives a span of
            // 0 to 180 degrees.
            if (pStartAngleDeg != null)
            {
                m_dStartAngleDeg = pStartAngleDeg.Value;
            }

            if (pEndAngleDeg != null)
            {
                m_dEndAngleDeg = pEndAngleDeg.Value;
            }
        }

        public IwPipeSweeper(double d3DTolerance,
                         IwLawCurve pLaw,
                         double? pStartAngleDeg,
                         double? pEndAngleDeg) : base(d3DTolerance, 0.0, 0.0, 0.0)
        {
            // Law form: the radius stays zero and keeping perpendicular is off.
            m_dRadius = 0.0;
            m_dStartAngleDeg = 0.0;
            m_dEndAngleDeg = 360.0;
            m_bKeepPurpendicular = false;
            m_pLaw = pLaw;
            if (pStartAngleDeg != null)
            {
                m_dStartAngleDeg = pStartAngleDeg.Value;
            }

            if (pEndAngleDeg != null)
            {
                m_dEndAngleDeg = pEndAngleDeg.Value;
            }
        }
    }
}
