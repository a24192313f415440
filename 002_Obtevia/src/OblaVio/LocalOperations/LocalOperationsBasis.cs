/*
 * Builds a local change to a B-rep as a separate "diff" solid and then applies that solid with a
 * boolean union or difference. UpdateBrepViaDiffParts runs the whole pipeline: it derives part
 * infos and diff parts, then calls GetProtoDiff. GetProtoDiff intersects the affected faces with
 * the surfaces of the new parts in an intersection graph and builds a proto brep, keeping faces
 * that pass ConstructedFacesFilter. FinalizeProtoDiff cleans that proto brep into typed diffs, and
 * ApplyDiff booleans each one onto the model. One SurfaceRelationsCache is created per run and
 * handed to every stage, so they all read the same surface adjacency information.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.Booleans;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.Utils;

namespace OblaVio.LocalOperations
{
    public static class LocalOperationsBasis
    {
        public const double MarginUVExtendSurface = 0.2;
        /// <summary>
        /// Margin passed to SurfaceExtensionOptions when the intersection graph creator extends the
        /// original surfaces in CreateIntersectionGraph.
        /// </summary>
        public const double MarginUVExtendedOriginalSurface = 0.01;

        /// <summary>
        /// Tags every face of a new IwBrep built from the input, rather than the input itself, so
        /// that later stages can read local-op attributes from the faces.
        /// </summary>
        public static IwBrep GetTaggedCopyForLocalOperations(this IwBrep brep, bool allowStepOffForTangentFaceBounds = false)
        {
            IwBrep brepCopy = new IwBrep(brep);
            brepCopy.TagAllFacesBeforeLocalOp(allowStepOffForTangentFaceBounds);
            return brepCopy;
        }

        /// <summary>
        /// Single-diff variant of the pipeline. It returns null when the proto diff cannot be
        /// built, when finalization fails, or when cleanup does not yield exactly one part of the
        /// requested type.
        /// </summary>
        public static Brep? GetDiff(List<IwBrep> newParts, List<IwFace> affectedFaces, SurfaceRelationsCache helperVents,
            DiffType diffType, bool translateToPolyBrep, IFaceInfoUpdater faceInfoUpdater,
            bool allowStepOffForTangentFaceBounds = false)
        {
            IwBrep? protoDiff = GetProtoDiff(newParts, affectedFaces, helperVents);

            if (protoDiff == null)
                return null;

            var parts = FinalizeProtoDiff(protoDiff, helperVents, translateToPolyBrep, faceInfoUpdater, allowStepOffForTangentFaceBounds);

            // For example, if cleanup splits the result into an Add part and a Remove part, the
            // count is 2 and the method returns null.
            if (parts == null || parts.Count != 1 || parts.First().diffType != diffType)
                return null;

            return parts.First().diff;
        }

        /// <summary>
        /// Builds the unfinalized diff brep, returning null if any step throws. The 3D tolerance is
        /// the largest of 1e-10, the model tolerance, every affected vertex tolerance and every new
        /// part's tolerance; for example, model 1e-6, a vertex at 5e-5 and a part at 1e-7 give
        /// 5e-5.
        /// </summary>
        public static IwBrep? GetProtoDiff(List<IwBrep> newParts, List<IwFace> affectedFaces, SurfaceRelationsCache helperVents)
        {
            // Only the first affected face's brep is consulted for the model tolerance; with no
            // affected faces, only the part tolerances can raise the 1e-10 floor.
            IwBrep brepCopy = affectedFaces.Any() ? affectedFaces.First().Brep! : null!;
            double tol3d = 1e-10;

            if (brepCopy != null)
            {
                tol3d = Math.Max(tol3d, brepCopy.Tolerance);
                foreach (var vertex in affectedFaces.SelectMany(f => f.EnumerateVertices()))
                    tol3d = Math.Max(tol3d, vertex.Tolerance);
            }
            foreach (var part in newParts)
                tol3d = Math.Max(tol3d, part.Tolerance);

            // A 20 degree angular tolerance is used for every frame created while building the
            // graph.
            var angleTol = IwMath.DegreesToRadians(20);
            try
            {
                // The graph, the filter that reads that graph, and the face cleanup are combined
                // in this order to produce the proto brep.
                var graph = CreateIntersectionGraph(affectedFaces, newParts, helperVents, tol3d, angleTol);
                IFaceFilter filter = new ConstructedFacesFilter(graph);
                IFaceCleanup faceCleanup = new FaceCleanup();
                var diffConstructor = IGDirectBrepConstruction.CreateProtoBrep(graph, filter, faceCleanup);
                return diffConstructor.Brep;
            }
            catch (Exception e)
            {
                // Any failure, including the topology mapping exceptions thrown in
                // CreateIntersectionGraph, is turned into null for the caller.
                return null;
            }
        }

        /// <summary>
        /// Turns a proto diff into a list of diffs, each paired with its own Add or Remove type. It
        /// returns null, after logging, when any step throws.
        /// </summary>
        public static List<(Brep? diff, DiffType diffType)> FinalizeProtoDiff(IwBrep protoDiff, SurfaceRelationsCache helperVents,
            bool translateToPolyBrep, IFaceInfoUpdater faceInfoUpdater, bool allowStepOffForTangentFaceBounds = false)
        {
            QLog.NamedScope(QLogArea.SolidsExtensions, "ProtoDiffConstruction");

            try
            {
                // The face info updater is optional here; a null updater skips this step.
                faceInfoUpdater?.UpdateFaceInfo(protoDiff);
                var result = new IGDBCResult(protoDiff);
                IGDirectBrepConstruction.FinalizeProtoBrep(ref result, null);
                // Cleanup runs on protoDiff itself and may return several parts, which callers
                // must apply one by one.
                return DiffConstructionTools.CleanUpDiffBrep(protoDiff, helperVents, allowStepOffForTangentFaceBounds, translateToPolyBrep, faceInfoUpdater);
            }
            catch (Exception e)
            {
                QLog.LogError()?.Message($"ProtoDiff construction failed: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Add diffs are united with the brep and every other type is subtracted. A null or
        /// non-closed result, or any exception, yields null, so a failed step never returns a
        /// partial solid.
        /// </summary>
        public static Brep? ApplyDiff(this Brep brep, Brep diff, DiffType diffType, bool removeAllLocalOpTags = true)
        {
            try
            {
                var result = BooleanOperations.DoBoolean(brep, diff, diffType == DiffType.Add
                    ? Teltazo.SolidsSharp.BrepOperations.IwBooleanOperationType.Union
                    : Teltazo.SolidsSharp.BrepOperations.IwBooleanOperationType.Difference, null, true, false);

                if (result.Get() == null || !result.IsClosed())
                    return null;

                if (removeAllLocalOpTags)
                    result.RemoveAllLocalOpTags();

                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Async end-to-end local operation that checks the optional cancellation callback between
        /// the expensive stages and returns null on cancel or failure.
        /// </summary>
        public static async Task<Brep?> UpdateBrepViaDiffParts(this IwBrep brepCopy, IDiffPartBuilder builder,
            IDiffpartConstructor diffPartsConstructor, IFaceInfoUpdater faceInfoUpdater, Brep originalBrep,
            Func<Task<bool>>? isCanceledWithYield = null)
        {
            SurfaceRelationsCache helperVents = new SurfaceRelationsCache(null);
            var partInfos = DiffPartInfoConstruction.CalculateDiffPartInfos(brepCopy, builder, helperVents);

            if (isCanceledWithYield != null && await isCanceledWithYield())
                return null;

            var diffParts = diffPartsConstructor.ConstructDiffs(partInfos, helperVents, brepCopy.Tolerance);

            if (isCanceledWithYield != null && await isCanceledWithYield())
                return null;

            var protoDiff = GetProtoDiff(diffParts, builder.GetAdjustedFaces(), helperVents);

            if (protoDiff == null)
                return null;

            // The polygonal path is taken only when the original is an IwPolyBrep and every target
            // is planar; the diffs are then applied to a clone of the original instead of the
            // tagged copy.
            var tryPolybrep = originalBrep.Is<IwPolyBrep>() &&
                              builder.AreAllTargetsPlanar();

            // Step-off for tangent face bounds is always enabled on this path.
            var diffs = FinalizeProtoDiff(protoDiff, helperVents, tryPolybrep, faceInfoUpdater, true);

            if (diffs == null)
                return null;

            Brep? updatedBrep = tryPolybrep ? originalBrep.Clone()! : new Brep(brepCopy);

            // Diffs are applied in list order, and null diffs are skipped. If an ApplyDiff returns
            // null, later Remove diffs are ignored and the next Add diff restarts the result as a
            // clone of itself.
            foreach (var (diff, type) in diffs)
            {
                if (diff == null)
                    continue;

                if (updatedBrep != null)
                {
                    updatedBrep = updatedBrep.Value.ApplyDiff(diff.Value, type);
                    continue;
                }

                if (type == DiffType.Add)
                    updatedBrep = diff.Value.Clone();
            }

            return updatedBrep;
        }

        /// <summary>
        /// Builds a frame from the affected faces, attaches new-part surfaces to the original edges
        /// and vertices they are known to be adjacent to, intersects each affected face's surface
        /// with the remaining new-part surfaces, then merges all frames into one graph.
        /// </summary>
        private static IntersectionGraph CreateIntersectionGraph(List<IwFace> affectedFaces, List<IwBrep> newParts,
            SurfaceRelationsCache surfaceRelations, double tol3d, double angleTolRadians)
        {
            IntersectionGraphCreator graphCreator = new IntersectionGraphCreator();
            graphCreator.ExtensionOptions = new SurfaceExtensionOptions(false, false, MarginUVExtendedOriginalSurface);

            IwBrep frameOfAffectedFaces = graphCreator.CreateFrame(affectedFaces,
                out Dictionary<IwVertex, IwVertex> framedToOriginalVertices,
                out Dictionary<IwEdge, IwEdge> framedToOriginalEdges);

            // Records, per affected face, the new-part surfaces that were attached through
            // topology, so that they can be left out of that face's own intersection frame.
            Dictionary<IwFace, HashSet<IwSurface>> registeredSurfacesForMainframe = new Dictionary<IwFace, HashSet<IwSurface>>();

            if (surfaceRelations.HasOriginalEdgesInfo())
            {
                // Maps local-op id to surface for new-part faces; negative ids are skipped, and a
                // later face with the same id overwrites the earlier one.
                Dictionary<int, IwSurface> affectedLocalOpIdAndSurface = new Dictionary<int, IwSurface>();
                if (surfaceRelations.HasOriginalEdgesInfo())
                {
                    foreach (var newFace in newParts.SelectMany(p => p.EnumerateFaces()))
                    {
                        var localOpId = newFace.LocalOpIdFromAttribute();
                        if (localOpId >= 0)
                            affectedLocalOpIdAndSurface[localOpId] = newFace.Surface;
                    }
                }

                foreach (var affectedFace in affectedFaces)
                {
                    foreach (var edgeuse in affectedFace.UpwardFaceuse!.EnumerateEdgeuses())
                    {
                        // Every edgeuse edge of an affected face must appear in the frame mapping;
                        // otherwise this throws, and GetProtoDiff returns null.
                        if (!framedToOriginalEdges.TryGetValue(edgeuse.Edge, out var originalEdge))
                            throw new Exception("Affected faces frame topology mappings are incorrect.");

                        // Edges without a known adjacent surface id, or whose id belongs to no
                        // new-part face, are left alone.
                        if (!surfaceRelations.TryGetAdjacentSurfaceId(edgeuse.Edge, out var surfaceId) || !affectedLocalOpIdAndSurface.TryGetValue(surfaceId, out var surface))
                            continue;

                        if (!registeredSurfacesForMainframe.TryGetValue(affectedFace, out var registeredSurfaces))
                        {
                            registeredSurfaces = new HashSet<IwSurface>();
                            registeredSurfacesForMainframe.Add(affectedFace, registeredSurfaces);
                        }

                        registeredSurfaces.Add(surface);

                        var originalStartVertex = originalEdge.StartVertex;
                        IGVertexAttribute.Get(originalStartVertex).AddSurface(surface, originalStartVertex.IsSingularVertex(surface));

                        var originalEndVertex = originalEdge.EndVertex;
                        // A closed edge whose start and end vertex are the same object gets the
                        // surface registered only once.
                        if (!ReferenceEquals(originalEndVertex, originalStartVertex))
                            IGVertexAttribute.Get(originalEndVertex).AddSurface(surface, originalEndVertex.IsSingularVertex(surface));

                        var originalEdgeAttribute = IGEdgeAttribute.Get(originalEdge);
                        // The seam flag is computed from the original edge's curve before the
                        // surface is added to the edge attribute.
                        var isSeam = originalEdgeAttribute.IsSeamFor(surface, true, originalEdge.Curve);
                        originalEdgeAttribute.AddSurface(surface, isSeam);
                    }

                    if (surfaceRelations.HasOriginalVerticesInfo())
                    {
                        foreach (var vertex in affectedFace.EnumerateVertices())
                        {
                            // Unlike the edge case, the vertex attribute is attached to the vertex
                            // looked up in the mapping.
                            if (!framedToOriginalVertices.TryGetValue(vertex, out var frameedVertex))
                                throw new Exception("Affected faces frame topology mappings are incorrect.");

                            if (!surfaceRelations.TryGetAdjacentSurfacesId(vertex, out var surfaceIds))
                                continue;

                            foreach (var surfaceId in surfaceIds)
                            {
                                if (!affectedLocalOpIdAndSurface.TryGetValue(surfaceId, out var surface))
                                    continue;

                                if (!registeredSurfacesForMainframe.TryGetValue(affectedFace, out var registeredSurfaces))
                                {
                                    registeredSurfaces = new HashSet<IwSurface>();
                                    registeredSurfacesForMainframe.Add(affectedFace, registeredSurfaces);
                                }

                                registeredSurfaces.Add(surface);

                                IGVertexAttribute.Get(frameedVertex).AddSurface(surface, frameedVertex.IsSingularVertex(surface));
                            }
                        }
                    }
                }
            }

            // One override object, driven by the shared cache, serves both surface and curve
            // intersections.
            var overrides = new DiffConstructionTools.IntersectionOverride(surfaceRelations);

            graphCreator.SurfaceIntersectionOverride = overrides;
            graphCreator.CurveIntersectionOverride = overrides;

            var sourcesOfAllParts = new List<IEnumerable<IwSurface>>(newParts.Count);
            sourcesOfAllParts.AddRange(newParts.Select(p => p.EnumerateFaces().Select(f => f.Surface)));
            // All new-part surfaces are framed together before any affected face is considered.
            var preserveSurf = graphCreator.CreateFrame(sourcesOfAllParts, tol3d, angleTolRadians, true);

            foreach (var affectedFace in affectedFaces)
            {
                registeredSurfacesForMainframe.TryGetValue(affectedFace, out var registered);
                // A surface registered for this face is excluded unless it appears in the
                // creator's CoincidentGroups. For example, a registered, non-coincident surface S
                // is not intersected with this face's surface.
                var allSurfacesOfNewParts = newParts.SelectMany(p => p.EnumerateFaces().Select(f => f.Surface)).Where(s =>
                {
                    return !(registered?.Contains(s) ?? false) || graphCreator.CoincidentGroups.ContainsKey(s);
                });
                var affFrame = graphCreator.CreateFrame(
                    affectedFace.Surface.ToEnumerable(),
                    allSurfacesOfNewParts,
                    tol3d,
                    angleTolRadians,
                    false);
                // use a tol that makes sure we don't get more graph edges, as shapes can pass far away from the original float3s. Also, if we use a lower tolerance, we loose faces.
                preserveSurf = graphCreator.MergeFrames(preserveSurf, affFrame, tol3d);
            }

            // The frame of the affected faces is merged last, with the accumulated frame of
            // new-part and per-face intersections.
            var mergedFrame = graphCreator.MergeFrames(frameOfAffectedFaces, preserveSurf, tol3d);

            IntersectionGraph graph = graphCreator.CreateIntersectionGraph(mergedFrame);

            // Leaf edges are removed before the graph is returned to GetProtoDiff.
            graph.RemoveLeafEdges();
            return graph;
        }

        /// <summary>
        /// Decides which preview faces enter the proto brep. Null faces are rejected, and faces
        /// without an owning IwFace are accepted. Original faces and Vent or Extended faces get
        /// their own checks, and every other type is accepted.
        /// </summary>
        public class ConstructedFacesFilter : IFaceFilter
        {
            private IntersectionGraph _intersectionGraph;

            public ConstructedFacesFilter(IntersectionGraph intersectionGraph)
            {
                _intersectionGraph = intersectionGraph;
            }

            public bool Accept(PreviewFace face)
            {
                if (face == null)
                    return false;

                var iwFace = face.Surface.OwningFace;

                if (iwFace == null)
                    return true;
                
                var type = LocalOpAttributeExtensions.TypeFromAttribute(iwFace);

                switch (type)
                {
                    case FaceType.Original:
                        return OriginalFaceCheck(face);
                    case FaceType.Vent:
                    case FaceType.Extended:
                        return VentOrExtendedCheck(face);
                }

                return true;
            }

            /// <summary>
            /// A face is accepted if any loop keeps an original loop. Otherwise every edgeuse must
            /// have a valid binormal on the face's surface.
            /// </summary>
            private bool OriginalFaceCheck(PreviewFace face)
            {
                if(face.Loops.Any(l => l.OriginalLoop is not null))
                    return true;
                
                foreach (var loop in face.Loops)
                {
                    foreach (var (edge, orientation) in loop.Edgeuses)
                    {
                        if (!IGBoolean.FaceFilter.HasValidBinormal(edge, orientation, face.Surface))
                            return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The face is accepted as soon as any loop edge lies on an original surface.
            /// Otherwise, if a loop has two or more start vertices on an original surface, each of
            /// those vertices needs an edge on this face's surface that also lies on an original
            /// surface. For example, two such vertices with no qualifying edges cause a rejection.
            /// </summary>
            private bool VentOrExtendedCheck(PreviewFace face)
            {
                foreach (var loop in face.Loops)
                {
                    var onSurfacePreviewVertices = new List<IwVertex>();
                    foreach (var (edge, orientation) in loop.Edgeuses)
                    {
                        if (IsOnOriginalSurface(edge))
                            return true;

                        if (IsOnOriginalSurface(edge.StartVertex))
                            onSurfacePreviewVertices.Add(edge.StartVertex);
                    }

                    if (onSurfacePreviewVertices.Count >= 2)
                    {
                        foreach (var vertex in onSurfacePreviewVertices)
                        {
                            if (!vertex.EnumerateEdges().Any(e => e.IsOnSurface(face.Surface) && IsOnOriginalSurface(e)))
                                return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// A vertex counts as on an original surface when any graph surface through it reports
            /// isOriginal; the edge overload below applies the same rule to edges.
            /// </summary>
            private bool IsOnOriginalSurface(IwVertex vertex)
            {
                return _intersectionGraph.SurfacesOfVertex(vertex).Any(s => s.GetSurfaceIdAndIsOriginalFace().isOriginal);
            }

            private bool IsOnOriginalSurface(IwEdge edge)
            {
                return _intersectionGraph.SurfacesOfEdge(edge).Any(s => s.GetSurfaceIdAndIsOriginalFace().isOriginal);
            }

            /// <summary>
            /// Keeps the original face when exactly face2 is original; otherwise face1 is kept. For
            /// opposite orientation, the face attributes of the discarded face are flipped.
            /// </summary>
            public IwFace SelectCoincidentFaceToMerge(IwFace face1, IwFace face2, IwOrientationType orientation)
            {
                IwFace retVal = face1;
                var otherFace = face2;
                if (!face1.IsOriginalFace() && face2.IsOriginalFace())
                {
                    retVal = face2;
                    otherFace = face1;
                }

                if (orientation == IwOrientationType.OppositeOrientation)
                {
                    foreach (var attribute in otherFace.EnumerateAttributes<FaceAttribute>())
                    {
                        attribute.FlipSurfaceOrientation();
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns no face map and delegates to the removal of unwanted faces, ignoring that
        /// removal's own map.
        /// </summary>
        private class FaceCleanup : IFaceCleanup
        {
            public IwBrep? DoFaceCleanup(IwBrep brep, out Dictionary<IwFace, IwFace>? facesMap)
            {
                facesMap = null;
                return DiffConstructionTools.CopyBrepWithoutUnwantedFaces(brep, out _);
            }
        }
    }
}
