/*
 * Offsets chosen faces of a brep by given distances, either through a diff or by patching the brep
 * in place. In the diff path, a storage object supplies each face's offset to an
 * OffsetPartBuilder, which yields DiffPartInfos. OffsetPartsConstructor turns those infos into
 * small offset or extended surface breps, and a face-info updater tags moved faces Outward or
 * Inward by offset sign; the parts are then added to or subtracted from the brep. The
 * topology-preserving path swaps in offset surfaces, recomputes edge curves and vertex points from
 * surface intersections, applies them and validates the result. Poly breps are translated to
 * working breps first, and a replay records inputs and result when one is created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;
using OblaVio.SurfaceExtensions;
using Face = Teltazo.SolidsSharp.Brep.IwFace;

namespace OblaVio.LocalOperations
{
    public static partial class FaceOffset
    {
        /// <summary>
        /// Computes a new version of the brep with the faces enlarged by <paramref name="dist"/>.
        /// </summary>
        /// <param name="dist">The distance by which the faces are moved. Positive and negative are both allowed, zero is not.</param>
        /// <returns>The resulting brep. If the operation failed, it will be empty.</returns>
        public static async Task<Brep> OffsetFaces(this Brep brep, IList<OblaVio.BrepVariants.Face> facesToOffset, double dist, Func<Task<bool>> isCanceledWithYield)
        {
            // A distance that is zero within the brep tolerance returns the input brep itself, and
            // no replay is recorded.
            if (DoubleCompare.Zero(dist, brep.GetTolerance()))
            {
                return brep;
            }
            // Faces are taken in brep enumeration order, so a face's position in this list is the
            // index the index-based overload expects.
            var faces = brep.EnumerateFaces().Select(f => f.Get()).ToList();
            // Each selected face is mapped to its position in the enumeration; the face objects
            // are compared by the list's default equality.
            var faceIndices = facesToOffset.Select(f => f.Get()).Select(o => faces.IndexOf(o)).ToList();
            // Delegates with no options, so the index-based overload falls back to closed edges
            // and an internally tagged copy.
            return await brep.OffsetFaces(faceIndices, dist, isCanceledWithYield);
        }

        /// <summary>
        /// Computes a new version of the brep with the faces enlarged according to the given dictionary
        /// </summary>
        /// <returns>The resulting brep. If the operation failed, it will be empty.</returns>
        public static async Task<Brep> OffsetFaces(this Brep brep, Dictionary<int, double> faceIdToOffset, Func<Task<bool>> isCanceledWithYield, FaceOffsetOptions? optionsOpt = null)
        {
            // check parameters 
            faceIdToOffset = faceIdToOffset.Where(kv => !DoubleCompare.Zero(kv.Value, brep.GetTolerance())).ToDictionary(kv => kv.Key, kv => kv.Value);
            // In this dictionary path, LocalOpAttrsWereExternallyAttached is only written to the
            // replay; the private dictionary overload always works on a freshly tagged copy.
            var options = optionsOpt ?? new FaceOffsetOptions()
            {
                AllowOpenEdges = false,
                LocalOpAttrsWereExternallyAttached = false
            };

            // The cast with "as" yields null when no replay is made or when it is of another type;
            // every later replay access is guarded for that.
            using var replay = ReplayFactory.MakeReplay(FaceOffsetReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as FaceOffsetReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                // Values and Keys of the same unmodified Dictionary enumerate in matching order,
                // so Distances[i] belongs to OperatedFacesIndices[i].
                replay.Distances = faceIdToOffset.Values.ToList();
                replay.OperatedFacesIndices = faceIdToOffset.Keys.ToList();
                replay.AllowOpenEdges = options.AllowOpenEdges;
                replay.LocalOpAttrsWereExternallyAttached = options.LocalOpAttrsWereExternallyAttached;
            }

            Brep result;
            // A working brep is offset directly; a poly brep must first be translated, since the
            // offset machinery operates on IwBrep.
            if (brep.Get() is IwBrep workingBrep)
            {
                // The private overload returns null on cancellation or failure, which is turned
                // into an empty brep so callers always get a Brep.
                result = await workingBrep.OffsetFaces(faceIdToOffset, options, brep, isCanceledWithYield) ?? Brep.Empty();
            }
            else if (brep.Get() is IwPolyBrep polyBrep)
            {
                // The keys are captured in a list so each translated id can be matched back to its
                // source id by position.
                var allFaceIds = faceIdToOffset.Select(kv => kv.Key).ToList();
                (var translatedBrep, var translatedFaceIds) = PolyToBrepTranslation.TranslateWithFaceIdentification(polyBrep, allFaceIds);
                var translatedFaceIdToOffset = new Dictionary<int, double>();
                for (int i = 0; i < translatedFaceIds.Count; i++)
                {
                    // Example: allFaceIds [4, 7] translated to [10, 2] gives {10: offset of 4, 2:
                    // offset of 7}.
                    translatedFaceIdToOffset[translatedFaceIds[i]] = faceIdToOffset[allFaceIds[i]];
                }
                // The original brep is still passed along so the diff machinery can tell that the
                // input was a poly brep.
                result = await translatedBrep.OffsetFaces(translatedFaceIdToOffset, options, brep, isCanceledWithYield) ?? Brep.Empty();
            }
            else
            {
                // Any brep kind other than working or poly brep cannot be offset and yields an
                // empty result.
                result = Brep.Empty();
            }

            // The result is recorded even when it is empty, so a replay also captures failed runs.
            replay?.SetResult(result);
            return result;
        }

        /// <summary>
        /// Handles per-face distances: the offsets are keyed by face objects of a tagged copy and
        /// handed, with the part builder, parts constructor and face-info updater, to
        /// UpdateBrepViaDiffParts, which builds, combines and applies the diff and polls
        /// cancellation.
        /// </summary>
        private static async Task<Brep?> OffsetFaces(this IwBrep workingBrep, Dictionary<int, double> faceIdToOffset, FaceOffsetOptions options, Brep originalBrep, Func<Task<bool>> isCanceledWithYield)
        {
            var brepCopy = workingBrep.GetTaggedCopyForLocalOperations(true);
            // Dictionary keys are indices into this face list of the copy, so they must be valid
            // positions there.
            var faces = brepCopy.GetFaces();

            // create diff
            var offsetStorage = new DistinctOffsetsStorage(faceIdToOffset.ToDictionary(kv => faces[kv.Key], kv => kv.Value));
            // Builder and constructor share the same storage, so the faces treated as Moved during
            // part building are exactly those the constructor offsets.
            var partBuilder = new OffsetPartBuilder(offsetStorage, options.AllowOpenEdges);
            var partConstructor = new OffsetPartsConstructor(offsetStorage);
            // The updater keeps the integer ids, since it matches faces through the FaceId stored
            // in their local-op face info.
            var faceInfoUpdater = new OffsetFaceInfoUpdater(faceIdToOffset);
            // The diff update is awaited so that callers on a single-threaded synchronization
            // context are not blocked.
            return await LocalOperationsBasis.UpdateBrepViaDiffParts(brepCopy, partBuilder, partConstructor, faceInfoUpdater, originalBrep, isCanceledWithYield);
        }

        /// <summary>
        /// Computes a new version of the brep with the faces enlarged by <paramref name="dist"/>.
        /// </summary>
        /// <param name="dist">The distance by which the faces are moved. Positive and negative are both allowed, zero is not.</param>
        /// <returns>The resulting brep. If the operation failed, it will be empty.</returns>
        public static async Task<Brep> OffsetFaces(this Brep brep, List<int> faceIndices, double dist, Func<Task<bool>> isCanceledWithYield, FaceOffsetOptions? optionsOpt = null)
        {
            // Same zero-distance guard as the other overloads: the input brep is returned and no
            // replay is made.
            if (DoubleCompare.Zero(dist, brep.GetTolerance()))
            {
                return brep;
            }

            var options = optionsOpt ?? new FaceOffsetOptions()
            {
                AllowOpenEdges = false,
                LocalOpAttrsWereExternallyAttached = false
            };

            using var replay = ReplayFactory.MakeReplay(FaceOffsetReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as FaceOffsetReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                // One shared distance is repeated per face so the replay has the same shape as in
                // the per-face overload.
                replay.Distances = faceIndices.Select(id => dist).ToList();
                replay.OperatedFacesIndices = faceIndices;
                replay.AllowOpenEdges = options.AllowOpenEdges;
                replay.LocalOpAttrsWereExternallyAttached = options.LocalOpAttrsWereExternallyAttached;
            }

            Brep result;
            if (brep.Get() is IwBrep workingBrep)
            {
                // A null result (cancellation, empty diff) becomes an empty brep.
                result = await workingBrep.OffsetFaces(faceIndices, dist, options, brep, isCanceledWithYield) ?? Brep.Empty();
            }
            else if (brep.Get() is IwPolyBrep polyBrep)
            {
                (var translatedBrep, var translatedFaceIds) = PolyToBrepTranslation.TranslateWithFaceIdentification(polyBrep, faceIndices);
                // The translated ids replace the input indices; the shared distance is unchanged.
                result = await translatedBrep.OffsetFaces(translatedFaceIds, dist, options, brep, isCanceledWithYield) ?? Brep.Empty();
            }
            else
            {
                result = Brep.Empty();
            }

            replay?.SetResult(result);
            return result;
        }

        /// <summary>
        /// Equal-distance diff path: build part infos, construct offset parts, combine them into a
        /// diff, then apply it as an addition or subtraction. Cancellation is polled between the
        /// expensive stages and a cancel returns null.
        /// </summary>
        private static async Task<Brep?> OffsetFaces(this IwBrep workingBrep, List<int> faceIndices, double dist, FaceOffsetOptions options, Brep originalBrep, Func<Task<bool>> isCanceledWithYield)
        {
            // Guards again with the working brep's own tolerance; on zero the original brep
            // wrapper is returned rather than null.
            if (DoubleCompare.Zero(dist, workingBrep.Tolerance))
            {
                return originalBrep;
            }
            var allowOpenEdges = options.AllowOpenEdges;

            // When local-op attributes were attached by the caller, the working brep itself is
            // used instead of a tagged copy.
            var brepCopy = options.LocalOpAttrsWereExternallyAttached ? workingBrep : workingBrep.GetTaggedCopyForLocalOperations(false);
            var faces = brepCopy.GetFaces();
            // Indices are resolved against the faces of the brep actually operated on, so the tags
            // on these faces match the parts built from it.
            var facesToOffset = faceIndices.Select(i => faces[i]).ToList();

            // create diff
            var offsetStorage = new EqualOffsetsStorage(facesToOffset, dist);
            // AllowOpenEdges is forwarded so the builder may produce parts for a brep that is not
            // closed.
            var partBuilder = new OffsetPartBuilder(offsetStorage, options.AllowOpenEdges);

            // One cache is shared by part-info calculation, part construction and GetDiff; the
            // constructor adds helper vent surfaces and original edge and vertex relations to it,
            // so the same instance must flow through all stages.
            var surfaceRelations = new SurfaceRelationsCache();
            var partInfos = DiffPartInfoConstruction.CalculateDiffPartInfos(brepCopy, partBuilder, surfaceRelations);
            // Cancellation is checked after each expensive stage; returning null lets the public
            // overload produce an empty brep.
            if (await isCanceledWithYield())
            {
                return null;
            }
            var partConstructor = new OffsetPartsConstructor(offsetStorage);
            // Parts are built with the copy's tolerance, which decides both zero offsets and
            // surface extension accuracy.
            var parts = partConstructor.ConstructDiffs(partInfos, surfaceRelations, brepCopy.Tolerance);
            if (await isCanceledWithYield())
            {
                return null;
            }

            // The sign picks the boolean: dist 0.5 gives Add (material grows), dist -0.5 gives
            // Subtract. The 1e-10 threshold is absolute; dist is already known to be nonzero
            // relative to the tolerance.
            var diffType = DoubleCompare.Positive(dist, 1e-10) ? DiffType.Add : DiffType.Subtract;
            // For poly brep input the diff keeps polybrep form and is later applied to a clone of
            // the original rather than to the translated copy.
            var keepPolybrep = originalBrep.Is<IwPolyBrep>();
            var faceInfoUpdater = new EqualOffsetFaceInfoUpdater(dist, faceIndices, diffType);
            // The face info updater restricts GetDiff to the single diff type chosen above.
            var diff = LocalOperationsBasis.GetDiff(parts, facesToOffset, surfaceRelations, diffType, keepPolybrep, faceInfoUpdater);

            // A missing or empty diff means no valid offset could be formed and is reported as
            // null.
            if (diff == null || diff.Value.IsEmpty())
            {
                return null;
            }
            if (await isCanceledWithYield())
            {
                return null;
            }

            //Single open faces are not watertight so the diff operation would fail
            if (faces.Count == 1 && allowOpenEdges)
            {
                diff?.RemoveAllLocalOpTags();
                return diff;
            }

            // The diff is applied to a clone of the poly brep original or to the working copy,
            // matching the form chosen for the diff.
            var result = keepPolybrep ? originalBrep.Clone() : new Brep(brepCopy);
            return LocalOperationsBasis.ApplyDiff(result, diff.Value, diffType, true);
        }

        /// <summary>
        /// Builds the offset parts for given part infos with one shared offset for the listed
        /// faces, without combining or applying them.
        /// </summary>
        public static List<IwBrep> ConvertDiffInfoToBreps(IEnumerable<DiffPartInfo> partInfos, SurfaceRelationsCache surfaceRelations, List<Face> faces, double offset, double tol)
        {
            var partConstructor = new OffsetPartsConstructor(new EqualOffsetsStorage(faces, offset));
            return partConstructor.ConstructDiffs(partInfos, surfaceRelations, tol);
        }

        /// <summary>
        /// Offsets faces while keeping edges, vertices and faces the same, only moving geometry.
        /// The out flag combines a pre-check on the input with the patch's own validation; the
        /// geometry is returned even when the flag is false.
        /// </summary>
        public static Brep OffsetFacesPreserveTopology(this Brep brep, IList<int> faceIndices, double dist, out bool isBrepCorrect, FaceOffsetOptions? optionsOpt = null)
        {
            if (DoubleCompare.Zero(dist, brep.GetTolerance()))
            {
                // A zero distance is trivially correct and returns the input unchanged.
                isBrepCorrect = true;
                return brep;
            }

            var options = optionsOpt ?? new FaceOffsetOptions()
            {
                AllowOpenEdges = false,
                LocalOpAttrsWereExternallyAttached = false
            };

            // Set before the branches so the flag is defined for brep kinds that match neither
            // branch, which return an empty brep.
            isBrepCorrect = true;
            // The pre-check runs on the unmodified input, since it inspects vertex valences and
            // adjacent faces around the selected faces.
            var topologyIsOk = brep.ValidateTopologyPreserveOffsetResult(faceIndices);
            var result = Brep.Empty();
            if (brep.Get() is IwBrep workingBrep)
            {
                result = (Brep)workingBrep.OffsetFacesPreserveTopology(faceIndices, dist, options, out isBrepCorrect);
                // Tags placed on the copy for the local operation are removed from the returned
                // brep.
                result.RemoveAllLocalOpTags();
            }
            else if (brep.Get() is IwPolyBrep polyBrep)
            {
                result = (Brep)polyBrep.OffsetFacesPreserveTopology(faceIndices, dist, out isBrepCorrect);
            }
            // The non-short-circuit & combines both results; e.g. patch succeeded (true) but
            // pre-check failed (false) gives false.
            isBrepCorrect = isBrepCorrect & topologyIsOk;
            return result;
        }

        /// <summary>
        /// Replaces the selected faces' surfaces by offset ones and recomputes the curves and
        /// points of the edges and vertices around them, without rebuilding topology. The patch
        /// steps must run in this order, since each fills dictionaries the next reads.
        /// </summary>
        public static IwBrep OffsetFacesPreserveTopology(this IwBrep brep, IList<int> faceIndices, double dist, FaceOffsetOptions options, out bool isBrepCorrect)
        {
            if (DoubleCompare.Zero(dist, brep.Tolerance))
            {
                isBrepCorrect = true;
                return brep;
            }
            // Non-manifold input is returned untouched and marked incorrect, since the patch
            // assumes each edge has a face across it.
            if (!brep.IsManifoldSolid())
            {
                isBrepCorrect = false;
                return brep;
            }
            isBrepCorrect = true;
            // With externally attached attributes the input itself is patched; otherwise a tagged
            // copy is patched and returned.
            var brepCopy = options.LocalOpAttrsWereExternallyAttached ? brep : brep.GetTaggedCopyForLocalOperations(false);
            var faces = brepCopy.GetFaces();
            var facesToOffset = faceIndices.Select(i => faces[i]).ToList();

            // create diff
            var offsetStorage = new EqualOffsetsStorage(facesToOffset, dist);
            var partBuilder = new OffsetPartBuilder(offsetStorage, options.AllowOpenEdges);

            var surfaceRelations = new SurfaceRelationsCache();
            // Part infos give, per face, whether it is moved, extended or a vent, and the
            // extensions needed to reach neighbours.
            var partInfos = DiffPartInfoConstruction.CalculateDiffPartInfos(brepCopy, partBuilder, surfaceRelations);

            var patch = new PreserveTopologyPatch(facesToOffset);

            // Vent positions make the flag false but the patch still proceeds, so a geometry is
            // always returned.
            isBrepCorrect = isBrepCorrect & patch.OffsetAndExtendSurfaces(partInfos, dist, surfaceRelations, brep.Tolerance);
            // Needs the offset surfaces from the previous step for every offset face and each of
            // its adjacent faces.
            patch.FindPossibleIntersections(surfaceRelations);
            // Fills in edges meeting the offset faces from outside that no intersection produced a
            // curve for.
            patch.ExtendCrossingEdges();
            // Resolves every edge that got several candidate curves into a single curve.
            patch.FindCorrectCurves();
            patch.UpdateVertices();
            // Writes the new surfaces, vertex points and edge curves into the brep.
            patch.Apply();

            // Cached data derived from the old geometry is cleared, then the geometry is shrunk to
            // the modified brep.
            brepCopy.ClearCache();
            brepCopy.ShrinkGeometry();

            // Validation is skipped when the flag is already false, since a false result cannot
            // become true.
            if (isBrepCorrect)
            {
                var validator = new PreserveTopologyValidator(brepCopy, patch.GetChangedEdges(), patch.GetChangedFaces());
                isBrepCorrect = isBrepCorrect & validator.Validate();
            }
            return brepCopy;
        }

        /// <summary>
        /// Gives every listed face the same distance; a repeated index simply overwrites the same
        /// entry.
        /// </summary>
        public static Brep DirectFaceOffset(this Brep brep, IList<int> faceIndices, double dist, out bool isBrepCorrect)
        {
            var offsets = new Dictionary<int, double>();
            foreach (var faceId in faceIndices)
            {
                offsets[faceId] = dist;
            }
            return brep.DirectFaceOffset(offsets, out isBrepCorrect);
        }

        public static Brep DirectFaceOffset(this Brep brep, Dictionary<int, double> faceIdToOffset, out bool isBrepCorrect, FaceOffsetOptions? optionsOpt = null)
        {
            var options = optionsOpt ?? new FaceOffsetOptions()
            {
                AllowOpenEdges = false,
                LocalOpAttrsWereExternallyAttached = false
            };

            // Collects each face with its replacement surface, so all surfaces are set in one
            // call.
            var faceOffsets = new List<(OblaVio.BrepVariants.Face, IwSurface)>();
            var faces = brep.GetFaces();
            foreach ((int faceId, double offset) in faceIdToOffset)
            {
                OblaVio.BrepVariants.Face face = faces[faceId];
                IwSurface surface = face.GetSurface(true);
                // Flips the sign when the surface normal points inward, so a positive offset
                // always moves the face outward; e.g. offset 2 on an inward-facing surface offsets
                // the surface by -2.
                double signedDist = face.SurfaceNormalIsOutward() ? offset : -offset;
                var surfaceOffsets = surface.OffsetSurface(signedDist, face.GetTolerance());
                if (surfaceOffsets.IsNullOrEmpty())
                {
                    // Any face whose surface has no offset aborts the whole operation before the
                    // brep is touched.
                    throw new InvalidOperationException($"surface : {surface} cannot be offseted to distance : {offset}");
                }
                // Only the first offset surface is used when the surface offset returns several.
                faceOffsets.Add((face, surfaceOffsets[0].OffsetSurface));
            }

            // The replay is made only after all surfaces were computed, so a thrown exception
            // leaves no replay.
            using var replay = ReplayFactory.MakeReplay(FaceOffsetReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as FaceOffsetReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                replay.Distances = faceIdToOffset.Values.ToList();
                replay.OperatedFacesIndices = faceIdToOffset.Keys.ToList();
                replay.AllowOpenEdges = options.AllowOpenEdges;
                replay.LocalOpAttrsWereExternallyAttached = options.LocalOpAttrsWereExternallyAttached;
            }

            // When SetSurfaces returns null the result is an unchanged clone of the input.
            var result = DirectLocalOperations.SetSurfaces(brep, faceOffsets, out isBrepCorrect) ?? brep.Clone();
            replay?.SetResult(result);
            return result;
        }

        // Check if all the edges of the vertices of the new faces remain unchanged
        private static bool ValidateTopologyPreserveOffsetResult(this Brep brep, IList<int> faceIndices)
        {
            // find all vertices of new faces with not planar valence
            HashSet<OblaVio.BrepVariants.Face> faces = new HashSet<OblaVio.BrepVariants.Face>(brep.GetFaces(faceIndices));
            // Returns false when a selected face has a vertex with more than three outgoing
            // coedges and some face at that vertex is not selected. Example: a vertex shared by
            // four faces with two of them selected fails; a vertex with three coedges is not
            // checked.
            foreach (var face in faces)
            {
                foreach (var vertex in face.EnumerateVertices())
                {
                    // all the edges of the vertex of the new face must remain unchanged after offset
                    // if not, we should rollback the operation
                    if (vertex.CountOutgoingCoEdges() > 3)
                    {
                        if (!vertex.EnumerateFaces().All(face => faces.Contains(face)))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Converts DiffPartInfos into single-surface breps tagged for the local operation: moved
        /// faces are offset, extended and vent faces are extended, and helper vents are stored in
        /// the relations cache instead of becoming parts.
        /// </summary>
        private class OffsetPartsConstructor : IDiffpartConstructor
        {
            private IFacesOffsetsStorage _facesToOffsets;

            public OffsetPartsConstructor(IFacesOffsetsStorage facesToOffsets)
            {
                _facesToOffsets = facesToOffsets;
            }

            public List<IwBrep> ConstructDiffs(IEnumerable<DiffPartInfo> partInfos, SurfaceRelationsCache surfaceRelations, double tol)
            {
                var parts = new List<IwBrep>();
                foreach (var part in partInfos)
                {
                    switch (part.Type)
                    {
                        case FaceType.Moved:
                        {
                            // A face without an offset gets zero from DistinctOffsetsStorage and
                            // is skipped, so no part is made for it.
                            var offset = _facesToOffsets.GetOffset(part.OriginalFace);
                            if (DoubleCompare.Zero(offset, tol))
                            {
                                continue;
                            }
                            // Reversed parts use the negated offset so the surface moves in the
                            // same physical direction as an unreversed face.
                            var signedOffset = part.Orientation == FaceOrientation.Unchanged ? offset : -offset;
                            // The 0.2 factor is the extension size for moved surfaces; each
                            // surface in the result that is not null becomes its own part.
                            var offsetsInfo = part.Surface.OffsetAndExtendSurface(signedOffset, part.Extensions, 0.2, tol);
                            foreach (var info in offsetsInfo)
                            {
                                if (info.OffsetSurface == null)
                                {
                                    continue;
                                }
                                // The part's face info is copied with only the NormalFlipped flag
                                // set from the offset result.
                                var faceInfoToAdjust = new LocalOpFaceInfo(part.LocalOpFaceInfo, null, null, null, null, null, info.NormalFlipped, null, null);
                                parts.Add(info.OffsetSurface.WrapInBrepAndTagForLocalOp(faceInfoToAdjust, part.OriginalFace.GetAttributesToTransferOnDiffPart(), tol));
                            }
                            break;
                        }
                        case FaceType.Extended:
                        case FaceType.Vent:
                        case FaceType.HelperVent:
                        {
                            // Vent and helper vent surfaces are extended twice as far (0.4) as
                            // plain extended faces (0.2).
                            var extendFactor = part.Type == FaceType.Vent || part.Type == FaceType.HelperVent ? 0.4 : 0.2;
                            var extendedSurface = part.Surface.GetExtendedSurface(part.OriginalFace, part.Extensions, extendFactor, tol);
                            if (extendedSurface is null)
                            {
                                continue;
                            }
                            // A helper vent is stored under its two causing ids for later
                            // intersection lookups and is not added as a part.
                            if (part.Type == FaceType.HelperVent)
                            {
                                surfaceRelations.AddHelperVentSurface(part.CausingIds[0], part.CausingIds[1], extendedSurface, part.FaceId);
                            }
                            else
                            {
                                var faceInfoToAdjust = part.LocalOpFaceInfo;
                                // Vent parts may have no original face, in which case no
                                // attributes are carried over.
                                var attrs = part.OriginalFace == null ? new List<IwAttribute>() : part.OriginalFace.GetAttributesToTransferOnDiffPart();
                                parts.Add(extendedSurface.WrapInBrepAndTagForLocalOp(faceInfoToAdjust, attrs, tol));
                                // Original edges and vertices are linked to this part's face id in
                                // the cache, so later stages can relate them to the new surface.
                                foreach (var edge in part.OriginalEdges)
                                {
                                    surfaceRelations.AddOriginalEdgeWithAdjacentSurface(edge, part.FaceId);
                                }
                                foreach (var vertex in part.OriginalVertices)
                                {
                                    surfaceRelations.AddOriginalVertexWithAdjacentSurface(vertex, part.FaceId);
                                }
                            }
                            break;
                        }
                    }
                }
                return parts;
            }
        }

        /// <summary>
        /// Performs an operation of surface offset with intersection curves recalculation instead of an expensive brep modification.
        /// Save graph of intersections in IGraph. For each edge save its new curve or set of curves which could be its new intersection curve,
        /// this set is not empty when the edge has at least 3 different intersection curves which form a simple cycle.
        /// At the end the algorithm finds correct curves for all edges if such curves exist.
        /// When the correct intersection curve was calculated for one edge it is considered to be correct for all edges in this cycle
        /// </summary>
        private partial class PreserveTopologyPatch
        {
            /// <summary>
            /// New positions for vertices, filled while candidate curves are resolved.
            /// </summary>
            private Dictionary<IwVertex, IwVector3d> _vertexDiff;
            /// <summary>
            /// Edges whose new curve is decided; an edge is never in both this and _possibleCurves,
            /// since it moves from there to here when resolved.
            /// </summary>
            private Dictionary<IwEdge, IwCurve> _edgeDiff;
            /// <summary>
            /// Replacement surface for each moved or extended face, keyed by the original face.
            /// </summary>
            private Dictionary<Face, IwSurface> _faceDiff;
            /// <summary>
            /// Candidate curves for edges whose surface intersection gave more than one curve.
            /// </summary>
            private Dictionary<IwEdge, List<IwCurve>> _possibleCurves;
            private List<Face> _facesToOffset;
            /// <summary>
            /// Starts as all vertices of the offset faces; a vertex is removed once its point is
            /// fixed through a UV match.
            /// </summary>
            private HashSet<IwVertex> _changeVertices;

            public PreserveTopologyPatch(List<Face> facesToOffset)
            {
                _facesToOffset = facesToOffset;
                _edgeDiff = new Dictionary<IwEdge, IwCurve>();
                _faceDiff = new Dictionary<Face, IwSurface>();
                _vertexDiff = new Dictionary<IwVertex, IwVector3d>();
                _possibleCurves = new Dictionary<IwEdge, List<IwCurve>>();
                _changeVertices = new HashSet<IwVertex>();
                // Every vertex of every selected face is collected; the HashSet drops vertices
                // shared between selected faces.
                foreach (var face in _facesToOffset)
                {
                    foreach (var vertex in face.EnumerateVertices())
                    {
                        _changeVertices.Add(vertex);
                    }
                }
            }

            /// <summary>
            /// Checks that the edge was changed by any offset operation
            /// </summary>
            public bool IsEdgeChanged(IwEdge edge)
            {
                // An edge counts as changed once it has a decided curve or a set of candidates.
                return _edgeDiff.ContainsKey(edge) || _possibleCurves.ContainsKey(edge);
            }

            /// <summary>
            /// Offsets all surfaces in diffParts and add surfaces on vent positions
            /// </summary>
            /// <param name="offsetDist">Offset distance</param>
            /// <param name="tol">Topology tolerance</param>
            /// <returns>Returns false if there is at least one vent position</returns>
            public bool OffsetAndExtendSurfaces(IEnumerable<DiffPartInfo> partInfos, double offsetDist, SurfaceRelationsCache surfaceRelations, double tol)
            {
                // Starts true and becomes false once any vent part is seen; other part types never
                // reset it.
                bool result = true;
                IwSurface offsetSurface;
                foreach (var part in partInfos)
                {
                    double offset, scaleFactor, extensionTol;
                    switch (part.Type)
                    {
                        case FaceType.Moved:
                            {
                                offset = part.Orientation == FaceOrientation.Unchanged ? offsetDist : -offsetDist;
                                // Only the first offset surface is kept, using the original face's
                                // tolerance.
                                offsetSurface = part.Surface.OffsetAndExtendSurface(offset, part.Extensions, 0.2, part.OriginalFace.Tolerance)[0].OffsetSurface;
                                break;
                            }
                        case FaceType.Extended:
                        case FaceType.HelperVent:
                            (scaleFactor, extensionTol) = part.Type == FaceType.HelperVent ? (0.4, tol) : (0.2, part.OriginalFace.Tolerance);
                            // Helper vents extend by 0.4 with the topology tolerance, extended
                            // faces by 0.2 with their own face tolerance.
                            offsetSurface = part.Surface.GetExtendedSurface(part.OriginalFace, part.Extensions, scaleFactor, extensionTol);
                            // A surface that cannot be extended is left out of the face diff.
                            if (offsetSurface == null)
                            {
                                continue;
                            }
                            if (part.Type == FaceType.HelperVent)
                            {
                                // Helper vents are stored in the cache keyed by their causing ids
                                // and are not added to the face diff.
                                surfaceRelations.AddHelperVentSurface(part.CausingIds[0], part.CausingIds[1], offsetSurface, part.FaceId);
                                continue;
                            }
                            break;
                        // Vents have no surface in this patch, which marks the result incorrect.
                        case FaceType.Vent:
                            result = false;
                            continue;
                        default:
                            continue;
                    }
                    // Keyed by the original face; FindPossibleIntersections later requires an
                    // entry for each offset face and each face adjacent to one.
                    _faceDiff[part.OriginalFace] = offsetSurface;
                }
                return result;
            }

            /// <summary>
            /// Saves an intersection graph
            /// </summary>
            public void FindPossibleIntersections(SurfaceRelationsCache surfaceRelations)
            {
                foreach (var face in _facesToOffset)
                {
                    foreach (var edge in face.EnumerateEdges())
                    {
                        // Each edge is handled once even when both of its faces are offset.
                        if (!_possibleCurves.ContainsKey(edge) && !_edgeDiff.ContainsKey(edge))
                        {
                            // The radial edgeuse belongs to the face on the other side of the
                            // edge.
                            var adjacentFace = edge.GetEdgeuseOfFace(face).Radial.Face;
                            var offsetSurface = _faceDiff[face];
                            // Throws KeyNotFoundException if the adjacent face got no surface in
                            // OffsetAndExtendSurfaces.
                            var adjacentOffsetSurface = _faceDiff[adjacentFace];
                            // degenerated case such as offset a cylinder's side surface
                            if (offsetSurface == adjacentOffsetSurface)
                            {
                                IwCurve curve = null;
                                if (face.Surface.IsClosed(face.Surface.NaturalUVDomain, IwSrfParamType.UDirection))
                                {
                                    offsetSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection,
                                        offsetSurface.NaturalUVDomain.Min.x, face.Tolerance, out curve);
                                }
                                if (face.Surface.IsClosed(face.Surface.NaturalUVDomain, IwSrfParamType.VDirection))
                                {
                                    offsetSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection,
                                        offsetSurface.NaturalUVDomain.Min.y, face.Tolerance, out curve);
                                }
                                // If the surface is closed in neither direction, curve stays null
                                // and that null is stored.
                                _edgeDiff[edge] = curve;
                            }
                            // edge lies between two offset surfaces
                            else
                            {
                                var faceId = face.LocalOpIdFromAttribute();
                                var adjacentFaceId = adjacentFace.LocalOpIdFromAttribute();
                                // Helper vent surfaces registered for this pair of faces, if any,
                                // replace the direct surface-surface intersection.
                                var intersectionWithHelperVentSurfaces = surfaceRelations.GetHelperVentSurfaces(faceId, adjacentFaceId);
                                List<IwCurve> curves;
                                // if not exist then edge lies between offset surface and his original surface
                                if (intersectionWithHelperVentSurfaces.IsNullOrEmpty())
                                {
                                    // Without helper vents the new curve comes from intersecting
                                    // the two new surfaces.
                                    curves = FindIntersectionSet(offsetSurface, adjacentOffsetSurface, face.Tolerance);
                                }
                                // edge lies between offset surface and his original surface and his helper vent surfaces
                                else
                                {
                                    curves = new List<IwCurve>();
                                    foreach ((var helperVentSurface, var helperFaceId) in intersectionWithHelperVentSurfaces)
                                    {
                                        // A helper vent is intersected with this face's offset
                                        // surface when the cache knows intersections between them,
                                        // otherwise with the adjacent face's surface; all
                                        // resulting curves are pooled.
                                        if (surfaceRelations.HasKnownIntersectionsFor(faceId, helperFaceId))
                                        {
                                            curves.AddRange(FindIntersectionSet(helperVentSurface, offsetSurface, face.Tolerance));
                                        }
                                        else
                                        {
                                            curves.AddRange(FindIntersectionSet(helperVentSurface, adjacentOffsetSurface, face.Tolerance));
                                        }
                                    }
                                }
                                // No intersection curve at all aborts the patch with an exception.
                                if (curves.IsNullOrEmpty())
                                {
                                    throw new InvalidOperationException($"surfaces: {offsetSurface} and {adjacentOffsetSurface} do not intersect");
                                }
                                // Exactly one curve decides the edge; more curves are kept as
                                // candidates for FindCorrectCurves.
                                if (curves.Count == 1)
                                {
                                    _edgeDiff[edge] = curves[0];
                                }
                                else
                                {
                                    _possibleCurves[edge] = curves;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Extends not changed edges
            /// </summary>
            public void ExtendCrossingEdges()
            {
                // For each edgeuse of a selected face, the radial's counter-clockwise edgeuse
                // gives an edge at the same vertex on a neighbouring face; untouched ones get an
                // unbounded copy of their curve so Apply can trim it to the moved vertices.
                foreach (var face in _facesToOffset)
                {
                    foreach (var edgeuse in face.EnumerateUpwardEdgeuses())
                    {
                        var edge = edgeuse.Radial.CCWEdgeuse.Edge;
                        if (!_edgeDiff.ContainsKey(edge) && !_possibleCurves.ContainsKey(edge))
                        {
                            _edgeDiff[edge] = edge.Curve.UnboundCopy();
                        }
                    }
                }
            }

            /// <summary>
            /// Find correct curves for edges in cycles saved in the intersection graph
            /// </summary>
            public void FindCorrectCurves()
            {
                // The marker records visited edges and is disposed in finally even when an
                // exception escapes.
                var visitedEdgesMarker = IwTopology.GetMarker();
                try
                {
                    // Stack is used to prevent deep recursive calls
                    Stack<IwEdge> helperEdges = new Stack<IwEdge>();
                    // Each pass starts a traversal from a decided, unvisited edge and spreads
                    // through adjacent changed edges until no candidates remain.
                    while (_possibleCurves.Count != 0)
                    {
                        // First throws InvalidOperationException if candidates remain but every
                        // decided edge was already visited.
                        var (edge, _) = _edgeDiff.First(x => !visitedEdgesMarker.IsMarked(x.Key));
                        helperEdges.Push(edge);
                        while (helperEdges.Count != 0)
                        {
                            edge = helperEdges.Pop();
                            // TryMark fails for edges already visited, so each edge is expanded
                            // once.
                            if (visitedEdgesMarker.TryMark(edge))
                            {
                                // Neighbours are resolved against this edge before they are
                                // popped, so every popped edge already has a curve in _edgeDiff.
                                foreach (var helperEdge in GetNotVisitedPossibleEdges(edge, edge.StartVertex, visitedEdgesMarker))
                                {
                                    helperEdges.Push(helperEdge);
                                    GetCorrectCurvesFor(edge, helperEdge, edge.StartVertex);
                                }
                                foreach (var helperEdge in GetNotVisitedPossibleEdges(edge, edge.EndVertex, visitedEdgesMarker))
                                {
                                    helperEdges.Push(helperEdge);
                                    GetCorrectCurvesFor(edge, helperEdge, edge.EndVertex);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    visitedEdgesMarker.Dispose();
                }
            }

            /// <summary>
            /// Apply all changes on edges and surfaces
            /// </summary>
            public void Apply()
            {
                // Surfaces are replaced first and their parameter-space curves dropped, since
                // those curves refer to the old surfaces.
                foreach (var (face, surface) in _faceDiff)
                {
                    face.Brep.ReplaceSurface(face, surface, false, null, false, false, true);
                    face.RemoveParameterSpaceCurves();
                }
                // Vertices are moved before edges because each edge's interval is computed from
                // its end vertex points.
                foreach (var (vertex, point) in _vertexDiff)
                {
                    vertex.Point = point;
                }
                foreach (var (edge, curve) in _edgeDiff)
                {
                    FaceOffset.RestoreParameterization(curve, edge);
                    edge.Replace3DCurve(curve);
                    var interval = CurveAnalysis.CurveAnalysis.GetCurveInterval(curve, edge.StartVertex.Point, edge.EndVertex.Point, edge.Tolerance, true);
                    // If no interval is found between the end points the edge keeps its old
                    // interval.
                    if (interval != null)
                    {
                        edge.Interval = interval.Value;
                    }
                    foreach (var edgeuse in edge.EnumerateEdgeuses())
                    {
                        // UV trim curves are cleared since they no longer match the new 3D curve
                        // or surfaces.
                        edgeuse.SetUVTrimCurvePointer(null);
                    }
                }
            }

            /// <summary>
            /// Draw curves and surfaces and vertexes by request
            /// </summary>
            public void Draw(bool drawSurfaces, bool drawCurves, bool drawVertexes)
            {
                // Debug drawing: old surfaces black and new green, old edges red with decided
                // curves cyan and candidates yellow, and each vertex with its new point.
                Gfx.Erase();
                if (drawSurfaces)
                {
                    foreach (var (face, surface) in _faceDiff)
                    {
                        Gfx.Black();
                        face.Surface.Draw();
                        Gfx.Green();
                        surface.Draw();
                    }
                }
                if (drawCurves)
                {
                    foreach (var (edge, newCurve) in _edgeDiff)
                    {
                        Gfx.Red();
                        edge.Draw();
                        Gfx.Cyan();
                        newCurve.Draw();
                    }
                    foreach (var (edge, curves) in _possibleCurves)
                    {
                        Gfx.Red();
                        edge.Draw();
                        Gfx.Yellow();
                        curves.ForEach(curve => curve.Draw());
                    }
                }
                if (drawVertexes)
                {
                    foreach (var (vertex, point) in _vertexDiff)
                    {
                        Gfx.ChangeCurrentColor();
                        vertex.Point.Draw();
                        point.Draw();
                    }
                }
                Gfx.Show();
            }

            /// <summary>
            /// Keys only include edges with a decided curve; unresolved candidate edges are
            /// excluded.
            /// </summary>
            public List<IwEdge> GetChangedEdges()
            {
                return _edgeDiff.Keys.ToList();
            }

            public List<Face> GetChangedFaces()
            {
                return _faceDiff.Keys.ToList();
            }

            /// <summary>
            /// Looks for all edges adjacent to the <paramref name="vertex"/>.
            /// </summary>
            private IEnumerable<IwEdge> GetNotVisitedPossibleEdges(IwEdge edge, IwVertex vertex, IwTopology.ITopologyMarker visitedEdgesMarker)
            {
                // Yields changed, unvisited edges at the vertex other than the given edge.
                foreach (var targetEdge in vertex.EnumerateEdges())
                {
                    if (edge != targetEdge && !visitedEdgesMarker.IsMarked(targetEdge) && IsEdgeChanged(targetEdge))
                    {
                        yield return targetEdge;
                    }
                }
            }

            /// <summary>
            /// The first argument is the already resolved edge, the second the edge to resolve; an
            /// edge already decided is left as it is.
            /// </summary>
            private void GetCorrectCurvesFor(IwEdge helperEdge, IwEdge targetEdge, IwVertex vertex)
            {
                if (_edgeDiff.ContainsKey(targetEdge))
                {
                    return;
                }
                IwCurve targetCurve;
                // A vertex already moved by an earlier match is used directly; otherwise its
                // position is found by comparing UV parameters.
                if (_vertexDiff.ContainsKey(vertex))
                {
                    // Get point of intersection with max selected tol and find closest curve to this point
                    targetCurve = FindClosestCurveByPoint(helperEdge, targetEdge, vertex);
                }
                else
                {
                    // Get p-surface by vertex dropping and find the closest curve to this p-point on p-surface
                    targetCurve = FindClosestCurveByUV(helperEdge, targetEdge, vertex);
                }
                // The chosen curve becomes final and the edge leaves the candidate set.
                _edgeDiff[targetEdge] = targetCurve;
                _possibleCurves.Remove(targetEdge);
            }

            /// <summary>
            /// Intersects the resolved edge's curve with each candidate of the adjacent edge,
            /// projects each hit to the new surface, and picks the candidate whose hit lies closest
            /// in UV to the vertex's projection on the old surface. Example: squared UV distances
            /// 0.01 and 0.2 choose the first candidate.
            /// </summary>
            private IwCurve FindClosestCurveByUV(IwEdge edge, IwEdge adjacentEdge, IwVertex vertex)
            {
                using var resC = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
                var curve = _edgeDiff[edge];
                List<(IwCurve curve, IwVector3d point, double distance)> foundCurves = new();
                // Only the first face of the resolved edge is used for both projections.
                var face = edge.EnumerateFaces().First();
                var surface = _faceDiff[face];
                var closestPoint = new IwVector3d();
                // The vertex's UV on the original surface is the reference for comparing
                // candidates.
                face.Surface.DropPoint(vertex.Point, out var uv, vertex.Tolerance);
                foreach (var otherCurve in _possibleCurves[adjacentEdge])
                {
                    solutions.Clear();
                    curve.GlobalCurveIntersect(curve.NaturalInterval, otherCurve, otherCurve.NaturalInterval, adjacentEdge.Tolerance, solutions);
                    if (!solutions.IsNullOrEmpty())
                    {
                        // m_vStart[0] is the parameter on the resolved curve; among several hits
                        // the one FindClosestPoint selects relative to the vertex point is used.
                        closestPoint = FindClosestPoint(vertex.Point, curve, solutions.Select(x => x.m_vStart[0]));
                        var distance = 0.0;

                        surface.DropPoint(closestPoint, out var uv2, vertex.Tolerance);
                        // Squared UV distance suffices for ordering, since only the smallest is
                        // needed.
                        distance = (uv2 - uv).LengthSquared();
                        foundCurves.Add((otherCurve, closestPoint, distance));
                    }
                }
                if (foundCurves.IsNullOrEmpty())
                {
                    // A candidate set with no curve meeting the resolved edge aborts with an
                    // exception.
                    throw new InvalidOperationException($"edge: {edge} and edge: {adjacentEdge} do not intersect");
                }
                (var resCurve, var point, _) = foundCurves.OrderBy(x => x.distance).First();
                // The vertex moves to the winning intersection point and leaves _changeVertices.
                _vertexDiff[vertex] = point;
                _changeVertices.Remove(vertex);
                return resCurve;
            }

            /// <summary>
            /// Returns every intersection curve of the two surfaces over their full domains with a
            /// 20 degree angle tolerance; the list may be empty.
            /// </summary>
            internal static List<IwCurve> FindIntersectionSet(IwSurface surface1, IwSurface surface2, double tol)
            {
                List<IwCurve> curves = new List<IwCurve>();
                Span<bool> useParameterTrimPoints = stackalloc bool[2] { true, true };
                surface1.GlobalSurfaceIntersect(surface1.NaturalUVDomain,
                                               surface2,
                                               surface2.NaturalUVDomain,
                                               useParameterTrimPoints,
                                               tol,
                                               IwMath.DegreesToRadians(20),
                                               curves);
                return curves;
            }
        }

        /// <summary>
        /// Checks the patched brep in three stages: changed edges must not cross other faces,
        /// changed faces' loop orientations must still hold, and their loops must still nest
        /// correctly; the first failure returns false.
        /// </summary>
        private class PreserveTopologyValidator
        {
            private List<IwEdge> _changedEdges;
            private List<Face> _changedFaces;

            private IwBrep _resultBrep;

            public PreserveTopologyValidator(IwBrep resultBrep, List<IwEdge> changedEdges, List<Face> changedFaces)
            {
                _resultBrep = resultBrep;
                _changedEdges = changedEdges;
                _changedFaces = changedFaces;
            }

            public bool Validate()
            {
                if (!CheckAbsenceOfSelfIntersections())
                {
                    return false;
                }
                if (!ValidateEdgeOrientations())
                {
                    return false;
                }
                if (!ValidateLoopsHierarchy())
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Each changed edge's curve is intersected with every face not touching its end
            /// vertices; any point or non-overlap solution is treated as a self-intersection, while
            /// RangeOfValues (an overlap) is tolerated.
            /// </summary>
            private bool CheckAbsenceOfSelfIntersections()
            {
                using var res = ObjectPool.CheckoutList<IwSolution>(6, out var solutions);
                using (var intersectedFaces = IwTopology.GetMarker())
                {
                    foreach (var edge in _changedEdges)
                    {
                        // The marker is reset per edge, since the excluded faces depend on that
                        // edge's end vertices.
                        intersectedFaces.Reset();
                        MarkIntersectedFaces(edge, intersectedFaces);
                        foreach (var face in _resultBrep.EnumerateFaces())
                        {
                            if (!intersectedFaces.IsMarked(face))
                            {
                                solutions.Clear();
                                face.Surface.GlobalCurveIntersect(face.UVDomain, edge.Curve, edge.Interval, edge.Tolerance, solutions);
                                if (!solutions.IsNullOrEmpty())
                                {
                                    if (solutions.Any(x => x.m_eSolutionType != IwSolutionType.RangeOfValues))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }

            }

            /// <summary>
            /// Recomputes each loop's orientation from the new geometry and fails on a mismatch
            /// with the stored orientation or an inconsistent result.
            /// </summary>
            private bool ValidateEdgeOrientations()
            {
                foreach (var face in _changedFaces)
                {
                    foreach (var loop in face.EnumerateLoops())
                    {
                        face.ComputeLoopOrientation(loop, out var loopOrientation, out var inconsistent);
                        if (loop.LoopOrientation != loopOrientation || inconsistent)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Check each face on loops intersections
            /// </summary>
            private bool ValidateLoopsHierarchy()
            {
                // For multi-loop faces the first loop is taken as outer; each other loop's sample
                // point must lie inside it, and every remaining loop's sample must lie on the face
                // bounded by the outer loop and loop i, so no loop falls inside another.
                foreach (var face in _changedFaces)
                {
                    if (face.LoopsCount() != 1)
                    {
                        var loops = IGTopologyAnalysis.GetLoops((OblaVio.BrepVariants.Face)face);
                        List<List<IGTopologyAnalysis.BoundaryCurve>> outerLoops = new List<List<IGTopologyAnalysis.BoundaryCurve>> { loops.First() };
                        // Each loop is sampled at the start of its first boundary curve.
                        var innerPoints = loops.Select(curves => curves[0].Curve.EvaluatePoint(curves[0].Interval.Min)).ToList();
                        // There is a problem when the loop's evaluate point is on another loop's curve
                        // Also there is a problem of the edge's vertexes are on another intersection curve
                        // Because the result is contradictory, a specialized method should be written to determine loops hierarchy concretely
                        for (int i = 1; i < loops.Count; i++)
                        {
                            if (!IGTopologyAnalysis.IsPointOnFace(innerPoints[i], face.Surface, outerLoops, face.Tolerance, false))
                            {
                                return false;
                            }
                            var loopBoundsNoId = new List<List<IGTopologyAnalysis.BoundaryCurve>> { loops[0], loops[i] };
                            for (int j = 1; j < loops.Count; j++)
                            {
                                if (j != i && !IGTopologyAnalysis.IsPointOnFace(innerPoints[j], face.Surface, loopBoundsNoId, face.Tolerance, false))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Marks every face at either end vertex of the edge, so meeting them there is not
            /// counted as crossing.
            /// </summary>
            private void MarkIntersectedFaces(IwEdge edge, IwTopology.ITopologyMarker intersectedFaces)
            {
                foreach (var face in edge.StartVertex.EnumerateFaces())
                {
                    intersectedFaces.Mark(face);
                }
                foreach (var face in edge.EndVertex.EnumerateFaces())
                {
                    intersectedFaces.Mark(face);
                }
            }
        }

        /// <summary>
        /// Stores a distance per face; a face without an entry reads as offset 0.
        /// </summary>
        private class DistinctOffsetsStorage : IFacesOffsetsStorage
        {
            private Dictionary<Face, double> _faceToOffsetDic;

            public DistinctOffsetsStorage(Dictionary<Face, double> faceToOffsetDic)
            {
                _faceToOffsetDic = faceToOffsetDic;
            }

            public double GetOffset(Face face)
            {
                if (!_faceToOffsetDic.TryGetValue(face, out var offset))
                {
                    return 0;
                }
                return offset;
            }

            public List<Face> GetFaces()
            {
                return _faceToOffsetDic.Keys.ToList();
            }

            public bool Contains(Face face)
            {
                return _faceToOffsetDic.ContainsKey(face);
            }
        }

        /// <summary>
        /// Stores one shared offset; GetOffset returns it for any face, listed or not, while
        /// Contains checks membership.
        /// </summary>
        private class EqualOffsetsStorage : IFacesOffsetsStorage
        {
            private List<Face> _faces;
            private double _offset;

            public EqualOffsetsStorage(List<Face> faces, double offset)
            {
                _faces = faces;
                _offset = offset;
            }

            public double GetOffset(Face face)
            {
                return _offset;
            }

            public List<Face> GetFaces()
            {
                return _faces;
            }

            public bool Contains(Face face)
            {
                return _faces.Contains(face);
            }
        }

        /// <summary>
        /// Marks moved faces Outward or Inward by the sign of their offset, looked up by the FaceId
        /// in the face info; faces without an entry are Unknown and agree with no diff type.
        /// </summary>
        private class OffsetFaceInfoUpdater : IFaceInfoUpdater
        {
            private Dictionary<int, double> _faceIdToOffset;

            public OffsetFaceInfoUpdater(Dictionary<int, double> faceIdToOffset)
            {
                _faceIdToOffset = faceIdToOffset;
            }

            public void UpdateFaceInfo(IwBrep protoDiff)
            {
                var faces = protoDiff.EnumerateFaces();
                foreach (var face in faces)
                {
                    foreach (var attr in face.EnumerateFaceInfos())
                    {
                        if (attr.FaceType == FaceType.Moved)
                        {
                            var moveType = MoveTypeFromSurfaceInfo(attr);
                            // Outward only agrees with Add and Inward only with Subtract, so the
                            // move type is set at most once per face info; Unknown sets nothing.
                            foreach (DiffType diffType in Enum.GetValues(typeof(DiffType)))
                            {
                                if (MoveTypeAgreesWithDiff(moveType, diffType))
                                {
                                    face.SetMoveTypeOnAttribute(moveType);
                                }
                            }

                        }
                    }
                }
            }

            public bool FaceAgreesWithDiff(Face face, DiffType diffType, LocalOpFaceInfo faceInfo)
            {
                var moveType = MoveTypeFromSurfaceInfo(faceInfo);
                return MoveTypeAgreesWithDiff(moveType, diffType);
            }

            public bool IsDiffTypeAllowed(DiffType diffType)
            {
                // Both diff types are allowed, since per-face distances may mix growing and
                // shrinking faces.
                return true;
            }

            private MoveType MoveTypeFromSurfaceInfo(LocalOpFaceInfo faceInfo)
            {
                if (!_faceIdToOffset.TryGetValue(faceInfo.FaceId, out var offset))
                {
                    return MoveType.Unknown;
                }
                // Positive offsets give Outward and all others Inward; zero offsets were removed
                // by the public overload.
                return DoubleCompare.Positive(offset, 1e-10) ? MoveType.Outward : MoveType.Inward;
            }

            private bool MoveTypeAgreesWithDiff(MoveType type, DiffType diffType)
            {
                return type == MoveType.Outward && diffType == DiffType.Add ||
                        type == MoveType.Inward && diffType == DiffType.Subtract;
            }
        }

        /// <summary>
        /// Like OffsetFaceInfoUpdater, but with one shared offset for a set of face indices and
        /// only one diff type allowed.
        /// </summary>
        private class EqualOffsetFaceInfoUpdater : IFaceInfoUpdater
        {
            private double _offset;
            private HashSet<int> _faceIndices;
            private DiffType _allowedDiffType;

            public EqualOffsetFaceInfoUpdater(double offset, IEnumerable<int> faceIndices, DiffType allowedDiffType)
            {
                _offset = offset;
                _faceIndices = faceIndices.ToHashSet();
                _allowedDiffType = allowedDiffType;
            }

            public void UpdateFaceInfo(IwBrep protoDiff)
            {
                var faces = protoDiff.EnumerateFaces();
                foreach (var face in faces)
                {
                    foreach (var attr in face.EnumerateFaceInfos())
                    {
                        if (attr.FaceType == FaceType.Moved)
                        {
                            var moveType = MoveTypeFromSurfaceInfo(attr);
                            foreach (DiffType diffType in Enum.GetValues(typeof(DiffType)))
                            {
                                if (MoveTypeAgreesWithDiff(moveType, diffType))
                                {
                                    face.SetMoveTypeOnAttribute(moveType);
                                }
                            }

                        }
                    }
                }
            }

            public bool FaceAgreesWithDiff(Face face, DiffType diffType, LocalOpFaceInfo faceInfo)
            {
                var moveType = MoveTypeFromSurfaceInfo(faceInfo);
                return MoveTypeAgreesWithDiff(moveType, diffType);
            }

            public bool IsDiffTypeAllowed(DiffType diffType)
            {
                // Only the type chosen from the distance's sign passes, so GetDiff uses Add or
                // Subtract but not both.
                return diffType == _allowedDiffType;
            }

            private MoveType MoveTypeFromSurfaceInfo(LocalOpFaceInfo faceInfo)
            {
                if (!_faceIndices.Contains(faceInfo.FaceId))
                {
                    return MoveType.Unknown;
                }
                return DoubleCompare.Positive(_offset, 1e-10) ? MoveType.Outward : MoveType.Inward;
            }

            private bool MoveTypeAgreesWithDiff(MoveType type, DiffType diffType)
            {
                return type == MoveType.Outward && diffType == DiffType.Add ||
                        type == MoveType.Inward && diffType == DiffType.Subtract;
            }
        }

        private partial class OffsetPartBuilder : IDiffPartBuilder
        {
            /// <summary>
            /// Storage shared with the parts constructor, deciding which faces move and by how
            /// much.
            /// </summary>
            private IFacesOffsetsStorage _facesOffsetsStorage;
            private bool _allowOpenEdges;

            public OffsetPartBuilder(IFacesOffsetsStorage facesOffsetsStorage, bool allowOpenEdges)
            {
                _facesOffsetsStorage = facesOffsetsStorage;
                _allowOpenEdges = allowOpenEdges;
            }

            public List<Face> GetAdjustedFaces()
            {
                return _facesOffsetsStorage.GetFaces();
            }

            public List<int> GetCausingIds(Face adjustedFace)
            {
                // The causing id of a face is its local-op id read from its attribute.
                return new List<int>() { adjustedFace.LocalOpIdFromAttribute() };
            }

            public double GetEdgeMoveDistanceForVent(IwEdge edge, Face face1, Face face2)
            {
                // The vent edge moves by the first face's offset; the second face's offset is not
                // consulted.
                return _facesOffsetsStorage.GetOffset(face1);
            }

            public bool AreAllTargetsPlanar()
            {
                // True only when every face to offset lies on a plane.
                return _facesOffsetsStorage.GetFaces().All(f =>
                {
                    return f.Surface is IwPlane;
                });
            }

            public (FaceType Type, MoveType MoveType) GetFaceTypeInfo(Face face)
            {
                // Faces outside the storage are Extended; a zero offset, such as an absent face in
                // DistinctOffsetsStorage, also gives Extended with Unknown move type. With
                // EqualOffsetsStorage an absent face stays Extended but gets a move type from the
                // shared sign.
                var faceType = _facesOffsetsStorage.Contains(face) ? FaceType.Moved : FaceType.Extended;
                var offset = _facesOffsetsStorage.GetOffset(face);
                if (DoubleCompare.Zero(offset, face.Tolerance))
                {
                    return (FaceType.Extended, MoveType.Unknown);
                }
                var moveType = DoubleCompare.Negative(offset, face.Tolerance) ? MoveType.Inward : MoveType.Outward;
                return (faceType, moveType);
            }

            /// <summary>
            /// Fixed answers: no helper extensions, extensions unchanged, adjusted faces included
            /// in the diff, vents allowed.
            /// </summary>
            public bool AddHelperExtensionFor(Face face)
            {
                return false;
            }

            public List<ExtensionsWithFaces> GlobalAdjustExtensions(List<ExtensionsWithFaces> extensions)
            {
                return extensions;
            }

            public bool IncludeAdjustedInDiff()
            {
                return true;
            }

            public bool AllowOpenEdges()
            {
                return _allowOpenEdges;
            }

            public bool AllowVents()
            {
                return true;
            }
            /// <summary>
            /// Constants for point extensions; MaxCurveExtensions caps the extension attempts in
            /// GetPointExtensionAlongCurve.
            /// </summary>
            public const int SamplesForPointExtensions = 15;
            public const int MaxCurveExtensions = 3;

            public int NumberOfSamplesFor(IwCurve curve, int defaultValue, Face adjustedFace)
            {
                // The exact type is compared, so only plain B-spline curves get more samples;
                // other types, subclasses included, use the default.
                if (curve.GetType() != typeof(IwBSplineCurve))
                {
                    return defaultValue;
                }
                var offset = _facesOffsetsStorage.GetOffset(adjustedFace);
                if (DoubleCompare.Zero(offset, adjustedFace.Tolerance))
                {
                    return defaultValue;
                }
                // Example: 4 natural knots, default 10, length 30, offset 0.5: knot-based 5*10+4 =
                // 54, length-based 30/0.5-1 = 59, so 59 samples. A negative offset makes the
                // length-based count negative and the knot-based count wins.
                int defaultSamples = (curve.NumberNaturalKnots + 1) * defaultValue + curve.NumberNaturalKnots;
                int extensionSamples = (int)(curve.ApproximateLength(defaultValue + 1) / offset) - 1;
                return Math.Max(defaultSamples, extensionSamples);
            }

            /// <summary>
            /// Extends the edge curve beyond the vertex step by step until an extension point or a
            /// curve is found; returns null for a face without a normal there, a zero offset, or no
            /// result after MaxCurveExtensions tries.
            /// </summary>
            public PointExtension? GetPointExtensionAlongCurve(IwEdge edge, IwVertex vertex, Face adjustedFace)
            {
                IwExtent1d curveInterval = edge.Interval;
                IwCurve edgeCurve = edge.Curve;
                var normal = adjustedFace.FaceNormalUsingAttributes(vertex.Point);
                if (normal == null)
                {
                    return null;
                }
                var offset = _facesOffsetsStorage.GetOffset(adjustedFace);
                if (DoubleCompare.Zero(offset, adjustedFace.Tolerance))
                {
                    return null;
                }
                bool reverse = !(edge.StartVertex == vertex ^ offset > 0);
                // Each try extends the already extended interval and curve further, so later tries
                // reach farther.
                for (int i = 0; i < MaxCurveExtensions; i++)
                {
                    // extend interval of curve
                    ExtendCurve(edge.StartVertex == vertex, ref curveInterval, ref edgeCurve, offset);
                    var pointExtension = GetPointExtension(curveInterval, edgeCurve, out var foundCurve);
                    // An extension that turns back from the moved face (the cap's circle round its seam) is none.
                    if (pointExtension != null && (pointExtension.Value.StartPoint - vertex.Point).Dot(normal.Value) <= 0.0)
                        return null;
                    // Stops as soon as an extension exists or a curve was found, even if that
                    // curve gave no extension.
                    if (pointExtension != null || foundCurve)
                    {
                        return pointExtension;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Common view of offsets per face used by the part builder and parts constructor.
        /// </summary>
        private interface IFacesOffsetsStorage
        {
            double GetOffset(Face face);

            List<Face> GetFaces();

            bool Contains(Face face);
        }
    }
}
