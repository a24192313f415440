/*
 * Describes one Bezier span held as a NURBS reference, which supplies its end points, parameter
 * interval and pseudo box; the cache passed to GetEnds is not consulted.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    public class IwBezierSpanRef : IwSpanRef
    {
        public IwNurbsCurve_ref m_referenceNurb;

        public IwNurbsCurve_ref BezierCurve => m_referenceNurb;

        public override void GetEnds(IwCurveCacheRef rCurveCache, ref IwVector3d rStart, ref IwVector3d rEnd, ref IwExtent1d rIvl)
        {
            m_referenceNurb.GetEnds(ref  rStart,ref  rEnd);
            rIvl = m_referenceNurb.m_interval;
        }

        public override void ComputePseudoBox()
        {
            m_sPseudoBox = m_referenceNurb.CalculatePseudoBox(Interval);
        }

        public override IwExtent1d Interval => m_referenceNurb.NaturalInterval;

        /// <summary>
        /// Each read allocates a new wrapper curve, whereas GetPooledCurve takes one from a pool
        /// and returns the checkout that owns it.
        /// </summary>
        public override IwCurve Curve => new IwNURBSRefCurve(3, m_referenceNurb);

        public override ManagedObjectPool.Checkout GetPooledCurve(out IwCurve curve)
        {
            var result = IwNURBSRefCurve.PooledCreate(3, m_referenceNurb, out var refrCurve);
            curve = refrCurve;
            return result;
        }
    }
}
