/*
 * Finds where a set of curves meet and prunes those meeting points, and also traces boundary loops
 * of a region in UV space. FindIntersections intersects every pair of curves, extending extendable
 * lines far past their ends. It then filters the results over repeated passes, using one
 * AllowedIntersections record per curve, so that each curve keeps only its nearest meeting beyond
 * each end. Finally it merges point intersections that coincide within the tolerance.
 * FindUVBoundary builds an intersection graph from UV curves, ray-traces from a UV point to find
 * the enclosing outer loop, drops the graph parts outside it, and takes one inner loop per
 * remaining connected component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using Obtevia.Graph;
using Obtevia.Utils;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public partial class CurvesIntersectionsFinder
    {
        /// <summary>
        /// Stores the curves and settings used by FindIntersections; tol is the 3D tolerance for
        /// curve intersection, point merging and the per-curve parameter tolerances.
        /// </summary>
        public CurvesIntersectionsFinder(List<ExtendableCurve> edges, double? optOpeningSize, double tol, FilterEdge filter = null)
        {
            _edges = edges;
            _optOpeningSize = optOpeningSize;
            _tol = tol;
            _filter = filter;
        }

        /// <summary>
        /// Runs three stages in order: all pairwise intersections, filtering, then merging of
        /// coincident points. UniteIntersections clears the output first, so anything already in
        /// intersections is discarded.
        /// </summary>
        public void FindIntersections(List<CurvesIntersection> intersections)
        {
            using (ObjectPool.CheckoutList(128, out List<CurvesIntersection> allIntersections))
            {
                FindAllIntersections(allIntersections);

                using var dummy = ObjectPool.CheckoutList(128, out List<CurvesIntersection> filteredIntersections);
                FilterIntersection(allIntersections, filteredIntersections);
                UniteIntersections(filteredIntersections, intersections);
            }
        }


        /// <summary>
        /// PrepareIG removes every intersection-graph edge for which this returns true.
        /// </summary>
        public delegate bool FilterEdge(IwEdge edge);


        /// <summary>
        /// Returns (null, null) when no outer loop encloses uvPoint. Inner loops are searched only
        /// after the outer loop's edges and everything outside it have been removed from the graph.
        /// </summary>
        public static (List<IwCurve> outerLoop, List<List<IwCurve>> innerLoops) FindUVBoundary(List<IwCurve> uvCurves, IwVector3d uvPoint, double tol,
                                                                                               FilterEdge filter = null)
        {
            IntersectionGraph ig = PrepareIG(uvCurves, tol, filter);
            var outerLoop = FindOuterLoop(ig, uvPoint, tol);
            if (outerLoop == null)
                return (null, null);

            List<IwCurve> outerLoopCurves = ConvertFromIGEdges(outerLoop, tol);
            // Removes every edge touching an outer-loop vertex or a vertex outside the loop, so
            // only content inside the loop is left for the inner-loop search.
            RemoveOutsideVertices(ig, outerLoop.Edges, tol);

            var innerLoops = FindInnerLoops(ig, uvPoint, tol);
            if (innerLoops == null)
                return (null, null);

            var innerLoopCurves = innerLoops.Select(loop => ConvertFromIGEdges(loop, tol)).ToList();

            return (outerLoopCurves, innerLoopCurves);
        }

        /// <summary>
        /// Widens a curve in place when an intersection parameter (EndParam if present, else
        /// ConnectionParam) falls outside its natural interval. For example, interval [0, 1] and
        /// parameter 1.3 give [0, 1.3]. Parameters already inside the interval leave the curve
        /// unchanged.
        /// </summary>
        public static void ExtendToIntersections(List<CurvesIntersection> edgeIntersections)
        {
            foreach (CurvesIntersection intersection in edgeIntersections)
            foreach (HalfConnection halfConnection in intersection.Edges)
            {
                IwCurve curveToExtend = halfConnection.ExtCurve.Curve;

                var param = halfConnection.EndParam ?? halfConnection.ConnectionParam;
                if (DoubleCompare.GreaterOrEqual(param, curveToExtend.NaturalInterval.Min) &&
                    DoubleCompare.LessOrEqual(param, curveToExtend.NaturalInterval.Max))
                    continue;

                var minParam = DoubleCompare.Less(param, curveToExtend.NaturalInterval.Min) ? param : curveToExtend.NaturalInterval.Min;
                var maxParam = DoubleCompare.Greater(param, curveToExtend.NaturalInterval.Max) ? param : curveToExtend.NaturalInterval.Max;
                var extendedInterval = new IwExtent1d(minParam, maxParam, false);
                curveToExtend.Trim(ref extendedInterval);
            }
        }

        /// <summary>
        /// Moves the attributes held by each edge's curve onto the edge itself.
        /// </summary>
        public static void TransferAttrsToEdges(IwBrep brep)
        {
            foreach (IwEdge edge in brep.EnumerateEdges())
                edge.Curve.MoveAttributes(edge);
        }

        /// <summary>
        /// Attribute carrying an integer index; cloning copies that index into a new mark.
        /// </summary>
        public class SeamEdgeMark : IwAttribute
        {
            public int Idx => _idx;

            public SeamEdgeMark(int idx)
            {
                _idx = idx;
            }


            protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
            {
                return new SeamEdgeMark(_idx);
            }

            private readonly int _idx;
        }

        /// <summary>
        /// One ray hit: the edge hit, the parameter on that edge's curve, and the distance
        /// parameter along the ray. IsInside uses RayParam; FindOuterLoop uses Edge and CurveParam
        /// to start a loop search.
        /// </summary>
        private readonly struct RayTraceResult
        {
            public readonly IwEdge Edge;
            public readonly double CurveParam;
            public readonly double RayParam;

            public RayTraceResult(IwEdge edge, double curveParam, double rayParam)
            {
                Edge       = edge;
                CurveParam = curveParam;
                RayParam   = rayParam;
            }
        }

        /// <summary>
        /// Ordered edges of a loop; ReverseFirst tells ConvertFromIGEdges to reverse the first
        /// curve before chaining the rest to it.
        /// </summary>
        private class EdgeLoop
        {
            public List<IwEdge> Edges;
            public bool ReverseFirst;

            public EdgeLoop(List<IwEdge> edges, bool reverseFirst)
            {
                Edges        = edges;
                ReverseFirst = reverseFirst;
            }

            public EdgeLoop(IwEdge edge, bool reverseFirst)
            {
                Edges        = new List<IwEdge> {edge};
                ReverseFirst = reverseFirst;
            }
        }

        /// <summary>
        /// Visits each unordered pair exactly once, so n curves give n(n-1)/2 Intersect calls, for
        /// example 6 for 4 curves.
        /// </summary>
        private void FindAllIntersections(List<CurvesIntersection> edgeIntersections)
        {
            edgeIntersections.Clear();
            for (int edgeCounter = 0; edgeCounter < _edges.Count; edgeCounter++)
            for (int otherEdgeCounter = edgeCounter + 1; otherEdgeCounter < _edges.Count; otherEdgeCounter++)
                Intersect(_edges[edgeCounter], _edges[otherEdgeCounter], _optOpeningSize, _tol, edgeIntersections);
        }

        /// <summary>
        /// Greedy merge. Each intersection not yet absorbed takes in every later one that
        /// UniteIntersections accepts, and the growing result is compared against the rest. The
        /// merged point stays that of the first intersection, so matching cannot drift along a
        /// chain of nearby points.
        /// </summary>
        private void UniteIntersections(List<CurvesIntersection> intersections, List<CurvesIntersection> unitedIntersections)
        {
            unitedIntersections.Clear();
            var processedIntersections = new HashSet<int>();
            for (int intersectionIdx = 0; intersectionIdx < intersections.Count; intersectionIdx++)
            {
                if (processedIntersections.Contains(intersectionIdx)) continue;

                var intersection = intersections[intersectionIdx];
                for (int otherIntersectionIdx = intersectionIdx + 1; otherIntersectionIdx < intersections.Count; otherIntersectionIdx++)
                {
                    if (processedIntersections.Contains(otherIntersectionIdx)) continue;
                    var newIntersection = UniteIntersections(intersection, intersections[otherIntersectionIdx]);
                    if (newIntersection == null) continue;

                    intersection = newIntersection.Value;
                    processedIntersections.Add(otherIntersectionIdx);
                }

                unitedIntersections.Add(intersection);
            }
        }

        /// <summary>
        /// Merges only when neither intersection is a range intersection and their points agree
        /// within _tol. Half-connections are collected in a HashSet so a connection shared by both
        /// is kept once.
        /// </summary>
        private CurvesIntersection? UniteIntersections(CurvesIntersection intersection, CurvesIntersection otherIntersection)
        {
            if (intersection.RangeIntersection != otherIntersection.RangeIntersection ||
                intersection.RangeIntersection || !VectorCompare.Equal(intersection.Point, otherIntersection.Point, _tol))
                return null;

            var halfConnections = new HashSet<HalfConnection>();
            foreach (CurvesIntersection item in new[] {intersection, otherIntersection})
            foreach (HalfConnection halfConnection in item.Edges)
                halfConnections.Add(halfConnection);

            return new CurvesIntersection(halfConnections, intersection.Point);
        }

        /// <summary>
        /// Per-curve classification of intersections by where they fall on that curve: Internal
        /// lies on its natural interval, Left lies before its minimum and Right beyond its maximum.
        /// Left and Right keep only the nearest outside candidates, and farther ones move to the
        /// matching NotAllowed list. A side blocked after a candidate was accepted keeps its state
        /// across Clear.
        /// </summary>
        private class AllowedIntersections
        {
            public ExtendableCurve ExtCurve;
            public List<CurvesIntersection> Left;
            public List<CurvesIntersection> Right;
            public List<CurvesIntersection> NotAllowedLeft;
            public List<CurvesIntersection> NotAllowedRight;
            public List<CurvesIntersection> Internal;

            private bool _leftBlocked;
            private bool _rightBlocked;


            public AllowedIntersections(ExtendableCurve edge)
            {
                ExtCurve         = edge;
                Left             = new List<CurvesIntersection>();
                Right            = new List<CurvesIntersection>();
                Internal         = new List<CurvesIntersection>();
                NotAllowedLeft   = new List<CurvesIntersection>();
                NotAllowedRight  = new List<CurvesIntersection>();
                _leftBlocked     = false;
                _rightBlocked    = false;
            }

            /// <summary>
            /// Debug drawing: red for curves meeting on the left, blue on the right, cyan internal,
            /// and the curve itself in black.
            /// </summary>
            public void Draw()
            {
                Gfx.Erase();

                Gfx.Red();
                foreach (CurvesIntersection intersection in Left)
                foreach (HalfConnection halfConnection in intersection.Edges)
                    halfConnection.ExtCurve.Curve.Draw();

                Gfx.Blue();
                foreach (CurvesIntersection intersection in Right)
                foreach (HalfConnection halfConnection in intersection.Edges)
                    halfConnection.ExtCurve.Curve.Draw();

                Gfx.Cyan();
                foreach (CurvesIntersection intersection in Internal)
                foreach (HalfConnection halfConnection in intersection.Edges)
                    halfConnection.ExtCurve.Curve.Draw();

                Gfx.Black();
                ExtCurve.Curve.Draw();

                Gfx.Show();
            }

            /// <summary>
            /// Ignores intersections that do not involve this curve. Endpoints count as outer only
            /// when this curve and at least one other curve in the intersection are both
            /// extendable; otherwise a parameter within tolerance of an end counts as Internal.
            /// </summary>
            public void Add(CurvesIntersection intersection, double tol3d)
            {
                var connectionOpt = intersection.GetConnectionFromEdge(ExtCurve);
                if (connectionOpt == null)
                    return;

                bool isExtendable = connectionOpt.Value.ExtCurve.IsExtendable;
                if (isExtendable)
                {
                    // This is needed so we do not alter the intersections where only margin edge is extendable (BrepToPolysFlat use case)
                    // This is important because if we extend those edges, we can run into numerically instable situation and margin edge
                    // tip can be shifted for a few milimeters which is unacceptable
                    isExtendable = false;
                    foreach (HalfConnection halfConnection in intersection.Edges)
                    {
                        if (halfConnection.ExtCurve != ExtCurve)
                        {
                            isExtendable = halfConnection.ExtCurve.IsExtendable;
                            if (isExtendable) break;
                        }
                    }
                }

                // The 3D tolerance is turned into a parameter tolerance at this parameter so all
                // comparisons below are done in curve-parameter units.
                var param = connectionOpt.Value.EndParam ?? connectionOpt.Value.ConnectionParam;
                var paramTol = ExtCurve.Curve.CalculateParamTolerance(param, tol3d);
                if (!isExtendable && ExtCurve.Curve.NaturalInterval.ContainsValue(param, paramTol) ||
                    isExtendable && ExtCurve.Curve.NaturalInterval.ContainsValueNotOnBoundary(param, paramTol))
                    Internal.Add(intersection);
                else if (DoubleCompare.LessOrEqual(param, ExtCurve.Curve.NaturalInterval.Min, paramTol))
                    AddOuter(intersection, param, true, paramTol);
                else if (DoubleCompare.GreaterOrEqual(param, ExtCurve.Curve.NaturalInterval.Max, paramTol))
                    AddOuter(intersection, param, false, paramTol);
            }

            /// <summary>
            /// True when a point equal to this intersection's point is among the current Internal,
            /// Left or Right entries. The comparison uses the == operator, not a tolerance.
            /// </summary>
            public bool AllowedConnection(CurvesIntersection intersection)
            {
                foreach (List<CurvesIntersection> intersections in new[] {Internal, Left, Right})
                {
                    foreach (CurvesIntersection intImterface in intersections)
                    {
                        if (intImterface.Point == intersection.Point)
                            return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Blocks only the outer side holding this intersection; internal intersections block
            /// nothing.
            /// </summary>
            public void BlockSide(CurvesIntersection intersection)
            {
                if (Left.Contains(intersection))
                    _leftBlocked = true;
                else if (Right.Contains(intersection))
                    _rightBlocked = true;
            }

            /// <summary>
            /// Yields the farther, rejected outer intersections, and only for sides that have been
            /// blocked.
            /// </summary>
            public IEnumerable<CurvesIntersection> NotAllowedIntersection()
            {
                if (_leftBlocked)
                {
                    foreach (var curve in NotAllowedLeft)
                        yield return curve;
                }

                if (_rightBlocked)
                {
                    foreach (var curve in NotAllowedRight)
                        yield return curve;
                }
            }

            /// <summary>
            /// Prepares the next filtering pass. Left and Right survive on blocked sides so the
            /// accepted nearest intersection stays recorded there.
            /// </summary>
            public void Clear()
            {
                if (!_leftBlocked)
                    Left.Clear();
                if (!_rightBlocked)
                    Right.Clear();
                NotAllowedLeft.Clear();
                NotAllowedRight.Clear();
                Internal.Clear();
            }

            /// <summary>
            /// Keeps the nearest outside intersection(s) by comparing with the first stored one. On
            /// the left, nearer means a larger parameter. For example, with -2 stored, -1 replaces
            /// it and -2 moves to NotAllowedLeft, while -3 goes straight to NotAllowedLeft. An
            /// equal parameter within tolerance joins the stored ones.
            /// </summary>
            private void AddOuter(CurvesIntersection intersection, double param, bool left, double paramTol)
            {
                if ((left && _leftBlocked) || (!left && _rightBlocked))
                    return;

                var outer            = left ? Left : Right;
                var notAllowedOuter = left ? NotAllowedLeft : NotAllowedRight;

                if (outer.Count == 0)
                {
                    outer.Add(intersection);
                    return;
                }

                var prevIntersection = outer[0];
                var connection       = prevIntersection.GetConnectionFromEdge(ExtCurve);
                if (connection == null)
                    return;

                var otherParam =
                    connection.Value.EndParam ?? connection.Value.ConnectionParam;

                if ((left && DoubleCompare.Less(param, otherParam, paramTol)) ||
                    (!left && DoubleCompare.Greater(param, otherParam, paramTol)))
                {
                    notAllowedOuter.Add(intersection);
                    return;
                }

                if (DoubleCompare.Equal(param, otherParam, paramTol))
                {
                    outer.Add(intersection);
                    return;
                }

                notAllowedOuter.AddRange(outer);
                outer.Clear();

                outer.Add(intersection);
            }
        }

        /// <summary>
        /// Repeats passes until a pass accepts nothing or nothing remains. An intersection is
        /// accepted only if every curve it touches still lists its point. Accepted ones block their
        /// sides and mark the farther rejects, and deferred ones are retried unless marked.
        /// </summary>
        private void FilterIntersection(List<CurvesIntersection> intersections, List<CurvesIntersection> filteredIntersections)
        {
            filteredIntersections.Clear();

            // The working list is seeded with the input intersections, so the first pass examines
            // all of them.
            using var _          = ObjectPool.CheckoutList(128, out List<CurvesIntersection>  intersectionsToProcess, intersections);
            using var dummy      = ObjectPool.CheckoutList(128, out List<CurvesIntersection>  nextIterInters);
            // Kept across passes so blocked sides and the nearest accepted intersections persist.
            var       edgeToInter = new Dictionary<ExtendableCurve, AllowedIntersections>();

            bool intersectionAdded = true;
            while (intersectionAdded && intersectionsToProcess.Count != 0)
            {
                intersectionAdded = false;

                // Fill only appends, so the records are reset before each pass.
                foreach ((ExtendableCurve extCurve, AllowedIntersections allowedIntersections) in edgeToInter)
                    allowedIntersections.Clear();
                FillAllowedIntersections(intersectionsToProcess, edgeToInter);


                nextIterInters.Clear();
                var notAllowed = new HashSet<CurvesIntersection>();
                foreach (CurvesIntersection intersection in intersectionsToProcess)
                {
                    var interForEdge = new List<AllowedIntersections>();
                    foreach (HalfConnection halfConnection in intersection.Edges)
                    {
                        if (edgeToInter.TryGetValue(halfConnection.ExtCurve, out var inter))
                            interForEdge.Add(inter);
                    }

                    if (interForEdge.Any(inter => inter.AllowedConnection(intersection) == false))
                    {
                        nextIterInters.Add(intersection);
                        continue;
                    }

                    // BlockSide must come first because NotAllowedIntersection yields only for
                    // blocked sides.
                    interForEdge.ForEach(inter => inter.BlockSide(intersection));
                    foreach (var inter in interForEdge)
                    {
                        foreach (var nonAllowedInter in inter.NotAllowedIntersection())
                            notAllowed.Add(nonAllowedInter);
                    }

                    filteredIntersections.Add(intersection);
                    intersectionAdded = true;
                }

                // Deferred intersections marked not allowed in this pass are dropped for good.
                intersectionsToProcess.Clear();
                foreach (CurvesIntersection intersection in nextIterInters)
                {
                    if (!notAllowed.Contains(intersection))
                        intersectionsToProcess.Add(intersection);
                }
            }
        }

        /// <summary>
        /// Adds each intersection to the record of every curve it touches, creating a record the
        /// first time a curve appears.
        /// </summary>
        private void FillAllowedIntersections(List<CurvesIntersection> remainedIntersections, Dictionary<ExtendableCurve, AllowedIntersections> edgeToIntersection)
        {
            foreach (CurvesIntersection intersection in remainedIntersections)
            {
                foreach (HalfConnection halfConnection in intersection.Edges)
                {
                    if (edgeToIntersection.TryGetValue(halfConnection.ExtCurve, out var allowedIntersections))
                    {
                        allowedIntersections.Add(intersection, _tol);
                    }
                    else
                    {
                        var interList = new AllowedIntersections(halfConnection.ExtCurve);
                        interList.Add(intersection, _tol);
                        edgeToIntersection.Add(halfConnection.ExtCurve, interList);
                    }
                }
            }
        }


        /// <summary>
        /// Intersects the possibly extended copies so extendable lines also meet curves beyond
        /// their ends. A solution is kept only if both half-connections can be created. The point
        /// is evaluated at the first connection's ConnectionParam, and the second point only when
        /// EndParam is set.
        /// </summary>
        private static void Intersect(ExtendableCurve edge, ExtendableCurve otherEdge,
                                      double? optOpeningSize, double tol, List<CurvesIntersection> intersections)
        {
            using var _          = GetExtendedCurve(edge, out IwCurve curve);
            using var dummy      = GetExtendedCurve(otherEdge, out IwCurve otherCurve);
            using var dummy2     = ObjectPool.CheckoutList(6, out List<IwSolution>  solutions);
            curve.GlobalCurveIntersect(curve.NaturalInterval, otherCurve, otherCurve.NaturalInterval, tol, solutions);

            foreach (IwSolution iwSolution in solutions)
            {
                HalfConnection? halfConnectionOpt = HalfConnection.Create(iwSolution, edge, true, curve, otherEdge, optOpeningSize, tol);
                HalfConnection? otherHalfConnection =
                    HalfConnection.Create(iwSolution, otherEdge, false, otherCurve, edge, optOpeningSize, tol);

                if (halfConnectionOpt != null && otherHalfConnection != null)
                {
                    IwVector3d? otherPoint = halfConnectionOpt.Value.EndParam == null
                                                      ? null
                                                      : (IwVector3d?)halfConnectionOpt.Value.ExtCurve.Curve.EvaluatePoint(halfConnectionOpt.Value.EndParam.Value);
                    intersections.Add(new CurvesIntersection(halfConnectionOpt.Value, otherHalfConnection.Value,
                                                             halfConnectionOpt.Value.ExtCurve.Curve.EvaluatePoint(halfConnectionOpt.Value.ConnectionParam),
                                                             otherPoint));
                }
            }
        }

        /// <summary>
        /// Non-extendable curves and non-lines are returned unchanged with a default checkout. An
        /// extendable line gets a pooled copy whose flagged ends are set to the fixed bounds
        /// -1234567 and 1234567; for example, [0, 10] with only ExtendMin becomes [-1234567, 10].
        /// The caller must dispose the checkout to return the copy.
        /// </summary>
        private static ManagedObjectPool.Checkout GetExtendedCurve(ExtendableCurve edge, out IwCurve curve)
        {
            if (edge.IsExtendable == false)
            {
                curve = edge.Curve;
                return default;
            }

            if (!(edge.Curve is IwLine line))
            {
                curve = edge.Curve;
                return default;
            }

            var min = edge.ExtendMin ? -1234567d : edge.Curve.NaturalInterval.Min;
            var max = edge.ExtendMax ? 1234567d : edge.Curve.NaturalInterval.Max;
            var interval = new IwExtent1d(min, max, false);

            var result = line.PooledCopy(out curve);
            curve.Trim(ref interval);

            return result;
        }

        /// <summary>
        /// Builds a chain of trimmed curve copies: the first is optionally reversed, and each later
        /// curve is reversed when its start does not meet the previous end within tol.
        /// </summary>
        private static List<IwCurve> ConvertFromIGEdges(EdgeLoop edgesLoop, double tol)
        {
            IwCurve last = null;

            var result       = new List<IwCurve>();
            var isFirstRound = true;
            foreach (IwEdge edge in edgesLoop.Edges)
            {
                var newCurve = edge.Curve.MakeTrimmedCopy(edge.Interval);
                edge.CopyNotification(newCurve);
                if (isFirstRound && edgesLoop.ReverseFirst)
                {
                    newCurve.ReverseParameterization();
                    isFirstRound = false;
                }

                result.Add(newCurve);
                if (last != null && !VectorCompare.Equal(newCurve.StartPoint, last.EndPoint, tol))
                    newCurve.ReverseParameterization();

                last = newCurve;
            }

            return result;
        }

        /// <summary>
        /// The set named vertsInside also gathers vertices found outside; it only marks vertices
        /// already handled. Edges are removed after both loops so the graph is not changed while it
        /// is being enumerated.
        /// </summary>
        private static void RemoveOutsideVertices(IntersectionGraph ig, List<IwEdge> outerLoop, double tol)
        {
            var edgesToRemove = new HashSet<IwEdge>();
            var vertsInside   = new HashSet<IwVertex>();
            foreach (IwEdge edge in outerLoop)
            {
                foreach (IwVertex vert in new[] {edge.StartVertex, edge.EndVertex})
                {
                    vertsInside.Add(vert);
                    foreach (IwEdge iwEdge in vert.EnumerateEdges())
                        edgesToRemove.Add(iwEdge);
                }
            }

            foreach (IwVertex vert in ig.Vertices())
            {
                if (vertsInside.Contains(vert)) continue;
                if (IsInside(outerLoop, vert.Point, tol)) continue;

                vertsInside.Add(vert);
                foreach (IwEdge iwEdge in vert.EnumerateEdges())
                    edgesToRemove.Add(iwEdge);
            }

            foreach (IwEdge iwEdge in edgesToRemove)
                ig.RemoveEdge(iwEdge);
        }

        /// <summary>
        /// Parity test. Consecutive hits with the same ray parameter count once, so hits at 0.5,
        /// 0.5 and 2.0 give 2 crossings (outside), while a single hit gives 1 (inside).
        /// </summary>
        private static bool IsInside(List<IwEdge> loop, IwVector3d point, double tol)
        {
            var first = RayTraceSomewhere(loop, point, null, tol);
            if (first == null)
            {
                IwAssert.Fails("cannot find good direction for ray trace");
                return false;
            }

            double? prevRayParam = null;
            int rayCounter = 0;
            foreach (var res in first)
            {
                if (prevRayParam == null)
                    rayCounter++;
                else if (!DoubleCompare.Equal(res.RayParam, prevRayParam.Value))
                    rayCounter++;
                prevRayParam = res.RayParam;
            }

            return rayCounter % 2 == 1;
        }

        /// <summary>
        /// Tries a loop through each edge hit by a ray from uvPoint and returns the first one that
        /// contains uvPoint; returns null if the ray fails or no loop encloses the point.
        /// </summary>
        private static EdgeLoop FindOuterLoop(IntersectionGraph ig, IwVector3d uvPoint, double tol)
        {
            var first = RayTraceSomewhere(ig.Edges(), uvPoint, null, tol);
            if (first == null)
            {
                IwAssert.Fails("cannot find valid ray");
                return null;
            }

            foreach (var res in first)
            {
                var curLoop = FindLoop(res.Edge, res.CurveParam, uvPoint, true);
                if (curLoop != null && IsInside(curLoop.Edges, uvPoint, tol))
                    return curLoop;
            }

            return null;
        }

        /// <summary>
        /// Tangent of the edge at the given vertex, pointing away from it. The parameter is
        /// normalized to 0 at the start vertex and 1 at the end, and it is negated at the end
        /// vertex.
        /// </summary>
        private static IwVector3d Direction(IwEdge edge, IwVertex vertex)
        {
            IwExtent1d edgeInterval = edge.Interval;
            var        curParam     = ((edge.StartVertex != vertex) ? edgeInterval.Max : edgeInterval.Min);
            var        normalizedParam = (curParam - edgeInterval.Min) / edgeInterval.Length;
            var        direction    = IGUtils.Evaluate1st(edge, normalizedParam).Item2;
            if (edge.EndVertex == vertex)
                direction = -direction;
            return direction;
        }

        /// <summary>
        /// Turns the unsigned angle in [0, π] into a clockwise angle in [0, 2π) using the Z sign of
        /// the cross product. For example, X to Y is π/2 with +Z cross, giving 3π/2.
        /// </summary>
        private static double CWAngleBetween(IwVector3d first, IwVector3d second)
        {
            var result = first.AngleBetweenInRadians(second);
            var cross  = first.CrossProduct(second);
            if (cross.Dot(IwVector3d.UnitZ) > 0)
                result = 2 * Math.PI - result;

            return result;
        }

        /// <summary>
        /// Maps each vertex to a graph index and collects edges in a set so each edge is added
        /// once, with weight 1 and the IwEdge as its attribute. Returns null if a vertex cannot be
        /// added or an edge endpoint has no index.
        /// </summary>
        private static UndirectedGraph<IwVertex, IwEdge> ConvertToGraph(IntersectionGraph ig)
        {
            var result            = new UndirectedGraph<IwVertex, IwEdge>();
            var vertToGraphVertex = new Dictionary<IwVertex, int>();
            var processedIGEdges  = new HashSet<IwEdge>();

            foreach (IwVertex vert in ig.Vertices())
            {
                int? graphVertexOpt        = result.AddVertex(vert);
                if (graphVertexOpt == null) return null;

                vertToGraphVertex.Add(vert, graphVertexOpt.Value);
                foreach (IwEdge edge in vert.EnumerateEdges())
                    processedIGEdges.Add(edge);
            }

            foreach (IwEdge edge in processedIGEdges)
            {
                if (!vertToGraphVertex.TryGetValue(edge.StartVertex, out int startIdx)) return null;
                if (!vertToGraphVertex.TryGetValue(edge.EndVertex, out int endIdx)) return null;

                result.AddEdge(startIdx, endIdx, 1, edge);
            }

            return result;
        }

        /// <summary>
        /// Looks for one loop per connected component of what remains; components yielding no loop
        /// are skipped.
        /// </summary>
        private static List<EdgeLoop> FindInnerLoops(IntersectionGraph ig, IwVector3d uvPoint, double tol)
        {
            var innerLoops = new List<EdgeLoop>();
            var graph = ConvertToGraph(ig);
            var groups = graph.GetConnectivityComponentsEdges();
            foreach (var group in groups)
            {
                var edges = group.Select(edge => edge.Attribute)
                                 .ToList();

                var currInnerLoop = FindOuterLoopFromComponent(edges, uvPoint, tol);
                if (currInnerLoop != null)
                    innerLoops.Add(currInnerLoop);
            }

            return innerLoops;
        }

        /// <summary>
        /// Removes leaf edges, so edges with a free end cannot take part in loops. The filtered
        /// edges are copied into a list before removal so the graph is not changed while it is
        /// being enumerated.
        /// </summary>
        private static IntersectionGraph PrepareIG(List<IwCurve> curves, double tol, FilterEdge filter)
        {
            var igCreator     = new IntersectionGraphCreator();
            var frameBrep     = igCreator.CreateFrame(curves, tol);
            var ig            = igCreator.CreateIntersectionGraph(frameBrep);
            ig.RemoveLeafEdges();
            if (filter != null)
            {
                foreach (var edge in ig.Edges().Where(edge => filter(edge)).ToList())
                    ig.RemoveEdge(edge);
            }

            return ig;
        }

        private readonly List<ExtendableCurve> _edges;
        /// <summary>
        /// Passed unchanged to HalfConnection.Create for every intersection solution.
        /// </summary>
        private readonly double?               _optOpeningSize;
        private readonly double                _tol;
        private readonly FilterEdge            _filter;
    }
}
