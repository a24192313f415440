/*
 * Replaces the underlying surfaces of chosen brep faces, then rebuilds the brep around the new
 * geometry. The public SetSurf records a replay and dispatches on the kernel brep it wraps. Plain
 * breps go straight to the private SetSurf, while poly breps are first translated and have their
 * face ids remapped. The private SetSurf works on a tagged copy and drops requests that would not
 * change any geometry. It then passes a SetSurfPartBuilder, a TweakPartsConstructor and a
 * FaceInfoUpdater, all built over the same per-face SurfaceInfo data, to UpdateBrepViaDiffParts.
 * DirectSetSurf skips that pipeline, and ExtendUntilIntersectionWithLine grows plane, sphere, cone
 * or B-spline surfaces until a line meets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using Surface = Teltazo.SolidsSharp.Surface.IwSurface;

namespace OblaVio.LocalOperations
{
    public static partial class SetSurface
    {
        /// <summary>
        /// Update the shared brep with new surfaces as replacements of the original surfaces.
        /// The surfaces are assigned to the faces of the shared brep with matching indices in faceIdToNewSurface.
        /// </summary>
        /// <param name="brep"></param>
        /// <param name="faceIdToNewSurface"></param>
        /// <param name="allowedMoveType"></param>
        /// <returns>The shared brep with the faces tweaked by the new surfaces</returns>
        public static Brep SetSurf(
            this Brep brep,
            Dictionary<int, IwSurface> faceIdToNewSurface,
            MoveType allowedMoveType = MoveType.Mixed)
        {
            // The replay exists only when the factory returns a TweakFacesReplay; otherwise replay
            // is null, and every recording step, including SetResult at the end, is skipped.
            using var replay = ReplayFactory.MakeReplay(TweakFacesReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as TweakFacesReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                // Keys and values are read from the same unmodified dictionary, so the index list
                // and the surface list line up position by position.
                replay.OperatedFacesIndices = faceIdToNewSurface.Select(item => item.Key).ToList();
                replay.Surfaces = faceIdToNewSurface.Select(item => item.Value).ToList();
            }

            Brep result;
            // An unrecognised brep kind yields an empty brep, and a null from the private SetSurf
            // is also turned into an empty brep.
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    // The wrapper brep is passed as originalBrep, so a request that changes
                    // nothing returns the caller's own brep instance.
                    result = iwBrep.SetSurf(faceIdToNewSurface, brep, allowedMoveType) ?? Brep.Empty();
                    break;
                case IwPolyBrep polyBrep:
                    // Fixing the requested ids in a list gives them an order; the loop below pairs
                    // translatedFaceIds[i] with polyFaceIds[i] purely by position.
                    var polyFaceIds = faceIdToNewSurface.Select(kv => kv.Key).ToList();
                    var (translatedBrep, translatedFaceIds) = PolyToBrepTranslation.TranslateWithFaceIdentification(polyBrep, polyFaceIds);
                    var translatedFaceIdToNewSurface = new Dictionary<int, IwSurface>();
                    for (int i = 0; i < translatedFaceIds.Count; i++)
                    {
                        translatedFaceIdToNewSurface[translatedFaceIds[i]] = faceIdToNewSurface[polyFaceIds[i]];
                    }

                    // The poly brep wrapper, not the translated brep, is passed as the original,
                    // so an all-coincident request still returns the input unchanged.
                    result = translatedBrep.SetSurf(translatedFaceIdToNewSurface, brep, allowedMoveType) ?? Brep.Empty();
                    break;
                default:
                    result = Brep.Empty();
                    break;
            }
            
            replay?.SetResult(result);
            return result;
        }

        /// <summary>
        /// Returns originalBrep when no requested surface differs from its face; otherwise it
        /// returns whatever UpdateBrepViaDiffParts produces, and callers map a null to an empty
        /// brep.
        /// </summary>
        private static Brep? SetSurf(
            this IwBrep workingBrep,
            Dictionary<int, IwSurface> faceIdToNewSurface,
            Brep originalBrep,
            MoveType allowedMoveType = MoveType.Mixed)
        {
            QLog.NamedScope(QLogArea.SolidsExtensions, nameof(SetSurface));

            // Use a copy of the brep to avoid changing the original faces
            var taggedBrep = workingBrep.GetTaggedCopyForLocalOperations(true);
            // Request keys are used directly as indices into this list, so an id outside the face
            // count throws.
            var faces = taggedBrep.GetFaces();

            // For example, a request {2: S, 5: T} where S matches face 2 within tolerance is
            // reduced to {5: T}.
            var filteredFaceToNewSurface = FilterOutCoincidences(faces, faceIdToNewSurface);

            // If there are no actual surface changes, return
            if (!filteredFaceToNewSurface.Any())
            {
                return originalBrep;
            }

            // Ids are turned into face objects of the tagged copy, so the builder and every later
            // step see the copy's faces and never the caller's.
            var partBuilder = new SetSurfPartBuilder(
                facesToNewSurfaces: filteredFaceToNewSurface.ToDictionary(kv => faces[kv.Key], kv => kv.Value),
                allowedMoveType: allowedMoveType);

            var relationsCache = new SurfaceRelationsCache(null);
            var partConstructor = new TweakPartsConstructor(partBuilder);

            partBuilder.GetAdjustedFaces();
            var faceInfoUpdater = partBuilder.GetFaceInfoUpdater();

            // Builder, constructor and updater are handed over together; the constructor calls
            // back into the same builder instance while building parts.
            var updateResult = taggedBrep.UpdateBrepViaDiffParts(partBuilder, partConstructor, faceInfoUpdater, originalBrep);
            return updateResult.Result;
        }

        /// <summary>
        /// Records the same replay as SetSurf but performs no coincidence filtering, move-type
        /// checks or poly translation; if SetSurfaces returns null, a clone of the input is
        /// returned instead of an empty brep.
        /// </summary>
        public static Brep DirectSetSurf(
            this Brep brep,
            Dictionary<int, IwSurface> faceIdToNewSurface)
        {
            using var replay = ReplayFactory.MakeReplay(TweakFacesReplay.Name, QLogLevel.Debug, QLogArea.SolidsKernel) as TweakFacesReplay;
            if (replay != null)
            {
                replay.SetInputBrep(brep);
                replay.OperatedFacesIndices = faceIdToNewSurface.Select(item => item.Key).ToList();
                replay.Surfaces = faceIdToNewSurface.Select(item => item.Value).ToList();
            }

            List<(Face, Surface)> faceSurfacePairs = new List<(Face, Surface)>();
            var bFaces = brep.GetFaces();
            foreach (var (faceId, surface) in faceIdToNewSurface)
            {
                // Face ids index straight into GetFaces, so an out-of-range id throws before any
                // surface is set.
                faceSurfacePairs.Add((bFaces[faceId], surface));
            }

            Brep result = DirectLocalOperations.SetSurfaces(brep, faceSurfacePairs, out _) ?? brep.Clone();
            
            replay?.SetResult(result);
            return result;
        }

        #region Help methods

        /// <summary>
        /// Takes the point at parameter 0.5 on the face's first edge, which lies on the face
        /// boundary; First throws if the face has no edges.
        /// </summary>
        private static IwVector3d GetPointOfFace(this IwFace face)
        {
            var edge = face.EnumerateEdges().First();
            var param = 0.5;

            return edge.EvaluatePoint(param);
        }

        /// <summary>
        /// Mixed agrees with every diff type, Outward only with Add, and Inward only with Subtract;
        /// any other move type, such as Unknown, agrees with none.
        /// </summary>
        private static bool MoveTypeAgreesWithDiff(MoveType type, DiffType diffType)
        {
            if (type == MoveType.Mixed)
                return true;

            return type == MoveType.Outward && diffType == DiffType.Add ||
                   type == MoveType.Inward && diffType == DiffType.Subtract;
        }

        #endregion

        /// <summary>
        /// Removes identical surfaces from the surface-to-faceid collection.
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="faceToNewSurface"></param>
        /// <returns>Filtered collection with only updated surfaces.</returns>
        static Dictionary<int, IwSurface> FilterOutCoincidences(List<IwFace> faces,
            Dictionary<int, Surface> faceToNewSurface)
        {
            // A new dictionary is built, so the caller's request dictionary is left untouched.
            var filteredFaceToNewSurface = new Dictionary<int, IwSurface>();
            foreach (var (faceId, newSurface) in faceToNewSurface.ToArray())
            {
                var face = faces[faceId];

                // A surface is kept only when SameGeometryWith reports it as different within the
                // face tolerance; the flipped output is not consulted.
                if (!newSurface.SameGeometryWith(face.Surface, face.Tolerance, out _, out var flipped))
                    filteredFaceToNewSurface[faceId] = newSurface;
            }

            return filteredFaceToNewSurface;
        }

        /// <summary>
        /// Casts a ray from the provided point in the direction of a direction vector, and returns the
        /// extended surface and distance to the intersection with the provided face.
        /// If no intersection is found, null is returned.
        /// If the surface cannot be extended to include the intersection point, null is returned.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="point"></param>
        /// <param name="dir"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public static (IwSurface surface, double dist)? ExtendUntilIntersectionWithLine(
            this IwSurface surface,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // Dispatch is on the runtime surface type; surfaces of revolution and any unlisted
            // type give null, meaning no extension is produced.
            switch (surface)
            {
                case IwPlane plane:
                    return plane.ExtendUntilIntersectionWithLine(point, dir, tol);
                case IwSphere sphere:
                    return sphere.ExtendUntilIntersectionWithLine(point, dir, tol);
                case IwCone cone:
                    return cone.ExtendUntilIntersectionWithLine(point, dir, tol);
                case IwSurfOfRevolution:
                    return null;
                case IwBSplineSurface bsplineSurface:
                    return bsplineSurface.ExtendUntilIntersectionWithLine(point, dir, tol);
                default:
                    return null;
            }
        }

        private static (IwSurface surface, double dist)? ExtendUntilIntersectionWithLine(
            this IwPlane plane,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // The line is intersected with a copy of the plane that has the same frame and UV
            // scale but this fixed extent; the returned plane is rebuilt separately below.
            IwExtent2d extent = new IwExtent2d(new IwVector2d(-1234567, -1234567), new IwVector2d(1234567, 1234567), false);
            var intersections = new IwPlane(plane.Position.Origin, plane.Position.XAxis, plane.Position.YAxis, plane.UVScale, extent)
                .IntersectWithLineParams(point, dir, tol);
            // No hit means the line misses the plane, and the whole extension returns null.
            if (intersections.Length == 0)
                return null;
            if (intersections.Length > 1)
                throw new NotImplementedException();

            var domain = plane.NaturalUVDomain;
            // The plane's natural UV domain goes through GetWithAddedPoint with the hit's surface
            // UV, and the resulting domain bounds the returned plane.
            domain = domain.GetWithAddedPoint(intersections[0].SurfaceUV);

            // The second item is the line parameter at the hit, taken from CurveParam.
            return (new IwPlane(plane.Position.Origin, plane.Position.XAxis, plane.Position.YAxis, plane.UVScale, domain), intersections[0].CurveParam);
        }

        private static (IwSurface surface, double dist)? ExtendUntilIntersectionWithLine(
            this IwSphere sphere,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // With SwapUVFlag set, the angular range is read from the v bounds of the periodic
            // domain; otherwise it comes from the u bounds.
            var swapUV = sphere.SwapUVFlag;
            var angleInterval = swapUV
                ? new AngleInterval(
                    sphere.PeriodicUVDomain.Min.y,
                    sphere.PeriodicUVDomain.Max.y,
                    0.01)
                : new AngleInterval(
                    sphere.PeriodicUVDomain.Min.x,
                    sphere.PeriodicUVDomain.Max.x,
                    0.01);

            var axis = sphere.Position;
            // A null result from GetPointExtensionToSphere makes the whole extension return null.
            var extensionData = GetPointExtensionToSphere(in axis, sphere.Radius, sphere.SwapUVFlag, sphere.InsideOutFlag,
                in angleInterval, in point, in dir, tol);
            if (extensionData is null)
                return null;

            // Only the single point extension is applied, with 0.0 passed as the margin argument.
            var extendedSurf = SurfaceExtensionTools.GetExtendedSurface(sphere, null,
                new List<PointExtension>() { extensionData.Value.extension }, 0.0, tol);
            // The distance returned is the signed distance reported with the extension data.
            return (extendedSurf, extensionData.Value.signedDist);
        }

        private static (IwSurface surface, double dist)? ExtendUntilIntersectionWithLine(
            this IwCone cone,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // Same angular-range selection as for the sphere, driven by the cone's SwapUVFlag.
            var swapUV = cone.SwapUVFlag;
            var angleInterval = swapUV
                ? new AngleInterval(
                    cone.PeriodicUVDomain.Min.y,
                    cone.PeriodicUVDomain.Max.y,
                    0.01)
                : new AngleInterval(
                    cone.PeriodicUVDomain.Min.x,
                    cone.PeriodicUVDomain.Max.x,
                    0.01);

            var axis = cone.Position;

            // Bottom radius and semi-angle describe the cone's shape; a null result means no
            // extension point was found.
            var extensionData = GetPointExtensionToCone(
                in axis,
                cone.BottomRadius,
                cone.SemiAngle,
                cone.SwapUVFlag,
                cone.InsideOutFlag,
                in angleInterval,
                in point,
                in dir,
                tol);
            if (extensionData is null)
                return null;

            var extendedSurf = SurfaceExtensionTools.GetExtendedSurface(cone, null,
                new List<PointExtension>() { extensionData.Value.extension }, 0.0, tol);
            return (extendedSurf, extensionData.Value.signedDist);
        }

        private static (IwSurface surface, double dist)? ExtendUntilIntersectionWithLine(
            this IwBSplineSurface surface,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // Runs at most five extend-and-intersect rounds and returns on the first round that
            // reports a hit; it returns null if an extension fails or no hit appears after five
            // rounds.
            int maxIterations = 5; 
            var currSurf = surface;
            double? intersectParam = null;
            for (int i = 0; i < maxIterations; i++)
            {
                (currSurf, intersectParam) = currSurf.ExtendAndIntersect(in point, in dir, tol);
                if (currSurf is null)
                    return null;
                if (intersectParam != null)
                    return (currSurf, intersectParam.Value);
            }

            return null;
        }

        private static (IwBSplineSurface surface, double? dist) ExtendAndIntersect(
            this IwBSplineSurface surface,
            in IwVector3d point,
            in IwVector3d dir,
            double tol)
        {
            // Each call grows the surface using 0.2 as the margin argument, with no point
            // extensions.
            var extendedSurf = SurfaceExtensionTools.GetExtendedSurface(surface, null,
                new List<PointExtension>(), 0.2, tol) as IwBSplineSurface;
            // A failed extension, or a result that is not a B-spline, yields (null, null), which
            // ends the caller's loop with null.
            if (extendedSurf is null)
            {
                return (null, null);
            }

            // Intersections are taken on the surface passed in, while the extended surface is
            // returned. In round one S0 grows to S1 and S0 is intersected; in round two S1 grows
            // to S2 and S1 is intersected.
            var intersections = surface.IntersectWithLineParams(point, dir, tol);

            if (intersections.Length == 0)
            {
                return (extendedSurf, null);
            }

            if (intersections.Length == 1)
            {
                return (extendedSurf, intersections[0].CurveParam);
            }

            // With two or more hits, the one whose surface point is nearest the line's start point
            // wins.
            var closest = GetClosestIntersection(intersections, point, extendedSurf);
            return (extendedSurf, closest.CurveParam);
        }
        /// <summary>
        /// The caller passes at least two intersections. Squared distances rank the same as true
        /// distances, and on a tie the earliest index is kept because only a strictly smaller
        /// distance replaces it.
        /// </summary>
        private static SurfaceCurveIntersection GetClosestIntersection(
            SurfaceCurveIntersection[] intersections,
            in IwVector3d refPoint,
            IwSurface surface)
        {
            // Extract the closest intersection
            int closestIndex = -1;
            double closestDist = double.MaxValue;
            for (int i = 0; i < intersections.Length; i++)
            {
                // Each hit is re-evaluated from its UV on the given surface instead of on the
                // line.
                surface.EvaluatePoint(intersections[i].SurfaceUV, out var intersectionPoint);
                var dist = refPoint.DistanceBetweenSquared(intersectionPoint);
                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestIndex = i;
                }
            }

            return intersections[closestIndex];
        }

        /// <summary>
        /// Returns the index of the closest angle to the given angle interval.
        /// </summary>
        /// <param name="intv"></param>
        /// <param name="angles"></param>
        /// <returns></returns>
        private static int GetClosestAngleIndex(in AngleInterval intv, IList<double> angles)
        {
            int closestIndex = 0;
            double closestDist = AngleUtilities.DistanceTo(intv, angles[closestIndex]);

            for (int i = 1; i < angles.Count; i++)
            {
                double dist = AngleUtilities.DistanceTo(intv, angles[i]);

                if (dist < closestDist)
                {
                    closestIndex = i;
                    closestDist = dist;
                }
            }

            return closestIndex;
        }

        /// <summary>
        /// Builds one single-face diff brep per part description. Moved faces receive the builder's
        /// extended target surface, and extension parts receive their own extended surfaces.
        /// </summary>
        private class TweakPartsConstructor : IDiffpartConstructor
        {
            private SetSurfPartBuilder _builder;

            public TweakPartsConstructor(SetSurfPartBuilder builder)
            {
                this._builder = builder;
            }

            /// <summary>
            /// Returns null, dropping every part built so far, if a moved face cannot be extended
            /// or any vent part appears; an extension part whose surface cannot be extended is
            /// silently skipped.
            /// </summary>
            public List<IwBrep> ConstructDiffs(IEnumerable<DiffPartInfo> partInfos, SurfaceRelationsCache surfaceRelations, double tol)
            {
                List<IwBrep> iwBreps = new List<IwBrep>();

                foreach (DiffPartInfo partInfo in partInfos)
                {
                    var diffType = partInfo.Type;
                    switch (diffType)
                    {
                        case FaceType.Moved:
                            // This also stores the extended surface back in the builder, but the
                            // FaceInfoUpdater was created earlier from its own copied dictionary,
                            // so that replacement is seen only by the builder.
                            var surface = _builder.ExtendNewSurface(partInfo.OriginalFace, partInfo.Extensions);
                            if (surface == null)
                                return null;
                            // Apart from the base face info, only the flip flag is supplied; every
                            // other slot is left null.
                            var localOpFaceInfo = new LocalOpFaceInfo(partInfo.LocalOpFaceInfo, null, null, null, null, null,
                                _builder.SurfaceIsFlipped(partInfo.OriginalFace), null, null);
                            iwBreps.Add(surface.WrapInBrepAndTagForLocalOp(localOpFaceInfo,
                                partInfo.OriginalFace.GetAttributesToTransferOnDiffPart()
                                , tol)); // We don't need vertex attributes because we don't have extensions
                            break;
                        case FaceType.Vent:
                        case FaceType.HelperVent:
                            QLog.LogError()?.Message("There should not be vent faces in SetSurf.");
                            return null;
                        case FaceType.Extended:
                        case FaceType.HelperExtension:
                            // A part with no original face gets an empty attribute list below
                            // instead of transferred attributes.
                            var curExtendedSurface = SurfaceExtensionTools.GetExtendedSurface(partInfo.Surface, partInfo.OriginalFace, partInfo.Extensions, 0.2, tol);
                            if (curExtendedSurface != null)
                            {
                                iwBreps.Add(curExtendedSurface.WrapInBrepAndTagForLocalOp(partInfo.LocalOpFaceInfo,
                                    partInfo.OriginalFace is null ? new List<IwAttribute>() : partInfo.OriginalFace.GetAttributesToTransferOnDiffPart(), tol));
                                // Only real extension parts register their original edges against
                                // the face id; helper extensions add nothing to the relations
                                // cache.
                                if (partInfo.Type != FaceType.HelperExtension)
                                {
                                    foreach (var edge in partInfo.OriginalEdges)
                                    {
                                        surfaceRelations.AddOriginalEdgeWithAdjacentSurface(edge, partInfo.FaceId);
                                    }
                                }
                            }
                            break;
                    }
                }

                return iwBreps;
            }
        }

        /// <summary>
        /// An immutable per-face record of the face's current surface, the requested target
        /// surface, the source-to-target move type, and whether the target faces the other way.
        /// </summary>
        private readonly struct SurfaceInfo
        {
            /// <summary>
            /// The surface on the face.
            /// </summary>
            public readonly Surface SourceSurface;

            /// <summary>
            /// The surface to move the source surface to.
            /// </summary>
            public readonly Surface TargetSurface;
            /// <summary>
            /// False when built through the public constructor; only GetFlipped sets it, and
            /// calling GetFlipped twice gives back false.
            /// </summary>
            public readonly bool IsTargetFlipped;
            public readonly MoveType MoveTypeSourceToTarget;

            public SurfaceInfo(
                Surface sourceSurface,
                Surface targetSurface,
                MoveType moveTypeSourceToTarget)
            {
                SourceSurface = sourceSurface;
                TargetSurface = targetSurface;
                MoveTypeSourceToTarget = moveTypeSourceToTarget;
                IsTargetFlipped = false;
            }

            private SurfaceInfo(
                Surface sourceSurface,
                Surface surface,
                MoveType moveTypeSourceToTarget,
                bool flipped)
            {
                SourceSurface = sourceSurface;
                TargetSurface = surface;
                MoveTypeSourceToTarget = moveTypeSourceToTarget;
                IsTargetFlipped = flipped;
            }

            /// <summary>
            /// Toggles only the flip flag and keeps source, target and move type.
            /// </summary>
            public SurfaceInfo GetFlipped()
            {
                return new SurfaceInfo(this.SourceSurface, this.TargetSurface, this.MoveTypeSourceToTarget, !this.IsTargetFlipped);
            }

            /// <summary>
            /// Swaps in the extended target while keeping the source surface, move type and flip
            /// flag.
            /// </summary>
            public SurfaceInfo GetExtended(Surface extendedSurf)
            {
                return new SurfaceInfo(this.SourceSurface, extendedSurf, this.MoveTypeSourceToTarget, this.IsTargetFlipped);
            }
        }

        /// <summary>
        /// Supplies the diff-part pipeline with the faces to move and answers its per-face
        /// questions. Vents and open edges are refused, and faces outside its map are treated as
        /// helper extensions.
        /// </summary>
        private class SetSurfPartBuilder : IDiffPartBuilder
        {
            private Dictionary<IwFace, SurfaceInfo> _faceToSurfaceInfo;
            private readonly MoveType _allowedMoveType;
            private HashSet<IwFace> _needHelperExtensions;

            /// <summary>
            /// Keys must be faces of the tagged copy, because the diff pipeline later looks faces
            /// up by object in this map.
            /// </summary>
            public SetSurfPartBuilder(Dictionary<IwFace, Surface> facesToNewSurfaces, MoveType allowedMoveType)
            {
                // Each entry's move type is computed once here from the face and its new surface,
                // passing true as the third argument.
                this._faceToSurfaceInfo = facesToNewSurfaces.ToDictionary(
                    kv => kv.Key,
                    kv => new SurfaceInfo(
                        kv.Key.Surface,
                        kv.Value,
                        MoveTypeOfFace(kv.Key, kv.Value, true)));
                _needHelperExtensions = new HashSet<IwFace>();

                _allowedMoveType = allowedMoveType;
                // The order matters only in that both steps need the filled map: the helper
                // analysis reads move types, and flip detection then replaces entries with flipped
                // copies.
                AnalyzeForHelperExtensions();
                DetermineFlippedSurfaces();
            }

            /// <summary>
            /// Returns null for a face that has no requested surface, which makes ConstructDiffs
            /// abandon the whole construction.
            /// </summary>
            public Surface ExtendNewSurface(IwFace face, List<PointExtension> pointExtensions)
            {
                if (!_faceToSurfaceInfo.TryGetValue(face, out var info))
                {
                    return null;
                }

                var extSurface = SurfaceExtensionTools.GetExtendedSurface(info.TargetSurface, null, pointExtensions, 0.2,
                    face.Brep.Tolerance);

                // The stored info now points at the extended surface, so a second call would
                // extend the already extended target.
                _faceToSurfaceInfo[face] = info.GetExtended(extSurface);

                return extSurface;
            }

            /// <summary>
            /// Faces without a requested surface report false.
            /// </summary>
            public bool SurfaceIsFlipped(IwFace face)
            {
                if (!_faceToSurfaceInfo.TryGetValue(face, out var info))
                {
                    return false;
                }

                return info.IsTargetFlipped;
            }

            /// <summary>
            /// Re-keys the map by the local-op id read from each face attribute; two faces with the
            /// same id would make ToDictionary throw.
            /// </summary>
            public FaceInfoUpdater GetFaceInfoUpdater()
            {
                return new FaceInfoUpdater(this._faceToSurfaceInfo.ToDictionary(
                    kv => kv.Key.LocalOpIdFromAttribute(),
                    kv => kv.Value));
            }

            public bool AllowOpenEdges()
            {
                return false;
            }

            public bool AllowVents()
            {
                return false;
            }

            #region GetAdjust

            /// <summary>
            /// The faces stored in this builder are the adjusted faces
            /// </summary>
            /// <returns></returns>
            public List<IwFace> GetAdjustedFaces()
            {
                return _faceToSurfaceInfo.Keys.ToList();
            }

            public List<int> GetCausingIds(IwFace adjustedFace)
            {
                // The adjusted face's own local-op id is its only cause.
                return new List<int>() { adjustedFace.LocalOpIdFromAttribute() }; // These are the offset faces as indices
            }

            #endregion

            public double GetEdgeMoveDistanceForVent(IwEdge edge, IwFace face1, IwFace face2)
            {
                return 0;
            }

            public (FaceType Type, MoveType MoveType) GetFaceTypeInfo(IwFace face)
            {
                // Faces in the map are Moved and all others are HelperExtension; the move type is
                // always reported as Unknown here.
                return (this._faceToSurfaceInfo.ContainsKey(face) ? FaceType.Moved : FaceType.HelperExtension, MoveType.Unknown);
            }

            /// <summary>
            /// Answers from the set filled by AnalyzeForHelperExtensions during construction.
            /// </summary>
            public bool AddHelperExtensionFor(IwFace face)
            {
                return _needHelperExtensions.Contains(face);
            }

            public List<ExtensionsWithFaces> GlobalAdjustExtensions(List<ExtensionsWithFaces> extensions)
            {
                return extensions;
            }

            public bool IncludeAdjustedInDiff()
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

            public bool AreAllTargetsPlanar()
            {
                // All returns true on an empty map.
                return this._faceToSurfaceInfo.All(kv => kv.Value.TargetSurface is IwPlane);
            }

            /// <summary>
            /// Determine which faces needs helper extensions to avoid self intersecting faces.
            /// </summary>
            /// <returns></returns>
            private void AnalyzeForHelperExtensions()
            {
                // A single moved face has no moved neighbour to clash with, so it never needs a
                // helper extension.
                if (this._faceToSurfaceInfo.Count < 2)
                    return;

                foreach (var (face, info) in this._faceToSurfaceInfo)
                {
                    // A Mixed or Unknown face always needs a helper. For example, adjacent faces A
                    // Outward and B Inward both get one, while two adjacent Outward faces get
                    // none.
                    if (info.MoveTypeSourceToTarget == MoveType.Mixed || info.MoveTypeSourceToTarget == MoveType.Unknown)
                    {
                        _needHelperExtensions.Add(face);
                        continue;
                    }

                    foreach (var adjacent in face.EnumerateAdjacentFaces(false))
                    {
                        // Neighbours that are not being moved, or whose move type is Unknown,
                        // never trigger a helper.
                        if (_faceToSurfaceInfo.TryGetValue(adjacent, out var adjacentInfo) &&
                            adjacentInfo.MoveTypeSourceToTarget != MoveType.Unknown &&
                            adjacentInfo.MoveTypeSourceToTarget != info.MoveTypeSourceToTarget)
                        {
                            _needHelperExtensions.Add(face);
                            break;
                        }
                    }
                }
            }

            private void DetermineFlippedSurfaces()
            {
                // Iterates a snapshot, because entries are replaced inside the loop.
                foreach (var (faceId, faceInfo) in _faceToSurfaceInfo.ToArray())
                {
                    // The sample point lies on the face's first edge, so both normals are compared
                    // at a boundary point.
                    var point = faceId.GetPointOfFace();
                    var faceNormalOpt = faceId.Surface.GetNormalInPoint(point, faceId.Tolerance, true);
                    // If the point cannot be dropped onto the target surface, the entry keeps
                    // IsTargetFlipped false.
                    if (faceInfo.TargetSurface.DropPoint(point) is { } uv)
                    {
                        faceInfo.TargetSurface.EvaluateNormal(uv, true, true, out var targetNormal);
                        // The target counts as flipped when the dot product of the two normals is
                        // negative with a 1e-10 tolerance; for example, (0,0,1) and (0,0,-1) give
                        // -1, which flips it.
                        if (DoubleCompare.Negative(faceNormalOpt.Value.Dot(targetNormal), 1e-10))
                        {
                            _faceToSurfaceInfo[faceId] = faceInfo.GetFlipped();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Classifies moved diff faces by move type using the SurfaceInfo snapshot taken from the
        /// builder, keyed by local-op face id.
        /// </summary>
        private class FaceInfoUpdater : IFaceInfoUpdater
        {
            private Dictionary<int, SurfaceInfo> _faceIdToSurfaceInfo;

            public FaceInfoUpdater(Dictionary<int, SurfaceInfo> faceIdToSurfaceInfo)
            {
                this._faceIdToSurfaceInfo = faceIdToSurfaceInfo;
            }

            /// <summary>
            /// For each face info of type Moved, the move type is computed once and written to the
            /// face attribute once for every DiffType it agrees with, always with the same value;
            /// an Unknown type agrees with none, so nothing is written.
            /// </summary>
            public void UpdateFaceInfo(IwBrep protoDiff)
            {
                var protoDiffFaces = protoDiff.EnumerateFaces();
                foreach (var face in protoDiffFaces)
                {
                    foreach (var faceInfo in face.EnumerateFaceInfos())
                    {
                        if (faceInfo.FaceType == FaceType.Moved)
                        {
                            var moveType = MoveTypeFromSurfaceInfo(face, faceInfo);

                            foreach (var diffType in (DiffType[])Enum.GetValues(typeof(DiffType)))
                            {
                                if (!MoveTypeAgreesWithDiff(moveType, diffType))
                                    continue;

                                face.SetMoveTypeOnAttribute(moveType);
                            }
                        }
                    }
                }
            }

            public bool FaceAgreesWithDiff(IwFace face, DiffType diffType, LocalOpFaceInfo faceInfo)
            {
                // A face agrees with a diff type under the same rule as MoveTypeAgreesWithDiff,
                // using the move type derived below.
                return MoveTypeAgreesWithDiff(MoveTypeFromSurfaceInfo(face, faceInfo), diffType);
            }

            public bool IsDiffTypeAllowed(DiffType diffType)
            {
                return true;
            }

            private MoveType MoveTypeFromSurfaceInfo(IwFace face, LocalOpFaceInfo faceInfo)
            {
                // Ids not in the snapshot give Unknown, which agrees with no diff type.
                if (!_faceIdToSurfaceInfo.TryGetValue(faceInfo.FaceId, out var info))
                    return MoveType.Unknown;

                // A definite Outward or Inward type computed at construction is trusted as it is.
                if (info.MoveTypeSourceToTarget != MoveType.Unknown &&
                    info.MoveTypeSourceToTarget != MoveType.Mixed)
                {
                    return info.MoveTypeSourceToTarget;
                }

                // For Mixed or Unknown, the type is recomputed from geometry: a Moved face is
                // measured against the target surface, and any other face against the source
                // surface with the result flipped.
                return (faceInfo.FaceType == FaceType.Moved
                    ? MoveTypeOfFace(face, info.TargetSurface)
                    : MoveTypeOfFace(face, info.SourceSurface).Flip());
            }
        }
    }
}
