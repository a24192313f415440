/*
 * Compresses flat knot vectors into distinct knots with counts and flips orientation values, both
 * as standalone functions with no shared state.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using OrientationType = Teltazo.SolidsSharp.Core.IwOrientationType;
using DoubleCompare = OblaVio.MathUtilities.DoubleCompare;

namespace RevitGeometryTranslation.RevitToObtevia
{
    /// <summary>
    /// Helper methods common to surface and curve translations.
    /// </summary>
    public static class SharedUtils
    {
        public static (List<double> knotVector, List<int> multiplicities)
            GetKnots(IEnumerable<double> revitKnots)
        {
            var knots = new List<double>();
            var multiplicities = new List<int>();

            // Knots closer than this to the previous distinct knot count as repeats.
            const double tol = 1e-10;

            // Only the last distinct knot is compared, so input must be sorted for repeats to
            // merge; e.g. [0,0,0,1,2,2] gives knots [0,1,2] and multiplicities [3,1,2]. Empty
            // input gives two empty lists.
            foreach (var knot in revitKnots)
            {
                if (knots.Count == 0 || !DoubleCompare.Equal(knot, knots[knots.Count - 1], tol))
                {
                    knots.Add(knot);
                    multiplicities.Add(1);
                }
                else
                {
                    ++multiplicities[multiplicities.Count - 1];
                }
            }

            return (knots, multiplicities);
        }

        /// <summary>
        /// Swaps same and opposite orientation; applying it twice returns either of those
        /// unchanged.
        /// </summary>
        public static OrientationType InvertOrientation(this OrientationType orientation)
        {
            switch (orientation)
            {
                case OrientationType.SameOrientation:
                    return OrientationType.OppositeOrientation;
                case OrientationType.OppositeOrientation:
                    return OrientationType.SameOrientation;
            }

            // Any value other than SameOrientation or OppositeOrientation maps to UnknownOrientation.
            return OrientationType.UnknownOrientation;
        }
    }
}
