/*
 * Turns curve–curve intersection points into IwSolution records and provides helpers for the
 * parameter ranges of overlapping curve segments. ConvertCurveIntersectionsToSolutions runs each
 * point through ConvertToPrms on both curves, which yields zero, one or two parameters per curve,
 * then pairs them into single-value solutions that must pass a distance check. CorrectParams
 * orders a start and end parameter and, on a periodic curve, picks the shorter way around.
 * DropInterval maps ranges from one curve's interval onto the other's through normalized
 * fractions. HasSwappedEnds tests whether a range solution runs its two curves in opposite
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public static partial class SolutionUtils
    {
        /// <summary>
        /// The solutions list is cleared first, so afterwards it holds only this call's results;
        /// with no intersections it is left empty.
        /// </summary>
        public static void ConvertCurveIntersectionsToSolutions(Span<IwVector3d> intersections, IwCurve curve,
            in IwPeriodicExtent1d interval,
            in IwExtent1d initialInterval, IwCurve otherCurve, in IwPeriodicExtent1d otherInterval,
            in IwExtent1d otherInitialInterval, double distTol, List<IwSolution> solutions)
        {
            solutions.Clear();

            if (intersections.Length == 0)
            {
                return;
            }

            // Two slots are enough because ConvertToPrms writes at most two parameters. The same
            // buffers are reused for every intersection point.
            Span<double> firstPrms = stackalloc double[2];
            Span<double> secondPrms = stackalloc double[2];

            foreach (var intersection in intersections)
            {
                ConvertCurveIntersectionToSolutions(in intersection, curve, in interval,
                    in initialInterval, otherCurve, in otherInterval, in otherInitialInterval, distTol,
                    solutions, firstPrms, secondPrms);
            }
        }

        /*
         * Determines if intersection solution has swapped ends.
         * None of IwCurveCurveIntersection algorithms guarantee that intervals are always parallel.
         */
        public static bool HasSwappedEnds(this IwSolution solution)
        {
            if (solution.m_eSolutionType != IwSolutionType.RangeOfValues)
            {
                return false;
            }

            if (solution.m_apObjects[0] is not IwCurve curve || solution.m_apObjects[1] is not IwCurve otherCurve)
            {
                return false;
            }

            // Both pairings of the range endpoints are measured. If the first curve's start lies
            // at the other curve's end and vice versa, the swapped sum is near zero while the
            // direct sum is about twice the segment length, so true is returned.
            var pt1 = curve.EvaluatePoint(solution.m_vStart[0]);
            var pt2 = curve.EvaluatePoint(solution.m_vEnd[0]);

            var otherPt1 = otherCurve.EvaluatePoint(solution.m_vStart[1]);
            var otherPt2 = otherCurve.EvaluatePoint(solution.m_vEnd[1]);

            double directOrderDistance = pt1.DistanceBetween(otherPt1) + pt2.DistanceBetween(otherPt2);
            double swappedOrderDistance = pt1.DistanceBetween(otherPt2) + pt2.DistanceBetween(otherPt1);

            return directOrderDistance > swappedOrderDistance;
        }

        private static bool GetIntersectionIntervals(in IwPeriodicExtent1d curveInterval,
            in IwPeriodicExtent1d interInterval,
            in IwPeriodicExtent1d otherCurveInterval, in IwPeriodicExtent1d otherInterInterval, bool sameOrder,
            out IwMultiExtent1d finalInterval, out IwMultiExtent1d otherFinalInterval)
        {
            // Each range is first cut to its own curve's interval. The first range is then mapped
            // onto the other curve, cut to the other curve's range and mapped back, so both
            // results describe the same part of the overlap.
            finalInterval = null;
            otherFinalInterval = null;
            IwMultiExtent1d interparamRangeIn = new IwMultiExtent1d(interInterval);
            interparamRangeIn.Intersect(new IwMultiExtent1d(curveInterval));

            IwMultiExtent1d otherInterparamRangeIn = new IwMultiExtent1d(otherInterInterval);
            otherInterparamRangeIn.Intersect(new IwMultiExtent1d(otherCurveInterval));

            if (interparamRangeIn == null || otherInterparamRangeIn == null)
            {
                return false;
            }

            otherFinalInterval = DropInterval(interparamRangeIn, interInterval, otherInterInterval, sameOrder);
            otherFinalInterval.Intersect(otherInterparamRangeIn);
            otherFinalInterval.UniteTouchingSingular(1e-10);
            finalInterval = DropInterval(otherFinalInterval, otherInterInterval, interInterval, sameOrder);
            finalInterval.UniteTouchingSingular(1e-10);

            // Fails when the mapping leaves the two results with different numbers of pieces.
            return finalInterval.Intervals.Count == otherFinalInterval.Intervals.Count;
        }

        private static bool CanUniteIntersections(IwCurve curve,
            in IwPeriodicExtent1d intersectionInterval,
            IwCurve otherCurve,
            in IwPeriodicExtent1d otherIntersectionInterval,
            double distTol)
        {
            // The midpoints of both parameter ranges are evaluated; the ranges can be united only
            // if those points coincide within distTol.
            var pt = curve.EvaluatePoint(intersectionInterval.Mid);
            var otherPt = otherCurve.EvaluatePoint(otherIntersectionInterval.Mid);

            return DoubleCompare.Zero(pt.DistanceBetween(otherPt), distTol);
        }

        private static IwMultiExtent1d DropInterval(in IwMultiExtent1d intervalToDrop, in IwPeriodicExtent1d interval,
            in IwPeriodicExtent1d otherInterval, bool directOrder)
        {
            IwMultiExtent1d result = new IwMultiExtent1d();
            
            foreach (var ivl in intervalToDrop.Intervals)
            {
                // Each piece is expressed as fractions of interval and rebuilt at the same
                // fractions of otherInterval. Reverse order mirrors the fractions: 0.2 and 0.4
                // become 0.8 and 0.6, and are then swapped to 0.6 and 0.8 so the minimum stays
                // first.
                double minParam = interval.GetNormalized(ivl.Min);
                double maxParam = interval.GetNormalized(ivl.Max);

                if (!directOrder)
                {
                    minParam = 1.0 - minParam;
                    maxParam = 1.0 - maxParam;
                    (minParam, maxParam) = (maxParam, minParam);
                }
                
                double sMin = otherInterval.Evaluate(minParam);
                double sMax = otherInterval.Evaluate(maxParam);

                // The new piece takes otherInterval's period when it has one.
                var i = otherInterval.IsPeriodic
                    ? new IwPeriodicExtent1d(sMin, sMax, otherInterval.Period)
                    : new IwPeriodicExtent1d(sMin, sMax);
                result.Add(new IwMultiExtent1d(i));
            }

            return result;
        }

        private static void CorrectParams(ref double startParam, ref double endParam, in IwPeriodicExtent1d interval,
            out bool directOrder)
        {
            directOrder = true;
            
            // Start and end are swapped into ascending order. directOrder flips on each swap, so
            // two swaps cancel.
            if (startParam > endParam)
            {
                directOrder = !directOrder;
                (startParam, endParam) = (endParam, startParam);
            }
            
            // On a periodic curve the shorter arc is chosen. With period 360, start 10 and end
            // 350, the direct span of 340 exceeds the wrap span of 20, so start becomes 370, the
            // pair swaps to [350, 370] and directOrder ends false.
            if (interval.IsPeriodic)
            {
                double? realIvlEnd = startParam + interval.Period;
                double? dist = realIvlEnd - endParam;

                if (endParam - startParam > dist)
                {
                    startParam += interval.Period.Value;
                    directOrder = !directOrder;
                    (startParam, endParam) = (endParam, startParam);
                }
            }
        }

        private static bool IsSingleSolutionSegment(in IwPeriodicExtent1d interval, IwCurve curve, double distTol)
        {
            // Reports whether both ends of the parameter range map to the same point within
            // distTol.
            var startPt = curve.EvaluatePoint(interval.Min);
            var endPt = curve.EvaluatePoint(interval.Max);

            return DoubleCompare.Zero(startPt.DistanceBetween(endPt), distTol);
        }

        private static IwPeriodicExtent1d? GetIntersectionInterval(IwCurve curve, IwPeriodicExtent1d interval,
            in IwVector3d intersection1,
            in IwVector3d intersection2,
            double distTol, out bool directOrder)
        {
            directOrder = true;
            // Parameters on the extended curve are used. If either point cannot be located, null
            // is returned and directOrder stays true.
            var param1 = curve.GetExtendedCurveParam(in intersection1, distTol);
            var param2 = curve.GetExtendedCurveParam(in intersection2, distTol);

            if (!param1.HasValue || !param2.HasValue)
            {
                return null; // something went wrong, can not handle the solution
            }

            double startParam = param1.Value;
            double endParam = param2.Value;

            CorrectParams(ref startParam, ref endParam, interval, out directOrder);
            
            return interval.IsPeriodic
                ? new IwPeriodicExtent1d(startParam, endParam, interval.Period)
                : new IwPeriodicExtent1d(startParam, endParam);
        }

        private static double ClampValue(double value, in IwPeriodicExtent1d periodicInterval,
            in IwExtent1d initialInterval)
        {
            // A periodic parameter is brought into initialInterval using the period; a
            // non-periodic one is returned unchanged.
            if (periodicInterval.IsPeriodic)
            {
                return IwPeriodicExtent1d.ClampValue(in initialInterval, value, periodicInterval.Period);
            }

            return value;
        }

        private static void ConvertToPrms(in IwVector3d pt, IwCurve curve, in IwPeriodicExtent1d periodicInterval,
            in IwExtent1d initialInterval, double distTol, out int numberOfParams, Span<double> parameters)
        {
            var curveParam = curve.GetParam(in pt, distTol);

            // No parameter is produced when the point has no parameter on the curve or that
            // parameter lies outside periodicInterval.
            if (!curveParam.HasValue || !periodicInterval.ContainsValue(curveParam.Value))
            {
                numberOfParams = 0;
                return;
            }
            
            // An interior parameter, or any parameter on a non-periodic curve, gives exactly one
            // value.
            if (!periodicInterval.IsValueOnBoundary(curveParam.Value) || !periodicInterval.IsPeriodic)
            {
                numberOfParams = 1;
                parameters[0] = ClampValue(curveParam.Value, periodicInterval, in initialInterval);
                return;
            }

            // On a periodic boundary, the parameter is replaced by whichever interval end
            // evaluates to the point. On a full period both ends map to it, so a seam point on a
            // closed circle yields two parameters, Min and Max.
            numberOfParams = 1;

            //values on boundary and interval periodic
            if (VectorCompare.Equal(curve.EvaluatePoint(periodicInterval.Min), pt, distTol))
            {
                //parameter was projected on periodic end boundary, so option is to use curve start paramer (because of period!)
                parameters[0] = ClampValue(periodicInterval.Min, periodicInterval, initialInterval);

                if (periodicInterval.IsFullPeriod)
                {
                    //Full two solutions: intersection projected on max param or min param
                    numberOfParams = 2;
                    parameters[1] = ClampValue(periodicInterval.Max, periodicInterval, in initialInterval);
                }
            }
            else if (VectorCompare.Equal(curve.EvaluatePoint(periodicInterval.Max), pt, distTol))
            {
                parameters[0] = ClampValue(periodicInterval.Max, periodicInterval, initialInterval);
            }
            else
            {
                parameters[0] = ClampValue(curveParam.Value, periodicInterval, in initialInterval);
            }
        }

        private static void
            ConvertCurveIntersectionToSolutions(in IwVector3d intersection, IwCurve curve, in IwPeriodicExtent1d interval,
                in IwExtent1d initialInterval, IwCurve otherCurve, in IwPeriodicExtent1d otherInterval,
                in IwExtent1d otherInitialInterval, double distTol, List<IwSolution> solutions, Span<double> firstPrms, Span<double> secondPrms)
        {
            ConvertToPrms(intersection, curve, interval, initialInterval, distTol, out int firstCount, firstPrms);
            ConvertToPrms(intersection, otherCurve, otherInterval, otherInitialInterval, distTol, out int secondCount,
                secondPrms);

            for (int firstIndex = 0; firstIndex < firstCount; ++firstIndex)
            {
                var firstParam = firstPrms[firstIndex];
                for (int secondIndex = 0; secondIndex < secondCount; secondIndex++)
                {
                    var secondParam = secondPrms[secondIndex];

                    // Every parameter of one curve is paired with every parameter of the other, so
                    // a seam point shared by two closed curves can give up to four candidates.
                    IwSolution solution = new IwSolution()
                    {
                        m_eSolutionType = IwSolutionType.SingleValue,
                        m_lNumObjects = 2,
                        m_lNumVariables = 2,
                        m_vStart = { [0] = firstParam, [1] = secondParam },
                    };
                    solution.m_apObjects[0] = curve;
                    solution.m_apObjects[1] = otherCurve;

                    // The distance between the two evaluated points is stored as the solution
                    // value and doubles as the acceptance test against distTol.
                    solution.m_vStart.m_dSolutionValue =
                        otherCurve.EvaluatePoint(secondParam).DistanceBetween(curve.EvaluatePoint(firstParam));
                    
                    if (DoubleCompare.Zero(solution.m_vStart.m_dSolutionValue, distTol))
                    {
                        solutions.Add(solution);
                    }
                }
            }
        }
    }
}
