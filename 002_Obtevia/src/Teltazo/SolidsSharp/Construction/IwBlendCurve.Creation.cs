using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwBlendCurve
    {
        /// <summary>
        /// The blend curve through the blend points (in their order): straight segments for a
        /// line-segment blend; a conic between two points whose tangents meet for a conic blend;
        /// otherwise the interpolating curve that takes the end points' derivatives up to the
        /// continuity (degree 3, 5 or 7 for tangents, second or third derivatives). With
        /// proportional blending the end tangents get the blend scale times the chord as
        /// length, else their own length times the scale (a fair blend uses the scale as its
        /// tangent strength); preventing inflection limits them to two thirds of the chord; a
        /// two-sided blend passes through the chord's middle lifted by the middle bulge along the
        /// end tangents' mean. The curve has the blend's dimension and parameterization.
        /// </summary>
        public void CreateBlendCurve(double d3DTolerance, out IwBSplineCurve rpCurve)
        {
            rpCurve = null;
            var points = new List<IwVector3d>();
            foreach (IwBlendPoint p in m_vPoints)
            {
                points.Add(p.m_vPoint);
            }
            if (points.Count < 2)
            {
                return;
            }
            if (m_eBlendCurveType == IwBlendCurveType.LineSegmentBlend)
            {
                IwBSplineCurve.InterpolatePoints(points, null, 1, null, null, false, m_eParameterization, out rpCurve);
                return;
            }

            IwBlendPoint pStart = m_vPoints[0];
            IwBlendPoint pEnd = m_vPoints[m_vPoints.Count - 1];
            int lContinuity = Math.Min(m_lContinuity, Math.Min(pStart.m_lContinuity, pEnd.m_lContinuity));
            double dChord = pStart.m_vPoint.DistanceBetween(pEnd.m_vPoint);
            IwVector3d t0 = ScaledTangent(pStart, dChord);
            IwVector3d t1 = ScaledTangent(pEnd, dChord);

            if (m_eBlendCurveType == IwBlendCurveType.ConicBlend && points.Count == 2 && !t0.IsZeroVector() && !t1.IsZeroVector())
            {
                // The conic's middle control point is where the end tangents meet.
                IwVector3d vCross = t0.CrossProduct(t1);
                double dDenominator = vCross.LengthSquared();
                if (dDenominator > 1.0e-20 * t0.LengthSquared() * t1.LengthSquared())
                {
                    IwVector3d vGap = pEnd.m_vPoint - pStart.m_vPoint;
                    double a = vGap.CrossProduct(t1).Dot(vCross) / dDenominator;
                    IwVector3d vApex = pStart.m_vPoint + t0 * a;
                    if (a > 0.0)
                    {
                        double w = Math.Max(1.0e-3, Math.Min(m_dBlendScale * 0.5, 0.999));
                        IwBSplineCurve.CreateCanonical(m_lDimension, 2, new List<IwVector3d> { pStart.m_vPoint, vApex, pEnd.m_vPoint },
                            IwBSplineCurveForm.Unspecified, new List<int> { 3, 3 }, new List<double> { 0.0, 1.0 }, IwKnotType.UnspecifiedKnots,
                            new List<double> { 1.0, w, 1.0 }, null, out rpCurve);
                        return;
                    }
                }
            }

            if (m_bTwoSidedBlend && points.Count == 2 && !t0.IsZeroVector() && !t1.IsZeroVector())
            {
                IwVector3d vMean = (t0.Unit() - t1.Unit()) * 0.5;
                points.Insert(1, (pStart.m_vPoint + pEnd.m_vPoint) * 0.5 + vMean * (m_dTwoSidedMiddleBulge * dChord));
            }

            if (lContinuity <= 0 || t0.IsZeroVector() || t1.IsZeroVector())
            {
                IwBSplineCurve.InterpolatePoints(points, null, Math.Min(3, points.Count - 1), null, null, false, m_eParameterization, out rpCurve);
                return;
            }
            var tangents = new List<IwVector3d> { t0, t1 };
            List<IwVector3d> higher = null;
            int lDegree = 3;
            if (lContinuity >= 2)
            {
                higher = new List<IwVector3d>();
                double dScale = TangentScale(pStart, dChord);
                double dEndScale = TangentScale(pEnd, dChord);
                for (int k = 1; k < lContinuity && k < 3; k++)
                {
                    IwVector3d d0 = k < pStart.m_vDerivs.Count ? pStart.m_vDerivs[k] * Math.Pow(dScale, k + 1) : IwVector3d.Zero;
                    IwVector3d d1 = k < pEnd.m_vDerivs.Count ? pEnd.m_vDerivs[k] * Math.Pow(dEndScale, k + 1) : IwVector3d.Zero;
                    higher.Add(d0);
                    higher.Add(d1);
                }
                lDegree = higher.Count == 2 ? 5 : 7;
            }
            IwBSplineCurve.CreateInterpolatingCurve(m_eParameterization, m_lDimension, lDegree, points, tangents, higher, out rpCurve);
        }

        /// <summary>
        /// The factor the point's tangent is scaled by (see CreateBlendCurve), limited so that
        /// the tangent stays within two thirds of the chord when inflection is prevented.
        /// </summary>
        private double TangentScale(IwBlendPoint pPoint, double dChord)
        {
            if (pPoint.m_vDerivs.Count == 0)
            {
                return 0.0;
            }
            double dLength = pPoint.m_vDerivs[0].Length();
            if (dLength == 0.0)
            {
                return 0.0;
            }
            double dScale = m_bProportionalBlending || m_bFairBlend ? m_dBlendScale * dChord / dLength : m_dBlendScale;
            if (m_bPreventInflection && dScale * dLength > 2.0 / 3.0 * dChord)
            {
                dScale = 2.0 / 3.0 * dChord / dLength;
            }
            return dScale * pPoint.m_dBlendWeight;
        }

        private IwVector3d ScaledTangent(IwBlendPoint pPoint, double dChord)
        {
            return pPoint.m_vDerivs.Count == 0 ? IwVector3d.Zero : pPoint.m_vDerivs[0] * TangentScale(pPoint, dChord);
        }
    }
}
