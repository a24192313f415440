using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;

namespace OblaVio.BrepTranslation {
    /// <summary>
    /// Extension helpers that estimate how far edge and curve points lie from the origin.
    /// </summary>
    public static class TranslationUtils {
        /// <summary>
        /// Calculate the maximum distance to origin of the start points of the edges
        /// </summary>
        public static double GetmaxDistToOriginStartPoint(this IEnumerable<EdgeUseInfo> edgeUses) {
            // Starting at zero means an empty sequence returns 0.0, and only distances that
            // compare greater than zero can raise the result.
            double maxStart = 0.0;
            foreach (EdgeUseInfo edgeInfo in edgeUses) {
                double start = edgeInfo.Edge.StartPoint.Length();
                if (DoubleCompare.Greater(start, maxStart)) {
                    maxStart = start;
                }
            }
            return maxStart;
        }

        /// <summary>
        /// Calculate the maximum distance to origin of the start and end points of the curves
        /// </summary>
        public static double EstimateMaxDistToOrigin(this List<IwCurve> curves) {
            double maxStart = 0.0;
            foreach (IwCurve curve in curves) {
                double start = curve.StartPoint.Length();
                if (DoubleCompare.Greater(start, maxStart)) {
                    maxStart = start;
                }
            }

            // The fallback runs only when every start point compares as non-positive, for example
            // when all curves start at the origin, so that curves leaving the origin still give a
            // positive bound.
            if (DoubleCompare.Positive(maxStart)) {
                //Our start point has the largest distance to origin
                return maxStart;
            } else {
                //no startPoint exists with a positive distance to origin
                foreach (IwCurve curve in curves) {
                    // Each curve is sampled over its natural interval and its farthest sample is
                    // taken; Max throws if a sample set is empty.
                    double max = CurveAnalysis.CurveAnalysis.SampleCurve(curve, curve.NaturalInterval).Select(pt => pt.Length()).Max();
                    // GreaterOrEqual lets a curve whose samples all sit at the origin still
                    // replace the zero default.
                    if (DoubleCompare.GreaterOrEqual(max, maxStart)) {
                        maxStart = max;
                    }
                }
            }

            return maxStart;
        }
    }
}
