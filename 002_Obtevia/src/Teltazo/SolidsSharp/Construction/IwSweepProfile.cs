/*
 * Pairs a sweep profile curve with two parameter intervals split at a middle value, plus backward
 * and forward bias weights that start at 1.0.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwSweepProfile
    {
        public IwBSplineCurve m_p3DCurve;
        public IwExtent1d m_vMinIvl;
        public IwExtent1d m_vMaxIvl;
        public double m_dBackwardBias;
        public double m_dForwardBias;

        public IwSweepProfile(IwBSplineCurve p3DCurve, double dMin, double dMid, double dMax) 
        {
            m_p3DCurve = p3DCurve;
            // dMin 0, dMid 0.4 and dMax 1 give [0, 0.4] and [0.4, 1], which share dMid.
            m_vMinIvl = new IwExtent1d(dMin, dMid, false);
            m_vMaxIvl = new IwExtent1d(dMid, dMax, false);
            m_dBackwardBias = 1.0;
            m_dForwardBias = 1.0;
        }

    }
}
