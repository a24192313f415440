/*
 * Extension methods that decide whether two one-dimensional parameter ranges match within a
 * tolerance. The periodic overload checks Min, Max, periodicity and then the period, in that
 * order. It reports the first mismatch through the comparer's Reporter and stops there. The two
 * plain overloads only test Min and Max through DoubleCompare and report nothing.
 */
using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using OblaVio;
using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public static partial class CurveCompareUtils
    {
        /// <summary>
        /// Compares two periodic extents.
        /// </summary>
        public static bool Equal(this IwPeriodicExtent1d extent, IwPeriodicExtent1d otherExtent, CompareBase reporter)
        {
            // A difference equal to the tolerance already fails, because the test is >=. For
            // example, with Linear 0.001, Min values 0.0 and 0.001 differ by exactly 0.001, so the
            // method returns false.
            if (System.Math.Abs(extent.Min - otherExtent.Min) >= reporter.Tolerance.Linear)
            {
                reporter.Reporter?.Report($"IwPeriodicExtent1d: Min actual={extent.Min}, expected={otherExtent.Min}, " +
                    $"tolerance={reporter.Tolerance.Linear}, difference={System.Math.Abs(extent.Min - otherExtent.Min)}");
                return false;
            }

            if (System.Math.Abs(extent.Max - otherExtent.Max) >= reporter.Tolerance.Linear)
            {
                reporter.Reporter?.Report($"IwPeriodicExtent1d: Max actual={extent.Max}, expected={otherExtent.Max}, " +
                    $"tolerance={reporter.Tolerance.Linear}, difference={System.Math.Abs(extent.Max - otherExtent.Max)}");
                return false;
            }

            // Periodicity is checked before the period, so the period is only read when both
            // extents agree on it.
            if (extent.IsPeriodic != otherExtent.IsPeriodic)
            {
                reporter.Reporter?.Report($"IwPeriodicExtent1d: IsPeriodic actual={extent.IsPeriodic}, expected={otherExtent.IsPeriodic}");
                return false;
            }

            // After the check above both flags are equal, so this branch runs exactly when both
            // extents are periodic.
            if (extent.IsPeriodic && otherExtent.IsPeriodic)
            {
                if (!DoubleCompare.Equal(extent.Period.Value, otherExtent.Period.Value, reporter.Tolerance.Linear))
                {
                    reporter.Reporter?.Report($"IwPeriodicExtent1d: Period actual={extent.Period}, expected={otherExtent.Period}, " +
                        $"tolerance={reporter.Tolerance.Linear}, difference={System.Math.Abs(extent.Period.Value - otherExtent.Period.Value)}");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares two extents.
        /// </summary>
        public static bool Equal(this IwExtent1d extent, in IwExtent1d otherExtent, Tolerance tolerance = null)
        {
            // A null tolerance falls back to a fixed 1e-10. Otherwise the Normalized value is
            // used, not Linear as in the periodic overload.
            double tol = tolerance != null ? tolerance.Normalized : 0.0000000001;

            return DoubleCompare.Equal(extent.Min, otherExtent.Min, tol) &&
                DoubleCompare.Equal(extent.Max, otherExtent.Max, tol);
        }

        /// <summary>
        /// Compares two extents.
        /// </summary>
        public static bool Equal(this IwExtent1d extent, in IwExtent1d otherExtent, double tol)
        {
            // This is the same Min and Max test as the overload above, but the caller's number is
            // used directly as the tolerance.
            return DoubleCompare.Equal(extent.Min, otherExtent.Min, tol) && DoubleCompare.Equal(extent.Max, otherExtent.Max, tol);
        }
    }
}
