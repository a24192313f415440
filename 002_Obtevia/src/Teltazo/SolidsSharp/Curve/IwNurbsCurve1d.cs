/*
 * A scalar B-spline with double control points, evaluated through an IwNurbsBasis that holds the
 * degree and knots and provides span search and basis functions. ComputePointCornerCut evaluates
 * by repeated linear blending of one span's control points, wrapping indices when periodic.
 * ComputeDerivatives and ComputeDerivatives2 build derivative control points with
 * CurveDerivativeControlPts, then weight them by basis functions. Only ComputeDerivatives2 remaps
 * a periodic parameter first.
 */
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Curve
{
    // 1D curve to generate a parameter mapping within 0 and 1

    // One dimensional Nurb curve implementation that is required to generate a 
    // parameter mapping between 0.0 and 1.0

    // Follows the NURB Book algorithms for implementing the same
    internal class IwNurbsCurve1d
    {
        internal IwNurbsBasis m_basis;
        List<double> m_controlPoints;

        internal List<double> ControlPoints { get => m_controlPoints;
            set
            {
                m_controlPoints = value;
            }
        }
        internal int Degree { get => m_basis.Degree;
            set
            {
                m_basis.Degree = value;
            }
        }
        internal List<double> KnotVector { get => m_basis.KnotVector;
            set
            {
                m_basis.KnotVector = value;
            }
        }
        internal int NumberKnots { get => m_basis.NumberKnots; }

        internal IwNurbsCurve1d(int degree, List<double> knotVector, List<double> controlPoints)
        {
            m_basis.Degree = degree;
            m_basis.KnotVector = knotVector;
            ControlPoints = controlPoints;
        }

        internal double ComputePointCornerCut(double param)
        {
            if (m_basis.IsPeriodic)
            {
                param = m_basis.FindBetterParam(param);
            }

            // Up to 1e-10 past the last knot is tolerated for rounding; nothing below the first
            // knot is.
            if ((param - KnotVector[NumberKnots - 1] > 1.0e-10) || (param < KnotVector[0]))
            {
                throw new System.Exception("parameter is outside the range of the curve");
            }

            var ptW = new double[Degree + 1];

            if (!m_basis.IsPeriodic)
            {
                if (param == KnotVector[0])
                {
                    return ControlPoints[0];
                }

                // NumberKnots - Degree - 2 is the last control point index, e.g. 9 knots at degree
                // 3 give index 4.
                if (param == KnotVector[NumberKnots - 1])
                {
                    return ControlPoints[NumberKnots - Degree - 2];
                }
            }

            int countCtlPts = ControlPoints.Count;
            if (m_basis.IsPeriodic)
            {
                // Periodic curves store Degree wrapped points, so countCtlPts counts the distinct
                // ones used for wrapping.
                countCtlPts = ControlPoints.Count - Degree;
            }

            int iSpan = m_basis.FindSpan(param, true);
            int iMult = m_basis.FindKnotMult(param);

            // Knot multiplicity m cuts the work to Degree - m rounds over Degree - m + 1 points.
            int nInsertions = Degree - iMult;

            for (int i = 0; i <= nInsertions; i++)
            {
                if (iSpan - Degree + i < 0)
                {
                    ptW[i] = ControlPoints[countCtlPts + iSpan - Degree + i];
                }
                else if (iSpan - Degree + i >= ControlPoints.Count)
                {
                    ptW[i] = ControlPoints[iSpan - Degree + i - countCtlPts];
                }
                else
                {
                    ptW[i] = ControlPoints[iSpan - Degree + i];
                }
            }

            // Rising jOrder lets ptW[jOrder] be overwritten while ptW[jOrder + 1] still holds the
            // previous round. With degree 2, knots [0,0,0,1,2,2,2], param 0.5 and span 2, round
            // one uses alphas 0.5 and 0.25, and round two uses 0.5.
            for (int iOrder = 1; iOrder <= nInsertions; iOrder++)
            {
                for (int jOrder = 0; jOrder <= nInsertions - iOrder; jOrder++)
                {
                    double dAlpha;
                    // Periodic wrap: a negative lower index shifts by countCtlPts, adding
                    // KnotVector[countCtlPts - 1] to param and the upper knot; an upper index past
                    // the end shifts back.
                    if (iSpan - Degree + iOrder + jOrder < 0 && (jOrder + iSpan + 1) > 0)
                    {
                        dAlpha = (param + KnotVector[countCtlPts - 1] - KnotVector[countCtlPts + iSpan - Degree + iOrder + jOrder]) /(KnotVector[jOrder + iSpan + 1] + KnotVector[countCtlPts - 1] -
                             KnotVector[countCtlPts + iSpan - Degree + iOrder + jOrder]);
                    }
                    else if ((jOrder + iSpan + 1) >= NumberKnots)
                    {
                        dAlpha = (param - KnotVector[iSpan - Degree + iOrder + jOrder]) / (KnotVector[jOrder + iSpan + 1 - countCtlPts] - KnotVector[iSpan - Degree + iOrder + jOrder]);
                    }
                    else
                    {
                        dAlpha = (param - KnotVector[iSpan - Degree + iOrder + jOrder]) / (KnotVector[jOrder + iSpan + 1] - KnotVector[iSpan - Degree + iOrder + jOrder]);
                    }

                    ptW[jOrder] = dAlpha * ptW[jOrder + 1] + (1.0 - dAlpha) * ptW[jOrder];
                }
            }

            return ptW[0];
        }

        /// <summary>
        /// Row k holds k-th derivative control points for index1 through index2, each (Degree - k +
        /// 1) times a neighbour difference over its knot gap. Rows are sized to the whole list, but
        /// only span - k + 1 entries are filled.
        /// </summary>
        internal double[][] CurveDerivativeControlPts(int dthDerivative, int index1, int index2)
        {
            int span = index2 - index1;
            var ders_pts = new double[dthDerivative + 1][];
            for (int i = 0; i <= dthDerivative; i++)
            {
                ders_pts[i] = new double[ControlPoints.Count];
            }

            //Start from original curve
            for (int i = 0; i <= span; i++)
            {
                ders_pts[0][i] = ControlPoints[index1 + i];
            }

            for (int dimen = 1; dimen <= dthDerivative; dimen++)
            {
                int temp = Degree - dimen + 1;

                //Per dimension difference
                for (int i = 0; i <= span - dimen; i++)
                {
                    // Repeated knots give a zero gap; the point is set to 0 instead of dividing.
                    if (KnotVector[index1 + i + Degree + 1] - KnotVector[index1 + i + dimen] == 0.0)
                    {
                        ders_pts[dimen][i] = 0.0;
                    }
                    else
                    {
                        ders_pts[dimen][i] = (temp * (ders_pts[dimen - 1][i + 1] - ders_pts[dimen - 1][i])) /
                                             (KnotVector[index1 + i + Degree + 1] - KnotVector[index1 + i + dimen]);
                    }
                }
            }

            return ders_pts;
        }

        internal double[] ComputeDerivatives(double param, int dthDerivative)
        {
            var ders = new double[dthDerivative + 1];

            // Orders above Degree vanish for a degree-Degree polynomial and stay 0.
            int du = System.Math.Min(dthDerivative, Degree);

            //Any higher order derivatives are zero
            for (int i = Degree + 1; i <= dthDerivative; i++)
            {
                ders[i] = 0.0;
            }

            // Only control points knotSpan - Degree through knotSpan feed the derivative rows.
            int knotSpan = m_basis.FindSpan(param, true);
            var allBasisFinctions = m_basis.ComputeAllBasisFcns(param);

            //Curve's control points
            var curveDerPts = CurveDerivativeControlPts(dthDerivative, knotSpan - Degree, knotSpan);

            //Overall derivatives
            for (int k = 0; k <= du; k++)
            {
                ders[k] = 0.0;

                //Combine control points and basis functions
                for (int j = 0; j <= Degree - k; j++)
                {
                    // Row k point j is weighted by basis entry [j][Degree - k].
                    ders[k] = ders[k] + (allBasisFinctions[j][Degree - k] * curveDerPts[k][j]);
                }
            }

            return ders;
        }

        internal double[] ComputeDerivatives2(double param, int dthDerivative)
        {

            if (m_basis.IsPeriodic)
            {
                // Remaps a periodic parameter before the span search, unlike ComputeDerivatives.
                param = m_basis.FindBetterParam(param);
            }

            var ders = new double[dthDerivative + 1];

            int du = System.Math.Min(dthDerivative, Degree);

            //Any higher order derivatives are zero
            for (int i = Degree + 1; i <= dthDerivative; i++)
            {
                ders[i] = 0.0;
            }

            int knotSpan = m_basis.FindSpan(param, true);
            var allBasisFinctions = m_basis.ComputeAllBasisFcns(param);

            //Curve's control points
            var curveDerPts = CurveDerivativeControlPts(dthDerivative, knotSpan - Degree, knotSpan);

            //Overall derivatives
            for (int k = 0; k <= du; k++)
            {
                ders[k] = 0.0;

                //Combine control points and basis functions
                for (int j = 0; j <= Degree - k; j++)
                {
                    ders[k] = ders[k] + (allBasisFinctions[j][Degree - k] * curveDerPts[k][j]);
                }
            }

            return ders;
        }
    }
}
