using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwBSplineCurve
    {
        /// <summary>
        /// A cubic through the points within the tolerance: least-squares fits (parameters of the
        /// given type over [0, 1], end points held) with a growing number of control points until
        /// every point is within the tolerance, at most one control point per point (then the
        /// interpolant). The optional end derivatives give the directions at the ends; their
        /// length is taken as the polygon's length, the speed over [0, 1]. A periodic fit closes
        /// the curve and ignores the derivatives. Null for fewer than two points.
        /// </summary>
        public static IwBSplineCurve ApproximatePoints(List<IwVector3d> points, IwCurveParameterizationType eParameterization,
            IwVector3d? startDerivative, IwVector3d? endDerivative, bool periodic, double tolerance)
        {
            if (points == null || points.Count < 2)
                return null;
            double polygonLength = 0.0;
            for (int i = 1; i < points.Count; i++)
                polygonLength += points[i].DistanceBetween(points[i - 1]);
            List<IwVector3d> tangents = null;
            if (!periodic && (startDerivative.HasValue || endDerivative.HasValue))
            {
                IwVector3d startDirection = startDerivative.HasValue && startDerivative.Value.Length() > 0.0
                    ? startDerivative.Value.Unit() : (points[1] - points[0]).Unit();
                IwVector3d endDirection = endDerivative.HasValue && endDerivative.Value.Length() > 0.0
                    ? endDerivative.Value.Unit() : (points[^1] - points[^2]).Unit();
                tangents = new List<IwVector3d> { startDirection * polygonLength, endDirection * polygonLength };
            }
            List<double> parameters = ComputeParameters(points, eParameterization);
            int maxControls = Math.Max(2, points.Count + (tangents != null ? 2 : 0));
            IwBSplineCurve best = null;
            for (int controls = Math.Min(4 + (tangents != null ? 2 : 0), maxControls); ; controls = Math.Min(controls * 2, maxControls))
            {
                CreateApproximatingCurve(controls, eParameterization, 3, 3, points, parameters, tangents, null, out IwBSplineCurve fit, periodic);
                if (fit != null)
                {
                    best = fit;
                    if (my_points_within(fit, points, tolerance))
                        return fit;
                }
                if (controls >= maxControls)
                    break;
            }
            return best;
        }

        /// <summary>Whether every point is within the tolerance of the curve.</summary>
        private static bool my_points_within(IwBSplineCurve curve, List<IwVector3d> points, double tolerance)
        {
            foreach (IwVector3d p in points)
            {
                curve.DropPoint(p, tolerance, out bool success, out _, out double distance);
                if (!success || distance > tolerance)
                    return false;
            }
            return true;
        }
    }
}
