#nullable enable

using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Closed-form point inversion and foot points, and the interval and axis mapping used when
    /// joining ellipses.
    /// </summary>
    public partial class IwEllipse
    {
        /// <summary>The angle (degrees, 0..360) of a point seen in the ellipse's frame.</summary>
        private double my_angle_of(in IwVector3d point)
        {
            IwVector3d d = point - m_vPosition.Origin;
            double angle = IwMath.RadiansToDegrees(Math.Atan2(d.Dot(m_vPosition.YAxis) / m_dRadiusAtYAxis,
                d.Dot(m_vPosition.XAxis) / m_dRadiusAtXAxis));
            return angle < 0.0 ? angle + 360.0 : angle;
        }

        /// <summary>
        /// Inverts a point lying (within distTol) on the ellipse: its angle is the solution when
        /// it falls in the interval, both ends at the closing point of a full period. Returns
        /// false only when the method cannot decide.
        /// </summary>
        private bool PointIntersect(IwExtent1d interval, IwSolverOperationType solverOperation, IwVector3d testPoint, double distTol,
            IwSolutionRequestedType solutionRequested, List<IwSolution> solutions)
        {
            solutions.Clear();
            double angle = my_angle_of(testPoint);
            double param = IwPeriodicExtent1d.ClampValue(interval, angle, 360.0);
            IwVector3d onCurve = EvaluatePoint(param);
            double distance = onCurve.DistanceBetween(testPoint);
            if (distance > distTol)
                return true;
            var solution = new IwSolution();
            solution.m_eSolutionType = IwSolutionType.SingleValue;
            solution.m_lNumVariables = 1;
            solution.m_lNumObjects = 1;
            solution.m_apObjects[0] = this;
            solution.m_vStart[0] = param;
            solution.m_vStart.m_dSolutionValue = distance;
            solutions.Add(solution);
            // On a full period the closing point is both ends of the interval (a seam).
            if (interval.Length >= 360.0 - IwMath.ZERO_TOLERANCE &&
                (IwMath.AreSame(param, interval.Min) || IwMath.AreSame(param, interval.Max)))
            {
                solution.m_vStart[0] = IwMath.AreSame(param, interval.Min) ? interval.Max : interval.Min;
                solutions.Add(solution);
            }
            return true;
        }

        /// <summary>
        /// The feet of the normals from the point to the whole ellipse (up to four), found on the
        /// point's projection into the ellipse's plane: the roots of
        /// (a^2 - b^2) sin t cos t - a x sin t + b y cos t.
        /// </summary>
        private void FindMinDistPoints(IwVector3d testPoint, Span<IwVector3d> points, out int count)
        {
            count = 0;
            double a = m_dRadiusAtXAxis, b = m_dRadiusAtYAxis;
            IwVector3d d = testPoint - m_vPosition.Origin;
            double x = d.Dot(m_vPosition.XAxis), y = d.Dot(m_vPosition.YAxis);
            double G(double t) => (a * a - b * b) * Math.Sin(t) * Math.Cos(t) - a * x * Math.Sin(t) + b * y * Math.Cos(t);
            double Gp(double t) => (a * a - b * b) * Math.Cos(2.0 * t) - a * x * Math.Cos(t) - b * y * Math.Sin(t);

            const int samples = 128;
            var roots = new List<double>(4);
            double previous = G(0.0);
            for (int i = 1; i <= samples && roots.Count < 4; i++)
            {
                double t1 = 2.0 * Math.PI * i / samples;
                double t0 = 2.0 * Math.PI * (i - 1) / samples;
                // The last sample closes the period at G(0), so a root at the seam is bracketed.
                double current = i == samples ? G(0.0) : G(t1);
                if (previous == 0.0)
                    my_add_root(roots, t0);
                else if (previous * current < 0.0)
                {
                    // Bisection safeguarded Newton inside the bracket.
                    double lo = t0, hi = t1, flo = previous;
                    double t = 0.5 * (lo + hi);
                    for (int it = 0; it < 100; it++)
                    {
                        double g = G(t);
                        if (Math.Abs(g) < 1e-15 * (1.0 + a * a + b * b))
                            break;
                        if ((g < 0.0) == (flo < 0.0))
                        {
                            lo = t;
                            flo = g;
                        }
                        else
                            hi = t;
                        double gp = Gp(t);
                        double next = gp != 0.0 ? t - g / gp : 0.5 * (lo + hi);
                        t = next > lo && next < hi ? next : 0.5 * (lo + hi);
                        if (hi - lo < 1e-15)
                            break;
                    }
                    my_add_root(roots, t);
                }
                previous = current;
            }
            foreach (double t in roots)
            {
                if (count >= points.Length)
                    break;
                points[count++] = m_vPosition.Origin + m_vPosition.XAxis * (a * Math.Cos(t)) + m_vPosition.YAxis * (b * Math.Sin(t));
            }
        }

        private static void my_add_root(List<double> roots, double t)
        {
            foreach (double r in roots)
                if (Math.Abs(r - t) < 1e-12)
                    return;
            roots.Add(t);
        }

        /// <summary>
        /// The interval on this circle of the arc of another circle with the same centre, plane
        /// and radius: the other's start (or, for an opposite normal, its end) gives the new
        /// start. Null when the planes differ.
        /// </summary>
        private IwPeriodicExtent1d? RemapCircleIntervalToThisCS(IwEllipse otherCircle, in IwExtent1d otherInterval)
        {
            IwVector3d z = m_vPosition.ZAxis, otherZ = otherCircle.Position.ZAxis;
            double length = otherInterval.Length;
            if (z.IsParallel(otherZ, Tol.MinEpsilon))
            {
                double start = my_angle_of(otherCircle.EvaluatePoint(otherInterval.Min));
                return new IwPeriodicExtent1d(start, start + length, 360.0);
            }
            if (z.IsAntiparallel(otherZ, Tol.MinEpsilon))
            {
                double start = my_angle_of(otherCircle.EvaluatePoint(otherInterval.Max));
                return new IwPeriodicExtent1d(start, start + length, 360.0);
            }
            return null;
        }

        /// <summary>
        /// The axes and radii of a joined circle: this circle's, turned about its normal when a
        /// new start point is given so that angle 0 falls there. The interval turns back by the
        /// same angle, so the joined arc keeps its points: it runs from 0 when the point is the
        /// arc's start, and ends at 360 when it is the arc's end.
        /// </summary>
        private bool CalculateNewParamsForCircleJoining(ref IwPeriodicExtent1d newInterval, ref IwVector3d newXAxis, ref IwVector3d newYAxis,
            ref double newXRadius, ref double newYRadius, IwVector3d? newStartPt)
        {
            newXAxis = m_vPosition.XAxis;
            newYAxis = m_vPosition.YAxis;
            newXRadius = m_dRadiusAtXAxis;
            newYRadius = m_dRadiusAtYAxis;
            if (!newStartPt.HasValue)
                return true;
            double turnDeg = my_angle_of(newStartPt.Value);
            double min = newInterval.Min - turnDeg;
            min -= 360.0 * Math.Floor((min + 1e-9) / 360.0);
            newInterval = new IwPeriodicExtent1d(min, min + newInterval.Max - newInterval.Min, 360.0);
            double turn = IwMath.DegreesToRadians(turnDeg);
            double c = Math.Cos(turn), s = Math.Sin(turn);
            newXAxis = m_vPosition.XAxis * c + m_vPosition.YAxis * s;
            newYAxis = m_vPosition.YAxis * c - m_vPosition.XAxis * s;
            return true;
        }

        /// <summary>
        /// The axes and radii of a joined ellipse: this ellipse's, or both axes reversed (a half
        /// turn, the only one that keeps an ellipse) when that puts the interval's start on the
        /// new start point.
        /// </summary>
        private bool CalculateNewParamsForEllipseJoining(IwPeriodicExtent1d newInterval, ref IwVector3d newXAxis, ref IwVector3d newYAxis,
            ref double newXRadius, ref double newYRadius, IwVector3d? newStartPt)
        {
            newXAxis = m_vPosition.XAxis;
            newYAxis = m_vPosition.YAxis;
            newXRadius = m_dRadiusAtXAxis;
            newYRadius = m_dRadiusAtYAxis;
            if (!newStartPt.HasValue)
                return true;
            IwVector3d start = EvaluatePoint(newInterval.Min);
            IwVector3d flipped = EvaluatePoint(newInterval.Min + 180.0);
            if (flipped.DistanceBetween(newStartPt.Value) < start.DistanceBetween(newStartPt.Value))
            {
                newXAxis = -newXAxis;
                newYAxis = -newYAxis;
            }
            return true;
        }
    }
}
