/*
 * Turns the faces a builder reports as adjusted into DiffPartInfo parts: moved or extended parts
 * for those faces and their neighbors, vent parts along edges, and helper extension parts for
 * neighbors the builder flags. CalculateDiffPartInfos passes one AllDiffInfo value by ref through
 * a fixed order of steps. InitializePartInfos walks the topology and records parts plus raw point
 * extensions. PostProcessAndAddExtensions lets the builder adjust all extensions together and
 * hands them to the listed faces' parts, then FinalizeVentParts copies on-edge extensions into
 * each vent and bounds vents and face parts against each other. With a SurfaceRelationsCache,
 * intersections are added last and reshape bounds of parts already built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OblaVio.Attributes;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using OblaVio.Utils;
using IwBrep = Teltazo.SolidsSharp.Brep.IwBrep;
using IwCurve = Teltazo.SolidsSharp.Curve.IwCurve;
using IwEdge = Teltazo.SolidsSharp.Brep.IwEdge;
using IwEdgeuse = Teltazo.SolidsSharp.Brep.IwEdgeuse;
using IwFace = Teltazo.SolidsSharp.Brep.IwFace;
using IwSurface = Teltazo.SolidsSharp.Surface.IwSurface;
using IwVector3d = Teltazo.SolidsSharp.Core.IwVector3d;
using IwVertex = Teltazo.SolidsSharp.Brep.IwVertex;
using Obtevia;
using Obtevia.Utils;


namespace OblaVio.LocalOperations
{
    public static partial class DiffPartInfoConstruction
    {
        /// <summary>
        /// Working state shared by every step of CalculateDiffPartInfos; being a struct, it is
        /// taken by ref so that the advancing index and the reassigned Extensions list are kept
        /// between steps.
        /// </summary>
        private struct AllDiffInfo
        {
            /// <summary>
            /// One part per face, keyed by the brep face it was created for; a face seen again only
            /// gains causing ids, edges or vertices.
            /// </summary>
            public Dictionary<IwFace, DiffPartInfo> MovedOrExtendedPartInfos;
            /// <summary>
            /// Vents keyed by the edge they follow, with the two faces meeting there; face2 is null
            /// for a vent on a lamina edge.
            /// </summary>
            public Dictionary<IwEdge, (DiffPartInfo ventPartInfo, IwFace face1, IwFace face2)> VentPartInfos;
            /// <summary>
            /// Helper extension parts keyed by the neighboring face they stand in for; kept apart
            /// from MovedOrExtendedPartInfos, so one face can own an entry in both.
            /// </summary>
            public Dictionary<IwFace, DiffPartInfo> HelperExtensionPartInfos;
            /// <summary>
            /// Point extensions gathered during initialization, each paired with the faces whose
            /// parts receive them once the builder has adjusted the whole list.
            /// </summary>
            public List<ExtensionsWithFaces> Extensions;
            /// <summary>
            /// Index handed to the next vent or helper part; it starts at the brep's face count, so
            /// with 6 faces the first vent or helper gets 6 and the next 7, both kinds sharing one
            /// sequence.
            /// </summary>
            public int NextVentOrHelperExtensionIndex;

            public static AllDiffInfo New(int initialVentOrHelperExtensionIndex)
            {
                return new()
                {
                    MovedOrExtendedPartInfos = new Dictionary<IwFace, DiffPartInfo>(),
                    VentPartInfos = new Dictionary<IwEdge, (DiffPartInfo ventPartInfo, IwFace face1, IwFace face2)>(),
                    HelperExtensionPartInfos = new Dictionary<IwFace, DiffPartInfo>(),
                    Extensions = new List<ExtensionsWithFaces>(),
                    NextVentOrHelperExtensionIndex = initialVentOrHelperExtensionIndex,
                };
            }
        }

        /// <summary>
        /// Returns a lazy sequence read from the dictionaries when enumerated: vents first, then
        /// moved or extended parts, then helper parts. Passing no cache skips both intersection
        /// steps.
        /// </summary>
        public static IEnumerable<DiffPartInfo> CalculateDiffPartInfos(IwBrep brep,
            IDiffPartBuilder builder, SurfaceRelationsCache? cache = null)
        {
            var diffInfo = AllDiffInfo.New(brep.FacesCount());
            // A lamina edge on a builder that allows vents but forbids open edges makes
            // initialization fail, and no parts at all are returned.
            if (!InitializePartInfos(ref diffInfo, builder))
            {
                return Enumerable.Empty<DiffPartInfo>();
            }
            // Must run before FinalizeVentParts, which copies extensions from face parts that only
            // hold them after this step.
            PostProcessAndAddExtensions(ref diffInfo, builder);
            FinalizeVentParts(ref diffInfo, builder);
            if (cache is not null)
            {
                AddVentIntersections(brep, builder, diffInfo.VentPartInfos, cache);
                // Moved, extended and helper parts are offered together, so a helper part can be
                // intersected with a real part of a neighboring face.
                AddLinearIntersectionsBetweenExtendedNeighbors(
                    diffInfo.MovedOrExtendedPartInfos.Values.Concat(diffInfo.HelperExtensionPartInfos.Values), builder, cache);
            }
            return diffInfo.VentPartInfos.Select(v => v.Value.ventPartInfo)
                .Concat(diffInfo.MovedOrExtendedPartInfos.Values)
                .Concat(diffInfo.HelperExtensionPartInfos.Values);
        }

        /// <summary>
        /// Trims neighboring parts against each other where their extended surfaces meet. Parts are
        /// grouped by the local op id of their original face; intersections are tried between
        /// groups of faces bounding a moved part, and between groups of faces meeting at each
        /// original vertex recorded on any part.
        /// </summary>
        private static void AddLinearIntersectionsBetweenExtendedNeighbors(IEnumerable<DiffPartInfo> partInfos,
            IDiffPartBuilder builder, SurfaceRelationsCache cache)
        {
            // Tries every pairing across the two groups; a null group means that face has no
            // parts, and nothing is done.
            void AddIntersectionIfPossible(List<DiffPartInfo>? infos1, List<DiffPartInfo>? infos2,
                IwFace originalFace, [MaybeNull] IwVertex originalVertex)
            {
                if (infos1 is null || infos2 is null)
                {
                    return;
                }
                foreach (var info1 in infos1)
                {
                    foreach (var info2 in infos2)
                    {
                        // The part decides whether the pair meets, using the original face and the
                        // optional vertex as reference and the cache for surface relations.
                        if (info1.TryGetIntersectionBoundForNeighboringFaces(info2, originalFace, originalVertex, cache, out var intersectionCurve, out var distanceInfo))
                        {
                            // Both sides are cut with the same curve and distance info, so each
                            // part takes the bounds and extension for its own side and the two new
                            // boundaries match.
                            var left = info1.Bounds.CreatePart(intersectionCurve, distanceInfo, originalFace, builder);
                            var right = info2.Bounds.CreatePart(intersectionCurve, distanceInfo, originalFace, builder);
                            info1.Bounds = left.bounds;
                            info2.Bounds = right.bounds;
                            info1.AddExtension(left.extension);
                            info2.AddExtension(right.extension);
                        }
                    }
                }
            }
            // The pooled dictionary, sized by the part count, maps an original face's local op id
            // to all parts made for that face; it is used only inside this block.
            using (var _1 = ObjectPool.CheckoutDictionary(partInfos.Count(), out Dictionary<int, List<DiffPartInfo>> dict))
            {
                // identify all diff infos for the same original face and group them by face id
                foreach (var partInfo in partInfos)
                {
                    // Parts without an original face are left out of the grouping and so never
                    // take part in the intersections below.
                    if (partInfo.OriginalFace is not null)
                    {
                        var originalId = partInfo.OriginalFace.LocalOpIdFromAttribute();
                        if (dict.TryGetValue(originalId, out var list))
                        {
                            list.Add(partInfo);
                        }
                        else
                        {
                            dict[originalId] = new List<DiffPartInfo> { partInfo };
                        }
                    }
                }

                // Original vertices from all parts, deduplicated so each vertex is handled once
                // below.
                HashSet<IwVertex>? originalVertices = new();
                foreach (var partInfo in partInfos)
                {
                    foreach (var originalVertex in partInfo.OriginalVertices)
                    {
                        originalVertices.Add(originalVertex);
                    }
                    // also check to see if the orignal faces could intersect directly
                    if (partInfo.OriginalFace is not null && partInfo.Type == FaceType.Moved && partInfo.OriginalFace.Surface.GetType() != typeof(Teltazo.SolidsSharp.Surface.IwBSplineSurface))
                    {
                        // Only moved parts whose original surface is not a B-spline reach here.
                        // Every pair of bounding face ids, e.g. [4, 7, 9] giving (4,7), (4,9) and
                        // (7,9), is tried when both ids have groups, with this part's original
                        // face as the reference.
                        var originalFaceIds = partInfo.BoundedBy.Select(faceBoundById => faceBoundById.BoundingFaceId).ToArray();
                        for (int i = 0; i < originalFaceIds.Length; ++i)
                        {
                            if (dict.TryGetValue(originalFaceIds[i], out var list1))
                            {
                                for (int j = i + 1; j < originalFaceIds.Length; ++j)
                                {
                                    if (dict.TryGetValue(originalFaceIds[j], out var list2))
                                    {
                                        AddIntersectionIfPossible(list1, list2, partInfo.OriginalFace, null);
                                    }
                                }
                            }
                        }
                    }
                }
                // Each vertex needs a reference part: the single moved part of the first face
                // around it whose group holds exactly one moved part. A vertex without such a face
                // is skipped entirely.
                foreach (var originalVertexOption in originalVertices)
                {
                    DiffPartInfo? subjectDiffInfo = null;
                    foreach (var face in originalVertexOption.EnumerateFaces())
                    {
                        if (dict.TryGetValue(face.LocalOpIdFromAttribute(), out var list))
                        {
                            var movedPartInfos = list.Where(i => i.Type == FaceType.Moved);
                            // A group with zero or several moved parts gives no unique reference,
                            // so the search goes on to the next face.
                            if (movedPartInfos.Count() == 1)
                            {
                                subjectDiffInfo = movedPartInfos.First();
                                break;
                            }
                        }
                    }

                    if (subjectDiffInfo is null)
                    {
                        continue;
                    }

                    // Every unordered pair of faces around the vertex whose groups both exist is
                    // intersected, passing the vertex along with the reference part's original
                    // face.
                    foreach (var pair in originalVertexOption.EnumerateFaces().ToArray().GetAllPairs())
                    {
                        var faceA = pair.Item1;
                        var faceB = pair.Item2;
                        var faceAId = faceA.LocalOpIdFromAttribute();
                        var faceBid = faceB.LocalOpIdFromAttribute();
                        if (dict.TryGetValue(faceAId, out var listA) && dict.TryGetValue(faceBid, out var listB))
                        {
                            // Some face at the vertex gave a single moved part, so
                            // subjectDiffInfo is set here.
                            AddIntersectionIfPossible(listA, listB, subjectDiffInfo!.OriginalFace!, originalVertexOption);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Walks each adjusted face's edge uses and classifies each edge by its neighbor: lamina
        /// and tangent edges become vents with extensions along face normals, other edges make the
        /// neighbor an extended part with extensions along binormals and side edges. A second pass
        /// handles faces touching an adjusted face only at a vertex. Returns false mid-way on the
        /// open-edge case, leaving diffInfo partly filled.
        /// </summary>
        private static bool InitializePartInfos(ref AllDiffInfo diffInfo, IDiffPartBuilder builder)
        {
            // When false, adjusted faces get no part of their own and are not listed with any
            // extension, and edges between two adjusted faces are skipped.
            var includeAdjustedPartInfosInDiffs = builder.IncludeAdjustedInDiff();
            var adjustedFaces = builder.GetAdjustedFaces();
            HashSet<IwFace> adjacentFaces = new(); // avoid adding entity for adjacent faces
            foreach (var adjustedFace in adjustedFaces)
            {
                // Add complete PartInfo objects for adjusted faces
                var causingIds = builder.GetCausingIds(adjustedFace);
                // The adjusted face's causing ids are also passed to every neighbor part created
                // from its edges.
                if (includeAdjustedPartInfosInDiffs)
                {
                    AddOrUpdateMovedOrExtendedPartInfo(ref diffInfo, adjustedFace, causingIds, builder);
                }

                // Add vent only once. Find all neighbor edges that are coedge and add vents.
                foreach (var edgeUse in adjustedFace.UpwardFaceuse.EnumerateEdgeuses())
                {
                    // An edge already holding a vent, from this face or an earlier one, is not
                    // processed again; a vent whose surface could not be built was never stored,
                    // so its edge can be retried.
                    if (diffInfo.VentPartInfos.ContainsKey(edgeUse.Edge))
                    {
                        continue;
                    }

                    // The radial edge use is the shared edge seen from the other side, so its face
                    // is the neighbor; the branch below treats a lamina edge as one whose neighbor
                    // is the adjusted face itself.
                    var rEdgeUse = edgeUse.Radial;
                    var adjacentFace = rEdgeUse.Face;
                    adjacentFaces.Add(adjacentFace);
                    if (!includeAdjustedPartInfosInDiffs && adjustedFaces.Contains(adjacentFace))
                    {
                        // skip this adjacent face
                        continue;
                    }

                    // Faces whose parts will receive the extensions gathered for this edge.
                    var extendedFaces = new List<IwFace>() { adjacentFace };
                    if (includeAdjustedPartInfosInDiffs)
                    {
                        extendedFaces.Add(adjustedFace);
                    }

                    // Lamina edge: handled here only when vents are allowed, otherwise it falls
                    // through to the general case. The vent is Mixed with no second face, and
                    // normal extensions are queued only when any were produced.
                    if (builder.AllowVents() && adjacentFace == adjustedFace && edgeUse.Edge.IsLamina())
                    {
                        // there is no good way to extend the neighboring face along the boundary
                        if (!builder.AllowOpenEdges()) return false;
                        // extend along the normals, the resulting part will fade out by itself over the distance
                        var edgeUseExtensions = GetExtensionsAlongNormals(rEdgeUse, adjustedFace, builder);
                        if (edgeUseExtensions.Any())
                        {
                            diffInfo.Extensions.Add(new ExtensionsWithFaces(edgeUseExtensions, extendedFaces));
                        }
                        AddVentInfo(ref diffInfo, edgeUse.Edge, adjustedFace, null, VentType.Mixed, builder);
                    }
                    else if (builder.AllowVents() && includeAdjustedPartInfosInDiffs && edgeUse.IsTangentSector())
                    {
                        // Add vent
                        AddVentInfo(ref diffInfo, edgeUse.Edge, adjustedFace, adjacentFace,
                            GetVentType(adjustedFace, adjacentFace, adjustedFaces), builder);
                        // Tangent edge with adjusted faces included: extend along the normals
                        var extensions = GetExtensionsAlongNormals(rEdgeUse, adjustedFace, builder);
                        // Added even when empty, in which case it contributes nothing to any part.
                        diffInfo.Extensions.Add(new ExtensionsWithFaces(extensions, extendedFaces));
                    }
                    else
                    {
                        // General case, extend and add edgeVentInfo
                        AddOrUpdateMovedOrExtendedPartInfo(ref diffInfo, adjacentFace, causingIds, builder, edgeUse.Edge);

                        // General case: the neighbor has become an extended part carrying this
                        // edge. The clockwise and counter-clockwise edge uses beside the radial
                        // one give the side edges at the two ends of the shared edge, with the
                        // faces across them.
                        var cwEdgeUse = rEdgeUse.CWEdgeuse;
                        var ccwEdgeUse = rEdgeUse.CCWEdgeuse;
                        var cwEdge = cwEdgeUse.Edge;
                        var ccwEdge = ccwEdgeUse.Edge;
                        var cwFace = cwEdgeUse.Radial.Face;
                        var ccwFace = ccwEdgeUse.Radial.Face;
                        // Vertices from which the clockwise and counter-clockwise side edges are
                        // extended, respectively.
                        var rEdgeUseVertex = rEdgeUse.Vertexuse.Vertex;
                        var edgeUseVertex = ccwEdgeUse.Vertexuse.Vertex;


                        // add vent infos for side tangent surfaces if they were not already added for other edge adjacency.
                        if (builder.AllowVents() && cwEdgeUse.IsTangentSector() &&
                            !diffInfo.VentPartInfos.ContainsKey(cwEdge))
                        {
                            AddVentInfo(ref diffInfo, cwEdge, adjacentFace, cwFace,
                                GetVentType(adjacentFace, cwFace, adjustedFaces), builder);
                        }
                        if (builder.AllowVents() && ccwEdgeUse.IsTangentSector() &&
                            !diffInfo.VentPartInfos.ContainsKey(ccwEdge))
                        {
                            AddVentInfo(ref diffInfo, ccwEdge, adjacentFace, ccwFace,
                                GetVentType(adjacentFace, ccwFace, adjustedFaces), builder);
                        }
                        // The builder may supply an extension along the side edge's curve; if it
                        // returns null, a straight extension along the edge's end tangent at the
                        // vertex is tried instead, which can also be null.
                        var movePointExtensionCwEdge =
                            builder.GetPointExtensionAlongCurve(cwEdge, rEdgeUseVertex, adjustedFace) ??
                            GetExtensionAlongEdge(cwEdge, rEdgeUseVertex, adjustedFace, builder);
                        var movePointExtensionCcwEdge =
                            builder.GetPointExtensionAlongCurve(ccwEdge, edgeUseVertex, adjustedFace) ??
                            GetExtensionAlongEdge(ccwEdge, edgeUseVertex, adjustedFace, builder);

                        // Binormal samples along the shared edge are skipped if it already has a
                        // vent. An end that already got a side-edge extension is left out of
                        // sampling, so each end point is extended once.
                        var extensionsAlongBinormal = diffInfo.VentPartInfos.ContainsKey(rEdgeUse.Edge)
                            ? new List<PointExtension>()
                            : GetExtensionsAlongBinormals(
                                rEdgeUse,
                                adjustedFace,
                                !movePointExtensionCwEdge.HasValue,
                                !movePointExtensionCcwEdge.HasValue,
                                builder);

                        // Side-edge extensions join the same list, so the helper copy below
                        // includes them too.
                        if (movePointExtensionCwEdge.HasValue)
                            extensionsAlongBinormal.Add(movePointExtensionCwEdge.Value);
                        if (movePointExtensionCcwEdge.HasValue)
                            extensionsAlongBinormal.Add(movePointExtensionCcwEdge.Value);

                        if (extensionsAlongBinormal.Any())
                        {
                            diffInfo.Extensions.Add(new ExtensionsWithFaces(extensionsAlongBinormal, extendedFaces));
                        }

                        // At most one helper branch runs: the neighbor itself, else the clockwise
                        // side face, else the counter-clockwise one. For a side face only its
                        // single side-edge extension is copied into that face's group, listed with
                        // the same extendedFaces.
                        if (builder.AddHelperExtensionFor(adjacentFace))
                        {
                            // special case if adjacent face is not modeled yet (and might not be modeled at all)
                            // add extension for the helper extension entity which can be left out if necessary later on
                            var helperGroupId = adjacentFace.LocalOpIdFromAttribute();
                            // The helper part is keyed by the neighbor face, which is in
                            // extendedFaces, so the copied extensions reach it in
                            // AddExtensionsForFace.
                            AddOrUpdateHelperExtensionPartInfo(ref diffInfo, adjacentFace, edgeUse.Edge);
                            extensionsAlongBinormal.AddCopyForHelperExentensions(ref diffInfo, extendedFaces, helperGroupId);
                        }
                        else if (movePointExtensionCwEdge.HasValue && builder.AddHelperExtensionFor(cwFace))
                        {
                            var helperGroupId = cwFace.LocalOpIdFromAttribute();
                            Std.Enumerate(movePointExtensionCwEdge.Value).AddCopyForHelperExentensions(ref diffInfo, extendedFaces, helperGroupId);
                        }
                        else if (movePointExtensionCcwEdge.HasValue && builder.AddHelperExtensionFor(ccwFace))
                        {
                            var helperGroupId = ccwFace.LocalOpIdFromAttribute();
                            Std.Enumerate(movePointExtensionCcwEdge.Value).AddCopyForHelperExentensions(ref diffInfo, extendedFaces, helperGroupId);
                        }
                    }
                }
            }

            // Special vertex handling: add dangling edge extensions and short edges
            foreach (var adjustedFace in adjustedFaces)
            {
                // A vertex whose edges already carry a vent is left to that vent. Otherwise each
                // face at the vertex that is neither adjusted nor recorded as an edge neighbor
                // gets an extended part recording the vertex, and its edges through the vertex are
                // extended from it.
                foreach (var adjustedFaceVertex in adjustedFace.EnumerateVertices())
                {
                    // find all the faces that are not directly adjacent to the face but adjacent to the vertex
                    var remainingFaces = adjustedFaceVertex.EnumerateFaces().Where(
                        f => !adjacentFaces.Contains(f) && !adjustedFaces.Contains(f));
                    if (!remainingFaces.IsNullOrEmpty())
                    {
                        // check if the vertex is on a vent already
                        var ventPartInfos = diffInfo.VentPartInfos;
                        // The dictionary is read through a local because a lambda cannot capture
                        // the ref parameter diffInfo.
                        if (!adjustedFaceVertex.EnumerateEdges().Any(e => ventPartInfos.ContainsKey(e)))
                        {
                            foreach (var remainingFace in remainingFaces)
                            {
                                var causingIds = builder.GetCausingIds(adjustedFace);
                                AddOrUpdateMovedOrExtendedPartInfo(ref diffInfo, remainingFace, causingIds, builder, null, adjustedFaceVertex);
                                List<PointExtension> edgeUseExtensions = new();
                                foreach (var adjacentEdge in remainingFace.EnumerateEdges())
                                {
                                    // Only edges that have this vertex as an end are extended.
                                    if (adjacentEdge.EnumerateVertices().Any(v => v == adjustedFaceVertex))
                                    {
                                        var edgeUseExtension =
                                            builder.GetPointExtensionAlongCurve(adjacentEdge, adjustedFaceVertex, adjustedFace) ??
                                            GetExtensionAlongEdge(adjacentEdge, adjustedFaceVertex, adjustedFace, builder);
                                        if (edgeUseExtension.HasValue)
                                        {
                                            edgeUseExtensions.Add(edgeUseExtension.Value);
                                        }
                                    }
                                }
                                // The adjusted face is listed too; when adjusted faces are
                                // excluded it has no part, and AddExtensionsForFace skips it.
                                var extendedFacesVertex = new List<IwFace>() { adjustedFace, remainingFace };
                                if (edgeUseExtensions.Any())
                                {
                                    diffInfo.Extensions.Add(new ExtensionsWithFaces(edgeUseExtensions, extendedFacesVertex));
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Straight extension from the vertex along the edge's unit end tangent; the end is chosen
        /// by whether the vertex is the edge's Vertex. The builder may return null for no
        /// extension.
        /// </summary>
        private static PointExtension? GetExtensionAlongEdge(IwEdge edgeAdjacent, IwVertex vertex, IwFace adjustedFace, IDiffPartBuilder builder)
        {
            edgeAdjacent.GetEndTangent(edgeAdjacent.Vertex == vertex, out var tangent);
            tangent.Unitize();
            return builder.GetExtensionAlongDir(vertex.Point, tangent, adjustedFace);
        }

        private static List<PointExtension> GetExtensionsAlongBinormals(IwEdgeuse edgeUseAdjacent,
            IwFace adjustedFace, bool includeStart, bool includeEnd, IDiffPartBuilder builder)
        {
            const int appx = 4;
            List<PointExtension> extensions = new();
            // Each sample is a point on the edge use with its binormal direction; samples the
            // builder does not extend are dropped, so the list may be short or empty.
            foreach (var sample in edgeUseAdjacent.SampleBinormals(includeStart, includeEnd, appx))
            {
                var p = sample.Item1;
                var dir = sample.Item2;
                var pe = builder.GetExtensionAlongDir(p, dir, adjustedFace);
                if (pe.HasValue)
                {
                    extensions.Add(pe.Value);
                }
            }
            return extensions;
        }

        private static List<PointExtension> GetExtensionsAlongNormals(IwEdgeuse edgeUseAdjacent, IwFace adjustedFace,
            IDiffPartBuilder builder)
        {
            const int appx = 4;
            // The builder picks the sample count from the edge curve, the constant and the face,
            // and both end points are sampled.
            var numSamples = builder.NumberOfSamplesFor(edgeUseAdjacent.Edge.Curve, appx, adjustedFace);
            return edgeUseAdjacent.SampleEdgeUse(includeStart: true, includeEnd: true, numSamples)
                .Select(p =>
                {
                    // Points where the face gives no normal from its attributes are dropped, as
                    // are points the builder does not extend.
                    var normal = adjustedFace.FaceNormalUsingAttributes(p);
                    if (!normal.HasValue)
                    {
                        return null;
                    }
                    return builder.GetExtensionAlongDir(p, normal.Value, adjustedFace);
                })
                .Where(pe => pe.HasValue)
                .Select(pe => pe!.Value)
                .ToList();
        }

        /// <summary>
        /// Copies every extension into another group id and queues the copies with the given faces;
        /// empty input adds nothing. The input is enumerated twice, once for Any and once for the
        /// copies.
        /// </summary>
        private static void AddCopyForHelperExentensions(
            this IEnumerable<PointExtension> extensions, ref AllDiffInfo diffInfo,
            List<IwFace> facesToExtend, int groupId)
        {
            if (extensions.Any())
            {
                var helperExtensions = extensions.Select(e => e.GetCopyForDifferentGroup(groupId)).ToList();
                diffInfo.Extensions.Add(new ExtensionsWithFaces(helperExtensions, facesToExtend));
            }
        }

        /// <summary>
        /// Extensions are handed to parts only after the builder has replaced the whole list, since
        /// its adjustment needs all of them together; each entry then goes to every face listed
        /// with it.
        /// </summary>
        private static void PostProcessAndAddExtensions(ref AllDiffInfo diffInfo, IDiffPartBuilder builder)
        {
            // O(n^2) post processing of extensions: Boundary correction by moved bodies to avoid that two
            // parts overhang one another
            diffInfo.Extensions = builder.GlobalAdjustExtensions(diffInfo.Extensions);
            foreach (var extensionsWithFaces in diffInfo.Extensions)
            {
                foreach (var face in extensionsWithFaces.Faces)
                {
                    AddExtensionsForFace(ref diffInfo, face, extensionsWithFaces.Extensions);
                }
            }
        }

        /// <summary>
        /// For each vent, looks up the parts of its two faces and calls
        /// AddBoundsAndExtensionsForVent with a present part first: a lone part goes first, and
        /// when both exist the second face's part goes first only if it is Moved. The faces are
        /// swapped together with the parts.
        /// </summary>
        private static void FinalizeVentParts(ref AllDiffInfo diffInfo, IDiffPartBuilder builder)
        {
            foreach (var pair in diffInfo.VentPartInfos)
            {
                DiffPartInfo? extendedInfo = null;
                DiffPartInfo? movedInfo = null;
                if (diffInfo.MovedOrExtendedPartInfos.TryGetValue(pair.Value.face1, out var diffInfo1))
                {
                    extendedInfo = diffInfo1;
                }
                // face2 is null for lamina vents, so only face1's part can be found then.
                if (pair.Value.face2 != null && diffInfo.MovedOrExtendedPartInfos.TryGetValue(pair.Value.face2, out var diffInfo2))
                {
                    movedInfo = diffInfo2;
                }
                // Every vent needs a part on at least one side, since its extensions and bounds
                // come from those parts.
                if (extendedInfo is null && movedInfo is null)
                {
                    throw new System.InvalidOperationException("None of the faces for a vent is extended or moved");
                }

                if (extendedInfo is null)
                {
                    AddBoundsAndExtensionsForVent(pair.Key, pair.Value.face2!, pair.Value.face1, pair.Value.ventPartInfo, movedInfo!,
                        extendedInfo, builder);
                    continue;
                }

                if (movedInfo is null)
                {
                    AddBoundsAndExtensionsForVent(pair.Key, pair.Value.face1, pair.Value.face2!, pair.Value.ventPartInfo, extendedInfo,
                        movedInfo, builder);
                    continue;
                }

                if (movedInfo.Type == FaceType.Moved)
                {
                    AddBoundsAndExtensionsForVent(pair.Key, pair.Value.face2!, pair.Value.face1, pair.Value.ventPartInfo, movedInfo,
                        extendedInfo, builder);
                    continue;
                }

                AddBoundsAndExtensionsForVent(pair.Key, pair.Value.face1, pair.Value.face2!, pair.Value.ventPartInfo, extendedInfo,
                    movedInfo, builder);
            }
        }

        /// <summary>
        /// BetweenAdjusted when both faces are adjusted, BetweenExtended when neither is, Mixed
        /// when exactly one is; the order of the two faces does not matter.
        /// </summary>
        private static VentType GetVentType(IwFace face1, IwFace face2, List<IwFace> adjustedFaces)
        {
            // only called when both neighbors need to be considered on an edge use
            var face1Adjusted = adjustedFaces.Contains(face1);
            var face2Adjusted = adjustedFaces.Contains(face2);
            if (face1Adjusted && face2Adjusted)
            {
                return VentType.BetweenAdjusted;
            }
            if (!face1Adjusted && !face2Adjusted)
            {
                return VentType.BetweenExtended;
            }
            return VentType.Mixed;
        }

        /// <summary>
        /// Gives the extensions to the face's moved or extended part and to its helper part,
        /// whichever exist; a face with neither is skipped. Combining uses the face's brep
        /// tolerance.
        /// </summary>
        private static void AddExtensionsForFace(ref AllDiffInfo diffInfo, IwFace face, List<PointExtension> extensions)
        {
            void AddDistance(ref DiffPartInfo partInfo)
            {
                foreach (var extension in extensions)
                {
                    partInfo.AddAndCombineExtension(extension, face.Brep.Tolerance);
                }
            }
            if (diffInfo.MovedOrExtendedPartInfos.TryGetValue(face, out var partInfo))
            {
                AddDistance(ref partInfo);
            }
            if (diffInfo.HelperExtensionPartInfos.TryGetValue(face, out var helperPartInfo))
            {
                AddDistance(ref helperPartInfo);
            }
        }

        /// <summary>
        /// Creates the part on first sight of a face from the builder's face and move types and the
        /// face's local op info, passing null where helper parts pass the next index. Later calls
        /// only merge causing ids. The optional edge and vertex are appended on every call.
        /// </summary>
        private static void AddOrUpdateMovedOrExtendedPartInfo(ref AllDiffInfo diffInfo, IwFace face,
            List<int> causingIds, IDiffPartBuilder builder, IwEdge? edge = null, IwVertex? vertex = null)
        {
            // Because of the possibility of using Origin face/vertex, one original face might have multiple
            // extended part infos.
            if (!diffInfo.MovedOrExtendedPartInfos.TryGetValue(face, out var partInfo))
            {
                var (faceType, moveType) = builder.GetFaceTypeInfo(face);
                var localOpInfo = face.LocalOpInfoFromAttribute()!.Value;
                partInfo = new DiffPartInfo(
                    new LocalOpFaceInfo(localOpInfo, null, faceType, null, null, moveType, null, null, causingIds),
                    face, face.Surface);
                diffInfo.MovedOrExtendedPartInfos.Add(face, partInfo);
            }
            else
            {
                partInfo.AddCausingIds(causingIds);
            }
            if (vertex is not null)
            {
                partInfo.OriginalVertices.Add(vertex);
            }
            if (edge is not null)
            {
                partInfo.OriginalEdges.Add(edge);
            }
        }

        /// <summary>
        /// Helper counterpart of AddOrUpdateMovedOrExtendedPartInfo: a new part takes the next
        /// vent-or-helper index, FaceType.HelperExtension, MoveType.Unknown and no causing ids; an
        /// existing one only gains the edge.
        /// </summary>
        private static void AddOrUpdateHelperExtensionPartInfo(ref AllDiffInfo diffInfo, IwFace face, IwEdge? edge = null)
        {
            if (!diffInfo.HelperExtensionPartInfos.TryGetValue(face, out var partInfo))
            {
                var localOpInfo = face.LocalOpInfoFromAttribute()!.Value;
                partInfo = new DiffPartInfo(
                    new LocalOpFaceInfo(localOpInfo,
                        diffInfo.NextVentOrHelperExtensionIndex++,
                        FaceType.HelperExtension,
                        null,
                        null,
                        MoveType.Unknown,
                        null,
                        null,
                        new List<int>()),
                    face, face.Surface);
                diffInfo.HelperExtensionPartInfos.Add(face, partInfo);
            }

            if (edge is not null)
            {
                partInfo.OriginalEdges.Add(edge);
            }
        }

        /// <summary>
        /// Builds the vent surface between two offsets derived from the builder's move distance.
        /// With dist1 = 2 and edge tolerance 1e-6, dist2 = max(0.001, 1) = 1, so BetweenAdjusted
        /// gives offsets 2 and 3, BetweenExtended 0 and 1, Mixed 0 and 2. With dist1 = -2, dist2 is
        /// still 1 and BetweenAdjusted gives -2 and -3.
        /// </summary>
        private static void AddVentInfo(ref AllDiffInfo diffInfo, IwEdge edge, IwFace face1, IwFace? face2, VentType ventType, IDiffPartBuilder builder)
        {
            var dist1 = builder.GetEdgeMoveDistanceForVent(edge, face1, face2);
            // Half the move distance, never below 1000 edge tolerances; e.g. dist1 = 0 with
            // tolerance 1e-6 gives 0.001, so BetweenAdjusted and BetweenExtended vents still span
            // some width.
            var dist2 = Math.Max(1000 * edge.Tolerance, Math.Abs(0.5 * dist1));
            double offset1;
            double offset2;
            switch (ventType)
            {
                case VentType.BetweenAdjusted:
                    offset1 = dist1;
                    // The extra width follows the sign of dist1; when DoubleCompare.Positive
                    // rejects dist1 under the brep tolerance, the width is subtracted.
                    offset2 = dist1 + (DoubleCompare.Positive(dist1, edge.Brep.Tolerance) ? dist2 : -dist2);
                    break;
                case VentType.BetweenExtended:
                    offset1 = 0;
                    offset2 = DoubleCompare.Positive(dist1, edge.Brep.Tolerance) ? dist2 : -dist2;
                    break;
                default:
                    offset1 = 0;
                    offset2 = dist1;
                    break;
            }
            var ventSurface = VentSurfaceCreation.CreateVentSurface(edge, face1, face2, offset1, offset2, edge.Brep.Tolerance);
            // No vent is stored without a surface, so no part or bound refers to it.
            if (ventSurface == null)
            {
                return;
            }
            // The vent takes the next index and is Mixed or Simple by type; its causing ids are
            // the local op ids of both faces, using the edge's attribute id when there is no
            // second face.
            var ventInfo = new DiffPartInfo(
                diffInfo.NextVentOrHelperExtensionIndex++, null, ventSurface,
                ventType == VentType.Mixed ? FaceType.MixedVent : FaceType.SimpleVent, FaceOrientation.Unknown,
                face1.LocationFromBrep(), MoveType.Unknown, new List<FaceBoundById>(), new List<int>
                {
                    face1.LocalOpIdFromAttribute(),
                    // face2 can be null
                    face2 == null ? edge.IntFromAttribute(AttributeIds.OpLocalOpIdAttrId) : face2.LocalOpIdFromAttribute()
                });
            if (ventType == VentType.Mixed)
            {
                // Only Mixed vents record the edge as an original edge.
                ventInfo.OriginalEdges.Add(edge);
            }
            // The indexer replaces any earlier vent on the same edge; face2 is stored even when
            // null.
            diffInfo.VentPartInfos[edge] = (ventInfo, face1, face2!);
        }

        /// <summary>
        /// Completes one vent from the parts on its faces: on-edge extensions are merged into the
        /// vent, and each face part is bounded by the vent on the side the vent surface lies from
        /// that face's edge use. When only one part exists or the two differ in type, the vent is
        /// also bounded by the parts and given an orientation; two parts of the same type leave
        /// that out.
        /// </summary>
        private static void AddBoundsAndExtensionsForVent(IwEdge edge, IwFace face1, IwFace? face2,
            DiffPartInfo ventInfo, DiffPartInfo faceInfo1, DiffPartInfo? optFaceInfo2, IDiffPartBuilder builder)
        {
            // Pred keeps only extensions starting on this edge within the edge tolerance; the rest
            // belong to other edges of the face.
            foreach (var extension in faceInfo1.Extensions.Where(e => Pred(e)))
            {
                ventInfo.AddAndCombineExtension(extension, edge.Brep.Tolerance);
            }

            if (optFaceInfo2 is not null)
            {
                foreach (var extension in optFaceInfo2.Extensions.Where(e => Pred(e)))
                {
                    ventInfo.AddAndCombineExtension(extension, edge.Brep.Tolerance);
                }
            }
            // add surface bounds on both faces
            var edgeUse = edge.GetEdgeuseOfFace(face1);
            var rEdgeUse = edge.GetEdgeuseOfFace(face2);
            var side1 = edgeUse.CalculateSurfaceSide(ventInfo.Surface);
            // A side that cannot be classified adds no bound on that face.
            if (side1 != SurfaceSide.Unknown)
            {
                faceInfo1.AddBound(ventInfo.FaceId, side1);
            }
            if (optFaceInfo2 is not null)
            {
                var side2 = rEdgeUse.CalculateSurfaceSide(ventInfo.Surface);
                if (side2 != SurfaceSide.Unknown)
                {
                    optFaceInfo2.AddBound(ventInfo.FaceId, side2);

                }
            }
            // The two parts bound the vent on opposite sides, and both sides flip with faceInfo1's
            // move type: with a known move, an Outer faceInfo1 puts the vent on PositiveNormal of
            // it and an Outer second part on NegativeNormal.
            if (optFaceInfo2 is null || faceInfo1.Type != optFaceInfo2.Type)
            {
                // only one side present, or the two sides are of different types
                if (faceInfo1.Move == MoveType.Unknown)
                {
                    // only can happen one side, e.g. adjusted and generated
                    ventInfo.AddBound(faceInfo1.FaceId, faceInfo1.Orientation == FaceOrientation.Outer ? SurfaceSide.NegativeNormal : SurfaceSide.PositiveNormal);
                    if (optFaceInfo2 is not null)
                    {
                        ventInfo.AddBound(optFaceInfo2.FaceId, optFaceInfo2.Orientation == FaceOrientation.Outer ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal);
                    }
                    // Orientation follows the side found on the first face: with MoveType.Unknown,
                    // PositiveNormal gives Side2; with a known move type it gives Side1.
                    ventInfo.Orientation = side1 == SurfaceSide.PositiveNormal ? FaceOrientation.Side2 : FaceOrientation.Side1;
                }
                else
                {
                    ventInfo.AddBound(faceInfo1.FaceId, faceInfo1.Orientation == FaceOrientation.Outer ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal);
                    if (optFaceInfo2 is not null)
                    {
                        ventInfo.AddBound(optFaceInfo2.FaceId, optFaceInfo2.Orientation == FaceOrientation.Outer ? SurfaceSide.NegativeNormal : SurfaceSide.PositiveNormal);
                    }
                    ventInfo.Orientation = side1 == SurfaceSide.PositiveNormal ? FaceOrientation.Side1 : FaceOrientation.Side2;
                }
            }

            bool Pred(PointExtension e)
            {
                // skip those that are not on the original edge
                return edge.IsPointOnEdge(e.StartPoint, edge.Tolerance);
            }
        }
    }
}
