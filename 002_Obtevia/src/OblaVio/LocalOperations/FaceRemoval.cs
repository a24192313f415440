/*
 * Removes selected faces from a solid and closes the gap they leave, for both IwBrep and
 * IwPolyBrep kernels. The public entry points record a replay, work on a copy, and first run
 * FastFeatureRemoval: it deletes whole features that sit inside an inner loop of a surviving face,
 * then strips that loop. Faces it cannot handle go to a diff path. PrepareData extends the removed
 * faces and their neighbours into surfaces, LocalOperationsBasis.GetDiff turns them into add and
 * subtract bodies, and ApplyDiff merges those into the copy. DirectRemoveFaces instead passes the
 * leftover faces to DirectLocalOperations.SetSurfaces with null surfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Utils;
using Obtevia;
using static Obtevia.QLog;
using System.Diagnostics;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.SurfaceExtensions;

namespace OblaVio.LocalOperations
{
    public static class FaceRemoval
    {
        /// <summary>
        /// Maps each Face to its position in the brep's face list before delegating. A face that is
        /// not in the brep gets index -1 from IndexOf, and that -1 is passed on unchanged.
        /// </summary>
        public static Brep RemoveFaces(this Brep brep, List<Face> facesToRemove, FaceRemovalType type)
        {
            var brepFaces = brep.GetFaces();
            var faceIndices = facesToRemove.Select(f => brepFaces.IndexOf(f)).ToList();

            return RemoveFaces(brep, faceIndices, type);
        }

        public static Brep RemoveFaces(this Brep brep, List<int> faceIndices, FaceRemovalType type)
        {
            // The replay captures the input brep, the requested indices and the type before
            // anything changes, so the recorded inputs match what the caller asked for.
            using var replay = ReplayFactory.MakeReplay(RemoveFacesReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as RemoveFacesReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                replay.OperatedFacesIndices = faceIndices;
                replay.Type = type;
            }

            // All later steps use this clone; the fast path below deletes faces from result in
            // place.
            var result = brep.Clone();
            
            // Asking for every face yields an empty brep with an empty index list.
            // RemoveFeaturesFast then fails CheckTopology on the empty brep and hands the empty
            // list back, so the empty brep is returned.
            if (faceIndices.Count == result.FacesCount())
            {
                result = Brep.Empty();
                faceIndices.Clear();
            }
            // Returns the indices still to be handled. If the topology check or Apply fails, this
            // is the input list unchanged. If fast removal succeeds, it is the requested faces
            // that were not fast-removed, numbered against the already modified brep.
            faceIndices = RemoveFeaturesFast(result, faceIndices);
            if (faceIndices.IsNullOrEmpty())
            {
                // The fast path edited result's topology in place, so cached data is cleared
                // before it is returned.
                result.ClearCache();
                replay?.SetResult(result);
                return result;
            }

            // The diff path needs IwBrep topology. A polygon brep is translated and its face
            // indices remapped, and a failed translation gives an empty brep. The modified clone
            // is passed as originalBrep, and a null result also becomes an empty brep.
            var res = result.Get() switch
            {
                IwBrep workingBrep => workingBrep.RemoveFaces(faceIndices, type, result) ?? Brep.Empty(),
                IwPolyBrep workingPoly => PolyToBrepTranslation.TranslateWithFaceIdentification(workingPoly, faceIndices)
                                              is var (workingBrep, workingFaceIndices)
                                              ? workingBrep.RemoveFaces(workingFaceIndices, type, result) ?? Brep.Empty()
                                              : Brep.Empty(),
                _ => Brep.Empty(),
            };

            replay?.SetResult(res);
            return res;
        }

        /// <summary>
        /// Builds only the Add diff for the given faces, the material that would fill the gap,
        /// without applying it to the brep. Polygon input is translated the same way as in
        /// RemoveFaces.
        /// </summary>
        public static Brep CreatePatchForFaces(this Brep brep, List<int> faceIndices)
        {
            var res = brep.Get() switch
            {
                IwBrep workingBrep => workingBrep.CreatePatch(faceIndices, brep) ?? Brep.Empty(),
                IwPolyBrep workingPoly => PolyToBrepTranslation.TranslateWithFaceIdentification(workingPoly, faceIndices)
                                              is var (workingBrep, workingFaceIndices)
                                              ? workingBrep.CreatePatch(workingFaceIndices, brep) ?? Brep.Empty()
                                              : Brep.Empty(),
                _ => Brep.Empty(),
            };

            brep.CopyNotification(res);
            return res;
        }

        /// <summary>
        /// The diff parts are built on a tagged copy, and the indices address that copy's faces.
        /// Non-helper infos whose surface extends become single-surface breps in diffParts, with
        /// their original edges recorded in surfaceRelations. HelperVent surfaces go only into
        /// surfaceRelations.
        /// </summary>
        private static void PrepareData(IwBrep workingBrep, List<int> faceIndices, out IwBrep brepCopy,
            out List<IwFace> facesToRemove, out List<IwBrep> diffParts, out SurfaceRelationsCache surfaceRelations)
        {
            brepCopy = LocalOperationsBasis.GetTaggedCopyForLocalOperations(workingBrep, false);
            var faces = brepCopy.GetFaces();
            facesToRemove = faceIndices.Select(i => faces[i]).ToList();

            var builder = new RemovalPartBuilder(facesToRemove);
            var diffPartInfos = DiffPartInfoConstruction.CalculateDiffPartInfos(brepCopy, builder);

            diffParts = new List<IwBrep>();
            surfaceRelations = new SurfaceRelationsCache();
            foreach (var diffPartInfo in diffPartInfos)
            {
                // RemovalPartBuilder labels faces only as Extended or Vent, so any other type is
                // logged and skipped.
                if (diffPartInfo.Type != FaceType.Extended && diffPartInfo.Type != FaceType.Vent && diffPartInfo.Type != FaceType.HelperVent)
                {
                    QLog.LogWarning()?.Message("There should only be extended or vent diff parts in RemoveFaces.");
                    continue;
                }

                // Vent and helper-vent surfaces are extended with a looser chord height (0.4) than
                // extended removed faces (0.2).
                double chordHeight = diffPartInfo.Type == FaceType.Vent || diffPartInfo.Type == FaceType.HelperVent ? 0.4 : 0.2;
                var extendedSurface = diffPartInfo.Surface.GetExtendedSurface(diffPartInfo.OriginalFace, diffPartInfo.Extensions, chordHeight, brepCopy.Tolerance);
                // A surface that cannot be extended drops that part silently; no diff part or edge
                // relation is recorded for it.
                if (extendedSurface == null)
                    continue;

                if (diffPartInfo.Type == FaceType.HelperVent)
                {
                    // Reads CausingIds[0] and CausingIds[1], so a helper-vent info must carry at
                    // least two causing ids.
                    surfaceRelations.AddHelperVentSurface(diffPartInfo.CausingIds[0], diffPartInfo.CausingIds[1], extendedSurface, diffPartInfo.FaceId);
                    continue;
                }

                var faceInfo = diffPartInfo.LocalOpFaceInfo;
                // Attributes are transferred only when the part comes from an existing face;
                // otherwise an empty list is used.
                var attributesToTransfer = diffPartInfo.OriginalFace == null
                    ? new List<IwAttribute>()
                    : diffPartInfo.OriginalFace.GetAttributesToTransferOnDiffPart();
                // The part is tagged with its LocalOpFaceInfo so the diff step can trace it back
                // to its source face.
                diffParts.Add(extendedSurface.WrapInBrepAndTagForLocalOp(faceInfo, attributesToTransfer, brepCopy.Tolerance));

                foreach (var originalEdge in diffPartInfo.OriginalEdges)
                {
                    surfaceRelations.AddOriginalEdgeWithAdjacentSurface(originalEdge, diffPartInfo.FaceId);
                }
            }
        }

        /// <summary>
        /// Updater for GetDiff that accepts exactly one DiffType and leaves face info untouched.
        /// FaceAgreesWithDiff returns true, so no face is ever rejected.
        /// </summary>
        public class RemoveFaceUpdater : IFaceInfoUpdater
        {
            private DiffType _allowedType;
            public RemoveFaceUpdater(DiffType allowedType)
            {
                this._allowedType = allowedType;
            }

            public bool IsDiffTypeAllowed(DiffType diffType)
            {
                return _allowedType == diffType;
            }

            public void UpdateFaceInfo(IwBrep protoDiff)
            {
            }

            public bool FaceAgreesWithDiff(IwFace face, DiffType diffType, LocalOpFaceInfo faceInfo)
            {
                return true;
            }
        }

        /// <summary>
        /// For all provided faces, determines which faces have to be included in the local operation to ensure a valid topological result.
        /// </summary>
        public static List<int> RemoveFeaturesFast(this Brep brep, List<int> facesToRemove)
        {
            // Order matters: CheckTopology guards the traversals that follow. Apply mutates the
            // brep, so GetNotRemovedFaces must come after it to number faces against the new
            // layout.
            var removal = new FastFeatureRemoval(brep, facesToRemove);
            if(!removal.CheckTopology())
                return facesToRemove;
            removal.FindOpeningsLoops();
            removal.FindAllFacesForFastRemoving();
            if(!removal.Apply())
                return facesToRemove;

            return removal.GetNotRemovedFaces();
        }

        /// <summary>
        /// Holds state shared across the calls. _facesToRemove is the requested face set;
        /// _loopsToRemove holds the opening loops, which are inner loops bordered only by faces
        /// being removed; _facesToFastRemove collects the faces of accepted features. Methods must
        /// run in the order RemoveFeaturesFast uses.
        /// </summary>
        private class FastFeatureRemoval
        {
            private Brep _brep;
            private HashSet<Face> _facesToRemove;
            private List<Face> _facesToFastRemove;
            private HashSet<Loop> _loopsToRemove;
            
            public FastFeatureRemoval(Brep brep, List<int> facesToRemove)
            {
                _brep = brep;
                _facesToRemove = brep.GetFaces(facesToRemove).ToHashSet();
                _facesToFastRemove = new List<Face>();
                _loopsToRemove = new HashSet<Loop>();
            }

            public List<int> GetNotRemovedFaces()
            {
                // Drops the fast-removed faces from the requested set, then numbers what is left
                // by enumerating the brep as it is now. For example, if five faces were requested
                // and three went in a feature, this gives the current indices of the other two.
                _facesToFastRemove.ForEach(face => _facesToRemove.Remove(face));
                var notRemovedIndices = new List<int>();
                foreach (var (face, index) in _brep.EnumerateFacesWithIndices())
                {
                    if (_facesToRemove.Contains(face))
                        notRemovedIndices.Add(index);
                }

                return notRemovedIndices;
            }

            /// <summary>
            /// The fast path only runs on a non-empty manifold solid forming a single component.
            /// </summary>
            public bool CheckTopology()
            {
                return !_brep.IsEmpty() && _brep.IsManifoldSolid() && _brep.IsOneConnectivityComponent();
            }

            /// <summary>
            /// Walks every coedge of each face being removed and looks at the loop on the other
            /// side. Such a loop is kept as an opening only if it is an inner loop and every face
            /// along its edges is either its own face or one being removed.
            /// </summary>
            public void FindOpeningsLoops()
            {
                foreach (var face in _facesToRemove)
                {
                    foreach (var coEdge in face.EnumerateUpwardCoEdges())
                    {
                        // The non-null assertion relies on CheckTopology having passed, since
                        // every coedge of a manifold solid has a radial partner.
                        var adjacentCoEdge = coEdge.Radial()!.Value;
                        if (!_loopsToRemove.Contains(adjacentCoEdge.Loop) && !adjacentCoEdge.Loop.IsOuterLoop() && CheckAdjacentFaces(adjacentCoEdge.Loop))
                            _loopsToRemove.Add(adjacentCoEdge.Loop);
                    }
                }
            }

            /// <summary>
            /// Floods across faces from each opening loop without crossing any edge of an opening.
            /// Example: a boss on a planar top face whose side and cap faces are both requested.
            /// The top face's inner loop is an opening; the flood goes from the side face to the
            /// cap; both are requested, so they form one feature.
            /// </summary>
            public void FindAllFacesForFastRemoving()
            {
                var loopBoundary = new HashSet<Edge>();
                var visitedFaces = new HashSet<Face>();
                using var stack = new QStack<Face>(_brep.FacesCount());
                using var _0 = ObjectPool.CheckoutHashSet<Loop>(_facesToRemove.Count, out var unwatedLoops);

                // All opening edges are walls at first, so a flood cannot leak past one opening
                // into the area of another.
                foreach (var loop in _loopsToRemove)
                {
                    foreach (var edge in loop.EnumerateEdges())
                        loopBoundary.Add(edge);
                }
                foreach (var loop in _loopsToRemove)
                {
                    if(unwatedLoops.Contains(loop))
                        continue;
                    foreach (var coEdge in loop.EnumerateCoEdges())
                    {
                        var adjacentFace = coEdge.Radial()!.Value.Face;
                        if (visitedFaces.Add(adjacentFace))
                            stack.Push(adjacentFace);
                    }

                    // A rejected loop's edges stop being walls, so later floods may cross them,
                    // and the loop is removed from the openings once iteration finishes.
                    if (!TryDetectOneFeature(stack, loopBoundary, visitedFaces))
                    { 
                        foreach (var edge in loop.EnumerateEdges())
                            loopBoundary.Remove(edge);
                        unwatedLoops.Add(loop);
                    }
                }

                foreach(var loop in unwatedLoops)
                    _loopsToRemove.Remove(loop);
                
                // Second pass from the face carrying each accepted loop. It adds faces only when
                // that face is itself requested; otherwise TryDetectOneFeature returns false at
                // once and nothing is added.
                foreach (var loop in _loopsToRemove)
                {
                    if (!visitedFaces.Add(loop.Face)) continue;
                    stack.Push(loop.Face);
                    TryDetectOneFeature(stack, loopBoundary, visitedFaces);
                }
            }
            
            /// <summary>
            /// Depth-first flood over faces pushed by the caller. Any face outside the requested
            /// set aborts the feature. The faces still on the stack and those collected so far are
            /// unmarked so that other loops can reach them again. Only a complete flood commits its
            /// faces.
            /// </summary>
            private bool TryDetectOneFeature(QStack<Face> stack, HashSet<Edge> loopBoundary, HashSet<Face> visitedFaces)
            {
                var facesInFeature = new HashSet<Face>();
                while (stack.TryPop(out var face))
                {
                    if (_facesToRemove.Contains(face))
                        facesInFeature.Add(face);
                    else
                    {
                        foreach (var adjacentFace in stack)
                            visitedFaces.Remove(adjacentFace);

                        foreach (var adjacentFace in facesInFeature)
                            visitedFaces.Remove(adjacentFace);
                        
                        stack.Clear();
                        return false;
                    }

                    // Spreads only across edges that are not opening walls, marking each face
                    // visited once.
                    foreach (var (adjacentFace, intersectedEdge) in face.EnumerateAdjacentFacesWithEdges())
                    {
                        if (!loopBoundary.Contains(intersectedEdge) && visitedFaces.Add(adjacentFace))
                            stack.Push(adjacentFace);
                    }
                }
                
                _facesToFastRemove.AddRange(facesInFeature);
                return true;
            }

            /// <summary>
            /// Refuses when no feature was found, when deleting the features would split the rest
            /// into pieces, or when closing an opening would make its host face cut another face.
            /// Faces are deleted before loops; DeleteLaminaLoops skips any loop whose face is
            /// already gone.
            /// </summary>
            public bool Apply()
            {
                if (_facesToFastRemove.IsNullOrEmpty() || DetectSplitComponents() || DetectSelfIntersections())
                    return false;
                
                DeleteFaces();
                DeleteLaminaLoops();
                return true;
            }

            /// <summary>
            /// Debug view: the whole brep in black, with the faces chosen for fast removal
            /// cross-hatched in red.
            /// </summary>
            public void Draw()
            {
                Gfx.Erase();
                Gfx.Black();
                _brep.Draw();
                Gfx.Red();
                _facesToFastRemove.ForEach(face => face.Draw(CurveDisplayType.SurfaceCrossHatch));
                Gfx.Show();
            }

            private bool DetectSplitComponents()
            {
                // Faces that will be deleted start as visited, so the flood can neither pass
                // through them nor count them as missing.
                var visitedFaces = _facesToFastRemove.ToHashSet();
                var start = _brep.EnumerateFaces().First(face => !visitedFaces.Contains(face));
                using var stack = new QStack<Face>(_brep.FacesCount());
                stack.Push(start);
                visitedFaces.Add(start);
                while (stack.TryPop(out var face))
                {
                    foreach (var adjacentFace in face.EnumerateAdjacentFaces(false))
                    {
                        if (visitedFaces.Add(adjacentFace))
                            stack.Push(adjacentFace);
                    }
                }

                // Example: 10 faces, 3 fast-removed; if the flood reaches only 6 of the other 7,
                // the count is 9, not 10, so the rest would split.
                return visitedFaces.Count != _brep.FacesCount();
            }
            
            /// <summary>
            /// Once an opening is closed, its host face spans the former hole. Every other face
            /// that is neither a neighbour of the host nor being deleted is tested against the host
            /// surface; the first hit aborts the fast path.
            /// </summary>
            private bool DetectSelfIntersections()
            {
                var intersectedFaces = new HashSet<Face>();
                var removingFaces = new HashSet<Face>();
                _facesToFastRemove.ForEach(face => removingFaces.Add(face));
                foreach (var loop in _loopsToRemove)
                {
                    intersectedFaces.Clear();
                    MarkIntersectedFaces(loop.Face, intersectedFaces);
                    var loopIntersectionDetector = new LoopIntersectionDetector(loop);
                    // A new detector per loop, so its cached surface and boundary curves belong to
                    // that loop's host face.
                    foreach (var face in _brep.EnumerateFaces())
                    {
                        if (intersectedFaces.Contains(face) || removingFaces.Contains(face))
                            continue;
                        if (loopIntersectionDetector.AreIntersected(face))
                            return true;
                    }
                }

                return false;
            }
            
            private void DeleteLaminaLoops()
            {
                foreach (var loop in _loopsToRemove)
                {
                    // Loops whose face is gone are skipped; the rest lose their edges and
                    // vertices, then the loop itself.
                    if (loop.Face.IsNull()) continue;
                    foreach (var edge in loop.EnumerateEdges())
                        DeleteEdge(_brep, edge);
                    foreach (var vertex in loop.EnumerateVertices())
                        DeleteVertex(_brep, vertex);
                    DeleteLoop(loop.Face, loop);
                }
            }

            private void DeleteFaces()
            {
                switch (_brep.Get())
                {
                    case IwBrep workingBrep:
                        workingBrep.DeleteFacesAndSurroundingWireEdgesVertices(_facesToFastRemove.Select(face => (IwFace)face).ToList(), true, true);
                        break;
                    case IwPolyBrep workingPoly:
                        workingPoly.DeletePolyFaces(_facesToFastRemove.Select(face => (IwPolyFace)face), false, true, true);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            /// <summary>
            /// Neighbours of the host face already touch it along shared edges, so they are left
            /// out of the intersection test.
            /// </summary>
            private static void MarkIntersectedFaces(Face face, HashSet<Face> intersectedFaces)
            {
                foreach (var adjacentFace in face.EnumerateAdjacentFaces(false))
                    intersectedFaces.Add(adjacentFace);
            }

            private bool CheckAdjacentFaces(Loop loop)
            {
                foreach (var edge in loop.EnumerateEdges())
                {
                    foreach (var adjacentFace in edge.EnumerateFaces())
                    {
                        // A face other than the loop's own face that is not requested means the
                        // loop still borders surviving geometry.
                        if (!adjacentFace.Equals(loop.Face) && !_facesToRemove.Contains(adjacentFace))
                            return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Tests whether the host face, trimmed only by its remaining loops, meets another
            /// face. The surface and boundary curves are computed on first use and reused for every
            /// face tested.
            /// </summary>
            private class LoopIntersectionDetector
            {
                private Face _face;
                private Loop _loop;
                private List<List<IGTopologyAnalysis.BoundaryCurve>>? _loops;

                private List<List<IGTopologyAnalysis.BoundaryCurve>> Loops
                {
                    get
                    {
                        if (_loops == null)
                        {
                            _loops = new List<List<IGTopologyAnalysis.BoundaryCurve>>();
                            foreach (var loop in _face.EnumerateLoops())
                            {
                                if (!loop.Equals(_loop))
                                    _loops.Add(IGTopologyAnalysis.GetLoop(loop));
                            }
                        }

                        return _loops;
                    }
                }

                private IwSurface? _surface;

                private IwSurface Surface
                {
                    get
                    {
                        if (_surface == null)
                            _surface = _face.GetSurface(true);
                        return _surface;
                    }
                }

                public LoopIntersectionDetector(Loop loop)
                {
                    _face = loop.Face;
                    _loop = loop;
                }

                public bool AreIntersected(Face otherFace)
                {
                    if (otherFace.IsPlanar())
                        return AreIntersectedWithPlane(otherFace);
                    return AreIntersectedWithLoop(otherFace);
                }

                /// <summary>
                /// Intersects each edge curve of the planar face with the host surface. Edges whose
                /// solutions are all overlaps (RangeOfValues) are ignored. Otherwise, with at most
                /// two loops on the host, any hit counts; with more, a solution counts only if its
                /// point lies inside the host bounded by the remaining loops.
                /// </summary>
                private bool AreIntersectedWithPlane(Face plane)
                {
                    using var _0 = ObjectPool.CheckoutList<IwSolution>(6, out var solutions);
                    foreach (var edge in plane.EnumerateEdges())
                    {
                        solutions.Clear();

                        var curve = edge.GetEdgeCurve();
                        Surface.GlobalCurveIntersect(_face.GetFaceDomain(), curve, edge.Interval, edge.Tolerance, solutions);
                        if (solutions.IsNullOrEmpty()) continue;
                        if (solutions.Any(solution => solution.m_eSolutionType != IwSolutionType.RangeOfValues))
                        {
                            if (_face.LoopsCount() > 2)
                            {
                                foreach (var solution in solutions)
                                {
                                    if (IGTopologyAnalysis.IsPointOnFace(curve.EvaluatePoint(solution.m_vStart[0]),
                                            Surface, Loops, _face.GetTolerance(), false))
                                    {
                                        return true;
                                    }
                                }
                            }
                            else return true;
                        }
                    }
                    return false;
                }
                
                private bool AreIntersectedWithLoop(Face otherFace)
                {
                    Span<bool> sameFaced = stackalloc bool[2] { true, true };
                    var result = new List<IwCurve>();
                    // Surface-surface intersection over both face domains, using the larger of the
                    // two face tolerances and a 20 degree angle tolerance. The midpoint of each
                    // resulting curve is then checked against the trimmed host face.
                    Surface.GlobalSurfaceIntersect(_face.GetFaceDomain(), otherFace.GetSurface(true),
                        otherFace.GetFaceDomain(), sameFaced, Math.Max(_face.GetTolerance(), otherFace.GetTolerance()),
                        IwMath.DegreesToRadians(20), result);

                    if (result.IsNullOrEmpty()) return false;
                    foreach (var curve in result)
                    {
                        if (IGTopologyAnalysis.IsPointOnFace(curve.MidPoint, Surface, Loops, _face.GetTolerance(), false))
                            return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Diff-part policy for face removal: requested faces become Extended and every other face
        /// considered becomes a Vent. The extension distance is the diagonal length of the combined
        /// bounding box of the requested faces. Every face gets the same causing ids, read from
        /// their local-op attributes.
        /// </summary>
        private class RemovalPartBuilder : IDiffPartBuilder
        {
            private List<IwFace> _facesToRemove;
            private double _extensionDist;
            private List<int> _causingIds;

            public RemovalPartBuilder(List<IwFace> facesToRemove)
            {
                _facesToRemove = facesToRemove;
                var builder = new IwExtent3dBuilder{};
                foreach (var face in facesToRemove)
                {
                    var extent = face.CalculateBoundingBox(true);
                    builder.AddExtent(in extent);
                }

                // No extent gives a distance of 0.
                var extent2 = builder.ToExtent(0);
                _extensionDist = extent2?.DiagonalVector.Length() ?? 0;
                _causingIds = facesToRemove.Select(f => f.LocalOpIdFromAttribute()).ToList();
            }

            public List<IwFace> GetAdjustedFaces()
            {
                return _facesToRemove;
            }

            public List<int> GetCausingIds(IwFace adjustedFace)
            {
                return _causingIds;
            }

            public double GetEdgeMoveDistanceForVent(IwEdge edge, IwFace face1, IwFace face2)
            {
                return 0;
            }

            public bool AreAllTargetsPlanar()
            {
                return false;
            }

            public (FaceType, MoveType) GetFaceTypeInfo(IwFace face)
            {
                if (_facesToRemove.Contains(face))
                    return (FaceType.Extended, MoveType.Unknown);
                return (FaceType.Vent, MoveType.Unknown);
            }

            public bool AddHelperExtensionFor(IwFace face)
            {
                return false;
            }

            public List<ExtensionsWithFaces> GlobalAdjustExtensions(List<ExtensionsWithFaces> extensions)
            {
                return extensions;
            }

            public bool IncludeAdjustedInDiff()
            {
                return false;
            }

            public bool AllowOpenEdges()
            {
                return false;
            }

            public bool AllowVents()
            {
                return true;
            }

            public int NumberOfSamplesFor(IwCurve curve, int defaultValue, IwFace adjustedFace)
            {
                return defaultValue;
            }

            public PointExtension? GetPointExtensionAlongCurve(IwEdge edge, IwVertex vertex, IwFace adjustedFace)
            {
                return null;
            }
        }

        private static Brep? RemoveFaces(this IwBrep workingBrep, List<int> faceIndices, FaceRemovalType type,
            Brep originalBrep)
        {
            NamedScope(QLogArea.SolidsExtensions, nameof(RemoveFaces));
            PrepareData(workingBrep, faceIndices, out var brepCopy, out var facesToRemove, out var diffParts, out var surfaceRelations);
            // Poly input is flagged so the diffs are applied back onto the polygon brep.
            bool onlyPolygons = originalBrep.Is<IwPolyBrep>();

            Brep? subtract = null;
            Brep? add = null;
            // All builds both diffs; OnlySubtractingFeatures computes only the Add diff;
            // OnlyAdditionFeatures computes only the Subtract diff. Under All, the subtract call
            // receives new IwBrep objects built from each part, while the add call receives
            // diffParts itself.
            switch (type)
            {
                case FaceRemovalType.All:
                    subtract = LocalOperationsBasis.GetDiff(diffParts.Select(b => new IwBrep(b)).ToList(), facesToRemove, surfaceRelations,
                        DiffType.Subtract, onlyPolygons, new RemoveFaceUpdater(DiffType.Subtract), false);
                    add = LocalOperationsBasis.GetDiff(diffParts, facesToRemove, surfaceRelations, DiffType.Add, onlyPolygons,
                        new RemoveFaceUpdater(DiffType.Add), false);
                    break;
                case FaceRemovalType.OnlySubtractingFeatures:
                    add = LocalOperationsBasis.GetDiff(diffParts, facesToRemove, surfaceRelations, DiffType.Add, onlyPolygons,
                        new RemoveFaceUpdater(DiffType.Add), false);
                    break;
                case FaceRemovalType.OnlyAdditionFeatures:
                    subtract = LocalOperationsBasis.GetDiff(diffParts, facesToRemove, surfaceRelations, DiffType.Subtract,
                        onlyPolygons, new RemoveFaceUpdater(DiffType.Subtract), false);
                    break;
            }

            bool hasSubtracts = subtract != null && !subtract.Value.IsEmpty();
            bool hasAdds = add != null && !add.Value.IsEmpty();

            // With no non-empty diff, the brep is returned as it came in, including any fast-path
            // deletions.
            if (!hasSubtracts && !hasAdds)
                return originalBrep;

            // Polygon input gets the diffs applied to a clone of the polygon brep; otherwise they
            // go onto the tagged copy made in PrepareData. Add is applied before Subtract, and a
            // null result from ApplyDiff skips the step after it.
            var result = (Brep?)(onlyPolygons ? originalBrep.Clone() : new Brep(brepCopy));

            if (hasAdds && result != null) {
                result = LocalOperationsBasis.ApplyDiff(result.Value, add!.Value, DiffType.Add, true);
            }

            if (hasSubtracts && result != null)
            {
                result = LocalOperationsBasis.ApplyDiff(result.Value, subtract!.Value, DiffType.Subtract, true);
            }

            return result;

        }

        private static Brep? CreatePatch(this IwBrep workingBrep, List<int> faceIndices, Brep originalBrep)
        {
            NamedScope(QLogArea.SolidsExtensions, nameof(CreatePatch));
            PrepareData(workingBrep, faceIndices, out var _, out var facesToRemove, out var diffParts, out var surfaceRelations);

            // Only the Add diff is computed, always with the polygon flag set to true.
            return LocalOperationsBasis.GetDiff(diffParts, facesToRemove, surfaceRelations, DiffType.Add, true, new RemoveFaceUpdater(DiffType.Add), false);
        }

        /// <summary>
        /// Same prelude as RemoveFaces, but on a DeepCopy. Leftover faces are not rebuilt from
        /// diffs: each is paired with a null surface for SetSurfaces, and a null result falls back
        /// to a clone of the input brep.
        /// </summary>
        public static Brep DirectRemoveFaces(this Brep brep, List<int> faceIndices, FaceRemovalType type)
        {
            using var replay = ReplayFactory.MakeReplay(RemoveFacesReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as RemoveFacesReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                replay.OperatedFacesIndices = faceIndices;
                replay.Type = type;
            }

            var result = brep.DeepCopy();
            // Removing every face leaves nothing, as in RemoveFaces.
            if (faceIndices.Count == result.FacesCount())
            {
                result = Brep.Empty();
                faceIndices = new List<int>();
            }
            faceIndices = RemoveFeaturesFast(result, faceIndices);
            if (faceIndices.IsNullOrEmpty())
            {
                result.ClearCache();
                replay?.SetResult(result);
                return result;
            }
            
            var faceSurfacePairs = new List<(Face, IwSurface?)>();
            var faces = result.GetFaces();
            foreach (var faceIndex in faceIndices)
                faceSurfacePairs.Add((faces[faceIndex], null));
            
            result = DirectLocalOperations.SetSurfaces(result, faceSurfacePairs, out _) ?? brep.Clone();
            
            replay?.SetResult(result);
            return result;
        }

        /// <summary>
        /// Removes a loop from its face through whichever kernel the face belongs to; other kernels
        /// throw.
        /// </summary>
        private static void DeleteLoop(this Face face, Loop loop)
        {
            switch (face.Get())
            {
                case IwFace workingFace:
                    workingFace.RemoveLoop((IwLoop)loop);
                    break;
                case IwPolyFace workingPoly:
                    workingPoly.PolyBrep.DeletePolyLoop((IwPolyLoop)loop, false, true, true);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// An Edge may wrap several kernel edges; each is unlinked from the edge list, or for
        /// polygons from the lamina wire.
        /// </summary>
        private static void DeleteEdge(this Brep brep, Edge edge)
        {
            switch (brep.Get())
            {
                case IwBrep workingBrep:
                    foreach (var iwEdge in edge.Get<IwEdge>())
                        workingBrep.RemoveFromEdgeListHead(iwEdge);
                    break;
                case IwPolyBrep workingPoly:
                    foreach (var iwEdge in edge.Get<IwPolyEdge>()) 
                        workingPoly.RemoveWireEdgeFromLamina(iwEdge);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Deletes a vertex through the brep's kernel; other kernels throw.
        /// </summary>
        private static void DeleteVertex(this Brep brep, Vertex vertex)
        {
            switch (brep.Get())
            {
                case IwBrep workingBrep:
                    workingBrep.DeleteVertex((IwVertex)vertex, false);
                    break;
                case IwPolyBrep workingPoly:
                    workingPoly.DeleteStandalonePolyVertex((IwPolyVertex)vertex);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Requires exactly two regions for IwBrep and one for IwPolyBrep, with a single shell in
        /// each region.
        /// </summary>
        private static bool IsOneConnectivityComponent(this Brep brep)
        {
            var result = brep.Get() switch
            {
                IwBrep workingBrep => workingBrep.RegionsCount() == 2
                                      && workingBrep.EnumerateRegions().All(region => region.ShellsCount() == 1),
                IwPolyBrep workingPoly => workingPoly.RegionsCount() == 1
                                          && workingPoly.EnumerateRegions().All(region => region.ShellsCount() == 1),
                _ => throw new NotImplementedException(),
            };

            return result;
        }
    }
}
