/*
 * Reduces the triangle count of a mesh with unsigned integer coordinates, using exact integer
 * arithmetic throughout. Triangles are grouped under a key made of their reduced normal, their
 * 96-bit plane offset and their occluded/multiple flags. Each group with more than one triangle is
 * projected onto two axes, and its triangles are joined into polygon contours across shared sides.
 * Each contour is then re-triangulated by ear clipping, and the new triangles are kept only when
 * they are fewer and cover the same area. Collinear triangles with edge flags can instead become
 * segments that are grouped by line, joined where they overlap, and returned as degenerate
 * triangles; a second entry point merges plain edges the same way, and all results are produced
 * lazily.
 */
using Obtevia.MeshModel;
using Obtevia.SystemNumericsExtensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Holds no state of its own; every grouping dictionary lives only for one enumeration of a
    /// Merge result.
    /// </summary>
    public static class TriangleMerging
    {
        /// <summary>
        /// A triangle with its positions, encoded normals and edge flags.
        /// </summary>
        public struct MergeTriangle
        {
            /// <summary>
            /// Packed positions, normals and switches; the properties below only read from it.
            /// </summary>
            internal readonly PositionTriangle Data;

            /// <summary>
            /// Vertex positions, in the order whose sides Edge12, Edge23 and Edge31 name.
            /// </summary>
            public Vector3<uint> P1 => Data.Positions.P1;
            public Vector3<uint> P2 => Data.Positions.P2;
            public Vector3<uint> P3 => Data.Positions.P3;

            /// <summary>
            /// Per-vertex normals in the two-byte yaw/pitch form that EarClipping decodes and
            /// re-encodes through NormalUtils.
            /// </summary>
            public Vector2<byte> N1 => Data.Normals.N1;
            public Vector2<byte> N2 => Data.Normals.N2;
            public Vector2<byte> N3 => Data.Normals.N3;

            /// <summary>
            /// Per-side flags. Contours carry them on their sides, and with maintainInternalEdges a
            /// flagged shared side blocks joining.
            /// </summary>
            public bool Edge12 => Data.Switches.Edge12;
            public bool Edge23 => Data.Switches.Edge23;
            public bool Edge31 => Data.Switches.Edge31;

            /// <summary>
            /// Both are part of the plane key, so triangles that differ in either never merge;
            /// merged output takes them from that key.
            /// </summary>
            public bool Occluded => Data.Switches.TriOccluded;
            public bool Multiple => Data.Switches.Multiple;

            public MergeTriangle(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3
                                , in Vector2<byte> n1, in Vector2<byte> n2, in Vector2<byte> n3
                                , in bool edge12, in bool edge23, in bool edge31
                                , in bool occluded, in bool multiple)
            {
                Data = new PositionTriangle(new TrianglePositions(p1, p2, p3),
                                            new TriangleNormals(n1, n2, n3),
                                            new TriangleSwitches(edge12, edge23, edge31, occluded, multiple));
            }

            internal MergeTriangle(in PositionTriangle t)
            {
                Data = t;
            }
        }

        /// <summary>
        /// A segment whose endpoints are stored in a fixed order. Two edges over the same points,
        /// given in either order, become equal, and edges along one line get the same direction.
        /// </summary>
        public struct MergeEdge
        {
            public readonly Vector3<uint> P1;
            public readonly Vector3<uint> P2;
            public readonly bool Occluded;

            public MergeEdge(in Vector3<uint> p1, in Vector3<uint> p2, bool occluded)
            {
                // Orders the endpoints by Z, then Y, then X, so P1 is the lower one. E.g. (5,0,2)
                // and (1,0,2) tie on Z and Y, so P1 = (1,0,2). Interval and SpecialLine rely on
                // this order.
                if (p1.Z != p2.Z)
                {
                    if (p1.Z < p2.Z)
                    {
                        P1 = p1;
                        P2 = p2;
                    }
                    else
                    {
                        P1 = p2;
                        P2 = p1;
                    }
                }
                else if (p1.Y != p2.Y)
                {
                    if (p1.Y < p2.Y)
                    {
                        P1 = p1;
                        P2 = p2;
                    }
                    else
                    {
                        P1 = p2;
                        P2 = p1;
                    }
                }
                else
                {
                    // Equal points end up here with the arguments swapped, which changes nothing.
                    if (p1.X < p2.X)
                    {
                        P1 = p1;
                        P2 = p2;
                    }
                    else
                    {
                        P1 = p2;
                        P2 = p1;
                    }
                }

                Occluded = occluded;
            }
        }

        /// <summary>
        /// Returns a lazy sequence; the whole input is read at the first MoveNext, before any
        /// triangle comes out. maintainInternalEdges stops joining across flagged shared sides.
        /// maintainBareEdges keeps collinear triangles as segments; without it they are dropped.
        /// </summary>
        public static IEnumerable<MergeTriangle> Merge(IEnumerable<MergeTriangle> triangles, bool maintainInternalEdges, bool maintainBareEdges)
        {
            return MergeImplementation(triangles, maintainInternalEdges, maintainBareEdges);
        }

        /// <summary>
        /// Also lazy. Zero-length edges are skipped, and the rest come back grouped by line, with
        /// overlapping or touching pieces joined into one.
        /// </summary>
        public static IEnumerable<MergeEdge> Merge(IEnumerable<MergeEdge> edges)
        {
            return MergeImplementation(edges);
        }

        /// <summary>
        /// Uses the first axis, in Z, Y, X order, on which the endpoints differ; thanks to the
        /// MergeEdge order, s1 &lt;= s2. Edges on one SpecialLine share a direction, so they all
        /// pick the same axis and their intervals compare directly. E.g. (0,0,5)-(2,2,5) ties on Z
        /// and gives the Y interval (0, 2).
        /// </summary>
        private static (uint s1, uint s2) Interval(this in MergeEdge e)
        {
            if (e.P1.Z != e.P2.Z)
            {
                return (e.P1.Z, e.P2.Z);
            }
            if (e.P1.Y != e.P2.Y)
            {
                return (e.P1.Y, e.P2.Y);
            }
            return (e.P1.X, e.P2.X);
        }

        /// <summary>
        /// Collects every triangle into a group before yielding anything. Plane groups come out
        /// first; bare edges, when kept, are appended after them.
        /// </summary>
        private static IEnumerable<MergeTriangle> MergeImplementation(IEnumerable<MergeTriangle> triangles, bool maintainInternalEdges, bool maintainBareEdges)
        {
            // Triangles on one plane but facing opposite ways get negated normals and so land in
            // separate groups, as do triangles whose flags differ.
            Dictionary<ExactArithmetic3D.SpecialPlane, List<MergeTriangle>> coplanarGroups = new Dictionary<ExactArithmetic3D.SpecialPlane, List<MergeTriangle>>();
            // Only created when bare edges are kept; it is only read under the same flag.
            Dictionary<Lines.SpecialLine, List<MergeEdge>> edgeGroups = maintainBareEdges ? new Dictionary<Lines.SpecialLine, List<MergeEdge>>() : null;

            foreach (var triangle in triangles)
            {
                var plane = new ExactArithmetic3D.SpecialPlane(triangle.P1, triangle.P2, triangle.P3, triangle.Occluded, triangle.Multiple);
                // A zero normal means the points are collinear or coincide. Such triangles cannot
                // be projected, so without maintainBareEdges they are left out of the output.
                if (plane.Normal.X == 0 && plane.Normal.Y == 0 && plane.Normal.Z == 0)
                {
                    // All three points are on a straight line...
                    if (maintainBareEdges)
                    {
                        // These triangles go straight into the line groups and never reach the
                        // plane path.
                        Lines.ProcessLinearTriangle(edgeGroups, in triangle);
                    }
                }
                else
                {
                    if (coplanarGroups.TryGetValue(plane, out var coplanar))
                    {
                        coplanar.Add(triangle);
                    }
                    else
                    {
                        coplanarGroups[plane] = new List<MergeTriangle> { triangle };
                    }
                }
            }

            // HandleTriangleGroups yields lazily, so each group is processed only as the caller
            // pulls triangles.
            var u = HandleTriangleGroups(coplanarGroups, maintainInternalEdges);
            foreach (var t in u) yield return t;
            if (maintainBareEdges)
            {
                var v = HandleEdgeGroups(edgeGroups);
                foreach (var t in v) yield return t;
            }
        }

        /// <summary>
        /// A zero-length edge is skipped here because SpecialLine throws for a point.
        /// </summary>
        private static IEnumerable<MergeEdge> MergeImplementation(IEnumerable<MergeEdge> edges)
        {
            var groups = new Dictionary<Lines.SpecialLine, List<MergeEdge>>();

            foreach (var edge in edges)
            {
                if (edge.P1.X != edge.P2.X || edge.P1.Y != edge.P2.Y || edge.P1.Z != edge.P2.Z)
                {
                    Lines.Insert(groups, in edge);
                }
            }

            // Each group holds collinear edges with one direction and one occlusion flag, which is
            // what Lines.Merge expects.
            foreach (var group in groups)
            {
                var merged = Lines.Merge(group.Value);

                foreach (var e in merged) yield return e;
            }
        }

        /// <summary>
        /// Handles one plane group at a time. A lone triangle passes through unchanged. Otherwise
        /// the triangles become 2D contours, which are joined and then ear-clipped one by one. If
        /// joining does not lower the contour count, the group's input triangles are returned as
        /// they are.
        /// </summary>
        private static IEnumerable<MergeTriangle> HandleTriangleGroups(Dictionary<ExactArithmetic3D.SpecialPlane, List<MergeTriangle>> groups, bool maintainInternalEdges)
        {
            List<ContourTools.Contour> contours;
            int contourIndex;
            MergeTriangle triangle;
            Vector2<uint> p1, p2, p3;

            foreach (var coplanar in groups)
            {
                var origTriangles = coplanar.Value;

                if (origTriangles.Count == 1)
                {
                    yield return origTriangles[0];
                    continue;
                }

                // The reduced normal picks the projection axes and also serves as the unit for the
                // area check.
                var reduced = coplanar.Key.Normal;
                var projector = new ExactArithmetic3D.Projector(in reduced);
                // Each contour starts as one triangle. contourIndex is both its list position and
                // the index back into origTriangles that is stored in TriangleIndices.
                contours = new List<ContourTools.Contour>(origTriangles.Count);
                for (contourIndex = 0; contourIndex < origTriangles.Count; contourIndex++)
                {
                    triangle = origTriangles[contourIndex];

                    // The Projector's axis order makes the projected 2D cross product equal the
                    // magnitude of the normal's chosen component. The Contour constructor's
                    // orientation check runs outside the try below, so a throw there ends the
                    // enumeration.
                    p1 = projector.Project(triangle.P1);
                    p2 = projector.Project(triangle.P2);
                    p3 = projector.Project(triangle.P3);

                    // Counter Clockwise before add:
                    contours.Add(new ContourTools.Contour(in p1, in p2, in p3
                                                        , triangle.Edge12, triangle.Edge23, triangle.Edge31
                                                        , in contourIndex));
                }

                // Joins contours in place; afterwards each contour's TriangleIndices lists every
                // input triangle it covers.
                contours = ContourTools.Merge(contours, in maintainInternalEdges);
                if (contours.Count >= origTriangles.Count)
                {
                    // No improvement.
                    foreach (var t in origTriangles) yield return t;
                    continue;
                }

                foreach (var contour in contours)
                {
                    List<MergeTriangle> newTriangles = null;

                    try
                    {
                        // Ear clipping returns the contour's input triangles itself when it cannot
                        // reduce the count, so the area check runs only when the triangles really
                        // changed.
                        newTriangles = EarClipping.Run(origTriangles, in projector, contour, coplanar.Key.Occluded, coplanar.Key.Multiple);
                        if (newTriangles.Count < contour.TriangleIndices.Count)
                        {
                            // First make sure there is no area loss.
                            if (!ExactArithmetic3D.EqualArea(contour.TriangleIndices.Select(idx => origTriangles[idx]), newTriangles, in reduced))
                            {
                                throw new Exception("Area check fail...");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from clipping, point lookup or the area check ends up
                        // here. The failing contour is printed and falls back to its input
                        // triangles, while the group's other contours are still replaced.
                        Console.WriteLine(ex.Message);
                        ConsolePrint(in reduced, in origTriangles, in contour);
                        newTriangles = contour.TriangleIndices.Select(idx => origTriangles[idx]).ToList();
                    }

                    foreach (var t in newTriangles) yield return t;
                }
            }
        }

        /// <summary>
        /// Turns each merged segment into a triangle (P1, P2, P2) with only Edge12 set.
        /// ProcessLinearTriangle reads such a triangle back as the segment P1-P2, since P2 equals
        /// P3. The normals are a fixed zero yaw/pitch, and Multiple is false.
        /// </summary>
        private static IEnumerable<MergeTriangle> HandleEdgeGroups(Dictionary<Lines.SpecialLine, List<MergeEdge>> groups)
        {
            const byte yaw = 0;
            const byte pitch = 0;
            var dummyNormal = new Vector2<byte>(yaw, pitch);

            foreach (var group in groups)
            {
                var merged = Lines.Merge(group.Value);

                foreach (var edge in merged)
                {
                    yield return new MergeTriangle(in edge.P1, in edge.P2, in edge.P2,
                                                   in dummyNormal, in dummyNormal, in dummyNormal,
                                                   true, false, false,
                                                   in edge.Occluded, false);
                }
            }
        }

        /// <summary>
        /// Prints the reduced normal, the contour's 2D points, and its input triangles with their
        /// edge flags as NumPy array literals, so a failed contour can be reproduced.
        /// </summary>
        private static void ConsolePrint(in Vector3<long> reduced, in List<MergeTriangle> origTriangles, in ContourTools.Contour contour)
        {
            var sb = new StringBuilder();
            sb.AppendLine("reduced = np.array([" + reduced.X + ", " + reduced.Y + ", " + reduced.Z + "])");

            sb.AppendLine("contour = np.array([");
            foreach (var p in contour.Points)
            {
                sb.AppendLine(string.Format("    [{0}, {1}], ", p.X, p.Y));
            }
            sb.AppendLine("])");

            sb.AppendLine("origTriangles = np.array([");
            foreach (var tIdx in contour.TriangleIndices)
            {
                var t = origTriangles[tIdx];
                sb.AppendLine(string.Format("    [[{0}, {1}, {2}], [{3}, {4}, {5}], [{6}, {7}, {8}]], "
                                          , t.P1.X, t.P1.Y, t.P1.Z
                                          , t.P2.X, t.P2.Y, t.P2.Z
                                          , t.P3.X, t.P3.Y, t.P3.Z));
            }
            sb.AppendLine("])");

            sb.AppendLine("origEdges = np.array([");
            foreach (var tIdx in contour.TriangleIndices)
            {
                var e12 = origTriangles[tIdx].Edge12;
                var e23 = origTriangles[tIdx].Edge23;
                var e31 = origTriangles[tIdx].Edge31;
                sb.AppendLine(string.Format("    [{0}, {1}, {2}], ", e12, e23, e31));
            }
            sb.AppendLine("])");

            Console.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Joins projected triangles that share sides into larger simple polygons, remembering
        /// which input triangles each polygon covers.
        /// </summary>
        private static class ContourTools
        {
            /// <summary>
            /// Runs passes until one pass joins nothing. In a pass, each surviving contour tries to
            /// absorb every later one. Contour.Merge grows the left contour in place, so later
            /// contours are tested against the grown outline. Absorbed contours are nulled and
            /// removed at the end of the pass. The same list object is returned, and an empty list
            /// makes one empty pass.
            /// </summary>
            public static List<Contour> Merge(List<Contour> contours, in bool maintainInternalEdges)
            {
                // One more than the count, so the first pass always runs.
                int countBeforePass = contours.Count + 1;
                for (int countAfterPass = contours.Count; countAfterPass < countBeforePass; countAfterPass = contours.Count)
                {
                    countBeforePass = countAfterPass;
                    for (var left = 0; left < countBeforePass; left++)
                    {
                        var leftContour = contours[left];
                        if (leftContour == null) continue;

                        for (var right = left + 1; right < countBeforePass; right++)
                        {
                            var rightContour = contours[right];
                            if (rightContour == null) continue;

                            if (leftContour.Merge(in rightContour, in maintainInternalEdges))
                            {
                                contours[right] = null;
                            }
                        }
                    }

                    contours.RemoveAll(c => c == null);
                }

                return contours;
            }

            /// <summary>
            /// A counter-clockwise polygon in projected coordinates, starting as one triangle and
            /// growing as others are joined in.
            /// </summary>
            public class Contour
            {
                /// <summary>
                /// Edges[i] flags the side from Points[i] to Points[(i + 1) % Count]; the two lists
                /// always have the same length.
                /// </summary>
                public List<Vector2<uint>> Points;
                public List<bool> Edges;
                /// <summary>
                /// Indices into the group's origTriangles of every triangle this contour covers.
                /// </summary>
                public HashSet<int> TriangleIndices;

                /// <summary>
                /// Inclusive bounding box, used to rule out most pairs cheaply.
                /// </summary>
                public ExactArithmetic2D.FlatBox Bounds;

                public Contour(in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> p3
                             , in bool edge12, in bool edge23, in bool edge31
                             , in int triangleIndex)
                {
                    // Degenerate or clockwise projected triangles are refused, because joining and
                    // ear clipping both assume counter-clockwise order.
                    if (IntegerGeometry.CornerCrossSign(in p1, in p2, in p3) <= 0)
                    {
                        throw new Exception("Triangle should be CCW!");
                    }

                    Points = new List<Vector2<uint>> { p1, p2, p3 };
                    Edges = new List<bool> { edge12, edge23, edge31 };
                    TriangleIndices = new HashSet<int> { triangleIndex };
                    Bounds = new ExactArithmetic2D.FlatBox(p1, p2, p3);
                }

                /// <summary>
                /// Joins the other contour into this one across a side they share (running in
                /// opposite directions), when the result stays a simple polygon: the contours must
                /// not overlap otherwise, and the joined outline must not pass a point twice. With
                /// maintainInternalEdges, a shared side flagged as an edge is kept and not joined
                /// across. Returns whether the contours were joined.
                /// </summary>
                public bool Merge(in Contour other, in bool maintainInternalEdges)
                {
                    // Boxes that do not even touch cannot share a side.
                    if (!Bounds.OverlapsWith(in other.Bounds)) return false;

                    var n = Points.Count;
                    var m = other.Points.Count;
                    for (var i = 0; i < n; i++)
                    {
                        var a = Points[i];
                        var b = Points[(i + 1) % n];
                        for (var j = 0; j < m; j++)
                        {
                            // A shared side appears as a->b here and as b->a in the other contour,
                            // because both run counter-clockwise.
                            if (!other.Points[j].Equals(b) || !other.Points[(j + 1) % m].Equals(a)) continue;
                            if (maintainInternalEdges && (Edges[i] || other.Edges[j])) continue;
                            // Checked once a shared side is found; on overlap the pair is given up
                            // rather than trying another shared side.
                            if (ExactArithmetic2D.UndesiredOverlap(in Bounds, in Points, in other.Bounds, in other.Points)) return false;

                            // From b around this contour to a, then around the other from the
                            // point after a back to the point before b.
                            var points = new List<Vector2<uint>>(n + m - 2);
                            // Example: this = [A,B,C] with i = 0 and other = [B,A,D] with j = 0
                            // give points [B,C,A,D], with sides B->C, C->A, A->D and D->B, that is
                            // n + m - 2 = 4 corners.
                            var edges = new List<bool>(n + m - 2);
                            // The k = n step adds point a. The side leaving a now leads into the
                            // other contour, so its flag is the other's side from a onward.
                            for (var k = 1; k <= n; k++)
                            {
                                points.Add(Points[(i + k) % n]);
                                edges.Add(k < n ? Edges[(i + k) % n] : other.Edges[(j + 1) % m]);
                            }
                            // k starts at 2 to skip b and a, which this contour already supplied.
                            for (var k = 2; k < m; k++)
                            {
                                points.Add(other.Points[(j + k) % m]);
                                edges.Add(other.Edges[(j + k) % m]);
                            }

                            // A chain of several shared sides leaves back-and-forth points, which
                            // must go before the simplicity check.
                            RemoveSpikes(points, edges);
                            // Fewer than three points, or a point visited twice (the outline
                            // pinching at a vertex), means the union is no simple polygon, so
                            // nothing changes.
                            if (points.Count < 3 || points.Distinct().Count() != points.Count) return false;

                            Points = points;
                            Edges = edges;
                            // This contour's lists are replaced only after every check has passed;
                            // the other contour is left as is and dropped by the caller.
                            TriangleIndices.UnionWith(other.TriangleIndices);
                            Bounds = new ExactArithmetic2D.FlatBox(in Bounds, in other.Bounds);
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Where the contours shared more than one side in a row, the joined outline runs
                /// out and back along them; such back-and-forth points (p, q, p) are removed.
                /// </summary>
                private static void RemoveSpikes(List<Vector2<uint>> points, List<bool> edges)
                {
                    var removed = true;
                    while (removed && points.Count >= 3)
                    {
                        removed = false;
                        // Scanning restarts after each removal because indices shift. The outer
                        // loop ends once a full scan removes nothing or fewer than three points
                        // remain.
                        for (var k = 0; k < points.Count; k++)
                        {
                            var prev = (k + points.Count - 1) % points.Count;
                            var next = (k + 1) % points.Count;
                            if (!points[prev].Equals(points[next])) continue;

                            // Drop q and the repeated p after it; the edge leaving the first p
                            // becomes the one that left the second.
                            var keepEdge = edges[next];
                            // prevAfter is where the first p sits after both removals. For
                            // [p,q,p,r] with k = 1: high = 2, low = 1, and prev = 0 stays 0,
                            // giving [p,r] with edge 0 taking the p->r flag. With k = 0 the first
                            // p is the last point, so prev = Count - 1 moves down by two.
                            var high = Math.Max(k, next);
                            var low = Math.Min(k, next);
                            var prevAfter = prev - (prev > high ? 2 : prev > low ? 1 : 0);
                            points.RemoveAt(high); edges.RemoveAt(high);
                            points.RemoveAt(low); edges.RemoveAt(low);
                            if (points.Count > 0) edges[prevAfter] = keepEdge;
                            removed = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triangulates one joined contour, then maps the new 2D triangles back to 3D points and
        /// normals.
        /// </summary>
        private static class EarClipping
        {
            /// <summary>
            /// Erase a vertex v: 2 steps:
            ///     1- First, remove collinear edges around v (maintaining the original edge type),
            ///     2- Then, remove v and take care of linking.
            /// </summary>
            static Vertex EraseEar(Vertex v, out int numRemoved)
            {
                // Counts v itself; each collinear neighbour absorbed below adds one.
                numRemoved = 1;

                var vp = v.Prev;
                var vn = v.Next;

                vp.Next = vn;
                vn.Prev = vp;

                // The new side vp-vn runs inside the polygon, so it is a diagonal and carries no
                // edge flag.
                vp.EdgeWithNext = false;
                vn.EdgeWithPrev = false;

                // A neighbour left on a straight line between its own neighbours, with matching
                // flags, is absorbed too, so later IsEar tests do not meet a flat corner there.
                while (vp.LinearlyErasable)
                {
                    ++numRemoved;

                    vp = vp.Prev;

                    vp.Next = vn;
                    vn.Prev = vp;
                }

                while (vn.LinearlyErasable)
                {
                    ++numRemoved;

                    vn = vn.Next;

                    vp.Next = vn;
                    vn.Prev = vp;
                }

                // The caller continues its ear search from vn.
                return vn;
            }

            /// <summary>
            /// Replaces the list's contents with a single normal: the normalized sum of the decoded
            /// normals, re-encoded.
            /// </summary>
            private static void AverageNormals(List<Vector2<byte>> list)
            {
                var normalized = System.Numerics.Vector3.Normalize(Vector3Extensions.Sum(list.Select(n => NormalUtils.DecodeFromYawPitch(n))));
                list.Clear();
                list.Add(NormalUtils.EncodeToYawPitch(normalized));
            }

            /// <summary>
            /// Turns 2D ear-clip triangles into MergeTriangles. Each 2D corner is looked up in a
            /// map built from the contributing input triangles, which gives its 3D point and the
            /// average of all normals seen at it.
            /// </summary>
            private static List<MergeTriangle> ConstructTriangles(List<MergeTriangle> origTriangles
                                                                , in ExactArithmetic3D.Projector projector
                                                                , HashSet<int> contributions
                                                                , List<EarClipTriangle> newTriangles
                                                                , bool occluded, bool multiple)
            {
                if (contributions.Count <= newTriangles.Count)
                {
                    // New triangles are more than or equal to the input.
                    // No improvement!
                    return contributions.Select(idx => origTriangles[idx]).ToList();
                }

                // Projection onto the chosen axes is one-to-one within a plane, so each 2D point
                // names exactly one 3D point. Every corner of a clipped triangle is a contour
                // corner, and all of these come from input vertices.
                var normalOfPoint = new Dictionary<Vector2<uint>, (Vector3<uint> pt3d, List<Vector2<byte>> normals)>();
                foreach (var t in contributions.Select(idx => origTriangles[idx]))
                {
                    var p1 = projector.Project(t.P1);
                    var p2 = projector.Project(t.P2);
                    var p3 = projector.Project(t.P3);

                    if (normalOfPoint.TryGetValue(p1, out var pnl))
                    {
                        pnl.normals.Add(t.N1);
                    }
                    else
                    {
                        normalOfPoint[p1] = (t.P1, new List<Vector2<byte>> { t.N1 });
                    }

                    if (normalOfPoint.TryGetValue(p2, out var pnr))
                    {
                        pnr.normals.Add(t.N2);
                    }
                    else
                    {
                        normalOfPoint[p2] = (t.P2, new List<Vector2<byte>> { t.N2 });
                    }

                    if (normalOfPoint.TryGetValue(p3, out var pnc))
                    {
                        pnc.normals.Add(t.N3);
                    }
                    else
                    {
                        normalOfPoint[p3] = (t.P3, new List<Vector2<byte>> { t.N3 });
                    }
                }

                var cleaned = new List<MergeTriangle>(newTriangles.Count);

                foreach (var tc in newTriangles)
                {
                    // A missing point would throw KeyNotFoundException, which the caller's catch
                    // turns into a fallback.
                    var cl = normalOfPoint[tc.P1];
                    var pc = cl.pt3d;
                    var nc = cl.normals;
                    // The list is shared through normalOfPoint, so averaging happens once per
                    // point; the next triangle at this point finds one normal and skips it.
                    if (nc.Count > 1)
                    {
                        AverageNormals(nc);
                    }

                    var cr = normalOfPoint[tc.P2];
                    var pr = cr.pt3d;
                    var nr = cr.normals;
                    if (nr.Count > 1)
                    {
                        AverageNormals(nr);
                    }

                    var cb = normalOfPoint[tc.P3];
                    var pb = cb.pt3d;
                    var nb = cb.normals;
                    if (nb.Count > 1)
                    {
                        AverageNormals(nb);
                    }

                    // Occluded and Multiple come from the plane key, which every contributing
                    // triangle shares.
                    cleaned.Add(new MergeTriangle(
                        in pc, in pr, in pb
                      , nc.First(), nr.First(), nb.First()
                      , in tc.Edge12, in tc.Edge23, in tc.Edge31
                      , occluded, multiple));
                }

                return cleaned;
            }

            /// <summary>
            /// A clipped triangle in projected coordinates, with the same side naming as
            /// MergeTriangle.
            /// </summary>
            private struct EarClipTriangle
            {
                public readonly Vector2<uint> P1;
                public readonly Vector2<uint> P2;
                public readonly Vector2<uint> P3;
                public readonly bool Edge12;
                public readonly bool Edge23;
                public readonly bool Edge31;

                public EarClipTriangle(in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> p3, bool e12, bool e23, bool e31)
                {
                    P1 = p1;
                    P2 = p2;
                    P3 = p3;
                    Edge12 = e12;
                    Edge23 = e23;
                    Edge31 = e31;
                }
            }

            /// <summary>
            /// A contour corner in a circular doubly linked list that ear clipping shrinks in
            /// place.
            /// </summary>
            private class Vertex
            {
                public Vector2<uint> Point;
                public Vertex Prev;
                public Vertex Next;
                /// <summary>
                /// The side between a vertex and its Next is described by both this vertex's
                /// EdgeWithNext and the Next's EdgeWithPrev, so the two are set together.
                /// </summary>
                public bool EdgeWithPrev;
                public bool EdgeWithNext;

                /// <summary>
                /// Sign of the turn Prev -&gt; this -&gt; Next. Positive is the counter-clockwise
                /// turn the contour requires; zero means straight or doubling back.
                /// </summary>
                public int NormalSign => IntegerGeometry.CornerCrossSign(in Prev.Point, in Point, in Next.Point);

                public bool Convex => NormalSign > 0;

                /// <summary>
                /// A straight corner whose two sides carry the same flag can go without changing
                /// the shape or merging an edge side with a non-edge side.
                /// </summary>
                public bool LinearlyErasable => NormalSign == 0 && EdgeWithPrev == EdgeWithNext;

                /// <summary>
                /// A convex corner whose triangle (Prev, this, Next) holds no other vertex of the
                /// contour, neither inside nor on a side; vertices at the corners' positions do not
                /// count.
                /// </summary>
                public bool IsEar()
                {
                    if (!Convex) return false;
                    // Visits every vertex except the three corners themselves.
                    for (var other = Next.Next; other != Prev; other = other.Next)
                    {
                        var q = other.Point;
                        if (q.Equals(Prev.Point) || q.Equals(Point) || q.Equals(Next.Point)) continue;
                        if (IntegerGeometry.InsideOrOnEdgeButNotOnVertex(in Prev.Point, in Point, in Next.Point, in q)) return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// Returns new triangles for the contour, or its input triangles when
            /// ConstructTriangles sees no reduction. Throws when the contour cannot be clipped,
            /// which the caller catches.
            /// </summary>
            public static List<MergeTriangle> Run(List<MergeTriangle> origTriangles, in ExactArithmetic3D.Projector projector, ContourTools.Contour contour, bool occluded, bool multiple)
            {
                // A contour that absorbed nothing passes through unchanged.
                if (contour.TriangleIndices.Count == 1)
                {
                    return new List<MergeTriangle> { origTriangles[contour.TriangleIndices.First()] };
                }

                // A joined contour that is already a triangle needs no clipping.
                if (contour.Points.Count == 3)
                {
                    var single = new EarClipTriangle(contour.Points[0], contour.Points[1], contour.Points[2],
                                                     contour.Edges[0], contour.Edges[1], contour.Edges[2]);
                    return ConstructTriangles(origTriangles, in projector, contour.TriangleIndices, new List<EarClipTriangle> { single }, occluded, multiple);
                }

                if (contour.Points.Count < 3)
                {
                    throw new Exception("A contour must have at least 3 vertices.");
                }

                // Build the list of vertices!
                var clipTriangles = new List<EarClipTriangle>();
                // Vertex idx takes the flag of side idx - 1 as EdgeWithPrev (wrapping to the last
                // side for idx 0) and the flag of side idx as EdgeWithNext.
                var vertices = Enumerable.Range(0, contour.Points.Count)
                          .Select(idx => new Vertex
                          {
                              Point = contour.Points[idx],
                              Prev = null,
                              Next = null,
                              EdgeWithPrev = contour.Edges[idx != 0 ? idx - 1 : contour.Points.Count - 1],
                              EdgeWithNext = contour.Edges[idx]
                          })
                          .ToList();

                // Link vertices in a circle:
                for (var idx = 0; idx < contour.Points.Count; idx++)
                {
                    vertices[idx].Prev = vertices[idx != 0 ? idx - 1 : contour.Points.Count - 1];
                    vertices[idx].Next = vertices[(idx + 1) % contour.Points.Count];
                }

                // Get rid of linearly erasable vertices in the boundary:
                var count = vertices.Count;
                // Each test sees the links as updated by earlier removals in this loop, so a run
                // of straight corners is removed one after another. Removed entries become null,
                // and count tracks the vertices still linked.
                for (var idx = 0; idx < vertices.Count; idx++)
                {
                    if (vertices[idx].LinearlyErasable)
                    {
                        var vert = vertices[idx];
                        var vPrev = vert.Prev;
                        var vNext = vert.Next;

                        vPrev.Next = vNext;
                        vNext.Prev = vPrev;

                        vertices[idx] = null;

                        --count;
                    }
                }

                if (count < 3)
                {
                    throw new Exception("On removing linearly erasable vertices, at least 3 should remain!");
                }

                // Any surviving vertex can start; from here on only the links matter.
                var v = vertices.First(x => x != null);
                vertices = null;

                // Ear clipping:
                do
                {
                    var startOfLinkage = v;

                    // A full lap without an ear throws, and the caller then keeps the input
                    // triangles.
                    while (!v.IsEar())
                    {
                        v = v.Next;
                        if (v.Equals(startOfLinkage))
                        {
                            throw new Exception("No ears left!");
                        }
                    }

                    // Sides Prev->v and v->Next are contour sides and keep their flags. The
                    // closing side Next->Prev is a new diagonal, except in the last triangle,
                    // where Prev's EdgeWithPrev flags exactly that side.
                    clipTriangles.Add(
                        new EarClipTriangle(
                            in v.Prev.Point, in v.Point, in v.Next.Point,
                            v.EdgeWithPrev, v.EdgeWithNext,
                            count == 3 ? v.Prev.EdgeWithPrev : false
                        ));

                    if (count == 3)
                    {
                        return ConstructTriangles(
                            origTriangles,
                            projector,
                            contour.TriangleIndices,
                            clipTriangles,
                            occluded, multiple);
                    }

                    // count can drop by more than one when collinear neighbours are absorbed, and
                    // can then fall below 3.
                    v = EraseEar(v, out int numRemoved);
                    count -= numRemoved;

                } while (count >= 3);

                throw new Exception("On clipping an ear from X > 3 remaining vertices, at least 3 vertices should remain...");
            }
        }

        /// <summary>
        /// Overlap tests between projected contours, in exact integer arithmetic.
        /// </summary>
        private static class ExactArithmetic2D
        {
            /// <summary>
            /// Axis-aligned box with inclusive bounds.
            /// </summary>
            public struct FlatBox
            {
                public readonly Vector2<uint> MinPoint;
                public readonly Vector2<uint> MaxPoint;

                public FlatBox(in Vector2<uint> pt1, in Vector2<uint> pt2, in Vector2<uint> pt3)
                {
                    MinPoint = new Vector2<uint>( Math.Min(pt1.X, Math.Min(pt2.X, pt3.X))
                                                , Math.Min(pt1.Y, Math.Min(pt2.Y, pt3.Y)));

                    MaxPoint = new Vector2<uint>( Math.Max(pt1.X, Math.Max(pt2.X, pt3.X))
                                                , Math.Max(pt1.Y, Math.Max(pt2.Y, pt3.Y)));
                }

                /// <summary>
                /// Smallest box holding both boxes; used when two contours are joined.
                /// </summary>
                public FlatBox(in FlatBox left, in FlatBox right)
                {
                    MinPoint = new Vector2<uint>( Math.Min(left.MinPoint.X, right.MinPoint.X)
                                                , Math.Min(left.MinPoint.Y, right.MinPoint.Y));

                    MaxPoint = new Vector2<uint>( Math.Max(left.MaxPoint.X, right.MaxPoint.X)
                                                , Math.Max(left.MaxPoint.Y, right.MaxPoint.Y));
                }

                /// <summary>
                /// Inclusive, so boxes that only touch count as overlapping.
                /// </summary>
                public bool OverlapsWith(in FlatBox that) =>
                    MaxPoint.X >= that.MinPoint.X && MinPoint.X <= that.MaxPoint.X &&
                    MaxPoint.Y >= that.MinPoint.Y && MinPoint.Y <= that.MaxPoint.Y;

                public bool Contains(in Vector2<uint> pt) =>
                    pt.X >= MinPoint.X && pt.X <= MaxPoint.X &&
                    pt.Y >= MinPoint.Y && pt.Y <= MaxPoint.Y;

                /// <summary>
                /// Tells whether segment p-q, at coordinate1 = t1, has coordinate2 within [l2, h2],
                /// without dividing. The crossing value is n / dq, so both bounds are compared
                /// after multiplying by dq. E.g. p = (0,0), q = (4,8), t1 = 2: dq = 4 and n = 2*8 =
                /// 16, so the crossing is at 4 and it hits when 4*l2 &lt;= 16 &lt;= 4*h2. t1 must
                /// lie between p1 and q1, or the unsigned subtractions wrap.
                /// </summary>
                private static bool Hits(uint p1, uint p2, uint q1, uint q2, uint t1, uint l2, uint h2)
                {
                    uint dq;
                    // The two weights add up to dq, so n is at most dq times the larger
                    // coordinate2, which stays below 2^64.
                    ulong n;
                    if (p1 > q1)
                    {
                        dq = p1 - q1;
                        n = (ulong)(t1 - q1) * p2 + (ulong)(p1 - t1) * q2;
                    }
                    else
                    {
                        dq = q1 - p1;
                        n = (ulong)(q1 - t1) * p2 + (ulong)(t1 - p1) * q2;
                    }

                    return n <= (ulong)h2 * dq && n >= (ulong)l2 * dq;
                }

                /// <summary>
                /// True when the closed segment p-q touches the box, including at a corner or along
                /// a side.
                /// </summary>
                public bool OverlapWithSegment(in Vector2<uint> p, in Vector2<uint> q)
                {
                    // Max X on segment
                    var maxX = Math.Max(p.X, q.X);

                    // Does the segment lie left of the box?
                    if (maxX < MinPoint.X) return false;

                    // Min X on segment
                    var minX = Math.Min(p.X, q.X);

                    // Does the segment lie right of the box?
                    if (minX > MaxPoint.X) return false;


                    // Max Y on segment
                    var maxY = Math.Max(p.Y, q.Y);

                    // Does the segment lie below the box?
                    if (maxY < MinPoint.Y) return false;

                    // Min Y on segment
                    var minY = Math.Min(p.Y, q.Y);

                    // Does the segment lie above the box?
                    if (minY > MaxPoint.Y) return false;

                    // Once all four range tests pass, a horizontal or vertical segment must meet
                    // the box.
                    if (p.X == q.X) return true;
                    if (p.Y == q.Y) return true;

                    if (Contains(in p)) return true;
                    if (Contains(in q)) return true;

                    // Otherwise the segment must cross one of the four box sides. Each test runs
                    // only when that side's line lies within the segment's range, which Hits
                    // requires.
                    if (minX <= MinPoint.X && maxX >= MinPoint.X && Hits(p.X, p.Y, q.X, q.Y, MinPoint.X, MinPoint.Y, MaxPoint.Y)) return true;
                    if (minX <= MaxPoint.X && maxX >= MaxPoint.X && Hits(p.X, p.Y, q.X, q.Y, MaxPoint.X, MinPoint.Y, MaxPoint.Y)) return true;
                    if (minY <= MinPoint.Y && maxY >= MinPoint.Y && Hits(p.Y, p.X, q.Y, q.X, MinPoint.Y, MinPoint.X, MaxPoint.X)) return true;
                    if (minY <= MaxPoint.Y && maxY >= MaxPoint.Y && Hits(p.Y, p.X, q.Y, q.X, MaxPoint.Y, MinPoint.X, MaxPoint.X)) return true;

                    return false;
                }
            }

            /// <summary>
            /// True only for a proper crossing: a side of each contour, with each side's endpoints
            /// strictly on opposite sides of the other's line. Touching, shared endpoints and
            /// collinear overlap do not count here. Side idx runs from point idx - 1 to point idx.
            /// </summary>
            private static bool XCrossing(in FlatBox leftBox, in List<Vector2<uint>> leftList, in FlatBox rightBox, in List<Vector2<uint>> rightList)
            {
                // Right sides that touch the left box; only these can cross a left side.
                var candidateRightIndices = new List<int>(rightList.Count);

                for (var ridx = 0; ridx < rightList.Count; ridx++)
                {
                    var rp = rightList[ridx != 0 ? ridx - 1 : rightList.Count - 1];
                    var rq = rightList[ridx];
                    if (leftBox.OverlapWithSegment(in rp, in rq))
                    {
                        candidateRightIndices.Add(ridx);
                    }
                }

                for (var lidx = 0; lidx < leftList.Count; lidx++)
                {
                    var lp = leftList[lidx != 0 ? lidx - 1 : leftList.Count - 1];
                    var lq = leftList[lidx];
                    if (rightBox.OverlapWithSegment(in lp, in lq))
                    {
                        foreach (var ridx in candidateRightIndices)
                        {
                            var rp = rightList[ridx != 0 ? ridx - 1 : rightList.Count - 1];
                            var rq = rightList[ridx];

                            // rFlag and lFlag place lp and lq against line rp-rq; lqFlag and
                            // rqFlag place rp and rq against line lp-lq. All four must be nonzero,
                            // and each pair must differ.
                            var rFlag = IntegerGeometry.CornerCrossSign(in lp, in rp, in rq);
                            if (rFlag != 0)
                            {
                                var lFlag = IntegerGeometry.CornerCrossSign(in lq, in rp, in rq);
                                if (lFlag != 0)
                                {
                                    if (rFlag != lFlag)
                                    {
                                        var lqFlag = IntegerGeometry.CornerCrossSign(in rp, in lp, in lq);
                                        if (lqFlag != 0)
                                        {
                                            var rqFlag = IntegerGeometry.CornerCrossSign(in rq, in lp, in lq);
                                            if (rqFlag != 0)
                                            {
                                                if (lqFlag != rqFlag)
                                                {
                                                    // Xedges: (lp, lq) & (rp, rq)
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// True when a corner of either contour lies inside the other, or on one of its sides
            /// away from its corners, or when sides properly cross. Shared corners, such as both
            /// ends of a shared side, do not count, so two triangles meeting along a side pass.
            /// </summary>
            public static bool UndesiredOverlap(in FlatBox leftBox, in List<Vector2<uint>> leftList, in FlatBox rightBox, in List<Vector2<uint>> rightList)
            {
                foreach (var l in leftList)
                {
                    // The box test skips the point-location call for most points.
                    if (rightBox.Contains(in l))
                    {
                        var loc = IntegerGeometry.LocationOf(rightList, in l);
                        if (IntegerGeometry.IsInsideOrOnEdgeButNotOnVertex(loc))
                        {
                            return true;
                        }
                    }
                }

                foreach (var r in rightList)
                {
                    if (leftBox.Contains(in r))
                    {
                        var loc = IntegerGeometry.LocationOf(leftList, in r);
                        if (IntegerGeometry.IsInsideOrOnEdgeButNotOnVertex(loc))
                        {
                            return true;
                        }
                    }
                }

                return XCrossing(in leftBox, in leftList, in rightBox, in rightList);
            }
        }

        /// <summary>
        /// Plane keys, projection and area checks in 64- and 96-bit integers.
        /// </summary>
        private static class ExactArithmetic3D
        {
            /// <summary>
            /// Cross product of p1-&gt;p2 and p2-&gt;p3; its length is twice the triangle's area,
            /// and its direction follows P1, P2, P3 by the right-hand rule. Unsigned differences
            /// wrap, and casting to int yields the signed difference while it fits in an int.
            /// Products are taken in long.
            /// </summary>
            private static Vector3<long> RegularNormal(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3)
            {
                int l_x = (int)(p2.X - p1.X),
                    l_y = (int)(p2.Y - p1.Y),
                    l_z = (int)(p2.Z - p1.Z),

                    r_x = (int)(p3.X - p2.X),
                    r_y = (int)(p3.Y - p2.Y),
                    r_z = (int)(p3.Z - p2.Z);

                return new Vector3<long>((long)l_y * (long)r_z - (long)l_z * (long)r_y,
                                          (long)l_z * (long)r_x - (long)l_x * (long)r_z,
                                          (long)l_x * (long)r_y - (long)l_y * (long)r_x);
            }

            /// <summary>
            /// Divides by the gcd of the components, keeping signs, so parallel normals of any
            /// length share one key: (4, -6, 0) becomes (2, -3, 0). A zero vector stays zero, since
            /// its gcd is 0.
            /// </summary>
            private static Vector3<long> Reduce(in Vector3<long> n)
            {
                return Numbers.Gcd64(n.X, Numbers.Gcd64(n.Y, n.Z)) switch
                {
                    0 => new Vector3<long>(0, 0, 0),
                    var div => new Vector3<long>(n.X / div, n.Y / div, n.Z / div),
                };
            }

            /// <summary>
            /// Returns k when vector = k * reduced for a whole k &gt;= 0, and 0 otherwise. E.g. (0,
            /// 0, 12) over (0, 0, 1) gives 12, while (0, 0, -12) gives 0. The first nonzero
            /// component of reduced picks the divisor, and the check below confirms all three
            /// components.
            /// </summary>
            private static long Divide(in Vector3<long> vector, in Vector3<long> reduced)
            {
                long div;
                if (reduced.X != 0)
                {
                    div = vector.X / reduced.X;
                }
                else if (reduced.Y != 0)
                {
                    div = vector.Y / reduced.Y;
                }
                else if (reduced.Z != 0)
                {
                    div = vector.Z / reduced.Z;
                }
                else
                {
                    return 0;
                }

                if ((div < 0) || (vector.X != div * reduced.X) || (vector.Y != div * reduced.Y) || (vector.Z != div * reduced.Z))
                {
                    return 0;
                }
                return div;
            }

            /// <summary>
            /// Compares the total area of two triangle sets on one plane. Each triangle counts as
            /// the multiple k of the reduced normal, which is proportional to its area. A
            /// degenerate or reversed triangle gives 0 and fails the whole check.
            /// </summary>
            public static bool EqualArea(IEnumerable<MergeTriangle> first, IEnumerable<MergeTriangle> second, in Vector3<long> reduced)
            {
                long sum1 = 0;
                foreach (var trg in first)
                {
                    var dArea = RegularNormal(trg.P1, trg.P2, trg.P3);
                    var dDiv = Divide(in dArea, reduced);
                    if (dDiv == 0)
                    {
                        return false;
                    }
                    sum1 += dDiv;
                }

                long sum2 = 0;
                foreach (var trg in second)
                {
                    var dArea = RegularNormal(trg.P1, trg.P2, trg.P3);
                    var dDiv = Divide(in dArea, reduced);
                    if (dDiv == 0)
                    {
                        return false;
                    }
                    sum2 += dDiv;
                }

                return sum1 == sum2;
            }

            /// <summary>
            /// Exact key of a plane plus its flags: the reduced normal n and n·p1, which is the
            /// same for every point on the plane.
            /// </summary>
            public struct SpecialPlane : IEquatable<SpecialPlane>
            {
                public readonly Vector3<long> Normal;
                /// <summary>
                /// n·p1 can exceed 64 bits, since each term is a long times a uint, so it is summed
                /// in Int96.
                /// </summary>
                public readonly Int96 Projection;
                public readonly bool Occluded;
                public readonly bool Multiple;

                public SpecialPlane(in Vector3<uint> p1, in Vector3<uint> p2, in Vector3<uint> p3, bool occluded, bool multiple)
                {
                    // Reduced first, so triangles of any size on one plane share the key.
                    Normal = Reduce(RegularNormal(in p1, in p2, in p3));
                    Projection = Int96.Sum(Int96.Sum(Int96.Multiply(Normal.X, p1.X), Int96.Multiply(Normal.Y, p1.Y)), Int96.Multiply(Normal.Z, p1.Z));
                    Occluded = occluded;
                    Multiple = multiple;
                }

                /// <summary>
                /// Compares every field, including the flags, to match GetHashCode.
                /// </summary>
                public bool Equals(SpecialPlane that) => Normal.X == that.Normal.X && Normal.Y == that.Normal.Y && Normal.Z == that.Normal.Z &&
                                                         Projection.High == that.Projection.High && Projection.Low == that.Projection.Low &&
                                                         Occluded == that.Occluded && Multiple == that.Multiple;

                public override bool Equals(object obj)
                {
                    if (obj is SpecialPlane plane)
                    {
                        return Equals(plane);
                    }
                    return false;
                }

                public override int GetHashCode() =>
                    HashCode.Combine(Normal.X, Normal.Y, Normal.Z, Projection.High, Projection.Low, Occluded, Multiple);
            }

            /// <summary>
            /// Drops one axis to map a plane's points to 2D: the axis of the first nonzero normal
            /// component in Z, Y, X order, which keeps the mapping one-to-one within the plane. The
            /// two kept axes are ordered so a projected triangle's 2D cross product equals the
            /// magnitude of that normal component. E.g. for normal (0, 0, -3), axes (Y, X) turn a
            /// cross product of -3 into +3.
            /// </summary>
            public struct Projector
            {
                /// <summary>
                /// Each name gives the 3D axes used as 2D X and Y, in that order.
                /// </summary>
                private enum Axis12 : byte { eXY, eYX, eZX, eXZ, eYZ, eZY, }

                private readonly Axis12 _axis12;

                public Projector(in Vector3<long> reduced)
                {
                    if (reduced.Z != 0)
                    {
                        _axis12 = reduced.Z < 0 ? Axis12.eYX : Axis12.eXY;
                        return;
                    }
                    if (reduced.Y != 0)
                    {
                        _axis12 = reduced.Y < 0 ? Axis12.eXZ : Axis12.eZX;
                        return;
                    }
                    if (reduced.X != 0)
                    {
                        _axis12 = reduced.X < 0 ? Axis12.eZY : Axis12.eYZ;
                        return;
                    }
                    throw new Exception("reduced = (0, 0, 0).");
                }

                /// <summary>
                /// The default arm is eZY.
                /// </summary>
                public Vector2<uint> Project(in Vector3<uint> point) => _axis12 switch
                {
                    Axis12.eXY => new Vector2<uint>(in point.X, in point.Y),
                    Axis12.eYX => new Vector2<uint>(in point.Y, in point.X),
                    Axis12.eZX => new Vector2<uint>(in point.Z, in point.X),
                    Axis12.eXZ => new Vector2<uint>(in point.X, in point.Z),
                    Axis12.eYZ => new Vector2<uint>(in point.Y, in point.Z),
                    _ => new Vector2<uint>(in point.Z, in point.Y),
                };
            }
        }

        /// <summary>
        /// Groups collinear segments by their line and joins the overlapping ones.
        /// </summary>
        private static class Lines
        {
            /// <summary>
            /// Key of a line: its smallest whole-step direction, a canonical lattice point on it,
            /// and the occlusion flag.
            /// </summary>
            public struct SpecialLine : IEquatable<SpecialLine>
            {
                public readonly Vector3<int> Direction;
                public readonly Vector3<int> Origin;
                public readonly bool Occluded;

                public SpecialLine(in MergeEdge e)
                {
                    // P2 - P1 after MergeEdge's ordering, so the first nonzero component in Z, Y,
                    // X order is positive and all edges of one line share the direction's sign.
                    var dir = new Vector3<int>((int)e.P2.X - (int)e.P1.X
                                                , (int)e.P2.Y - (int)e.P1.Y
                                                , (int)e.P2.Z - (int)e.P1.Z);
                    // Dividing by the gcd gives the smallest whole step along the line; a zero gcd
                    // means P1 equals P2.
                    var div = Numbers.Gcd32(dir.X, Numbers.Gcd32(dir.Y, dir.Z));
                    if (div == 0)
                    {
                        throw new Exception("It's a point...");
                    }

                    Direction = new Vector3<int>( dir.X / div
                                                , dir.Y / div
                                                , dir.Z / div);

                    // cX, cY and cZ count how many whole steps back from P1 keep each coordinate
                    // within 0..int.MaxValue, and the smallest is used. A zero direction component
                    // never limits. Stepping back that far from any lattice point of the line
                    // reaches the same point, so Origin does not depend on which edge built the
                    // key. E.g. direction (0, 0, 1) with P1 = (3, 4, 10) gives k = 10 and Origin
                    // (3, 4, 0), and P1 = (3, 4, 7) gives the same Origin.
                    var cX = Direction.X == 0 ? int.MaxValue : (int)(Direction.X < 0 ? (uint)int.MaxValue - e.P1.X : e.P1.X) / Math.Abs(Direction.X);
                    var cY = Direction.Y == 0 ? int.MaxValue : (int)(Direction.Y < 0 ? (uint)int.MaxValue - e.P1.Y : e.P1.Y) / Math.Abs(Direction.Y);
                    var cZ = Direction.Z == 0 ? int.MaxValue : (int)(Direction.Z < 0 ? (uint)int.MaxValue - e.P1.Z : e.P1.Z) / Math.Abs(Direction.Z);
                    var k = Math.Min(cX, Math.Min(cY, cZ));

                    Origin = new Vector3<int>((int)e.P1.X - k * Direction.X
                                               , (int)e.P1.Y - k * Direction.Y
                                               , (int)e.P1.Z - k * Direction.Z);
                    Occluded = e.Occluded;
                }

                /// <summary>
                /// Direction, Origin and Occluded together, matching GetHashCode.
                /// </summary>
                public bool Equals(SpecialLine that) =>
                    Direction.Equals(that.Direction) &&
                    Origin.Equals(that.Origin) &&
                    Occluded == that.Occluded;

                public override bool Equals(object obj)
                {
                    if (obj is SpecialLine line)
                    {
                        return Equals(line);
                    }
                    return false;
                }

                public override int GetHashCode() => HashCode.Combine(Direction, Origin, Occluded);
            }

            /// <summary>
            /// Bounding-box test of query against the box spanned by left and right; for three
            /// collinear points it holds exactly when query lies on the segment.
            /// </summary>
            private static bool OnOrInBetweenIfCollinear(in Vector3<uint> query, in Vector3<uint> left, in Vector3<uint> right)
            {
                return query.X >= Math.Min(left.X, right.X) && query.X <= Math.Max(left.X, right.X) &&
                       query.Y >= Math.Min(left.Y, right.Y) && query.Y <= Math.Max(left.Y, right.Y) &&
                       query.Z >= Math.Min(left.Z, right.Z) && query.Z <= Math.Max(left.Z, right.Z);
            }

            /// <summary>
            /// Turns a collinear triangle into at most one segment covering its flagged sides, and
            /// files it by line. Triangles with no flagged side, or whose three points coincide,
            /// add nothing.
            /// </summary>
            public static void ProcessLinearTriangle(Dictionary<SpecialLine, List<MergeEdge>> groups, in MergeTriangle t)
            {
                if (!t.Edge12 && !t.Edge23 && !t.Edge31)
                {
                    return;
                }

                var along1 = t.P1.Equals(t.P2);
                var along2 = t.P2.Equals(t.P3);
                var along3 = t.P3.Equals(t.P1);
                if (along1 && along2 && along3)
                {
                    // Single point.
                    return;
                }

                // Two points coincide, so both remaining sides are the same segment, which is kept
                // if either of their flags is set.
                if (along1)
                {
                    if (t.Edge23 || t.Edge31)
                    {
                        var edge = new MergeEdge(t.P3, t.P1, t.Occluded);
                        Insert(groups, in edge);
                    }
                    return;
                }
                if (along2)
                {
                    if (t.Edge12 || t.Edge31)
                    {
                        var edge = new MergeEdge(t.P1, t.P2, t.Occluded);
                        Insert(groups, in edge);
                    }
                    return;
                }
                if (along3)
                {
                    if (t.Edge12 || t.Edge23)
                    {
                        var edge = new MergeEdge(t.P2, t.P3, t.Occluded);
                        Insert(groups, in edge);
                    }
                    return;
                }

                // Three distinct collinear points:
                if (OnOrInBetweenIfCollinear(t.P1, t.P2, t.P3))
                {
                    // P1 lies between P2 and P3, so side 23 is the whole span; it also stands in
                    // for sides 12 and 31 when both are flagged, since together they cover it.
                    // Otherwise the one flagged short side is kept, and the last block covers the
                    // case where only Edge31 is set.
                    if (t.Edge23 || t.Edge12 && t.Edge31)
                    {
                        var edge = new MergeEdge(t.P2, t.P3, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                    if (t.Edge12)
                    {
                        var edge = new MergeEdge(t.P1, t.P2, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                    {
                        var edge = new MergeEdge(t.P3, t.P1, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                }
                // P2 lies in the middle, so side 31 is the span.
                if (OnOrInBetweenIfCollinear(t.P2, t.P3, t.P1))
                {
                    if (t.Edge31 || t.Edge12 && t.Edge23)
                    {
                        var edge = new MergeEdge(t.P3, t.P1, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                    if (t.Edge12)
                    {
                        var edge = new MergeEdge(t.P1, t.P2, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                    {
                        var edge = new MergeEdge(t.P2, t.P3, t.Occluded);
                        Insert(groups, in edge);
                        return;
                    }
                }

                // What remains is P3 lying between P1 and P2, so side 12 is the span.
                if (t.Edge12 || t.Edge31 && t.Edge23)
                {
                    var edge = new MergeEdge(t.P1, t.P2, t.Occluded);
                    Insert(groups, in edge);
                    return;
                }
                // Only Edge31 alone or Edge23 alone can be left here.
                if (t.Edge31)
                {
                    var edge = new MergeEdge(t.P3, t.P1, t.Occluded);
                    Insert(groups, in edge);
                    return;
                }

                {
                    var edge = new MergeEdge(t.P2, t.P3, t.Occluded);
                    Insert(groups, in edge);
                    return;
                }
            }

            /// <summary>
            /// Appends the edge to its line's list, creating the list on first use.
            /// </summary>
            public static void Insert(Dictionary<SpecialLine, List<MergeEdge>> groups, in MergeEdge edge)
            {
                var line = new SpecialLine(in edge);

                if (groups.TryGetValue(line, out var similar))
                {
                    similar.Add(edge);
                }
                else
                {
                    groups[line] = new List<MergeEdge> { edge };
                }
            }

            /// <summary>
            /// Joins edges on one line whose intervals overlap or touch, in passes that repeat
            /// until nothing changes. E.g. [0, 3] and [3, 5] become [0, 5], while [0, 3] and [4, 5]
            /// stay apart. Relies on all edges sharing a SpecialLine, so their Interval uses one
            /// axis. Mutates and returns the given list.
            /// </summary>
            public static List<MergeEdge> Merge(List<MergeEdge> edges)
            {
                int countAfterPass = edges.Count;
                int countBeforePass = countAfterPass + 1;
                // flags[r] marks an edge absorbed in the current pass. The array is sized once,
                // and only the first countBeforePass entries are used.
                bool[] flags = Enumerable.Repeat(false, countAfterPass).ToArray();
                while (countBeforePass > countAfterPass)
                {
                    countBeforePass = countAfterPass;
                    for (var l = 0; l < countBeforePass; l++)
                    {
                        flags[l] = false;
                    }

                    for (var l = 0; l < countBeforePass; l++)
                    {
                        if (!flags[l])
                        {
                            for (var r = l + 1; r < countBeforePass; r++)
                            {
                                if (!flags[r])
                                {
                                    var lInterval = edges[l].Interval();
                                    var rInterval = edges[r].Interval();

                                    // The comparison is inclusive, so end-to-end pieces join too.
                                    if (lInterval.s2 >= rInterval.s1 && rInterval.s2 >= lInterval.s1)
                                    {
                                        // The lower s1 and higher s2 choose the endpoints. The
                                        // result replaces l, so later r in the same pass are
                                        // tested against the widened edge. Occluded is part of the
                                        // line key and so equal for all.
                                        edges[l] = new MergeEdge(
                                            lInterval.s1 < rInterval.s1 ? edges[l].P1 : edges[r].P1,
                                            lInterval.s2 > rInterval.s2 ? edges[l].P2 : edges[r].P2,
                                            edges[l].Occluded);
                                        flags[r] = true;
                                    }
                                }
                            }
                        }
                    }

                    // Compacts the survivors to the front in order, then cuts off the tail.
                    countAfterPass = 0;
                    for (int j = 0; j < countBeforePass; j++)
                    {
                        if (!flags[j])
                        {
                            edges[countAfterPass++] = edges[j];
                        }
                    }
                    edges.RemoveRange(countAfterPass, countBeforePass - countAfterPass);
                }

                return edges;
            }
        }

        #region Math Helpers

        /// <summary>
        /// A 96-bit two's complement value, with Low holding bits 0-63 and High bits 64-95.
        /// Arithmetic wraps modulo 2^96 and is exact while the true value fits.
        /// </summary>
        public struct Int96
        {
            public readonly ulong Low;
            public readonly uint High;

            private Int96(uint high, ulong low)
            {
                Low = low;
                High = high;
            }

            public static Int96 Sum(in Int96 a, in Int96 b)
            {
                // A wrapped low sum is smaller than an addend, which gives the carry into High.
                ulong sl = a.Low + b.Low;
                return new Int96(a.High + b.High + (uint)(sl < a.Low ? 1 : 0), sl);
            }

            /// <summary>
            /// Multiplies a signed long by an unsigned int. The long's 64 bits are multiplied as if
            /// unsigned, in 32-bit halves; for negative a this adds b * 2^64, which subtracting b
            /// from High undoes. E.g. Multiply(-1, 5) gives High 0xFFFFFFFF and Low 2^64 - 5, the
            /// 96-bit form of -5.
            /// </summary>
            public static Int96 Multiply(in long a, in uint b)
            {
                // The default value is zero.
                if (a == 0 || b == 0) return new Int96();

                unchecked
                {
                    var ex = (uint)a;
                    var ey = (uint)(a >> 32);

                    var sr = (ulong)ex * (ulong)b;
                    var th = (ulong)ey * (ulong)b;
                    // th is shifted into bits 32-95: its lower half joins tr, and its upper half
                    // goes to c together with tr's carry.
                    var tr = sr + (th << 32);
                    uint c = (uint)(th >> 32) + (uint)(tr < sr ? 1 : 0);

                    return new Int96(a > 0 ? c : c - b, tr);
                }
            }
        }

        private static class Numbers
        {
            /// <summary>
            /// Euclid by remainder on absolute values. When one value reaches zero the other is the
            /// gcd, and a | b returns it. Gcd(0, 0) is 0, which callers treat as a zero vector.
            /// </summary>
            public static long Gcd64(long a, long b)
            {
                a = Math.Abs(a);
                b = Math.Abs(b);

                while (a != 0 && b != 0)
                {
                    if (a > b) a %= b;
                    else b %= a;
                }

                return a | b;
            }

            public static int Gcd32(int a, int b)
            {
                a = Math.Abs(a);
                b = Math.Abs(b);

                while (a != 0 && b != 0)
                {
                    if (a > b) a %= b;
                    else b %= a;
                }

                return a | b;
            }
        }
        #endregion
    }
}
