/*
 * Merges several wire bodies into one body, joining them wherever their edges touch or cross.
 * First, edges of bodies whose expanded boxes overlap are intersected, and each hit is stored as a
 * parameter interval on both curves, widened by tolerance. Overlapping hits are then grouped into
 * places on each curve, and each linked set of places becomes a vertex decision with a snap point.
 * All of this runs before any topology changes, because the decisions refer to curves and
 * parameters, not vertices. Finally, every body's topology is moved into the first body, the
 * decisions are applied by splitting edges and combining vertices, duplicate vertices and edges
 * are merged, collapsed edges are deleted and shells are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

using Obtevia;
using Obtevia.Graph;

using OblaVio.Geometry;
using OblaVio.Graph;
using OblaVio.MathUtilities;
using OblaVio.BoundingBoxes;

using VertexGraph = Obtevia.Graph.UndirectedGraph<Teltazo.SolidsSharp.Brep.IwVertex, object>;

namespace OblaVio.Booleans.IntersectionGraph
{
    internal partial class IGWireBodyMerge: IWireBodyMerge
    {
        /// <summary>
        /// The result is the first remaining body, edited in place; the other bodies lose their
        /// vertices, edges and shells to it. With no usable body the result is null, and a single
        /// body is returned unchanged with no intersection work. Intersections must be found while
        /// the bodies are still separate, because the search pairs edges of different bodies.
        /// </summary>
        public IwBrep Merge(List<IwBrep> wireBodies, ICurvesIntersectionOverride intersectionOverride = default, double? tol3d = default)
        {
            // This edits the caller's list: null bodies and bodies without edges are removed
            // before counting.
            wireBodies.RemoveAll(b => b == null || b.EdgesCount() == 0);
            if (wireBodies.Count == 0)
                return null;
            if (wireBodies.Count == 1)
                return wireBodies[0];
            List<CurvesIntersection> intersections;
            // The pooled list is handed back when Merge returns.
            using var _ = ObjectPool.CheckoutList<CurvesIntersection>(512, out intersections);
            IntersectCurves(wireBodies, intersections, intersectionOverride, tol3d);

            // Decisions are computed here, before the topology is moved, and each one already
            // holds its curve and parameter pairs.
            var verts = DecideVertices(intersections);

            // Every later body is spliced into the first one, so curves keep their identity and
            // the decisions stay valid.
            var newBod = wireBodies[0];
            for (int i = 1; i < wireBodies.Count; i++)
                MoveWireTopology(wireBodies[i], newBod);

            // All topology edits run inside this scope, and the pooled set is returned when it
            // ends.
            using (var editScoper = new IwBrepEditScoper(newBod))
            using (var _2 = ObjectPool.CheckoutHashSet<IwVertex>(verts.Count, out var decidedVerts)) {
                // Apply returns null when a decision produced no vertex, so the set may contain
                // null.
                for (int i = 0; i < verts.Count; i++)
                    decidedVerts.Add(verts[i].Apply(newBod));
                // The order matters. Vertices are merged first so that duplicate edges share end
                // vertices by identity. Merging can collapse an edge onto one vertex, so
                // zero-length edges are removed next. Shells are rebuilt last because edges were
                // deleted and moved.
                MergeDuplicateVertices(newBod, decidedVerts);
                MergeDuplicateEdges(newBod, decidedVerts);
                RemoveZeroLengthEdges(newBod);
                ShellsFixup(newBod);
            }
            return newBod;
        }

        #region Intersection Calculation
        
        /// <summary>
        /// Each body's box is built from its edges' attribute extents, grown by the larger of its
        /// own tolerance and tol3d, and put into a spatial tree. Each body then queries the tree
        /// with its box. Results are appended to intersections, which is cleared first.
        /// </summary>
        private void IntersectCurves(List<IwBrep> wireBodies, List<CurvesIntersection> intersections, ICurvesIntersectionOverride intersectionOverride = null, double? tol3d = null)
        {
            // A body with no extent is left out of the search, so it takes part in no
            // intersection.
            intersections.Clear();

            var spatialTree = new IwTree<IwBrep>();
            var bodyExtents = new Dictionary<IwBrep, IwExtent3d>();
            foreach (var wireBody in wireBodies) {
                // If a body appears twice in the list, its extent is reused from the dictionary.
                if (!bodyExtents.TryGetValue(wireBody, out var extent)) {
                    var builder = new IwExtent3dBuilder();
                    using (var edgeEnumerator = wireBody.EnumerateEdges().GetEnumerator()) {
                        while (edgeEnumerator.MoveNext()) {
                            var edgeAttribute = IGEdgeAttribute.Get(edgeEnumerator.Current);
                            var edgeExtent = edgeAttribute.Extents;
                            builder.AddExtent(in edgeExtent);
                        }
                    }
                    var wireExtent = builder.ToExtent();
                    if (!wireExtent.HasValue)
                        continue; // a body with no extent is skipped and is not intersected
                    // For example, a body tolerance of 0.001 with tol3d 0.01 grows the box by 0.01
                    // on every side.
                    var tol = tol3d.HasValue ? Math.Max(wireBody.Tolerance, tol3d.Value) : wireBody.Tolerance;
                    extent = wireExtent.Value.GetAbsoluteExpanded(tol);
                    bodyExtents.Add(wireBody, extent);
                }
                spatialTree.AddToSpatialTree(in extent, wireBody);
            }
            var checkedBodies = new HashSet<IwBrep>();
            foreach (var wireBody in wireBodies) {
                // The current body is marked before the query, so it never pairs with itself. A
                // pair A, B is intersected only once, while visiting whichever body comes first in
                // the list.
                checkedBodies.Add(wireBody);
                // Bodies without an extent were never put in the tree, and they are skipped here
                // as well.
                if (!bodyExtents.TryGetValue(wireBody, out var extent))
                    continue;
                var otherBodies = spatialTree.EnumerateObjectsInBox(extent);
                foreach (var otherBody in otherBodies)
                    if (!checkedBodies.Contains(otherBody))
                        IntersectCurves(wireBody, otherBody, intersections, intersectionOverride, tol3d);
            }
        }

        /// <summary>
        /// Every edge of wire is tested against every edge of otherWire whose extents are not
        /// disjoint within the pair tolerance. Each usable solution becomes a CurvesIntersection
        /// holding a parameter interval on both curves, widened for tolerance. End-point touches
        /// are added when the solver finds nothing or finds an overlap range.
        /// </summary>
        private void IntersectCurves(IwBrep wire, IwBrep otherWire, List<CurvesIntersection> intersections, ICurvesIntersectionOverride intersectionOverride = null, double? tol3d = null)
        {
            // The cache keeps the attribute of each edge of otherWire, so it is looked up once
            // rather than once per outer edge.
            using (var _1 = ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
            using (var _2 = ObjectPool.CheckoutDictionary(otherWire.EdgesCount(), out Dictionary<IwEdge, IGEdgeAttribute> otherAttributesCache))
            foreach (var edge in wire.EnumerateEdges()) {
                var wireEdgeAttribute = IGEdgeAttribute.Get(edge);
                foreach (var otherEdge in otherWire.EnumerateEdges()) {
                    if (!otherAttributesCache.TryGetValue(otherEdge, out var otherWireEdgeAttribute)) {
                        otherWireEdgeAttribute = IGEdgeAttribute.Get(otherEdge);
                        otherAttributesCache.Add(otherEdge, otherWireEdgeAttribute);
                    }
                    // The pair tolerance is the sum of the edge tolerances, raised to tol3d when
                    // that is larger. For example, 0.001 + 0.002 = 0.003, which becomes 0.01 when
                    // tol3d is 0.01.
                    var tol = edge.Tolerance + otherEdge.Tolerance;
                    if (tol3d.HasValue)
                        tol = Math.Max(tol, tol3d.Value);
                    if (!wireEdgeAttribute.Extents.AreDisjoint(otherWireEdgeAttribute.Extents, tol)) {
                        var curve = edge.Curve;
                        var otherCurve = otherEdge.Curve;
                        solutions.Clear();
                        // The override is tried first. If there is no override, or it returns
                        // false, the general curve intersector runs over the two edge intervals.
                        if (intersectionOverride == null || !intersectionOverride.DoIntersection(curve, wireEdgeAttribute.EnumerateSurfaces(), otherCurve, otherWireEdgeAttribute.EnumerateSurfaces(), tol, solutions))
                            curve.GlobalCurveIntersect(curve.OwningEdge.Interval, otherCurve, otherCurve.OwningEdge.Interval, tol, solutions);

                        // Range solutions that meet end to end are joined first, so one overlap is
                        // not recorded as several adjacent pieces.
                        JoinDividedRanges(solutions);

                        // Widening uses the larger single edge tolerance, not the sum used for the
                        // search.
                        var tolerance = Math.Max(edge.Tolerance, otherEdge.Tolerance);
                        foreach (var solution in solutions) {
                            // Only point and range solutions can be turned into intervals; any
                            // other kind is logged and dropped.
                            if (solution.m_eSolutionType != IwSolutionType.SingleValue && solution.m_eSolutionType != IwSolutionType.RangeOfValues) {
                                Obtevia.QLog.LogDebug()?.Message("Not supported type of IwSolution returned by GlobalCurveIntersect");
                                continue;
                            }
                            // Index 0 of a solution vector is the parameter on curve and index 1
                            // is the parameter on otherCurve. Both are clamped into each curve's
                            // natural interval.
                            var tParam = curve.NaturalInterval.ClampValue(solution.m_vStart[0]);
                            var uParam = otherCurve.NaturalInterval.ClampValue(solution.m_vStart[1]);
                            var intersectionPart = new IwExtent1d(tParam);
                            var otherIntersectionPart = new IwExtent1d(uParam);
                            // For a range, each degenerate interval is stretched to cover the end
                            // value too. For example, a start of 0.2 and an end of 0.6 give [0.2,
                            // 0.6].
                            if (solution.m_eSolutionType == IwSolutionType.RangeOfValues) {
                                tParam = curve.NaturalInterval.ClampValue(solution.m_vEnd[0]);
                                uParam = otherCurve.NaturalInterval.ClampValue(solution.m_vEnd[1]);
                                intersectionPart = intersectionPart.GetWithAddedValue(tParam);
                                otherIntersectionPart = otherIntersectionPart.GetWithAddedValue(uParam);
                            }
                            // A solution that spans the whole edge interval on either curve,
                            // within 1e-10, is not stored as an intersection.
                            if (ExtentCompare.Equal(curve.OwningEdge.Interval, intersectionPart, 1E-10) || ExtentCompare.Equal(otherCurve.OwningEdge.Interval, otherIntersectionPart, 1E-10))
                                continue;

                            var intersection = new CurvesIntersection() {
                                Solution = solution,
                                Curve = curve,
                                Interval = intersectionPart,
                                OtherCurve = otherCurve,
                                OtherInterval = otherIntersectionPart
                            };
                            AdjustIntervalsForTolerance(intersection, tolerance);
                            intersections.Add(intersection);
                        }

                        // A range solution still triggers the end-connection search below, so a
                        // whole-edge overlap dropped above can still produce vertex-to-curve
                        // connections.
                        var hasRangeSolution = false;
                        for (int i = 0; i < solutions.Count; i++)
                            if (solutions[i].m_eSolutionType == IwSolutionType.RangeOfValues) {
                                hasRangeSolution = true;
                                break;
                            }

                        // The bitwise OR evaluates both sides; the result is the same as the
                        // logical OR.
                        if (solutions.Count == 0 | hasRangeSolution) {
                            foreach (var intersection in FindEndConnections(curve, otherCurve)) {
                                AdjustIntervalsForTolerance(intersection, tolerance);
                                intersections.Add(intersection);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each vertex parameter of curve is tested against otherCurve, and then the reverse. Both
        /// directions share checkedPoints, so a point already handled from one side is not reported
        /// again from the other. The method is lazy: the pooled list is taken on the first MoveNext
        /// and returned when enumeration ends or is disposed.
        /// </summary>
        IEnumerable<CurvesIntersection> FindEndConnections(IwCurve curve, IwCurve otherCurve)
        {
            using var _ = ObjectPool.CheckoutList<IwVector3d>(32, out var checkedPoints);
            var tol = curve.OwningEdge.Tolerance + otherCurve.OwningEdge.Tolerance;

            foreach (var curveParam in EnumerateVertexParameters(curve))
                if (FindEndConnection(curve, curveParam, otherCurve, checkedPoints, tol) is var connection && connection != null)
                    yield return connection;

            foreach (var otherCurveParam in EnumerateVertexParameters(otherCurve))
                if (FindEndConnection(otherCurve, otherCurveParam, curve, checkedPoints, tol) is var connection && connection != null)
                    yield return connection;
        }

        /// <summary>
        /// For a compound edge it yields the start of the whole interval and then the end of each
        /// sub-edge, so three sub-edges give four parameters. A plain edge gives its two interval
        /// ends.
        /// </summary>
        static IEnumerable<double> EnumerateVertexParameters(IwCurve c)
        {
            var edge = c.OwningEdge;
            if (edge is IwCEdge cedge) {
                yield return cedge.Interval.Min;
                foreach (var cedgeEdge in cedge.EnumerateEdges())
                    yield return cedgeEdge.Interval.Max;
            }
            else {
                yield return edge.Interval.Min;
                yield return edge.Interval.Max;
            }
        }

        /// <summary>
        /// The point at p is matched first against the ends of o and otherwise projected onto o.
        /// The projected parameter is clamped to o's edge interval and then re-checked by distance.
        /// The result has zero-length intervals and no Solution, which later selects the
        /// connection-length widening.
        /// </summary>
        static CurvesIntersection FindEndConnection(IwCurve c, double p, IwCurve o, List<IwVector3d> checkedPoints, double tol)
        {
            p = c.NaturalInterval.ClampValue(p);
            var pt = c.EvaluatePoint(p);
            // A point near one already tested is skipped. The test also records new points, so
            // each location is tried only once per curve pair.
            if (IsCheckedPoint(checkedPoints, pt, tol))
                return null;

            double? oP;
            if (VectorCompare.Equal(pt, o.StartPoint, tol))
                oP = o.NaturalInterval.Min;
            else if (VectorCompare.Equal(pt, o.EndPoint, tol))
                oP = o.NaturalInterval.Max;
            else
                oP = o.GetParam(pt, tol);
            // GetParam found no parameter on o within tol, so the point does not touch o.
            if (oP == null)
                return null;

            // Clamping to the edge interval can move the point, so its distance is checked again
            // against tol squared. For example, tol 0.01 allows a squared distance of 1e-4.
            oP = o.OwningEdge.Interval.ClampValue(oP.Value);
            var oPt = o.EvaluatePoint(oP.Value);
            if (!DoubleCompare.Zero(pt.DistanceBetweenSquared(oPt), tol * tol))
                return null;

            return new() {
                Curve = c,
                Interval = new(p),
                OtherCurve = o,
                OtherInterval = new(oP.Value)
            };
        }

        /// <summary>
        /// Searches from the newest entry back to the oldest. A point not found within tol is
        /// appended and the method returns false; a point found returns true and is not added
        /// again.
        /// </summary>
        static bool IsCheckedPoint(List<IwVector3d> checkedPoints, IwVector3d pt, double tol)
        {
            int i;
            for (i = checkedPoints.Count - 1; i >= 0; i--)
                if (VectorCompare.Equal(checkedPoints[i], pt, tol))
                    break;
            if (i < 0) {
                checkedPoints.Add(pt);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins range solutions whose parameters on the first curve meet within 1e-10. For
        /// example, [0.2, 0.5] and [0.5, 0.8] become [0.2, 0.8]. When a join succeeds, the same
        /// index is tried again, so chains of three or more pieces collapse into one. Point
        /// solutions keep their order, and the joined ranges are appended after them.
        /// </summary>
        static void JoinDividedRanges(List<IwSolution> solutions)
        {
            using var _ = ObjectPool.CheckoutList<IwSolution>(4, out var ranges);
            foreach (var solution in solutions)
                if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
                    ranges.Add(solution);
            if (ranges.Count < 2)
                return;

            // Only index 0 is compared, but the whole start or end vector is copied, so the
            // parameter on the other curve moves with it.
            for (int i = 0; i < ranges.Count - 1; i++) {
                var range = ranges[i];
                var joined = false;
                for (int j = i + 1; j < ranges.Count; j++) {
                    var other = ranges[j];
                    if (DoubleCompare.Equal(range.m_vStart[0], other.m_vEnd[0], 1E-10)) {
                        range.m_vStart = other.m_vStart;
                        ranges.RemoveAt(j);
                        joined = true;
                        break;
                    }
                    if (DoubleCompare.Equal(range.m_vEnd[0], other.m_vStart[0], 1E-10)) {
                        range.m_vEnd = other.m_vEnd;
                        ranges.RemoveAt(j);
                        joined = true;
                        break;
                    }
                }
                if (joined) {
                    // IwSolution is a value type, so the changed copy must be written back to the
                    // list.
                    ranges[i] = range;
                    i--;
                }
            }

            solutions.RemoveAll(s => s.m_eSolutionType == IwSolutionType.RangeOfValues);
            solutions.AddRange(ranges);
        }

        /// <summary>
        /// Works out how far to widen the intervals in parameter units, then rebuilds both
        /// intervals symmetrically around their midpoints. The widening depends on the kind of hit:
        /// end connections (no Solution), point hits and ranges each use their own rule. Any other
        /// kind throws.
        /// </summary>
        void AdjustIntervalsForTolerance(CurvesIntersection intersection, double tolerance)
        {
            var solution = intersection.Solution;
            ExpansionDetail expansion;
            if (!solution.HasValue)
                expansion = CalculateConnectionLength(intersection.Curve, intersection.Interval.Min, intersection.OtherCurve, intersection.OtherInterval.Min, tolerance);
            else if (solution.Value.m_eSolutionType == IwSolutionType.SingleValue)
                expansion = CalculateIntersectionLengths(intersection.Curve, intersection.Interval.Min, intersection.OtherCurve, intersection.OtherInterval.Min, tolerance);
            else if (solution.Value.m_eSolutionType == IwSolutionType.RangeOfValues) {
                var range = solution.Value;
                var otherStart = range.m_vStart[1];
                var otherEnd = range.m_vEnd[1];
                // When SolutionUtils.HasSwappedEnds reports true, the other curve's end parameters
                // are exchanged, so each end detail is computed at a matching pair of points.
                if (SolutionUtils.HasSwappedEnds(range))
                    (otherStart, otherEnd) = (otherEnd, otherStart);
                var startDetail = CalculateIntersectionLengths(intersection.Curve, range.m_vStart[0], intersection.OtherCurve, otherStart, tolerance);
                var endDetail = CalculateIntersectionLengths(intersection.Curve, range.m_vEnd[0], intersection.OtherCurve, otherEnd, tolerance);
                // The half-width covers the range plus each end's widening. For example, end
                // widenings of 0.01, a range length of 0.2 and 0.01 give 0.5 * 0.22 = 0.11, so the
                // mid ±0.11 extends the range by 0.01 on each side.
                expansion = new ExpansionDetail() {
                    FExpansion = 0.5 * (Math.Abs(startDetail.FExpansion) + intersection.Interval.Length + Math.Abs(endDetail.FExpansion)),
                    FParamTolerance = Math.Max(startDetail.FParamTolerance, endDetail.FParamTolerance),
                    GExpansion = 0.5 * (Math.Abs(startDetail.GExpansion) + intersection.OtherInterval.Length + Math.Abs(endDetail.GExpansion)),
                    GParamTolerance = Math.Max(startDetail.GParamTolerance, endDetail.GParamTolerance),
                    IntersectionAngleDegrees = Math.Max(startDetail.IntersectionAngleDegrees, endDetail.IntersectionAngleDegrees)
                };
            }
            else
                throw new NotSupportedException();

            var mid = intersection.Interval.Mid;
            var otherMid = intersection.OtherInterval.Mid;
            // The interval is widened once forward and once backward from the midpoint. The union
            // gives the final interval on each curve.
            var (positive, otherPositive) = MakeExpandedIntervals(intersection.Curve, mid, intersection.OtherCurve, otherMid, false);
            var (negative, otherNegative) = MakeExpandedIntervals(intersection.Curve, mid, intersection.OtherCurve, otherMid, true);
            intersection.Interval = positive.Union(negative);
            intersection.OtherInterval = otherPositive.Union(otherNegative);

            (IwExtent1d, IwExtent1d) MakeExpandedIntervals(IwCurve curve, double param, IwCurve otherCurve, double otherParam, bool isNegative)
            {
                var interval = new IwExtent1d(param, param + (isNegative ? -expansion.FExpansion : expansion.FExpansion), true);
                var otherIsNegative = expansion.IntersectionAngleDegrees < 90 ? isNegative : !isNegative;
                var otherInterval = new IwExtent1d(otherParam, otherParam + (otherIsNegative ? -expansion.GExpansion : expansion.GExpansion), true);
                interval = curve.NaturalInterval.Intersect(interval).Value;
                otherInterval = otherCurve.NaturalInterval.Intersect(otherInterval).Value;

                // If clipping to a natural interval shortened either side, both sides are scaled
                // down by the smaller ratio. Neither side goes below its parameter tolerance. For
                // example, FExpansion 0.1 clipped to 0.04 gives a ratio of 0.4. With
                // FParamTolerance 0.02, fScale is max(0.4, 0.2) = 0.4.
                var ratio = interval.Length / Math.Abs(expansion.FExpansion);
                var otherRatio = otherInterval.Length / Math.Abs(expansion.GExpansion);
                var minRatio = Math.Min(ratio, otherRatio);
                if (DoubleCompare.Less(minRatio, 1, 1E-10)) {
                    var fScale = Math.Max(minRatio, expansion.FParamTolerance / Math.Abs(expansion.FExpansion));
                    var gScale = Math.Max(minRatio, expansion.GParamTolerance / Math.Abs(expansion.GExpansion));
                    interval = new IwExtent1d(param, param + fScale * (isNegative ? -expansion.FExpansion : expansion.FExpansion), true);
                    otherInterval = new IwExtent1d(otherParam, otherParam + gScale * (otherIsNegative ? -expansion.GExpansion : expansion.GExpansion), true);
                    interval = curve.NaturalInterval.Intersect(interval).Value;
                    otherInterval = otherCurve.NaturalInterval.Intersect(otherInterval).Value;
                }
                return (interval, otherInterval);
            }
        }

        /// <summary>
        /// The Curve field is set before each sort, so the struct is mutable by design.
        /// Intersections are ordered by the length of their interval on Curve.
        /// </summary>
        [SuppressMessage("Style", "IDE0250:Make struct 'readonly'", Justification = "No")]
        struct CurvesIntersectionComparer : IComparer<CurvesIntersection>
        {
            public IwCurve Curve;

            public int Compare(CurvesIntersection x, CurvesIntersection y)
            {
                return x.LengthBasedCompare(y, Curve);
            }
        }

        /// <summary>
        /// Links two curves with a parameter interval on each. Solution is null for end
        /// connections. BelongsToSeveralPlaces is set while places are built, once the intersection
        /// fits more than one place on the same curve.
        /// </summary>
        class CurvesIntersection
        {
            public IwCurve Curve, OtherCurve;
            public IwExtent1d Interval, OtherInterval;
            public IwSolution? Solution;
            public bool BelongsToSeveralPlaces;

            /// <summary>
            /// Two intersections overlap only when they share a curve and their intervals on that
            /// curve are not disjoint within 1e-10.
            /// </summary>
            public bool AreOverlapping(CurvesIntersection other)
            {
                if (Curve == other.Curve || Curve == other.OtherCurve) {
                    var int1 = GetInterval(Curve);
                    var int2 = other.GetInterval(Curve);
                    if (int1 != null && int2 != null
                        && !int1.Value.AreDisjoint(int2.Value, 1E-10))
                        return true;
                }

                if (OtherCurve == other.Curve || OtherCurve == other.OtherCurve) {
                    var int1 = GetInterval(OtherCurve);
                    var int2 = other.GetInterval(OtherCurve);
                    if (int1 != null && int2 != null
                        && !int1.Value.AreDisjoint(int2.Value, 1E-10))
                        return true;
                }

                return false;
            }

            /// <summary>
            /// The box is the union of both curve pieces, optionally grown. It is null if either
            /// piece has no box.
            /// </summary>
            public IwExtent3d? CalculateBoundingBox(double? expansion = null)
            {
                var first = Curve.CalculateBoundingBox(in Interval);
                var second = OtherCurve.CalculateBoundingBox(in OtherInterval);
                if (first == null || second == null)
                    return null;
                var extent = first.Value.Union(second.Value);
                if (expansion != null)
                    extent = extent.GetAbsoluteExpanded(expansion.Value);
                return extent;
            }

            /// <summary>
            /// If Curve and OtherCurve are the same object, Interval is returned. A curve that is
            /// neither gives null.
            /// </summary>
            public IwExtent1d? GetInterval(IwCurve curve)
            {
                if (curve == Curve)
                    return Interval;
                if (curve == OtherCurve)
                    return OtherInterval;
                return null;
            }

            public IEnumerable<IwCurve> EnumerateCurves()
            {
                yield return Curve;
                yield return OtherCurve;
            }

            /// <summary>
            /// An intersection with no interval on curve sorts before one that has an interval.
            /// Otherwise the shorter interval on curve sorts first.
            /// </summary>
            public int LengthBasedCompare(CurvesIntersection other, IwCurve curve)
            {
                var i1 = GetInterval(curve);
                var i2 = other.GetInterval(curve);
                if (i1 == null && i2 == null)
                    return 0;
                else if (i1 == null)
                    return -1;
                else if (i2 == null)
                    return 1;
                else
                    return i1.Value.Length.CompareTo(i2.Value.Length);
            }

            /// <summary>
            /// Draws both intervals for debugging.
            /// </summary>
            public void Draw()
            {
                DrawInterval(Curve, Interval);
                DrawInterval(OtherCurve, OtherInterval);
            }
        }

        /// <summary>
        /// The F values belong to the first curve and the G values to the other curve. Each
        /// expansion is a half-width in parameter units, and each param tolerance is the smallest
        /// widening allowed after scaling.
        /// </summary>
        struct ExpansionDetail
        {
            public double FExpansion;
            public double FParamTolerance;

            public double GExpansion;
            public double GParamTolerance;

            public double IntersectionAngleDegrees;
        }

        /// <summary>
        /// A tolerance measured in space is turned into parameter length by dividing by the tangent
        /// length. For example, a tolerance of 0.01 with a derivative length of 2 gives 0.005. The
        /// angle is folded into [0, 90] with a slack of 1e-2.
        /// </summary>
        static ExpansionDetail CalculateConnectionLength(IwCurve curve, double param, IwCurve otherCurve, double otherParam, double tolerance)
        {
            curve.Evaluate1st(param, true, out _, out var d1);
            otherCurve.Evaluate1st(otherParam, true, out _, out var od1);
            var angle = d1.AngleBetweenInDegrees(in od1);
            if (DoubleCompare.Greater(angle, 90, 1E-2))
                angle = 180 - angle;

            var fExpansion = tolerance / d1.Length();
            var fParamTolerance = fExpansion;

            var gExpansion = tolerance / od1.Length();
            var gParamTolerance = gExpansion;
            return new ExpansionDetail() {
                FExpansion = fExpansion,
                GExpansion = gExpansion,
                FParamTolerance = fParamTolerance,
                GParamTolerance = gParamTolerance,
                IntersectionAngleDegrees = angle
            };
        }

        #endregion

        #region Vertex Decisions

        partial class VertexDecision
        {
            /// <summary>
            /// Each pair is a curve and the parameter on it where the vertex goes; the list is
            /// filled by Compute.
            /// </summary>
            public List<(IwCurve, double)> Points { get; private set; } = new();
            List<PlaceForVertex> _places;

            public VertexDecision(List<PlaceForVertex> places)
            {
                _places = places;
            }

            /// <summary>
            /// A snap point from existing vertices is preferred, and the place midpoints are the
            /// fallback. Compute must run before Apply, because it fills Points.
            /// </summary>
            public void Compute()
            {
                if (_places == null || _places.Count == 0)
                    throw new Exception("No data - no decision!");

                var snapPoint = TryGetSnapPointFromExistingVertices();
                if (snapPoint == null)
                    snapPoint = GetSnapPointFromMidPoints();
                if (!snapPoint.HasValue)
                    throw new Exception("Snap point was not calculated!");

                ComputePoints(snapPoint.Value);
            }

            /// <summary>
            /// The snap point is projected onto the curve of each place not yet decided, and the
            /// place is then marked decided.
            /// </summary>
            void ComputePoints(IwVector3d snapPoint)
            {
                foreach (var place in _places) {
                    if (place.Decided)
                        continue;

                    var cp = place.Curve.ClosestPoint(snapPoint, place.Curve.OwningEdge.Tolerance);
                    Points.Add(new(place.Curve, cp));
                    place.Decided = true;
                }
            }

            /// <summary>
            /// A vertex is found or made on each curve at its parameter, splitting edges as needed.
            /// Vertices that can be merged are collected into a tolerance sphere. A new vertex is
            /// created at the sphere's centre, with the radius as its tolerance, and each collected
            /// vertex still in use is combined into it. Returns null if there are no points or none
            /// can be merged.
            /// </summary>
            public IwVertex Apply(IwBrep body)
            {
                if (Points == null || Points.Count == 0)
                    return null;

                using var _ = ObjectPool.CheckoutList<IwVertex>(Points.Count, out var newVerts);
                var boundingBox = new BoundingSphereBuilder();
                foreach (var (c, p) in Points) {
                    var v = MakeVertexOnCurve(body, c, p);
                    // A vertex that cannot be merged keeps its place and does not enlarge the
                    // sphere.
                    if (v != null && CanBeMerged(v)) {
                        newVerts.Add(v);
                        var pt = v.Point;
                        boundingBox.Add(in pt, c.OwningEdge.Tolerance);
                    }
                }

                var sphere = boundingBox.Get();
                if (sphere == null)
                    return null;

                var snapPoint = sphere.Value;

                body.MakeShellVertex(body.InfiniteRegion, snapPoint.Center, out var _, out var newV);
                newV.Tolerance = snapPoint.Radius;
                newV.AddAttribute(new IGVertexAttribute());
                foreach (var v in newVerts)
                    if (v.VertexuseList.Count > 0) {
                        v.MergeNotification(newV);
                        body.CombineCoincidentVertices(newV, v, out var _);
                    }
                return newV;
            }
        }

        /// <summary>
        /// Intersections are grouped so that any two with overlapping intervals on a shared curve
        /// end up in one group, merging groups as needed. Each group is split into linked sets of
        /// places, and each set becomes a computed VertexDecision.
        /// </summary>
        List<VertexDecision> DecideVertices(List<CurvesIntersection> intersections)
        {
            var spatialTree = new IwTree<CurvesIntersection>();

            var curveExtents = new Dictionary<CurvesIntersection, IwExtent3d>();
            foreach (var intersection in intersections) {
                if (!curveExtents.TryGetValue(intersection, out var extent)) {
                    // Intersections with no bounding box are not added to the tree. Below, such an
                    // intersection finds no neighbours in the tree.
                    var extentOpt = intersection.CalculateBoundingBox(1E-5);
                    // An intersection with no box still gets its own group below, because its
                    // lookup in the tree is skipped.
                    if (extentOpt == null)
                        continue;
                    extent = extentOpt.Value;
                    curveExtents.Add(intersection, extent);
                }
                spatialTree.AddToSpatialTree(in extent, intersection);
            }

            var curveToGroup = new Dictionary<CurvesIntersection, int>();
            var groups = new Dictionary<int, HashSet<CurvesIntersection>>();
            using (var _ = ObjectPool.CheckoutHashSet<int>(64, out var conflictingGroups)) {
                var curveGroup = 0;
                foreach (var intersection in intersections) {
                    conflictingGroups.Clear();
                    if (curveExtents.TryGetValue(intersection, out var intersectionExtent))
                        foreach (var otherIntersection in spatialTree.EnumerateObjectsInBox(intersectionExtent))
                            if (otherIntersection.AreOverlapping(intersection)
                                && curveToGroup.TryGetValue(otherIntersection, out var group))
                                conflictingGroups.Add(group);

                    // Covers an intersection that already has a group, such as one listed twice.
                    if (curveToGroup.ContainsKey(intersection))
                        conflictingGroups.Add(curveToGroup[intersection]);

                    // Nothing overlaps, so a fresh group number is opened.
                    if (conflictingGroups.IsNullOrEmpty())
                        conflictingGroups.Add(curveGroup++);

                    // add new group #
                    var firstGroup = conflictingGroups.First();
                    // Any of the conflicting groups can survive, since all the others are merged
                    // into it below.
                    curveToGroup[intersection] = firstGroup;

                    HashSet<CurvesIntersection> groupIsections;
                    if (groups.ContainsKey(firstGroup))
                        groupIsections = groups[firstGroup];
                    else
                        groupIsections = new();
                    groupIsections.Add(intersection);

                    // For example, an intersection overlapping groups 2 and 5 relabels every
                    // member of the non-surviving group and removes that group.
                    foreach (var group in conflictingGroups)
                        if (group != firstGroup) {
                            foreach (var otherIntersection in groups[group]) {
                                curveToGroup[otherIntersection] = firstGroup;
                                groupIsections.Add(otherIntersection);
                            }
                            groups.Remove(group);
                        }

                    groups[firstGroup] = groupIsections; // write collected changes to dictionary
                }

                var decisionParams = new List<VertexDecision>();

                foreach (var groupIntersections in groups.Values)
                    foreach (var places in DetectPlacesForVertices(groupIntersections.ToList()))
                        decisionParams.Add(new(places));

                // Each decision is computed here, while places and curves are still those of the
                // separate bodies.
                decisionParams.ForEach(d => d.Compute());

                return decisionParams;
            }
        }

        /// <summary>
        /// Each intersection in the group is indexed under both of its curves. Places linked
        /// through a shared intersection form the sets that are returned. A set with a single place
        /// touches no other curve, so it gets no decision.
        /// </summary>
        IEnumerable<List<PlaceForVertex>> DetectPlacesForVertices(List<CurvesIntersection> connectivityComponent)
        {
            var curveToIntersections = new Dictionary<IwCurve, List<CurvesIntersection>>();
            foreach (var intersection in connectivityComponent)
                foreach (var curve in intersection.EnumerateCurves())
                    if (curveToIntersections.TryGetValue(curve, out var intersections))
                        intersections.Add(intersection);
                    else
                        curveToIntersections.Add(curve, new() { intersection });

            var placesIntersectionGraph = FindPlaces(curveToIntersections);
            var connectivityComponents = placesIntersectionGraph.GetConnectivityComponentsVertices();
            foreach (var vertices in connectivityComponents) {
                if (vertices.Count < 2)
                    continue;
                // The capacity is only a size hint.
                var list = new List<PlaceForVertex>(connectivityComponent.Count);
                list.AddRange(vertices.Select(v => v.Attribute));
                yield return list;
            }
        }

        /// <summary>
        /// For each curve, intersections are sorted shortest first and assigned greedily to every
        /// existing place whose narrowed interval they overlap. If none overlaps, a new place is
        /// opened; if several do, the intersection is flagged. The graph then joins places on
        /// different curves that share an unflagged intersection.
        /// </summary>
        UndirectedGraph<PlaceForVertex, object> FindPlaces(Dictionary<IwCurve, List<CurvesIntersection>> curveToIntersections)
        {
            var intersectionsGraph = new UndirectedGraph<PlaceForVertex, object>();
            var comparer = new CurvesIntersectionComparer(); // curve will be set later
            foreach (var (curve, intersections) in curveToIntersections) {
                comparer.Curve = curve;
                // Sorting shortest first means each place starts from the narrowest interval on
                // that curve.
                intersections.Sort(comparer);
                using var _ = ObjectPool.CheckoutList<PlaceForVertex>(intersections.Count, out var places);
                foreach (var intersection in intersections) {
                    var addedCount = 0;
                    for (int i = 0; i < places.Count; i++)
                        addedCount = places[i].Add(intersection) ? addedCount + 1 : addedCount;
                    if (addedCount == 0)
                        places.Add(new(curve, intersection));
                    else if (addedCount > 1)
                        intersection.BelongsToSeveralPlaces = true;
                }

                for (int i = 0; i < places.Count; i++)
                    intersectionsGraph.AddVertex(places[i]);
            }

            // Maps each unflagged intersection to the places that hold it, usually one place on
            // each of its two curves.
            using (var _ = ObjectPool.CheckoutDictionary<CurvesIntersection, HashSet<UndirectedGraph<PlaceForVertex, object>.Vertex>>(0, out var intersectionToVertex)) {
                foreach (var vertex in intersectionsGraph.EnumerateVertices()) {
                    foreach (var intersection in vertex.Attribute.Intersections) {
                        if (intersection.BelongsToSeveralPlaces)
                            continue;
                        if (!intersectionToVertex.TryGetValue(intersection, out var vertices))
                            intersectionToVertex[intersection] = vertices = new();
                        vertices.Add(vertex);
                    }
                }

                // Once a place is checked, edges are added only toward places not yet checked, so
                // each pair is linked once and no self-loop is added.
                using (var _2 = ObjectPool.CheckoutHashSet<object>(32, out var checkedVertices)) {
                    foreach (var vertex in intersectionsGraph.EnumerateVertices()) {
                        var attr = vertex.Attribute;
                        checkedVertices.Add(attr);
                        foreach (var intersection in attr.Intersections) {
                            if (intersection.BelongsToSeveralPlaces)
                                continue;
                            foreach (var otherVertex in intersectionToVertex[intersection])
                                if (!checkedVertices.Contains(otherVertex.Attribute))
                                    intersectionsGraph.AddEdge(vertex.Key, otherVertex.Key, 1.0, null);
                        }
                    }
                    return intersectionsGraph;
                }
            }


        }

        /// <summary>
        /// A parameter interval on one curve where one vertex will be placed, narrowed to the part
        /// shared by all its intersections.
        /// </summary>
        class PlaceForVertex
        {
            public IwCurve Curve;
            public IwExtent1d Interval;
            public HashSet<CurvesIntersection> Intersections;

            /// <summary>
            /// The midpoint is evaluated again on every access.
            /// </summary>
            public IwVector3d MidPoint => Curve.EvaluatePoint(Interval.Mid);

            public bool Decided;

            public PlaceForVertex(IwCurve curve, CurvesIntersection intersection)
            {
                Curve = curve;
                Interval = intersection.GetInterval(Curve).Value;
                Intersections = new() {
                    intersection
                };
            }

            /// <summary>
            /// The intersection is rejected if it has no interval on this curve or if the intervals
            /// are disjoint. Otherwise the place narrows, so [0.3, 0.5] with [0.4, 0.7] becomes
            /// [0.4, 0.5].
            /// </summary>
            public bool Add(CurvesIntersection curvesIntersection)
            {
                var interval = curvesIntersection.GetInterval(Curve);
                if (interval == null)
                    return false;
                var newInterval = Interval.Intersect(interval.Value);
                if (newInterval == null)
                    return false;
                Interval = newInterval.Value;
                Intersections.Add(curvesIntersection);
                return true;
            }

            /// <summary>
            /// Places on the same curve, or the same place, never count as sharing an intersection.
            /// </summary>
            public bool HasCommonUniqueIntersections(PlaceForVertex other)
            {
                if (this == other || Curve == other.Curve)
                    return false;
                return Intersections.Intersect(other.Intersections).Any(i => !i.BelongsToSeveralPlaces);
            }

            public void Draw()
            {
                DrawInterval(Curve, Interval);
                Gfx.DrawPoint(MidPoint);
            }
        }

        /// <summary>
        /// A debug drawing: the curve is drawn in black over five times the interval length for
        /// context. A zero-length interval is drawn as a tolerance sphere. Otherwise tolerance
        /// circles are drawn at both ends. Any exception is swallowed.
        /// </summary>
        static void DrawInterval(IwCurve curve, IwExtent1d interval)
        {
            try {
                Gfx.Black();
                var expandedInterval = interval.GetExpanded(interval.Length * 5);
                expandedInterval = expandedInterval.Intersect(curve.NaturalInterval).Value;
                curve.DrawInterval(in expandedInterval);
                Gfx.ChangeCurrentColor();
                if (DoubleCompare.Zero(interval.Length, 1E-10)) {
                    var param = interval.Mid;
                    var pt = curve.EvaluatePoint(param);
                    var vertex = new BoundingSphere(pt, curve.OwningEdge.Tolerance);
                    vertex.Draw();
                    Gfx.DrawPoint(vertex.Center);
                }
                else {
                    curve.DrawInterval(in interval);
                    var steps = 1;
                    var dx = 1.0 / steps;
                    for (int i = 0; i <= steps; i++) {
                        var t = dx * i;
                        var p = interval.Evaluate(t);
                        curve.Evaluate1st(p, true, out var pt, out var d);
                        d.MakeUnitOrthoVectors(null, out var _, out var y, out var z);
                        var circle = new IwCircle(pt, y, z, 0, 360, curve.OwningEdge.Tolerance);
                        circle.Draw();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the vertex at param on the edge that owns it, splitting the edge when param lies
        /// inside. The parameter tolerance is edge tolerance over tangent length. Returns null if
        /// param lies outside the edge. An end within tolerance reuses that end's vertex.
        /// </summary>
        static IwVertex MakeVertexOnCurve(IwBrep body, IwCurve curve, double param)
        {
            curve.Evaluate1st(param, true, out var pt, out var d);
            var ratioTolerance = curve.OwningEdge.Tolerance / d.Length();
            var edge = curve.OwningEdge;
            // For a compound edge, the owner is the sub-edge in this body whose interval contains
            // param.
            if (edge is IwCEdge cedge) {
                edge = null;
                foreach (var cedgeEdge in cedge.EnumerateEdges()) {
                    if (cedgeEdge.Brep == body && cedgeEdge.Interval.ContainsValue(param, ratioTolerance)) {
                        edge = cedgeEdge;
                        break;
                    }
                }
            }
            if (edge == null || !edge.Interval.ContainsValue(param, ratioTolerance))
                return null;
            if (DoubleCompare.Equal(edge.Interval.Min, param, ratioTolerance))
                return edge.StartVertex;
            if (DoubleCompare.Equal(edge.Interval.Max, param, ratioTolerance))
                return edge.EndVertex;
            body.MakeShellVertex(body.InfiniteRegion, pt, out var _, out var v);
            v.AddAttribute(new IGVertexAttribute());
            var endV = edge.EndVertex;
            var interval1 = new IwExtent1d(edge.Interval.Min, param);
            var interval2 = new IwExtent1d(param, edge.Interval.Max);
            // The new edge covers [param, max] from the new vertex to the old end vertex, and the
            // old edge is cut back to [min, param].
            body.MakeWireEdge(body.InfiniteRegion, v, endV, edge.Curve, interval2, IwOrientationType.SameOrientation, out var newE);
            edge.SplitNotification(edge, newE);
            edge.Interval = interval1;
            // An edge use in the opposite direction has its vertex use at the old end vertex. That
            // vertex use is moved to the new vertex, which is now this edge's end.
            foreach (var edgeUse in edge.EnumerateEdgeuses())
                if (edgeUse.Orientation == IwOrientationType.OppositeOrientation) {
                    endV.VertexuseList.Remove(edgeUse.Vertexuse);
                    v.VertexuseList.PostInsert(edgeUse.Vertexuse);
                }
            // The new edge is moved in the edge list to sit right after the edge it was split
            // from.
            edge.List.Remove(newE);
            edge.List.InsertAfter(newE, edge);
            return v;
        }

        #endregion

        #region Topology Modification

        /// <summary>
        /// Splices vertex, edge, compound-edge and shell lists from one body into the other. Moving
        /// a body into itself does nothing.
        /// </summary>
        static void MoveWireTopology(IwBrep from, IwBrep to)
        {
            if (from == to)
                return;
            from.m_pVertexListHead.MoveNodes(to.m_pVertexListHead);
            from.m_pEdgeListHead.MoveNodes(to.m_pEdgeListHead);
            from.m_pCEdgeListHead.MoveNodes(to.m_pCEdgeListHead);
            from.InfiniteRegion.ShellList.MoveNodes(to.InfiniteRegion.ShellList);
        }

        /// <summary>
        /// Mergeable vertices whose tolerance spheres intersect are linked in a graph. Each
        /// connected group of two or more collapses into one vertex, which grows to a sphere
        /// enclosing every member's tolerance sphere.
        /// </summary>
        static void MergeDuplicateVertices(IwBrep body, HashSet<IwVertex> decidedVertices)
        {
            var vertices = body.GetVertices();

            var duplicatesGraph = new VertexGraph();
            body.m_pVertexListHead.ForEach((v) => {
                duplicatesGraph.AddVertex(v);
            });

            for (var v1 = body.m_pVertexListHead.ListHead; v1 != body.m_pVertexListHead.ListTail; v1 = v1.NextListNode) {
                if (!CanBeMerged(v1))
                    continue;
                // The sphere radius is the vertex tolerance, so two vertices link when the
                // distance between centres is within the sum of their tolerances.
                var sphere1 = new BoundingSphere(v1.Point, v1.Tolerance);
                for (var v2 = v1.NextListNode; v2 != body.m_pVertexListHead.ListHead; v2 = v2.NextListNode) {
                    if (!CanBeMerged(v2))
                        continue;
                    var sphere2 = new BoundingSphere(v2.Point, v2.Tolerance);
                    if (sphere1.Intersects(sphere2))
                        duplicatesGraph.AddEdgeByAttr(v1, v2, 1.0, null);
                }
            }

            for (int v1Ind = 0; v1Ind < vertices.Count - 1; v1Ind++) {
                if (!CanBeMerged(vertices[v1Ind]))
                    continue;
                var sphere1 = new BoundingSphere(vertices[v1Ind].Point, vertices[v1Ind].Tolerance);
                for (int v2Ind = v1Ind + 1; v2Ind < vertices.Count; v2Ind++) {
                    if (!CanBeMerged(vertices[v2Ind]))
                        continue;
                    var sphere2 = new BoundingSphere(vertices[v2Ind].Point, vertices[v2Ind].Tolerance);
                    if (sphere1.Intersects(sphere2))
                        duplicatesGraph.AddEdge(v1Ind, v2Ind, 1.0, null);
                }
            }

            var groups = duplicatesGraph.GetConnectivityComponentsVertices();

            foreach (var vertexGroup in groups) {
                if (vertexGroup.Count < 2)
                    continue;

                // A vertex made by a decision is preferred as the survivor; otherwise the first
                // vertex in the group is used.
                int ithVert = 0;
                for (int j = 0; j < vertexGroup.Count; j++) {
                    if (decidedVertices.Contains(vertexGroup[j].Attribute)) {
                        ithVert = j;
                        break;
                    }
                }
                var resultVertex = vertexGroup[ithVert].Attribute;
                if (!CanBeMerged(resultVertex))
                    continue;

                // The survivor's point and tolerance are updated after each merge, so they always
                // enclose every vertex merged so far.
                var builder = new BoundingSphereBuilder();
                var pt = resultVertex.Point;
                builder.Add(pt, resultVertex.Tolerance);

                for (int j = 0; j < vertexGroup.Count; j++) {
                    if (j == ithVert)
                        continue;
                    var y = vertexGroup[j].Attribute;
                    if (!CanBeMerged(y))
                        continue;
                    pt = y.Point;
                    builder.Add(in pt, y.Tolerance);

                    var newTol = builder.Get().Value;
                    resultVertex.Point = newTol.Center;
                    resultVertex.Tolerance = newTol.Radius;

                    y.MergeNotification(resultVertex);

                    // Every edge shared by the two vertices after the first is squeezed onto the
                    // survivor before the vertices are combined.
                    using (var _ = ObjectPool.CheckoutList<IwEdge>(8, out var edges, resultVertex.EnumerateCommonEdges(y))) {
                        for (int e = 1; e < edges.Count; e++)
                            body.SqueezeEdge(edges[e], resultVertex);

                        body.CombineCoincidentVertices(resultVertex, y, out var _);
                    }
                }
            }
        }

        /// <summary>
        /// Only edges with an end at a checked vertex are examined. Each examined edge is compared
        /// with unvisited edges that share one of its vertices. A duplicate neighbour passes its
        /// notifications to the kept edge, raises its tolerance and is deleted. The marker is
        /// released in finally, even if an error is thrown.
        /// </summary>
        static void MergeDuplicateEdges(IwBrep body, HashSet<IwVertex> verticesToCheck)
        {
            IwEdge currentEdge;
            HashSet<IwEdge> neighbors;
            var visitedEdgesMarker = IwTopology.GetMarker();
            try {
                // The edges are copied into a snapshot, because deletions change the body's edge
                // list during the loop.
                using var _ = ObjectPool.CheckoutList<IwEdge>(body.EdgesCount(), out var edges, body.EnumerateEdges());
                using var _2 = ObjectPool.CheckoutHashSet<IwEdge>(16, out neighbors);
                foreach (var edge in edges) {
                    currentEdge = edge;
                    // An edge already deleted as a duplicate has no list and is skipped.
                    if (currentEdge.List == null)
                        continue;
                    if (!verticesToCheck.Contains(currentEdge.StartVertex) && !verticesToCheck.Contains(currentEdge.EndVertex))
                        continue;
                    visitedEdgesMarker.Mark(currentEdge);
                    neighbors.Clear();
                    var v1 = currentEdge.StartVertex;
                    foreach (IwVertexuse vu in v1.EnumerateVertexuses()) {
                        var ed = vu.Edgeuse?.Edge;
                        if (ed != currentEdge && !visitedEdgesMarker.IsMarked(ed))
                            neighbors.Add(ed);
                    }

                    var v2 = currentEdge.EndVertex;
                    // For a closed edge both ends are the same vertex, which is scanned only once.
                    if (v1 != v2) {
                        foreach (IwVertexuse vu in v2.EnumerateVertexuses()) {
                            var ed = vu.Edgeuse?.Edge;
                            if (ed != currentEdge && !visitedEdgesMarker.IsMarked(ed))
                                neighbors.Add(ed);
                        }
                    }

                    foreach (var neighEdge in neighbors)
                        if (AreEdgesDuplicating(currentEdge, neighEdge, out var mergedTolerance)) {
                            neighEdge.MergeNotification(currentEdge);
                            neighEdge.Curve.MergeNotification(currentEdge.Curve);
                            currentEdge.Tolerance = mergedTolerance;
                            body.DeleteWireEdgeSimple(neighEdge);
                        }
                }
            }
            finally {
                visitedEdgesMarker?.Dispose();
            }
        }

        /// <summary>
        /// An edge that starts and ends at one vertex but whose curve is not closed over its
        /// interval has collapsed. The edges are gathered first and deleted afterwards, so the body
        /// is not changed while it is being enumerated.
        /// </summary>
        static void RemoveZeroLengthEdges(IwBrep body)
        {
            using var _3 = ObjectPool.CheckoutList<IwEdge>(16, out var zeroEdges);
            foreach (var edge in body.EnumerateEdges())
                if (edge.StartVertex == edge.EndVertex && !edge.Curve.IsClosed(edge.Interval, edge.Tolerance))
                    zeroEdges.Add(edge);
            foreach (var edge in zeroEdges)
                body.DeleteWireEdgeSimple(edge);
        }

        /// <summary>
        /// Two edges duplicate each other when they share both end vertices, in either direction,
        /// lie on different curves, and each midpoint is within the summed tolerances of the other
        /// edge.
        /// </summary>
        static bool AreEdgesDuplicating(IwEdge edge, IwEdge otherEdge, out double mergedTolerance)
        {
            // An edge's tolerance here is the largest of its own tolerance and its two end
            // vertices' tolerances.
            static double GetTolerance(IwEdge n) => Math.Max(n.Tolerance, Math.Max(n.StartVertex.Tolerance, n.EndVertex.Tolerance));

            mergedTolerance = 0.0;

            var v1 = edge.StartVertex;
            var v2 = edge.EndVertex;
            var ov1 = otherEdge.StartVertex;
            var ov2 = otherEdge.EndVertex;
            // If the edges share vertex ends to be duplicates then only intersection overlapping needs to be checked
            if (!((v1 == ov1 && v2 == ov2) || (v1 == ov2 && v2 == ov1)))
                return false;

            var tol = GetTolerance(edge) + GetTolerance(otherEdge);

            // Edges on the same curve object are never treated as duplicates.
            if (edge.Curve == otherEdge.Curve)
                return false;
            var p1 = edge.Curve.EvaluatePoint(edge.Interval.Mid);
            otherEdge.ClosestPoint(p1, out var found2, out var _, out var d2);
            if (!found2 || d2 > tol)
                return false;
            var p2 = otherEdge.Curve.EvaluatePoint(otherEdge.Interval.Mid);
            edge.ClosestPoint(p2, out var found1, out var _, out var d1);
            if (!found1 || d1 > tol)
                return false;

            // For example, edge tolerances of 0.001 and 0.003 with a largest distance of 0.002
            // give 0.5 * (0.004 + 0.002) = 0.003.
            mergedTolerance = 0.5 * (edge.Tolerance + otherEdge.Tolerance + Math.Max(d2, d1));
            return true;
        }

        /// <summary>
        /// All shells are dropped and rebuilt, one for each set of edges connected through shared
        /// vertices. A breadth-first search finds each set, and every edge use in that set is
        /// pointed at its new shell.
        /// </summary>
        void ShellsFixup(IwBrep wireBody)
        {
            using var _1 = ObjectPool.CheckoutHashSet<IwEdge>(wireBody.EdgesCount(), out var toProcess);
            toProcess.UnionWith(wireBody.EnumerateEdges());
            using var _2 = ObjectPool.CheckoutHashSet<IwEdge>(wireBody.EdgesCount(), out var stateData);
            var queue = new Queue<IwEdge>(wireBody.EdgesCount());
            wireBody.InfiniteRegion.ShellList.RemoveAll();
            while (toProcess.Count > 0) {
                stateData.Clear();
                var edge = toProcess.First();
                stateData.Add(edge);
                queue.Enqueue(edge);
                while (queue.TryDequeue(out edge)) {
                    foreach (var vertex in edge.EnumerateVertices()) {
                        foreach (var adjacent in vertex.EnumerateEdges()) {
                            if (adjacent != edge && stateData.Add(adjacent))
                                queue.Enqueue(adjacent);
                        }
                    }
                }

                var shell = new IwShell() {
                    Edgeuse = stateData.First().PrimaryEdgeuse
                };
                wireBody.InfiniteRegion.ShellList.PostInsert(shell);
                foreach (var e in stateData)
                    foreach (var eu in e.EnumerateEdgeuses())
                        eu.m_pSorLU = shell;
                // Edges already placed in a shell are removed from the work set, so each edge
                // belongs to exactly one shell.
                toProcess.ExceptWith(stateData);
            }
        }

        #endregion

        #region Utility Functions

        /// <summary>
        /// Reads the merge flag from the vertex's IGVertexAttribute. Vertices made in this class
        /// always get one attached when they are created.
        /// </summary>
        static bool CanBeMerged(IwVertex vertex) => IGVertexAttribute.Get(vertex).CanBeMerged;

        #endregion
    }
}
