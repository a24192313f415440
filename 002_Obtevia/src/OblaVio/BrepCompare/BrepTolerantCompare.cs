/*
 * Decides whether two boundary-representation models match within tolerance, with each side's
 * vertices placed in a common frame by that model's own transformation. Compare runs a
 * breadth-first walk. It seeds from a vertex pair that agrees in position and valence, then at
 * each pair matches the outgoing coedges (end vertex, edge curve, face) against the reference's,
 * queuing newly reached pairs. Disconnected pieces get a fresh seed. If that pass fails and a
 * lamina edge was seen while coedges were gathered, the vertex results are cleared and the walk
 * reruns over plain edges. Neighbour lists and pairwise vertex, edge and face results are memoised
 * in dictionaries that last as long as the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;
using OblaVio.QColor;
using OblaVio.BrepVariants;
using Vertex = OblaVio.BrepVariants.Vertex;

namespace OblaVio.BrepCompare
{
    public partial class BrepTolerantCompare
    {
        /// <summary>
        /// Set while coedge lists are built, whenever an outgoing coedge's edge reports IsLamina;
        /// Compare reads it to decide on the plain-edge pass, so it only carries meaning after the
        /// coedge pass has run.
        /// </summary>
        private bool _hasLamina;

        /// <summary>
        /// Each side keeps its own transformation, so every point and curve is moved into a shared
        /// frame before it is compared.
        /// </summary>
        public BrepTolerantCompare(LabeledBrep brep, LabeledBrep brepRef) :
            this(new LabeledVertices(brep.Brep.EnumerateVertices(), brep.Transformation),
                new LabeledVertices(brepRef.Brep.EnumerateVertices(), brepRef.Transformation))
        {
            // Runs after the chained constructor; when the color indices differ, every comparison
            // pass returns false before any geometry is examined.
            _equalColors = brep.Brep.GetColorIndex() == brepRef.Brep.GetColorIndex();
        }

        /// <summary>
        /// Both models are taken as already sharing a frame, so each side gets the identity
        /// transformation.
        /// </summary>
        public BrepTolerantCompare(Brep brep, Brep brepRef) :
            this(new LabeledVertices(brep.EnumerateVertices(), OblaVio.Transformations.TransformSRT.Identity()),
                new LabeledVertices(brepRef.EnumerateVertices(), OblaVio.Transformations.TransformSRT.Identity()))
        {
            _equalColors = brep.GetColorIndex() == brepRef.GetColorIndex();
        }

        /// <summary>
        /// Keyed on the vertex pair only; the useCoEdges flag that shaped the stored result is not
        /// part of the key.
        /// </summary>
        private readonly Dictionary<Tuple<Vertex, Vertex>, bool> _verticesMapping = new Dictionary<Tuple<Vertex, Vertex>, bool>();
        private readonly Dictionary<(Face, Face), bool> _faceCache = new Dictionary<(Face, Face), bool>();

        private readonly Dictionary<Face, double> _faceToDiagonal = new Dictionary<Face, double>();

        private readonly Dictionary<(Edge, Edge), bool> _edgeCache = new Dictionary<(Edge, Edge), bool>();

        /// <summary>
        /// Per-vertex neighbour lists, one dictionary per model, filled lazily on first request and
        /// kept for the instance's lifetime.
        /// </summary>
        private readonly Dictionary<Vertex, List<EdgeWithVertex>> _edgeMap = new Dictionary<Vertex, List<EdgeWithVertex>>();
        private readonly Dictionary<Vertex, List<EdgeWithVertex>> _edgeMapRef = new Dictionary<Vertex, List<EdgeWithVertex>>();

        private readonly Dictionary<Vertex, List<CoEdge>> _coEdgeMap = new Dictionary<Vertex, List<CoEdge>>();
        private readonly Dictionary<Vertex, List<CoEdge>> _coEdgeMapRef = new Dictionary<Vertex, List<CoEdge>>();

        private readonly bool _equalColors = true;

        /// <summary>
        /// Pairs an edge with its far vertex and caches that vertex's transformed point, so sorting
        /// orders a vertex's edges by where they lead.
        /// </summary>
        private readonly struct EdgeWithVertex : IComparable<EdgeWithVertex>
        {
            public readonly Edge Edge;
            public readonly Vertex Vertex;

            private readonly IwVector3d _point;

            public EdgeWithVertex(Edge e, Vertex v, LabeledVertices vertices)
            {
                Edge = e;
                Vertex = v;
                _point = GetVertexPoint(v, vertices);
            }

            int IComparable<EdgeWithVertex>.CompareTo(EdgeWithVertex other)
            {
                // Points within 1e-10 of each other compare as equal; otherwise the order follows
                // VectorCompare.Compare.
                return MathUtilities.VectorCompare.Compare(_point, other._point, 1e-10);
            }
        }

        /// <summary>
        /// Built straight from vertex sets, so _equalColors keeps its default of true.
        /// </summary>
        public BrepTolerantCompare(LabeledVertices labeledVertices, LabeledVertices labeledVerticesRef)
        {
            LabeledVertices = labeledVertices;
            LabeledVerticesRef = labeledVerticesRef;
        }

        public LabeledVertices LabeledVertices { get; private set; }

        public LabeledVertices LabeledVerticesRef { get; private set; }

        public bool Compare()
        {
            if (CompareWithEdges(useCoEdges: true))
            {
                return true;
            }

            // Only models with a lamina edge get the second pass. Vertex results are cleared
            // because they were computed with coedge valences, while the edge and face results do
            // not depend on the flag and are reused.
            if (_hasLamina)
            {
                _verticesMapping.Clear();
                return CompareWithEdges(useCoEdges: false);
            }

            return false;
        }

        /// <summary>
        /// Walks both models breadth-first from one matched vertex pair, matching each vertex's
        /// neighbours in order; edge and face results are cached per pair across both passes.
        /// </summary>
        private bool CompareWithEdges(bool useCoEdges = true)
        {
            if (!_equalColors)
            {
                return false;
            }

            var hasVertices = LabeledVertices.Vertices.Any();
            var hasVerticesRef = LabeledVerticesRef.Vertices.Any();

            if (!hasVertices && !hasVerticesRef)
            {
                return true; // No vertices to compare
            }

            // Two empty models match; an empty model never matches a non-empty one.
            if ((!hasVertices && hasVerticesRef) || (hasVertices && !hasVerticesRef))
            {
                return false; // One has vertices, the other does not
            }

            Queue<(Vertex, Vertex)> upcomingVertices = new Queue<(Vertex, Vertex)>();

            // The reference seed is the first reference vertex that lies within tolerance and has
            // the same valence.
            Vertex vertexStart = LabeledVertices.Vertices.First();

            var initialRef = findInitialMatchingVertex(vertexStart, useCoEdges);

            if (initialRef.IsNull())
            {
                return false;
            }

            upcomingVertices.Enqueue((vertexStart, initialRef));

            // Only this model's vertices are tracked; the reference side is checked by count once
            // every vertex here has been matched.
            var matchedVertices = new HashSet<Vertex>() { vertexStart };

            bool allVerticesMatched;

            do
            {
                // An empty queue means either the whole walk is done or the current connected
                // piece is exhausted. At the end, 8 matched here against 8 reference vertices
                // returns true, while 8 against 9 returns false.
                if (!upcomingVertices.TryDequeue(out var next))
                {
                    if (matchedVertices.Count == LabeledVertices.Vertices.Count())
                    {
                        return matchedVertices.Count == LabeledVerticesRef.Vertices.Count();
                    }

                    // Seeds the next disconnected piece from the first vertex not yet matched.
                    var start = LabeledVertices.Vertices.Where(v => !matchedVertices.Contains(v)).First();

                    var refer = findInitialMatchingVertex(start, useCoEdges);

                    if (refer.IsNull())
                    {
                        return false;
                    }

                    next = (start, refer);
                }

                var (vertex, vertexRef) = next;

                // The loop stops at the first failed check; the only way to return true is the
                // count check above.
                allVerticesMatched = useCoEdges ?
                    CheckWithCoEdges(vertex, vertexRef) :
                    CheckWithEdges(vertex, vertexRef);
            }
            while (allVerticesMatched);

            return false;

            bool CheckWithCoEdges(Vertex vertex, Vertex vertexRef)
            {
                var orderedCoEdges = GetOrderedCoEdges(_coEdgeMap, vertex, LabeledVertices);
                var orderedCoEdgesRef = GetOrderedCoEdges(_coEdgeMapRef, vertexRef, LabeledVerticesRef);

                // A different valence at the pair means no match.
                if (orderedCoEdges.Count != orderedCoEdgesRef.Count)
                {
                    return false;
                }

                for (int i = 0; i < orderedCoEdges.Count; i++)
                {
                    var coedge = orderedCoEdges[i];
                    var endVertex = coedge.EndVertex().Value;
                    bool found = false;

                    // The search starts at i and wraps round. With 3 coedges and i = 1 it tries
                    // indices 1, 2 and 0, so the aligned position in the two position-sorted lists
                    // is tried first.
                    for (int j = i; j < orderedCoEdgesRef.Count + i; j++)
                    {
                        var coedgeRef = orderedCoEdgesRef[j % orderedCoEdgesRef.Count];
                        var endVertexRef = coedgeRef.EndVertex().Value;

                        if (AreVerticesEqual(endVertex, endVertexRef) &&
                            AreEdgesEqual(coedge.Edge, coedgeRef.Edge) &&
                            AreFacesEqual(coedge.Face, coedgeRef.Face))
                        {
                            // A vertex is enqueued only the first time it is reached, so its
                            // neighbours are walked once.
                            if (matchedVertices.Add(endVertex))
                            {
                                upcomingVertices.Enqueue((endVertex, endVertexRef));
                            }
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        return false;
                    }
                }

                return true;
            }

            bool CheckWithEdges(Vertex vertex, Vertex vertexRef)
            {
                // No count check here, because AreVerticesEqual with useCoEdges false has already
                // compared edge valences.
                var orderedEdges = GetOrderedEdges(_edgeMap, vertex, LabeledVertices);
                var orderedEdgesRef = GetOrderedEdges(_edgeMapRef, vertexRef, LabeledVerticesRef);

                for (int i = 0; i < orderedEdges.Count; i++)
                {
                    var (edge, endVertex) = (orderedEdges[i].Edge, orderedEdges[i].Vertex);
                    bool found = false;

                    for (int j = i; j < orderedEdgesRef.Count + i; j++)
                    {
                        var edgeWithVertexRef = orderedEdgesRef[j % orderedEdgesRef.Count];
                        var (edgeRef, endVertexRef) = (edgeWithVertexRef.Edge, edgeWithVertexRef.Vertex);

                        if (AreVerticesEqual(endVertex, endVertexRef, useCoEdges: false) &&
                            AreEdgesEqual(edge, edgeRef))
                        {
                            // Edges with no faces on either side match on vertex and curve alone.
                            found = !edge.EnumerateFaces().Any() && !edgeRef.EnumerateFaces().Any();

                            if (found)
                            {
                                // A vertex that was already matched still counts as found; only
                                // the enqueue is skipped.
                                if (!matchedVertices.Add(endVertex))
                                {
                                    break;
                                }

                                upcomingVertices.Enqueue((endVertex, endVertexRef));

                                break;
                            }

                            // Every face of this edge needs a matching face on edgeRef. One miss
                            // ends the loop with found false, and the next reference candidate j
                            // is tried.
                            foreach(var face in edge.EnumerateFaces())
                            {
                                found = false;

                                // Find matching face in edgeRef
                                foreach (var faceRef in edgeRef.EnumerateFaces())
                                {
                                    if (AreFacesEqual(face, faceRef))
                                    {
                                        if (matchedVertices.Add(endVertex))
                                        {
                                            upcomingVertices.Enqueue((endVertex, endVertexRef));
                                        }
                                        found = true;
                                        break;
                                    }
                                }

                                if (!found)
                                {
                                    break;
                                }
                            }

                            if (found)
                            {
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Linear scan in reference order; Vertex.Empty() means no candidate, which callers detect
        /// with IsNull.
        /// </summary>
        private Vertex findInitialMatchingVertex(Vertex vertexStart, bool useCoEdges = true)
        {
            foreach (var vertex in LabeledVerticesRef.Vertices)
            {
                if (AreVerticesEqual(vertexStart, vertex, useCoEdges))
                {
                    return vertex;
                }
            }

            return Vertex.Empty();
        }

        /// <summary>
        /// Cached per pair; the cache holds results for one useCoEdges flag and is cleared before
        /// the plain-edge pass.
        /// </summary>
        private bool AreVerticesEqual(Vertex vertex, Vertex vertexRef, bool useCoEdges = true)
        {
            return _verticesMapping.GetValueCreateIfNotExist(new Tuple<Vertex, Vertex>(vertex, vertexRef), (key) =>
            {
                var (vertex, vertexRef) = (key.Item1, key.Item2);

                var (point, pointRef) = (GetVertexPoint(vertex, LabeledVertices),
                    GetVertexPoint(vertexRef, LabeledVerticesRef));

                // The tolerance passed is the sum of both vertex tolerances, so tolerances of
                // 0.001 and 0.002 give 0.003.
                if (!MathUtilities.VectorCompare.Equal(point, pointRef,
                    vertex.GetTolerance() + vertexRef.GetTolerance()))
                {
                    return false;
                }

                // Valence counts coedges or plain edges, as chosen by useCoEdges, and it must be
                // equal on both sides.
                var vertexCount = useCoEdges ?
                    GetOrderedCoEdges(_coEdgeMap, vertex, LabeledVertices).Count :
                    GetOrderedEdges(_edgeMap, vertex, LabeledVertices).Count;

                var vertexCountRef = useCoEdges ?
                    GetOrderedCoEdges(_coEdgeMapRef, vertexRef, LabeledVerticesRef).Count :
                    GetOrderedEdges(_edgeMapRef, vertexRef, LabeledVerticesRef).Count;

                return vertexCount == vertexCountRef;
            });
        }

        private bool AreEdgesEqual(Edge edge, Edge edgeRef)
        {
            return _edgeCache.GetValueCreateIfNotExist((edge, edgeRef), (key) =>
            {
                var (edge, edgeRef) = key;

                // Both vertices are equal, thus we can just check if the edges have same curves
                if (edge.IsLinear())
                {
                    return edgeRef.IsLinear();
                }
                else if (edgeRef.IsLinear())
                {
                    return false;
                }

                // The curve tolerance is the sum of both edges' tolerances.
                var tolerance = edge.Tolerance + edgeRef.Tolerance;

                // Both curves are moved into the shared frame before any geometric test.
                var curve = LabeledVertices.Transformation.GetTransformedCurve(edge.GetEdgeCurve());
                var curveRef = LabeledVerticesRef.Transformation.GetTransformedCurve(edgeRef.GetEdgeCurve());

                // A degenerate curve can only match another degenerate curve.
                if (curve.IsDegenerate(edge.Tolerance) != curveRef.IsDegenerate(edgeRef.Tolerance))
                {
                    return false;
                }

                if (curve.IsDegenerate(edge.Tolerance) && curveRef.IsDegenerate(edgeRef.Tolerance))
                {
                    // Both degenerate, but compare to each other is not so trivial
                    return true;
                }

                var compare = new CurveCompare
                {
                    MatchLevel = MatchLevelType.Tolerant,
                    Tolerance = new Tolerance(tolerance, 1e-10, 0.001)
                };

                try
                {
                    // Trimming to each edge's interval limits the comparison to the part of the
                    // curve that the edge uses.
                    curve = curve.MakeTrimmedCopy(edge.Interval);
                    curveRef = curveRef.MakeTrimmedCopy(edgeRef.Interval);
                }
                catch
                {
                    IwAssert.Fails();
                }

                return compare.Compare(curve, curveRef);
            });
        }

        private bool AreFacesEqual(Face face, Face faceRef)
        {
            if (face.IsNull() || faceRef.IsNull())
            {
                // If one is null, then cases for both null covered already
                return face.IsNull() && faceRef.IsNull();
            }

            // Non-null pairs are cached per ordered pair, with CompareFaces doing the geometric
            // test.
            return _faceCache.GetValueCreateIfNotExist((face, faceRef), (key) => CompareFaces(key.Item1, key.Item2));
        }

        /// <summary>
        /// Cached per vertex. Coedges that have neither an underlying object nor an edge are
        /// dropped, and the rest are sorted by the transformed position of their end vertex, so
        /// both models list neighbours in a comparable order.
        /// </summary>
        private List<CoEdge> GetOrderedCoEdges(Dictionary<Vertex, List<CoEdge>> coEdgeMap, Vertex vertex, LabeledVertices vertices)
        {
            return coEdgeMap.GetValueCreateIfNotExist(vertex, (v) =>
            {
                var comparer = Comparer<(CoEdge coEdge, IwVector3d direction)>.Create((ep1, ep2) =>
                    MathUtilities.VectorCompare.Compare(ep1.direction, ep2.direction, 1e-10)
                );

                var coEdges = new List<(CoEdge coEdge, IwVector3d direction)>();
                foreach (var coEdge in v.EnumerateOutgoingCoEdges())
                {
                    if (coEdge.Get() == null && coEdge.Edge.IsNull())
                    {
                        continue;
                    }

                    _hasLamina = _hasLamina || coEdge.Edge.IsLamina();

                    // The sort key is the end vertex's position, despite the tuple field's name.
                    coEdges.Add((coEdge, GetVertexPoint(coEdge.EndVertex().Value, vertices)));
                }
                coEdges.Sort(comparer);

                var results = new List<CoEdge>(coEdges.Count);

                foreach (var coEdge in coEdges)
                {
                    results.Add(coEdge.coEdge);
                }

                return results;
            });
        }

        private static List<EdgeWithVertex> GetOrderedEdges(Dictionary<Vertex, List<EdgeWithVertex>> edgeMap, Vertex vertex, LabeledVertices vertices)
        {
            return edgeMap.GetValueCreateIfNotExist(vertex, (v) =>
            {
                // An edge yielded more than once by EnumerateEdges is listed once.
                var alreadySeen = new HashSet<Edge>();
                var results = new List<EdgeWithVertex>();

                foreach (var edge in v.EnumerateEdges())
                {
                    if (!edge.IsNull() && alreadySeen.Add(edge))
                    {
                        results.Add(new EdgeWithVertex(edge, GetOther(edge, v), vertices));
                    }
                }

                // Sorted through EdgeWithVertex's CompareTo, that is, by the position of the far
                // vertex.
                results.Sort();

                return results;
            });
        }

        /// <summary>
        /// Returns the first vertex of e that is not v, or v itself when the edge has no other
        /// vertex, as with an edge that starts and ends at v.
        /// </summary>
        private static Vertex GetOther(Edge e, Vertex v)
        {
            foreach (var vertex in e.EnumerateVertices())
            {
                if (!vertex.Equals(v))
                {
                    return vertex;
                }
            }

            return v;
        }

        private static IwVector3d GetVertexPoint(Vertex vertex, LabeledVertices vertices)
        {
            // The point is read in model space and mapped through that side's transformation.
            return vertices.Transformation.TransformPoint(vertex.GetPoint());
        }
    }
}
