/*
 * Holds length and step helpers for intersecting analytic surfaces. Directrix and generator
 * lengths decide which parameter direction GetMinimalDirection reports together with its length.
 * AdjustStep tunes a marching parameter step from the intersection points found at each sample.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public class SurfaceIntersection
    {
        private static double EstimateMaxDirectrixLength(IwAnalyticSurface surface, in IwExtent2d domain)
        {
            double maxLength = 0.0;
            // Directrices are sampled at the start, middle and end of the Y interval, and the
            // longest one is kept as the estimate.
            Span<double> usedValues = stackalloc double[3] { 0.0, 0.5, 1.0 };

            foreach (var usedU in usedValues)
            {
                double length = LineOrCircle
                    .CreateDirectrixAtParam(surface, domain, domain.GetYInterval().Evaluate(usedU)).Length();

                if (length > maxLength)
                {
                    maxLength = length;
                }
            }

            return maxLength;
        }

        private static double ComputeGeneratorLength(IwSurfOfRevolution rev, in IwExtent2d domain)
        {
            // The generator at angle 0 is cut to the domain's Y interval before its length is
            // approximated.
            rev.CreateGeneratorFromAngle(0, out IwCurve generator);

            generator.AdjustSTEPInterval(domain.GetYInterval());

            return generator.ApproximateLength(32);
        }

        private static (IwSrfParamType type, double length) GetMinimalDirection(IwAnalyticSurface surface,
            in IwExtent2d domain)
        {
            double generatorLength = LineOrCircle.CreateGeneratorAtAngle(surface, domain, 0).Length();
            double directrixLength = EstimateMaxDirectrixLength(surface, domain);

            // A tenth of the directrix length serves as the comparison tolerance, so U is chosen
            // only when the directrix is clearly shorter; otherwise V is returned with the
            // generator length.
            if (!DoubleCompare.Less(directrixLength, generatorLength, directrixLength / 10))
            {
                return (IwSrfParamType.VDirection, generatorLength);
            }

            return (IwSrfParamType.UDirection, directrixLength);
        }

        private static IwExtent1d GetInterval(in IwExtent2d domain, IwSrfParamType paramType)
        {
            return paramType switch
            {
                IwSrfParamType.UDirection => domain.GetXInterval(),
                _ => domain.GetYInterval()
            };
        }

        private static bool AdjustStep(ref double param, ref double prevParam, ref double step, in IwExtent1d ivl,
            double scale, double distTol, double maxStepAllowed, Span<IwVector3d> intersectionPoints, int nbPoints,
            ref int prevNbPoints)
        {
            // scale converts parameter steps into distances, so distTol / scale is the smallest
            // step used. With distTol 0.01 and scale 100, that step is 0.0001.
            bool canMoveStepBackward = param > ivl.Min &&
                                       DoubleCompare.Greater(step * scale, distTol);

            //either the number of points changed or distance between two points is too small
            if (nbPoints != prevNbPoints ||
                CalculateMinimalPairwiseDistance(intersectionPoints, nbPoints) < distTol * 2.0)
            {
                // Reached when the point count changed or two points lie closer than 2·distTol. If
                // stepping back is possible, param backs off by the old step, the step drops to
                // the minimum and false asks for a new sample; otherwise the sample is accepted at
                // the minimum step.
                if (canMoveStepBackward)
                {
                    prevParam = param;
                    param -= step;
                    step = distTol / scale;
                    return false;
                }

                //Did not find solution, but tried to the minimum
                //We can consider finding zero or one point ended
                prevNbPoints = nbPoints;
                step = distTol / scale;
                return true;
            }

            // Near the end, the step is cut to half of the remaining range, but not below the
            // minimum. Otherwise it doubles while it is under half of maxStepAllowed, clear of
            // both ends and after a real advance past prevParam.
            if (step > ivl.Max - param)
            {
                step = Math.Max(distTol / scale, (ivl.Max - param) / 2.0);
            }
            else if (step < maxStepAllowed / 2.0 && param > ivl.Min && param < ivl.Max - step * 2.0 &&
                     DoubleCompare.Greater(param, prevParam, distTol / scale))
            {
                step *= 2.0;
            }

            prevNbPoints = nbPoints;

            return true;
        }

        private static double CalculateMinimalPairwiseDistance(Span<IwVector3d> points, int nbPoints)
        {
            // Fewer than two points form no pair, so a huge distance is returned and the 2·distTol
            // check never fires.
            if (nbPoints < 2)
            {
                return 1.7976931348623158e+307;
            }

            double distSquaredMin = 1.7976931348623158e+307;

            for (int firstIndex = 0; firstIndex < nbPoints; ++firstIndex)
            {
                for (int secondIndex = firstIndex + 1; secondIndex < nbPoints; ++secondIndex)
                {
                    // Squared distances are compared, and a single square root is taken at the
                    // end.
                    double distSquared = points[firstIndex].DistanceBetweenSquared(points[secondIndex]);
                    if (distSquared < distSquaredMin)
                    {
                        distSquaredMin = distSquared;
                    }
                }
            }

            return Math.Sqrt(distSquaredMin);
        }
    }
}
