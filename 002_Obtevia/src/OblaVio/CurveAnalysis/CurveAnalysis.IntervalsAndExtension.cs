using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.CurveAnalysis
{
    public static partial class CurveAnalysis
    {
        /// <summary>
        /// True when the two points lie within the effective tolerance of each other.
        /// </summary>
        private static bool Coincident(in IwVector3d point, in IwVector3d otherPoint, ref ToleranceData data)
        {
            return point.DistanceBetweenSquared(in otherPoint) <= data.effToleranceSq;
        }

        /// <summary>
        /// The parameter interval of the curve between the two points, each found on the curve
        /// within the tolerance; null when either point is not on the curve. When the start point
        /// comes after the end point on the curve, a closed curve runs from the start across its
        /// seam to the end; otherwise the interval is reversed into order when allowSwap is set and
        /// there is none when it is not. Start and end at the same point of a closed curve give the
        /// whole curve.
        /// </summary>
        public static IwExtent1d? GetCurveInterval(this IwCurve curve, IwVector3d startPoint, IwVector3d endPoint, double tol,
            bool allowSwap)
        {
            var natural = curve.NaturalInterval;
            curve.MinimizePoint(startPoint, tol, out var startValid, out var startParam, out var startDistance);
            curve.MinimizePoint(endPoint, tol, out var endValid, out var endParam, out var endDistance);
            if (!startValid || !endValid || startDistance > tol || endDistance > tol)
                return null;

            var paramTol = curve.CalculateParamTolerance(startParam, tol);
            bool closed = curve.IsClosed();
            if (closed && startPoint.DistanceBetween(endPoint) <= tol)
                return natural;

            if (closed)
            {
                // A parameter found on the seam belongs to whichever end keeps the interval
                // forward.
                if (Math.Abs(startParam - natural.Max) <= paramTol)
                    startParam = natural.Min;
                if (Math.Abs(endParam - natural.Min) <= paramTol)
                    endParam = natural.Max;
            }

            if (startParam <= endParam)
                return new IwExtent1d(startParam, endParam);
            if (closed)
                return new IwExtent1d(startParam, endParam + natural.Length);
            return allowSwap ? new IwExtent1d(endParam, startParam) : null;
        }

        /// <summary>
        /// Lengthens the line by the offset at the chosen ends, in place, and returns it.
        /// </summary>
        private static IwCurve ExtendLine(IwLine line, double offset, bool fromStart, bool fromEnd)
        {
            var interval = line.NaturalInterval;
            var length = line.StartPoint.DistanceBetween(line.EndPoint);
            if (length <= 0)
                return line;
            // A line's point moves linearly with its parameter.
            var paramOffset = offset * interval.Length / length;
            var extent = new IwExtent1d(fromStart ? interval.Min - paramOffset : interval.Min,
                                        fromEnd ? interval.Max + paramOffset : interval.Max, true);
            line.Trim(ref extent);
            return line;
        }
    }
}
