/*
 * Computes the region of opening breps on a host's mid surface, and scores how closely weighted
 * opening edge samples fit a candidate host. Both computations start from GetMidSurface, which
 * takes the first host brep, gets its mid surface from LeadSurfaceUtilities and maps it with the
 * host's transformation. CalculateOpening intersects or projects the transformed opening breps
 * onto that surface. WeightedDistanceFromCandidateHost sums the weighted sample distances to it.
 * CalculationData carries all inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Projection;

namespace Obtevia.GeometryOperations
{
    public static class OpeningAreaGeometryCalculation
    {
        /// <summary>
        /// Returns the weighted sum of the distances between the opening edge samples and the mid surface of the host.
        /// Returns double.MaxValue when there are no samples, no mid surface or when the mid surface is too curved.
        /// </summary>
        public static double WeightedDistanceFromCandidateHost(in CalculationData calculationData, in IwExtent3d bbox)
        {
            // Samples pair a point with a weight. For example, weights 0.5 and 1 at distances 2
            // and 3 give 0.5·2 + 1·3 = 4, so lower scores mean a closer host.
            if (calculationData.OptOpeningEdgeSamples == null || calculationData.OptOpeningEdgeSamples.Count == 0)
            {
                return double.MaxValue;
            }

            IwSurface midSurface = GetMidSurface(calculationData);
            if (midSurface == null)
            {
                return double.MaxValue;
            }

            // Planes skip the curvature test; other surfaces are checked only at the middle of
            // their natural uv domain.
            if (!(midSurface is IwPlane))
            {
                midSurface.EvaluateGeometric(midSurface.NaturalUVDomain.Mid, true, true,
                    out double _, out double _, out double firstCurvature, out double secondCurvature,
                    out IwVector3d _, out IwVector3d _, out IwVector3d _, out IwVector3d _);

                // The limit is one over ten bbox diagonals. For example, a diagonal of 5 gives
                // 0.02, so both principal curvatures must match radii of at least 50.
                double curvatureLimit = 1d / (bbox.DiagonalVector.Length() * 10d);
                if (DoubleCompare.Greater(Math.Abs(firstCurvature), curvatureLimit, 1e-10) ||
                    DoubleCompare.Greater(Math.Abs(secondCurvature), curvatureLimit, 1e-10))
                {
                    return double.MaxValue;
                }
            }

            // Each sample's distance is scaled by its weight.
            return calculationData.OptOpeningEdgeSamples.Aggregate(0d,
                (tot, sample) => tot + sample.Item2 * OblaVio.SurfaceAnalysis.SurfaceAnalysis.DistanceToPoint(midSurface, sample.Item1, true));
        }

        public static double CalculateFacesArea(Brep brep)
        {
            // Sums the areas of the faces; a brep with no faces gives 0.
            return brep.EnumerateFaces().Aggregate(0d,
                (faceAgg, face) => faceAgg + OblaVio.BrepAnalysis.BrepAnalysis.CalculateFaceArea(face, 1e-05));
        }

        public static Brep CalculateOpening(CalculationData calculationData)
        {
            IwSurface midSurface = GetMidSurface(calculationData);
            if (midSurface == null)
            {
                return Brep.Empty();
            }

            // This is a deferred query, so each enumeration makes fresh transformed clones, and
            // the fallback projection below gets new clones.
            IEnumerable<Brep> openingBreps = calculationData.OpeningBreps
                .Select(brep => brep.Brep.GetTransformedClone(brep.Transformation));

            Brep opening = calculationData.IsActualOpening
                ? FindIntersection(openingBreps, midSurface)
                : FindProjection(openingBreps, midSurface);

            // Fall back to the projection when the opening does not cut the mid surface
            if (opening.IsEmpty() && calculationData.IsActualOpening)
            {
                opening = FindProjection(openingBreps, midSurface);
            }

            return opening;
        }

        private static IwSurface GetMidSurface(CalculationData calculationData)
        {
            // Without hosts there is no mid surface; with several hosts only the first is used.
            if (!calculationData.HostBreps.Any())
            {
                return null;
            }

            LabeledBrep hostBrep = calculationData.HostBreps.First();
            // LeadSurfaceUtilities builds the mid surface in the host's untransformed space, so it
            // is mapped by the host's Transformation here.
            IwSurface midSurface = LeadSurfaceUtilities.GetMidSurface(calculationData.LeadSurfaces, hostBrep);
            return hostBrep.Transformation.GetTransformedSurface(midSurface);
        }

        private static Brep FindIntersection(IEnumerable<Brep> breps, IwSurface midSurface)
        {
            // Cuts that come back null or empty are dropped before the union.
            return BooleanOperations.UnionBreps(
                breps.Select(brep => CutOperations.IntersectWithSurface(brep, midSurface))
                    .Where(brep => brep is { } cut && !cut.IsEmpty())
                    .Select(brep => brep!.Value)
                    .ToList(),
                null, true);
        }

        private static Brep FindProjection(IEnumerable<Brep> breps, IwSurface midSurface)
        {
            return ProjectionUtils.ProjectOntoSurface(breps, midSurface, true);
        }

        public struct CalculationData
        {
            public readonly LeadSurfaces LeadSurfaces;
            public readonly IList<LabeledBrep> HostBreps;
            public readonly IList<LabeledBrep> OpeningBreps;
            public readonly bool IsActualOpening;
            /// <summary>
            /// Pairs of sample point and weight. The default is null, which makes
            /// WeightedDistanceFromCandidateHost return double.MaxValue.
            /// </summary>
            public readonly List<(IwVector3d, double)> OptOpeningEdgeSamples;

            public CalculationData(LeadSurfaces leadSurfaces, IList<LabeledBrep> hostBreps, IList<LabeledBrep> openingBreps,
                bool isActualOpening, List<(IwVector3d, double)> optOpeningEdgeSamples = null)
            {
                this.LeadSurfaces = leadSurfaces;
                HostBreps = hostBreps;
                OpeningBreps = openingBreps;
                IsActualOpening = isActualOpening;
                OptOpeningEdgeSamples = optOpeningEdgeSamples;
            }
        }
    }
}
