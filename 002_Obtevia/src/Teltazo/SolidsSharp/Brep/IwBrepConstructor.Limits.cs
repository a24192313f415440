using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrepConstructor
    {
        /// <summary>
        /// Sets the interval of the current edge's curve between two nodes: a curve parameter, a
        /// 3D point dropped onto the curve, or a UV point of the face's surface dropped the same
        /// way. On a closed curve an end before the start wraps around by the curve's length of
        /// interval; on an open curve the two are ordered.
        /// </summary>
        public void SetLimits(IwVertexNode crStart, IwVertexNode crEnd)
        {
            if (m_pEdge == null || m_pEdge.Curve == null)
            {
                IwAssert.Fails();
                return;
            }
            var pCurve = m_pEdge.Curve;
            IwExtent1d sNatural = pCurve.NaturalInterval;
            double dStart = my_node_parameter(crStart, sNatural.Min);
            double dEnd = my_node_parameter(crEnd, sNatural.Max);
            // On a closed curve the closing point drops to either end of the interval; a start
            // there is its beginning and an end its end (a full loop is the natural interval).
            if (pCurve.IsClosed(sNatural, m_pEdge.Tolerance))
            {
                if (IwMath.AreSame(dStart, sNatural.Max))
                    dStart = sNatural.Min;
                if (IwMath.AreSame(dEnd, sNatural.Min))
                    dEnd = sNatural.Max;
            }
            if (dEnd < dStart)
            {
                if (pCurve.IsClosed(sNatural, m_pEdge.Tolerance))
                    dEnd += sNatural.Length;
                else
                    (dStart, dEnd) = (dEnd, dStart);
            }
            // A closed curve with both nodes at one point spans its whole interval.
            if (IwMath.AreSame(dStart, dEnd) && pCurve.IsClosed(sNatural, m_pEdge.Tolerance))
                dEnd = dStart + sNatural.Length;
            m_pEdge.Interval = new IwExtent1d(dStart, dEnd);
        }

        private double my_node_parameter(IwVertexNode crNode, double dDefault)
        {
            if (crNode.m_lType == 1)
                return crNode.m_dParameter;
            IwVector3d vPoint = crNode.m_vPoint;
            if (crNode.m_lType == 2)
            {
                var pSurface = m_pEdgeuse?.Face?.Surface;
                if (pSurface == null)
                    return dDefault;
                pSurface.EvaluatePoint(new IwVector2d(crNode.m_vPoint.x, crNode.m_vPoint.y), out vPoint);
            }
            var pCurve = m_pEdge.Curve;
            double dTolerance = Math.Max(m_pEdge.Tolerance, m_pBrep?.Tolerance ?? 0.0);
            pCurve.DropPoint(pCurve.NaturalInterval, vPoint, null, Math.Max(100.0 * dTolerance, 1e-6), null,
                out bool bFound, out double dParameter, out _);
            return bFound ? dParameter : dDefault;
        }
    }
}
