/*
 * A law that varies linearly from a start value to an end value over [0, 1]. The edge map selects
 * the part of that range spanned by the edge. Evaluate returns the value, a constant slope and a
 * zero second derivative.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Teltazo.SolidsSharp.Curve
{
    [Serializable]
    public class IwLinearLawCurve : IwLawCurve
    {
        private double m_dStartValue;
        private double m_dEndValue;

        public IwLinearLawCurve(double dStartValue, double dEndValue, IwExtent1d? pOptEdgeMap)
        {
            m_dStartValue = dStartValue;
            m_dEndValue = dEndValue;
            if (pOptEdgeMap != null)
            {
                m_vEdgeMap = pOptEdgeMap.Value;
            }
        }

        public override void Evaluate(double dParameter, IwExtent1d crCurveInterval, bool bReverseOrientation, Span<double> dValues)
        {
            double min = crCurveInterval.Min;
            double max = crCurveInterval.Max;
            double alpha = (dParameter - min) / (max - min);
            if (bReverseOrientation)
            {
                alpha = 1.0 - alpha;
            }

            double blendedParameter = m_vEdgeMap.Min + alpha * (m_vEdgeMap.Max - m_vEdgeMap.Min);
            // Example: a start of 2, an end of 6, an edge map of [0, 1], an interval of [0, 10]
            // and a parameter of 5 give alpha 0.5 and a value of 4. With an edge map of [0.5, 1],
            // the parameter 0 gives 4.
            dValues[0] = m_dStartValue + blendedParameter * (m_dEndValue - m_dStartValue);

            double endValue = m_dStartValue + m_vEdgeMap.Max * (m_dEndValue - m_dStartValue);
            double startValue = m_dStartValue + m_vEdgeMap.Min * (m_dEndValue - m_dStartValue);
            // The slope is the value change across the edge map divided by the curve interval
            // length, 0.4 in the first example. It is negated when the orientation is reversed.
            dValues[1] = (endValue - startValue) / (crCurveInterval.Max - crCurveInterval.Min);
            if (bReverseOrientation)
            {
                dValues[1] = -dValues[1];
            }

            dValues[2] = 0.0;
        }

        public override bool IsLinearLaw()
        {
            return true;
        }
    }
}
