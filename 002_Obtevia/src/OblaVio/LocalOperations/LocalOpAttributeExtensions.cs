/*
 * Extension methods that read and write local-operation tags on a B-rep. Each face carries its
 * local-op data as a LocalOpFaceInfo inside FaceAttribute objects, and each region carries lists
 * of causing ids in tagged int-list attributes keyed by DiffType. TagAllFacesBeforeLocalOp gives
 * every face a sequential id and records its type, orientation, location and bounding faces from
 * topology. Readers either walk the attributes one by one through EnumerateFaceInfos or fold them
 * into one value with Merge. RemoveAllLocalOpTags strips face and region tags, and
 * FaceNormalUsingAttributes signs a surface normal from the stored orientation and flip flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.Attributes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;

namespace OblaVio.LocalOperations
{
    public static class LocalOpAttributeExtensions

        
    {

        public static List<IwAttribute> GetAttributesToTransferOnDiffPart(this IwFace face)
        {
            // Attributes that are not IwTaggedAttribute always pass the filter; only the three
            // local-op tags are dropped, so stale local-op data is not carried along.
            return face.EnumerateAttributes().Where(a => !IsLocalOpAttribute(a)).ToList();
        }

        public static bool IsLocalOpAttribute(IwAttribute attribute)
        {
            return attribute is IwTaggedAttribute a && (a.Tag == AttributeIds.OpLocalOpIdAttrId || 
                                                        a.Tag == AttributeIds.OpLocalOpFaceInfoAttrId ||
                                                        a.Tag == AttributeIds.OpLocalOpMaterialAttrId);
        }

        public static FaceOrientation Flip(this FaceOrientation orientation)
        {
            switch (orientation)
            {
                case FaceOrientation.SurfaceToVoid:
                    return FaceOrientation.SurfaceToNonVoid;
                case FaceOrientation.SurfaceToNonVoid:
                    return FaceOrientation.SurfaceToVoid;
                default:
                    // Any other value, Unknown included, maps to Unknown.
                    return FaceOrientation.Unknown;
            }
        }

        public static SurfaceSide Flip(this SurfaceSide side)
        {
            switch (side)
            {
                case SurfaceSide.PositiveNormal:
                    return SurfaceSide.NegativeNormal;
                case SurfaceSide.NegativeNormal:
                    return SurfaceSide.PositiveNormal;
                default:
                    return SurfaceSide.Unknown;
            }
        }
        
        public static MoveType Flip(this MoveType moveType)
        {
            switch (moveType)
            {
                case MoveType.Outward:
                    return MoveType.Inward;
                case MoveType.Inward:
                    return MoveType.Outward;
                // Mixed has no single direction to invert, so it maps to itself.
                case MoveType.Mixed:
                    return MoveType.Mixed;
                default:
                    return MoveType.Unknown;
            }
        }
        
        public static FaceOrientation OrientationFromBrep(this IwFace face)
        {
            // The side is read from the region of the shell owning the upward faceuse: a void
            // region there means the surface faces the void.
            return face.UpwardFaceuse.Shell.Region.IsVoidRegion ? FaceOrientation.SurfaceToVoid : FaceOrientation.SurfaceToNonVoid;
        }

        public static FaceLocation LocationFromBrep(this IwFace face)
        {
            return BrepTopologyAnalysis.IsOutsideFace(face) ? FaceLocation.ExternalBoundary : FaceLocation.InternalBoundary;
        }

        public static List<FaceBoundById> FaceboundsFromBrep(this IwFace face, System.Func<IwFace, List<int>> faceToIds, bool allowStepfOffForTangent = false)
        {
            // faceToIds must return a non-empty list for every bounding face, because only element
            // [0] is used as the bound's id; each bound keeps the side of the surface it lies on.
            return FaceBoundCalculation.GetFaceBounds(face, faceToIds, false, allowStepfOffForTangent).Select(fb => new FaceBoundById(faceToIds(fb.Item1.BoundingFace)[0], fb.Item1.SurfaceSide)).
                ToList();
        }

        public static void AddLocalOpFaceInfo(this IwFace face, LocalOpFaceInfo faceInfo)
        {
            // Every existing FaceAttribute is removed first, so after this call the face carries
            // only the new face info.
            face.RemoveAttributes<FaceAttribute>();
            face.AddAttribute(faceInfo.ToAttr());
        }
        
        private static FaceAttribute FindAttribute(this IwFace face, LocalOpFaceInfo faceInfo)
        {
            var r = face.GetFaceInfoAttributes().Where(attr => attr.GetLocalOpInfo().Equals(faceInfo));

            // Zero matches and several matches both throw, so the caller must pass a value equal
            // to exactly one stored face info.
            if (!r.Any() || r.Count() != 1)
            {
                throw new System.ArgumentException();
            }

            return r.First();
        }
        
        private static FaceAttribute ToAttr(this LocalOpFaceInfo faceInfo)
        {
            return new FaceAttribute(faceInfo);
        }

        #region Regions

        public static List<int> MaterialIdsFromAttribute(this IwRegion region, DiffType type)
        {
            var attr = region.GetMaterialAttribute(type);

            // A region without the attribute yields a fresh empty list; otherwise the attribute's
            // own Data list is returned, so changes to it change the stored ids.
            return attr != null ? attr.GetCausingIds() : new List<int>();
        }

        public static void AddMaterialIds(this IwRegion region, IEnumerable<int> causingIds, DiffType type)
        {
            var attribute = region.GetMaterialAttribute(type);

            // The first call creates the attribute from a copy of the ids, and later calls append.
            // Duplicates are kept: adding {3} twice gives [3, 3].
            if (attribute == null)
            {
                region.AddAttribute(new IwTaggedIntListTypedAttribute(causingIds.ToList(), type, AttributeIds.OpLocalOpMaterialAttrId));
            }
            else
            {
                attribute.AddMaterialIds(causingIds);
            }
        }

        public static void RemoveMaterialAttr(this IwRegion region, DiffType type)
        {
            IwTaggedIntListTypedAttribute.RemoveAll(region, type, AttributeIds.OpLocalOpMaterialAttrId);
        }

        public static bool HasMaterialOfType(this IwRegion region, DiffType type)
        {
            return region.GetMaterialAttribute(type) != null;
        }

        public static bool HasMaterial(this IwRegion region)
        {
            // True when the region carries either material kind.
            return region.GetMaterialAttribute(DiffType.Subtract) != null || region.GetMaterialAttribute(DiffType.Add) != null;
        }

        public static bool HasConflicts(this IwRegion region)
        {
            // A conflict means the region carries both Subtract and Add material at once.
            return region.GetMaterialAttribute(DiffType.Subtract) != null && region.GetMaterialAttribute(DiffType.Add) != null;
        }

        public static bool IsBoundingFaceForDiffType(this IwFace face, DiffType diffType)
        {
            // The two regions on either side of the face are taken from its upward faceuse and
            // that faceuse's partner.
            var upwardRegion = face.UpwardFaceuse.Shell.Region;
            var downwardRegion = face.UpwardFaceuse.OtherFaceuse.Shell.Region;

            // True only when exactly one of the two regions carries material of diffType. Upward
            // with Add and downward without gives true; both with Add gives false.
            if (upwardRegion.GetMaterialAttribute(diffType) != null)
            {
                return downwardRegion.GetMaterialAttribute(diffType) == null;
            }

            return downwardRegion.GetMaterialAttribute(diffType) != null && upwardRegion.GetMaterialAttribute(diffType) == null;
        }

        #endregion

        #region Extensions


        #region idReference

        internal static IEnumerable<IwAObject> EnumerateBrepIwObjects(this Brep brep)
        {
            // Only IwBrep and IwPolyBrep expose regions; any other object yields nothing, so its
            // regions keep their material tags in RemoveAllLocalOpTags.
            var iwObject = brep.Get();

            switch (iwObject)
            {
                case IwBrep brepObject:
                    return brepObject.EnumerateRegions();
                case IwPolyBrep polyBrep:
                    return polyBrep.EnumerateRegions();
                default:
                    return Enumerable.Empty<IwAObject>();
            }
        }
    

        private static IwTaggedIntListTypedAttribute GetMaterialAttribute(this IwRegion region, DiffType type)
        {
            // Only the first attribute with this type and tag is used; any further ones with the
            // same key are ignored.
            return IwTaggedIntListTypedAttribute.FindFirstAttribute<IwTaggedIntListTypedAttribute>(region, type, AttributeIds.OpLocalOpMaterialAttrId);
        }
        
        private static List<int> GetCausingIds(this IwTaggedIntListTypedAttribute attr)
        {
            return attr.Data;
        }

        private static void AddMaterialIds(this IwTaggedIntListTypedAttribute attr, IEnumerable<int> causingIds)
        {
            attr.Data.AddRange(causingIds);
        }

        
        #endregion

        #endregion
        
        public static void AddMaterialId(this IwRegion region, int causingId, DiffType type)
        {
            region.AddMaterialIds(new[] { causingId }, type);
        }

        public static IEnumerable<int> LocalOpIdsFromAttribute(this IwFace face)
        {
            // Yields the FaceId of each face info in attribute order, without merging.
            foreach (var attr in face.EnumerateFaceInfos())
            {
                yield return attr.FaceId;
            }
        }

        public static int FirstLocalOpIdFromAttribute(this IwFace face)
        {
            using var enumerator = face.EnumerateFaceInfos().GetEnumerator();
            // -1 means the face has no face info attribute.
            return enumerator.MoveNext() ? enumerator.Current.FaceId : -1;
        }

        public static bool IsOriginalFace(this IwFace face) // must be invoked on face of OriginalPart, *** not *** on a face of a DiffPart.
        { 
            // True as soon as any stored face info is Original, the type TagAllFacesBeforeLocalOp
            // assigns.
            foreach (var info in face.EnumerateFaceInfos())
            {
                if (info.FaceType == FaceType.Original)
                {
                    return true;
                }
            }

            return false;
        }

        public static List<int> CausingIdsFromAttribute(this IwFace face)
        {
            // Null when the face has no face info, rather than an empty list; with several
            // attributes the causing ids are the union from Merge.
            var info = face.GetFaceInfoAttributes().MergeFaceInfoFromAttributes();
            return info?.CausingIds;
        }
        

        public static int LocalOpIdFromAttribute(this IwFace face)
        {
           // Uses the first attribute's id; Merge also keeps the first id, so this agrees with
           // LocalOpInfoFromAttribute.
           return face.FirstLocalOpIdFromAttribute();
        }

        public static FaceType TypeFromAttribute(this IwFace face)
        {
            var info = face.LocalOpInfoFromAttribute();
            // With several attributes the merged type is the one with the smaller enum value; with
            // none it is Unknown.
            return info?.FaceType ?? FaceType.Unknown;
        }

        public static void SetTypeOnAttribute(this IwFace face, FaceType type)
        {
            // Every face info attribute is updated; a face without any is left unchanged.
            foreach (var faceInfo in face.GetFaceInfoAttributes())
            {
                faceInfo.SetFaceType(type);
            }
        }
        
        public static FaceOrientation OrientationFromAttribute(this IwFace face)
        {
            var info = face.LocalOpInfoFromAttribute();
            return info?.Orientation ?? FaceOrientation.Unknown;
        }

        public static void SetMoveTypeOnAttribute(this IwFace face, MoveType moveType)
        {
            foreach (var faceInfo in face.GetFaceInfoAttributes())
            {
                faceInfo.SetMoveType(moveType);
            }
        }

        public static LocalOpFaceInfo? LocalOpInfoFromAttribute(this IwFace face)
        {
            return face.GetFaceInfoAttributes().MergeFaceInfoFromAttributes();
        }

        public static bool SurfaceFlippedFromAttribute(this IwFace face)
        {
            var info = face.LocalOpInfoFromAttribute();
            // False when the face has no face info or when merged attributes disagree on the flag.
            return info != null && info.Value.SurfaceFlipped;
        }

        public static void AddFaceboundsToAttribute(this IwFace face, List<FaceBoundById> facebounds)
        {
            foreach (var faceInfo in face.GetFaceInfoAttributes())
            {
                // The bounds are appended to every face info attribute, not only the first.
                faceInfo.AddFacebounds(facebounds);
            }
        }

        public static void SetOrientationOnAttribute(this IwFace face, LocalOpFaceInfo faceInfo, FaceOrientation orientation)
        {
            // FindAttribute throws unless exactly one stored value equals faceInfo. Afterwards
            // that value no longer equals faceInfo, so a second call with the same argument
            // throws.
            var attr = face.FindAttribute(faceInfo);
            // Data is rebuilt from the old data with only the orientation replaced.
            attr.Data = new LocalOpFaceInfo(attr.Data, orientation: orientation);

        }
        
        private static IwAObject.AttributesEnumerable<FaceAttribute> GetFaceInfoAttributes(this IwFace face)
        {
            return face.EnumerateAttributes<FaceAttribute>();
        }

        private static LocalOpFaceInfo? MergeFaceInfoFromAttributes(this IwAObject.AttributesEnumerable<FaceAttribute> attributes)
        {
            using var enumerator = attributes.GetEnumerator();
            
            // No attributes gives null, which callers turn into Unknown, false or null.
            if (!enumerator.MoveNext())
            {
                return null;
            }
            
            LocalOpFaceInfo info = enumerator.Current.GetLocalOpInfo();
            
            while (enumerator.MoveNext())
            {
                // Folds left to right, so the first attribute's FaceId survives. Example:
                // SurfaceToVoid and SurfaceToNonVoid merge to Unknown.
                info = info.Merge(enumerator.Current.GetLocalOpInfo());
            }

            return info;
        }
        
        

        private static LocalOpFaceInfo Merge(this LocalOpFaceInfo lof, in LocalOpFaceInfo other)
        {
            // The FaceType with the smaller underlying value wins, so the declaration order of
            // FaceType sets the precedence.
            FaceType type = lof.FaceType <= other.FaceType ? lof.FaceType : other.FaceType;
            // Orientation, location, move and flip survive only when both sides agree; otherwise
            // they fall back to Unknown or false.
            FaceOrientation orientation = lof.Orientation == other.Orientation ?
                lof.Orientation :  FaceOrientation.Unknown;
            FaceLocation location = lof.Location == other.Location ?
                lof.Location : FaceLocation.Unknown;
            MoveType move = lof.Move == other.Move ?
                lof.Move : MoveType.Unknown;
            bool surfaceFlipped = lof.SurfaceFlipped == other.SurfaceFlipped ?
                lof.SurfaceFlipped : false;
            // Union removes duplicates by the default equality of the elements and keeps this
            // info's entries first.
            List<FaceBoundById> boundedBy = lof.BoundedBy.Union(other.BoundedBy).ToList();
            List<int> causing = lof.CausingIds.Union(other.CausingIds).ToList();

            // Only this info's FaceId is kept; the other's id is dropped.
            return new LocalOpFaceInfo(lof.FaceId, type, orientation, location, move, surfaceFlipped, boundedBy, causing);
        }

        public static IwBrep WrapInBrepAndTagForLocalOp(this IwSurface surface, LocalOpFaceInfo faceInfo, List<IwAttribute> attributes, double brepTol)
        {
            var brep = new IwBrep();
            // The tolerance is set before the face is created, so the face is built under brepTol.
            brep.SetTolerance(brepTol);

            // The single face spans the surface's whole natural UV domain.
            brep.CreateFaceFromSurface(surface, surface.NaturalUVDomain, out IwFace face);
            face.AddAttributes(attributes);
            // Copied attributes go on first; AddLocalOpFaceInfo then removes any FaceAttribute
            // among them, so only the new info remains.
            face.AddLocalOpFaceInfo(new LocalOpFaceInfo(faceInfo));

            return brep;
        }
        
        public static void TagAllFacesBeforeLocalOp(this IwBrep brep, bool allowStepOffForTangentFaceBounds = false)
        {
            var count = 0;
            // ToDictionary runs at once, so every face has an id before the loop below. Faces get
            // 0, 1, 2, ... in enumeration order through the captured counter; each id is wrapped
            // in a list to fit the delegate FaceboundsFromBrep takes.
            var faceToId = brep.EnumerateFaces().ToDictionary(f => f, f =>
            {
                var ids = new List<int> {count++};
                return ids;
            });

            // A second pass is needed because a face's bounds refer to neighbouring face ids,
            // which all exist only after the dictionary is built. Example: with faces 0, 1 and 2,
            // face 1 bounded by face 0 records FaceBoundById(0, side).
            foreach (var face in brep.EnumerateFaces())
            {
                // New faces start with an unknown move and an unflipped surface.
                var faceInfo = new LocalOpFaceInfo(faceToId[face][0], FaceType.Original, 
                    face.OrientationFromBrep(), face.LocationFromBrep(), MoveType.Unknown, false,
                    face.FaceboundsFromBrep(f => faceToId[f], allowStepOffForTangentFaceBounds));
                face.AddLocalOpFaceInfo(faceInfo);
            }
        }
        
        public static void RemoveAllLocalOpTags(this Brep brep)
        {
            foreach (var face in brep.EnumerateFaces())
            {
                // Face info tags are removed from every face and material tags from every region.
                IwTaggedAttribute.RemoveAll(face.Get(), AttributeIds.OpLocalOpFaceInfoAttrId);
            }
            
            foreach (var region in brep.EnumerateBrepIwObjects())
            {
                IwTaggedAttribute.RemoveAll(region, AttributeIds.OpLocalOpMaterialAttrId);
            }
        }

        public static void FlipSurfaceOrientation(this FaceAttribute attr)
        {
            var flipped = attr.Data.SurfaceFlipped;
            // Toggles the stored flag, so two calls restore the original value.
            attr.SetSurfaceFlipped(!flipped);
        }

        public static LocalOpFaceInfoEnumerator GetLocalOpFaceInfoEnumerator(IwFace face)
        {
            return new LocalOpFaceInfoEnumerator(face);
        }

        public static LocalOpFaceInfoEnumerable EnumerateFaceInfos(this IwFace face)
        {
            return new LocalOpFaceInfoEnumerable(face);
        }

        public static LocalOpFaceInfo? FindLocalOpFaceInfo(this IwFace face, int faceId)
        {
            var reducedAttributes =  face.GetFaceInfoAttributes().Where(attr => attr.GetLocalOpInfo().FaceId.Equals(faceId));
            // Null unless exactly one attribute has this FaceId.
            return reducedAttributes.Any() && reducedAttributes.Count() == 1
                ? reducedAttributes.First().Data
                : null;
        }

        public static IwVector3d? FaceNormalUsingAttributes(this IwFace face, IwVector3d point)
        {
            var normal = SurfaceAnalysis.SurfaceAnalysis.GetNormalInPoint(face.Surface, point, face.Tolerance);

            // The surface normal is negated once for SurfaceToNonVoid and once more for a flipped
            // surface, so the two together cancel; a merged Unknown orientation leaves it
            // unchanged.
            if (face.OrientationFromAttribute() == FaceOrientation.SurfaceToNonVoid)
            {
                normal = -normal;
            }

            if (face.SurfaceFlippedFromAttribute())
            {
                normal = -normal;
            }

            return normal;
        }
        
        /// <summary>
        /// Wraps the face's FaceAttribute enumerator and turns each attribute into its
        /// LocalOpFaceInfo; Current calls GetLocalOpInfo again on every access.
        /// </summary>
        public struct LocalOpFaceInfoEnumerator : IEnumerator<LocalOpFaceInfo>
        {
            private IwAObject.AttributesEnumerator<FaceAttribute> _current;

            public LocalOpFaceInfoEnumerator(IwFace face)
            {
                _current = face.EnumerateAttributes<FaceAttribute>().GetEnumerator();
            }

            public LocalOpFaceInfo Current => _current.Current.GetLocalOpInfo();

            object IEnumerator.Current => _current.Current.GetLocalOpInfo();
            
            public void Dispose()
            {
                _current.Dispose();
            }
            
            public bool MoveNext()
            {
                return _current.MoveNext();
            }

            public void Reset()
            {
                _current.Reset();
            }
        }

        /// <summary>
        /// foreach binds to the public GetEnumerator and gets the struct enumerator; the explicit
        /// interface versions return the same enumerator boxed.
        /// </summary>
        public struct LocalOpFaceInfoEnumerable : IEnumerable<LocalOpFaceInfo>
        {
            private IwFace _face;

            public LocalOpFaceInfoEnumerable(IwFace face)
            {
                _face = face;
            }
            
            public LocalOpFaceInfoEnumerator GetEnumerator()
            {
                return GetLocalOpFaceInfoEnumerator(_face);
            }

            IEnumerator<LocalOpFaceInfo> IEnumerable<LocalOpFaceInfo>.GetEnumerator()
            {
                return GetLocalOpFaceInfoEnumerator(_face);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetLocalOpFaceInfoEnumerator(_face);
            }
        }
    }
}
