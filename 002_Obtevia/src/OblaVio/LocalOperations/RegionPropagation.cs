/*
 * Marks each region of a difference brep as material or void and decides which face parts are
 * removed, once per diff type that the face-info updater allows. For each such diff type, Run
 * clears the shared state, builds a directed bounds graph from the faces' local-operation infos
 * and helper vent bounds, and turns Remove bounds into removal candidates. It then alternates
 * material propagation across regions with removal searches until nothing changes. When helper
 * extension faces exist, the removal state is snapshotted before that pass and restored for a
 * void-propagation pass. Afterwards Add/Subtract conflicts are settled and every region holding
 * material is made non-void.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Brep;
using Obtevia;
using Obtevia.Graph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;
using Obtevia.MeshModel;
using OblaVio.QColor;
using static Obtevia.QLog;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Exposes one entry point; all work happens in the nested PropagationImpl, whose results are
    /// written onto the brep's regions and faces rather than returned.
    /// </summary>
    public static class RegionPropagation
    {
        /// <summary>
        /// Builds a fresh PropagationImpl and runs it. Region void flags and per-diff-type material
        /// ids on the brep are mutated in place. With a null faceInfoUpdater every diff type is
        /// skipped in Run, so only the final conflict and restore steps touch the regions.
        /// </summary>
        public static void MarkRegions(IwBrep diffBrep, SurfaceRelationsCache helperVents, bool allowStepOffForTangentFaceBounds, IFaceInfoUpdater faceInfoUpdater)
        {
            var propagation = new PropagationImpl(diffBrep, helperVents, allowStepOffForTangentFaceBounds, faceInfoUpdater);
            propagation.Run();
        }

        #region PropagationImpl

        /// <summary>
        /// Holds all mutable state of one propagation run. A single instance serves every allowed
        /// diff type; Clear rebuilds the per-diff-type structures at the start of each pass, while
        /// region attributes on the brep carry over between passes.
        /// </summary>
        private class PropagationImpl
        {
            private readonly IwBrep                            _brep;
            private readonly SurfaceRelationsCache             _helperVents;
            private readonly bool                              _allowStepOffForTangentFaceBounds;
            private          DiffType                          _diffType;
            private readonly IFaceInfoUpdater                  _faceInfoUpdater;
            /// <summary>
            /// Vertices are (surface id, face) pairs, or (helper vent id, null face) for vents. An
            /// edge A to B records that A is bounded by B along one shared brep edge and carries a
            /// Keep, Remove or None classification. It is replaced with a new graph in Clear.
            /// </summary>
            private          DirectedGraph<IdWithFace, EdgeBoundInfo> _boundsGraph = new();
            /// <summary>
            /// Gives each IdWithFace key its single graph vertex, so a face info seen both as
            /// bounded and as bounding reuses one vertex. Helper vent vertices are not entered
            /// here.
            /// </summary>
            private          Dictionary<IdWithFace, int>       _faceToBoundsGraphVertex = new();
            /// <summary>
            /// For each brep edge, the surface ids at both ends of every graph edge drawn along it;
            /// read by the BFS filter in SetupRemovals.
            /// </summary>
            private          Dictionary<IwEdge, HashSet<int>>  _edgeToSurfaces = new();
            /// <summary>
            /// Removal candidates: each key is a face-with-id, each value holds ids of removing
            /// surfaces that would remove it. Keys leave the map when MarkRemoved marks them, and
            /// ids leave the sets when their removing surface becomes inactive.
            /// </summary>
            private          Dictionary<IdWithFace, HashSet<int>> _removedBySurfaceId = new();
            /// <summary>
            /// Deep snapshot of the candidate map taken before region propagation when helper
            /// extensions exist; null at every other time.
            /// </summary>
            private          Dictionary<IdWithFace, HashSet<int>>? _removedBySurfaceIdBackup;
            /// <summary>
            /// Removing surfaces by surface id. Each one tracks which faces carrying that id still
            /// act as removers, which decides whether its removal relations stay active.
            /// </summary>
            private          Dictionary<int, RemovingSurface>  _removingSurfaces = new();
            private          Dictionary<int, RemovingSurface>? _removingSurfacesBackup;
            /// <summary>
            /// Face-with-id pairs marked as removed during the current diff type pass; consulted by
            /// propagation, boundary tests and the merge search.
            /// </summary>
            private readonly HashSet<IdWithFace>               _facesMarkedForRemoval = new();

            public PropagationImpl(IwBrep diffBrep, SurfaceRelationsCache helperVents, bool allowStepOffForTangentFaceBounds, IFaceInfoUpdater faceInfoUpdater)
            {
                _brep = diffBrep;
                _helperVents = helperVents;
                _allowStepOffForTangentFaceBounds = allowStepOffForTangentFaceBounds;
                _faceInfoUpdater = faceInfoUpdater;
            }

            /// <summary>
            /// Runs one full propagation pass per allowed DiffType, in enum order, then resolves
            /// conflicts. Passes share only the region attributes on the brep; graph and removal
            /// state are rebuilt each time.
            /// </summary>
            public void Run()
            {
                foreach (DiffType diffType in Enum.GetValues(typeof(DiffType)))
                {
                    // A null updater fails this test for every diff type, so no pass runs at all.
                    if (_faceInfoUpdater == null || !_faceInfoUpdater.IsDiffTypeAllowed(diffType))
                    {
                        continue;
                    }

                    // Clearing comes before setting the diff type because the bounds graph and
                    // removals built next depend on _diffType through FaceAgreesWithDiff.
                    Clear();
                    _diffType = diffType;

                    // The graph must exist before SetupRemovals, which derives candidates from its
                    // Remove edges.
                    SetupBoundsGraph();
                    SetupRemovals();

                    // The void pass only runs when at least one face's attribute type is
                    // HelperExtension; otherwise one region propagation is all that happens.
                    bool ventPropagationNecessary = _brep.EnumerateFaces()
                        .Any(f => f.TypeFromAttribute() == FaceType.HelperExtension);

                    if (ventPropagationNecessary)
                    {
                        // The snapshot must be taken before DoRegionPropagation, because
                        // MarkRemoved edits the candidate sets and removing surfaces in place.
                        BackupRemovalStructure();
                    }

                    DoRegionPropagation();

                    if (ventPropagationNecessary)
                    {
                        // Region material from the pass above stays, but removal state goes back
                        // to what SetupRemovals produced and marked faces are cleared, so void
                        // propagation starts from fresh removals.
                        ResetRemovalStructure();
                        DoVoidRegionPropagation();
                    }

                    // Turns every material region void again so the next diff type's
                    // InitialRegionMarking and propagation treat them as not yet filled; their
                    // material ids remain stored per diff type.
                    ResetRegions();
                }

                // Must follow all passes, since a conflict only exists once both Add and Subtract
                // material have been assigned to a region.
                ResolveDiffTypeConflicts();
                // Undoes the last ResetRegions: every region that reports material ends up
                // non-void, which is the final marking.
                RestoreRegions();
            }

            /// <summary>
            /// Resets all per-diff-type structures. The backups are not touched here;
            /// ResetRemovalStructure nulls them after use.
            /// </summary>
            private void Clear()
            {
                _boundsGraph = new DirectedGraph<IdWithFace, EdgeBoundInfo>();
                _faceToBoundsGraphVertex.Clear();
                _edgeToSurfaces.Clear();
                _removedBySurfaceId.Clear();
                _removingSurfaces.Clear();
                _facesMarkedForRemoval.Clear();
            }

            /// <summary>
            /// Adds graph vertices and bound edges for faces whose infos all carry a known
            /// local-operation type. Each info on such a face is treated as its own bounded vertex,
            /// and both geometric face bounds and helper vent bounds are compared against what that
            /// info records in BoundedBy.
            /// </summary>
            private void SetupBoundsGraph()
            {
                // Collapses an info's recorded bounds to one side per bounding surface id;
                // contradicting sides become Unknown and stay Unknown. Example: [(7, Positive),
                // (7, Negative), (9, Positive)] gives {7: Unknown, 9: Positive}.
                static Dictionary<int, SurfaceSide> ToMap(List<FaceBoundById> boundsList)
                {
                    var map = new Dictionary<int, SurfaceSide>();
                    foreach (var bound in boundsList)
                    {
                        if (!map.TryGetValue(bound.BoundingFaceId, out var side))
                        {
                            map[bound.BoundingFaceId] = bound.SurfaceSide;
                        }
                        else if (side != bound.SurfaceSide)
                        {
                            map[bound.BoundingFaceId] = SurfaceSide.Unknown;
                        }
                    }

                    return map;
                }

                foreach (IwFace face in _brep.EnumerateFaces())
                {
                    // Skip faces that don't necessarily have neighbourhood correspondences. Example: Storage tank has an "HelperStartEnd" face.
                    bool allOrigFacesHaveLocalOpInfo = !face.EnumerateFaceInfos().Any(fi => fi.FaceType is FaceType.Unknown or FaceType.HelperStartEnd);
                    // A single Unknown or HelperStartEnd info excludes the whole face, including
                    // its other infos.
                    if (!allOrigFacesHaveLocalOpInfo)
                    {
                        continue;
                    }

                    foreach (LocalOpFaceInfo faceInfo in face.EnumerateFaceInfos())
                    {
                        // The bounded vertex; its surface id is the info's FaceId.
                        var (startVertexId, startFaceId) = GetOrAddBoundsGraphVertexFromFace(face, faceInfo);
                        // The registered bounds are what the info claims; the two calls below
                        // compare them with bounds computed from geometry to classify each edge.
                        var registeredBounds = ToMap(faceInfo.BoundedBy);
                        AddFaceBoundsToGraph(face, faceInfo, startVertexId, registeredBounds);
                        AddVentBoundsToGraph(face, startVertexId, registeredBounds);
                    }
                }
            }

            /// <summary>
            /// Classifies every computed bound of one face info against the recorded bounds.
            /// Unregistered bounding ids or an Unknown computed side give None. An Extended face
            /// bounded by a Moved face is decided by the move direction and orientation. Otherwise
            /// a side mismatch gives Remove, except for a bounding Extended face that also carries
            /// a Moved info, which gives None, and a match gives Keep. One graph edge is added per
            /// shared brep edge.
            /// </summary>
            private void AddFaceBoundsToGraph(IwFace face, LocalOpFaceInfo faceInfo, int startBoundsVertexId, Dictionary<int, SurfaceSide> registeredBounds)
            {
                // GetFaceBounds is handed local-op ids as face keys and a predicate for faces with
                // HelperExtension or HelperStart infos; each result pairs a bound with the brep
                // edges it runs along.
                foreach (var (newBound, faceCommonEdges) in FaceBoundCalculation.GetFaceBounds(face, f => f.LocalOpIdsFromAttribute(), true, _allowStepOffForTangentFaceBounds, f => f.EnumerateFaceInfos().Any(fi => fi.FaceType is FaceType.HelperExtension or FaceType.HelperStart)))
                {
                    // A bounding face with several infos yields one classified edge per info, each
                    // to its own vertex.
                    foreach (var boundingFaceInfo in newBound.BoundingFace.EnumerateFaceInfos())
                    {
                        var (endVertexId, boundingSurfaceId) = GetOrAddBoundsGraphVertexFromFace(newBound.BoundingFace, boundingFaceInfo);
                        // The computed side is flipped when the bounding surface is flipped, so it
                        // can be compared with the recorded side; the Unknown test below reads the
                        // side before flipping.
                        var surfaceSide = boundingFaceInfo.SurfaceFlipped ? newBound.SurfaceSide.Flip() : newBound.SurfaceSide;
                        BoundType boundType;
                        if (!registeredBounds.TryGetValue(boundingSurfaceId, out var registeredBoundSide)
                            || newBound.SurfaceSide == SurfaceSide.Unknown)
                        {
                            boundType = BoundType.None;
                        }
                        else if (faceInfo.FaceType == FaceType.Extended
                                 && boundingFaceInfo.FaceType == FaceType.Moved)
                        {
                            if (_faceInfoUpdater.FaceAgreesWithDiff(newBound.BoundingFace, _diffType, boundingFaceInfo))
                            {
                                var moveType = boundingFaceInfo.Move;
                                var orientation = boundingFaceInfo.Orientation;

                                // True when the recorded side suits the move. Outward needs
                                // NegativeNormal for SurfaceToVoid or PositiveNormal for
                                // SurfaceToNonVoid; Inward needs the opposite. Example: Outward,
                                // SurfaceToVoid, recorded NegativeNormal gives true.
                                bool allowKeepAtStart = (moveType == MoveType.Outward && (orientation == FaceOrientation.SurfaceToVoid && registeredBoundSide == SurfaceSide.NegativeNormal || orientation == FaceOrientation.SurfaceToNonVoid && registeredBoundSide == SurfaceSide.PositiveNormal))
                                                        || (moveType == MoveType.Inward && (orientation == FaceOrientation.SurfaceToVoid && registeredBoundSide == SurfaceSide.PositiveNormal || orientation == FaceOrientation.SurfaceToNonVoid && registeredBoundSide == SurfaceSide.NegativeNormal));

                                // The same test applied to the computed side; both sides suiting
                                // the move means a plain Keep.
                                bool allowKeepAtEnd = (moveType == MoveType.Outward && (orientation == FaceOrientation.SurfaceToVoid && surfaceSide == SurfaceSide.NegativeNormal || orientation == FaceOrientation.SurfaceToNonVoid && surfaceSide == SurfaceSide.PositiveNormal))
                                                      || (moveType == MoveType.Inward && (orientation == FaceOrientation.SurfaceToVoid && surfaceSide == SurfaceSide.PositiveNormal || orientation == FaceOrientation.SurfaceToNonVoid && surfaceSide == SurfaceSide.NegativeNormal));

                                if (allowKeepAtStart)
                                {
                                    if (allowKeepAtEnd)
                                    {
                                        boundType = BoundType.Keep;
                                    }
                                    else
                                    {
                                        // Only the recorded side suits the move, so the bound is
                                        // kept when one of the shared edges also touches a third
                                        // face carrying this info's FaceId, and is Remove
                                        // otherwise.
                                        boundType = faceCommonEdges.Any(e => e.EnumerateFaces().Any(adjacentFace => adjacentFace != face && adjacentFace != newBound.BoundingFace && adjacentFace.EnumerateFaceInfos().Any(adjFaceInfo => adjFaceInfo.FaceId == faceInfo.FaceId))) ? BoundType.Keep : BoundType.Remove;
                                    }
                                }
                                else
                                {
                                    // We don't know how to handle this. Just leave it.
                                    boundType = BoundType.None;
                                }
                            }
                            else
                            {
                                // We will eventually cross it later. Just leave it.
                                boundType = BoundType.None;
                            }
                        }
                        else if (surfaceSide != registeredBoundSide)
                        {
                            if (boundingFaceInfo.FaceType == FaceType.Extended)
                            {
                                // In this case we have two possibilities.
                                // 1. The extended face is the start of a diff step inside of the solver. Belonging Relation Set is none.
                                // 2. We have a situation like in test file 217. New Extended Face might be added at this point later.

                                if (newBound.BoundingFace.EnumerateFaceInfos().Any(fi => fi.FaceType == FaceType.Moved))
                                {
                                    boundType = BoundType.None;
                                }
                                else
                                {
                                    boundType = BoundType.Remove;
                                }
                            }
                            else
                            {
                                boundType = BoundType.Remove;
                            }
                        }
                        else
                        {
                            boundType = BoundType.Keep;
                        }

                        // Several shared edges give several parallel graph edges between the same
                        // two vertices, each carrying the same bound type.
                        foreach (var edge in faceCommonEdges)
                        {
                            AddBoundsGraphEdge(startBoundsVertexId, endVertexId, edge, boundType);
                        }
                    }
                    
                }

            }

            /// <summary>
            /// Adds bound edges from the face to helper vents that the info lists in BoundedBy.
            /// Keep when the computed side equals the recorded side, otherwise Remove; a recorded
            /// Unknown therefore gives Remove unless the computed side is Unknown too.
            /// </summary>
            private void AddVentBoundsToGraph(IwFace face, int startBoundsVertexId, Dictionary<int, SurfaceSide> registeredBounds)
            {
                // Created per call, so a vent id gets a new vertex for each face info processed,
                // not one shared vertex across faces.
                var helperVentIdToGraphVertexId = new Dictionary<int, int>();

                int GetOrAddGraphVertexFromHelperVent(int helperVentId)
                {
                    if (helperVentIdToGraphVertexId.TryGetValue(helperVentId, out var vertexId))
                    {
                        _boundsGraph.GetVertex(vertexId);
                        return vertexId;
                    }

                    // A vent vertex has no face; later steps use the null OptFace to tell vents
                    // from real faces.
                    var addedVertex = _boundsGraph.AddVertex(new IdWithFace(helperVentId, null));
                    var value = addedVertex.Value;
                    helperVentIdToGraphVertexId[helperVentId] = value;
                    return value;
                }

                // Vents the info does not list are skipped entirely, so no None edges exist for
                // vents.
                foreach (var (bound, edges) in FaceBoundCalculation.GetHelperVentBounds(face, _helperVents))
                {
                    if (!registeredBounds.TryGetValue(bound.BoundingFaceId, out var registeredBoundSide))
                    {
                        continue;
                    }

                    var endVertexId = GetOrAddGraphVertexFromHelperVent(bound.BoundingFaceId);

                    var boundType = bound.SurfaceSide == registeredBoundSide ? BoundType.Keep : BoundType.Remove;

                    foreach (var edge in edges)
                    {
                        AddBoundsGraphEdge(startBoundsVertexId, endVertexId, edge, boundType);
                    }
                }
            }

            /// <summary>
            /// Returns the graph vertex and surface id for one face info, creating the vertex on
            /// first sight. The key is the (FaceId, face) pair, so two infos on one face, or one id
            /// on two faces, get separate vertices.
            /// </summary>
            private (int VertexId, int FaceId) GetOrAddBoundsGraphVertexFromFace(IwFace face, LocalOpFaceInfo faceInfo)
            {
                var faceId = faceInfo.FaceId;
                var vertexId = new IdWithFace(faceId, face);

                if (_faceToBoundsGraphVertex.TryGetValue(vertexId, out int graphVertexId))
                {
                    Graph<IdWithFace, EdgeBoundInfo>.Vertex vertex1 = _boundsGraph.GetVertex(graphVertexId);
                    return (graphVertexId, vertex1.Attribute.Id);
                }

                var addedVertex = _boundsGraph.AddVertex(vertexId);
                var newVertexId = addedVertex.Value;
                _faceToBoundsGraphVertex[vertexId] = newVertexId;
                return (newVertexId, faceId);
            }

            /// <summary>
            /// Adds one weight-1 edge and records both endpoint surface ids against the brep edge,
            /// so later code can ask which surfaces meet at that edge.
            /// </summary>
            private void AddBoundsGraphEdge(int startVertexId, int endVertexId, IwEdge edge, BoundType boundType)
            {
                _boundsGraph.AddEdge(startVertexId, endVertexId, 1, new EdgeBoundInfo(edge, boundType));

                var startSurfaceId = _boundsGraph.GetVertex(startVertexId).Attribute.Id;
                var endSurfaceId = _boundsGraph.GetVertex(endVertexId).Attribute.Id;

                if (_edgeToSurfaces.TryGetValue(edge, out var surfaceSet))
                {
                    surfaceSet.Add(startSurfaceId);
                    surfaceSet.Add(endSurfaceId);
                }
                else
                {
                    _edgeToSurfaces[edge] = new HashSet<int> { startSurfaceId, endSurfaceId };
                }
            }

            /// <summary>
            /// Builds the removal candidates from the graph. First every non-None edge fills
            /// surfaceToBounds, a map from surface id to the surface ids bounding it. Then each
            /// Remove edge spreads, by BFS, to faces sharing the bounded id, and each reached
            /// vertex is recorded as removed by the bounding surface. Last, Moved faces whose id
            /// already names a removing surface are added as its removing faces.
            /// </summary>
            private void SetupRemovals()
            {
                Graph<IdWithFace, EdgeBoundInfo>.Edge[] edges = _boundsGraph.EnumerateEdges().ToArray();

                var surfaceToBounds = new Dictionary<int, HashSet<int>>();

                foreach (var graphEdge in edges)
                {
                    if (graphEdge.Attribute.BoundType == BoundType.None)
                    {
                        continue;
                    }

                    int surfaceId = graphEdge.Start.Attribute.Id;
                    int boundsSurfaceId = graphEdge.End.Attribute.Id;
                    if (surfaceToBounds.TryGetValue(surfaceId, out var boundsSet))
                    {
                        boundsSet.Add(boundsSurfaceId);
                    }
                    else
                    {
                        surfaceToBounds[surfaceId] = new HashSet<int> { boundsSurfaceId };
                    }
                }
                // Registers the bounding surface as a removing surface, creating it as a pure
                // surface on first use. A real bounding face is added as a remover, while a vent
                // keeps it pure and thus always active. Then the removing id goes into the removed
                // face's candidate set.
                void AddRemovedSurfaceId((IdWithFace Surface, IdWithFace BoundingSurface) boundPair) 
                {
                    int removedSurfaceId = boundPair.BoundingSurface.Id;
                    if (!_removingSurfaces.TryGetValue(removedSurfaceId, out var removingSurface))
                    {
                        removingSurface = new RemovingSurface(removedSurfaceId);
                        _removingSurfaces[removedSurfaceId] = removingSurface;
                    }
                    if (boundPair.BoundingSurface.OptFace != null)
                    {
                        removingSurface.AddRemovingFace(boundPair.BoundingSurface);
                    }

                    if (_removedBySurfaceId.TryGetValue(boundPair.Surface, out var removedSet))
                    {
                        removedSet.Add(removedSurfaceId);
                    }
                    else
                    {
                        _removedBySurfaceId[boundPair.Surface] = new HashSet<int> { removedSurfaceId };
                    }
                }

                // BFS edge filter that follows an edge only to another face carrying the bounded
                // surface id. It requires a real face, a known brep edge not adjacent to the
                // removing surface, and no surface at that edge that bounds both the removing and
                // the bounded surface. Any failed check stops the spread.
                bool IsReverseBoundedByCase(Graph<IdWithFace, EdgeBoundInfo>.Edge graphEdge, int removingSurfaceId, int startSurfaceId)
                {
                    // Exclusion 1: Case surface id 421 in 5451_exo_env_basin_cube_1, which is reverse bounded by 1328 and 1355
                    if (graphEdge.End.Attribute.Id != startSurfaceId)
                    {
                        return false;
                    }
                    if (graphEdge.End.Attribute.OptFace == null)
                    {
                        return false;
                    }
                    if (!_edgeToSurfaces.TryGetValue(graphEdge.Attribute.Edge, out var surfacesAdjacentToCommonEdge))
                    {
                        return false;
                    }
                    if (surfacesAdjacentToCommonEdge.Contains(removingSurfaceId))
                    {
                        return false;
                    }
                    if (surfaceToBounds.TryGetValue(removingSurfaceId, out var boundsOnRemoving) 
                        && surfaceToBounds.TryGetValue(startSurfaceId, out var boundsOnRemoved) 
                        && surfacesAdjacentToCommonEdge.Any(sId => boundsOnRemoving.Contains(sId) && boundsOnRemoved.Contains(sId)))
                    {
                        return false;
                    }
                    return true;

                }

                foreach (var graphEdge in edges)
                {
                    if (graphEdge.Attribute.BoundType != BoundType.Remove)
                    {
                        continue;
                    }

                    var bounded = graphEdge.Start;
                    var bounding = graphEdge.End;

                    // Each Remove edge starts its own search, so one bounded face can collect
                    // several removing surface ids in its set.
                    var visitedVertices = _boundsGraph.BreadthFirstSearch(bounded, e => IsReverseBoundedByCase(e, bounding.Attribute.Id, bounded.Attribute.Id));
                    foreach (var vertex in visitedVertices)
                    {
                        AddRemovedSurfaceId((vertex.Attribute, bounding.Attribute));
                    }
                }

                // Moved faces whose id is already a removing surface become removing faces of it,
                // which turns a pure surface into a face-backed one that MarkRemoved can later
                // deactivate.
                foreach (IwFace face in _brep.EnumerateFaces())
                {
                    foreach (LocalOpFaceInfo faceInfo in face.EnumerateFaceInfos())
                    {
                        if (faceInfo.FaceType != FaceType.Moved)
                        {
                            continue;
                        }

                        var faceId = faceInfo.FaceId;
                        if (_removingSurfaces.TryGetValue(faceId, out var removingSurface))
                        {
                            removingSurface.AddRemovingFace(new IdWithFace(faceId, face));
                        }
                    }
                }
            }

            /// <summary>
            /// Deep copies: new hash sets and RemovingSurface.Copy, so in-place edits made while
            /// propagating regions leave the snapshot intact.
            /// </summary>
            private void BackupRemovalStructure()
            {
                _removedBySurfaceIdBackup = _removedBySurfaceId.ToDictionary(kv => kv.Key, kv => kv.Value.ToHashSet());
                _removingSurfacesBackup = _removingSurfaces.ToDictionary(kv => kv.Key, kv => kv.Value.Copy());
            }

            /// <summary>
            /// Swaps the snapshot in rather than copying it and then drops the backup references.
            /// Run only calls this after BackupRemovalStructure under the same flag, so the backups
            /// are set here.
            /// </summary>
            private void ResetRemovalStructure()
            {
                #pragma warning disable CS8601 // Possible null reference assignment.
                _removedBySurfaceId = _removedBySurfaceIdBackup;
                _removingSurfaces = _removingSurfacesBackup;
                #pragma warning restore CS8601 // Possible null reference assignment.
                _facesMarkedForRemoval.Clear();

                _removedBySurfaceIdBackup = null;
                _removingSurfacesBackup = null;
            }

            /// <summary>
            /// Sets every region that reports material back to void; material ids are not touched.
            /// </summary>
            private void ResetRegions()
            {
                foreach (var region in _brep.EnumerateRegions().Where(r => r.HasMaterial()))
                {
                    region.IsVoidRegion = true;
                }
            }

            /// <summary>
            /// Every region that reports material is made non-void.
            /// </summary>
            private void RestoreRegions()
            {
                foreach (var region in _brep.EnumerateRegions().Where(r => r.HasMaterial()))
                {
                    region.IsVoidRegion = false;
                }
            }

            /// <summary>
            /// Seeds the material for the current diff type. Each finite region bordered by an
            /// agreeing Original face on the diff side gets those face ids and becomes non-void.
            /// Regions without such faces become void only if they hold no material at all; regions
            /// holding material from another diff type keep their flag, which is void after
            /// ResetRegions.
            /// </summary>
            private void InitialRegionMarking()
            {
                foreach (var region in _brep.EnumerateRegions().Where(r => r != _brep.InfiniteRegion))
                {
                    var sourceFaceIds = GetOriginalFacesConsistentWithDiffType(region).ToArray();
                    if (sourceFaceIds.Length > 0)
                    {
                        region.IsVoidRegion = false;
                        region.AddMaterialIds(sourceFaceIds, _diffType);
                    }
                    else if (!region.HasMaterial())
                    {
                        region.IsVoidRegion = true;
                    }
                }
            }

            /// <summary>
            /// Seeds material, spreads it across faces between non-void regions, and flips void
            /// regions across internal boundaries. New removals are searched between rounds until
            /// no boundary flip happens, then FinalRegionPropagation flips regions behind moved
            /// faces.
            /// </summary>
            private void DoRegionPropagation()
            {
                // Computed once per pass, since it only depends on face infos and the diff type.
                var nonVoidSidesExtendedAndVent = GetNonVoidSidesOfExtendedAndVent(_brep);

                InitialRegionMarking();
                PropagateRegionMaterial(nonVoidSidesExtendedAndVent);
                // The first boundary flip runs before any new removals are searched, so it sees
                // only the removals from SetupRemovals and the faces marked by the first material
                // spread.
                if (PropagateAcrossInternalBoundaries(nonVoidSidesExtendedAndVent))
                {
                    PropagateRegionMaterial(nonVoidSidesExtendedAndVent);
                }

                SearchNewRemovals();

                while (PropagateAcrossInternalBoundaries(nonVoidSidesExtendedAndVent))
                {
                    PropagateRegionMaterial(nonVoidSidesExtendedAndVent);
                    SearchNewRemovals();
                }

                FinalRegionPropagation(nonVoidSidesExtendedAndVent);
            }

            /// <summary>
            /// For each region holding both Add and Subtract material, keeps one. An Add indication
            /// is the local-op id of a face whose Original info agrees with Add. Subtract
            /// indications are causing ids of Moved infos on faces with no adjacent Add-agreeing
            /// Original face. The losing diff type's material is removed from the region.
            /// </summary>
            private void ResolveDiffTypeConflicts()
            {
                foreach (var region in _brep.EnumerateRegions().Where(r => r.HasConflicts()))
                {
                    // MinValue means no Add indication seen; the test at the end treats any
                    // negative value as absent.
                    int indicatedAdd = int.MinValue;
                    var indicatedSubtract = new List<int>();
                    DiffType decided = DiffType.Subtract;
                    foreach (var face in region.EnumerateFaces())
                    {
                        foreach (var info in face.EnumerateFaceInfos())
                        {
                            if (info.FaceType == FaceType.Original && _faceInfoUpdater.FaceAgreesWithDiff(face, DiffType.Add, info))
                            {
                                // Once an Add id is held, a further Add-agreeing Original info
                                // stops scanning the remaining infos of that face, so the first
                                // Add id found is kept.
                                if (indicatedAdd >= 0)
                                {
                                    break;
                                }

                                indicatedAdd = face.LocalOpIdFromAttribute();
                            }

                            if (info.FaceType == FaceType.Moved && !face.EnumerateAdjacentFaces(false).Any(f => f.EnumerateFaceInfos().Any(fi => fi.FaceType == FaceType.Original && _faceInfoUpdater.FaceAgreesWithDiff(f, DiffType.Add, fi))))
                            {
                                indicatedSubtract.AddRange(info.CausingIds);
                            }
                        }
                    }

                    // Add wins only when there is both an Add indication and a Subtract
                    // indication, and the Add id is not among the subtract causers. In every other
                    // case, including no indications at all, the Add material is removed.
                    if (indicatedAdd >= 0 && !indicatedSubtract.IsNullOrEmpty() && !indicatedSubtract.Contains(indicatedAdd))
                    {
                        decided = DiffType.Add;
                    }

                    // Example: Add id 5 with Subtract causers [3, 4] removes the Subtract
                    // material; causers [5] or none remove the Add material.
                    region.RemoveMaterialAttr(decided == DiffType.Add ? DiffType.Subtract : DiffType.Add);
                }
            }

            /// <summary>
            /// Finds material-to-void internal boundaries where the void side may be filled and
            /// makes those void regions non-void for the current diff type, adding no specific
            /// material ids. Flips are collected first and applied after the scan, so every test
            /// sees the region state from before this call. Returns whether anything flipped, which
            /// drives the loop in DoRegionPropagation.
            /// </summary>
            private bool PropagateAcrossInternalBoundaries(Dictionary<int, Dictionary<int, SurfaceSide>> extendedVentNonVoidSides)
            {
                var regionsToFlip = new HashSet<IwRegion>();
                foreach (var (boundaryFace, region, otherRegion) in GetInternalBoundaries())
                {
                    if (CanPropagateAcrossFace(region, otherRegion, boundaryFace, extendedVentNonVoidSides) && otherRegion != _brep.InfiniteRegion)
                    {
                        regionsToFlip.Add(otherRegion);
                    }
                }

                if (regionsToFlip.Any())
                {
                    foreach (var region in regionsToFlip)
                    {
                        region.IsVoidRegion = false;
                        region.AddMaterialIds(Enumerable.Empty<int>(), _diffType);
                    }
                    return true;
                }

                return false;
            }

            /// <summary>
            /// For each internal boundary and each material id of the material side, flips the void
            /// side when no info on the face blocks that id, unrelated moved faces allowed. The
            /// void side must also lie behind an unremoved Moved face whose id equals that material
            /// id. Flips are collected and applied after the scan, and no repeat follows.
            /// </summary>
            private void FinalRegionPropagation(Dictionary<int, Dictionary<int, SurfaceSide>> extendedNonVoidSides)
            {
                var regionsToFlip = new HashSet<IwRegion>();
                foreach (var (boundaryFace, fromRegion, toRegion) in GetInternalBoundaries())
                {
                    foreach (var causingId in fromRegion.MaterialIdsFromAttribute(_diffType))
                    {
                        if (!boundaryFace.EnumerateFaceInfos().Select(info => new IdWithFace(info.FaceId, boundaryFace)).Any(fwi => !CanBePropagatedAcrossFace(causingId, fwi, fromRegion, toRegion, true, extendedNonVoidSides)))
                        {
                            if (IsBehindMovedFaceForCausingId(toRegion, causingId, _facesMarkedForRemoval))
                            {
                                regionsToFlip.Add(toRegion);
                            }
                        }
                    }
                }

                if (regionsToFlip.Any())
                {
                    foreach (var region in regionsToFlip)
                    {
                        region.IsVoidRegion = false;
                        region.AddMaterialIds(Enumerable.Empty<int>(), _diffType);
                    }
                }
            }

            /// <summary>
            /// Alternates removal searches with void flips until a void propagation pass changes
            /// nothing.
            /// </summary>
            private void DoVoidRegionPropagation()
            {
                SearchNewRemovals();

                while (PropagateVoidRegions())
                {
                    SearchNewRemovals();
                }
            }

            /// <summary>
            /// Makes the material side of a boundary void when all of the face's
            /// non-HelperExtension infos are marked removed, and drops its current-diff material. A
            /// face with only HelperExtension infos passes the test vacuously and voids its region
            /// without being marked; any other passing face gets all its infos marked removed.
            /// Changes apply after the scan.
            /// </summary>
            private bool PropagateVoidRegions()
            {
                var regionsToMakeVoid = new HashSet<IwRegion>();
                var facesToMarkRemoved = new List<IwFace>();
                // GetAllBoundaries includes faces against the infinite region, unlike the internal
                // boundaries used during material propagation.
                foreach (var (boundaryFace, region, otherRegion) in GetAllBoundaries())
                {
                    var infosIds = boundaryFace.EnumerateFaceInfos().Where(info => info.FaceType != FaceType.HelperExtension).Select(info => new IdWithFace(info.FaceId, boundaryFace));
                    if (infosIds.Any(f => !_facesMarkedForRemoval.Contains(f)))
                    {
                        continue; // Only one surface side marked for removal; not all.
                    }

                    regionsToMakeVoid.Add(region);

                    if (infosIds.Any())
                    {
                        facesToMarkRemoved.Add(boundaryFace);
                    }
                }

                if (!regionsToMakeVoid.Any())
                {
                    return false;
                }

                foreach (var region in regionsToMakeVoid)
                {
                    region.IsVoidRegion = true;
                    region.RemoveMaterialAttr(_diffType);
                }

                foreach (var face in facesToMarkRemoved)
                {
                    MarkRemovedAll(face);
                }

                return true;
            }

            /// <summary>
            /// Marks every info of the face, including HelperExtension infos, as removed.
            /// </summary>
            private void MarkRemovedAll(IwFace face)
            {
                foreach (var info in face.EnumerateFaceInfos())
                {
                    MarkRemoved(new IdWithFace(info.FaceId, face));
                }
            }

            /// <summary>
            /// Marks one face-with-id removed and drops it as a candidate. If its id names a
            /// removing surface, the face stops acting as a remover. When that leaves a face-backed
            /// surface with no removing faces, its id is struck from every candidate set, which can
            /// empty sets and so end other candidacies. Pure surfaces stay active.
            /// </summary>
            private void MarkRemoved(IdWithFace faceWithId)
            {
                _facesMarkedForRemoval.Add(faceWithId);
                _removedBySurfaceId.Remove(faceWithId);
                var removingSurfaceId = faceWithId.Id;

                if (!_removingSurfaces.TryGetValue(removingSurfaceId, out var removingSurface))
                {
                    return;
                }

                removingSurface.RemoveRemovingFace(faceWithId);

                if (!removingSurface.IsActive())
                {
                    foreach (var surfaceSet in _removedBySurfaceId.Values)
                    {
                        surfaceSet.Remove(removingSurfaceId);
                    }
                }
            }

            /// <summary>
            /// Settles which candidates to mark by a fixed point. Each round treats the current
            /// candidates as disabled removers and asks again. Example: round one yields A and B,
            /// both new, so it repeats. If B's only remover is face A, round two yields only A,
            /// which is already disabled, so only A is marked.
            /// </summary>
            private void SearchNewRemovals()
            {
                var removals = new List<IdWithFace>();
                var disabledRemovingFaces = new HashSet<IdWithFace>();
                // Computed once before the loop, from the candidates and marks as they stand now.
                var disabledRemovingRelations = DisableRemovalsBasedOnKeepPropagation();
                bool noNewRemovalsPossible = false;
                while (!noNewRemovalsPossible)
                {
                    noNewRemovalsPossible = true;
                    removals = GetCandidateRemovals(disabledRemovingFaces, disabledRemovingRelations).ToList();
                    foreach (var faceWithId in removals)
                    {
                        if (disabledRemovingFaces.Add(faceWithId))
                        { 
                            noNewRemovalsPossible = false;
                        }
                    }
                }

                // Only the final round's candidates are marked; faces dropped in later rounds stay
                // as candidates in _removedBySurfaceId.
                foreach (var faceWithId in removals)
                {
                    MarkRemoved(faceWithId);
                }
            }
            // printing debug removals
            private void LogRemovals()
            {
                // One entity for a pure surface, otherwise its number of removing faces, and zero
                // for an id with no RemovingSurface entry.
                int CountEntities(int surfaceId)
                {
                    int numEntities = 0;
                    if (_removingSurfaces.TryGetValue(surfaceId, out var removingSurface))
                    {
                        if (removingSurface.IsPureSurface)
                        {
                            numEntities = 1;
                        }
                        else
                        {
                            numEntities = removingSurface.NumberRemovingFaces();
                        }
                    }

                    return numEntities;
                }


                // The named logging scope lasts until the method returns.
                using var _ = NamedScope(QLogArea.SolidsExtensions, nameof(PropagationImpl) + "." + nameof(LogRemovals));
                var sb = new StringBuilder();
                sb.AppendLine("Printing removals:");
                foreach (var (faceWithId, set) in _removedBySurfaceId)
                {
                    sb.Append($"{faceWithId.OptFace} ({faceWithId.Id}): ");
                    foreach (var id in set)
                    {
                        sb.Append($"{id}({CountEntities(id)}, soft) ");
                    }
                    sb.AppendLine();
                }
                LogTrace()?.Message(sb.ToString());

            }

           

            /// <summary>
            /// If there is no possibility of propagation for a face across a surface within the possible passage propagation,
            /// it disables those removals in the removal generation step.
            /// </summary>
            /// <returns>A set of tuples hat consist of: IdWithFace: A removing face, int: A surface id that is not removed.</returns>
            private HashSet<(IdWithFace IdWithFace, int SurfaceId)> DisableRemovalsBasedOnKeepPropagation()
            {
                // A pair (face, surface id) means that face may not be removed by that surface.
                // Each real, unmarked face vertex contributes, for each distinct surface it is
                // Keep-bounded by, one pair for every face in its merged group.
                var disabledRemovingRelations = new HashSet<(IdWithFace IdWithFace, int SurfaceId)>();

                // The candidates plus the already marked faces; a merge edge may only touch faces
                // from this set besides its own two.
                var removingFaces = GetCandidateRemovals().Concat(_facesMarkedForRemoval).ToHashSet();
                // Shared across all vertices of this call so each merged group is searched once
                // and reused by its members.
                var faceToMergedGroup = new Dictionary<IdWithFace, List<IdWithFace>>();

                foreach (var vertex in _boundsGraph.EnumerateVertices())
                {
                    var iwFace = vertex.Attribute;
                    if (iwFace.OptFace != null
                        && !_facesMarkedForRemoval.Contains(iwFace))
                    {
                        var visitedSurfaceIds = new HashSet<int>();
                        foreach (var (_, graphEdge) in _boundsGraph.EnumerateAdjacent(vertex))
                        {
                            if (graphEdge.Attribute.BoundType != BoundType.Keep)
                            {
                                continue;
                            }

                            var surfaceId = graphEdge.End.Attribute.Id;
                            if (!visitedSurfaceIds.Add(surfaceId))
                            {
                                continue;
                            }

                            foreach (var faceWithId in GetPossiblyMerged(iwFace, removingFaces, faceToMergedGroup))
                            {
                                disabledRemovingRelations.Add((faceWithId, surfaceId));
                            }
                        }
                    }
                }

                return disabledRemovingRelations;
            }

            /// <summary>
            /// Returns the group of faces merged with the given face, cached per member. The BFS
            /// follows edges to real, unmarked faces with the same surface id, and only where every
            /// face on the shared brep edge is one of the two or a marked or candidate face. A face
            /// with no graph vertex gets an empty list.
            /// </summary>
            private List<IdWithFace> GetPossiblyMerged(IdWithFace faceWithId, HashSet<IdWithFace> markedAndCandidateRemovals, Dictionary<IdWithFace, List<IdWithFace>> faceToMergedGroup)
            {
                // We have to make a distinct selection here, as e.g. faceWithId.OptFace can be null.
                
                var faces = markedAndCandidateRemovals.Select(f => f.OptFace).ToHashSet();

                // Group faces that have common edges to two surfaces that do not have edges to any other faces
                if (faceToMergedGroup.TryGetValue(faceWithId, out var storedGroup))
                {
                    return storedGroup;
                }

                if (!_faceToBoundsGraphVertex.TryGetValue(faceWithId, out var faceVertexId))
                {
                    return new List<IdWithFace>();
                }

                Graph<IdWithFace, EdgeBoundInfo>.Vertex? faceVertex = _boundsGraph.GetVertex(faceVertexId);
                if (faceVertex == null)
                {
                    return new List<IdWithFace>();
                }

                var group = _boundsGraph.BreadthFirstSearch(faceVertex, graphEdge =>
                {
                    var startFace = graphEdge.Start.Attribute;
                    var otherFace = graphEdge.End.Attribute;

                    if (_facesMarkedForRemoval.Contains(graphEdge.End.Attribute))
                    {
                        return false;
                    }

                    if (otherFace.OptFace == null || otherFace.Id != startFace.Id)
                    {
                        return false;
                    }

                    return graphEdge.Attribute.Edge.EnumerateFaces().All(f =>
                        f == startFace.OptFace
                        || f == otherFace.OptFace
                        || faces.Contains(f));
                }).Select(v => v.Attribute).ToList();
                foreach (var item in group)
                {
                    faceToMergedGroup[item] = group;
                }
                return group;
            }

            /// <summary>
            /// All keys with a non-empty remover set, regardless of whether those removers are
            /// still active.
            /// </summary>
            private IEnumerable<IdWithFace> GetCandidateRemovals()
            {
                return _removedBySurfaceId
                    .Where(kv => kv.Value.Any())
                    .Select(kv => kv.Key);
            }

            /// <summary>
            /// Keeps a candidate when at least one of its removing ids is not disabled for it and
            /// names a removing surface that stays active with the disabled faces discounted. An id
            /// with no RemovingSurface entry counts as inactive.
            /// </summary>
            private IEnumerable<IdWithFace> GetCandidateRemovals(HashSet<IdWithFace> disabledRemovingFaces, HashSet<(IdWithFace Surface, int SurfaceId)> disabledRemovingRelations)
            {
                bool IsActive((IdWithFace faceWithId, int removingSurfaceId) rr)
                {
                    if (disabledRemovingRelations.Contains(rr))
                    {
                        return false;
                    }

                    return IsActiveSurface(rr.removingSurfaceId);
                }

                bool IsActiveSurface(int surfaceId)
                {
                    if (!_removingSurfaces.TryGetValue(surfaceId, out var removingSurface))
                    {
                        return false;
                    }

                    return removingSurface.IsActive(disabledRemovingFaces);
                }

                return _removedBySurfaceId
                    .Where(kv => kv.Value.Any(rr => IsActive((faceWithId: kv.Key, removingSurfaceId: rr) )))

                    .Select(kv => kv.Key);
            }

            /// <summary>
            /// Gives the normal side the region lies on, combining whether the region owns the
            /// upward faceuse with the info's orientation, which is flipped for a flipped surface.
            /// Example: upward region, orientation SurfaceToNonVoid, not flipped gives
            /// NegativeNormal.
            /// </summary>
            private static SurfaceSide FaceSideOfRegion(IwFace face, LocalOpFaceInfo faceInfo, IwRegion region)
            {
                bool isUpStreamFace = face.UpwardFaceuse.Shell.Region == region;
                var orientation = faceInfo.Orientation;
                if (faceInfo.SurfaceFlipped)
                {
                    orientation = orientation.Flip();
                }

                if (isUpStreamFace && orientation == FaceOrientation.SurfaceToVoid || !isUpStreamFace && orientation == FaceOrientation.SurfaceToNonVoid)
                {
                    return SurfaceSide.PositiveNormal;
                }

                return SurfaceSide.NegativeNormal;
            }

            /// <summary>
            /// Unlike FaceSideOfRegion this ignores orientation: the upward region is on
            /// PositiveNormal, and a flipped surface swaps the result.
            /// </summary>
            private static SurfaceSide SurfaceSideOfRegion(IwFace face, LocalOpFaceInfo faceInfo, IwRegion region)
            {
                bool isUpStreamFace = face.UpwardFaceuse.Shell.Region == region;
                if (faceInfo.SurfaceFlipped)
                {
                    isUpStreamFace = !isUpStreamFace;
                }

                if (!isUpStreamFace)
                {
                    return SurfaceSide.NegativeNormal;
                }

                return SurfaceSide.PositiveNormal;
            }

            /// <summary>
            /// Lazily yields the ids of agreeing Original infos whose region side matches the diff:
            /// NegativeNormal for Subtract and PositiveNormal for Add.
            /// </summary>
            private IEnumerable<int> GetOriginalFacesConsistentWithDiffType(IwRegion region)
            {
                var surfSide = _diffType == DiffType.Subtract ? SurfaceSide.NegativeNormal : SurfaceSide.PositiveNormal;
                foreach (var face in region.EnumerateFaces())
                {
                    foreach (var info in face.EnumerateFaceInfos())
                    {
                        if (info.FaceType == FaceType.Original
                            && FaceSideOfRegion(face, info, region) == surfSide
                            && _faceInfoUpdater.FaceAgreesWithDiff(face, _diffType, info))
                        {
                            yield return info.FaceId;
                        }
                    }
                }
            }

            /// <summary>
            /// Maps each Extended or Vent surface id to the sides on which agreeing Original
            /// surfaces recorded it in BoundedBy. Conflicting records become Unknown and stay
            /// Unknown. Example: Original 12 bounded by Extended 40 on PositiveNormal on one face
            /// and NegativeNormal on another gives map[40][12] = Unknown.
            /// </summary>
            private Dictionary<int, Dictionary<int, SurfaceSide>> GetNonVoidSidesOfExtendedAndVent(IwBrep brep)
            {
                var extendedIds = brep.EnumerateFaces()
                    .SelectMany(f => f.EnumerateFaceInfos())
                    .Where(info => info.FaceType == FaceType.Extended || info.FaceType == FaceType.Vent)
                    .Select(info => info.FaceId)
                    .ToHashSet();

                var nonVoidSidesOfExtendedAndVent = new Dictionary<int, Dictionary<int, SurfaceSide>>();

                foreach (var face in brep.EnumerateFaces())
                {
                    foreach (var info in face.EnumerateFaceInfos().Where(info => info.FaceType == FaceType.Original && _faceInfoUpdater.FaceAgreesWithDiff(face, _diffType, info)))
                    {
                        int nonVoidSurfaceId = info.FaceId;
                        foreach (var bound in info.BoundedBy.Where(fb => extendedIds.Contains(fb.BoundingFaceId)))
                        {
                            int extendedSurfaceId = bound.BoundingFaceId;
                            if (nonVoidSidesOfExtendedAndVent.TryGetValue(extendedSurfaceId, out var sides))
                            {
                                if (sides.TryGetValue(nonVoidSurfaceId, out var side))
                                {
                                    if (side != SurfaceSide.Unknown && side != bound.SurfaceSide)
                                    {
                                        sides[nonVoidSurfaceId] = SurfaceSide.Unknown;
                                    }
                                }
                                else
                                {
                                    sides[nonVoidSurfaceId] = bound.SurfaceSide;
                                }
                            }
                            else
                            {
                                nonVoidSidesOfExtendedAndVent[extendedSurfaceId] = new Dictionary<int, SurfaceSide>
                                {
                                    { nonVoidSurfaceId, bound.SurfaceSide },
                                };
                            }
                        }
                    }
                }

                return nonVoidSidesOfExtendedAndVent;
            }

            /// <summary>
            /// Spreads material ids back and forth across every face whose two regions were both
            /// non-void at the start, repeating full sweeps until a sweep adds nothing. Each such
            /// face has all its infos marked removed on first visit. Every call in this code passes
            /// only the map, so allowAcrossUnRelatedMoved stays false.
            /// </summary>
            private void PropagateRegionMaterial(Dictionary<int, Dictionary<int, SurfaceSide>> nonVoidSidesExtendedAndVent, bool allowAcrossUnRelatedMoved = false)
            {
                var boundaryData = new List<(IwFace, (IwRegion, IwRegion))>();
                foreach (var face in _brep.EnumerateFaces())
                {
                    IwRegion upwardRegion = face.UpwardFaceuse.Shell.Region;
                    IwRegion otherRegion = face.UpwardFaceuse.OtherFaceuse.Shell.Region;
                    if (!upwardRegion.IsVoidRegion && !otherRegion.IsVoidRegion)
                    {
                        boundaryData.Add((face, (upwardRegion, otherRegion)));
                    }
                }

                bool iterationDependsOnEarlierIterations = true;
                while (iterationDependsOnEarlierIterations)
                {
                    iterationDependsOnEarlierIterations = false;
                    foreach (var (face, (upwardRegion, otherRegion)) in boundaryData)
                    {
                        if (upwardRegion.IsVoidRegion || otherRegion.IsVoidRegion)
                        {
                            continue; // Because void region propagation might happen between iterations
                        }

                        // The check compares faces, not face-with-id pairs, so a face with any
                        // marked info is not marked again here.
                        if (!_facesMarkedForRemoval.Select(f => f.OptFace).Contains(face))
                        {
                            MarkRemovedAll(face);
                        }

                        bool wasFlippedForward = PropagateMaterialIds(upwardRegion, otherRegion, face, nonVoidSidesExtendedAndVent, allowAcrossUnRelatedMoved);
                        bool wasFlipped = PropagateMaterialIds(otherRegion, upwardRegion, face, nonVoidSidesExtendedAndVent, allowAcrossUnRelatedMoved);
                        if (wasFlippedForward || wasFlipped)
                        {
                            iterationDependsOnEarlierIterations = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Adds each material id of fromRegion that toRegion lacks, unless some info on the
            /// face blocks it. Returns true when anything was added, which makes the caller sweep
            /// again.
            /// </summary>
            private bool PropagateMaterialIds(IwRegion fromRegion, IwRegion toRegion, IwFace face, Dictionary<int, Dictionary<int, SurfaceSide>> nonVoidSidesExtendedAndVent, bool allowAcrossUnRelatedMoved = false)
            {
                // Snapshot of toRegion's ids before the loop.
                var toMaterialIds = toRegion.MaterialIdsFromAttribute(_diffType).ToHashSet();
                bool wasFlipped = false;
                foreach (var fromMaterialId in fromRegion.MaterialIdsFromAttribute(_diffType))
                {
                    if (toMaterialIds.Contains(fromMaterialId))
                    {
                        continue;
                    }
                    if (!face.EnumerateFaceInfos().Select(info => new IdWithFace(info.FaceId, face)).Any(fwi => !CanBePropagatedAcrossFace(fromMaterialId, fwi, fromRegion, toRegion, allowAcrossUnRelatedMoved, nonVoidSidesExtendedAndVent)))
                    {
                        // No reason to not propagate. Let toRegion have fromMaterialId's state.
                        toRegion.AddMaterialId(fromMaterialId, _diffType);
                        wasFlipped = true;
                    }
                }

                return wasFlipped;
            }


            /// <summary>
            /// Faces with a local-op info attribute that is not an Add-agreeing Original, both
            /// regions finite, and exactly one side void.
            /// </summary>
            private IEnumerable<IwFace> GetInternalBoundaryFaces()
            {
                return _brep.EnumerateFaces()
                    .Select(f => (info: f.LocalOpInfoFromAttribute(), region: f.UpwardFaceuse.Shell.Region, othRegion: f.UpwardFaceuse.OtherFaceuse.Shell.Region, f))
                    .Where(info => info.info is {} faceInfo
                                   && (faceInfo.FaceType != FaceType.Original || !_faceInfoUpdater.FaceAgreesWithDiff(info.f, _diffType, info.info.Value))
                                   && info.region != _brep.InfiniteRegion 
                                   && info.othRegion != _brep.InfiniteRegion
                                   && info.region.IsVoidRegion != info.othRegion.IsVoidRegion)
                    .Select(info => info.f);
            }
            
            private IEnumerable<(IwFace, IwRegion FromRegion, IwRegion ToRegion)> GetInternalBoundaries()
            {
#pragma warning disable IDE0042 // "Deconstruct variable declaration"
                foreach (var face in GetInternalBoundaryFaces())
                {
                    var upwardFaceuse = face.UpwardFaceuse;
                    // Orders each boundary as (face, material side, void side) whichever side the
                    // upward faceuse is on.
                    var (f, t) = upwardFaceuse.Shell.Region.IsVoidRegion ? (upwardFaceuse.OtherFaceuse.Shell.Region, upwardFaceuse.Shell.Region) : (upwardFaceuse.Shell.Region, upwardFaceuse.OtherFaceuse.Shell.Region);
                    yield return (face, f, t);
                }
#pragma warning restore IDE0042 // "Deconstruct variable declaration"
            }

            /// <summary>
            /// Every face with exactly one void side, including faces against the infinite region
            /// and faces without infos.
            /// </summary>
            private IEnumerable<IwFace> GetAllBoundaryFaces()
            {
                return _brep.EnumerateFaces()
                    .Where(f => f.UpwardFaceuse.Shell.Region.IsVoidRegion 
                                != f.UpwardFaceuse.OtherFaceuse.Shell.Region.IsVoidRegion);
            }

            private IEnumerable<(IwFace, IwRegion FromRegion, IwRegion ToRegion)> GetAllBoundaries()
            {
#pragma warning disable IDE0042 // "Deconstruct variable declaration"
                foreach (var face in GetAllBoundaryFaces())
                {
                    var upwardFaceuse = face.UpwardFaceuse;
                    var (f, t) = upwardFaceuse.Shell.Region.IsVoidRegion ? (upwardFaceuse.OtherFaceuse.Shell.Region, upwardFaceuse.Shell.Region) : (upwardFaceuse.Shell.Region, upwardFaceuse.OtherFaceuse.Shell.Region);
                    yield return (face, f, t);
                }
#pragma warning restore IDE0042 // "Deconstruct variable declaration"
            }

            /// <summary>
            /// Requires every unremoved info on the face to let through at least one material id of
            /// fromRegion. A face with all infos removed passes; a material side with no ids fails
            /// at any unremoved info.
            /// </summary>
            private bool CanPropagateAcrossFace(IwRegion fromRegion, IwRegion toRegion, IwFace face, Dictionary<int, Dictionary<int, SurfaceSide>> nonVoidSidesExtendedAndVent)
            {
                // consider several boundaries now! Here, the removal changes regions, and all these relations do not exist anymore ! e.g. top of 6247
                return face.EnumerateFaceInfos().Select(info => new IdWithFace(info.FaceId, face)).
                    Where(fwi => !_facesMarkedForRemoval.Contains(fwi)).All(fwi => fromRegion.MaterialIdsFromAttribute(_diffType).Any(cId => CanBePropagatedAcrossFace(cId, fwi, fromRegion, toRegion, false, nonVoidSidesExtendedAndVent)));
            }

            /// <summary>
            /// Tests whether one material id may cross one info of a face by checking rules in
            /// order. A missing info and an agreeing Original block it. So does a Moved face facing
            /// toRegion, an Extended or Vent face whose recorded non-void side or region content
            /// forbids it, and any toRegion face that forbids the id. Only when every rule passes
            /// does it return true.
            /// </summary>
            private bool CanBePropagatedAcrossFace(int causingId, IdWithFace faceWithId, IwRegion fromRegion, IwRegion toRegion, bool allowAcrossUnRelatedMoved, Dictionary<int, Dictionary<int, SurfaceSide>> nonVoidSidesExtendedAndVent)
            {
                var face = faceWithId.OptFace;
                var faceInfo = face.FindLocalOpFaceInfo(faceWithId.Id);
                if (faceInfo == null)
                {
                    return false; // No indicated cut-out
                }

                var faceType = faceInfo.Value.FaceType;

                if (faceType == FaceType.Original && _faceInfoUpdater.FaceAgreesWithDiff(face, _diffType, faceInfo.Value))
                {
                    return false; // Material is produced here. It shouldn't have propagated here in the first place.
                }

                var causedBy = faceInfo.Value.CausingIds;

                // With allowAcrossUnRelatedMoved false any such moved face blocks; with true only
                // a moved face caused by this id blocks.
                if (faceType == FaceType.Moved && RegionIsPossiblyInFrontOfMovedFace(toRegion, face, faceInfo.Value))
                {
                    if (!allowAcrossUnRelatedMoved || causedBy.Contains(causingId))
                    {
                        return false;
                        // If one moved surface and a else surface removal cuts from "to region" to "from region", than it should be denied prediction, $232. Exclusion.
                    }
                }

                // Since we faced several cases, in which extendeds are responsible for not obeying this criterion, we have to include
                // Breps of Type 1 and 2 of 25237. Extendeds (wedges) of type 3 may have to be discussed in the future.
                if (faceType == FaceType.Extended || faceType == FaceType.Vent)
                {
                    // Currently we only allow propagating through extended subnet top face in the contactee diff (3718475_type2_UP)
                    if (causedBy.Contains(causingId))
                    {
                        // For each local-op id of the face with recorded non-void sides, the
                        // causing id must be recorded there, and fromRegion must sit on the
                        // surface side opposite the recorded one.
                        foreach (var faceId in face.LocalOpIdsFromAttribute())
                        {
                            if (nonVoidSidesExtendedAndVent.TryGetValue(faceId, out Dictionary<int, SurfaceSide> sides))
                            {
                                if (!sides.TryGetValue(causingId, out var surfaceSide))
                                {
                                    return false;
                                }

                                if (surfaceSide == SurfaceSideOfRegion(face, faceInfo.Value, fromRegion))
                                {
                                    // The material belonging to the non void side of the originals on the other side of the extended was not valid. 
                                    return false; // 232. We cannot propagate from one side of the wedge extended to its other side, in case the propagating material id is not valid on the other side.
                                }
                            }
                        }

                        // An Extended or Vent face caused by this id decides here and skips the
                        // final toRegion check.
                        return !RegionContainsOriginal(toRegion);
                    }
                    else if (face.EnumerateFaceInfos().Any(fi => fi.FaceType == FaceType.Moved)
                             || RegionContainsOriginal(toRegion))
                    {
                        return false; // Situation of 8203_r4 cut (region with removal and the vertices), while another step cut passes through it. For the cuts from the other end.
                    }
                }
                
                // Each face of toRegion is tested together with the crossed face's info, not its
                // own.
                if (toRegion.EnumerateFaces().Any(f => FaceForbidsToRegionForCausingId(f, faceInfo.Value, toRegion, causingId)))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// True when any face of the region carries an Original info agreeing with the current
            /// diff.
            /// </summary>
            private bool RegionContainsOriginal(IwRegion toRegion)
            {
                return toRegion.EnumerateFaces().Any(f => f.EnumerateFaceInfos().Any(fi => fi.FaceType == FaceType.Original && _faceInfoUpdater.FaceAgreesWithDiff(f, _diffType, fi)));
            }

            /// <summary>
            /// Forbids entry for three cases. The info is a Moved info for the causing id with the
            /// region in front. Or it is Original and the face's attribute info puts the region on
            /// the diff side and agrees with the diff, or that attribute info is missing. Or it is
            /// Extended and the region contains any Original info.
            /// </summary>
            private bool FaceForbidsToRegionForCausingId(IwFace face, LocalOpFaceInfo faceInfo, IwRegion toRegion, int causingId)
            {
                var faceType = faceInfo.FaceType;
                if (faceType == FaceType.Moved
                    && faceInfo.FaceId == causingId
                    && RegionIsPossiblyInFrontOfMovedFace(toRegion, face, faceInfo))
                {
                    return true;
                }

                if (faceType == FaceType.Original)
                {
                    var surfSide = _diffType == DiffType.Subtract ? SurfaceSide.NegativeNormal : SurfaceSide.PositiveNormal;
                    var info = face.LocalOpInfoFromAttribute();
                    if (info == null)
                    {
                        return true;
                    }

                    if (FaceSideOfRegion(face, info.Value, toRegion) == surfSide && _faceInfoUpdater.FaceAgreesWithDiff(face, _diffType, info.Value))
                    {
                        return true;
                    }
                }

                // This stops propagation at the passing faces of extended.
                if (faceType == FaceType.Extended)
                {
                    return toRegion.EnumerateFaces().Any(f => f.EnumerateFaceInfos().Any(fi => fi.FaceType == FaceType.Original));
                }

                return false;
            }

            /// <summary>
            /// Mixed moves count as in front; otherwise Outward needs the region on PositiveNormal
            /// and Inward on NegativeNormal.
            /// </summary>
            private bool RegionIsPossiblyInFrontOfMovedFace(IwRegion region, IwFace movedFace, LocalOpFaceInfo movedFaceInfo)
            {
                bool isInFront = false;

                if (!_faceInfoUpdater.FaceAgreesWithDiff(movedFace, _diffType, movedFaceInfo))
                {
                    // If the orientation is different to diff, it means that either the other region is also cut inside of 
                    // the original, whereby this region is filled. Or the other region is still inside, whereby this one is cut.
                    // Then IsBehindMovedFace can be true, but causes only a new surface boundary and not a remove surface
                    // boundary.

                    return false;
                }
                var moveType = movedFaceInfo.Move;
                if (moveType == MoveType.Mixed)
                {
                    return true;
                }

                if (moveType == MoveType.Outward && FaceSideOfRegion(movedFace, movedFaceInfo, region) == SurfaceSide.PositiveNormal
                    || moveType == MoveType.Inward && FaceSideOfRegion(movedFace, movedFaceInfo, region) == SurfaceSide.NegativeNormal)
                {
                    isInFront = true;
                }

                return isInFront;
            }

            /// <summary>
            /// True when some unexcluded, agreeing Moved face with FaceId equal to the causing id
            /// has the region behind it. Outward needs NegativeNormal and Inward needs
            /// PositiveNormal. A matching face that disagrees with the diff returns false at once,
            /// even after an earlier match.
            /// </summary>
            private bool IsBehindMovedFaceForCausingId(IwRegion region, int causingId, HashSet<IdWithFace> excludedFaces)
            {
                var isBehind = false;
                foreach (var face in region.EnumerateFaces())
                {
                    foreach (var faceInfo in face.EnumerateFaceInfos())
                    {
                        if (excludedFaces.Contains(new IdWithFace(faceInfo.FaceId, face)) || faceInfo.FaceType != FaceType.Moved || faceInfo.FaceId != causingId)
                        {
                            continue;
                        }

                        if (!_faceInfoUpdater.FaceAgreesWithDiff(face, _diffType, faceInfo))
                        {
                            // Similar to this.RegionIsPossiblyInFrontOfMovedFace.
                            return false;
                        }

                        var moveType = faceInfo.Move;
                        if (moveType == MoveType.Outward && FaceSideOfRegion(face, faceInfo, region) == SurfaceSide.NegativeNormal || moveType == MoveType.Inward && FaceSideOfRegion(face, faceInfo, region) == SurfaceSide.PositiveNormal)
                        {
                            isBehind = true;
                        }
                    }
                }

                return isBehind;
            }

            #region Debug

            /// <summary>
            /// Recreates the directory from scratch, then writes every finite region as its own
            /// colored brep, named by its Subtract and Add material ids. It then writes each face
            /// with a marked info as a separate brep.
            /// </summary>
            private void WriteDebugBreps(string path)
            {
                var directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    directoryInfo.Delete(true);
                }
                directoryInfo.Create();

                var nonVoidColor = new Color((byte)255, (byte)255, (byte)255, (byte)100);
                var voidColor = new Color((byte)0, (byte)0, (byte)255, (byte)100);
                var removedColor = new Color((byte)255, (byte)0, (byte)0, (byte)200);
                var nameCount = new Dictionary<string, int>();

                // Builds a unique name from the prefix and ids. Example: prefix VoidRegion with
                // ids [3, 8] gives VoidRegion_3_8, and the next identical name gives
                // VoidRegion_3_8(1).
                string NameFromIds(List<int> ids, string prefix)
                {
                    string result = prefix;
                    if (ids.Count > 0)
                    {
                        foreach (int id in ids)
                        {
                            result += $"_{id}";
                        }
                    }
                    else
                    {
                        result += $"_empty";
                    }

                    if (nameCount.TryGetValue(result, out int count))
                    {
                        nameCount[result] = count + 1;
                        result += $"({count})";
                    }
                    else
                    {
                        nameCount[result] = 1;
                    }

                    return result;
                }

                foreach (var region in _brep.EnumerateRegions())
                {
                    if (region == _brep.InfiniteRegion)
                    {
                        continue;
                    }

                    var regionBrep = BrepTopologyAnalysis.CreateBrepFromSimpleRegion(region);
                    regionBrep.AddColor((region.IsVoidRegion ? voidColor : nonVoidColor).AsInt);

                    var fileName = Path.Combine(path, NameFromIds(region.MaterialIdsFromAttribute(DiffType.Subtract).ToList(), region.IsVoidRegion ? "VoidRegion" : "NonVoidRegion"));
                    fileName = Path.Combine(fileName, NameFromIds(region.MaterialIdsFromAttribute(DiffType.Add).ToList(), region.IsVoidRegion ? "VoidRegion" : "NonVoidRegion"));
                    regionBrep.WriteToFile(fileName);

                }

                // A face with several marked infos is written once.
                var removedFaces = _facesMarkedForRemoval.Select(f => f.OptFace).ToHashSet();

                foreach (var face in removedFaces)
                {
                    var faceBrep = BrepTopologyAnalysis.CreateBrepFromFace(face);
                    faceBrep.AddColor(removedColor.AsInt);
                    var fileName = Path.Combine(path, NameFromIds(new List<int> { face.LocalOpIdFromAttribute() }, "RemovedFace"));
                    faceBrep.WriteToFile(fileName);
                }
            }
            #endregion

            /// <summary>
            /// One removing surface and the faces through which it removes. A null face set means a
            /// pure surface, which is always active. After the first face is added it stays
            /// face-backed and becomes inactive once all its faces are removed.
            /// </summary>
            private class RemovingSurface
            {
                public readonly int SurfaceId;
                private HashSet<IdWithFace>? _optRemovingFaces;

                public bool IsPureSurface => _optRemovingFaces == null;

                public RemovingSurface(int surfaceId)
                {
                    this.SurfaceId = surfaceId;
                }

                /// <summary>
                /// The copy gets its own face set, so later edits to either object do not reach the
                /// other.
                /// </summary>
                public RemovingSurface Copy()
                {
                    var surface = new RemovingSurface(SurfaceId);
                    if (this._optRemovingFaces != null)
                    {
                        surface._optRemovingFaces = this._optRemovingFaces.ToHashSet();
                    }
                    return surface;
                }

                public void AddRemovingFace(IdWithFace faceWithId)
                {
                    if (_optRemovingFaces == null)
                    {
                        _optRemovingFaces = new HashSet<IdWithFace> { faceWithId };
                    }
                    else
                    {
                        _optRemovingFaces.Add(faceWithId);
                    }
                }

                public void RemoveRemovingFace(IdWithFace faceWithId)
                {
                    if (_optRemovingFaces == null)
                    {
                        return;
                    }

                    _optRemovingFaces.Remove(faceWithId);
                }

                /// <summary>
                /// Pure surfaces are always active. Otherwise the surface needs at least one
                /// removing face, not counting those in the optional disabled set.
                /// </summary>
                public bool IsActive(HashSet<IdWithFace>? optDisabledFaces = null)
                {
                    if (_optRemovingFaces == null)
                    {
                        return true;
                    }

                    if (optDisabledFaces == null)
                    {
                        return _optRemovingFaces.Any();
                    }

                    return _optRemovingFaces.Any(f => !optDisabledFaces.Contains(f));
                }

                public int NumberRemovingFaces()
                {
                    return _optRemovingFaces?.Count ?? 0;
                }

                /// <summary>
                /// Draws only the removing faces not in the excluded set; pure surfaces draw
                /// nothing.
                /// </summary>
                public void Draw(HashSet<IdWithFace> excludedFaces)
                {
                    if (IsPureSurface)
                    {
                        return;
                    }

                    foreach(var faceWithId in _optRemovingFaces!.Where(f => !excludedFaces.Contains(f)))
                    {
                        faceWithId.OptFace!.Draw(true);
                    }
                }
            }
        }

        #endregion
    }
}
