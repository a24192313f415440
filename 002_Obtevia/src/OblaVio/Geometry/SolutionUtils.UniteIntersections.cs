using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.Geometry
{
    public static partial class SolutionUtils
    {
        /// <summary>
        /// Two intersection points of analytic curves that overlap between them (a circle on a
        /// coincident circle, say) are one stretch of common points, not two points. When the
        /// curves meet at the middle of the stretch between the two points, the stretch, clipped
        /// to both curves' intervals, is written to solutions as range solutions (a piece that
        /// shrinks to a point as a single value) and true is returned. False when there are not
        /// two distinct points or the curves part between them: the caller converts the points.
        /// needMoreIntersections is set when the stretch can't be paired piece by piece on the two
        /// curves, so the caller must fall back to a general intersection.
        /// </summary>
        public static bool TryUniteIntersections(Span<IwVector3d> intersections, IwCurve curve,
            in IwPeriodicExtent1d interval, in IwExtent1d initialInterval, IwCurve otherCurve,
            in IwPeriodicExtent1d otherInterval, in IwExtent1d otherInitialInterval, double distTol,
            List<IwSolution> solutions, out bool needMoreIntersections)
        {
            needMoreIntersections = false;
            if (intersections.Length != 2)
                return false;

            var interInterval = GetIntersectionInterval(curve, interval, in intersections[0], in intersections[1], distTol, out bool directOrder);
            var otherInterInterval = GetIntersectionInterval(otherCurve, otherInterval, in intersections[0], in intersections[1], distTol, out bool otherDirectOrder);
            if (!interInterval.HasValue || !otherInterInterval.HasValue)
                return false;

            if (IsSingleSolutionSegment(interInterval.Value, curve, distTol)
                || !CanUniteIntersections(curve, interInterval.Value, otherCurve, otherInterInterval.Value, distTol))
                return false;

            bool sameOrder = directOrder == otherDirectOrder;
            if (!GetIntersectionIntervals(in interval, interInterval.Value, in otherInterval, otherInterInterval.Value, sameOrder,
                    out var finalInterval, out var otherFinalInterval))
            {
                needMoreIntersections = true;
                return false;
            }

            solutions.Clear();
            for (int i = 0; i < finalInterval.Intervals.Count; i++)
            {
                var piece = finalInterval.Intervals[i];
                var otherPiece = otherFinalInterval.Intervals[sameOrder ? i : otherFinalInterval.Intervals.Count - 1 - i];

                double start = ClampValue(piece.Min, in interval, in initialInterval);
                double end = ClampValue(piece.Max, in interval, in initialInterval);
                double otherStart = ClampValue(sameOrder ? otherPiece.Min : otherPiece.Max, in otherInterval, in otherInitialInterval);
                double otherEnd = ClampValue(sameOrder ? otherPiece.Max : otherPiece.Min, in otherInterval, in otherInitialInterval);

                bool single = IsSingleSolutionSegment(new IwPeriodicExtent1d(piece.Min, piece.Max, interval.Period), curve, distTol);
                var solution = new IwSolution
                {
                    m_eSolutionType = single ? IwSolutionType.SingleValue : IwSolutionType.RangeOfValues,
                    m_lNumObjects = 2,
                    m_lNumVariables = 2,
                    m_vStart = { [0] = start, [1] = otherStart },
                };
                solution.m_apObjects[0] = curve;
                solution.m_apObjects[1] = otherCurve;
                solution.m_vStart.m_dSolutionValue = curve.EvaluatePoint(start).DistanceBetween(otherCurve.EvaluatePoint(otherStart));
                if (!single)
                {
                    solution.m_vEnd[0] = end;
                    solution.m_vEnd[1] = otherEnd;
                    solution.m_vEnd.m_dSolutionValue = curve.EvaluatePoint(end).DistanceBetween(otherCurve.EvaluatePoint(otherEnd));
                }
                solutions.Add(solution);
            }
            return true;
        }
    }
}
