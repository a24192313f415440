/*
 * Builds a thickened solid from a boundary's brep by turning every face into an outward-moved part
 * and every non-seam edge lying on one or two faces into a vent side part. Moved and vent part
 * infos share one running index, are linked through face bounds and corner extensions, are
 * converted to part breps, and are merged with the original faces by an additive local-operation
 * diff. The caller's cancellation callback is awaited after each face and after each later stage,
 * and an empty brep is returned as soon as it reports true.
 */
using Teltazo.SolidsSharp.Brep;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public static partial class BoundaryUtils
    {
        /// <summary>
        /// Returns an empty brep on cancellation, when a vent surface comes back null, or when the
        /// diff yields null; otherwise it returns the diff with its local-op tags removed.
        /// </summary>
        public static async Task<Brep> ThickenBoundary(this Boundary boundary, double thickness, Func<Task<bool>> isCanceledWithYield)
        {
            var thickenBrep = boundary.Brep.GetRegularBrep();
            thickenBrep.ShrinkGeometry(null);

            var relationsCache = new SurfaceRelationsCache();
            var movedDiffInfos = new List<DiffPartInfo>();
            var ventDiffInfos = new List<DiffPartInfo>();
            Dictionary<IwEdge, Teltazo.SolidsSharp.Surface.IwSurface> edgeToSurface = new();
            var faces = thickenBrep.GetFaces();
            // Part ids start after the face count, so with 4 faces the moved parts take ids 4 to 7
            // and the first vent takes 8.
            int diffIdx = faces.Count;

            // Add face as moved
            foreach (var face in faces)
            {
                AddMovedFaceToDiff(face, diffIdx++, movedDiffInfos);
            }

            foreach (var movedInfo in movedDiffInfos)
            {
                var face = movedInfo.OriginalFace;

                List<FaceBoundById> faceBoundsForFace = new();

                foreach (var edge in face.EnumerateEdges())
                {
                    // Seam edges produce no vent.
                    if (edge.IsSeamEdge()) continue;

                    var adjacentFaces = edge.GetFaces();

                    // Boundary edge - apply new vent surface
                    Teltazo.SolidsSharp.Surface.IwSurface ventSurface = null;
                    bool ventOutward = true;

                    // An edge on exactly one face is an open boundary edge; the current diffIdx
                    // registered here becomes this vent's id.
                    if (adjacentFaces.Count == 1)
                    {
                        relationsCache.AddOriginalEdgeWithAdjacentSurface(edge, diffIdx);

                        // When the boundary maps the edge to a model surface, that surface is
                        // reused and its orientation decides the vent direction; otherwise a new
                        // vent surface is built from the edge and its face.
                        if (boundary.EdgeToBoundingMap.TryGetValue(edge, out var pair))
                        {
                            bool surfaceSwitchOrientation = false;
                            (ventSurface, surfaceSwitchOrientation) = await GeometryTable.FSPUtils.GetFaceSurface(pair.Fsp); // Switches are include in surface FSP
                            // The vent points outward when the stored outward flag is set and the
                            // surface is not switched; a switched surface inverts the
                            // sense.
                            ventOutward = pair.Outward != surfaceSwitchOrientation;
                        }
                        else
                        {
                            // Default case i.e. no adjacent model surface found, create a perp vent surface
                            ventSurface = VentSurfaceCreation.CreateVentSurface(edge, adjacentFaces[0], thickness, boundary.Tol);
                        }
                    }
                    else if (adjacentFaces.Count == 2)
                    {
                        // An interior edge is visited once from each of its two faces; the
                        // dictionary makes the second visit reuse the first surface, and only the
                        // first visit registers the edge in the cache, though each visit still
                        // adds its own vent part.
                        if (!edgeToSurface.TryGetValue(edge, out ventSurface))
                        {
                            ventSurface = VentSurfaceCreation.CreateVentSurface(edge, adjacentFaces[0], adjacentFaces[1], 0, thickness, boundary.Tol);
                            edgeToSurface[edge] = ventSurface;
                            relationsCache.AddOriginalEdgeWithAdjacentSurface(edge, diffIdx);
                        }
                    }
                    else
                    {
                        // Edges with zero or more than two faces get no vent.
                        continue;
                    }

                    if (ventSurface == null)
                    {
                        return Brep.Empty(); // Should not happen
                    }

                    // A vent part has no original face, is bounded on its negative-normal side by
                    // the moved face, and refers to that face's id.
                    var diffInfo = new DiffPartInfo(
                        diffIdx,
                        null,
                        ventSurface,
                        FaceType.Vent,
                        ventOutward ? FaceOrientation.SurfaceToVoid : FaceOrientation.SurfaceToNonVoid,
                        face.LocationFromBrep(),
                        MoveType.Unknown,
                        [new FaceBoundById(movedInfo.FaceId, SurfaceSide.NegativeNormal)],
                        [movedInfo.FaceId]
                    );

                    faceBoundsForFace.Add(new FaceBoundById(diffIdx, ventOutward ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal));

                    foreach (var point in new[] { edge.StartVertex.Point, edge.EndVertex.Point })
                    {
                        // Each edge end may need an extension where the vent meets the face; it is
                        // merged into both the vent and the moved part.
                        if (FindExtension(face, ventSurface, point, thickness, boundary.Tol) is { } extension)
                        {
                            diffInfo.AddAndCombineExtension(extension, boundary.Tol);
                            movedInfo.AddAndCombineExtension(extension, boundary.Tol);
                        }
                    }

                    ventDiffInfos.Add(diffInfo);

                    // diffIdx advances only after a vent is added, keeping ids contiguous.
                    diffIdx++;
                }

                // The collected bounds go both onto the face attribute and into the moved part
                // info.
                face.AddFaceboundsToAttribute(faceBoundsForFace);

                movedInfo.BoundedBy.AddRange(faceBoundsForFace);

                if (await isCanceledWithYield())
                {
                    return Brep.Empty();
                }
            }

            var parts = FaceOffset.ConvertDiffInfoToBreps(movedDiffInfos.Concat(ventDiffInfos), relationsCache, faces, thickness, boundary.Tol);

            if (await isCanceledWithYield())
            {
                return Brep.Empty();
            }

            var threshold = new ThickenFaceInfoUpdater();

            var diff = LocalOperationsBasis.GetDiff(
                parts,
                faces,
                relationsCache,
                DiffType.Add,
                parts.SelectMany(part => part.EnumerateFaces()).Concat(faces).All(face => face.Surface.IsPlane()),
                threshold,
                false);

            if (await isCanceledWithYield())
            {
                return Brep.Empty();
            }

            diff?.RemoveAllLocalOpTags();

            return diff ?? Brep.Empty();
        }

        static DiffPartInfo AddMovedFaceToDiff(IwFace face, int idx, List<DiffPartInfo> allDiffInfo)
        {
            // The face is tagged with its moved-part id before the diff runs.
            ThickenFaceOp.TagFaceBeforeOperation(face, face, idx);

            var movedInfo = new DiffPartInfo(
                idx,
                face,
                face.Surface,
                FaceType.Moved,
                face.OrientationFromBrep(),
                face.LocationFromBrep(),
                MoveType.Outward,
                [],
                [idx]
            );

            allDiffInfo.Add(movedInfo);

            return movedInfo;
        }

        /// <summary>
        /// Accepts only additive diffs and leaves face info unchanged.
        /// </summary>
        class ThickenFaceInfoUpdater : IFaceInfoUpdater
        {
            public ThickenFaceInfoUpdater() { }

            public bool FaceAgreesWithDiff(IwFace face, DiffType diffType, LocalOpFaceInfo faceInfo)
            {
                return diffType == DiffType.Add;
            }

            public bool IsDiffTypeAllowed(DiffType diffType)
            {
                return diffType == DiffType.Add;
            }

            public void UpdateFaceInfo(IwBrep protoDiff)
            {
            }
        }
    }
}
