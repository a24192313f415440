/*
 * Extension and helper methods that classify, sample, trim, split, measure and extend curves from
 * the Teltazo SolidsSharp geometry library. The type tests for lines, circles and ellipses feed
 * the other methods: the samplers place no interior samples on lines, and the composite checks
 * compare segment types and tangents. Several methods change the curve they receive. The Trim
 * overloads, TrimByPoint and ExtendGeneral trim the object passed in and return it, or a copy of
 * it. IsBridge combines curve intersections with a squared-tolerance point test to decide whether
 * curves meet other edges only at their ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using static OblaVio.MathUtilities.DoubleCompare;

namespace OblaVio.CurveAnalysis
{
    public static partial class CurveAnalysis
    {
        /// <summary>
        /// Carries the squared combined tolerance into Coincident by reference, so the square is
        /// computed once per other edge and reused for every solution tested against it.
        /// </summary>
        private struct ToleranceData
        {
            public double effToleranceSq;
        }

        /// <summary>
        /// A curve counts as a line when it is an IwLine, or when it has degree 1 and four natural
        /// knots; null gives false instead of throwing.
        /// </summary>
        public static bool IsLine(this IwCurve curve) =>
            curve != null &&
            (curve is IwLine || (curve.Degree == 1 && curve.NumberNaturalKnots == 4));

        public static bool IsCircle(this IwCurve curve)
        {
            // Discards the circle data and reports only whether the curve is an IwCircle.
            return curve.IsCircle(out _, out _, out _, out _);
        }

        public static bool IsCircle(this IwCurve curve, out IwAxis2Placement position, out double radius,
            out double startAngle, out double endAngle)
        {
            if (curve is IwCircle circle)
            {
                position = circle.Position;
                radius = circle.Radius;
                startAngle = circle.StartAngleInDegrees;
                endAngle = circle.EndAngleInDegrees;
                return true;
            }

            position = default;
            // Non-circles get this large sentinel in all three numeric outputs and a default
            // placement, so callers must check the return value before using them.
            radius = startAngle = endAngle = 1.7976931348623158e+307;
            return false;
        }

        public static bool IsEllipse(this IwCurve curve, out IwAxis2Placement position, out double radiusX, out double radiusY, out double startAngle, out double endAngle)
        {
            if (curve is IwEllipse ellipse)
            {
                position = ellipse.Position;
                radiusX = ellipse.XRadius;
                radiusY = ellipse.YRadius;
                startAngle = ellipse.StartAngleInDegrees;
                endAngle = ellipse.EndAngleInDegrees;
                return true;
            }
            // Unlike IsCircle, a non-ellipse gets a constructed placement and default zeros for
            // every number.
            position = new IwAxis2Placement(false);
            radiusX = default;
            radiusY = default;
            startAngle = default;
            endAngle = default;
            return false;
        }

        /// <summary>
        /// A rational degree-2 curve with six natural knots also qualifies besides IwEllipse; null
        /// gives false.
        /// </summary>
        public static bool IsEllipticalArc(this IwCurve curve) => curve != null && (curve is IwEllipse || (curve.Degree == 2 && curve.NumberNaturalKnots == 6 && curve.IsRational));

        public static IEnumerable<IwVector3d> SampleCurve(this IwCurve curve, IwExtent1d interval,
            bool includeStart = true, bool includeEnd = true,
            bool reverse = false, int numberCurvedEdgeSamples = 4)
        {
            // Parameters are mapped to 3D points lazily, so the evaluation runs again each time
            // the result is enumerated.
            return curve.SampleCurveParams(interval, includeStart, includeEnd, reverse, numberCurvedEdgeSamples)
                .Select(p => curve.EvaluatePoint(p));
        }

        public static IEnumerable<double> SampleCurveParams(this IwCurve curve, IwExtent1d interval,
            bool includeStart, bool includeEnd,
            bool reverse, int numberCurvedEdgeSamples)
        {

            var isLine = curve.IsLine();
            // Lines get no interior samples, because their two endpoints already describe them;
            // curved edges get numberCurvedEdgeSamples evenly spaced interior parameters.
            var nrCurvedSamples = isLine ? 0 : numberCurvedEdgeSamples;

            // Worked example: interval [0,1] with 4 curved samples gives step 0.2, and with both
            // ends included i runs 0..5, giving 0, 0.2, 0.4, 0.6, 0.8, 1; for a line the step is
            // the whole length, giving only Min and Max.
            var step = interval.Length / (nrCurvedSamples + 1);
            var iStart = includeStart ? 0 : 1;
            var iEnd = includeEnd ? nrCurvedSamples + 1 : nrCurvedSamples;
            // The count is iEnd - iStart + 1, so a line with both ends excluded yields nothing;
            // with reverse the same offsets are measured back from Max, so Max comes first.
            return Enumerable.Range(iStart, iEnd - iStart + 1)
                .Select(i => reverse ? interval.Max - i * step : interval.Min + i * step);
        }

        public static List<double> SampleCurveParamsByLengthParts(this IwCurve curve, IwExtent1d interval,
            List<double> normalizedLengthParts, double tol)
        {
            var parameters = new List<double>();
            // An empty list of parts returns an empty list without measuring the curve.
            if (!normalizedLengthParts.Any())
            {
                return parameters;
            }

            // Each part is a fraction of this total arc length, measured from interval.Min; for
            // example 0.5 on a length of 10 searches for the parameter 5 units past Min.
            curve.Length(interval, tol, out var length);

            foreach (var lengthPart in normalizedLengthParts)
            {
                double param;

                // Fractions outside [0,1] are clamped, so 1.3 maps to the end of the interval and
                // -0.2 maps to its start.
                if (lengthPart < 0 || lengthPart > 1)
                {
                    var extent = new IwExtent1d(0, 1); // use this to automatically clamp the normalized lengths between 0 and 1
                    curve.FindEndParameterByLength(interval.Min, extent.ClampValue(lengthPart) * length, out param);
                }
                else
                {
                    curve.FindEndParameterByLength(interval.Min, lengthPart * length, out param);
                }

                parameters.Add(param);
            }
            return parameters;
        }


        public static IEnumerable<IwVector3d> SampleCurve(this IwCurve curve, IwVector3d startPoint, IwVector3d endPoint, bool reverse, int numberCurvedSamples, double tol)
        {
            // Both ends are always included; when no interval between the two points is found, an
            // empty sequence is returned instead.
            var interval = curve.GetCurveInterval(startPoint, endPoint, tol, true);
            if (!interval.HasValue)
            {
                return Enumerable.Empty<IwVector3d>();
            }
            else
                return curve.SampleCurve(interval.Value, true, true, reverse, numberCurvedSamples);
        }

        public static bool Trim(this IwCurve curve, in IwVector3d startPoint, in IwVector3d endPoint, in double tol)
        {
            // When no interval is found, the method returns false and leaves the curve untouched.
            var interval = curve.GetCurveInterval(startPoint, endPoint, tol, false);
            if (!interval.HasValue)
                return false;
            var extent = interval.Value;
            curve.Trim(ref extent);
            return true;
        }

        /// <remarks>
        /// The side effect is that they curve is trimmed to the point, and an additional curve, if any, is also returned
        /// </remarks>
        public static bool TrimByPoint(this IwCurve curve, in IwVector3d point, in double distTol, out IwCurve additionalCurve)
        {
            additionalCurve = null;
            var sqrTol = distTol * distTol;
            // Squared distances are compared, which avoids square roots. A point within tolerance
            // of either end needs no split, so the method returns true with the curve unchanged
            // and additionalCurve still null.
            if (point.DistanceBetweenSquared(curve.StartPoint) < sqrTol ||
                point.DistanceBetweenSquared(curve.EndPoint) < sqrTol)
            {
                return true;
            }

            // A null parameter means the point was not located within distTol; nothing is changed
            // and false is returned.
            var param = curve.GetParam(in point, distTol);
            if (param == null)
            {
                return false;
            }

            // The natural interval is read before the copy and the trim, so both pieces are cut
            // from the untrimmed bounds.
            var extent = curve.NaturalInterval;
            curve.Copy(out additionalCurve);

            // The original keeps [Min, param] and the copy takes [param, Max]; for example,
            // natural interval [0,10] split at 4 gives [0,4] and [4,10].
            curve.Trim(extent.Min, param.Value);
            additionalCurve.Trim(param.Value, extent.Max);
            return true;
        }

        public static void Trim(this IwCurve curve, in double min, in double max)
        {
            // Wraps the bounds into an extent for the ref-based Trim.
            var extent = new IwExtent1d(min, max);
            curve.Trim(ref extent);
        }

        /// <summary>
        /// Checks whether the composite curve is an ellipse.
        /// This is useful e.g. for the case that we have a trim curve, 
        /// which we split into two halves at its start and end point.
        /// Then we probably have two ellipse segments.
        /// </summary>
        public static bool CompositeCurveIsEllipse(this IwCompositeCurve compositeCurve)
        {
            // A composite with no segments is not an ellipse.
            var segmentCount = compositeCurve.GetNumSegments();
            if (segmentCount < 1)
            {
                return false;
            }

            // The first segment's parent curve sets the reference placement and radii.
            if (!compositeCurve.GetCurveSegment(0).m_pParentCurve
                .IsEllipse(out var position, out var radiusX, out var radiusY, out var startAngle, out var endAngle))
            {
                return false;
            }

            // Every further segment must be an ellipse with an equal placement and exactly equal
            // radii (Equals, no tolerance); angles are not compared, so several arcs of one
            // ellipse pass.
            for (int i = 1; i < segmentCount; i++)
            {
                if (!(compositeCurve.GetCurveSegment(i).m_pParentCurve.IsEllipse(out var otherPosition, out var otherRadiusX, out var otherRadiusY, out endAngle, out startAngle)
                    && otherPosition.Equals(position)
                    && otherRadiusX.Equals(radiusX)
                    && otherRadiusY.Equals(radiusY)))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool IsTangentTo(this IwCurve thisCurve, IwCurve otherCurve)
        {
            // Compares the first derivative at the end of this curve with the one at the start of
            // the other, so the argument order matters: thisCurve must precede otherCurve.
            var thisEnd = thisCurve.NaturalInterval.Evaluate(1);
            thisCurve.Evaluate1st(thisEnd, true, out IwVector3d _, out IwVector3d thisVel);

            var otherStart = otherCurve.NaturalInterval.Evaluate(0);
            otherCurve.Evaluate1st(otherStart, true, out IwVector3d _, out IwVector3d otherVel);
            // Only the angle between the vectors counts, so differing magnitudes do not matter;
            // the angle in degrees goes to DoubleCompare.Zero with tolerance 0.01.
            return DoubleCompare.Zero(thisVel.AngleBetweenInDegrees(otherVel), 0.01);
        }

        public static bool CompositeCurveIsTangent(this IwCompositeCurve compositeCurve)
        {
            var segmentCount = compositeCurve.GetNumSegments();
            // Only consecutive joints are checked, not a closing joint from last to first; with
            // zero or one segment the loop never runs and the result is true.
            for (var i = 0; i < segmentCount - 1; i++)
            {
                var currCurve = compositeCurve.GetCurveSegment(i).m_pParentCurve;
                var nextCurve = compositeCurve.GetCurveSegment(i + 1).m_pParentCurve;
                if (!currCurve.IsTangentTo(nextCurve))
                {
                    return false;
                }
            }
            return true;
        }

        public static List<IwCurve> SplitAtNonTangentialTransitions(this IwCompositeCurve compositeCurve, bool ignoreLinearSegments = false)
        {
            // result collects runs of tangent-continuous segments, and currSubSet holds the run
            // being built.
            var result = new List<IwCurve>();
            var currSubSet = new List<IwCurve>();
            var nSegments = compositeCurve.GetNumSegments();
            void FinalizeCurrentSubSet()
            {
                // A one-segment run is returned as that parent curve, and a run covering every
                // segment returns the original composite object. Any other run is wrapped in a new
                // composite.
                if (currSubSet.Count == 1)
                {
                    result.Add(currSubSet[0]);
                }
                else if (currSubSet.Count == nSegments)
                {
                    result.Add(compositeCurve);
                }
                else
                {
                    result.Add(new IwCompositeCurve(compositeCurve.Dimension, currSubSet));
                }
            }

            // Seeds the first run; each loop pass then decides whether the joint i to i+1 starts a
            // new run.
            currSubSet.Add(compositeCurve.GetCurveSegment(0).m_pParentCurve);

            for (var i = 0; i < nSegments - 1; i++)
            {
                var currCurve = compositeCurve.GetCurveSegment(i).m_pParentCurve;
                var nextCurve = compositeCurve.GetCurveSegment(i + 1).m_pParentCurve;
                // With ignoreLinearSegments, no joint that touches a line ever splits, so lines
                // stay with their neighbours.
                if (ignoreLinearSegments && (currCurve.IsLine() || nextCurve.IsLine()))
                {
                    
                }
                else if (!currCurve.IsTangentTo(nextCurve))
                {
                    FinalizeCurrentSubSet();
                    currSubSet.Clear();
                }
                // The next segment always joins the current run, whether that run continues or was
                // just restarted; for example, segments A, B, C with a kink between B and C yield
                // a composite of A and B, then C.
                currSubSet.Add(nextCurve);
            }
            // Closes the last run, which is still open after the loop.
            FinalizeCurrentSubSet();
            return result;
        }

        public static double DistanceToPoint(this IwCurve curve, IwVector3d point)
        {
            // Minimizes with tolerance 1E-10; the found parameter is not used.
            curve.MinimizePoint(point, 1E-10, out var valid, out var param, out var distance);
            if (valid)
                return distance;
            // When minimization fails, the method asserts and falls back to the nearer endpoint
            // distance, which is an upper bound on the true distance.
            IwAssert.Fails("Minimize failed in DistanceToPoint");
            return Math.Min(curve.StartPoint.DistanceBetween(in point), curve.EndPoint.DistanceBetween(in point));
        }

        /// <summary>
        /// Contact flags are shared across all of planarCurves, so a start contact on one curve and
        /// an end contact on another together satisfy the final test.
        /// </summary>
        public static bool IsBridge(IList<IwCurve> planarCurves, IEnumerable<PlanarCurve> otherEdges, PlanarCurve.Tolerance tolerance)
        {
            bool hasLocalStart = false;
            bool hasLocalEnd = false;

            foreach (var curve in planarCurves)
            {
                var start = curve.StartPoint;
                var end = curve.EndPoint;
                using (Obtevia.ObjectPool.CheckoutList<IwSolution>(5, out var solutions))
                {
                    foreach (var otherEdge in otherEdges)
                    {
                        // Both edges' planar tolerances are added, so each side's tolerance
                        // counts.
                        double effectiveTolerance = tolerance.PlanarTolerance + otherEdge.DefaultTolerance.PlanarTolerance;
                        var data = new ToleranceData()
                        {
                            effToleranceSq = effectiveTolerance * effectiveTolerance
                        };
                        // Intersects the curve's whole natural interval against only the other
                        // edge's planar interval.
                        curve.GlobalCurveIntersect(curve.NaturalInterval, otherEdge.Curve, otherEdge.PlanarCurveInterval, effectiveTolerance, solutions);
                        // An overlap whose ends coincide with this curve's start and end means the
                        // whole curve runs along another edge, so it is not a bridge.
                        foreach (var solution in solutions.Where(s => s.m_eSolutionType == IwSolutionType.RangeOfValues))
                        {
                            var interval = new IwExtent1d(solution.m_vStart[0], solution.m_vEnd[0]);
                            var startPoint = curve.EvaluatePoint(solution.m_vStart[0]);
                            if (Coincident(in startPoint, in start, ref data))
                            {
                                var endPoint = curve.EvaluatePoint(solution.m_vEnd[0]);
                                if (Coincident(in endPoint, in end, ref data))
                                {
                                    return false;
                                }
                            }

                        }

                        // Point contacts are allowed only at the curve's own start or end; any
                        // contact elsewhere rejects the bridge at once.
                        foreach (var solution in solutions.Where(s => s.m_eSolutionType == IwSolutionType.SingleValue))
                        {
                            var point = curve.EvaluatePoint(solution.m_vStart[0]);
                            if (Coincident(in point, in start, ref data))
                            {
                                hasLocalStart = true;
                            }
                            else if (Coincident(in point, in end, ref data))
                            {
                                hasLocalEnd = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // Empty input, or a missing start or end contact, gives false.
            return hasLocalStart && hasLocalEnd;
        }

        public static List<IwCurve> GetReversedCurveLoop(this List<IwCurve> loop)
        {
            // Reversing the list order and each curve's direction makes the loop run backward; the
            // work is done on the objects returned by Copy().
            var clone = new List<IwCurve>(loop.Select(c => c.Copy()));
            foreach (var c in clone)
            {
                c.ReverseParameterization();
            }
            clone.Reverse();
            return clone;
        }

        public static IwCurve ExtendCurve(IwCurve curve, double offset, bool fromStart = true, bool fromEnd = true)
        {
            IwCurve curveResult;
            switch (curve)
            {
                case IwLine line:
                    curveResult = ExtendLine(line, offset, fromStart, fromEnd);
                    break;
                case IwCompositeCurve composite:
                    curveResult = ExtendComposite(composite, offset, fromStart, fromEnd);
                    break;
                // This pattern matches any non-null curve not handled above, so only null reaches
                // default and throws.
                case { }:
                    curveResult = ExtendGeneral(curve, offset, fromStart, fromEnd);
                    break;
                default:
                    throw new IwException("not implemented yet");
            }
            return curveResult;
        }

        /// <summary>
        /// Unwraps a one-segment composite into its parent curve; any other curve is returned as it
        /// is.
        /// </summary>
        public static IwCurve SimplifyIfComposite(IwCurve curve)
        {
            if (curve is IwCompositeCurve c)
            {
                if (c.GetNumSegments() == 1)
                {
                    return c.GetCurveSegment(0).m_pParentCurve;
                }
                else
                {
                    return c;
                }
            }
            else
            {
                return curve;
            }
        }

        public static IwVector3d GetEndPoint(this IwCurve curve, bool start)
        {
            return start ? curve.StartPoint : curve.EndPoint;
        }

        public static IwVector3d GetTangentDirAtEnd(this IwCurve curve, bool atStart)
        {
            var domain = curve.NaturalInterval;
            // The first derivative is taken at Min for the start or at Max for the end, then
            // normalized to unit length.
            curve.Evaluate1st(atStart ? domain.Min : domain.Max, !atStart, out _, out var vector);
            return vector.Normalize();
        }

        private static IwCurve ExtendGeneral(IwCurve curve, double offset, bool fromStart = true, bool fromEnd = true)
        {
            var intStart = curve.NaturalInterval.Min;
            var intEnd = curve.NaturalInterval.Max;
            if (fromStart)
            {
                // A negative length searches backward from Min; for example, an offset of 2 moves
                // the start 2 length units back and the end 2 forward before the curve is trimmed
                // to that wider extent and returned.
                curve.FindEndParameterByLength(intStart, -offset, out intStart);
            }
            if (fromEnd)
            {
                curve.FindEndParameterByLength(intEnd, offset, out intEnd);
            }

            var extent = new IwExtent1d(intStart, intEnd);
            curve.Trim(ref extent);
            return curve;
        }

        private static IwCurve ExtendComposite(IwCompositeCurve composite, double offset, bool fromStart = true, bool fromEnd = true)
        {
            var nSegments = composite.GetNumSegments();
            // An empty composite is returned unchanged.
            if (nSegments == 0)
            {
                return composite;
            }
            // Only the first segment is extended at its start and only the last at its end, so
            // interior joints keep their positions; with one segment, both steps act on that
            // segment.
            if (fromStart)
            {
                var firstSegment = composite.GetCurveSegment(0).m_pParentCurve;
                ExtendCurve(firstSegment, offset, fromStart: true, fromEnd: false);
            }
            if (fromEnd)
            {
                var lastSegment = composite.GetCurveSegment(nSegments - 1).m_pParentCurve;
                ExtendCurve(lastSegment, offset, fromStart: false, fromEnd: true);
            }
            return composite;
        }
    }
}
