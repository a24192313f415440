/*
 * Describes one span of a curve that is evaluated directly rather than through a Bezier piece: it
 * keeps the curve and parameter interval it was built with and computes its pseudo box from them.
 * It gets its end points by evaluating the owning cache's curve across the range covered by its
 * left and right span indexes.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    public class IwAnalyticSpanRef : IwSpanRef
    {
        protected IwExtent1d m_sIvl;
        protected IwCurve m_sCurve; 

        public IwAnalyticSpanRef(IwCurve curve, IwExtent1d ivl)
        {
            m_sIvl = ivl;
            m_sCurve = curve;
        }

        public override void ComputePseudoBox()
        {
            m_sPseudoBox = m_sCurve.CalculatePseudoBox(m_sIvl);
        }

        public override void GetEnds(IwCurveCacheRef rCurveCache, ref IwVector3d rStart, ref IwVector3d rEnd, ref IwExtent1d rIvl)
        {
            IwSpanRef sLeft = rCurveCache.GetSpanRef(m_lLeft);
            IwCurve crCurve = rCurveCache.GetCurve();
            double dStart = sLeft.Interval.Min;
            // With equal indexes the left span alone gives both bounds.
            double dEnd = m_lLeft == m_lRight ? sLeft.Interval.Max : rCurveCache.GetSpanRef(m_lRight).Interval.Max;
            crCurve.EvaluatePoint(dStart, out rStart);
            crCurve.EvaluatePoint(dEnd, out rEnd);
            rIvl = new IwExtent1d(dStart, dEnd);
        }

        public override IwExtent1d Interval => m_sIvl;
        public override IwCurve Curve => m_sCurve;
        public override ManagedObjectPool.Checkout GetPooledCurve(out IwCurve curve)
        {
            return new() { Object = curve = m_sCurve };
        }
    }
}
