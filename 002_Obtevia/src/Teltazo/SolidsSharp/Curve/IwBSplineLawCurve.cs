/*
 * Maps a parameter along an edge to a scalar value, such as a blend radius, by reading the x
 * coordinate of a B-spline law curve. Each constructor builds that curve a different way: by
 * interpolating sampled radii, by sampling an elliptical profile between a start and an end
 * radius, or by resampling a Hermite blend between two values. Every construction stores the law
 * value in x and the curve parameter in y or in the interpolation parameters. Evaluate then maps
 * an edge parameter through the edge map into the law curve's interval and scales the derivatives
 * by the chain rule.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using OblaVio.CurveAnalysis;
using System.Diagnostics.CodeAnalysis;

namespace Teltazo.SolidsSharp.Curve
{
    [Serializable]
    public class IwBSplineLawCurve : IwLawCurve
    {
        /// <summary>
        /// The law curve whose x coordinate is the law value. Each constructor sets it, except the
        /// sampled-radii constructor when interpolation yields no curve.
        /// </summary>
        private IwBSplineCurve m_pLawCurve;

        /// <summary>
        /// Wraps an existing curve as it is, with no resampling, and takes its edge map as given.
        /// </summary>
        public IwBSplineLawCurve(IwBSplineCurve pCurve, IwExtent1d crEdgeMap)
        {
            m_pLawCurve = pCurve;
            m_vEdgeMap = crEdgeMap;
        }

        /// <summary>
        /// Builds the law from radii at parameters; the two lists are read pairwise and the first
        /// and last parameters fix the normalization. rbError is true when interpolation produced
        /// no curve.
        /// </summary>
        public IwBSplineLawCurve(List<double> crParameters, List<double> crRadii, int lLawBlendingType,
            IwExtent1d crEdgeMap, out bool rbError)
        {
            m_vEdgeMap = crEdgeMap;
            List<IwVector3d> points = new List<IwVector3d>();
            List<IwVector3d> derivs = new List<IwVector3d>();
            List<double> parameters = new List<double>();
            int lNumDefPoints = crRadii.Count;

            IwAssert.IsTrue(lNumDefPoints > 1);
            double dMinParam = crParameters[0];
            double dMaxParam = crParameters[lNumDefPoints - 1];
            // Parameters are shifted by the first and scaled by 1/(last − first). For example,
            // [2, 4, 6] becomes [0, 0.5, 1].
            double dMaxMinRatio = 1.0 / (dMaxParam - dMinParam);
            for (int lIndex = 0; lIndex < lNumDefPoints; lIndex++)
            {
                double value = crRadii[lIndex];
                // When a radius is within 1e-10 of the previous input radius, it is raised by a
                // relative 1e-5. For example, radii [5, 5] become [5, 5.00005]. The comparison
                // uses the previous input value, not the raised one.
                if (lIndex > 0 && Math.Abs(value - crRadii[lIndex - 1]) < 1.0e-10)
                    value = value + 1.0e-5 * value;

                double parameter = (crParameters[lIndex] - dMinParam) * dMaxMinRatio;

                // The x coordinate carries the radius and the y coordinate the parameter. The
                // tangents have zero x and an equal y share, 1/(n−1).
                points.Add(new IwVector3d(value, parameter));
                // With four points, each tangent is (0, 1/3).
                double deriv = 1.0 / (lNumDefPoints - 1);
                derivs.Add(new IwVector3d(0.0, deriv));

                parameters.Add(parameter);
            }

            var rpCurve = default(IwBSplineCurve?);
            int lDegree = 3;
            // Blending type 1 interpolates the points and the equal tangents. Otherwise the curve
            // depends on the point count: two points give a straight segment converted to NURBS,
            // three give a quadratic interpolant, and more give a cubic one.
            if (lLawBlendingType == 1)
            {
                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.ChordLength, (byte)3, lDegree, points, derivs, null, out rpCurve);
            }
            else if (lNumDefPoints == 2)
            {
                rpCurve = IwCurve.CreateLineSegment((byte)3, true, points[0], points[1]).GetNURBS(true);
            }
            else if (lNumDefPoints == 3)
            {
                lDegree = 2;
                IwBSplineCurve.InterpolatePoints(points, parameters, lDegree, null, null, false, IwCurveParameterizationType.ChordLength, out rpCurve);
            }
            else
            {
                IwBSplineCurve.InterpolatePoints(points, parameters, lDegree, null, null, false, IwCurveParameterizationType.ChordLength, out rpCurve);
            }

            // Leaves m_pLawCurve unset and reports the failure through rbError.
            if (rpCurve == null)
            {
                rbError = true;
                return;
            }
            rbError = false;
            m_pLawCurve = rpCurve;
        }

        /// <summary>
        /// Samples an elliptical profile between dStartRadius and dEndRadius over dAngleSpan and
        /// interpolates it with a quadratic B-spline. Each point stores the radius in x and the
        /// angle in y.
        /// </summary>
        public IwBSplineLawCurve(double dStartRadius, double dEndRadius,
            double dOuterRadius, double dAngleSpan, double dStartDeriv, double dEndDeriv, IwExtent1d? pOptEdgeMap)
        {
            if (pOptEdgeMap != null)
            {
                m_vEdgeMap = pOptEdgeMap.Value;
            }

            List<IwVector3d> points = new List<IwVector3d>();
            List<double> parameters = new List<double>();

            // The outer radius must exceed both end radii, otherwise the distances below are not
            // positive.
            if (dOuterRadius <= dEndRadius || dOuterRadius <= dStartRadius)
            {
                IwAssert.Message("Possible Problem");
                // Invalid outer radius requested - ensure not the case.
                dOuterRadius = dEndRadius + dStartRadius;
            }

            IwExtent1d aRadialBand = new IwExtent1d(0.0, 1.0);

            var aCurveNatInt = aRadialBand;
            uint ui = (uint)100;
            // The ellipse's x semi-axis is dDiagDist, and b is the y semi-axis that puts the point
            // (a1, b1) on it. That point lies at distance dTrimDist along the direction
            // dAngleSpan.
            double dTrimDist = dOuterRadius - dEndRadius;
            double dDiagDist = dOuterRadius - dStartRadius;
            double a1 = dTrimDist * Math.Cos(dAngleSpan);
            double b1 = dTrimDist * Math.Sin(dAngleSpan);
            double a1a1 = (a1 * a1);
            double a2 = dDiagDist * dDiagDist;
            double behind = 1.0 - a1a1 / a2;
            double b1b1 = b1 * b1;
            double b2 = b1b1 / behind;
            double b = IwMath.Sqrt(b2);
            // Takes 101 samples, with t stepping through [0, 1] in steps of 0.01.
            for (int lIndex = 0; lIndex <= (int)ui; ++lIndex)
            {
                double radialDistance = (double)lIndex / (double)ui;
                double t = aCurveNatInt.Evaluate(radialDistance);
                double angle2Pt = t * dAngleSpan;
                // Theta is the ellipse's parametric angle for the ray at angle2Pt. The sample is
                // then the ellipse point on that ray, and its distance from the centre is
                // subtracted from the outer radius. At t = 0, theta is 0, the distance is
                // dDiagDist, and the radius is dStartRadius. For a span in (0, π/2), t = 1 reaches
                // (a1, b1), so the radius is dEndRadius.
                double theta = Math.Atan(Math.Tan(angle2Pt) * dDiagDist / b);
                double a = dDiagDist * Math.Cos(theta);
                double bbb = b * Math.Sin(theta);
                double bbbb = bbb * bbb;
                double aaa = a * a;
                double whatIsThis = IwMath.Sqrt(aaa + bbbb);
                double currentRadius = dOuterRadius - whatIsThis;
                points.Add(new IwVector3d(currentRadius, angle2Pt));
                parameters.Add(t);
            }
            int degree = 2;
            IwBSplineCurve.InterpolatePoints(points, parameters, degree, null, null, false, IwCurveParameterizationType.ChordLength, out var rpCurve);
            m_pLawCurve = rpCurve;
        }

        /// <summary>
        /// Blends from dStartValue to dEndValue with a Hermite curve in the plane. Its x runs from
        /// 0 to 1 and acts as the law parameter, and its y is the value. The curve is then
        /// resampled into a cubic B-spline.
        /// </summary>
        public IwBSplineLawCurve(double dStartValue, double dEndValue, double dStartDeriv, double dEndDeriv, IwExtent1d? pOptEdgeMap)
        {
            if (pOptEdgeMap != null)
            {
                m_vEdgeMap = pOptEdgeMap.Value;
            }

            double dStart = 1.0;
            double dEnd = 2.0;

            // The x parts of the end tangents are 1 and 2. They are swapped when the value
            // decreases, so the tangent x lengths depend on the direction of change.
            if (dStartValue > dEndValue)
            {
                double temp = dStart;
                dStart = dEnd;
                dEnd = temp;
            }

            IwVector3d startPoint = new IwVector3d(0.0, dStartValue);
            IwVector3d endPoint = new IwVector3d(1.0, dEndValue);
            IwVector3d startDeriv = new IwVector3d(dStart, dStartDeriv);
            IwVector3d endDeriv = new IwVector3d(dEnd, dEndDeriv);

            IwHermiteCurve pHermiteCurve = new IwHermiteCurve(startPoint, startDeriv, endPoint, endDeriv, 2);

            IwExtent1d curveDomain = pHermiteCurve.NaturalInterval;

            int ui = 100;

            List<IwVector3d> interpPnts = new List<IwVector3d>();
            List<double> interpParams = new List<double>();

            // Samples 101 points over the Hermite curve's natural interval.
            for (int lIndex = 0; lIndex <= ui; lIndex++)
            {
                double parameter = (double)lIndex / (double)ui;
                double t = curveDomain.Evaluate(parameter);
                IwVector3d pt;
                pt = new IwVector3d();
                pHermiteCurve.EvaluatePoint(t, out pt);

                double valueAtParameter = pt.y;

                // Swaps the coordinates so that the value goes in x, as Evaluate reads it. The
                // Hermite x is used as the interpolation parameter.
                interpPnts.Add(new IwVector3d(valueAtParameter, pt.x));
                interpParams.Add(pt.x);
            }
            int degree = 3;

            IwBSplineCurve.InterpolatePoints(interpPnts, interpParams, degree, null, null, false, IwCurveParameterizationType.ChordLength, out var rpCurve);
            m_pLawCurve = rpCurve;
        }

        public override bool IsLinearLaw()
        {
            // True only when the law curve is a straight line.
            return CurveAnalysis.IsLine(m_pLawCurve);
        }

        /// <summary>
        /// The law's value is the x coordinate of the law curve. The parameter is normalized over
        /// the edge's curve interval (flipped when reversed), mapped into the edge map and then
        /// onto the law curve's interval; the slope and second derivative follow by the chain
        /// rule (ds/dt = law interval length * edge map length / curve interval length, negated
        /// when reversed).
        /// </summary>
        public override void Evaluate(double dParameter, IwExtent1d crCurveInterval, bool bReverseOrientation, Span<double> dValues)
        {
            // Example: a curve interval of [0, 10], a parameter of 2.5 and an edge map of [0.2,
            // 0.6] give alpha 0.25 and blended 0.3. For a law interval of [0, 4], s is 1.2 and
            // dsdt is 4 × 0.4 / 10 = 0.16. With reversed orientation, alpha is 0.75 and dsdt is
            // −0.16.
            double alpha = (dParameter - crCurveInterval.Min) / (crCurveInterval.Max - crCurveInterval.Min);
            if (bReverseOrientation)
                alpha = 1.0 - alpha;
            double blended = m_vEdgeMap.Min + alpha * (m_vEdgeMap.Max - m_vEdgeMap.Min);
            IwExtent1d lawInterval = m_pLawCurve.NaturalInterval;
            // Clamping keeps s inside the law curve's domain even when the edge map or the
            // parameter goes past it.
            double s = lawInterval.ClampValue(lawInterval.Evaluate(blended));

            // Holds the point and its first and second derivatives, so dValues must have room for
            // three entries.
            Span<IwVector3d> derivatives = stackalloc IwVector3d[3];
            m_pLawCurve.Evaluate(s, 2, true, derivatives);
            double dsdt = lawInterval.Length * (m_vEdgeMap.Max - m_vEdgeMap.Min) / (crCurveInterval.Max - crCurveInterval.Min);
            if (bReverseOrientation)
                dsdt = -dsdt;
            dValues[0] = derivatives[0].x;
            dValues[1] = derivatives[1].x * dsdt;
            dValues[2] = derivatives[2].x * dsdt * dsdt;
        }
    }
}
