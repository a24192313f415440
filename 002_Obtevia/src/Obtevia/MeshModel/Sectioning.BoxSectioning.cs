using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;

namespace Obtevia.MeshModel
{
    using static Discretizer;

    public static partial class Sectioning
    {
        /// <summary>
        /// How one plane splits an axis-aligned box: the smallest and largest plane offset over
        /// the box corners decide it. The corners with the extreme offsets are the ones picking,
        /// per axis, the bound that the normal's sign favours.
        /// </summary>
        private static ESectionResult ClassifyBox(in Vector3Bounds box, in SectionPlane plane)
        {
            Vector3Double n = plane.Normal;
            double minOffset = (n.X >= 0 ? n.X * box.MinX : n.X * box.MaxX)
                             + (n.Y >= 0 ? n.Y * box.MinY : n.Y * box.MaxY)
                             + (n.Z >= 0 ? n.Z * box.MinZ : n.Z * box.MaxZ)
                             - plane.Position;
            double maxOffset = (n.X >= 0 ? n.X * box.MaxX : n.X * box.MinX)
                             + (n.Y >= 0 ? n.Y * box.MaxY : n.Y * box.MinY)
                             + (n.Z >= 0 ? n.Z * box.MaxZ : n.Z * box.MinZ)
                             - plane.Position;

            // Every corner sectioned away: nothing of the box remains. No corner sectioned: the
            // plane does not touch what is kept.
            if (SectionPlane.Section(minOffset)) return ESectionResult.eDiscard;
            if (!SectionPlane.Section(maxOffset)) return ESectionResult.eKeep;
            return ESectionResult.eCut;
        }

        private static (ESectionResult, SectionPlanes) BoxSectioningOne(in Vector3Bounds box, in SectionPlanes planes)
        {
            // An empty box has nothing to cut; it is kept as it is.
            if (box.IsEmpty) return (ESectionResult.eKeep, SectionPlanes.Empty);

            SectionPlane plane = planes.Min();
            return ClassifyBox(in box, in plane) switch
            {
                ESectionResult.eDiscard => (ESectionResult.eDiscard, SectionPlanes.Empty),
                ESectionResult.eCut => (ESectionResult.eCut, planes),
                _ => (ESectionResult.eKeep, SectionPlanes.Empty)
            };
        }

        /// <summary>
        /// The box is discarded as soon as one plane cuts it away completely; otherwise the
        /// planes that cross it are the ones that still need sectioning.
        /// </summary>
        private static (ESectionResult, SectionPlanes) BoxSectioningMultiple(in Vector3Bounds box, in SectionPlanes planes)
        {
            if (box.IsEmpty) return (ESectionResult.eKeep, SectionPlanes.Empty);

            List<SectionPlane> cutting = new();
            foreach (SectionPlane plane in planes.GetPlanes)
            {
                switch (ClassifyBox(in box, in plane))
                {
                    case ESectionResult.eDiscard:
                        return (ESectionResult.eDiscard, SectionPlanes.Empty);
                    case ESectionResult.eCut:
                        cutting.Add(plane);
                        break;
                }
            }

            if (cutting.Count == 0) return (ESectionResult.eKeep, SectionPlanes.Empty);
            return (ESectionResult.eCut, cutting.Count == planes.Count ? planes : new SectionPlanes(cutting));
        }

        private static partial class Interference
        {
            public partial struct Extra
            {
                /// <summary>
                /// Two extras are the same junction when they split the same edge at the same
                /// point.
                /// </summary>
                public bool Equals(Extra other) => Index == other.Index && Point.Equals(other.Point);

                public override bool Equals(object obj) => obj is Extra other && Equals(other);

                public override int GetHashCode() => HashCode.Combine(Index, Point);

                /// <summary>
                /// By edge, then by position along the edge from its start, which is the order in
                /// which the points are inserted after the edge's start vertex.
                /// </summary>
                public int CompareTo(Extra other)
                {
                    if (Index != other.Index) return Index.CompareTo(other.Index);
                    return EdgePosition.CompareTo(other.EdgePosition);
                }
            }
        }

        private static partial class EarClipping
        {
            /// <summary>
            /// Triangulates one counter-clockwise loop by clipping ears. A vertex is an ear when
            /// its corner is convex and no other vertex of the loop lies in the corner's triangle
            /// (vertices that coincide with a corner, as the two ends of a hole bridge do, are not
            /// counted). Collinear vertices are unlinked without a triangle. Fails when a full
            /// turn around the loop finds no ear, which happens for loops that are not simple.
            /// </summary>
            public static Result Run(List<Vector2<uint>> points, in LidPart part, in Material material, List<RealNumVertexMaterialTriangle> triangles)
            {
                int count = points.Count;
                if (count < 3) return Result.Success;

                ObjectPooling.Get(out List<Vertex> loop);
                if (loop.Capacity < count) loop.Capacity = count;
                for (int i = 0; i < count; i++)
                {
                    loop.Add(new Vertex(points[i], (i + count - 1) % count, (i + 1) % count));
                }

                Result result = Result.Success;
                int remaining = count;
                int current = 0;
                int stepsWithoutEar = 0;

                while (remaining > 3)
                {
                    Vertex vertex = loop[current];

                    if (vertex.LinearlyErasable(loop))
                    {
                        int prev = vertex.Prev;
                        Unlink(loop, current);
                        remaining--;
                        current = prev;
                        stepsWithoutEar = 0;
                        continue;
                    }

                    if (IsEar(loop, current))
                    {
                        triangles.Add(vertex.ToTriangle(loop, material, in part.Projector, in part.Discretizer));
                        int prev = vertex.Prev;
                        Unlink(loop, current);
                        remaining--;
                        // The neighbour before the ear is looked at again, since its corner
                        // changed.
                        current = prev;
                        stepsWithoutEar = 0;
                        continue;
                    }

                    current = vertex.Next;
                    if (++stepsWithoutEar > remaining)
                    {
                        result = Result.Fail;
                        break;
                    }
                }

                if (result == Result.Success && remaining == 3)
                {
                    Vertex last = loop[current];
                    if (last.Convex(loop)) triangles.Add(last.ToTriangle(loop, material, in part.Projector, in part.Discretizer));
                }

                ObjectPooling.Return(loop);
                return result;
            }

            private static void Unlink(List<Vertex> loop, int index)
            {
                Vertex vertex = loop[index];
                Vertex prev = loop[vertex.Prev];
                Vertex next = loop[vertex.Next];
                loop[vertex.Prev] = new Vertex(prev.Point, prev.Prev, vertex.Next);
                loop[vertex.Next] = new Vertex(next.Point, vertex.Prev, next.Next);
            }

            private static bool IsEar(List<Vertex> loop, int index)
            {
                Vertex vertex = loop[index];
                if (!vertex.Convex(loop)) return false;

                Vector2<uint> a = loop[vertex.Prev].Point;
                Vector2<uint> b = vertex.Point;
                Vector2<uint> c = loop[vertex.Next].Point;

                // Every other linked vertex, from the one after next up to the one before prev.
                int other = loop[vertex.Next].Next;
                while (other != vertex.Prev)
                {
                    Vector2<uint> q = loop[other].Point;
                    if (!q.Equals(a) && !q.Equals(b) && !q.Equals(c)
                        && IntegerGeometry.InsideOrOnEdgeButNotOnVertex(in a, in b, in c, in q))
                    {
                        return false;
                    }
                    other = loop[other].Next;
                }

                return true;
            }
        }

        private partial struct EdgeCollector
        {
            /// <summary>
            /// Adds the segment a-b where a triangle with (unnormalised) normal n meets the plane.
            /// The segment is oriented so that the lid, seen from the plane normal's side, has
            /// its interior on the left: the interior lies away from the triangle's outward
            /// normal. Triangles that stand for two coincident faces add it twice.
            /// </summary>
            public void Insert(in Vector3Double n, in Vector3Double a, in Vector3Double b, int multiplicity)
            {
                Vector3Double direction = b - a;
                Vector3Double left = Vector3Double.Cross(_projector.Clip.Normal, direction);
                bool reverse = Vector3Double.Dot(left, n) > 0;

                Vector2Double pa = _projector.ToPlane(reverse ? b : a);
                Vector2Double pb = _projector.ToPlane(reverse ? a : b);
                if (pa.X == pb.X && pa.Y == pb.Y) return;

                int ia = GetPointIndex(in pa);
                int ib = GetPointIndex(in pb);
                for (int i = 0; i < multiplicity; i++)
                {
                    _edges.Add((ia, ib));
                }
            }

            /// <summary>
            /// Splits the collected edges into lid parts that can be triangulated on their own:
            /// edges joined through points belong together, and so do parts whose bounds overlap
            /// (a hole and the outline around it). Each part gets a discretisation fitted to its
            /// own bounds.
            /// </summary>
            public void Partition(List<LidPart> lidParts)
            {
                if (_edges.Count == 0) return;

                // Connected components of the points through the edges.
                int[] parent = new int[_points.Count];
                for (int i = 0; i < parent.Length; i++) parent[i] = i;

                int Find(int i)
                {
                    while (parent[i] != i)
                    {
                        parent[i] = parent[parent[i]];
                        i = parent[i];
                    }
                    return i;
                }

                void Join(int i, int j)
                {
                    int ri = Find(i);
                    int rj = Find(j);
                    if (ri != rj) parent[Math.Max(ri, rj)] = Math.Min(ri, rj);
                }

                for (int i = 0; i < _edges.Count; i++) Join(_edges[i].p1, _edges[i].p2);

                // Components whose bounds overlap are joined until none overlap.
                bool merged = true;
                while (merged)
                {
                    merged = false;
                    Dictionary<int, Vector2Bounds> bounds = new();
                    for (int i = 0; i < _points.Count; i++)
                    {
                        int root = Find(i);
                        Vector2Bounds pointBounds = new(_points[i], _points[i]);
                        bounds[root] = bounds.TryGetValue(root, out Vector2Bounds b) ? Vector2Bounds.Union(in b, in pointBounds) : pointBounds;
                    }

                    List<(int root, Vector2Bounds bounds)> components = new();
                    foreach (var kv in bounds) components.Add((kv.Key, kv.Value));

                    for (int i = 0; i < components.Count && !merged; i++)
                    {
                        for (int j = i + 1; j < components.Count; j++)
                        {
                            if (!Vector2Bounds.Disjoint(components[i].bounds, components[j].bounds))
                            {
                                Join(components[i].root, components[j].root);
                                merged = true;
                                break;
                            }
                        }
                    }
                }

                Dictionary<int, List<int>> edgesPerPart = new();
                for (int i = 0; i < _edges.Count; i++)
                {
                    int root = Find(_edges[i].p1);
                    if (!edgesPerPart.TryGetValue(root, out List<int> partEdges))
                    {
                        partEdges = new List<int>();
                        edgesPerPart.Add(root, partEdges);
                    }
                    partEdges.Add(i);
                }

                foreach (List<int> partEdges in edgesPerPart.Values)
                {
                    Vector2Bounds partBounds = Vector2Bounds.Empty;
                    foreach (int e in partEdges)
                    {
                        Vector2Double p1 = _points[_edges[e].p1];
                        Vector2Double p2 = _points[_edges[e].p2];
                        partBounds = Vector2Bounds.Union(in partBounds, new Vector2Bounds(p1, p1));
                        partBounds = Vector2Bounds.Union(in partBounds, new Vector2Bounds(p2, p2));
                    }

                    Discretization2 discretizer = Discretization2.Compute(in partBounds, 0f);
                    LidPart part = new(in _projector, in discretizer);
                    foreach (int e in partEdges)
                    {
                        Vector2<uint> d1 = discretizer.Discretize(_points[_edges[e].p1]);
                        Vector2<uint> d2 = discretizer.Discretize(_points[_edges[e].p2]);
                        // Edges shorter than a grid step have no direction left and are dropped.
                        if (!d1.Equals(d2)) part.Edges.Add((d1, d2));
                    }

                    if (part.Edges.Count > 0) lidParts.Add(part);
                    else part.ReturnCollections();
                }
            }
        }

        private static partial class VertexBalancing
        {
            /// <summary>
            /// Builds the incidence map for stitching (index for an edge leaving a point, ~index
            /// for one arriving). Points whose incoming and outgoing counts differ are the ends of
            /// gaps left by rounding; two such points with opposite imbalance within the
            /// tolerance (a squared distance in grid units) are merged into one, and edges that
            /// become a single point are dropped.
            /// </summary>
            public static Result Run(List<(Vector2<uint>, Vector2<uint>)> edges, Dictionary<Vector2<uint>, List<int>> map, double tolerance)
            {
                BuildMap(edges, map);

                ObjectPooling.Get(out List<Vector2<uint>> unbalanced);
                foreach (KeyValuePair<Vector2<uint>, List<int>> kv in map)
                {
                    if (Balance(kv.Value) != 0) unbalanced.Add(kv.Key);
                }

                if (unbalanced.Count == 0)
                {
                    ObjectPooling.Return(unbalanced);
                    return Result.Success;
                }

                Dictionary<Vector2<uint>, Vector2<uint>> moveTo = new();
                for (int i = 0; i < unbalanced.Count; i++)
                {
                    Vector2<uint> p = unbalanced[i];
                    if (moveTo.ContainsKey(p)) continue;
                    int balanceP = Balance(map[p]);

                    int best = -1;
                    long bestDistance = long.MaxValue;
                    for (int j = i + 1; j < unbalanced.Count; j++)
                    {
                        Vector2<uint> q = unbalanced[j];
                        if (moveTo.ContainsKey(q)) continue;
                        if (Math.Sign(Balance(map[q])) != -Math.Sign(balanceP)) continue;
                        long distance = IntegerGeometry.DiffSquared(in p, in q);
                        if (distance <= tolerance && distance < bestDistance)
                        {
                            best = j;
                            bestDistance = distance;
                        }
                    }

                    if (best >= 0) moveTo[unbalanced[best]] = p;
                }

                ObjectPooling.Return(unbalanced);
                if (moveTo.Count == 0) return Result.Success;

                // Edges are rewritten onto the merged points and the map is built again.
                int kept = 0;
                for (int i = 0; i < edges.Count; i++)
                {
                    (Vector2<uint> a, Vector2<uint> b) = edges[i];
                    if (moveTo.TryGetValue(a, out Vector2<uint> na)) a = na;
                    if (moveTo.TryGetValue(b, out Vector2<uint> nb)) b = nb;
                    if (a.Equals(b)) continue;
                    edges[kept++] = (a, b);
                }
                if (kept != edges.Count) edges.RemoveRange(kept, edges.Count - kept);

                foreach (KeyValuePair<Vector2<uint>, List<int>> kv in map) ObjectPooling.Return(kv.Value);
                map.Clear();
                BuildMap(edges, map);
                return Result.Success;
            }

            private static void BuildMap(List<(Vector2<uint>, Vector2<uint>)> edges, Dictionary<Vector2<uint>, List<int>> map)
            {
                for (int i = 0; i < edges.Count; i++)
                {
                    AddEdgeIndex(map, edges[i].Item1, i);
                    AddEdgeIndex(map, edges[i].Item2, ~i);
                }
            }
        }

        private static partial class HoleRemoval
        {
            /// <summary>
            /// Subtracts a hole that touches the piece (shares vertices or boundary with it). Both
            /// loops first get vertices where their edges meet; then the boundary of the
            /// difference is made of the piece's edges outside the hole and the hole's edges
            /// inside the piece (the hole runs clockwise, which is the right orientation for the
            /// difference). Boundary parts the two loops share count once when they run the same
            /// way (the regions lie on either side) and not at all when they run opposite ways.
            /// The edges are stitched into loops again; counter-clockwise loops go to target, and
            /// a clockwise one left inside a result loop is cut into it as a disjoint hole.
            /// </summary>
            private static Result CutHoleOverlap(List<Vector2<uint>> piece, List<Vector2<uint>> hole, List<List<Vector2<uint>>> target)
            {
                ObjectPooling.Get(out List<Vector2<uint>> pieceCopy);
                pieceCopy.AddRange(piece);
                Interference.IntroduceJunctionVertices(pieceCopy, hole);

                HashSet<(Vector2<uint>, Vector2<uint>)> pieceEdges = new();
                HashSet<(Vector2<uint>, Vector2<uint>)> holeEdges = new();
                for (int i = 0; i < pieceCopy.Count; i++) pieceEdges.Add((pieceCopy[i], pieceCopy[(i + 1) % pieceCopy.Count]));
                for (int i = 0; i < hole.Count; i++) holeEdges.Add((hole[i], hole[(i + 1) % hole.Count]));

                ObjectPooling.Get(out List<(Vector2<uint>, Vector2<uint>)> edges);
                foreach ((Vector2<uint> a, Vector2<uint> b) in pieceEdges)
                {
                    if (holeEdges.Contains((b, a))) continue; // opposite shared boundary: removed
                    if (holeEdges.Contains((a, b))) { edges.Add((a, b)); continue; } // same way: once
                    if (!IsInsideByMidpoint(hole, in a, in b)) edges.Add((a, b));
                }
                foreach ((Vector2<uint> a, Vector2<uint> b) in holeEdges)
                {
                    if (pieceEdges.Contains((b, a)) || pieceEdges.Contains((a, b))) continue;
                    if (IsInsideByMidpoint(pieceCopy, in a, in b)) edges.Add((a, b));
                }
                ObjectPooling.Return(pieceCopy);

                if (edges.Count == 0)
                {
                    ObjectPooling.Return(edges);
                    return Result.Success;
                }

                ObjectPooling.Get(out Dictionary<Vector2<uint>, List<int>> map);
                for (int i = 0; i < edges.Count; i++)
                {
                    AddEdgeIndex(map, edges[i].Item1, i);
                    AddEdgeIndex(map, edges[i].Item2, ~i);
                }
                Result result = Stitching.Stitch(edges, map, out List<List<Vector2<uint>>> loops);
                ObjectPooling.ReturnRecursive(map);
                ObjectPooling.Return(edges);
                if (result == Result.Fail)
                {
                    if (loops is not null) ObjectPooling.ReturnRecursive(loops);
                    return Result.Fail;
                }

                ObjectPooling.Get(out List<List<Vector2<uint>>> solids);
                ObjectPooling.Get(out List<List<Vector2<uint>>> innerHoles);
                for (int i = 0; i < loops.Count; i++)
                {
                    if (IntegerGeometry.DoubleSignedArea(loops[i]) < 0) solids.Add(loops[i]);
                    else innerHoles.Add(loops[i]);
                }
                ObjectPooling.Return(loops);

                for (int h = 0; h < innerHoles.Count; h++)
                {
                    List<Vector2<uint>> innerHole = innerHoles[h];
                    Vector2<uint> test = innerHole[0];
                    int container = -1;
                    for (int s = 0; s < solids.Count && container < 0; s++)
                    {
                        if (IntegerGeometry.DoesNotTouch(solids[s], innerHole) && IntegerGeometry.IsInside(IntegerGeometry.LocationOf(solids[s], in test)))
                            container = s;
                    }
                    if (container < 0) continue;

                    ObjectPooling.Get(out List<List<Vector2<uint>>> split);
                    Result splitResult = CutHoleDisjointAndSplit(solids[container], innerHole, split);
                    if (splitResult == Result.Fail)
                    {
                        result = Result.Fail;
                        ObjectPooling.ReturnRecursive(split);
                        continue;
                    }
                    ObjectPooling.Return(solids[container]);
                    solids.RemoveAt(container);
                    solids.AddRange(split);
                    ObjectPooling.Return(split);
                }
                ObjectPooling.ReturnRecursive(innerHoles);

                target.AddRange(solids);
                ObjectPooling.Return(solids);
                return result;
            }

            /// <summary>
            /// Whether the segment a-b lies inside the loop, tested at its midpoint (in doubled
            /// coordinates, so the midpoint is exact). The segments tested here touch the loop
            /// only at their ends, so one point decides for the whole segment.
            /// </summary>
            private static bool IsInsideByMidpoint(List<Vector2<uint>> loop, in Vector2<uint> a, in Vector2<uint> b)
            {
                ObjectPooling.Get(out List<Vector2<uint>> doubled);
                for (int i = 0; i < loop.Count; i++) doubled.Add(new Vector2<uint>(loop[i].X * 2, loop[i].Y * 2));
                Vector2<uint> mid = new(a.X + b.X, a.Y + b.Y);
                bool inside = IntegerGeometry.IsInside(IntegerGeometry.LocationOf(doubled, in mid));
                ObjectPooling.Return(doubled);
                return inside;
            }
        }

        private static partial class Stitching
        {
            /// <summary>
            /// Splits a loop at the points it passes more than once into loops that pass each
            /// point once. The input list is consumed (returned to the pool); the pieces are
            /// pooled lists.
            /// </summary>
            private static List<List<Vector2<uint>>> BreakUp(List<Vector2<uint>> loop)
            {
                ObjectPooling.Get(out List<List<Vector2<uint>>> pieces);
                ObjectPooling.Get(out List<Vector2<uint>> stack);
                Dictionary<Vector2<uint>, int> positions = new();

                for (int i = 0; i < loop.Count; i++)
                {
                    Vector2<uint> point = loop[i];
                    if (positions.TryGetValue(point, out int first))
                    {
                        // The stretch since the point's first visit closes on its own.
                        ObjectPooling.Get(out List<Vector2<uint>> piece);
                        for (int k = first; k < stack.Count; k++) piece.Add(stack[k]);
                        for (int k = first + 1; k < stack.Count; k++) positions.Remove(stack[k]);
                        stack.RemoveRange(first + 1, stack.Count - first - 1);
                        pieces.Add(piece);
                    }
                    else
                    {
                        positions.Add(point, stack.Count);
                        stack.Add(point);
                    }
                }

                if (stack.Count > 0) pieces.Add(stack);
                else ObjectPooling.Return(stack);

                ObjectPooling.Return(loop);
                return pieces;
            }
        }
    }
}
