using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.Utils;
using OblaVio;
using OblaVio.Attributes;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace Obtevia.RecognitionUtils
{
    /// <summary>
    /// A set of methods useful when analyzing solids during recognition.
    /// </summary>
    public static class RecognitionUtilities
    {
        /// <summary>
        /// Transforms the faces into a solid already in world space.
        /// </summary>
        /// <param name="faces">Faces which should be copied and moved in world space from the same brep.</param>
        /// <param name="toWorld">The transformation of the input brep.</param>
        /// <returns>Copies of the <paramref name="faces"/>, in word space.</returns>
        public static List<Brep> MakeBrepFromFaceGroup(IEnumerable<Face> faces, TransformSRT toWorld)
        {
            // Each face becomes its own brep; the list holds one copy per face in input order.
            List<Brep> transformedBreps = new(faces.Count());

            foreach (var face in faces)
            {
                var faceBrep = BrepAnalysis.CopyFaces(face.Brep, face.ToEnumerable());
                // The copy is moved to world space, so the original brep is left in place.
                faceBrep.Transform(toWorld);
                transformedBreps.Add(faceBrep);
            }

            return transformedBreps;
        }

        /// <summary>
        /// Transforms the faces into a solid already in world space.
        /// </summary>
        /// <param name="paths">Faces specified by paths. These faces should belong to the same brep.</param>
        /// <returns>Copies of the faces defined by the <paramref name="paths"/>, in word space.</returns>
        public static async Task<List<Brep>> MakeBrepFromFaceGroup(IEnumerable<FullSubentPath> paths)
        {
            List<Brep> transformedBreps = new(paths.Count());

            foreach (var path in paths)
            {
                var brepL = await path.GetBrep();
                var face = brepL.Brep.GetFace(path.SubentId.Id);
                var faceBrep = BrepAnalysis.CopyFaces(face.Brep, face.ToEnumerable());
                faceBrep.Transform(brepL.Transformation);
                // Notifications of the source brep are copied to each face copy.
                brepL.Brep.CopyNotification(faceBrep);
                transformedBreps.Add(faceBrep);
            }

            return transformedBreps;
        }

        /// <summary>
        /// Computes the geometric barycenter of <paramref name="brep"/> in its local space.
        /// </summary>
        /// <remarks>
        /// Note that the result is in local space (which includes any scale transformation).
        /// </remarks>
        public static IwVector3d ComputeBarycenter(this Brep brep)
        {
            // The barycenter is in the brep's local space, with no instance transformation
            // applied.
            return ExtentsWithBarycenter.Compute(brep.ToEnumerable()).Barycenter;
        }

        /// <summary>
        /// Computes the geometric barycenter of the <paramref name="path"/> in model space.
        /// </summary>
        public static async Task<IwVector3d> ComputeBarycenter(this InstancePath path)
        {
            return (await ExtentsWithBarycenter.Compute(path.ToEnumerable())).Barycenter;
        }


        /// <summary>
        /// Computes the geometric barycenter of the <paramref name="paths"/> in model space.
        /// </summary>
        public static async Task<IwVector3d> ComputeBarycenter(this IEnumerable<InstancePath> paths)
        {
            return (await ExtentsWithBarycenter.Compute(paths)).Barycenter;
        }


        /// <summary>
        /// Checks if the given surface point is inside a face that might contain holes.
        /// </summary>
        /// <param name="face">The face on which the point is contained.</param>
        /// <param name="point">The 3D location of the point.</param>
        /// <param name="allowBoundary">If set to <c>true</c>, the method considers that the point is in the face even if it lies on the boundary edges.</param>
        /// <param name="tol">Tolerance for how far a point can be from a face and still be considered on the face.</param>
        /// <returns><c>true</c> whether the point is inside the face, <c>false</c> otherwise.</returns>
        public static bool IsSurfacePointInFace(Face face, IwVector3d point, bool allowBoundary, double tol)
        {
            var faceType = face.Get();
            switch (faceType)
            {
                case IwFace brepFace:
                    return brepFace.IsPointOnFace(point, allowBoundary, tol);

                case IwPolyFace polyface:
                    polyface.PointInPolygon(point, out var isInside, out var polyEdge, out var _);

                    // When the point is strictly inside, the result is true for either flag; a
                    // point on a boundary edge is accepted only with allowBoundary.
                    if (isInside || (allowBoundary && polyEdge != null))
                    {
                        return allowBoundary || polyEdge == null;
                    }
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Enumerates all interior loops of the face the edge iterator is currently iterating over.
        /// Note that the enumerated <see cref="HashSet{Face}"/> will contain a different set of faces after each
        /// call of <see cref="EdgeIterator.SwitchToLoop(int)"/>.
        /// The yielded set contains all the faces sharing an edge with the starting face except the starting face.
        /// </summary>
        /// <param name="edgeIterator">An edge iterator iterating around a face.</param>
        /// <returns>An enumerable of hash sets of faces sharing edges with internal (non-outer) loops of the iterated face sequentially.</returns>
        public static IEnumerable<HashSet<Face>> GetAdjacentFacesForInternalLoops(EdgeIterator edgeIterator)
        {
            // The start face is captured before switching loops so faces on the far side of each
            // inner loop can be told apart from it.
            Face? startFace = edgeIterator.Face();
            for (int i = 0; i < edgeIterator.NbLoops; i++)
            {
                // The embracing loop is the outer boundary and is skipped; a loop that cannot be
                // switched to is skipped too.
                if (edgeIterator.SwitchToLoop(i) && !edgeIterator.IsEmbracingLoop)
                {
                    HashSet<Face> adjacentFaces = new();
                    foreach (Edge edge in edgeIterator.EnumerateLoopCoEdges().Select(x => x.Edge))
                    {
                        foreach (Face face in edge.EnumerateFaces())
                        {
                            if (!face.Equals(startFace))
                            {
                                adjacentFaces.Add(face);
                            }
                        }
                    }
                    yield return adjacentFaces;
                }
            }
        }

        /// <summary>
        /// Enumerates over all internal loops of a face giving faces sharing edges with them.
        /// The yielded <see cref="HashSet{Face}"/> contains all the faces sharing an edge with the starting face (except the starting face).
        /// A new set is yielded for each internal loop sequentially.
        /// </summary>
        /// <param name="face">Face to be checked if it is a hole in the adjacent faces.</param>
        /// <returns>An enumerable of hash sets of faces sharing edges with internal (non-outer) loops of the given face in sequential order.</returns>
        public static IEnumerable<HashSet<Face>> GetAdjacentFacesForInternalLoops(Face face)
        {
            var edgeIterator = new EdgeIterator();
            // The pooled list goes back to the pool when this method returns; this relies on Start
            // not keeping the list after it returns.
            using var _ = ObjectPool.CheckoutList<Face>(1, out var startLoopFaces);
            startLoopFaces.Add(face);
            edgeIterator.Start(startLoopFaces);

            // The result is lazy, so the iterator is only walked when the caller enumerates it.
            return GetAdjacentFacesForInternalLoops(edgeIterator);
        }

        /// <summary>
        /// Checks if the given <paramref name="firstFace"/> and <paramref name="secondFace"/> are both closing (capping) an opening formed in <paramref name="faceToCheck"/>.
        /// </summary>
        public static bool IsChamferOrBlendBetween(Face faceToCheck, Face firstFace, Face secondFace,
            double minimalChamferAngleDegrees = 30, double maximalChamferAngleDegrees = 70,
            double minimalAngleBetweenCoedgesDegrees = 165, double maximalAngleBetweenCoedgesDegrees = 195)
        {
            void FindCommonEdges (Face first, Face second, List<Edge> commonEdges)
            {
                foreach (var (adjacentFace, adjacentEdge) in first.EnumerateAdjacentFacesWithEdges())
                {
                    if (adjacentFace.Equals(second))
                    {
                        commonEdges.Add(adjacentEdge);
                    }
                }
            }

            using var commonEdges1 = ObjectPool.CheckoutList<Edge>(10, out var commonEdges);
            using var commonEdgesCheckout2 = ObjectPool.CheckoutList<Edge>(10, out var commonEdges2);

            FindCommonEdges(faceToCheck, firstFace, commonEdges);
            FindCommonEdges(faceToCheck, secondFace, commonEdges2);

            if (!commonEdges.Any() || !commonEdges2.Any())
            {
                return false;
            }

            // Both groups must have a coedge on faceToCheck running nearly opposite to one in the
            // other group, between 165 and 195 degrees by default, before the shapes are tested.
            if (!AreCommonEdgesCorrect(faceToCheck, commonEdges, commonEdges2, 0.5, minimalAngleBetweenCoedgesDegrees, maximalAngleBetweenCoedgesDegrees)) return false;

            // Smooth (tangent) edges on both sides are taken as a blend.
            if (AreAllEdgesTangent(commonEdges) && AreAllEdgesTangent(commonEdges2))
            {
                return true;
            }

            // Otherwise both sides must meet faceToCheck at chamfer angles, by default between 30
            // and 70 degrees.
            if (AreAllAnglesInChamferRange(commonEdges, minimalChamferAngleDegrees, maximalChamferAngleDegrees) &&
                AreAllAnglesInChamferRange(commonEdges2, minimalChamferAngleDegrees, maximalChamferAngleDegrees))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get angle between faces in the common edge of the <paramref name="edge"/>.
        /// </summary>
        public static double? GetAngleBetweenFaces(Edge edge, double normalizedParameter = 0.5, double tolerance = 1e-5)
        {
            var evaluatePoint = edge.EvaluatePoint(normalizedParameter);
            Face? first = null;
            Face? second = null;

            foreach (var face in edge.EnumerateFaces())
            {
                if (first == null)
                {
                    first = face;
                    continue;
                }

                if (second == null)
                {
                    second = face;
                    continue;
                }

                // The angle is only defined for an edge shared by exactly two faces; more or fewer
                // gives null.
                return null;
            }

            if (first == null || second == null)
            {
                return null;
            }

            // If a normal cannot be found at the point, the default vector is used and the angle
            // is then not meaningful.
            var normal1 = first.Value.GetFaceNormalInPoint(evaluatePoint, tolerance).GetValueOrDefault().Normalize();
            var normal2 = second.Value.GetFaceNormalInPoint(evaluatePoint, tolerance).GetValueOrDefault().Normalize();

            return normal1.AngleBetweenInDegrees(normal2);
        }


        /// <summary>
        /// Check if <paramref name="edge"/> is a blend or chamfer and, if so, determines its convexity.
        /// </summary>
        public static EConvexity? DetermineBlendConvexity(Edge edge, double normalizedParam = 0.5, double tolerance = 1e-5, double angularTolerance = 1e-3)
        {
            Face? first = null;
            Face? second = null;

            foreach (var face in edge.EnumerateFaces())
            {
                if (first == null)
                {
                    first = face;
                    continue;
                }

                if (second == null)
                {
                    second = face;
                    continue;
                }

                // An edge shared by more than two faces is non-manifold, and convexity cannot be
                // judged, so it is reported as tangent.
                return EConvexity.eTangent;
            }

            if (first == null || second == null)
            {
                // A boundary edge with only one face has no second face to compare with, so it is
                // treated as tangent.
                return EConvexity.eTangent;
            }

            // The planar face is moved to first, because its coedge binormal is the reference
            // direction; when neither face is planar the order stays as enumerated.
            if (!first.Value.IsPlanar())
            {
                (first, second) = (second, first);
            }

            var coEdge = edge.GetCoEdges(first.Value).FirstOrDefault();
            var bi1 = coEdge.Binormal(normalizedParam); //binormal for plane face
            var point = edge.EvaluatePoint(normalizedParam);

            var coEdge2 = edge.GetCoEdges(second.Value).FirstOrDefault();
            // For a brep edge the sample point is stepped off the edge into the second face, so
            // its normal is taken inside that face and not on the seam.
            if (coEdge2.Get() is IwEdgeuse { } edgeUse) //as we know we won't have poly edges
            {
                var bbox = second.Value.CalculateBoundingBox();
                if (bbox == null)
                {
                    return EConvexity.eTangent;
                }
                // The step is a thousandth of the face's smallest box dimension; a face 200 by 50
                // by 10 gives a step of 0.01.
                var delta = 0.001 * bbox.Value.GetMinDimension();
                edgeUse.EvaluateBinormalStepOff(normalizedParam, delta, out point, out _, out _);
            }
            else
            {
                // The result is discarded, so in this branch the normal is taken at the edge point
                // itself.
                coEdge2.Binormal(normalizedParam);
            }

            if (second.Value.GetFaceNormalInPoint(point, tolerance) is not { } normal2) //for cylinder we could calc on the basis of curvature of which direction the second face will go but generally we can just use normal to it
            {
                return EConvexity.eTangent;
            }

            // A binormal perpendicular to the second normal within the angular tolerance means the
            // faces meet smoothly.
            if (bi1.IsPerpendicularTo(normal2, angularTolerance))
            {
                return EConvexity.eTangent;
            }

            var d = bi1.Normalize().Dot(normal2.Normalize());

            // A negative dot product means the second face turns away from the first face's
            // binormal, which is read as convex.
            return d < 0 ? EConvexity.eConvex : EConvexity.eConcave;
        }


        /// <summary>
        /// Determine convexity of <paramref name="edge"/>.
        /// </summary>
        public static EConvexity? DetermineConvexity(Edge edge)
        {
            // Only tangent edges need the slower blend test; convex and concave results are
            // returned as reported.
            var convexity = edge.GetEdgeConvexity();
            if (convexity.HasValue)
            {
                switch (convexity.Value)
                {
                    case EConvexity.eConvex:
                        return EConvexity.eConvex;
                    case EConvexity.eConcave:
                        return EConvexity.eConcave;
                    case EConvexity.eTangent:
                        return DetermineBlendConvexity(edge);
                }
            }
            return null;
        }

        /// <summary>
        /// Enumerates all outer loop indices of a given face.
        /// </summary>
        /// <param name="face">The face to analyze.</param>
        /// <returns>An enumerable of indices corresponding to the outer loops.</returns>
        public static IEnumerable<int> EnumerateOutsideLoopIndices(this Face face)
        {
            int currentLoop = 0;
            switch (face.Get())
            {
                case IwFace brepFace:
                    // The faceuse whose normal points outward is taken, so loop orientations read
                    // as outer or inner from outside the solid.
                    var faceuse = brepFace.SurfaceNormalIsOutward() ? brepFace.UpwardFaceuse : brepFace.UpwardFaceuse.OtherFaceuse;

                    foreach (var loopuse in faceuse.EnumerateLoopuses())
                    {
                        if (loopuse.Orientation == IwOrientationType.SameOrientation)
                        {
                            yield return currentLoop;
                        }

                        currentLoop++;
                    }

                    // Loop indices are counted over all loops of the faceuse, matching the order
                    // of EnumerateUpwardCoEdgesDividedIntoLoops only if both walk loops in the
                    // same order.
                    yield break;
                case IwPolyFace polyface:
                    foreach (var loop in polyface.EnumerateLoops())
                    {
                        if (loop.Orientation == IwOrientationType.SameOrientation)
                        {
                            yield return currentLoop;
                        }

                        currentLoop++;
                    }
                    yield break;
                default:
                    yield break;
            }
        }

        /// <summary>
        /// Enumerates all edges in the outer loop of a given face.
        /// </summary>
        /// <param name="face">The face to analyze.</param>
        /// <returns>An enumerable of edges in the outer loop.</returns>
        public static IEnumerable<Edge> EnumerateOutsideLoopEdges(this Face face)
        {
            switch (face.Get())
            {
                case IwFace brepFace:
                    var faceuse = brepFace.SurfaceNormalIsOutward() ? brepFace.UpwardFaceuse : brepFace.UpwardFaceuse.OtherFaceuse;

                    foreach (var loopuse in faceuse.EnumerateLoopuses())
                    {
                        if (loopuse.Orientation == IwOrientationType.SameOrientation)
                        {
                            foreach (var edge in loopuse.EnumerateEdges())
                            {
                                yield return edge;
                            }
                            // Only the first outer loop is enumerated, even when a face reports
                            // more than one.
                            break;
                        }
                    }
                    yield break;
                case IwPolyFace polyface:
                    foreach (var loop in polyface.EnumerateLoops())
                    {
                        if (loop.Orientation == IwOrientationType.SameOrientation)
                        {
                            foreach (var edge in loop.EnumerateEdges())
                            {
                                yield return edge;
                            }
                            break;
                        }
                    }
                    yield break;
                default:
                    yield break;
            }
        }

        /// <summary>
        /// Gets the loop of edges of a given face at the specified loop index.
        /// </summary>
        /// <param name="face">The face to analyze.</param>
        /// <param name="loopIndex">The index of the loop.</param>
        /// <returns>An enumerable of edges in the loop.</returns>
        public static IEnumerable<Edge> GetFaceLoopByIndex(this Face face, int loopIndex)
        {
            var loopCount = 0;
            foreach (var loopcoedges in face.EnumerateUpwardCoEdgesDividedIntoLoops())
            {
                // An index past the last loop yields nothing rather than failing.
                if (loopCount++ == loopIndex)
                {
                    foreach (var coedge in loopcoedges)
                    {
                        yield return coedge.Edge;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Checks if a group of faces forms an opening or a hole.
        /// </summary>
        /// <param name="faceGroup">The group of faces to check.</param>
        /// <param name="refereceLeadFaces">Reference lead faces for comparison.</param>
        /// <param name="oppositeLeadFaces">Opposite lead faces for comparison.</param>
        /// <param name="owningFaces">Optional. Faces that may own the group of faces.</param>
        /// <param name="internalEdgesCache">Optional. A cache of internal edges for each face. This cache is particularly effective if the opening check is performed repeatedly on the same set of faces.
        /// The key of the dictionary is one of the faces of the <paramref name="faceGroup"/>, and the value is the list of the edges of the faces that are neighbors to the key face and are not part of the <paramref name="faceGroup"/>.
        /// This dictionary caches the enumeration process so that it is not necessary to iterate over the loops of the neighboring faces more than once. It means that the later call of this method does not have to iterate over a certain face's loop if this face's edges have already been calculated.</param>
        /// <returns>True if the group of faces forms an opening or a hole, otherwise false.</returns>
        public static bool IsOpeningOrHole(in IEnumerable<Face> faceGroup, in HashSet<Face> refereceLeadFaces, in HashSet<Face> oppositeLeadFaces, HashSet<Face>? owningFaces = null, Dictionary<Face, List<HashSet<Edge>>>? internalEdgesCache = null)
        {
            int adjacentLoops = 0;
            // The set collects every edge of each adjacent inner loop already counted, so the
            // other edges of the same loop are skipped and each loop adds to adjacentLoops only
            // once.
            using var commonEdges = ObjectPool.CheckoutHashSet<Edge>(faceGroup.Count(), out var commonEdgeCollection);
            var isRefFound = false;
            var isOppositeFound = false;
            Dictionary<Face, List<HashSet<Edge>>> faceToEdgeMapping = internalEdgesCache != null ? internalEdgesCache : new Dictionary<Face, List<HashSet<Edge>>>();
            foreach (var face in faceGroup)
            {
                foreach (var (adjacentFace, curEdge) in face.EnumerateAdjacentFacesWithEdges())
                {
                    // Edges shared between two faces of the group are inner to the group and say
                    // nothing about its boundary.
                    if (faceGroup.Contains(adjacentFace))
                    {
                        continue;
                    }

                    if (commonEdgeCollection.Contains(curEdge))
                    {
                        continue;
                    }

                    // Lead faces are checked before the loop cache, so edges on a lead face never
                    // add to adjacentLoops.
                    if (refereceLeadFaces != null && refereceLeadFaces.Contains(adjacentFace))
                    {
                        isRefFound = true;
                        owningFaces?.Add(adjacentFace);
                    }
                    else if (oppositeLeadFaces != null && oppositeLeadFaces.Contains(adjacentFace))
                    {
                        isOppositeFound = true;
                        owningFaces?.Add(adjacentFace);
                    }
                    else if (faceToEdgeMapping.TryGetValue(adjacentFace, out var edgeLoop))
                    {
                        for (int i = 0; i < edgeLoop.Count; i++)
                        {
                            if (edgeLoop[i].Contains(curEdge))
                            {
                                adjacentLoops++;
                                commonEdgeCollection.UnionWith(edgeLoop[i]);
                            }
                        }
                    }
                    else
                    {
                        // Outer loops are left out, so only inner loops (the rims of holes) are
                        // recorded for the adjacent face.
                        var outLoopIndices = EnumerateOutsideLoopIndices(adjacentFace).ToHashSet();
                        var curEdgeLoopsCollection = new List<HashSet<Edge>>();
                        var loopIndex = 0;
                        foreach (var adjacentFaceLoopEdges in adjacentFace.EnumerateUpwardCoEdgesDividedIntoLoops())
                        {
                            // The index goes up for every loop, skipped or not, so it stays in
                            // step with the indices from EnumerateOutsideLoopIndices.
                            if (outLoopIndices.Contains(loopIndex++))
                            {
                                continue;
                            }

                            var loopEdges = new HashSet<Edge>();
                            foreach (var faceLoopEdge in adjacentFaceLoopEdges)
                            {
                                loopEdges.Add(faceLoopEdge.Edge);
                            }

                            curEdgeLoopsCollection.Add(loopEdges);
                        }
                        faceToEdgeMapping.Add(adjacentFace, curEdgeLoopsCollection);
                        // This lookup finds the list just added, so the counting below always runs
                        // on the freshly built loops.
                        if (faceToEdgeMapping.TryGetValue(adjacentFace, out var edgeLoops))
                        {
                            for (int i = 0; i < edgeLoops.Count; i++)
                            {
                                if (edgeLoops[i].Contains(curEdge))
                                {
                                    adjacentLoops++;
                                    commonEdgeCollection.UnionWith(edgeLoops[i]);
                                }
                            }
                        }
                    }
                }
            }

            // The group counts as an opening when it touches more than one inner loop of
            // neighbouring faces, or when it reaches both a reference lead face and an opposite
            // lead face.
            var isHoleOrBlend = adjacentLoops > 1 || (isRefFound && isOppositeFound);

            return isHoleOrBlend;
        }

        /// <summary>
        /// Tags faces in given brep under given tag value.
        /// If given enumerable is not null, only faces with indexes given by it will be tagged.
        /// Indexes of faces are shifted by <paramref name="startIndex" />.
        /// </summary>
        public static void TagFaces(Brep brep, int startIndex = 0, IEnumerable<int>? facesToTag = null)
        {
            var currentIndex = startIndex;

            foreach (var face in brep.EnumerateFaces())
            {
                // Membership is tested on the index relative to startIndex, while the stored tag
                // is the shifted index; with startIndex 10, the third face is tagged 12 if
                // facesToTag holds 2.
                if (facesToTag == null || facesToTag.Contains(currentIndex - startIndex))
                {
                    face.Get().AddIntAttribute(AttributeIds.OpTrackFSPAttrId, currentIndex);
                }
                currentIndex++;
            }
        }

        /// <summary>
        /// Removes tags from all faces of a brep.
        /// </summary>
        public static void RemoveTags(Brep brep)
        {
            if (brep.IsEmpty())
            {
                return;
            }
            foreach (var face in brep.EnumerateFaces())
            {
                IwTaggedAttribute.RemoveAll(face.Get(), AttributeIds.OpTrackFSPAttrId);
            }
        }

        /// <summary>
        /// Maps tags of faces in a specified brep into indices of faces which they tag.
        /// </summary>
        public static void MapTagsToIndices(Brep brep, Dictionary<int, HashSet<int>> mapping)
        {
            if (brep.IsEmpty())
            {
                return;
            }
            // The index starts at -1 and is raised first, so the first face gets index 0 even when
            // it has no tags.
            int currentIndex = -1;
            foreach (var face in brep.EnumerateFaces())
            {
                currentIndex++;
                foreach (var tag in face.Get().IntsFromAttribute(AttributeIds.OpTrackFSPAttrId))
                {
                    // Negative values are not treated as tags and are ignored.
                    if (tag >= 0)
                    {
                        if (!mapping.TryGetValue(tag, out HashSet<int>? resultSet))
                        {
                            resultSet = new HashSet<int>();
                        }

                        resultSet.Add(currentIndex);
                        mapping[tag] = resultSet!;
                    }
                }
            }
        }

        public static void MapFacesToTags(Brep brep, Dictionary<int, HashSet<Face>> mapping, HashSet<Face> facesWithoutTags)
        {
            if (brep.IsEmpty())
            {
                return;
            }
            foreach (var face in brep.EnumerateFaces())
            {
                int tag = face.Get().IntFromAttribute(AttributeIds.OpTrackFSPAttrId);
                // A negative value marks a face with no tag.
                if (tag < 0)
                {
                    // Either output may be null; a null collection is just not filled.
                    facesWithoutTags?.Add(face);
                    continue;
                }
                if (mapping != null)
                {
                    if (!mapping.TryGetValue(tag, out HashSet<Face>? resultSet))
                    {
                        resultSet = new();
                    }

                    resultSet.Add(face);
                    mapping[tag] = resultSet!;
                }
            }
        }

        /// <summary>
        /// Returns point composed from sample values.
        /// </summary>
        public static IEnumerable<IwVector3d> GetSamplePoints(this Face face, IwSurface surface, int nbSamplePointsPerDimension = 15)
        {
            var domain = face.GetFaceDomain();
            var tol = face.GetTolerance();
            double uPar = 0;
            // The 1.0001 bound lets the last sample at 1 pass despite rounding in the step sum; 15
            // samples give steps of 1/14 and a 15 by 15 grid.
            while (uPar < 1.0001)
            {
                double vPar = 0;
                while (vPar < 1.0001)
                {
                    var point = surface.EvaluatePoint(domain.Evaluate(uPar, vPar));
                    // Points in the surface domain but outside the face boundary, for example in
                    // holes, are dropped.
                    if (face.IsPointOnFace(point, allowBoundary: true, tol))
                    {
                        yield return point;
                    }
                    // One sample per dimension divides by zero and the step becomes infinity,
                    // giving only the sample at 0; zero samples give a negative step, and the loop
                    // never ends.
                    vPar += 1d / (nbSamplePointsPerDimension - 1);
                }
                uPar += 1d / (nbSamplePointsPerDimension - 1);
            }
        }

        /// <summary>
        /// Returns point composed from sample values.
        /// </summary>
        public static IEnumerable<IwVector3d> GetSamplePoints(this Face face, int nbSamplePointsPerDimension = 15)
        {
            // The pooled surface is held until the sequence has been enumerated or disposed.
            using var _ = face.GetPooledSurface(true, out var surface);
            foreach (var point in GetSamplePoints(face, surface, nbSamplePointsPerDimension))
            {
                yield return point;
            }
        }

        private static bool IsAngleCorrectForChamfer(double angle, double minimalChamferAngleDegrees = 30,
            double maximalChamferAngleDegrees = 70) //Chamfers are usually in range of 30-70 so this parameter restricts for more precise angles for more acute angles it is mostly triangle geometry so it will most likely be straight
        {
            return DoubleCompare.GreaterOrEqual(angle, minimalChamferAngleDegrees) &&
                   DoubleCompare.LessOrEqual(angle, maximalChamferAngleDegrees);
        }


        /// <summary>
        /// Gets pseudo box (with current <paramref name="basis"/>) encompassing all provided LabeledBrep.
        /// </summary>
        public static IwPseudoBox? GetExtentsForLabeledBreps(IEnumerable<LabeledBrep> labeledBreps, IwBasis basis)
        {
            if (labeledBreps.IsNullOrEmpty())
            {
                return null;
            }

            var builder = new IwPseudoBoxBuilder(basis);
            foreach (var lbrep in labeledBreps)
            {
                // Each brep is cloned into world space first so every box is measured in the same
                // basis.
                var box = lbrep.Brep.GetTransformedClone(lbrep.Transformation).CalculatePseudoBox(true, false, false, basis);

                builder.AddBox(box);
            }

            return builder.ToPseudoBox();
        }

        /// <summary>
        /// Gets pseudo box (with current <paramref name="basis"/>) encompassing all provided InstancePath.
        /// </summary>
        public static async Task<IwPseudoBox?> GetExtentsForPaths(IEnumerable<InstancePath> paths, IwBasis basis)
        {
            if (paths.IsNullOrEmpty())
            {
                return null;
            }
            
            var lbreps = new List<LabeledBrep>();
            
            foreach (var path in paths)
            {
                lbreps.Add(await path.GetBrep());
            }
            
            return GetExtentsForLabeledBreps(lbreps, basis);
        }

        /// <summary>
        /// Gets pseudo box (with current <paramref name="basis"/>) encompassing all provided FullSubentPath (calculates box only for paths of Face type and other is ignored).
        /// </summary>
        public static async Task<IwPseudoBox?> GetExtentsForPaths(IEnumerable<FullSubentPath> paths, IwBasis basis)
        {
            if (paths.IsNullOrEmpty())
            {
                return null;
            }
            
            var builder = new IwPseudoBoxBuilder(basis: basis);
            
            // Only face paths are kept, grouped by instance so each brep is loaded once.
            var groupedPaths = paths.Where(fsp => fsp.SubentId.Type == SubentId.EType.Face)
                .GroupBy(
                    fsp => fsp.InstancePath, 
                    fsp => fsp.SubentId, 
                    (path, faceIds) => new { Path = path, FaceIds = faceIds.Select(sId => sId.Id).ToList() });
            foreach (var group in groupedPaths)
            {
                var brep = await group.Path.GetBrep();
                var transformation = brep.Transformation;
                // A zero scale cannot be inverted, so no box is returned for the whole set.
                if(DoubleCompare.Zero(transformation.Scale))
                {
                    return null;
                }
                // The face boxes are built in the brep's local space with a basis matching the
                // given one and then moved to world space.
                var localBasis = transformation.Invert().TransformBasis(basis); // invert scale and rotation to get basis in local space
                foreach (var face in brep.Brep.GetFaces(group.FaceIds))
                {
                    var box = face.CalculatePseudoBox(true, true, false, localBasis);
                    if (box != null)
                    {
                        builder.AddBox(box.Value.GetTransformed(transformation));
                    }
                }
            }
            
            return builder.ToPseudoBox();
        }

        /// <summary>
        /// Gets pseudo box (with current <paramref name="basis"/>) encompassing all provided products, represented by Obtevia.ModelKernel.QGuid.
        /// </summary>
        public static async Task<IwPseudoBox?> GetExtentsForProducts(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, IwBasis basis)
        {
            if(products.IsNullOrEmpty())
            {
                return null;
            }
            
            var lbreps = new List<LabeledBrep>();
            
            foreach(var product in products)
            {
                lbreps.AddRange(await product.GetLabeledBreps(true, model, scopeFilter));
            }
            
            return GetExtentsForLabeledBreps(lbreps, basis);
        }

        /// <summary>
        /// Gets the direction of the edge of the coedge BEFORE applying <see cref="coedge.Orientation"/>!
        /// </summary>
        public static IwVector3d GetCoedgeDirection(CoEdge coedge, double normalizedParameter = 0.5)
        {
            // The direction is that of the underlying edge curve, not corrected for the coedge
            // orientation.
            Span<IwVector3d> pointAndDerivative = stackalloc IwVector3d[2];
            coedge.Evaluate(normalizedParameter, 1, pointAndDerivative);
            return pointAndDerivative[1];
        }


        private static bool AreCommonEdgesCorrect(Face faceToCheck, List<Edge> firstGroup, List<Edge> secondGroup,
            double normalizedParameter = 0.5, double minimalAcceptedAngleDegrees = 165,
            double maximalAcceptedAngleDegrees = 195)  // I agree that we lost some precision but for the feature it is sufficient and we prevent false positives
        {
            for (var i = 0; i < firstGroup.Count; i++)
            {
                var edge = firstGroup[i];

                foreach (var firstCoEdge in edge.GetCoEdges(faceToCheck))
                {
                    var dir1 = GetCoedgeDirection(firstCoEdge, normalizedParameter);

                    for (var z = 0; z < secondGroup.Count; z++)
                    {
                        foreach (var secondCoEdge in secondGroup[z].GetCoEdges(faceToCheck))
                        {
                            var dir2 = GetCoedgeDirection(secondCoEdge, normalizedParameter);

                            // The angle is near 180 degrees when the two coedges on faceToCheck
                            // run in opposite directions.
                            var angle = dir1.Normalize().AngleBetweenInDegrees(dir2.Normalize());

                            if (angle.GreaterOrEqual(minimalAcceptedAngleDegrees) && angle.LessOrEqual(maximalAcceptedAngleDegrees))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private static bool AreAllEdgesTangent(List<Edge> edges)
        {
            for (int i = 0; i < edges.Count; i++)
            {
                if (edges[i].GetEdgeConvexity() != EConvexity.eTangent)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool AreAllAnglesInChamferRange(List<Edge> edges, double minimalChamferAngleDegrees = 30,
            double maximalChamferAngleDegrees = 70)
        {
            for (int i = 0; i < edges.Count; i++)
            {
                // A null angle becomes 0, which lies below any positive minimum, so such an edge
                // fails the chamfer test.
                if (!IsAngleCorrectForChamfer(GetAngleBetweenFaces(edges[i]) ?? default, minimalChamferAngleDegrees, maximalChamferAngleDegrees))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
