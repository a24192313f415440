using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;

namespace OblaVio.Booleans
{
    public partial class PolyBrepSlicer
    {
        // Cut segments (pairs of on-plane vertices, in the direction the face that holds the edge
        // runs along it) seen from one side of the plane only, waiting for the face on the other
        // side. They belong to one SliceImpl call: the list of new edges of that call owns them.
        private readonly Dictionary<(IwPolyVertex Start, IwPolyVertex End), (IwPolyEdge Edge, bool IsBelow)> _openCutSegments = new();
        private object? _openCutSegmentsOwner;

        /// <summary>
        /// Slices one poly face by the plane. Edges that cross the plane are split at the plane (in
        /// every face sharing them), the face is replaced by its pieces above and below the plane
        /// (cut along the plane, holes going with the piece they lie in), and the pieces go to
        /// <paramref name="facesAboveSlice"/> or <paramref name="facesBelowSlice"/>. A face that only
        /// touches the plane stays as it is and goes to its side.
        /// Every edge lying on the plane that has a face below on one side and a face above on the
        /// other (the cut edges, bounding the section of the solid) is entered once in
        /// <paramref name="newEdges"/>, radially linked with its partner, oriented so that the uses
        /// run counterclockwise about the normal around the section, as the cap faces need. Both
        /// edges of such a pair go to <paramref name="closedEdges"/>.
        /// </summary>
        private void SliceFace(
            IwPolyFace face,
            IwVector3d origin,
            IwVector3d normal,
            List<(IwPolyEdge edge, IwOrientationType flip)> newEdges,
            HashSet<IwPolyEdge> closedEdges,
            List<IwPolyFace> facesBelowSlice,
            List<IwPolyFace> facesAboveSlice)
        {
            if (!ReferenceEquals(_openCutSegmentsOwner, newEdges))
            {
                _openCutSegments.Clear();
                _openCutSegmentsOwner = newEdges;
            }

            var unitNormal = normal;
            unitNormal.Unitize();
            var splitVertices = new HashSet<IwPolyVertex>();
            int Side(IwPolyVertex v)
            {
                if (splitVertices.Contains(v))
                    return 0;
                double d = (v.Point - origin).Dot(unitNormal);
                return d > _tolerance ? 1 : d < -_tolerance ? -1 : 0;
            }

            // 1. Edges going from one side to the other get a vertex on the plane.
            var crossingEdges = new List<IwPolyEdge>();
            foreach (var loop in face.EnumerateLoops())
            {
                if (loop.IsVertexLoop())
                    continue;
                foreach (var edge in loop.EnumerateEdges())
                {
                    if (Side(edge.StartVertex) * Side(edge.EndVertex) < 0)
                        crossingEdges.Add(edge);
                }
            }
            foreach (var edge in crossingEdges)
            {
                var start = edge.StartVertex.Point;
                var end = edge.EndVertex.Point;
                double d0 = (start - origin).Dot(unitNormal);
                double d1 = (end - origin).Dot(unitNormal);
                double t = d0 / (d0 - d1);
                splitVertices.Add(SplitEdgeAtPoint(edge, start + t * (end - start)));
            }

            // 2. The loops as vertex rings.
            var loops = new List<List<IwPolyVertex>>();
            foreach (var loop in face.EnumerateLoops())
            {
                if (loop.IsVertexLoop())
                    continue;
                var ring = loop.EnumerateEdges().Select(e => e.StartVertex).ToList();
                if (ring.Count > 0)
                    loops.Add(ring);
            }

            bool hasAbove = loops.Any(l => l.Any(v => Side(v) > 0));
            bool hasBelow = loops.Any(l => l.Any(v => Side(v) < 0));
            if (!hasAbove || !hasBelow)
            {
                // Touching (or lying in) the plane: the face keeps its shape. One lying in the plane
                // belongs to the side its normal points away from.
                bool isBelow = hasBelow || (!hasAbove && face.GetNormal().Dot(unitNormal) > 0);
                (isBelow ? facesBelowSlice : facesAboveSlice).Add(face);
                if (hasAbove || hasBelow)
                    RecordCutEdges(face, isBelow, Side, newEdges, closedEdges);
                return;
            }

            // 3. A 2-d frame in the face's plane, right-handed about the face normal.
            var faceNormal = face.GetNormal();
            faceNormal.MakeUnitOrthoVectors(null, out var fz, out var fx, out var fy);
            IwVector2d To2d(IwPolyVertex v)
            {
                var d = v.Point - origin;
                return new IwVector2d(d.Dot(fx), d.Dot(fy));
            }

            var loops2d = loops.Select(l => l.Select(To2d).ToArray()).ToList();
            bool IsInsideFace(IwVector2d p)
            {
                if (Misc.CheckPointInPolygon(p, loops2d[0], 1e-10, out _, out _) != PointPolygonRelation.Inside)
                    return false;
                for (int i = 1; i < loops2d.Count; i++)
                {
                    if (Misc.CheckPointInPolygon(p, loops2d[i], 1e-10, out _, out _) != PointPolygonRelation.Outside)
                        return false;
                }
                return true;
            }

            // 4. The chords: pieces of the line (plane ∩ face plane) between consecutive on-plane
            // vertices that run through the inside of the face and are no edge of it.
            var lineDirection = unitNormal.CrossProduct(fz);
            lineDirection.Unitize();
            var boundaryPairs = new HashSet<(IwPolyVertex, IwPolyVertex)>();
            foreach (var ring in loops)
            {
                for (int i = 0; i < ring.Count; i++)
                {
                    var a = ring[i];
                    var b = ring[(i + 1) % ring.Count];
                    boundaryPairs.Add((a, b));
                    boundaryPairs.Add((b, a));
                }
            }
            var linePoints = loops.SelectMany(l => l).Where(v => Side(v) == 0).Distinct()
                .OrderBy(v => (v.Point - origin).Dot(lineDirection)).ToList();
            var chords = new List<(IwPolyVertex, IwPolyVertex)>();
            for (int i = 0; i + 1 < linePoints.Count; i++)
            {
                var a = linePoints[i];
                var b = linePoints[i + 1];
                if (boundaryPairs.Contains((a, b)))
                    continue;
                if (a.Point.DistanceBetween(b.Point) <= _tolerance)
                    continue;
                var pa = To2d(a);
                var pb = To2d(b);
                if (IsInsideFace(new IwVector2d(0.5 * (pa.x + pb.x), 0.5 * (pa.y + pb.y))))
                    chords.Add((a, b));
            }

            // 5. The pieces: the face boundary (as the loops run, inside on the left) and both
            // directions of every chord form a planar graph whose faces are traced with the inside
            // on the left, turning as sharply left as possible at every vertex.
            var darts = new List<(IwPolyVertex From, IwPolyVertex To)>();
            foreach (var ring in loops)
                for (int i = 0; i < ring.Count; i++)
                    darts.Add((ring[i], ring[(i + 1) % ring.Count]));
            foreach (var (a, b) in chords)
            {
                darts.Add((a, b));
                darts.Add((b, a));
            }
            var outgoing = new Dictionary<IwPolyVertex, List<int>>();
            for (int i = 0; i < darts.Count; i++)
            {
                if (!outgoing.TryGetValue(darts[i].From, out var list))
                    outgoing[darts[i].From] = list = new List<int>();
                list.Add(i);
            }

            int NextDart(int current)
            {
                var (from, to) = darts[current];
                var back = To2d(from) - To2d(to);
                int best = -1;
                double bestAngle = double.MaxValue;
                foreach (var candidate in outgoing[to])
                {
                    var direction = To2d(darts[candidate].To) - To2d(to);
                    // Clockwise angle from the way back to the candidate; going straight back
                    // comes last.
                    double ccw = Math.Atan2(back.x * direction.y - back.y * direction.x, back.x * direction.x + back.y * direction.y);
                    double cw = ccw <= 0.0 ? -ccw : 2.0 * Math.PI - ccw;
                    if (cw < 1e-12)
                        cw = 2.0 * Math.PI;
                    if (cw < bestAngle)
                    {
                        bestAngle = cw;
                        best = candidate;
                    }
                }
                return best;
            }

            var used = new bool[darts.Count];
            var cycles = new List<List<IwPolyVertex>>();
            for (int startDart = 0; startDart < darts.Count; startDart++)
            {
                if (used[startDart])
                    continue;
                var cycle = new List<IwPolyVertex>();
                int dart = startDart;
                do
                {
                    if (dart < 0 || used[dart])
                        throw new Exception("PolyBrepSlicer: Cannot trace the pieces of a sliced face");
                    used[dart] = true;
                    cycle.Add(darts[dart].From);
                    dart = NextDart(dart);
                } while (dart != startDart);
                cycles.Add(cycle);
            }

            // 6. Counterclockwise cycles are the outlines of the pieces, clockwise ones holes that
            // no chord reached; a hole goes to the smallest outline around it.
            var outlines = new List<(List<IwPolyVertex> Ring, IwVector2d[] Polygon, double Area, List<List<IwPolyVertex>> Holes)>();
            var holes = new List<List<IwPolyVertex>>();
            foreach (var cycle in cycles)
            {
                var polygon = cycle.Select(To2d).ToArray();
                double area = Misc.GetSignedPolygonArea(polygon);
                if (area > 0.0)
                    outlines.Add((cycle, polygon, area, new List<List<IwPolyVertex>>()));
                else if (area < 0.0)
                    holes.Add(cycle);
            }
            outlines.Sort((a, b) => a.Area.CompareTo(b.Area));
            foreach (var hole in holes)
            {
                foreach (var outline in outlines)
                {
                    var relation = PointPolygonRelation.OnEdge;
                    for (int j = 0; j < hole.Count && relation is PointPolygonRelation.OnEdge or PointPolygonRelation.OnVertex; j++)
                        relation = Misc.CheckPointInPolygon(To2d(hole[j]), outline.Polygon, 1e-10, out _, out _);
                    if (relation == PointPolygonRelation.Inside)
                    {
                        outline.Holes.Add(hole);
                        break;
                    }
                }
            }

            // 7. The pieces replace the face.
            var brep = face.PolyBrep;
            var shell = face.PolyShell;
            var pieces = new List<(IwPolyFace Face, bool IsBelow)>();
            foreach (var outline in outlines)
            {
                int side = 0;
                foreach (var v in outline.Ring.Concat(outline.Holes.SelectMany(h => h)))
                {
                    side = Side(v);
                    if (side != 0)
                        break;
                }
                if (side == 0)
                {
                    // Only on-plane vertices: the side of the piece is the one of its middle.
                    var mid = IwVector3d.Zero;
                    foreach (var v in outline.Ring)
                        mid = mid + v.Point;
                    mid = (1.0 / outline.Ring.Count) * mid;
                    side = (mid - origin).Dot(unitNormal) > 0.0 ? 1 : -1;
                }

                var piece = brep.CreatePolyface(shell, outline.Ring);
                foreach (var hole in outline.Holes)
                    brep.CreatePolyfaceInnerLoop(piece, hole);
                face.CopyNotification(piece);
                pieces.Add((piece, side < 0));
            }
            brep.DeletePolyFace(face, false, true, false);

            foreach (var (piece, isBelow) in pieces)
            {
                (isBelow ? facesBelowSlice : facesAboveSlice).Add(piece);
                RecordCutEdges(piece, isBelow, Side, newEdges, closedEdges);
            }
        }

        /// <summary>
        /// Enters the edges of a face (on the given side of the plane) that lie on the plane as cut
        /// edges once the face on the other side of the same segment has been seen, and remembers
        /// the others until then.
        /// </summary>
        private void RecordCutEdges(
            IwPolyFace face,
            bool isBelow,
            Func<IwPolyVertex, int> side,
            List<(IwPolyEdge edge, IwOrientationType flip)> newEdges,
            HashSet<IwPolyEdge> closedEdges)
        {
            foreach (var edge in face.EnumerateEdges())
            {
                var start = edge.StartVertex;
                var end = edge.EndVertex;
                if (start == end || side(start) != 0 || side(end) != 0 || closedEdges.Contains(edge))
                    continue;

                // The face on the other side runs along the segment the other way.
                if (_openCutSegments.TryGetValue((end, start), out var partner))
                {
                    // Two faces on the same side meeting on the plane (a ridge touching it) bound
                    // no section.
                    if (partner.IsBelow == isBelow)
                        continue;
                    _openCutSegments.Remove((end, start));
                    if (edge.Radial != partner.Edge && edge.Radial == null && partner.Edge.Radial == null)
                    {
                        edge.m_pNextRadialE = partner.Edge;
                        edge.m_pLastRadialE = partner.Edge;
                        partner.Edge.m_pNextRadialE = edge;
                        partner.Edge.m_pLastRadialE = edge;
                    }
                    // The cap of the part below faces along the normal: it runs along a segment
                    // against the face below it and with the face above it.
                    newEdges.Add((edge, isBelow ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation));
                    closedEdges.Add(edge);
                    closedEdges.Add(partner.Edge);
                }
                else
                {
                    _openCutSegments[(start, end)] = (edge, isBelow);
                }
            }
        }
    }

    public static partial class PolyBrepSlicerUtils
    {
        /// <summary>
        /// Where a set of vertices lies relative to the plane (origin, normal): Above or Below when
        /// all are on that side farther than the tolerance, that side together with its touching
        /// flag (e.g. Below | BelowTouchesPlane) when the others lie on the plane, Intersects when
        /// there are vertices on both sides, Unknown when there is none or all lie on the plane.
        /// Without a tolerance each vertex's own tolerance is used.
        /// </summary>
        public static PositionRelativeToPlane GetVertexCloudPlanePosition(IEnumerable<IwPolyVertex> vertices,
            in IwVector3d origin, in IwVector3d normal, double? tolerance = null)
        {
            Classify(vertices, origin, normal, tolerance, out bool above, out bool below, out bool on);
            if (above && below)
                return PositionRelativeToPlane.Intersects;
            if (above)
                return on ? PositionRelativeToPlane.Above | PositionRelativeToPlane.AboveTouchesPlane : PositionRelativeToPlane.Above;
            if (below)
                return on ? PositionRelativeToPlane.Below | PositionRelativeToPlane.BelowTouchesPlane : PositionRelativeToPlane.Below;
            return PositionRelativeToPlane.Unknown;
        }

        /// <summary>
        /// Where a poly face lies relative to the plane: Above or Below when all its vertices are
        /// on that side, AboveTouchesPlane or BelowTouchesPlane (alone) when some of them lie on the
        /// plane, Intersects when it has vertices on both sides or lies in the plane (it then has
        /// to be sliced or sorted by its normal), Unknown for a face without vertices.
        /// </summary>
        public static PositionRelativeToPlane GetPolyFacePlanePosition(IwPolyFace face,
            in IwVector3d origin, in IwVector3d normal, double? tolerance = null)
        {
            Classify(face.EnumerateVertices(), origin, normal, tolerance, out bool above, out bool below, out bool on);
            if (above && below)
                return PositionRelativeToPlane.Intersects;
            if (above)
                return on ? PositionRelativeToPlane.AboveTouchesPlane : PositionRelativeToPlane.Above;
            if (below)
                return on ? PositionRelativeToPlane.BelowTouchesPlane : PositionRelativeToPlane.Below;
            return on ? PositionRelativeToPlane.Intersects : PositionRelativeToPlane.Unknown;
        }

        private static void Classify(IEnumerable<IwPolyVertex> vertices, IwVector3d origin, IwVector3d normal,
            double? tolerance, out bool above, out bool below, out bool on)
        {
            above = below = on = false;
            var unitNormal = normal;
            unitNormal.Unitize();
            foreach (var vertex in vertices)
            {
                double tol = tolerance ?? vertex.Tolerance;
                double d = (vertex.Point - origin).Dot(unitNormal);
                if (d > tol)
                    above = true;
                else if (d < -tol)
                    below = true;
                else
                    on = true;
            }
        }
    }
}
