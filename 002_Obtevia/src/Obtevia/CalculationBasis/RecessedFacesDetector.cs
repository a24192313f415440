/*
 * Finds groups of faces on a B-rep solid that form recesses or cut-through openings, measured
 * against lead surfaces fetched from the model's geometry cache. The public Examine entry points
 * do their work in this order: reset state, gather reference and opposing lead faces, and mark
 * forbidden faces (faces with no concave outer edge, plus all lead faces). They then mark border
 * faces and start concave flood fills from faces reached over convex edges. Each seed's stack of
 * concave groups is then classified: missing chamfers are pulled in, chamfer strips and unwanted
 * openings or recesses are rejected, and the surviving connected components are appended to
 * RecessedFacesGroups. The forbidden set is shared and mutated across seeds, so faces claimed by
 * one seed are skipped by later ones. GetBrepsForRecessedFaces turns the groups into world-space
 * breps and caches them until Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Obtevia.Graph;
using Obtevia.RecognitionUtils;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Graph;
using OblaVio.Transformations;

namespace Obtevia.CalculationBasis
{
    /// <summary>
    /// Holds per-examination state (result groups, built breps, the internal-edges cache and the
    /// brep transform); every examining overload that does the work calls Reset first, so a new
    /// examination replaces the previous results.
    /// </summary>
    public class RecessedFacesDetector
    {
        /// <summary>
        /// Flood-fill rules for one feature: a face joins when it is not forbidden and, if an
        /// allowed set is given, lies inside it; growth crosses only edges whose convexity equals
        /// TargetConvexity.
        /// </summary>
        private class FloodFillFeatureSearchConditions : Obtevia.FloodFill.FloodFillConditions<Face>
        {
            public HashSet<Face> ForbiddenFaces { get; set; }
            public HashSet<Face> AllowedFaces { get; set; }

            public EConvexity TargetConvexity { get; set; } = EConvexity.eConcave;

            public override bool Acceptable(Face face)
            {
                // Null or empty sets mean no restriction, so an empty AllowedFaces allows every
                // face rather than none.
                return (ForbiddenFaces.IsNullOrEmpty() || !ForbiddenFaces.Contains(face)) &&
                       (AllowedFaces.IsNullOrEmpty() || AllowedFaces.Contains(face));
            }

            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                foreach ((Face otherFace, Edge edge) in face.EnumerateAdjacentFacesWithEdges())
                {
                    // Edges whose convexity cannot be determined give null from
                    // DetermineConvexity, never equal the target, and so stop the fill.
                    if (RecessedFacesDetector.EdgeHasCorrectConvexity(edge, TargetConvexity))
                        yield return otherFace;
                }
            }
        }

        /// <summary>
        /// Owns one conditions object and one flood fill that are reused by every FindFeature call;
        /// each call overwrites the previous call's conditions, so callers rely on the copied
        /// result set rather than the fill's own state.
        /// </summary>
        private class FeatureFinder
        {
            private readonly FloodFillFeatureSearchConditions _conditions;
            private readonly Obtevia.FloodFill.FloodFill<Face> _floodFill;

            public FeatureFinder()
            {
                _conditions = new FloodFillFeatureSearchConditions();
                _floodFill = new Obtevia.FloodFill.FloodFill<Face>(_conditions);
            }

            /// <summary>
            /// Returns the faces reachable from face over edges of targetConvexity, or null when
            /// the seed is already in visitedFaces or a too-small group fails the surface check;
            /// visitedFaces is only read here, and callers add the result to it themselves.
            /// </summary>
            public HashSet<Face> FindFeature(Face face, HashSet<Face> visitedFaces,
                EConvexity targetConvexity = EConvexity.eConcave,
                HashSet<Face> allowedFaces = null, int minimalNumberOfFacesInGroup = 2)
            {
                if (visitedFaces.Contains(face))
                    return null;

                _conditions.ForbiddenFaces = visitedFaces;
                _conditions.TargetConvexity = targetConvexity;
                _conditions.AllowedFaces = allowedFaces;

                // The fill instance is reused, so its previous results must be cleared before
                // filling from a new seed.
                _floodFill.Clear();
                _floodFill.Fill(face);

                // Copied because Added belongs to the reused fill and would change on the next
                // call.
                HashSet<Face> added = _floodFill.Added.ToHashSet();

                if (added.Count >= minimalNumberOfFacesInGroup)
                    return added; // if the number of faces is large enough we don't worry that it might contain some weird part of the object

                // Groups below the minimum, for example a single face with the default minimum of
                // 2, are kept only if every face is a curved analytic surface whose own curvature
                // matches the target, such as a lone cylinder whose normal points inward for a
                // concave target.
                foreach (Face addedFace in added)
                {
                    if (!IsFaceConvexityCorrect(addedFace, targetConvexity))
                    {
                        return null;
                    }
                }

                return added;
            }
        }

        /// <summary>
        /// Flood-fill rules that accept every face and cross any edge not in the forbidden-edge
        /// set.
        /// </summary>
        private class FloodFillRecessConditions : Obtevia.FloodFill.FloodFillConditions<Face>
        {
            private HashSet<Edge> _forbiddenEdges;

            public FloodFillRecessConditions(HashSet<Edge> forbiddenEdges)
            {
                _forbiddenEdges = forbiddenEdges;
            }

            public override bool Acceptable(Face face)
            {
                return true;
            }

            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                foreach ((Face otherFace, Edge edge) in face.EnumerateAdjacentFacesWithEdges())
                {
                    if (!_forbiddenEdges.Contains(edge))
                        yield return otherFace;
                }
            }
        }

        /// <summary>
        /// Model used to reach the geometry cache that supplies lead surfaces.
        /// </summary>
        private readonly Model _modelContext;
        /// <summary>
        /// Transform of the brep last examined; set at the start of each examination and applied
        /// when building breps for the groups.
        /// </summary>
        private TransformSRT _toWorld;

        /// <summary>
        /// Result groups, appended by the seed searches in the order seeds are processed.
        /// </summary>
        private List<HashSet<Face>> _recessedFacesGroups = new List<HashSet<Face>>();
        /// <summary>
        /// Built on demand by GetBrepsForRecessedFaces, one list per group in the same order as
        /// RecessedFacesGroups.
        /// </summary>
        private List<List<Brep>> _recessedFacesBreps = new List<List<Brep>>();

        /// <summary>
        /// Cache handed to IsOpeningOrHole and keyed by face; cleared on Reset because its keys
        /// belong to the examined brep.
        /// </summary>
        private Dictionary<Face, List<HashSet<Edge>>> _internalEdgesCache = new Dictionary<Face, List<HashSet<Edge>>>();

        /// <summary>
        /// Single finder shared by every flood fill of an examination, including the nested fills
        /// inside CreateAdjacencyGraph.
        /// </summary>
        private FeatureFinder _featureFinder = new FeatureFinder();

        public RecessedFacesDetector(Model modelContext, RecessedFacesDetectorOpts? options = null)
        {
            this._modelContext = modelContext;

            // Default options recognize recesses but not openings, keep all recesses, expand
            // openings to lead surfaces, and accept chamfers between 30 and 60 degrees.
            this.Options = options ?? new RecessedFacesDetectorOpts(
                recognizeRecesses: true, recognizeOpenings: false, recessClassificationMode: RecessedFacesDetectorOpts.ERecessClassificationMode.eAllRecesses,
                openingClassificationMode: RecessedFacesDetectorOpts.EOpeningClassificationMode.eExpandToLeadSurfaces,
                minimalChamferAngle: 30, maximalChamferAngle: 60);
        }

        public RecessedFacesDetectorOpts Options { get; set; }

        public List<HashSet<Face>> RecessedFacesGroups => _recessedFacesGroups;

        /// <summary>
        /// Returns the cached breps when any exist; otherwise builds one list per group using
        /// _toWorld. With no groups the list stays empty and the build loop runs again on the next
        /// call. The method contains no await, so it completes synchronously.
        /// </summary>
        public async Task<List<List<Brep>>> GetBrepsForRecessedFaces()
        {
            if (_recessedFacesBreps.Any())
                return _recessedFacesBreps;

            _recessedFacesBreps = new List<List<Brep>>(RecessedFacesGroups.Count());
            for (int i = 0; i < RecessedFacesGroups.Count(); i++)
            {
                _recessedFacesBreps.Add(RecognitionUtilities.MakeBrepFromFaceGroup(RecessedFacesGroups[i], _toWorld));
            }

            return _recessedFacesBreps;
        }

        /// <summary>
        /// Clears results and the edge cache but not _toWorld, which the next examination
        /// overwrites.
        /// </summary>
        public void Reset()
        {
            this._recessedFacesGroups.Clear();
            this._recessedFacesBreps.Clear();
            this._internalEdgesCache.Clear();
        }

        /// <summary>
        /// Examines only the face at the path's subentity id, using the lead surfaces of the whole
        /// product.
        /// </summary>
        public async Task ExamineFsp(GeometryTable.FullSubentPath fsp, ScopeFilter scopeFilter)
        {
            LabeledBrep labeledBrep = await fsp.GetBrep();
            Face faceAtSubentId = labeledBrep.Brep.GetFace(fsp.SubentId.Id);
            await ExamineFaces(fsp.ProductGuid, labeledBrep, faceAtSubentId.ToEnumerable(), scopeFilter);
        }

        /// <summary>
        /// Same as ExamineFsp, but the face is used directly as a concave seed instead of seeding
        /// from its convex neighbours.
        /// </summary>
        public async Task ExamineSeedFsp(GeometryTable.FullSubentPath fsp, ScopeFilter scopeFilter)
        {
            LabeledBrep labeledBrep = await fsp.GetBrep();
            Face faceAtSubentId = labeledBrep.Brep.GetFace(fsp.SubentId.Id);
            await ExamineSeedFaces(fsp.ProductGuid, labeledBrep, faceAtSubentId.ToEnumerable(), scopeFilter);
        }

        /// <summary>
        /// Runs the full examination on every face of the brep, with lead and opposing faces listed
        /// first.
        /// </summary>
        public async Task ExamineBrep(QGuid productGuid, LabeledBrep labeledBrep, ScopeFilter scopeFilter)
        {
            var faces = labeledBrep.Brep.GetFaces();

            using var leadFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                labeledBrep.Brep.FacesCount(),
                out HashSet<Face> leadFaces);

            using var opposingFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                                                  labeledBrep.Brep.FacesCount(),
                                                  out HashSet<Face> opposingFaces);

                // get external lead and opposite faces
            await GetLeadFaces(productGuid, labeledBrep, leadFaces, opposingFaces, scopeFilter);

            // Capacity covers the three ranges added below; faces already in the lead sets appear
            // twice in the list, and a repeated seed costs little because FindFeature returns null
            // at once for faces already forbidden.
            ObjectPool.CheckoutList<Face>(
                leadFaces.Count() + opposingFaces.Count() + faces.Count(), out List<Face> facesToCheck);
            facesToCheck.AddRange(leadFaces);
            facesToCheck.AddRange(opposingFaces);
            facesToCheck.AddRange(faces);
            // examine only face that are not connected to lead or border ones
            await ExamineFaces(labeledBrep, facesToCheck, leadFaces, opposingFaces);
        }

        /// <summary>
        /// Builds the forbidden set (faces with no concave outer edge, united with both lead sets
        /// when they are non-null) and the border set, then seeds recess searches from the convex
        /// neighbours of each face in faces. The pooled sets are returned when the method ends,
        /// after FindRecesses has copied what it keeps into new sets.
        /// </summary>
        public async Task ExamineFaces(LabeledBrep labeledBrep, IEnumerable<Face> faces,
            HashSet<Face> referenceLeadFaces, HashSet<Face> opposingLeadFaces)
        {
            Reset();
            _toWorld = labeledBrep.Transformation;
            int facesCount = labeledBrep.Brep.FacesCount();

            using var forbiddenFacesCheckout = ObjectPool.CheckoutHashSet<Face>(facesCount, out HashSet<Face> forbiddenFaces);

            FindForbiddenFaces(labeledBrep.Brep, forbiddenFaces);
            if (referenceLeadFaces != null)
                forbiddenFaces.UnionWith(referenceLeadFaces);

            if (opposingLeadFaces != null)
                forbiddenFaces.UnionWith(opposingLeadFaces);

            // Capacity is one slot per edge of the reference faces, with a minimum of 1 when there
            // are none.
            using var borderFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                referenceLeadFaces.IsNullOrEmpty() ? 1 : referenceLeadFaces.Sum(f => f.EnumerateEdges().Count()),
                out HashSet<Face> borderFaces);

            FindBorderFaces(referenceLeadFaces, opposingLeadFaces, borderFaces);
            FindRecesses(facesCount, _featureFinder, faces, forbiddenFaces, referenceLeadFaces, opposingLeadFaces, borderFaces, _recessedFacesGroups);
        }

        /// <summary>
        /// Same setup as the ExamineFaces overload with lead sets, but each seed face starts a
        /// concave fill itself, with no owning face, instead of seeding from its convex neighbours.
        /// </summary>
        public void ExamineSeedFaces(LabeledBrep labeledBrep, IEnumerable<Face> seedFaces,
            HashSet<Face> referenceLeadFaces, HashSet<Face> opposingLeadFaces)
        {
            Reset();
            _toWorld = labeledBrep.Transformation;
            int facesCount = labeledBrep.Brep.FacesCount();

            using var forbiddenFacesCheckout = ObjectPool.CheckoutHashSet<Face>(facesCount, out HashSet<Face> forbiddenFaces);

            FindForbiddenFaces(labeledBrep.Brep, forbiddenFaces);
            if (referenceLeadFaces != null)
                forbiddenFaces.UnionWith(referenceLeadFaces);

            if (opposingLeadFaces != null)
                forbiddenFaces.UnionWith(opposingLeadFaces);

            using var borderFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                referenceLeadFaces.IsNullOrEmpty() ? 1 : referenceLeadFaces.Sum(f => f.EnumerateEdges().Count()),
                out HashSet<Face> borderFaces);

            FindBorderFaces(referenceLeadFaces, opposingLeadFaces, borderFaces);
            foreach (Face seedFace in seedFaces)
            {
                FindRecessesFromSeedFace(facesCount, _featureFinder, seedFace, forbiddenFaces, referenceLeadFaces, opposingLeadFaces, borderFaces, _recessedFacesGroups);
            }
        }

        /// <summary>
        /// The pooled lead sets stay checked out until the awaited examination finishes, because
        /// ExamineFaces reads them throughout.
        /// </summary>
        public async Task ExamineFaces(QGuid productGuid, LabeledBrep labeledBrep, IEnumerable<Face> faces, ScopeFilter scopeFilter)
        {
            using var leadFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                labeledBrep.Brep.FacesCount(),
                out HashSet<Face> leadFaces);

            using var opposingFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                labeledBrep.Brep.FacesCount(),
                out HashSet<Face> opposingFaces);

            // get external lead and opposite faces
            await GetLeadFaces(productGuid, labeledBrep, leadFaces, opposingFaces, scopeFilter);

            await ExamineFaces(labeledBrep, faces, leadFaces, opposingFaces);
        }

        public async Task ExamineSeedFaces(QGuid productGuid, LabeledBrep labeledBrep, IEnumerable<Face> seedFaces, ScopeFilter scopeFilter)
        {
            using var leadFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                labeledBrep.Brep.FacesCount(),
                out HashSet<Face> leadFaces);

            using var opposingFacesCheckout = ObjectPool.CheckoutHashSet<Face>(
                labeledBrep.Brep.FacesCount(),
                out HashSet<Face> opposingFaces);

            // get external lead and opposite faces
            await GetLeadFaces(productGuid, labeledBrep, leadFaces, opposingFaces, scopeFilter);

            ExamineSeedFaces(labeledBrep, seedFaces, leadFaces, opposingFaces);
        }

        /// <summary>
        /// On an error from the geometry cache, both sets are left untouched; with the fresh pooled
        /// sets that callers pass in, the examination then runs with geometric forbidden faces only
        /// and finds no border faces.
        /// </summary>
        private async Task GetLeadFaces(QGuid productGuid, LabeledBrep labeledBrep,
            HashSet<Face> referenceLeadFaces, HashSet<Face> opposingLeadFaces, ScopeFilter scopeFilter)
        {
            var geometryCache = await _modelContext.GetGeometryCache();
            var (leadSurfaces, error) = await geometryCache.GetLeadSurfaces(productGuid, _modelContext, scopeFilter);

            if (error.HasValue)
                return;

            foreach (Face face in leadSurfaces.GetReferenceFaces(labeledBrep))
            {
                referenceLeadFaces.Add(face);
            }

            foreach (Face face in leadSurfaces.GetOpposingFaces(labeledBrep))
            {
                opposingLeadFaces.Add(face);
            }
        }

        /// <summary>
        /// A face can belong to a recess if its whole surface is a concave curved analytic surface,
        /// or if any edge of its outer loop is concave; FindForbiddenFaces forbids every face that
        /// fails both tests.
        /// </summary>
        private static bool FaceHasConcaveExternalEdge(Face face)
        {
            if (IsFaceConvexityCorrect(face, EConvexity.eConcave))
            {
                return true;
            }

            foreach (Edge edge in RecognitionUtilities.EnumerateOutsideLoopEdges(face))
            {
                if (EdgeHasCorrectConvexity(edge, EConvexity.eConcave))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Collects faces that share an edge with the group but are not in it, optionally filtered
        /// by allowedFaces and mapped to a subgroup representative. With the mapping, several faces
        /// of one neighbouring subgroup collapse into one entry, and every allowed adjacent face
        /// must have a key in the map or the indexer throws.
        /// </summary>
        private static void GetAdjacentFacesForGroup(HashSet<Face> faces, HashSet<Face> adjacentFaces, HashSet<Face> allowedFaces = null, Dictionary<Face, Face> groupToRepresentative = null)
        {
            foreach (Face face in faces)
            {
                foreach (Face adjacentFace in face.EnumerateAdjacentFaces(false))
                {
                    if (faces.Contains(adjacentFace))
                        continue;

                    if (allowedFaces != null && !allowedFaces.Contains(adjacentFace))
                        continue; // it is not allowed to keep track on this one, ignore it

                    // face is not in the group, add it to the set of adjacent
                    adjacentFaces.Add(groupToRepresentative != null ? groupToRepresentative[adjacentFace] : adjacentFace);
                }
            }
        }

        /// <summary>
        /// Splits faces into convex-connected subgroups, each represented by its first enumerated
        /// face, and builds a graph whose vertices are representatives and whose edges link a
        /// subgroup to each adjacent subgroup with the edges they share. Returns null if the graph
        /// refuses any vertex or edge.
        /// </summary>
        private static Graph<Face, List<Edge>> CreateAdjacencyGraph(FeatureFinder finder, HashSet<Face> faces)
        {
            var graph = new UndirectedGraph<Face, List<Edge>>();

            using var checkoutProcessed = ObjectPool.CheckoutHashSet<Face>(faces.Count, out HashSet<Face> processed);
            using var checkoutSubgroup = ObjectPool.CheckoutDictionary<Face, int>(faces.Count, out Dictionary<Face, int> vertices);
            using var checkoutSubgroupRepresentative = ObjectPool.CheckoutDictionary<Face, Face>(faces.Count, out Dictionary<Face, Face> subgroupRepresentative);
            using var checkoutSubgroups = ObjectPool.CheckoutList<HashSet<Face>>(faces.Count, out List<HashSet<Face>> subgroups);
            using var checkoutAdjacentToSubgroup = ObjectPool.CheckoutHashSet<Face>(faces.Count, out HashSet<Face> adjacentToSubgroup);
            
            // A minimum group size of 1 with faces as the allowed set makes every face of the set
            // land in at most one subgroup and keeps fills from leaving the set.
            FindFeatures(finder, faces, subgroups, EConvexity.eConvex, faces, 1);

            for (int i = 0; i < subgroups.Count; i++)
            {
                var representative = subgroups[i].FirstOrDefault();
                foreach (Face subgroupFace in subgroups[i])
                {
                    subgroupRepresentative[subgroupFace] = representative;
                }
            }

            foreach (HashSet<Face> faceGroup in subgroups)
            {
                // Maps the group's first face back to its representative, which is the same face,
                // so the vertex key matches the one used for neighbours.
                var leadFace = subgroupRepresentative[faceGroup.FirstOrDefault()];
                if (processed.Add(leadFace))
                {
                    int? vertex = graph.AddVertex(leadFace);
                    if (vertex == null)
                        return null;

                    vertices[leadFace] = vertex.Value;
                }

                adjacentToSubgroup.Clear();
                // Neighbours are reported as representatives, so each adjacent subgroup is visited
                // once per group, whatever number of its faces touch the group.
                GetAdjacentFacesForGroup(faceGroup, adjacentToSubgroup, faces, subgroupRepresentative);
                foreach (Face adjacentFace in adjacentToSubgroup)
                {
                    if (processed.Add(adjacentFace))
                    {
                        int? vertex = graph.AddVertex(adjacentFace);
                        if (vertex == null)
                            return null;

                        vertices[adjacentFace] = vertex.Value;
                    }

                    // The edge carries the edges the subgroup shares with the adjacent face.
                    var sharedEdges = faceGroup.SelectMany(f => f.EnumerateEdges()).Intersect(adjacentFace.EnumerateEdges()).ToList();
                    // Every graph edge has weight 1; only the attribute carrying shared edges
                    // differs between edges.
                    int? edge = graph.AddEdge(vertices[leadFace], vertices[adjacentFace], 1, sharedEdges);
                    if (edge == null)
                        return null;
                }
            }

            return graph;
        }

        /// <summary>
        /// Iterative depth-first search from vertex 0 that follows only edges starting at the
        /// current vertex and skips the edge back to the parent; reaching an already visited vertex
        /// reports a cycle. Only the part of the graph reachable from vertex 0 is explored, and a
        /// null or empty graph has no cycle.
        /// </summary>
        private static bool GraphHasCycle(Graph<Face, List<Edge>> graph)
        {
            if (graph == null || graph.VerticesNumber == 0)
                return false;

            using var visitedCheckout =
                ObjectPool.CheckoutHashSet(graph.VerticesNumber, out HashSet<Graph<Face, List<Edge>>.Vertex> visited);

            Stack<(Graph<Face, List<Edge>>.Vertex, Graph<Face, List<Edge>>.Vertex)> vertexAndParentStack =
                new Stack<(Graph<Face, List<Edge>>.Vertex, Graph<Face, List<Edge>>.Vertex)>();
            vertexAndParentStack.Push((graph.GetVertex(0), null));

            while (vertexAndParentStack.Count > 0)
            {
                (Graph<Face, List<Edge>>.Vertex, Graph<Face, List<Edge>>.Vertex) item = vertexAndParentStack.Pop();
                Graph<Face, List<Edge>>.Vertex current = item.Item1;
                Graph<Face, List<Edge>>.Vertex parent = item.Item2;
                visited.Add(current);

                foreach (Graph<Face, List<Edge>>.Edge edge in current.Edges)
                {
                    if (edge.Start != current)
                        continue;

                    Graph<Face, List<Edge>>.Vertex other = edge.End;
                    // Without this skip, walking back along the edge just used would look like a
                    // loop between two adjacent vertices.
                    if (parent != null && other == parent)
                        continue; // we are on the same edge

                    if (visited.Contains(other))
                    {
                        // we encountered a loop
                        return true;
                    }

                    vertexAndParentStack.Push((other, current));
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the iterator's loop count for the group, or 0 when the iterator cannot start;
        /// callers require more than one loop for a cut-through and exactly one for a chamfer
        /// strip.
        /// </summary>
        private static int GetNumberOfFreeEdgesLoops(HashSet<Face> facesGroup)
        {
            using var listCheckout = ObjectPool.CheckoutList(facesGroup.Count, out var allFaces, facesGroup);

            EdgeIterator edgeIterator = new EdgeIterator();
            if (!edgeIterator.Start(allFaces))
                return 0;

            return edgeIterator.NbLoops;
        }

        /// <summary>
        /// Tests only in eKeepMinimalPossible mode; otherwise it returns false. The tests run in
        /// order: an IsOpeningOrHole hit without lead faces gives true, a null graph gives false,
        /// and an acyclic graph gives true. A cyclic graph must also have exactly two starting
        /// edges at every vertex and more than one loop.
        /// </summary>
        private bool IsCutThrough(FeatureFinder finder, HashSet<Face> facesGroup)
        {
            if (this.Options.OpeningClassificationMode != RecessedFacesDetectorOpts.EOpeningClassificationMode.eKeepMinimalPossible)
                return false;

            // check that all internal bounds are outside the set of recess faces
            if (RecognitionUtilities.IsOpeningOrHole(facesGroup, null, null, internalEdgesCache: _internalEdgesCache))
                return true;
            
            var adjacencyGraph = CreateAdjacencyGraph(finder, facesGroup);
            if (adjacencyGraph == null)
                return false;

            if (!GraphHasCycle(adjacencyGraph))
                return true;

            // to be cut-through, all vertices must have degree 2
            var cutThrough = true;
            foreach (Graph<Face, List<Edge>>.Vertex vertex in adjacencyGraph.EnumerateVertices())
            {
                Face face = vertex.Attribute;
                
                int numberOfStarting = 0;
                // Counts edges that start at this vertex; for example, in a ring of four subgroups
                // where each starts edges to its two neighbours, every vertex counts 2 and the
                // ring passes.
                foreach ((var attribute, var otherVertex) in adjacencyGraph.EnumerateAdjacent(vertex))
                {
                    if (otherVertex.Start.Equals(vertex))
                        numberOfStarting++;
                }

                cutThrough &= numberOfStarting == 2;
            }

            return cutThrough && GetNumberOfFreeEdgesLoops(facesGroup) > 1;
        }

        /// <summary>
        /// True when any edge of the face is classified tangent to its neighbour.
        /// </summary>
        private static bool HasTangentEdges(Face face)
        {
            foreach ((_, Edge edge) in face.EnumerateAdjacentFacesWithEdges())
            {
                var convexity = TopologyAnalysis.GetEdgeConvexity(edge);
                if (convexity == EConvexity.eTangent)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts only non-planar cylinder, cone, torus or sphere faces whose outward-normal flag
        /// matches the target: a concave target needs a normal that does not point outward, and a
        /// convex target needs one that does. A face with any tangent edge is rejected.
        /// </summary>
        private static bool IsFaceConvexityCorrect(Face face,
            EConvexity targetConvexity = EConvexity.eConcave)
        {
            if (face.IsPlanar())
                return false;

            if (face.Get() is not IwFace solidsSharpFace)
                return false;

            if (solidsSharpFace.Surface is not (IwCylinder or IwCone or IwTorus or IwSphere))
                return false;

            return solidsSharpFace.SurfaceNormalIsOutward() == (targetConvexity == EConvexity.eConvex)
                   && !HasTangentEdges(face);
        }

        /// <summary>
        /// Walks facesToCheck in set order; processed accumulates every found feature, so each face
        /// ends up in at most one feature, and null or empty results are dropped.
        /// </summary>
        private static void FindFeatures(FeatureFinder finder, HashSet<Face> facesToCheck, List<HashSet<Face>> foundFeatures,
            EConvexity targetConvexity = EConvexity.eConcave, HashSet<Face> allowedFaces = null, int minimalNumberOfFacesInGroup = 2)
        {
            using var processedCheckout = ObjectPool.CheckoutHashSet<Face>(facesToCheck.Count, out var processed);

            foreach (Face face in facesToCheck)
            {
                HashSet<Face> featureFaces = finder.FindFeature(face, processed,
                    targetConvexity, allowedFaces, minimalNumberOfFacesInGroup);

                if (!featureFaces.IsNullOrEmpty())
                {
                    processed.UnionWith(featureFaces);
                    foundFeatures.Add(featureFaces);
                }
            }
        }

        /// <summary>
        /// Fills a concave feature from seed, skipping faces already in featuredFaces, then
        /// recurses over convex edges from each of its faces. Nested features are appended before
        /// the feature that led to them, so deeper groups come first in foundFeatures. Recursion
        /// ends because every found feature is added to featuredFaces before recursing.
        /// </summary>
        private void FindRecessesFromSeedFace(FeatureFinder finder,
            Face seed, HashSet<Face> featuredFaces, List<HashSet<Face>> foundFeatures,
            Face? startFace = null)
        {
            HashSet<Face> feature = finder.FindFeature(seed, featuredFaces);
            if (feature.IsNullOrEmpty())
                return;

            // if we are on a recess, we want to compute the recess always from outside, not from other direction of the plane that creates it
            // this happens only when we are going into a recess
            // for example the outer plane of an IfcSlab, but continue to the other plane of the same face
            if (startFace != null && feature.Contains(startFace.Value))
                return;

            // Marking the feature before recursing stops nested searches from filling back into
            // it.
            featuredFaces.UnionWith(feature);

            foreach (Face f in feature)
            {
                FindRecessesOnFace(finder, f, featuredFaces, foundFeatures);
            }

            if (feature.Any())
                foundFeatures.Add(feature);
        }

        /// <summary>
        /// Tries every neighbour across a convex edge of face as a new seed, passing face as the
        /// start face to detect a fill that returns to it.
        /// </summary>
        private void FindRecessesOnFace(FeatureFinder finder,
            Face face, HashSet<Face> featuredFaces, List<HashSet<Face>> foundFeatures)
        {
            foreach ((Face neighbour, Edge edge) in face.EnumerateAdjacentFacesWithEdges())
            {
                if (EdgeHasCorrectConvexity(edge, EConvexity.eConvex))
                {
                    FindRecessesFromSeedFace(finder, neighbour, featuredFaces, foundFeatures, face);
                }
            }
        }

        /// <summary>
        /// Splits faces into connected components of a graph built from them; yields nothing if the
        /// graph cannot be built. The graph is built only when enumeration starts, and each
        /// component is a fresh set.
        /// </summary>
        private static IEnumerable<HashSet<Face>> DetectConnectivityComponents(HashSet<Face> faces)
        {
            Graph<Face, List<Edge>> graph = GraphUtilities.CreateFromFaces(faces, true, true);
            if (graph == null)
                yield break;

            foreach (List<Graph<Face, List<Edge>>.Vertex> component in graph.GetConnectivityComponentsVertices())
            {
                HashSet<Face> featureFaces = new HashSet<Face>();
                for (int i = 0; i < component.Count; i++) featureFaces.Add(component[i].Attribute);

                yield return featureFaces;
            }
        }

        /// <summary>
        /// Returns the single adjacent face that lies in targetFaces, or null when there is none or
        /// more than one.
        /// </summary>
        private static Face? FindTargetFace(Face face, HashSet<Face> targetFaces)
        {
            Face? result = null;

            foreach (Face otherFace in face.EnumerateAdjacentFaces(false))
            {
                if (targetFaces.Contains(otherFace))
                {
                    if (result != null) // face has more than one chamfer, ignore it
                        return null;

                    result = otherFace;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds faces next to the recess, outside both the recess and the target faces, that touch
        /// exactly one target face and form a chamfer or blend between it and the recess face
        /// within the configured angle range. Connected candidates are grouped, and a group joins
        /// the recess and addedChamfers only if every face around it is a target or feature face.
        /// </summary>
        private void RestoreMissingChamfers(HashSet<Face> recess, HashSet<Face> targetFaces, HashSet<Face> featureFaces, HashSet<Face> addedChamfers)
        {
            using var chamferCandidatesCheckout = ObjectPool.CheckoutHashSet<Face>(recess.Count, out HashSet<Face> chamferCandidates);
            using var adjacentFacesToGroupCheckout = ObjectPool.CheckoutHashSet<Face>(recess.Count, out HashSet<Face> adjacentFacesToGroup);

            foreach (Face face in recess)
            {
                foreach (Face adjacentFace in face.EnumerateAdjacentFaces(false))
                {
                    if (targetFaces.Contains(adjacentFace) || recess.Contains(adjacentFace))
                        continue;

                    Face? targetFaceForAdjacentFace = FindTargetFace(adjacentFace, targetFaces);
                    if (!targetFaceForAdjacentFace.HasValue)
                        continue;

                    if (RecognitionUtilities.IsChamferOrBlendBetween(adjacentFace, targetFaceForAdjacentFace.Value, face, Options.MinimalChamferAngleInDegrees, Options.MaximalChamferAngleInDegrees))
                        chamferCandidates.Add(adjacentFace);
                }
            }

            foreach (var chamferGroup in DetectConnectivityComponents(chamferCandidates))
            {
                adjacentFacesToGroup.Clear();
                GetAdjacentFacesForGroup(chamferGroup, adjacentFacesToGroup);

                // all adjacent faces must be in the set of target faces or feature faces
                bool thisIsWorking = true;
                // For example, a chamfer group that also touches a face outside both sets is left
                // out of the recess.
                foreach (Face face in adjacentFacesToGroup)
                {
                    if (targetFaces.Contains(face) || featureFaces.Contains(face))
                        continue;

                    thisIsWorking = false;
                    break;
                }

                if (thisIsWorking)
                {
                    // all neighbours are fine, this set of faces is a missing chamfer!
                    addedChamfers.UnionWith(chamferGroup);
                    recess.UnionWith(chamferGroup);
                }
            }
        }

        /// <summary>
        /// The three tests run in order and stop early: the outside-chamfer check, exactly one loop
        /// from the edge iterator, and an adjacency graph without a cycle. A null graph counts as
        /// having no cycle.
        /// </summary>
        private bool IsStripOfChamfers(FeatureFinder finder, HashSet<Face> facesToCheck)
        {
            return HasChamfersTowardsOutside()
                   && GetNumberOfFreeEdgesLoops(facesToCheck) == 1
                   && !GraphHasCycle(CreateAdjacencyGraph(finder, facesToCheck));

            // Returns true as soon as one face with at least two outside neighbours is a chamfer
            // or blend between some pair of those neighbours.
            bool HasChamfersTowardsOutside()
            {
                // first check that all faces have chamfers towards outside
                foreach (Face face in facesToCheck)
                {
                    using var checkout = ObjectPool.CheckoutList<Face>(4, out List<Face> adjacentOutsideFaces);
                    foreach (Face adjacentFace in face.EnumerateAdjacentFaces(false))
                    {
                        if (facesToCheck.Contains(adjacentFace))
                            continue;

                        adjacentOutsideFaces.Add(adjacentFace);
                    }

                    // A face needs at least two outside neighbours to lie between a pair of them.
                    if (adjacentOutsideFaces.Count < 2)
                        continue;

                    for (int i = 0; i < adjacentOutsideFaces.Count; i++)
                    {
                        for (int j = i + 1; j < adjacentOutsideFaces.Count; j++)
                        {
                            if (RecognitionUtilities.IsChamferOrBlendBetween(face, adjacentOutsideFaces[i], adjacentOutsideFaces[j],
                                    Options.MinimalChamferAngleInDegrees, Options.MaximalChamferAngleInDegrees))
                                return true; // face has chamfers towards outside, may be a strip of chamfers
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True when every face of setToCheck is in targetSet; an empty setToCheck gives true.
        /// </summary>
        private static bool AreAllFacesInSet(HashSet<Face> setToCheck, HashSet<Face> targetSet)
        {
            foreach (Face face in setToCheck)
            {
                if (!targetSet.Contains(face))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether a recess should give way to an adjacent opening group. It returns false
        /// when there are no opening indices, or when the recess touches neither or both of the
        /// lead and opposing sets. Otherwise it returns true for the first in-range opening group
        /// that touches the recess and whose own neighbours do not include faces from the same lead
        /// side.
        /// </summary>
        private static bool RecessContainsFullOpening(HashSet<Face> recess, List<HashSet<Face>> stackOfRecesses, HashSet<int> openingIndices, HashSet<Face> leadFaces, HashSet<Face> oppositeFaces)
        {
            if (openingIndices.Count == 0)
                return false;

            using var adjacentChecKout = ObjectPool.CheckoutHashSet<Face>(recess.Count, out var adjacentFaces);
            GetAdjacentFacesForGroup(recess, adjacentFaces);
            bool containsLeadFaces = leadFaces != null && adjacentFaces.Any(face => leadFaces.Contains(face));
            bool containsOppositeFaces = oppositeFaces != null && adjacentFaces.Any(face => oppositeFaces.Contains(face));
            if (!containsLeadFaces && !containsOppositeFaces)
                return false; // not possible to extend any opening

            if (containsLeadFaces && containsOppositeFaces)
                return false; // there is external and intenal shape witout openings

            foreach (int openingIndex in openingIndices)
            {
                // Indices outside the stack are skipped rather than trusted.
                if (openingIndex < 0 || openingIndex >= stackOfRecesses.Count)
                    continue;

                var opening = stackOfRecesses[openingIndex];
                if (!adjacentFaces.Any(face => opening.Contains(face)))
                    continue; // does not belong to opening

                using var checkout = ObjectPool.CheckoutHashSet<Face>(opening.Count, out var openingFeatureFaces);
                GetAdjacentFacesForGroup(opening, openingFeatureFaces);

                if (containsLeadFaces && openingFeatureFaces.Any(face => leadFaces.Contains(face))
                    || containsOppositeFaces && openingFeatureFaces.Any(face => oppositeFaces.Contains(face)))
                    continue; // This faces have opening on the other side too

                return true;
            }

            return false;
        }

        /// <summary>
        /// Per-seed pipeline: gather the nested concave groups from the seed, test whether they
        /// form an opening, restore missing chamfers, then drop chamfer strips and groups that the
        /// options exclude. The surviving connected components are finally recorded as results and
        /// made forbidden, and rejected or skipped faces stay available to later seeds.
        /// </summary>
        private void FindRecessesFromSeedFace(int maxNumberOfFaces,
            FeatureFinder finder, Face seedFace, HashSet<Face> forbiddenFaces,
            HashSet<Face> leadFaces, HashSet<Face> oppositeFaces, HashSet<Face> borderFaces, // lead, opposite and border faces
            List<HashSet<Face>> foundRecesses, Face? owningFace = null)
        {
            // The recursive search fills this stack with nested groups, deepest first, and adds
            // them to forbiddenFaces as it goes.
            using var stackOfRecessesCheckout = ObjectPool.CheckoutList<HashSet<Face>>(10, out var stackOfRecesses);
            FindRecessesFromSeedFace(finder, seedFace, forbiddenFaces, stackOfRecesses, owningFace); // forbidden faces updated by seed
            if (!stackOfRecesses.Any())
                return;


            using var accumulatedFromStackCheckout = ObjectPool.CheckoutHashSet<Face>(maxNumberOfFaces, out var accumulatedFromStack);
            foreach (HashSet<Face> features in stackOfRecesses)
                accumulatedFromStack.UnionWith(features);

            // update forbidden faces WITHOUT the faces we just found
            forbiddenFaces.ExceptWith(accumulatedFromStack);


            // Receives whatever IsOpeningOrHole writes to its fourth argument; these faces then
            // act as target faces for chamfer restoration.
            using var checkoutFaces = ObjectPool.CheckoutHashSet<Face>(maxNumberOfFaces, out var faces);

            var isTopOpening = RecognitionUtilities.IsOpeningOrHole(accumulatedFromStack, leadFaces, oppositeFaces, faces, _internalEdgesCache);
            // Openings are skipped when they are not recognized and the mode is
            // eKeepMinimalPossible, and recesses are skipped when they are not recognized; skipped
            // groups become forbidden again so later seeds do not rebuild them.
            if (isTopOpening && !Options.RecognizeOpenings && Options.OpeningClassificationMode == RecessedFacesDetectorOpts.EOpeningClassificationMode.eKeepMinimalPossible
                || !isTopOpening && !Options.RecognizeRecesses)
            {
                // ignore this group of faces
                forbiddenFaces.UnionWith(accumulatedFromStack);
                return;
            }

            // The face the seed was reached from joins the target faces, so chamfers between it
            // and the recess can be restored.
            if (owningFace.HasValue)
                faces.Add(owningFace.Value);

            using var pulledChamfersCheckout = ObjectPool.CheckoutHashSet<Face>(maxNumberOfFaces, out var pulledChamfers);
            // pulledChamfers accumulates across groups, and each group's restored chamfers are
            // also added to accumulatedFromStack.
            for (int i = 0; i < stackOfRecesses.Count; i++)
            {
                RestoreMissingChamfers(stackOfRecesses[i], faces, accumulatedFromStack, pulledChamfers);
                accumulatedFromStack.UnionWith(stackOfRecesses[i]);
            }

            using var checkoutRejectedFaces = ObjectPool.CheckoutHashSet<Face>(maxNumberOfFaces, out var rejectedFaces);

            using var checkoutOpenings = ObjectPool.CheckoutHashSet<Face>(maxNumberOfFaces, out var finalOpenings);

            bool foundCofferAlready = false;
            bool foundOpeningAlready = false;
            using var checkoutCutThroughIndices = ObjectPool.CheckoutHashSet<int>(stackOfRecesses.Count, out var cutThroughIndices);
            using var checkoutOpeningIndices = ObjectPool.CheckoutHashSet<int>(stackOfRecesses.Count, out var openingIndices);
            using var checkoutRecessIndices = ObjectPool.CheckoutHashSet<int>(stackOfRecesses.Count, out var recessIndices);

            if (isTopOpening)
            {
                // Cut-through tests run only for a top opening with more than one group, because a
                // single group is handled directly below.
                for (int i = 0; i < stackOfRecesses.Count && stackOfRecesses.Count > 1; i++)
                {
                    if (IsCutThrough(finder, stackOfRecesses[i]))
                        cutThroughIndices.Add(i);
                }
            }

            for (int i = 0; i < stackOfRecesses.Count; i++)
            {
                var recess = stackOfRecesses[i];

                // Skips a group whose faces were all absorbed as chamfers of another group.
                if (AreAllFacesInSet(recess, pulledChamfers))
                    continue; // all these faces were moved to another set

                // A strip of chamfers running round the outside is not a recess. Its faces are
                // forbidden and removed from the result, and the group is skipped.
                if (IsStripOfChamfers(finder, recess))
                {
                    forbiddenFaces.UnionWith(recess);
                    accumulatedFromStack.ExceptWith(recess);
                    continue;
                }

                // A single group is taken whole as the result of this seed.
                if (stackOfRecesses.Count == 1)
                {
                    finalOpenings.UnionWith(recess);
                    continue;
                }

                // These flags record whether any group so far was a cut-through or any was not;
                // they decide at the end whether rejected faces are restored.
                bool isCutThrough = cutThroughIndices.Contains(i);
                foundCofferAlready |= !isCutThrough;
                foundOpeningAlready |= isCutThrough;
                // In a top opening, groups touching a border face are recess candidates and the
                // others are opening candidates.
                if (isTopOpening)
                {
                    if (recess.Any(f => borderFaces.Contains(f)))
                        recessIndices.Add(i);
                    else
                        openingIndices.Add(i);
                }
                
                // A group is rejected when it is a cut-through and openings are off. It is also
                // rejected when, in a top opening, it is not a cut-through, recesses are off in
                // minimal mode or only pure recesses are wanted, and it contains a full opening.
                if (isCutThrough && !Options.RecognizeOpenings ||
                    (isTopOpening && !isCutThrough
                        && (!Options.RecognizeRecesses && Options.OpeningClassificationMode == RecessedFacesDetectorOpts.EOpeningClassificationMode.eKeepMinimalPossible
                            || Options.RecessClassificationMode ==
                            RecessedFacesDetectorOpts.ERecessClassificationMode.ePureRecesses)
                        && RecessContainsFullOpening(recess, stackOfRecesses, cutThroughIndices, leadFaces, oppositeFaces)))
                {
                    // this group is ignored and its feature faces can be used to detect other features
                    forbiddenFaces.UnionWith(recess);
                    // Rejected faces are kept aside so they can be restored after the loop.
                    rejectedFaces.UnionWith(recess);
                    accumulatedFromStack.ExceptWith(recess);
                }
                else if (isCutThrough)
                {
                    // Groups that are neither rejected nor cut-through stay in
                    // accumulatedFromStack without being marked as final openings.
                    if (Options.RecognizeOpenings)
                        finalOpenings.UnionWith(recess);
                }
            }

            // When both recess and opening candidates exist, the border-touching recess groups are
            // removed from the result.
            if (!recessIndices.IsNullOrEmpty() && !openingIndices.IsNullOrEmpty())
            {
                // find which cut-throughs may extend inside the founs recess (no filling on edge in the middle of recess)
                foreach (int index in recessIndices)
                {
                    if (stackOfRecesses.Count > index)
                    {
                        rejectedFaces.UnionWith(stackOfRecesses[index]);
                        accumulatedFromStack.ExceptWith(stackOfRecesses[index]);
                    }
                }
            }

            // Rejected faces return to the result when a top opening yielded no cut-through and
            // openings are on, or when only cut-through groups were found outside a top opening
            // and recesses are on.
            if (isTopOpening && !foundOpeningAlready && Options.RecognizeOpenings || foundOpeningAlready && !foundCofferAlready && !isTopOpening && Options.RecognizeRecesses)
                accumulatedFromStack.UnionWith(rejectedFaces);

            // if some features were moved too, we should find the new connected parts
            foreach (var component in DetectConnectivityComponents(accumulatedFromStack))
            {
                // A component is kept if it holds the seed or if its first enumerated face is
                // already a final opening; kept components become forbidden for later seeds.
                if (component.Contains(seedFace) ||
                    finalOpenings.Contains(component.FirstOrDefault()))
                {
                    forbiddenFaces.UnionWith(component);

                    // With JoinAdjacentFeatures, the connected component itself is the result;
                    // otherwise its faces only mark which stack groups to emit below.
                    if (Options.JoinAdjacentFeatures)
                    {
                        foundRecesses.Add(component);
                    }
                    else
                    {
                        finalOpenings.UnionWith(component);
                    }
                }
            }

            if (Options.JoinAdjacentFeatures)
                return;

            // Emits each original stack group whose first face was marked, unless the whole group
            // was absorbed as chamfers elsewhere.
            foreach (var group in stackOfRecesses)
            {
                if (finalOpenings.Contains(group.FirstOrDefault()) && !AreAllFacesInSet(group, pulledChamfers))
                {
                    forbiddenFaces.UnionWith(group);
                    foundRecesses.Add(group);
                }
            }
        }

        /// <summary>
        /// For each face, every neighbour across a convex edge seeds a search with that face as
        /// owning face; seeds already forbidden return at once from FindFeature.
        /// </summary>
        private void FindRecesses(int maxNumberOfFaces, FeatureFinder finder, IEnumerable<Face> facesToCheck, HashSet<Face> forbiddenFaces,
            HashSet<Face> leadFaces, HashSet<Face> oppositeFaces, HashSet<Face> borderFaces, // lead, opposite and border faces
            List<HashSet<Face>> foundRecesses)
        {
            foreach (Face f in facesToCheck)
            {
                foreach ((Face neighbour, Edge edge) in f.EnumerateAdjacentFacesWithEdges())
                {
                    if (EdgeHasCorrectConvexity(edge, EConvexity.eConvex))
                    {
                        FindRecessesFromSeedFace(maxNumberOfFaces, finder, neighbour, forbiddenFaces, leadFaces, oppositeFaces, borderFaces, foundRecesses, f);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each face of the brep that cannot belong to a recess according to
        /// FaceHasConcaveExternalEdge.
        /// </summary>
        private static void FindForbiddenFaces(Brep brep, HashSet<Face> forbiddenFaces)
        {
            foreach (Face face in brep.EnumerateFaces())
            {
                if (!FaceHasConcaveExternalEdge(face))
                    forbiddenFaces.Add(face);
            }
        }

        /// <summary>
        /// True only when the determined convexity equals the expected one; an undetermined
        /// convexity never matches.
        /// </summary>
        private static bool EdgeHasCorrectConvexity(Edge edge,
            EConvexity expectedConvexity = EConvexity.eConvex)
        {
            EConvexity? convexity = RecognitionUtilities.DetermineConvexity(edge);
            return convexity == expectedConvexity;
        }

        /// <summary>
        /// Yields the boundary edges of a face set: the outer loop for a single face, or the
        /// embracing loop found by the edge iterator for several faces. It yields nothing when the
        /// set is null or empty, or when the iterator fails.
        /// </summary>
        private static IEnumerable<Edge> EnumerateBorderEdges(HashSet<Face> faces)
        {
            if (faces.IsNullOrEmpty())
                yield break;

            if (faces.Count == 1)
            {
                foreach (Edge edge in faces.First().OuterLoop.EnumerateEdges())
                    yield return edge;

                yield break;
            }

            EdgeIterator edgeIterator = new EdgeIterator();
            if (!edgeIterator.Start(faces.ToList()))
                yield break;

            if (!edgeIterator.SwitchToLoop(edgeIterator.EmbracingLoopIndex()))
                yield break;

            foreach (CoEdge edge in edgeIterator.EnumerateLoopCoEdges())
                yield return edge.Edge;
        }

        /// <summary>
        /// A border face lies on the outer boundary of the reference faces, is not itself a
        /// reference face, and touches an opposing face. Whenever referenceFaces is non-empty,
        /// opposingFaces must be non-null for the Contains call.
        /// </summary>
        private static void FindBorderFaces(HashSet<Face> referenceFaces, HashSet<Face> opposingFaces, HashSet<Face> borderFaces)
        {
            foreach (Edge edge in EnumerateBorderEdges(referenceFaces))
            {
                foreach (Face edgeFace in edge.EnumerateFaces())
                {
                    if (referenceFaces.Contains(edgeFace))
                        continue;

                    if (edgeFace.EnumerateAdjacentFaces(false).Any(af => opposingFaces.Contains(af)))
                        borderFaces.Add(edgeFace);
                }
            }
        }
    }
}
