using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <summary>
    /// The curve coincidence check the curve classes call through one shared instance
    /// (IwCurve.GlobalCoincidenceChecker): the parts of a curve over its interval lying on
    /// another within the tolerance (IwCurveIntersections.GlobalCoincidence).
    /// </summary>
    public sealed class IwCurveGlobalCoincidenceChecker
    {
        /// <summary>The shared checker.</summary>
        public static IwCurveGlobalCoincidenceChecker Instance { get; } = new IwCurveGlobalCoincidenceChecker();

        private IwCurveGlobalCoincidenceChecker()
        {
        }

        /// <summary>
        /// Fills rSolutions with the coincident runs (RangeOfValues, [0] on the curve, [1] on the
        /// other) and single touching points; rbAdditionalWorkNeeded tells that parts of the curve
        /// lie off the other, so the coincidence is not complete.
        /// </summary>
        public void InvokeMethod(IwCurve crCurve, IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
            double d3dTolerance, out bool rbAdditionalWorkNeeded, List<IwSolution> rSolutions)
        {
            IwCurveIntersections.GlobalCoincidence(crCurve, crInterval, crOtherCurve, crOtherInterval, d3dTolerance,
                out rbAdditionalWorkNeeded, rSolutions);
        }
    }

    /// <summary>
    /// The local curve/curve intersection the curve classes call through one shared instance
    /// (IwCurve.LocalCurveIntersect): the meeting point near two guesses
    /// (IwCurveIntersections.LocalIntersect).
    /// </summary>
    public sealed class IwCurveLocalCurveIntersect
    {
        /// <summary>The shared solver.</summary>
        public static IwCurveLocalCurveIntersect Instance { get; } = new IwCurveLocalCurveIntersect();

        private IwCurveLocalCurveIntersect()
        {
        }

        /// <summary>
        /// Gauss-Newton from the guesses on both curves; found when the curves meet within the
        /// tolerance, with both parameters and the remaining distance.
        /// </summary>
        public void InvokeMethod(IwCurve crCurve, IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval,
            double dDistanceTolerance, double dMyGuessParameter, double dOtherGuessParameter, out bool rbFoundIntersection,
            out double rdMyParameter, out double rdOtherParameter, out double rdDeviation)
        {
            IwCurveIntersections.LocalIntersect(crCurve, crInterval, crOtherCurve, crOtherInterval, dDistanceTolerance,
                dMyGuessParameter, dOtherGuessParameter, out rbFoundIntersection, out rdMyParameter, out rdOtherParameter,
                out rdDeviation);
        }
    }
}
