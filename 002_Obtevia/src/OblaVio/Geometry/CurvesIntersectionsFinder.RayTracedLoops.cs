using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio.MathUtilities;

namespace OblaVio.Geometry
{
    public partial class CurvesIntersectionsFinder
    {
        // Directions tried for a ray before giving up.
        private const int RayAttempts = 32;

        /// <summary>
        /// Casts a ray in the xy plane from the point and gives its crossings with the edges,
        /// nearest first. A direction whose ray passes within the tolerance of an edge end,
        /// touches an edge tangentially or runs along one would make the crossings ambiguous, so
        /// other directions are tried (the given one first, then directions turning by the golden
        /// angle). Null when no clean direction is found.
        /// </summary>
        private static List<RayTraceResult> RayTraceSomewhere(IEnumerable<IwEdge> edges, IwVector3d point, IwVector3d? direction, double tol)
        {
            var edgeList = edges.ToList();
            if (edgeList.Count == 0)
                return new List<RayTraceResult>();

            // Long enough to leave every edge behind.
            double reach = 1.0;
            foreach (var edge in edgeList)
            {
                var box = edge.Curve.CalculateBoundingBox(edge.Interval);
                if (!box.HasValue)
                    continue;
                reach = Math.Max(reach, Math.Max(box.Value.Min.DistanceBetween(point), box.Value.Max.DistanceBetween(point)));
            }
            reach *= 2.0;

            double angle = 0.3141592653589793;
            for (int attempt = 0; attempt < RayAttempts; attempt++)
            {
                IwVector3d rayDirection;
                if (attempt == 0 && direction.HasValue && direction.Value.Length() > 1e-12)
                {
                    rayDirection = direction.Value;
                    rayDirection.Unitize();
                }
                else
                {
                    rayDirection = new IwVector3d(Math.Cos(angle), Math.Sin(angle), 0.0);
                    angle += 2.399963229728653;
                }

                var hits = TraceRay(edgeList, point, rayDirection, reach, tol);
                if (hits is not null)
                    return hits;
            }
            return null;
        }

        // The crossings of one ray with the edges, or null when the ray is not clean.
        private static List<RayTraceResult> TraceRay(List<IwEdge> edges, IwVector3d point, IwVector3d direction, double reach, double tol)
        {
            var ray = new IwLine(point, direction, new IwExtent1d(0.0, reach), 1.0, 3);
            var hits = new List<RayTraceResult>();
            using var _ = ObjectPool.CheckoutList(8, out List<IwSolution> solutions);
            foreach (var edge in edges)
            {
                solutions.Clear();
                edge.Curve.GlobalCurveIntersect(edge.Interval, ray, ray.NaturalInterval, tol, solutions);
                foreach (var solution in solutions)
                {
                    if (solution.m_eSolutionType != IwSolutionType.SingleValue)
                        return null;
                    double curveParam = solution.m_vStart[0];
                    double rayParam = solution.m_vStart[1];
                    var hit = edge.Curve.EvaluatePoint(curveParam);
                    // Through an edge end, the crossing would be counted once per edge there.
                    if (hit.DistanceBetween(edge.StartVertex.Point) <= tol || hit.DistanceBetween(edge.EndVertex.Point) <= tol)
                        return null;
                    edge.Curve.Evaluate1st(curveParam, true, out IwVector3d _, out IwVector3d tangent);
                    if (tangent.Length() < 1e-12 || Math.Abs(tangent.CrossProduct(direction).z) <= 1e-6 * tangent.Length())
                        return null;
                    if (rayParam < -tol)
                        continue;
                    hits.Add(new RayTraceResult(edge, curveParam, rayParam));
                }
            }
            hits.Sort((a, b) => a.RayParam.CompareTo(b.RayParam));
            return hits;
        }

        /// <summary>
        /// Walks the face of the planar edge graph that lies beside the edge at the parameter: the
        /// walk runs along the edge so that the point is on its left (or right, when
        /// <paramref name="pointOnLeft"/> is false) and at every vertex turns as sharply as
        /// possible to that side, until it is back on the first edge. Null at a dead end or when
        /// the walk does not close.
        /// </summary>
        private static EdgeLoop FindLoop(IwEdge startEdge, double curveParam, IwVector3d point, bool pointOnLeft)
        {
            startEdge.Curve.Evaluate1st(curveParam, true, out IwVector3d onEdge, out IwVector3d tangent);
            double side = tangent.CrossProduct(point - onEdge).z;
            // Forward along the edge keeps the point on the wanted side.
            bool forward = (side > 0.0) == pointOnLeft;

            var edges = new List<IwEdge>();
            var visited = new HashSet<(IwEdge, bool)>();
            var edge = startEdge;
            bool edgeForward = forward;
            while (true)
            {
                if (!visited.Add((edge, edgeForward)))
                    return null;
                edges.Add(edge);
                var arrival = edgeForward ? edge.EndVertex : edge.StartVertex;
                var back = Direction(edge, arrival);

                IwEdge next = null;
                bool nextForward = true;
                double best = double.MaxValue;
                foreach (var candidate in arrival.EnumerateEdges())
                {
                    bool candidateForward = candidate.StartVertex == arrival;
                    if (candidate == edge && candidateForward != edgeForward)
                        continue;
                    // Face on the left: the first edge clockwise from the way back; on the right:
                    // the first one counterclockwise.
                    double cw = CWAngleBetween(back, Direction(candidate, arrival));
                    double turn = pointOnLeft ? cw : (cw <= 0.0 ? 0.0 : 2.0 * Math.PI - cw);
                    if (turn <= 1e-12)
                        turn = 2.0 * Math.PI;
                    if (turn < best)
                    {
                        best = turn;
                        next = candidate;
                        nextForward = candidateForward;
                    }
                    // A closed edge (start = end) may also run backwards from here.
                    if (candidate.StartVertex == candidate.EndVertex && candidate != edge)
                    {
                        var reversedDirection = -Direction(candidate, arrival);
                        double cw2 = CWAngleBetween(back, reversedDirection);
                        double turn2 = pointOnLeft ? cw2 : (cw2 <= 0.0 ? 0.0 : 2.0 * Math.PI - cw2);
                        if (turn2 > 1e-12 && turn2 < best)
                        {
                            best = turn2;
                            next = candidate;
                            nextForward = false;
                        }
                    }
                }
                if (next is null)
                    return null;
                if (next == startEdge && nextForward == forward)
                    return new EdgeLoop(edges, !forward);
                edge = next;
                edgeForward = nextForward;
            }
        }

        /// <summary>
        /// The loop of one connected part of the graph around the point: found like the outer
        /// loop, from the part's edges hit by a ray from the point; null when none of them
        /// encloses it.
        /// </summary>
        private static EdgeLoop FindOuterLoopFromComponent(List<IwEdge> edges, IwVector3d uvPoint, double tol)
        {
            var hits = RayTraceSomewhere(edges, uvPoint, null, tol);
            if (hits is null || hits.Count == 0)
                return null;
            foreach (var hit in hits)
            {
                var loop = FindLoop(hit.Edge, hit.CurveParam, uvPoint, true);
                if (loop != null && IsInside(loop.Edges, uvPoint, tol))
                    return loop;
            }
            return null;
        }
    }
}
