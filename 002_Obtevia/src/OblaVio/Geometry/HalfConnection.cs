using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    /// <summary>
    /// One curve's side of an intersection between two extendable curves: the parameter on the
    /// curve where they meet and, for an overlap, the parameter where the overlap ends.
    /// </summary>
    public readonly struct HalfConnection : IEquatable<HalfConnection>
    {
        public readonly ExtendableCurve ExtCurve;
        public readonly double ConnectionParam;
        public readonly double? EndParam;

        public HalfConnection(ExtendableCurve extCurve, double connectionParam, double? endParam)
        {
            ExtCurve = extCurve;
            ConnectionParam = connectionParam;
            EndParam = endParam;
        }

        /// <summary>
        /// The half connection of the given curve in a curve/curve intersection solution, the
        /// curve being the first or the second object of the solution. Null when the meeting is
        /// not a valid connection for the curve: outside its interval on an end that may not be
        /// extended, or farther from that end than the opening size.
        /// </summary>
        /// <param name="solution">Intersection of the two (possibly extended) curves.</param>
        /// <param name="extCurve">The curve this half belongs to.</param>
        /// <param name="isFirst">True when extCurve is the first object of the solution.</param>
        /// <param name="curve">The curve that was intersected: extCurve's curve or its extended copy.</param>
        /// <param name="otherExtCurve">The other curve of the intersection.</param>
        /// <param name="optOpeningSize">The largest gap a curve may be extended across; null for no limit.</param>
        /// <param name="tol">3D tolerance.</param>
        public static HalfConnection? Create(IwSolution solution, ExtendableCurve extCurve, bool isFirst, IwCurve curve,
            ExtendableCurve otherExtCurve, double? optOpeningSize, double tol)
        {
            int index = isFirst ? 0 : 1;
            double connectionParam = solution.m_vStart[index];
            double? endParam = solution.m_eSolutionType == IwSolutionType.RangeOfValues
                ? solution.m_vEnd[index]
                : null;

            if (!IsValidParam(connectionParam, extCurve, curve, optOpeningSize, tol))
                return null;
            if (endParam != null && !IsValidParam(endParam.Value, extCurve, curve, optOpeningSize, tol))
                return null;

            return new HalfConnection(extCurve, connectionParam, endParam);
        }

        private static bool IsValidParam(double param, ExtendableCurve extCurve, IwCurve curve, double? optOpeningSize, double tol)
        {
            var interval = extCurve.Curve.NaturalInterval;
            var paramTol = extCurve.Curve.CalculateParamTolerance(param, tol);
            if (interval.ContainsValue(param, paramTol))
                return true;

            bool beforeMin = param < interval.Min;
            if (beforeMin ? !extCurve.ExtendMin : !extCurve.ExtendMax)
                return false;

            if (optOpeningSize == null)
                return true;

            // The extension bridges the gap between the curve's end and the meeting point.
            var end = beforeMin ? extCurve.Curve.StartPoint : extCurve.Curve.EndPoint;
            var extensionLength = end.DistanceBetween(curve.EvaluatePoint(param));
            return DoubleCompare.LessOrEqual(extensionLength, optOpeningSize.Value, tol);
        }

        public bool Equals(HalfConnection other) =>
            ReferenceEquals(ExtCurve, other.ExtCurve) && ConnectionParam.Equals(other.ConnectionParam) &&
            Nullable.Equals(EndParam, other.EndParam);

        public override bool Equals(object? obj) => obj is HalfConnection other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(ExtCurve, ConnectionParam, EndParam);
    }
}
