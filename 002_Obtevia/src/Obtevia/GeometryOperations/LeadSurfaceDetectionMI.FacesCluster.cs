using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    public static partial class LeadSurfaceDetectionMI
    {
        /// <summary>
        /// The lead surface pairs from the candidate pairs: the pairs are grouped by thickness
        /// (within the tolerance) and the group with the largest total area wins; inside it each
        /// cluster is used once, larger pairs first. More than one thickness group (or clusters
        /// found on a common surface besides) hints at a layered structure. Null without
        /// candidates.
        /// </summary>
        private static (List<(FacesCluster, FacesCluster)> pairs, bool mightBeLayeredStructure) EvaluateFinally(
            List<(double, (FacesCluster right, FacesCluster opposite))> topCandidates, HashSet<FacesCluster> mergedCandidates, double distTol)
        {
            if (topCandidates.IsNullOrEmpty())
                return (null, false);

            var best = ComposeLeadSurfacesSegments(topCandidates, distTol);

            var thicknessGroups = new List<double>();
            foreach (var (thickness, _) in topCandidates)
            {
                if (!thicknessGroups.Any(t => Math.Abs(t - thickness) <= distTol))
                    thicknessGroups.Add(thickness);
            }
            bool mightBeLayered = thicknessGroups.Count > 1 || (mergedCandidates != null && mergedCandidates.Count > 0 && thicknessGroups.Count > 0 && best.Count > 1);

            var used = new HashSet<FacesCluster>();
            var result = new List<(FacesCluster, FacesCluster)>();
            foreach (var (first, second) in best.OrderByDescending(pair => pair.Item1.Area + pair.Item2.Area))
            {
                if (used.Contains(first) || used.Contains(second))
                    continue;
                used.Add(first);
                used.Add(second);
                result.Add((first, second));
            }
            return (result.Count > 0 ? result : null, mightBeLayered);
        }

        /// <summary>
        /// The surface fitted through a set of nearly tangent faces of one brep (placed in the
        /// world); when no surface can be fitted, the surface of the largest face.
        /// </summary>
        private static IwSurface getFittedSurface(HashSet<Face> facesSet, LabeledBrep lbBrep, double distTol)
        {
            var transform = lbBrep.Transformation;
            var faces = facesSet.Select(face => (face, transform)).ToList();
            var surfaces = facesSet.Select(face => face.GetSurface(false).GetTransformed(transform)).ToList();
            var (fitted, _) = LeadSurfaces.SurfaceFromLeadFaces(surfaces, faces, distTol);
            if (fitted != null)
                return fitted;

            var largest = facesSet.OrderByDescending(face => face.CalculateFaceArea(.1)).First();
            return largest.GetSurface(false).GetTransformed(transform);
        }

        /// <summary>
        /// Whether the two clusters overlap when seen along the first one's main axis: their
        /// boxes, projected on each of two directions across that axis, share at least the given
        /// part of the shorter projection (in both directions when bothDirections is set, else in
        /// one).
        /// </summary>
        private static bool HasSufficientOverlap((FacesCluster first, FacesCluster second) clusters, double minShare, bool bothDirections)
        {
            var axis = clusters.first.GetMainMomentum().axis.Normalize();
            var helper = Math.Abs(axis.x) < 0.9 ? IwVector3d.UnitX : IwVector3d.UnitY;
            var u = axis.CrossProduct(helper).Normalize();
            var v = axis.CrossProduct(u).Normalize();

            var basis = IwBasis.ForAABB();
            var box1 = clusters.first.GetPseudoBox(in basis);
            var box2 = clusters.second.GetPseudoBox(in basis);

            bool Overlaps(IwVector3d direction)
            {
                var share = IntervalAlfOverlappOfResultingLeadSurfaces(in box1, in box2, in direction);
                return share.HasValue && share.Value >= minShare;
            }

            return bothDirections ? Overlaps(u) && Overlaps(v) : Overlaps(u) || Overlaps(v);
        }

        private partial class FacesCluster
        {
            /// <summary>
            /// The direction the cluster's faces face: its main axis.
            /// </summary>
            public IwVector3d GetNormalDirection() => GetMainMomentum().axis;

            /// <summary>
            /// The area-weighted second moment of the faces' normals (sum of area times n nᵀ, in
            /// the world): its largest eigenvalue is the main momentum (the whole area for faces
            /// facing one way) and its eigenvector the main axis.
            /// </summary>
            private void CalcMainMomentum()
            {
                var tensor = new double[3, 3];
                foreach (var (lbBrep, faces) in _facesWithTransformations)
                {
                    var transform = lbBrep.Transformation;
                    foreach (var face in faces)
                    {
                        var normal = transform.TransformVector(face.GetFaceNormal());
                        if (normal.LengthSquared() == 0)
                            continue;
                        normal = normal.Normalize();
                        double area = ApproximateArea(face);
                        for (int r = 0; r < 3; r++)
                            for (int c = 0; c < 3; c++)
                                tensor[r, c] += area * normal[r] * normal[c];
                    }
                }

                double bestValue = double.MinValue;
                IwVector3d bestAxis = IwVector3d.UnitZ;
                foreach (var (value, axis) in Diagonalyze(tensor))
                {
                    if (value > bestValue && axis.LengthSquared() > 0)
                    {
                        bestValue = value;
                        bestAxis = axis.Normalize();
                    }
                }

                _mainMomentumValue = bestValue == double.MinValue ? 0.0 : bestValue;
                _mainMomentumAxis = bestAxis;
            }
        }
    }
}
