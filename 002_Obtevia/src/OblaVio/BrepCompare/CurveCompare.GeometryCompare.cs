/*
 * Decides whether two curves of the same kind match, reporting the first difference through the
 * optional Reporter and returning false. Lines are compared field by field against the linear
 * tolerance unless IsAnalyticTolerant holds. In that case CompareGeometry runs once in each
 * direction, so each line must lie on the other. CompareGeometry samples the first curve at 17
 * evenly spaced parameters and drops each point onto the second curve. NURBS curves are compared
 * by structure in a fixed order: degree, periodicity, knots, control points, then weights, with
 * WeightAt standing in 1 for absent weights.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public partial class CurveCompare
    {
        /// <summary>
        /// Number of points sampled along a curve when it is compared geometrically.
        /// </summary>
        private const int GeometrySamples = 17;

        /// <summary>
        /// Compares lines. Strictly, the defining point, vector and scale must match within the
        /// linear tolerance; under analytic tolerance the lines only have to cover each other
        /// (compared geometrically both ways), whatever their parameterization.
        /// </summary>
        protected bool CompareLines(IwLine line, IwLine otherLine)
        {
            // Equal references, including both null, match at once, so a single null is all that
            // can reach the report below.
            if (line == otherLine)
                return true;
            if (line == null || otherLine == null)
            {
                Reporter?.Report("IwLine: Null reference");
                return false;
            }
            // One-way coverage is not enough here: a line whose samples all lie on the other can
            // still differ, so both directions must succeed.
            if (IsAnalyticTolerant())
                return CompareGeometry(line, otherLine) && CompareGeometry(otherLine, line);

            // The strict checks run in a fixed order and stop at the first failure, so only the
            // first differing field is reported.
            if (!VectorCompare.Equal(line.LinePoint, otherLine.LinePoint, Tolerance.Linear))
            {
                Reporter?.Report($"IwLine: LinePoint actual={line.LinePoint}, expected={otherLine.LinePoint}, " +
                                 $"tolerance={Tolerance.Linear}, difference={line.LinePoint.DistanceBetween(otherLine.LinePoint)}");
                return false;
            }
            if (!VectorCompare.Equal(line.LineVector, otherLine.LineVector, Tolerance.Linear))
            {
                Reporter?.Report($"IwLine: LineVector actual={line.LineVector}, expected={otherLine.LineVector}, " +
                                 $"tolerance={Tolerance.Linear}, difference={line.LineVector.DistanceBetween(otherLine.LineVector)}");
                return false;
            }
            // Scale is held to the linear tolerance, the same as the point and vector.
            if (!DoubleCompare.Equal(line.Scale, otherLine.Scale, Tolerance.Linear))
            {
                Reporter?.Report($"IwLine: Scale actual={line.Scale}, expected={otherLine.Scale}, " +
                                 $"tolerance={Tolerance.Linear}, difference={Math.Abs(line.Scale - otherLine.Scale)}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// One-way geometric comparison: points sampled evenly along the curve's natural interval
        /// (ends included) must all lie on the other curve within the linear tolerance. Run it both
        /// ways to know that the two curves cover each other.
        /// </summary>
        protected bool CompareGeometry(IwCurve curve, IwCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwCurve: Null reference");
                return false;
            }
            var interval = curve.NaturalInterval;
            for (int i = 0; i < GeometrySamples; i++)
            {
                // The fraction i/(GeometrySamples - 1) runs from 0 to 1 in steps of 1/16, so both
                // interval ends are sampled; e.g. i = 8 gives 0.5, the middle of the natural
                // interval.
                double param = interval.Evaluate(i / (double)(GeometrySamples - 1));
                curve.EvaluatePoint(param, out IwVector3d point);
                // The largest double is passed as the search distance so the drop is not limited
                // by range; the tolerance test happens on the next line.
                otherCurve.DropPoint(point, IwMath.DoubleMax, out bool found, out _, out double distance);
                // A point that could not be dropped at all is reported with an infinite distance.
                if (!found || distance > Tolerance.Linear)
                {
                    Reporter?.Report($"IwCurve: point {point} at parameter {param} is not on the other curve, " +
                                     $"distance={(found ? distance : double.PositiveInfinity)}, tolerance={Tolerance.Linear}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the NURBS data: degree, periodicity, knot vector (within the normalized
        /// tolerance), control points (within the linear tolerance) and weights (within the
        /// normalized tolerance).
        /// </summary>
        protected bool CompareNurbsCurves(IwNurbsCurve curve, IwNurbsCurve otherCurve)
        {
            if (ReferenceEquals(curve, otherCurve))
                return true;
            if (curve is null || otherCurve is null)
            {
                Reporter?.Report("IwNurbsCurve: Null reference");
                return false;
            }
            if (curve.Degree != otherCurve.Degree)
            {
                Reporter?.Report($"IwNurbsCurve: Degree actual={curve.Degree}, expected={otherCurve.Degree}");
                return false;
            }
            if (curve.IsPeriodic != otherCurve.IsPeriodic)
            {
                Reporter?.Report($"IwNurbsCurve: IsPeriodic actual={curve.IsPeriodic}, expected={otherCurve.IsPeriodic}");
                return false;
            }

            var knots = curve.KnotVector;
            var otherKnots = otherCurve.KnotVector;
            // Counts must agree before the loop, since it indexes otherKnots with the same i.
            if (knots.Count != otherKnots.Count)
            {
                Reporter?.Report($"IwNurbsCurve: KnotVector.Count actual={knots.Count}, expected={otherKnots.Count}");
                return false;
            }
            for (int i = 0; i < knots.Count; i++)
            {
                // Knots use the normalized tolerance, not the linear one used for points.
                if (!DoubleCompare.Equal(knots[i], otherKnots[i], Tolerance.Normalized))
                {
                    Reporter?.Report($"IwNurbsCurve: KnotVector[{i}] actual={knots[i]}, expected={otherKnots[i]}, " +
                                     $"tolerance={Tolerance.Normalized}, difference={Math.Abs(knots[i] - otherKnots[i])}");
                    return false;
                }
            }

            var points = curve.ControlPoints;
            var otherPoints = otherCurve.ControlPoints;
            // As with the knots, equal counts are needed before indexing otherPoints.
            if (points.Count != otherPoints.Count)
            {
                Reporter?.Report($"IwNurbsCurve: ControlPoints.Count actual={points.Count}, expected={otherPoints.Count}");
                return false;
            }
            for (int i = 0; i < points.Count; i++)
            {
                if (!VectorCompare.Equal(points[i], otherPoints[i], Tolerance.Linear))
                {
                    Reporter?.Report($"IwNurbsCurve: ControlPoints[{i}] actual={points[i]}, expected={otherPoints[i]}, " +
                                     $"tolerance={Tolerance.Linear}, difference={points[i].DistanceBetween(otherPoints[i])}");
                    return false;
                }
            }

            // A missing weight list means all weights are 1.
            int weightCount = Math.Max(curve.Weights?.Count ?? 0, otherCurve.Weights?.Count ?? 0);
            // The loop runs to the longer list. For example, with 4 weights on one curve and none
            // on the other, indexes 0 to 3 are compared against 1.0, so a curve without weights
            // matches one whose weights are all within tolerance of 1.
            for (int i = 0; i < weightCount; i++)
            {
                double weight = WeightAt(curve, i);
                double otherWeight = WeightAt(otherCurve, i);
                if (!DoubleCompare.Equal(weight, otherWeight, Tolerance.Normalized))
                {
                    Reporter?.Report($"IwNurbsCurve: Weights[{i}] actual={weight}, expected={otherWeight}, " +
                                     $"tolerance={Tolerance.Normalized}, difference={Math.Abs(weight - otherWeight)}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gives the stored weight, or 1.0 when the list is null or shorter than the index.
        /// </summary>
        private static double WeightAt(IwNurbsCurve curve, int index) =>
            curve.Weights != null && index < curve.Weights.Count ? curve.Weights[index] : 1.0;
    }
}
