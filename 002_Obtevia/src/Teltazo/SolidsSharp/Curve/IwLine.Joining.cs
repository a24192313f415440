using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwLine
    {
        /// <summary>
        /// The line segment covering this line over the interval and the other line over its
        /// interval, when the two pieces lie on one line and touch or overlap (within the
        /// tolerance); null otherwise. The result keeps this line's parameterization, its interval
        /// stretched to the other piece's ends.
        /// </summary>
        public IwLine JoinWith(in IwExtent1d interval, IwLine other, in IwExtent1d otherInterval, double tol)
        {
            if (other == null)
                return null;
            IwVector3d speed = m_vLineVector * m_dScale;
            double speedSquared = speed.LengthSquared();
            if (!(speedSquared > 0.0))
                return null;
            other.EvaluatePoint(otherInterval.Min, out IwVector3d otherStart);
            other.EvaluatePoint(otherInterval.Max, out IwVector3d otherEnd);
            double Parameter(IwVector3d p) => (p - m_vLinePoint).Dot(speed) / speedSquared;
            double DistanceFromLine(IwVector3d p) => (m_vLinePoint + speed * Parameter(p) - p).Length();
            if (DistanceFromLine(otherStart) > tol || DistanceFromLine(otherEnd) > tol)
                return null;
            double a = Parameter(otherStart), b = Parameter(otherEnd);
            double otherMin = Math.Min(a, b), otherMax = Math.Max(a, b);
            double paramTol = tol / Math.Sqrt(speedSquared);
            if (otherMin > interval.Max + paramTol || otherMax < interval.Min - paramTol)
                return null;
            var joined = new IwExtent1d(Math.Min(interval.Min, otherMin), Math.Max(interval.Max, otherMax));
            return new IwLine(m_vLinePoint, m_vLineVector, joined, m_dScale, m_lDim);
        }
    
        /// <summary>A line is a line: its start point and the vector to its end.</summary>
        public override bool IsApproxLine(int lNumberOfSamplePoints, double dTol, out IwVector3d rLinePoint, out IwVector3d rLineVector)
        {
            GetEnds(out IwVector3d start, out IwVector3d end);
            rLinePoint = start;
            rLineVector = end - start;
            return true;
        }
    }
}
