/*
 * Checks how far a lofted sweep surface strays from the exact sweep and refines the sweep
 * parameters when it strays too far. Callers pass two callbacks: one maps a surface point back to
 * a sweep parameter, and one builds the profile transform for that parameter. The second method is
 * one such mapping, for sweeps along a curve.
 */
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static OblaVio.Transformations.TransformationExtensions;

// ReSharper disable once CheckNamespace
namespace OblaVio.Sweeping
{
    public static class SweepAlgorithmUtilities
    {
        public static List<double>? GetRefinedSweepParameters(List<double> parameters, IwExtent1d sweepInterval, IwSurface loftedSurface, IwCurve profileCurve, Func<IwVector3d, double, double?> calculateSweepParameter, Func<double, TransformSRT> calculateTransform, double tol)
        {
            if (calculateSweepParameter == null || calculateTransform == null)
                throw new ArgumentException(
                    "Problem in SweepAlgorithmUtilities.GetBadParameterIntervals: null arguments for computing functions.");
            
            // These profile parameters are reused as the surface's v coordinates, so the check
            // relies on the lofted surface's v parameter following the profile curve's parameter.
            var vParams = profileCurve.SampleCurveParams(profileCurve.NaturalInterval, true, false, false, 5);
            var samples = vParams.Select(p =>
            {
                profileCurve.EvaluatePoint(p, out IwVector3d res);
                return res;
            }).ToArray();
            var uvDomain = loftedSurface.NaturalUVDomain;
            var uIntv = new IwExtent1d(uvDomain.Min.x, uvDomain.Max.x, false);

            bool DeviationWithinTolAlongProfile(double startParam, double endParam)
            {
                var profileParameter = 0.5 * (startParam + endParam);
                // The midpoint is mapped linearly into the surface's u range. For example, with a
                // sweep interval of [0, 360] and the interval [80, 100], the midpoint 90
                // normalizes to 0.25, so u = uMin + 0.25 * (uMax - uMin).
                var normalizedSweepParameter = sweepInterval.GetNormalizedParameter(profileParameter);
                var uSurf = uIntv.Evaluate(normalizedSweepParameter);
                var pointsOnSurface = vParams.Select(v =>
                {
                    loftedSurface.EvaluatePoint(new IwVector2d(uSurf, v), out var res);
                    return res;
                }).ToArray();
                for (var i = 0; i < samples.Length; i++)
                {
                    // A sample whose sweep parameter can't be found is skipped. If no sample in an
                    // interval resolves, that interval counts as within tolerance.
                    var sweepParameter = calculateSweepParameter.Invoke(pointsOnSurface[i], profileParameter);
                    if (sweepParameter == null) continue;
                    var point = calculateTransform.Invoke(sweepParameter.Value).TransformPoint(samples[i]);
                    if (point.DistanceBetween(pointsOnSurface[i]) > tol)
                        return false;
                }

                return true;
            }
            
            
            var needAdd = false;
            // The scan stops at the first failing interval, because a single failure is enough to
            // trigger refinement.
            for (var i = 0; i < parameters.Count() - 1; i++)
            {
                if (!DeviationWithinTolAlongProfile(parameters[i], parameters[i + 1]))
                {
                    needAdd = true;
                    break;
                }
            }

            if (needAdd)
            {
                // Every interval is halved, not only the failing one, so n parameters become 2n -
                // 1 (for example 51 become 101). Callers stop refining past 1000 parameters.
                var newParameters = new List<double>(2 * parameters.Count);
                for (var i = 0; i < parameters.Count() - 1; i++)
                {
                    newParameters.Add(parameters[i]);
                    newParameters.Add(0.5 * (parameters[i] + parameters[i + 1]));
                }
                newParameters.Add(parameters.Last());
                return newParameters;
            }

            // A null result tells the caller that accuracy is met and the current parameters
            // stand.
            return null; // no new intervals needed
        }

        /// <summary>
        /// Returns the directrix parameter closest to the surface point, starting the search from
        /// the guess. Returns null if the drop fails.
        /// </summary>
        public static double? FindParameterOnSweepCurve(this IwCurve sweepCurve, IwVector3d pointOnSurface, double guess)
        {
            sweepCurve.DropPoint(sweepCurve.NaturalInterval, pointOnSurface, null, double.MaxValue, guess, out var success, out var res, out _);
            return success ? res : null;
        }
    }
}
