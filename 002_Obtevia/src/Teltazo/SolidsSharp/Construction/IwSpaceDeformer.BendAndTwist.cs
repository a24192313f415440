using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwBendDeformer
    {
        /// <summary>
        /// Bends the reference line (from the base point along the reference vector) onto the
        /// arc of the given radius about the circle placement's origin, starting at the base
        /// point: a point's distance s along the line becomes arc length, its offset towards the
        /// centre turns with the arc and its offset out of the bend plane is kept. Points before
        /// the base point stay; points past the arc's length continue along the extended line
        /// (the arc's end tangent). Without a radius or arc nothing moves.
        /// </summary>
        public override IwVector3d DeformPoint(IwVector3d originalPoint)
        {
            if (m_radius <= 0.0 || m_arcLength <= 0.0 || m_refLineVector.IsZeroVector())
            {
                return originalPoint;
            }
            IwVector3d t0 = m_refLineVector.Unit();
            IwVector3d vToCentre = m_circlePlace.Origin - m_basePoint;
            vToCentre = vToCentre - t0 * vToCentre.Dot(t0);
            if (vToCentre.IsZeroVector())
            {
                return originalPoint;
            }
            IwVector3d n0 = vToCentre.Unit();
            IwVector3d b = t0.CrossProduct(n0);
            IwVector3d d = originalPoint - m_basePoint;
            double s = d.Dot(t0);
            if (s <= 0.0)
            {
                return originalPoint;
            }
            double dIn = d.Dot(n0);
            double dOut = d.Dot(b);
            double theta = Math.Min(s, m_arcLength) / m_radius;
            IwVector3d vCentre = m_basePoint + n0 * m_radius;
            IwVector3d vOnArc = vCentre - n0 * (m_radius * Math.Cos(theta)) + t0 * (m_radius * Math.Sin(theta));
            IwVector3d vInward = n0 * Math.Cos(theta) - t0 * Math.Sin(theta);
            IwVector3d vTangent = n0 * Math.Sin(theta) + t0 * Math.Cos(theta);
            IwVector3d vResult = vOnArc + vInward * dIn + b * dOut;
            if (s > m_arcLength)
            {
                IwVector3d vAlong = m_extendedLineVector.IsZeroVector() ? vTangent : m_extendedLineVector.Unit();
                vResult = vResult + vAlong * (s - m_arcLength);
            }
            return vResult;
        }
    }

    public partial class IwTwistDeformer
    {
        /// <summary>
        /// Turns the point about the twist axis through the origin by an angle growing linearly
        /// with its height along the axis over the twist limits (none below them, the full angle
        /// above); points whose height lies outside a valid twist boundary are left where they
        /// are.
        /// </summary>
        public override IwVector3d DeformPoint(IwVector3d originalPoint)
        {
            if (m_vTwistZAxis.IsZeroVector() || m_dTwistAngleDeg == 0.0)
            {
                return originalPoint;
            }
            IwVector3d k = m_vTwistZAxis.Unit();
            IwVector3d d = originalPoint - m_vOrigin;
            double h = d.Dot(k);
            if (m_vTwistBoundary.Length > 0.0 && !m_vTwistBoundary.ContainsValue(h, 0.0))
            {
                return originalPoint;
            }
            double f;
            if (m_vTwistZLimits.Length <= 0.0)
            {
                f = h >= m_vTwistZLimits.Min ? 1.0 : 0.0;
            }
            else
            {
                f = Math.Min(1.0, Math.Max(0.0, (h - m_vTwistZLimits.Min) / m_vTwistZLimits.Length));
            }
            double a = IwMath.DegreesToRadians(m_dTwistAngleDeg * f);
            double c = Math.Cos(a);
            double s = Math.Sin(a);
            return m_vOrigin + d * c + k.CrossProduct(d) * s + k * (k.Dot(d) * (1.0 - c));
        }
    }
}
