/*
 * The abstract base for laws that give a scalar value and its first two derivatives at a parameter
 * along an edge. Subclasses read m_vEdgeMap to choose the part of the law the edge covers.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Teltazo.SolidsSharp.Curve
{
    [Serializable]
    public abstract class IwLawCurve
    {
        protected double m_dEdgeArcLength;
        protected IwCurve? m_pExtended;
        /// <summary>
        /// The part of the law spanned by the edge. It defaults to [0, 1], the whole law.
        /// </summary>
        protected IwExtent1d m_vEdgeMap = new IwExtent1d(0.0, 1.0);

        public IwLawCurve()
        {
        }

        /// <summary>
        /// Fills dValues with the value and its first and second derivatives with respect to
        /// dParameter over crCurveInterval.
        /// </summary>
        public abstract void Evaluate(double dParameter, IwExtent1d crCurveInterval,
            bool bReverseOrientation, Span<double> dValues);

        public IwCurve? GetExtendedEdgeCurve()
        {
            return m_pExtended;
        }

        public virtual bool IsLinearLaw()
        {
            return false;
        }

        public void SetEdgeArcLength(double dEdgeArcLength)
        {
            m_dEdgeArcLength = dEdgeArcLength;
        }

        public void SetExtendedEdgeCurve(IwCurve? pExtended)
        {
            m_pExtended = pExtended;
        }
    }
}
