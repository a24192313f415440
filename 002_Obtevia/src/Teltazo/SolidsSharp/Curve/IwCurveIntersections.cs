using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Curve-curve algorithms behind IwCurve.GlobalCoincidenceChecker and
    /// IwCurve.LocalCurveIntersect (the BrepOperations singletons call these): where two curves
    /// run together within a tolerance, and the meeting point of two curves near a guess.
    /// </summary>
    public static class IwCurveIntersections
    {
        /// <summary>
        /// The parts of the curve over its interval that lie on the other curve over its interval
        /// within the tolerance: samples of the curve (sixteen per knot span, at least 64) are
        /// dropped on the other, runs of samples within the tolerance become RangeOfValues
        /// solutions (slots [0] on this curve, [1] on the other; the run's ends refined by
        /// bisection), single samples SingleValue ones. rbOutOfTolerance is true when some sample
        /// lies farther than the tolerance, so the curves do not coincide over the whole interval.
        /// </summary>
        public static void GlobalCoincidence(IwCurve curve, IwExtent1d interval, IwCurve other, IwExtent1d otherInterval, double tolerance,
            out bool rbOutOfTolerance, List<IwSolution> solutions)
        {
            solutions.Clear();
            rbOutOfTolerance = false;
            List<double> parameters = my_parameters(curve, interval, 64);
            var onOther = new bool[parameters.Count];
            var otherParameters = new double[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                onOther[i] = my_on_other(curve, parameters[i], other, otherInterval, tolerance, out otherParameters[i]);
                if (!onOther[i])
                    rbOutOfTolerance = true;
            }
            int k = 0;
            while (k < parameters.Count)
            {
                if (!onOther[k])
                {
                    k++;
                    continue;
                }
                int start = k;
                while (k + 1 < parameters.Count && onOther[k + 1])
                    k++;
                int end = k;
                k++;
                double first = parameters[start], last = parameters[end];
                double firstOther = otherParameters[start], lastOther = otherParameters[end];
                if (start > 0)
                    first = my_refine_edge(curve, parameters[start - 1], parameters[start], other, otherInterval, tolerance, out firstOther);
                if (end + 1 < parameters.Count)
                    last = my_refine_edge(curve, parameters[end + 1], parameters[end], other, otherInterval, tolerance, out lastOther);
                var solution = new IwSolution();
                solution.m_lNumObjects = 2;
                solution.m_apObjects[0] = curve;
                solution.m_apObjects[1] = other;
                solution.m_lNumVariables = 2;
                solution.m_vStart[0] = first;
                solution.m_vStart[1] = firstOther;
                if (last - first > 1e-12 * (1.0 + Math.Abs(interval.Min) + Math.Abs(interval.Max)))
                {
                    solution.m_eSolutionType = IwSolutionType.RangeOfValues;
                    solution.m_vEnd[0] = last;
                    solution.m_vEnd[1] = lastOther;
                }
                else
                {
                    solution.m_eSolutionType = IwSolutionType.SingleValue;
                }
                solutions.Add(solution);
            }
        }

        /// <summary>
        /// The meeting point of the two curves near the guesses: Gauss-Newton on C1(s) - C2(t)
        /// (parameters kept in their intervals). Found when the remaining distance is within the
        /// tolerance; the parameters and the distance are returned either way.
        /// </summary>
        public static void LocalIntersect(IwCurve curve, IwExtent1d interval, IwCurve other, IwExtent1d otherInterval, double tolerance,
            double guess, double otherGuess, out bool rbFound, out double rdParameter, out double rdOtherParameter, out double rdDeviation)
        {
            double s = Math.Clamp(guess, interval.Min, interval.Max);
            double t = Math.Clamp(otherGuess, otherInterval.Min, otherInterval.Max);
            double deviation = double.MaxValue;
            for (int iteration = 0; iteration < 50; iteration++)
            {
                curve.Evaluate1st(s, false, out IwVector3d p, out IwVector3d dp);
                other.Evaluate1st(t, false, out IwVector3d q, out IwVector3d dq);
                IwVector3d f = p - q;
                deviation = f.Length();
                // Normal equations of [dp, -dq] (ds, dt) = -f.
                double a11 = dp.Dot(dp), a12 = -dp.Dot(dq), a22 = dq.Dot(dq);
                double b1 = -dp.Dot(f), b2 = dq.Dot(f);
                double det = a11 * a22 - a12 * a12;
                double ds, dt;
                if (Math.Abs(det) > 1e-300 * (1.0 + a11 * a22))
                {
                    ds = (b1 * a22 - a12 * b2) / det;
                    dt = (a11 * b2 - a12 * b1) / det;
                }
                else
                {
                    // Parallel tangents: move along each alone.
                    ds = a11 > 0.0 ? b1 / a11 : 0.0;
                    dt = a22 > 0.0 ? b2 / a22 : 0.0;
                }
                double newS = Math.Clamp(s + ds, interval.Min, interval.Max);
                double newT = Math.Clamp(t + dt, otherInterval.Min, otherInterval.Max);
                bool converged = Math.Abs(newS - s) <= 1e-14 * (1.0 + Math.Abs(s)) && Math.Abs(newT - t) <= 1e-14 * (1.0 + Math.Abs(t));
                s = newS;
                t = newT;
                if (converged)
                    break;
            }
            curve.EvaluatePoint(s, out IwVector3d final);
            other.EvaluatePoint(t, out IwVector3d otherFinal);
            deviation = final.DistanceBetween(otherFinal);
            rdParameter = s;
            rdOtherParameter = t;
            rdDeviation = deviation;
            rbFound = deviation <= tolerance;
        }

        private static List<double> my_parameters(IwCurve curve, in IwExtent1d interval, int minimum)
        {
            var knots = new List<double>();
            curve.GetKnots(knots);
            var breaks = new List<double> { interval.Min };
            foreach (double knot in knots)
                if (knot > interval.Min && knot < interval.Max && knot > breaks[^1])
                    breaks.Add(knot);
            breaks.Add(interval.Max);
            int perSpan = Math.Max(16, (minimum + breaks.Count - 2) / (breaks.Count - 1));
            var result = new List<double>();
            for (int span = 0; span + 1 < breaks.Count; span++)
                for (int i = 0; i < perSpan; i++)
                    result.Add(breaks[span] + (breaks[span + 1] - breaks[span]) * i / perSpan);
            result.Add(interval.Max);
            return result;
        }

        /// <summary>
        /// Replaces the point answers of a curve-curve intersection that lie along an overlap by
        /// the overlap: when at least two of the four interval ends lie on the other curve, the
        /// coincident runs (GlobalCoincidence) whose two ends are each an end point of one of the
        /// curves and that reach beyond the tolerance zone of a shared end are added as RangeOfValues
        /// (a run with an end elsewhere is a tangent graze and is left to the points), the points inside them dropped, and all sorted by this curve's
        /// parameter.
        /// </summary>
        public static void AddOverlaps(IwCurve curve, IwExtent1d interval, IwCurve other, IwExtent1d otherInterval, double tolerance,
            List<IwSolution> solutions)
        {
            int endsOn = 0;
            foreach (double t in new[] { interval.Min, interval.Max })
                if (my_on_other(curve, t, other, otherInterval, tolerance, out _))
                    endsOn++;
            foreach (double t in new[] { otherInterval.Min, otherInterval.Max })
                if (my_on_other(other, t, curve, interval, tolerance, out _))
                    endsOn++;
            if (endsOn < 2)
                return;

            var ends = new[] { curve.EvaluatePoint(interval.Min), curve.EvaluatePoint(interval.Max),
                other.EvaluatePoint(otherInterval.Min), other.EvaluatePoint(otherInterval.Max) };
            bool IsEndPoint(double t)
            {
                IwVector3d p = curve.EvaluatePoint(t);
                foreach (IwVector3d end in ends)
                    if (p.DistanceBetween(end) <= 4.0 * tolerance)
                        return true;
                return false;
            }
            var runs = new List<IwSolution>();
            GlobalCoincidence(curve, interval, other, otherInterval, tolerance, out _, runs);
            // A run that is only the tolerance zone about a shared end point is no overlap: both its
            // ends lie within four tolerances of that point (IsEndPoint), so its middle lies within
            // four tolerances of each end.
            bool IsLong(IwSolution run)
            {
                IwVector3d mid = curve.EvaluatePoint(0.5 * (run.m_vStart[0] + run.m_vEnd[0]));
                return mid.DistanceBetween(curve.EvaluatePoint(run.m_vStart[0])) > 4.0 * tolerance &&
                       mid.DistanceBetween(curve.EvaluatePoint(run.m_vEnd[0])) > 4.0 * tolerance;
            }
            runs.RemoveAll(run => run.m_eSolutionType != IwSolutionType.RangeOfValues || !IsEndPoint(run.m_vStart[0]) || !IsEndPoint(run.m_vEnd[0]) || !IsLong(run));
            if (runs.Count == 0)
                return;
            // A bisected run end lies where the curves part by the tolerance, that far beyond the
            // end point of the curve that stops there (3.4999 for an edge ending at 3.5 under 1e-4),
            // and so misses the vertex there: it is cut back to that end point.
            for (int i = 0; i < runs.Count; i++)
            {
                IwSolution run = runs[i];
                my_snap_to_other_end(curve, interval, other, otherInterval, tolerance, ref run.m_vStart);
                my_snap_to_other_end(curve, interval, other, otherInterval, tolerance, ref run.m_vEnd);
                runs[i] = run;
            }
            double slack = 1e-9 * (1.0 + Math.Abs(interval.Min) + Math.Abs(interval.Max));
            solutions.RemoveAll(s => s.m_eSolutionType == IwSolutionType.SingleValue &&
                runs.Exists(run => s.m_vStart[0] >= run.m_vStart[0] - slack && s.m_vStart[0] <= run.m_vEnd[0] + slack));
            solutions.AddRange(runs);
            solutions.Sort((a, b) => a.m_vStart[0].CompareTo(b.m_vStart[0]));
        }

        /// <summary>
        /// Moves a run end (slot 0 on the curve, 1 on the other) onto the end point of the other
        /// curve within four tolerances of it, where that end point lies on the curve (on the run's
        /// side of a closed curve's seam).
        /// </summary>
        private static void my_snap_to_other_end(IwCurve curve, in IwExtent1d interval, IwCurve other, in IwExtent1d otherInterval,
            double tolerance, ref IwSolutionEnd end)
        {
            IwVector3d point = curve.EvaluatePoint(end[0]);
            foreach (double otherEnd in new[] { otherInterval.Min, otherInterval.Max })
            {
                IwVector3d otherPoint = other.EvaluatePoint(otherEnd);
                if (point.DistanceBetween(otherPoint) > 4.0 * tolerance)
                    continue;
                curve.DropPoint(interval, otherPoint, null, tolerance, null, out bool success, out double parameter, out double distance);
                if (success && distance <= tolerance)
                {
                    // On a curve closed over the interval the drop may land on the seam's far side.
                    if (curve.IsClosed(interval) && Math.Abs(parameter - end[0]) > 0.5 * interval.Length)
                        parameter += parameter < end[0] ? interval.Length : -interval.Length;
                    end[0] = parameter;
                    end[1] = otherEnd;
                }
                return;
            }
        }

        private static bool my_on_other(IwCurve curve, double t, IwCurve other, in IwExtent1d otherInterval, double tolerance, out double otherParameter)
        {
            curve.EvaluatePoint(t, out IwVector3d point);
            other.DropPoint(otherInterval, point, null, tolerance, null, out bool success, out otherParameter, out double distance);
            return success && distance <= tolerance;
        }

        /// <summary>
        /// Bisection between a parameter off the other curve and one on it for the edge of the
        /// coincident run; returns the last parameter on it and its parameter on the other.
        /// </summary>
        private static double my_refine_edge(IwCurve curve, double off, double on, IwCurve other, in IwExtent1d otherInterval, double tolerance,
            out double otherParameter)
        {
            my_on_other(curve, on, other, otherInterval, tolerance, out otherParameter);
            for (int i = 0; i < 40; i++)
            {
                double mid = 0.5 * (off + on);
                if (my_on_other(curve, mid, other, otherInterval, tolerance, out double midOther))
                {
                    on = mid;
                    otherParameter = midOther;
                }
                else
                {
                    off = mid;
                }
            }
            return on;
        }
    }
}
