/*
 * Detects a straight or curved axis along which a solid's side faces run, and derives from it a
 * planar cross-section profile with a local coordinate frame. CalculateAxisInfo first picks a
 * guide curve: edges and the path curves of faces are grouped by mutual parallelism, and the group
 * with the largest weighted length wins. It then collects the faces parallel to that guide and
 * keeps the groups whose projection onto it spans at least half of the whole solid. It slices the
 * solid with a plane normal to the guide at a chosen parameter and turns the nearest slice face
 * into a profile; when cutting is requested, the resulting axis is trimmed where it meets the end
 * faces. GetApproximateAxis is a separate path that scores a few candidate axes against sampled
 * edge points, and several helpers call Trim on the curves they receive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Curve;

using OblaVio.Graph;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Booleans;
using OblaVio.BrepCleanup;
using OblaVio.Profiles;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Brep;
using OblaVio.BrepAnalysis;
using Teltazo.SolidsSharp.Polygon;
using Obtevia.Graph;
using Obtevia.Utils;

namespace Obtevia.GeometryOperations
{
    public static partial class AxisDetection
    {
        /// <summary>
        /// Sample count handed to ApproximateLength when edge lengths are estimated, both for the
        /// longest-edge test in ProbablyLinearAxis and for the edge weights in FindBestGroup.
        /// </summary>
        private const int _nPointSamples = 20;
        /// <summary>
        /// Number of iso-parametric curves taken in each of U and V when a face has no analytic
        /// parallelism test and must be checked by sampling.
        /// </summary>
        private const int _nUVSamples = 10;
        /// <summary>
        /// Angular tolerance used only when comparing the plane normals of two planar curves in
        /// IsParallel.
        /// </summary>
        private const double _angleTolRad = 1e-2;

        /// <summary>
        /// Pairs a brep with groups of its side faces. A face is a side when it is parallel to the
        /// guide curve, and each FaceGroup holds indices into brep.GetFaces() of faces whose
        /// underlying surfaces match.
        /// </summary>
        private class SidesInfo
        {
            public Brep Brep { get; }

            public List<FaceGroup> SideGroups { get; }
            public SidesInfo(Brep brep)
            {
                this.Brep = brep;
                this.SideGroups = new List<FaceGroup>();
            }
        }

        private partial class GuideCurveInfo
        {
            /// <summary>
            /// Records where a grouped curve came from, which decides how Estimation measures it:
            /// eNone uses the curve's own length, eEdge reads the edge-length table by edge index,
            /// and eFace asks FaceEstimation about the face at that index.
            /// </summary>
            public enum ETopo
            {
                eNone,
                eEdge,
                eFace
            };

            private readonly double _tol;
            /// <summary>
            /// Members of the group with their source index, origin and weight. A new curve joins
            /// when IsParallel below finds it parallel to the first member whose comparison returns
            /// a value.
            /// </summary>
            private readonly List<(IwCurve curve, int idx, ETopo topology, double weight)> _curvesInfo = new List<(IwCurve curve, int idx, ETopo topology, double weight)>();
            private IwCurve _unitedCurve = null;

            /// <summary>
            /// Computed on first read and cached; curves added through AddCurveInfo after that
            /// first read do not change the cached value.
            /// </summary>
            public IwCurve UnitedCurve => _unitedCurve ?? (_unitedCurve = CalculateUnitedCurve());

            public GuideCurveInfo(IwCurve curve, int idx, ETopo topology, double tol, double weigth)
            {
                _tol = tol;
                AddCurveInfo(curve, idx, topology, weigth);
            }

            public void AddCurveInfo(IwCurve curve, int idx, ETopo topology, double weight)
            {
                _curvesInfo.Add((curve, idx, topology, weight));
            }

            /// <summary>
            /// Gives a face-derived curve its length: the height of a cone or the extrusion length
            /// of an extruded surface. Any other surface type scores 0, so such faces add nothing
            /// to a group's weight.
            /// </summary>
            public double FaceEstimation(Face face)
            {
                IwSurface surface = face.GetSurface(false);
                if (surface is IwCone cone)
                    return cone.Height;
                if (surface is IwSurfOfExtrusion extr)
                    return extr.ExtrusionLength;
                return 0;
            }

            /// <summary>
            /// Sums length times weight over all members. Example: an edge of length 10 with weight
            /// 1 plus a face whose extrusion length is 10 with weight 2 gives 10 + 20 = 30.
            /// edgesLength must hold every edge index used, and faces must be indexed in the same
            /// order as the face enumeration that produced idx.
            /// </summary>
            public double Estimation(Dictionary<int, double> edgesLength, List<Face> faces)
            {
                double sumWeight = 0;
                foreach ((IwCurve curve, int idx, ETopo topology, double weight) in _curvesInfo)
                {
                    double curveWeight;
                    switch (topology)
                    {
                        case ETopo.eNone:
                            // Free curves are measured over their full natural interval, with a
                            // looser tolerance (100 times the group tolerance) for the length
                            // integration.
                            curveWeight = curve.Length(curve.NaturalInterval, _tol * 100);
                            break;
                        case ETopo.eEdge:
                            curveWeight = edgesLength[idx];
                            break;
                        case ETopo.eFace:
                            curveWeight = FaceEstimation(faces[idx]);
                            break;
                        default:
                            curveWeight = 0;
                            break;
                    }
                    sumWeight += curveWeight * weight;
                }

                return sumWeight;
            }

            /// <summary>
            /// Returns the answer of the first member for which the static IsParallel gives a
            /// value. That comparison yields null only for a null curve, so in practice the first
            /// non-null member decides, and an empty group returns false.
            /// </summary>
            public bool IsParallel(IwCurve curCurve, double tol)
            {
                foreach ((IwCurve curve, int idx, ETopo topology, double weight) in _curvesInfo)
                {
                    bool? isParallel = AxisDetection.IsParallel(curCurve, curve, tol);
                    if (isParallel.HasValue)
                        return isParallel.Value;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns null when no edge or face path curve qualifies; otherwise FindBestGroup always
        /// returns a group, because the list is non-empty.
        /// </summary>
        public static IwCurve GetGuideCurve(this Brep brep, double tol, bool onlyLinearAxis = false,
            Func<IwCurve, bool> isIgnoreCandidate = null)
        {
            List<GuideCurveInfo> possibleGuideGroups = brep.GetPossibleGuideGroups(tol, onlyLinearAxis, isIgnoreCandidate);
            if (possibleGuideGroups.Count == 0) return null;
            return brep.FindBestGroup(possibleGuideGroups).UnitedCurve;
        }

        /// <summary>
        /// Tries one or two guide-curve searches and returns the first that yields an AxisInfo.
        /// Polygonal breps only try line candidates. Other breps try lines first and then any curve
        /// when their longest edge is a line, and otherwise try any curve only.
        /// </summary>
        public static AxisInfo CalculateAxisInfo(this Brep brep, bool cutAxis, double? optTol = null,
            Func<IwCurve, bool> isIgnoreCandidate = null)
        {
            if (brep.IsEmpty())
                return null;

            double tol = optTol ?? brep.GetTolerance();

            bool[] linearCandidatesOptions = brep.Is<IwPolyBrep>()
                ? new[] { true }
                : brep.ProbablyLinearAxis() ? new[] { true, false } : new[] { false };

            foreach (bool onlyLinearCandidates in linearCandidatesOptions)
            {
                IwCurve guideCurve = brep.GetGuideCurve(tol, onlyLinearCandidates, isIgnoreCandidate);
                // A failed search falls through to the next option instead of ending the method;
                // null is returned only after all options fail.
                if (guideCurve == null)
                {
                    continue;
                }

                AxisInfo axisInfo = brep.CalculateAxisInfo(guideCurve, cutAxis, tol);
                if (axisInfo != null)
                {
                    return axisInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the axis info for a known guide curve: side groups, then an optional crossing
        /// interval, then the profile and its frame, then an optional trim of the axis at the end
        /// faces. Any failing step returns null.
        /// </summary>
        public static AxisInfo CalculateAxisInfo(this Brep brep, IwCurve guideCurve, bool cutAxis, double? optTol = null)
        {
            if (brep.IsEmpty() || guideCurve == null)
                return null;

            double tol = optTol ?? brep.GetTolerance();

            SidesInfo sidesInfo = brep.GetSidesFromGuideCurve(guideCurve, tol);
            if (sidesInfo == null)
                return null;

            // The out list holds the two non-side faces whenever the brep has exactly two of them,
            // even when the interval itself comes back null. CutAxisByEnds then uses those faces
            // directly instead of searching for end groups.
            IwExtent1d? crossingInterval = SimpleCrossingInterval(brep, sidesInfo, guideCurve, cutAxis, tol, out List<Face> faces);
            Profile3D profile = sidesInfo.GetProfile(guideCurve, crossingInterval, tol, out TransformSRT transform, out IwCurve axis);

            if (profile == null)
                return null;

            AxisInfo axisInfo = new AxisInfo(profile, transform, axis, sidesInfo.SideGroups);
            // When cutting is requested but no trim extent can be found, the whole result is
            // rejected rather than returned with an untrimmed axis.
            if (cutAxis && !brep.CutAxisByEnds(axisInfo, faces, tol))
                return null;

            return axisInfo;
        }

        /// <summary>
        /// Scores up to three candidate axes against points sampled on the brep's edges. Candidates
        /// shorter than 70% of the longest are dropped, and the one with the smallest estimate is
        /// kept, trimmed and offset. Returns null when there are no candidates or none can be
        /// estimated.
        /// </summary>
        public static IwCurve GetApproximateAxis(this Brep brep, bool cutAxis, double? optTol = null)
        {
            if (brep.IsEmpty())
                return null;

            double tol = optTol ?? brep.GetTolerance();


            IEnumerable<IwVector3d> brepSamplePoints = DetectionUtilities.SampleEdges(brep).Select(x => x.point);
            // Holds the best and second-best guide groups plus a best-fit line, or is null when no
            // guide group exists.
            List<IwCurve> candidateAxes = GetCandidateAxes(brep, brepSamplePoints, in tol);
            if (candidateAxes.IsNullOrEmpty())
                return null;

            List<(IwCurve resCurve, double value, IwExtent1d trimInfo, IwVector3d offset)> candidateEstimations =
                new List<(IwCurve resCurve, double value, IwExtent1d trimInfo, IwVector3d offset)>();
            foreach (IwCurve candidate in candidateAxes)
            {
                IwCurve candidateAxis = candidate.UnboundCopy();
                double? estimation = EstimateCandidate(brepSamplePoints, candidateAxis, in tol,
                    out IwExtent1d? trimInfo, out IwVector3d offset);
                // A candidate counts only when both an estimate and a trim interval come back.
                if (estimation.HasValue && trimInfo.HasValue)
                    candidateEstimations.Add((candidateAxis, estimation.Value, trimInfo.Value, offset));
            }

            if (candidateEstimations.IsNullOrEmpty())
                return null;

            // Length of each candidate over its own trim interval, not over its natural interval.
            Dictionary<IwCurve, double> curveToLength = candidateEstimations.ToDictionary(x => x.resCurve,
                x => x.resCurve.Length(x.trimInfo, tol * 100));

            double maxLength = curveToLength.Max(pair => pair.Value);
            // Example: lengths 10, 8 and 6 give a threshold of 7, so only the first two stay.
            // Lengths are never negative, so the longest candidate always survives and First()
            // below has an element.
            candidateEstimations.RemoveAll(x => curveToLength[x.resCurve] < maxLength * 0.7);

            var minPick = candidateEstimations.OrderBy(x => x.value).First();
            IwCurve minCurve = minPick.resCurve;
            IwExtent1d interval = minPick.trimInfo;
            IwVector3d offsetMin = minPick.offset;
            // The candidate is trimmed to its interval before offsetting, so the returned axis
            // spans only the estimated range.
            minCurve.Trim(ref interval);
            IwCurve resCurve = IwOffsetUtils.Offset(minCurve, offsetMin, tol);

            if (cutAxis)
                TryCutAxis(resCurve, brep, tol);

            return resCurve;
        }

        /// <summary>
        /// Intersects the axis with the untrimmed surface of every face and trims it from the
        /// smallest to the largest hit parameter. With fewer than two hits the axis is left as it
        /// is.
        /// </summary>
        private static void TryCutAxis(IwCurve axis, Brep brep, double tol)
        {
            List<double> intersections = new List<double>();
            foreach (Face face in brep.EnumerateFaces())
            {
                List<double> faceInters = FindIntersectionsParametersOnSurface(face, axis, false, tol);
                intersections.AddRange(faceInters);
            }

            if (intersections.Count < 2) return;

            intersections.Sort();
            IwExtent1d interval = new IwExtent1d(intersections.First(), intersections.Last());
            axis.Trim(ref interval);
        }

        /// <summary>
        /// Collects up to three candidates: the united curve of the best guide group, that of the
        /// runner-up when more than one group exists, and a best-fit line through the sample points
        /// when one can be fitted.
        /// </summary>
        private static List<IwCurve> GetCandidateAxes(Brep brep, IEnumerable<IwVector3d> brepSamplePoints, in double tol)
        {
            List<GuideCurveInfo> possibleGuideGroups = brep.GetPossibleGuideGroups(tol, false);
            if (possibleGuideGroups.IsNullOrEmpty())
                return null;

            List<IwCurve> candidateAxes = new List<IwCurve>();
            GuideCurveInfo bestGuideGroup = brep.FindBestGroup(possibleGuideGroups);
            if (bestGuideGroup == null)
                return null;

            candidateAxes.Add(bestGuideGroup.UnitedCurve);
            // The best group is taken out of the list so the second FindBestGroup call ranks only
            // the remaining groups.
            if (possibleGuideGroups.Remove(bestGuideGroup) && !possibleGuideGroups.IsNullOrEmpty())
            {
                GuideCurveInfo bestGuideGroup2 = brep.FindBestGroup(possibleGuideGroups);
                if (bestGuideGroup2 != null)
                    candidateAxes.Add(bestGuideGroup2.UnitedCurve);
            }

            if (IwGeometryUtilities.BestFitLine(brepSamplePoints.ToList(), out IwVector3d point, out IwVector3d direction))
                candidateAxes.Add(IwLine.CreateCanonical(in point, in direction, 3));

            return candidateAxes;
        }

        /// <summary>
        /// Reports whether the longest edge, measured with _nPointSamples samples, is a line. It
        /// needs at least one edge, since Aggregate throws on an empty sequence, and on equal
        /// lengths the later edge wins.
        /// </summary>
        private static bool ProbablyLinearAxis(this Brep brep)
        {
            return brep.EnumerateEdges()
                .Select(edge => (curve: edge.GetEdgeCurve(), length: edge.ApproximateLength(_nPointSamples)))
                .Aggregate((p1, p2) => p1.length > p2.length ? p1 : p2).curve is IwLine;
        }

        /// <summary>
        /// Splits the faces outside the side groups into connected components and projects each
        /// component onto the axis. The component that reaches the lowest parameter is the begin
        /// group and the one that reaches the highest is the end group; both can be the same
        /// component. Any failure returns (null, null).
        /// </summary>
        private static (List<Face> begin, List<Face> end) GetEndGroups(this Brep brep, AxisInfo info, double tol)
        {
            var faces = brep.GetFaces();
            var sideFacesSet = info.GetSideFaceIds().Select(idx => faces[idx]).ToHashSet();

            // Only non-side faces go into the graph, so its connected components are the separate
            // end caps.
            Graph<Face, List<Edge>> graph = GraphUtilities.CreateFromFaces(faces.Where(face => !sideFacesSet.Contains(face)).ToHashSet(), true, true);
            if(graph == null) return (null, null);

            double? max = null;
            double? min = null;
            List<Face> minGroup = null;
            List<Face> maxGroup = null;

            foreach (var group in graph.GetConnectivityComponentsVertices())
            {
                var groupFaces = group.Select(graphVertex => graphVertex.Attribute).ToList();

                IwExtent1d? interval = GetProjectionIntervalBySampling(groupFaces, info.Axis, tol);

                // One component that cannot be projected fails the whole search, so no begin or
                // end is picked from an incomplete set.
                if (!interval.HasValue)return (null, null);

                // The 1e-10 comparison keeps the earlier component when two components reach
                // almost the same extreme.
                if (!max.HasValue || DoubleCompare.Less(max.Value, interval.Value.Max, 1e-10))
                {
                    max = interval.Value.Max;
                    maxGroup = groupFaces;
                }

                if (!min.HasValue || DoubleCompare.Greater(min.Value, interval.Value.Min, 1e-10))
                {
                    min = interval.Value.Min;
                    minGroup = groupFaces;
                }
            }

            return (minGroup, maxGroup);
        }

        /// <summary>
        /// Returns parameters along the curve where it meets the face. With onFace and a trimmed
        /// IwFace the trimmed face is used; otherwise the untrimmed surface over its whole natural
        /// UV domain is used, so hits outside the face boundary count too. A range solution adds
        /// both of its ends.
        /// </summary>
        private static List<double> FindIntersectionsParametersOnSurface(Face face, IwCurve curve, bool onFace, double tol)
        {
            if (face.IsNull() || curve == null) return null;
            // The solution list is borrowed from a pool and returned when the using block ends,
            // which is why the parameters are copied into a new list before returning.
            using (ObjectPool.CheckoutList<IwSolution>(6, out List<IwSolution> solutions))
            {
                if (onFace && face.Is<IwFace>())
                    face.Get<IwFace>().GlobalCurveIntersect(curve, curve.NaturalInterval, tol, solutions);
                else
                {
                    IwSurface surface = face.GetSurface(true);
                    surface.GlobalCurveIntersect(surface.NaturalUVDomain, curve, curve.NaturalInterval, tol, solutions);
                }

                List<double> intersections = new List<double>();
                foreach (IwSolution solution in solutions)
                {
                    if (solution.m_eSolutionType == IwSolutionType.SingleValue)
                        intersections.Add(solution.m_vStart[0]);
                    else if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
                    {
                        intersections.Add(solution.m_vStart[0]);
                        intersections.Add(solution.m_vEnd[0]);
                    }
                    else
                        IwAssert.Fails("incorrect intersection");
                }

                return intersections;
            }
        }

        /// <summary>
        /// Parameter on the curve closest to the face's first vertex, or null when the curve is
        /// null or the face has no vertices.
        /// </summary>
        private static double? FindFirstPointProjection(Face face, IwCurve curve, double tol)
        {
            if (curve == null)
                return null;

            if (!face.EnumerateVertices().Any())
                return null;

            Vertex vertex = face.EnumerateVertices().First();

            return curve.ClosestPoint(vertex.GetPoint(), tol);
        }

        /// <summary>
        /// Trims the axis between a begin and an end face group. With exactly two known non-side
        /// faces, each is its own group, ordered by where its first vertex projects onto the axis;
        /// otherwise GetEndGroups chooses the groups. Returns false only when no groups or no
        /// extent are found.
        /// </summary>
        private static bool CutAxisByEnds(this Brep brep, AxisInfo info, List<Face> foundNonSideFaces, double tol)
        {
            List<Face> begin, end;
            if (foundNonSideFaces != null && foundNonSideFaces.Count == 2)
            {
                double? pos1 = FindFirstPointProjection(foundNonSideFaces[0], info.Axis, tol);
                double? pos2 = FindFirstPointProjection(foundNonSideFaces[1], info.Axis, tol);

                if (!pos1.HasValue || !pos2.HasValue)
                    return false;

                // Example: projections 5 for the first face and 2 for the second make the second
                // face the begin group.
                bool needSwap = pos1.Value > pos2.Value;

                    begin = new List<Face> { foundNonSideFaces[0] };
                    end = new List<Face> { foundNonSideFaces[1] };

                if (needSwap)
                    Std.Swap(ref begin, ref end);
            }
            else
            {
                (begin, end) = brep.GetEndGroups(info, tol);
            }

            if (begin == null || end == null) return false;

            IwExtent1dBuilder extentBuilder = new IwExtent1dBuilder();
            // First pass finds the smallest hit on the begin group, second pass the largest hit on
            // the end group.
            foreach (bool findMin in new[] { true, false })
            {
                var group = findMin ? begin : end;
                // Groups of several faces are tested against their trimmed faces, and a single
                // face against its whole surface. A multi-face group with no trimmed hit is
                // retried against surfaces, and with still no hit the axis's own natural end is
                // used.
                bool findOnFace = group.Count != 1;

                double? optIntersection = FindIntersectionWithGroup(group, info.Axis, findOnFace, findMin, tol);
                if (!optIntersection.HasValue && findOnFace)
                    optIntersection = FindIntersectionWithGroup(group, info.Axis, false, findMin, tol);

                if (!optIntersection.HasValue)
                    optIntersection = findMin ? info.Axis.NaturalInterval.Min : info.Axis.NaturalInterval.Max;

                extentBuilder.AddValue(optIntersection.Value);
            }

            // The builder orders the two values, so the extent is valid even if the begin hit lies
            // past the end hit.
            IwExtent1d? cutAxisExtent = extentBuilder.ToExtent();

            if (cutAxisExtent == null)
                return false;

            IwExtent1d extent1D = cutAxisExtent.Value;
            info.Axis.Trim(ref extent1D);
            return true;
        }

        /// <summary>
        /// Smallest or largest intersection parameter over all faces of the group, or null when
        /// none of them meets the axis.
        /// </summary>
        private static double? FindIntersectionWithGroup(IList<Face> group, IwCurve axis, bool findOnFace, bool findMin, double tol)
        {
            double? res = null;
            foreach (Face face in group)
            {
                List<double> intersections = FindIntersectionsParametersOnSurface(face, axis, findOnFace, tol);
                if (intersections == null || intersections.Count == 0)
                    continue;

                foreach (double u in intersections)
                {
                    if (!res.HasValue)
                        res = u;
                    else
                        res = findMin ? Math.Min(res.Value, u) : Math.Max(res.Value, u);
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the non-side faces only when there are exactly two of them, and null otherwise.
        /// Example: 6 faces with 4 side ids loops over indices 0 to 5 and keeps the two indices
        /// that are not sides.
        /// </summary>
        private static List<Face> GetSimpleNonSideFaces(Brep brep, SidesInfo info)
        {
            List<Face> faces = brep.GetFaces();
            HashSet<int> sideFaceIds = info.SideGroups.SelectMany(id => id.FaceIds).ToHashSet();

            if (faces.Count != sideFaceIds.Count + 2)
                return null;

            List<Face> nonSide = new List<Face>();
            for (int i = 0; i < sideFaceIds.Count + 2; ++i)
            {
                if (!sideFaceIds.Contains(i))
                    nonSide.Add(faces[i]);
            }

            return nonSide;
        }

        /// <summary>
        /// Handles the simple case of exactly two planar end faces. Each face's first vertex is
        /// projected onto the guide curve, and the interval between the two parameters is returned.
        /// </summary>
        private static IwExtent1d? SimpleCrossingInterval(Brep brep, SidesInfo info, IwCurve guideCurve,
            bool cutAxis, double tol, out List<Face> nonSides)
        {
            nonSides = GetSimpleNonSideFaces(brep, info);

            if (nonSides == null || nonSides.Count != 2)
                return null;

            IwExtent1dBuilder extentBuilder = new IwExtent1dBuilder();
            foreach (Face nonSide in nonSides)
            {
                // A non-planar end face ends the simple case; nonSides keeps its value for the
                // caller.
                if (!(nonSide.GetSurface(false) is IwPlane plane))
                    return null;

                if (!nonSide.EnumerateVertices().Any())
                    return null;

                Vertex vertex = nonSide.EnumerateVertices().First();
                IwVector3d pt = vertex.GetPoint();
                double intersectionParam = guideCurve.ClosestPoint(pt, tol);
                guideCurve.Evaluate1st(intersectionParam, true, out IwVector3d center, out IwVector3d axisDir);

                // Without cutting, the guide tangent at the projection must be parallel or
                // antiparallel to the plane normal, so the caps must be perpendicular to the axis.
                // With cutAxis, slanted caps are accepted.
                if (!VectorCompare.IsBiparallel(axisDir, plane.Normal, 1e-5) && !cutAxis)
                    return null;

                extentBuilder.AddValue(intersectionParam);
            }

            return extentBuilder.ToExtent();
        }

        /// <summary>
        /// Chooses a slice parameter on the guide curve and cuts the brep with the plane through
        /// that point normal to the curve's tangent. It keeps the nearest slice face and builds a
        /// profile and frame from it. The returned axis is the guide curve offset from the slice
        /// point to the frame origin.
        /// </summary>
        private static Profile3D GetProfile(this SidesInfo sidesInfo, IwCurve guideCurve, IwExtent1d? crossingInterval,
            double tol, out TransformSRT transform, out IwCurve axis)
        {
            transform = default;
            axis = null;
            if (sidesInfo == null || guideCurve == null)
                return null;

            double param;
            if (crossingInterval.HasValue)
            {
                param = crossingInterval.Value.Mid;
            }
            else
            {
                (IwMultiExtent1d mask, IwMultiExtent1d allFound) = FindSideGroupsIntervals(sidesInfo, guideCurve, tol);
                if (mask == null || mask.IsEmpty)
                    return null;

                // The guide curve is trimmed to the full span covered by any side group before it
                // is evaluated and offset.
                guideCurve.AdjustCurve(allFound);

                // Picks the longest mask interval, preferring the earlier one when lengths agree
                // within tol, and slices at its middle. Example: intervals [0,2] and [3,8] give
                // 5.5.
                param = mask.Intervals.Aggregate((i1, i2) => DoubleCompare.GreaterOrEqual(i1.Length, i2.Length, tol) ? i1 : i2).Mid;
            }

            guideCurve.Evaluate1st(param, true, out IwVector3d center, out IwVector3d axisDir);
            axisDir.Normalize();

            // A null cut result is turned into an empty brep so the following calls always get a
            // brep.
            Brep sliceBrep = CutOperations.IntersectWithPlane(sidesInfo.Brep, center, axisDir) ?? Brep.Empty();
            sliceBrep = sliceBrep.SeparateNearestFace(center, tol);

            if (sliceBrep.IsEmpty())
                return null;

            // Face geometry is converted before frame detection, which works on edges and planar
            // faces.
            sliceBrep.ConvertToAnalytics(tol);

            TransformSRT? transformSrt = sliceBrep.FindCoordSystem(axisDir);
            if (!transformSrt.HasValue)
                return null;

            transform = transformSrt.Value;
            // Shifts the guide curve by the vector from the slice point to the frame origin, so
            // the axis passes through the profile's frame origin.
            axis = IwOffsetUtils.Offset(guideCurve, center, transform.Translation, tol);

            return sliceBrep.ConvertBrepToProfile(axisDir);
        }

        /// <summary>
        /// Collects parallel faces grouped by shared geometry, then keeps only the groups that span
        /// enough of the guide curve.
        /// </summary>
        private static SidesInfo GetSidesFromGuideCurve(this Brep brep, IwCurve curve, double tol)
        {
            SidesInfo unfilteredSidesInfo = brep.GetUnfilteredSidesFromGuideCurve(curve, tol);
            return unfilteredSidesInfo.FilterSideGroups(curve, tol);
        }

        /// <summary>
        /// Returns null only when either curve is null. A planar and a non-planar curve are never
        /// parallel, and two planar curves must have parallel or antiparallel normals within
        /// _angleTolRad. After that, the line test answers when it can, and the general test
        /// decides otherwise.
        /// </summary>
        public static bool? IsParallel(this IwCurve curve, IwCurve anotherCurve, double tol)
        {
            if (curve == null || anotherCurve == null)
                return null;

            bool isCurvePlanar = curve.IsPlanar(tol, out _, out IwVector3d curveNormal);
            bool isAnotherCurvePlanar = anotherCurve.IsPlanar(tol, out _, out IwVector3d anotherCurveNormal);

            if (isCurvePlanar != isAnotherCurvePlanar)
                return false;
            if (isCurvePlanar && !VectorCompare.IsBiparallel(anotherCurveNormal, curveNormal, _angleTolRad))
                return false;

            bool? areParallel = AreParallelLines(curve, anotherCurve, tol);
            return areParallel.HasValue ? areParallel.Value : IsParallelGeneral(curve, anotherCurve, tol);
        }

        /// <summary>
        /// Builds numU curves at evenly spaced U values and numV curves at evenly spaced V values,
        /// both ends of the domain included. Example: 10 samples over U in [0,9] give parameters 0,
        /// 1, …, 9. Both lists stay empty when either count is below 2.
        /// </summary>
        private static void GetUVCurves(this IwFace face, int numU, int numV, out List<IwCurve> uCurves, out List<IwCurve> vCurves)
        {
            uCurves = new List<IwCurve>();
            vCurves = new List<IwCurve>();

            if (numU < 2 || numV < 2)
                return;

            IwExtent2d ext = face.UVDomain;
            var uvData = new[]
            {
                (numSamples : numU, min: ext.Min.x, max:ext.Max.x, dir: IwSrfParamType.UDirection, curves : uCurves),
                (numSamples : numV, min: ext.Min.y, max:ext.Max.y, dir: IwSrfParamType.VDirection, curves : vCurves)
            };

            foreach ((int numSamples, double min, double max, IwSrfParamType dir, List<IwCurve> curves) in uvData)
            {
                for (int i = 0; i < numSamples; ++i)
                {
                    double param = i * (max - min) / (numSamples - 1) + min;
                    face.Surface.CreateIsoParametricCurve(dir, param, 1e-5, out IwCurve curve);
                    curves.Add(curve);
                }
            }
        }

        /// <summary>
        /// Planes, cylinders, cones and tori get an analytic answer. Any other surface, or an
        /// analytic test that returns no value, falls back to sampling iso-curves: the face is
        /// parallel when every U curve or every V curve is parallel to the given curve.
        /// </summary>
        private static bool IsParallel(this IwFace face, IwCurve curve, double tol)
        {
            if (face == null || curve == null)
                return false;

            bool? value = null;
            IwSurface surface = face.Surface;

            switch (surface)
            {
                case IwPlane plane:
                    value = IsParallelPlane(plane, curve, tol);
                    break;
                case IwCylinder cylinder:
                    value = IsParallelCyl(cylinder, curve, tol);
                    break;
                case IwCone cone:
                    value = IsParallelCone(cone, curve, tol);
                    break;
                case IwTorus torus:
                    value = IsParallelTorus(torus, curve, tol);
                    break;
            }

            if (value.HasValue)
                return value.Value;

            List<IwCurve> uCurves = new List<IwCurve>();
            List<IwCurve> vCurves = new List<IwCurve>();
            // The lists assigned above are replaced by the out parameters of this call.
            face.GetUVCurves(_nUVSamples, _nUVSamples, out uCurves, out vCurves);

            bool allParallel(List<IwCurve> curves)
            {
                // A comparison with no value counts as not parallel, and an empty curve list
                // counts as not parallel.
                return curves.Count != 0 && curves.All(tmpCurve => IsParallel(tmpCurve, curve, tol).GetValueOrDefault());
            }

            return allParallel(uCurves) || allParallel(vCurves);
        }

        /// <summary>
        /// A polygonal face is parallel only to degree-1 curves whose two ends lie at equal plane
        /// distance, within tol, from the face's plane.
        /// </summary>
        private static bool IsParallel(this IwPolyFace face, IwCurve curve, double tol)
        {
            if (curve.Degree != 1)
                return false;

            IwGeometryUtilities.PlanePointDistance(face.GetPoint(), face.GetNormal(), curve.StartPoint, out double sDist);
            IwGeometryUtilities.PlanePointDistance(face.GetPoint(), face.GetNormal(), curve.EndPoint, out double eDist);

            return DoubleCompare.Equal(sDist, eDist, tol);
        }

        /// <summary>
        /// Dispatches on the face's underlying kind; any other kind is reported as not parallel.
        /// </summary>
        private static bool IsParallel(this Face face, IwCurve curve, double tol)
        {
            switch (face.Get())
            {
                case IwFace iface:
                    return iface.IsParallel(curve, tol);
                case IwPolyFace pface:
                    return pface.IsParallel(curve, tol);
            }

            return false;
        }

        /// <summary>
        /// Compares the untrimmed surfaces, so two separate faces lying on the same surface match.
        /// </summary>
        private static bool SameGeometry(this Face face, Face otherFace, double tol)
        {
            IwSurface surface = face.GetSurface(false);
            IwSurface anotherSurface = otherFace.GetSurface(false);
            return surface.SameGeometryWith(anotherSurface, tol, out _, out _);
        }

        /// <summary>
        /// A face matches a group when it shares geometry with any face already in it.
        /// </summary>
        private static bool SameGeometry(this Face face, FaceGroup sideInfo, List<Face> brepFaces, double tol) => sideInfo.FaceIds.Any(faceIdx => face.SameGeometry(brepFaces[faceIdx], tol));

        /// <summary>
        /// Length of the multi-extent built from the projection intervals of the group's faces onto
        /// the guide curve. Faces that cannot be projected are skipped.
        /// </summary>
        private static double ProjectionLength(this FaceGroup group, List<Face> allFaces, IwCurve guideCurve, double tol)
        {
            var groupFaces = group.FaceIds.Select(idx => allFaces[idx]);
            IwMultiExtent1d multiMask = new IwMultiExtent1d();
            foreach (var face in groupFaces)
            {
                IwExtent1d? interval = face.GetProjectionIntervalBySampling(guideCurve, tol);
                if (interval.HasValue)
                    multiMask.Add(interval.Value);
            }

            return multiMask.Length();
        }

        /// <summary>
        /// Sum of the projection lengths of all side groups.
        /// </summary>
        private static double ProjectionLength(this SidesInfo info, IwCurve guideCurve, double tol)
        {
            List<Face> faces = info.Brep.GetFaces();
            double length = 0;
            foreach (var group in info.SideGroups)
                length += group.ProjectionLength(faces, guideCurve, tol);

            return length;
        }

        /// <summary>
        /// Keeps every side group whose projection length is at least half the projection length of
        /// the whole brep, and returns them as one SidesInfo in a one-element list. Example: a brep
        /// spanning [0,10] gives a limit of 5, so a group projecting to 4 is dropped. The list is
        /// empty when the brep cannot be projected.
        /// </summary>
        private static List<SidesInfo> FindClosedCycles(this SidesInfo unfilteredInfo, IwCurve curve, double tol)
        {
            List<Face> allFaces = unfilteredInfo.Brep.GetFaces();
            Dictionary<FaceGroup, double> projectionLengths =
                unfilteredInfo.SideGroups.ToDictionary(group => group,
                    group => group.ProjectionLength(allFaces, curve, tol));

            IwExtent1d? extents = GetProjectionIntervalBySampling(allFaces, curve, tol);
            if (!extents.HasValue)
                return new List<SidesInfo>();

            double halfSize = extents.Value.Length * 0.5;

            SidesInfo closedCycle = new SidesInfo(unfilteredInfo.Brep);
            foreach (FaceGroup group in unfilteredInfo.SideGroups)
            {
                if (projectionLengths[group] < halfSize)
                    continue;
                closedCycle.SideGroups.Add(group);
            }

            return new List<SidesInfo> { closedCycle };
        }

        /// <summary>
        /// Chooses the entry with the largest projection length; on equal lengths the later entry
        /// wins. Returns null when FindClosedCycles returns no entries.
        /// </summary>
        private static SidesInfo FilterSideGroups(this SidesInfo unfilteredInfo, IwCurve guideCurve, double tol)
        {
            SidesInfo closedSideInfo = null;
            double maxLength = -1;
            List<SidesInfo> closedCycles = unfilteredInfo.FindClosedCycles(guideCurve, tol);
            foreach (SidesInfo curInfo in closedCycles)
            {
                double curLength = curInfo.ProjectionLength(guideCurve, tol);
                if (!(maxLength > curLength))
                {
                    closedSideInfo = curInfo;
                    maxLength = curLength;
                }
            }

            return closedSideInfo;
        }

        /// <summary>
        /// Each face parallel to the curve joins the first group that already holds a face with the
        /// same surface geometry; otherwise it starts a new group. Groups store face indices in
        /// GetFaces() order.
        /// </summary>
        private static SidesInfo GetUnfilteredSidesFromGuideCurve(this Brep brep, IwCurve curve, double tol)
        {
            SidesInfo info = new SidesInfo(brep);
            List<Face> faces = brep.GetFaces();
            for (int faceIdx = 0; faceIdx < faces.Count; ++faceIdx)
            {
                Face face = faces[faceIdx];
                if (!face.IsParallel(curve, tol))
                    continue;

                bool found = false;
                foreach (FaceGroup sideInfo in info.SideGroups)
                {
                    if (!face.SameGeometry(sideInfo, faces, tol))
                        continue;
                    found = true;
                    sideInfo.FaceIds.Add(faceIdx);
                    break;
                }

                if (found)
                    continue;

                info.SideGroups.Add(new FaceGroup(faceIdx));
            }

            return info;
        }

        /// <summary>
        /// Widens the line's interval so that the projections of both points onto it are covered
        /// (a point at parameter t lies at LinePoint + Scale * t * LineVector).
        /// </summary>
        private static void EnlargeToCover(this IwLine line, IwVector3d startPoint, IwVector3d endPoint)
        {
            // Example: with LinePoint at the origin, LineVector (2,0,0) and Scale 1, speed is 4,
            // so the point (8,0,0) gets (8·2)/4 = 4, and 0 + 1·4·(2,0,0) gives back (8,0,0). A
            // zero speed leaves the line unchanged.
            double speed = line.Scale * line.LineVector.LengthSquared();
            if (speed == 0)
                return;

            double ParamOf(IwVector3d point) => (point - line.LinePoint).Dot(line.LineVector) / speed;

            IwExtent1d old = line.NaturalInterval;
            double t0 = ParamOf(startPoint);
            double t1 = ParamOf(endPoint);
            // The new interval is the union of the old one and both projections, so the line never
            // shrinks.
            IwExtent1d combined = new IwExtent1d(Math.Min(old.Min, Math.Min(t0, t1)), Math.Max(old.Max, Math.Max(t0, t1)));
            line.Trim(ref combined);
        }

        /// <summary>
        /// Projects each point to an angle on the ellipse. When the ellipse point at that angle is
        /// not the same distance from the origin as the given point, the angle is moved by a full
        /// turn toward the current interval. The interval then grows to include it. Example:
        /// interval [0,π] and an angle of −π/2 that fails the check become about 3π/2, giving [0,
        /// 3π/2 + 1e-8].
        /// </summary>
        private static IwExtent1d EnlargeToCoverInterval(IwAxis2Placement position, IwVector3d startPoint, IwVector3d endPoint, IwExtent1d naturalInterval, double xRadius, double yRadius)
        {
            IwExtent1d newInterval = naturalInterval;

            void checkPoint(IwVector3d point)
            {
                double param = position.GetParam2D(point, xRadius, yRadius);
                if (!DoubleCompare.Equal(point.Length(),
                    position.Move(new IwVector3d(xRadius * Math.Cos(param), yRadius * Math.Sin(param), 0)).Length()))
                {
                    double epsilon = 1e-8;
                    if (param < newInterval.Min)
                        param += 2 * Math.PI + epsilon;
                    if (param > newInterval.Max)
                        param -= 2 * Math.PI - epsilon;
                }

                newInterval = new IwExtent1d(Math.Min(param, newInterval.Min), Math.Max(param, newInterval.Max));
            }

            checkPoint(startPoint);
            checkPoint(endPoint);
            return newInterval;
        }

        private static void EnlargeToCover(this IwEllipse ellipse, IwVector3d startPoint, IwVector3d endPoint)
        {
            IwExtent1d newInterval = EnlargeToCoverInterval(ellipse.Position, startPoint, endPoint, ellipse.NaturalInterval, ellipse.XRadius, ellipse.YRadius);
            ellipse.Trim(ref newInterval);
        }

        private static void EnlargeToCoverGeneral(this IwCurve curve, IwVector3d startPoint, IwVector3d endPoint)
        {
        }

        /// <summary>
        /// Widens this curve to cover the start and end points of the other curve.
        /// </summary>
        public static void EnlargeToCover(this IwCurve curve, IwCurve another)
        {
            EnlargeToCover(curve, another.StartPoint, another.EndPoint);
        }

        /// <summary>
        /// Lines and ellipses are widened by their own routines.
        /// </summary>
        public static void EnlargeToCover(this IwCurve curve, IwVector3d start, IwVector3d end)
        {
            switch (curve)
            {
                case IwLine line:
                    line.EnlargeToCover(start, end);
                    break;
                case IwEllipse ellipse:
                    ellipse.EnlargeToCover(start, end);
                    break;
                default:
                    curve.EnlargeToCoverGeneral(start, end);
                    break;
            }
        }

        /// <summary>
        /// Weights every group with Estimation and returns the heaviest; on equal weights the later
        /// group wins. Edge indices follow EnumerateEdges order, the same order
        /// GetPossibleGuideGroups uses for eEdge indices. Returns null for an empty list.
        /// </summary>
        private static GuideCurveInfo FindBestGroup(this Brep brep, List<GuideCurveInfo> guideCurves)
        {
            if (guideCurves.Count == 0)
                return null;

            Dictionary<int, double> edgeLength = new Dictionary<int, double>();
            int edgeIdx = 0;
            foreach (Edge edge in brep.EnumerateEdges())
                edgeLength[edgeIdx++] = edge.GetEdgeCurve().ApproximateLength(_nPointSamples);

            List<Face> faces = brep.GetFaces();
            Dictionary<GuideCurveInfo, double> groupsWeights = new Dictionary<GuideCurveInfo, double>();
            foreach (GuideCurveInfo group in guideCurves)
                groupsWeights[group] = group.Estimation(edgeLength, faces);

            return guideCurves.Aggregate((g1, g2) => groupsWeights[g1] > groupsWeights[g2] ? g1 : g2);
        }

        /// <summary>
        /// Trims the curve from the start of the first interval to the end of the last. Example:
        /// [1,2] and [4,6] give [1,6], including the gap between them.
        /// </summary>
        private static void AdjustCurve(this IwCurve curve, IwMultiExtent1d interval)
        {
            if (interval.IsEmpty)
                return;

            IwExtent1d extent = new IwExtent1d(interval.Intervals[0].Min, interval.Intervals[interval.Intervals.Count - 1].Max);
            curve.Trim(ref extent);
        }

        /// <summary>
        /// Adds the curve to the first group it is parallel to, or starts a new group with it, so
        /// each curve belongs to exactly one group.
        /// </summary>
        private static void TryAddGuideCurve(List<GuideCurveInfo> foundGuideCurves, IwCurve curCurve, int idx,
            GuideCurveInfo.ETopo topology, double weight, double tol)
        {
            bool uniq = true;
            foreach (GuideCurveInfo group in foundGuideCurves)
            {
                if (group.IsParallel(curCurve, tol))
                {
                    group.AddCurveInfo(curCurve, idx, topology, weight);
                    uniq = false;
                    break;
                }
            }

            if (uniq)
                foundGuideCurves.Add(new GuideCurveInfo(curCurve, idx, topology, tol, weight));
        }

        /// <summary>
        /// Gathers candidate axis curves into parallel groups. Every open edge curve enters with
        /// weight 1. Each open face path curve enters with weight 2 when none of the face's edges
        /// is parallel to it, or weight 1 when one is. Closed curves, non-lines under
        /// onlyLinearAxis, and curves rejected by isIgnoreCandidate are skipped.
        /// </summary>
        private static List<GuideCurveInfo> GetPossibleGuideGroups(this Brep brep, double tol, bool onlyLinearAxis, Func<IwCurve, bool> isIgnoreCandidate = null)
        {
            List<GuideCurveInfo> foundGuideCurves = new List<GuideCurveInfo>();

            // The index starts at -1 and is increased before any skip, so it stays equal to the
            // edge's enumeration position, which FindBestGroup relies on.
            int edgeIdx = -1;
            foreach (Edge edge in brep.EnumerateEdges())
            {
                ++edgeIdx;
                IwCurve curCurve = edge.GetEdgeCurve();
                if (isIgnoreCandidate != null && isIgnoreCandidate(curCurve))
                    continue;

                if (curCurve.IsClosed())
                    continue;
                if (onlyLinearAxis && !(curCurve is IwLine))
                    continue;

                TryAddGuideCurve(foundGuideCurves, curCurve, edgeIdx, GuideCurveInfo.ETopo.eEdge, 1, tol);
            }


            int faceIdx = -1;
            foreach (Face face in brep.EnumerateFaces())
            {
                ++faceIdx;
                IwCurve curCurve = GetPathCurve(face);

                if (curCurve == null)
                    continue;

                if (curCurve.IsClosed())
                    continue;
                if (onlyLinearAxis && !(curCurve is IwLine))
                    continue;
                if (isIgnoreCandidate != null && isIgnoreCandidate(curCurve))
                    continue;

                int numParallel = face.CountParallelEdges(curCurve);
                // A face with two or more edges parallel to its path curve is skipped, since its
                // path is already present among the edges.
                if (numParallel >= 2)
                    continue;

                TryAddGuideCurve(foundGuideCurves, curCurve, faceIdx, GuideCurveInfo.ETopo.eFace,
                    numParallel == 0 ? 2 : 1, tol);
            }

            return foundGuideCurves;
        }

        /// <summary>
        /// Counts face edges parallel to the curve, using the face's own tolerance; comparisons
        /// with no value are not counted.
        /// </summary>
        private static int CountParallelEdges(this Face face, IwCurve curve)
        {
            int counter = 0;
            foreach (var edge in face.EnumerateEdges())
            {
                bool? isParallel = edge.GetEdgeCurve().IsParallel(curve, face.GetTolerance());
                if (isParallel.HasValue && isParallel.Value)
                    ++counter;
            }

            return counter;
        }

        /// <summary>
        /// Projects every side group onto the guide curve. mask is the intersection across groups
        /// with the projections of all non-side faces removed, and allFound is the union across
        /// groups. Example: groups covering [0,10] and [2,12] give mask [2,10] and allFound [0,12],
        /// and an end face projecting to [9,10] leaves mask [2,9]. Returns (null, null) when the
        /// intersection is empty.
        /// </summary>
        private static (IwMultiExtent1d mask, IwMultiExtent1d allFound)
            FindSideGroupsIntervals(SidesInfo sidesInfo, IwCurve guideCurve, double tol)
        {
            List<Face> allFaces = sidesInfo.Brep.GetFaces();

            IwMultiExtent1d resultMask = null;
            IwMultiExtent1d allFound = null;
            foreach (FaceGroup sideGroup in sidesInfo.SideGroups)
            {
                var multiMask = sideGroup.FaceIds.Select(faceIdx => allFaces[faceIdx].GetProjectionIntervalBySampling(guideCurve, tol));
                if (resultMask == null)
                {
                    resultMask = new IwMultiExtent1d(multiMask);
                    allFound = new IwMultiExtent1d(multiMask);
                }
                else
                {
                    IwMultiExtent1d investigatedFaces = new IwMultiExtent1d(multiMask);
                    resultMask.Intersect(investigatedFaces);
                    allFound.Add(investigatedFaces);
                }
            }

            if (IwMultiExtent1d.IsNullOrEmpty(resultMask))
                return (null, null);

            HashSet<Face> allSideFaces = sidesInfo.SideGroups.SelectMany(group => group.FaceIds.Select(idx => allFaces[idx])).ToHashSet();
            foreach (IwExtent1d? interval in allFaces.Where(face => !allSideFaces.Contains(face)).Select(face => face.GetProjectionIntervalBySampling(guideCurve, tol))
                .ToList())
            {
                if (interval.HasValue)
                    resultMask.Subtract(interval.Value);
            }

            return (resultMask, allFound);
        }

        /// <summary>
        /// Returns an empty brep for no faces and the brep itself for one face. Otherwise it copies
        /// the single face that contains the point, or, when none or several do, the face whose
        /// interior point is nearest to it.
        /// </summary>
        private static Brep SeparateNearestFace(this Brep brep, IwVector3d point, double tol)
        {
            List<Face> faces = brep.GetFaces();
            if (faces.Count == 0)
                return Brep.Empty();

            if (faces.Count == 1)
                return brep;

            List<Face> necessaryFaces = faces.Where(face => face.IsPointOnFace(point, true, tol)).ToList();

            if (necessaryFaces.Count == 1)
                return BrepAnalysis.CopyFaces(brep, necessaryFaces);

            double distToFace = faces[0].GetPointInFace().Value.DistanceBetweenSquared(in point);
            Face nearestFace = faces[0];

            faces.ForEach(face =>
            {
                double dist = face.GetPointInFace().Value.DistanceBetweenSquared(in point);
                if (dist < distToFace)
                {
                    distToFace = dist;
                    nearestFace = face;
                }
            });

            return BrepAnalysis.CopyFaces(brep, Std.ToEnumerable(nearestFace));
        }

        /// <summary>
        /// Needs exactly one face; its outer and inner loop curves plus the slice normal form the
        /// profile.
        /// </summary>
        private static Profile3D ConvertBrepToProfile(this Brep brep, IwVector3d normal)
        {
            List<Face> brepFaces = brep.GetFaces();
            if (brepFaces == null || brepFaces.Count != 1)
                return null;

            List<IwCurve> outerLoop;
            List<List<IwCurve>> innerLoops;
            (outerLoop, innerLoops) = brepFaces[0].GetLoopCurves();
            return new Profile3D(outerLoop, innerLoops, normal);
        }

        /// <summary>
        /// Takes guessed in-plane axes, builds a pseudo box of the profile in that basis and places
        /// the frame origin at the box middle, so the origin is centred on the profile.
        /// </summary>
        private static TransformSRT? FindCoordSystem(this Brep brepProfile, IwVector3d normal)
        {
            TransformSRT? guessAxes = brepProfile.GuessAxes(normal);
            if (!guessAxes.HasValue)
                return null;

            TransformSRT axes = guessAxes.Value;
            IwBasis basis = IwBasis.FromTransf(axes);
            var pseudoBox = brepProfile.CalculatePseudoBox(true, false, false, in basis);
            if (!pseudoBox.HasValue)
                return null;

            return new TransformSRT(pseudoBox.Value.Mid, axes.XAxis, axes.YAxis);
        }

        /// <summary>
        /// Edge-based axes take priority; the face's own UV directions are used only when edges
        /// give none.
        /// </summary>
        private static TransformSRT? GuessAxes(this Brep brepProfile, IwVector3d normal)
        {
            TransformSRT? axesEdges = brepProfile.GuessAxesFromEdges(normal);
            if (axesEdges.HasValue)
                return axesEdges.Value;

            TransformSRT? axesFace = brepProfile.GuessAxesFromFaceUV();
            if (axesFace.HasValue)
                return axesFace.Value;

            return null;
        }

        /// <summary>
        /// Uses the X and Y axes of the single planar face's position, with a zero origin that
        /// FindCoordSystem replaces.
        /// </summary>
        private static TransformSRT? GuessAxesFromFaceUV(this Brep brepProfile)
        {
            var faces = brepProfile.GetFaces();
            if (faces.Count != 1)
                return null;
            IwPlane surface = faces[0].GetSurface(false) as IwPlane;
            if (surface == null)
                return null;

            IwVector3d xAxis = surface.Position.XAxis;
            IwVector3d yAxis = surface.Position.YAxis;

            return new TransformSRT(IwVector3d.Zero, xAxis, yAxis);
        }

        /// <summary>
        /// Projects points sampled on the face's edges onto the curve and returns the span of their
        /// closest-point parameters. Returns null when the curve is null.
        /// </summary>
        public static IwExtent1d? GetProjectionIntervalBySampling(this Face face, IwCurve curve, double tol)
        {
            if (curve == null) return null;
            IwExtent1dBuilder extentBuilder = new IwExtent1dBuilder();

            foreach ((IwVector3d point, double _) in DetectionUtilities.SampleEdges(face))
            {
                IwVector3d p = point;
                double param = curve.ClosestPoint(p, tol);
                extentBuilder.AddValue(param);
            }

            return extentBuilder.ToExtent();
        }

        /// <summary>
        /// Span of all faces' projection intervals; one face that cannot be projected makes the
        /// whole result null.
        /// </summary>
        public static IwExtent1d? GetProjectionIntervalBySampling(IEnumerable<Face> faces, IwCurve curve, double tol)
        {
            if (curve == null)
                return null;

            IwExtent1dBuilder extentBuilder = new IwExtent1dBuilder();
            foreach (Face curFace in faces)
            {
                IwExtent1d? curInterval = curFace.GetProjectionIntervalBySampling(curve, tol);
                if(curInterval == null)
                    return null;
                
                extentBuilder.AddValue(curInterval.Value.Min);
                extentBuilder.AddValue(curInterval.Value.Max);
            }
            return extentBuilder.ToExtent();
        }
    }
}
