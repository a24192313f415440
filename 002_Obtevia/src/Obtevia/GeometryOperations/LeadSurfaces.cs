/*
 * Keeps two world-space surfaces, a reference and an opposing one, each with a flag telling
 * whether its natural normal points outward, together with the faces of labeled breps that lie on
 * them. Face indices are stored per brep Id and per placement transform, so one brep Id can hold
 * different faces for each placement. GetBaseSurfaceForBooleans picks, for one placed brep, either
 * a stored surface moved into the brep's local frame or a surface built from its lead faces
 * through SurfaceFromLeadFaces. That builder tries an exact shared surface, then an extrusion
 * join, then a point-and-normal fit. Write and ReadLeadSurfaces keep one binary layout, and Flip
 * and Transform derive new instances that reuse the same face-index dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfOfExtrusionUnifier;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    /// <summary>
    /// Stores surface representations of coincindent faces in two breps and allows for identification
    /// of these faces and retrieval of lead surfaces.
    /// </summary>
    public class LeadSurfaces
    {
        /// <summary>
        /// Copied into Flip and Transform results and passed to every SurfaceFromLeadFaces call
        /// made by GetBaseSurfaceForBooleans.
        /// </summary>
        public readonly double Tolerance;
        /// <summary>
        /// Set only through the constructor and ReadLeadSurfaces; Flip and Transform build their
        /// results without the argument, so those results hold the default false.
        /// </summary>
        public readonly bool ObtainedByInterpolatingFitting;

        /// <summary>
        /// Brep.Identifier -> face indices and the source transformation for the brep the indices were contained in
        /// </summary>
        private Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>> _referenceFaceInfo;

        /// <summary>
        /// Same layout as _referenceFaceInfo, for faces lying on the opposing surface.
        /// </summary>
        private Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>> _opposingFaceInfo;

        /// <summary>
        /// Surfaces are held in world coordinates: Draw shows them as they are in world mode and
        /// moves them by the inverse brep transform for local display.
        /// </summary>
        private readonly (IwSurface surface, bool normalIsOutward) _referenceSurface;
        private readonly (IwSurface surface, bool normalIsOutward) _opposingSurface;

        /// <summary>
        /// A struct that from external geometry operation like intersecting two LeadSurface objects, specifying
        /// whether the target beam should be ignored for the geometry operation and the base surface that
        /// alters the target beams in the brep given to method GetBaseSurfaceForBooleans.
        /// Only valid for the target labeled brep belonging to origin LeadSurface.
        /// </summary>
        public struct BooleanBase
        {
            public readonly IwSurface Surface;
            public readonly bool OpposingChosen;
            public readonly bool NormalIsOutward;

            public BooleanBase(IwSurface surface, bool opposingChosen, bool normalIsOutward)
            {
                this.Surface = surface;
                this.OpposingChosen = opposingChosen;
                this.NormalIsOutward = normalIsOutward;
            }
        }

        /// <summary>
        /// Tolerance is used when fitting a surface, if no exact match can be made otherwise. Fitted surfaces will deviate
        /// from the original surface at most with the tolerance.
        /// </summary>
        /// <param name="referenceSurface"></param>
        /// <param name="referenceNormalOutward"></param>
        /// <param name="opposingSurface"></param>
        /// <param name="opposingNormalOutward"></param>
        /// <param name="tol"></param>
        public LeadSurfaces(IwSurface referenceSurface, bool referenceNormalOutward, IwSurface opposingSurface,
            bool opposingNormalOutward, double tol, bool areSurfacesObtainedByInterpolation = false)
        {
            // Both surfaces are used without further null checks in every getter, Transform, Draw,
            // ToString and Write.
            if (referenceSurface == null || opposingSurface == null)
            {
                throw new ArgumentNullException("Reference and opposing surfaces must be not null!");
            }

            // Empty maps: until a Set...FacesForBrep call, every index lookup returns an empty
            // list and every Is...Face call returns false.
            _referenceFaceInfo = new Dictionary<uint, List<(TransformSRT, IList<int> faces)>>();
            _opposingFaceInfo = new Dictionary<uint, List<(TransformSRT, IList<int> faces)>>();
            _referenceSurface = (referenceSurface, referenceNormalOutward);
            _opposingSurface = (opposingSurface, opposingNormalOutward);
            Tolerance = tol;
            ObtainedByInterpolatingFitting = areSurfacesObtainedByInterpolation;
        }

        /// <summary>
        /// Entries are matched by brep Id, then by placement transform within 1e-10; an entry with
        /// an equal transform is removed before the new one is added, so each placement keeps one
        /// index list. The passed list object itself is stored, so later changes to it by the
        /// caller show up here.
        /// </summary>
        public void SetReferenceFacesForBrep(LabeledBrep brep, List<int> faceIds)
        {
            if (!_referenceFaceInfo.TryGetValue(brep.Id, out var s))
            {
                _referenceFaceInfo.Add(brep.Id, new List<(TransformSRT sourceTransform, IList<int> faceInds)>()
                {
                    (brep.Transformation, faceIds)
                });
            }
            else
            {
                s.RemoveAll(info => info.sourceTransform.Equal(brep.Transformation, 1e-10));
                s.Add((brep.Transformation, faceIds));
            }
        }

        /// <summary>
        /// Same replace-or-add rule as SetReferenceFacesForBrep, applied to the opposing map.
        /// </summary>
        public void SetOpposingFacesForBrep(LabeledBrep brep, List<int> faceIds)
        {
            if (!_opposingFaceInfo.TryGetValue(brep.Id, out var s))
            {
                _opposingFaceInfo.Add(brep.Id, new List<(TransformSRT sourceTransform, IList<int> faceInds)>()
                {
                    (brep.Transformation, faceIds)
                });
            }
            else
            {
                s.RemoveAll(info => info.sourceTransform.Equal(brep.Transformation, 1e-10));
                s.Add((brep.Transformation, faceIds));
            }
        }

        /// <summary>
        /// Swaps the roles, including each surface's outward flag. The new instance is handed the
        /// same dictionary objects, not copies, so later Set...FacesForBrep calls on either
        /// instance are visible in both.
        /// </summary>
        public LeadSurfaces Flip()
        {
            var flipped = new LeadSurfaces(_opposingSurface.surface, _opposingSurface.normalIsOutward,
                _referenceSurface.surface, _referenceSurface.normalIsOutward, Tolerance);
            flipped.SetReferenceFaces(_opposingFaceInfo);
            flipped.SetOpposingFaces(_referenceFaceInfo);
            return flipped;
        }

        /// <summary>
        /// Only the surfaces are moved; the face maps keep their stored placement transforms as
        /// keys and are shared with this instance, so index lookups still match breps by their old
        /// placements.
        /// </summary>
        public LeadSurfaces Transform(TransformSRT transform)
        {
            var newLeadSurfaces = new LeadSurfaces(_referenceSurface.surface.GetTransformed(transform),
                _referenceSurface.normalIsOutward,
                _opposingSurface.surface.GetTransformed(transform), _opposingSurface.normalIsOutward, Tolerance);
            newLeadSurfaces.SetReferenceFaces(_referenceFaceInfo);
            newLeadSurfaces.SetOpposingFaces(_opposingFaceInfo);
            return newLeadSurfaces;
        }


        /// <summary>
        /// Indices come from the map lookup below, then are resolved against this brep's own Brep.
        /// </summary>
        public IList<Face> GetReferenceFaces(LabeledBrep labeledBrep)
        {
            var indices = GetReferenceFacesIndexes(labeledBrep);
            return labeledBrep.Brep.GetFaces(indices);
        }

        public IList<Face> GetOpposingFaces(LabeledBrep labeledBrep)
        {
            var indices = GetOpposingFacesIndexes(labeledBrep);
            return labeledBrep.Brep.GetFaces(indices);
        }

        public IList<Face> GetLeadFaces(LabeledBrep labeledBrep)
        {
            var indices = GetLeadFacesIndexes(labeledBrep);
            return labeledBrep.Brep.GetFaces(indices);
        }

        /// <summary>
        /// FirstOrDefault on a tuple list yields a default tuple whose faceInds is null when no
        /// stored transform matches within 1e-10. Both that case and an unknown Id give an empty
        /// list, and a found list is copied, so callers may change the result freely.
        /// </summary>
        public List<int> GetReferenceFacesIndexes(LabeledBrep labeledBrep)
        {
            if (_referenceFaceInfo.TryGetValue(labeledBrep.Id, out var s))
            {
                var inds = s.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                    1e-10))).faceInds;
                if (inds == null)
                {
                    return new List<int>();
                }

                return inds.ToList();
            }

            return new List<int>();
        }

        public List<int> GetOpposingFacesIndexes(LabeledBrep labeledBrep)
        {
            if (_opposingFaceInfo.TryGetValue(labeledBrep.Id, out var s))
            {
                var inds = s.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                    1e-10))).faceInds;
                if (inds == null)
                {
                    return new List<int>();
                }

                return inds.ToList();
            }

            return new List<int>();
        }

        /// <summary>
        /// Reference indices come first, then opposing ones; an index stored in both maps appears
        /// twice.
        /// </summary>
        public List<int> GetLeadFacesIndexes(LabeledBrep labeledBrep)
        {
            List<int> outList = new List<int>();
            outList.AddRange(GetReferenceFacesIndexes(labeledBrep));
            outList.AddRange(GetOpposingFacesIndexes(labeledBrep));
            return outList;
        }

        /// <summary>
        /// Same Id-then-transform matching as GetReferenceFacesIndexes; an unmatched transform
        /// gives false instead of an error.
        /// </summary>
        public bool IsReferenceFace(LabeledBrep labeledBrep, int faceInd)
        {
            if (!_referenceFaceInfo.TryGetValue(labeledBrep.Id, out var s))
            {
                return false;
            }

            var inds = s.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                1e-10))).faceInds;

            return inds != null && inds.Contains(faceInd);
        }

        /// <summary>
        /// Opposing-map counterpart of IsReferenceFace, with the same matching rule.
        /// </summary>
        public bool IsOpposingFace(LabeledBrep labeledBrep, int faceInd)
        {
            if (!_opposingFaceInfo.TryGetValue(labeledBrep.Id, out var s))
            {
                return false;
            }

            var inds = s.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                1e-10))).faceInds;

            return inds != null && inds.Contains(faceInd);
        }

        public IwSurface GetReferenceSurface()
        {
            return _referenceSurface.surface;
        }

        public IwSurface GetOpposingSurface()
        {
            return _opposingSurface.surface;
        }

        public bool ReferenceSurfaceNormalIsOutward()
        {
            return _referenceSurface.normalIsOutward;
        }

        public bool OpposingSurfaceNormalIsOutward()
        {
            return _opposingSurface.normalIsOutward;
        }

        /// <summary>
        /// The reference surface's normal turned to point out of the product, at the point of
        /// relative parameters (u, v) of its natural domain (0.5, 0.5 is the middle).
        /// </summary>
        public IwVector3d GetOutwardRefNormal(double u = 0.5, double v = 0.5)
            => OutwardNormal(GetReferenceSurface(), ReferenceSurfaceNormalIsOutward(), u, v);

        /// <summary>
        /// As GetOutwardRefNormal, for the opposing surface.
        /// </summary>
        public IwVector3d GetOutwardOppoNormal(double u = 0.5, double v = 0.5)
            => OutwardNormal(GetOpposingSurface(), OpposingSurfaceNormalIsOutward(), u, v);

        /// <summary>
        /// Maps the relative (u, v) into the natural domain linearly. For a u range of [2, 6] and u
        /// = 0.5 this gives 2 + 0.5 * 4 = 4. The evaluated normal is negated when the surface's own
        /// normal points inward.
        /// </summary>
        private static IwVector3d OutwardNormal(IwSurface surface, bool normalIsOutward, double u, double v)
        {
            var domain = surface.NaturalUVDomain;
            var uv = new IwVector2d(domain.Min.x + u * (domain.Max.x - domain.Min.x), domain.Min.y + v * (domain.Max.y - domain.Min.y));
            var normal = surface.EvaluateNormal(uv);
            return normalIsOutward ? normal : -normal;
        }

        /// <summary>
        /// Uses the underlying surfaces when they are planes or cylinders, otherwise a surface obtained from the
        /// lead faces.
        /// </summary>
        /// <param name="labeledBrep"></param>
        /// <returns></returns>
        public BooleanBase GetBaseSurfaceForBooleans(LabeledBrep labeledBrep)
        {
            // Stored surfaces are in world space, and the inverse brings them into the brep's
            // local frame, where its faces live.
            var inverseTransform = labeledBrep.Transformation.Invert();

            // An analytic reference surface wins regardless of which faces the brep holds, and an
            // analytic opposing surface is tried only after that.
            if (_referenceSurface.surface is IwPlane || _referenceSurface.surface is IwCylinder)
            {
                return new BooleanBase(_referenceSurface.surface.GetTransformed(inverseTransform), false,
                    _referenceSurface.normalIsOutward);
            }

            if (_opposingSurface.surface is IwPlane || _opposingSurface.surface is IwCylinder)
            {
                return new BooleanBase(_opposingSurface.surface.GetTransformed(inverseTransform), true,
                    _opposingSurface.normalIsOutward);
            }

            // Counts come from the same Id-then-transform lookup as the index getters; a missing
            // entry counts as zero.
            var refCount = 0;
            var oppCount = 0;
            if (_referenceFaceInfo.TryGetValue(labeledBrep.Id, out var s))
            {
                var inds = s.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                    1e-10))).faceInds;
                if (inds != null)
                {
                    refCount = inds.Count;
                }
            }

            if (_opposingFaceInfo.TryGetValue(labeledBrep.Id, out var s2))
            {
                var inds = s2.FirstOrDefault((info => info.sourceTransform.Equal(labeledBrep.Transformation,
                    1e-10))).faceInds;
                if (inds != null)
                {
                    oppCount = inds.Count;
                }
            }

            // Does it contain any lead faces?
            var refHasFaces = refCount != 0;
            var oppHasFaces = oppCount != 0;

            // If it only contains lead faces from one surface, we use that one, no need to consider the number of faces
            if (refHasFaces && !oppHasFaces)
            {
                // Faces are taken from labeledBrep.Brep in its local frame, so the surface built
                // from them needs no inverse transform.
                var (baseSurface, baseNormal) =
                    SurfaceFromLeadFaces(GetReferenceFaces(labeledBrep), Tolerance);
                return new BooleanBase(baseSurface, false, baseNormal);
            }

            if (!refHasFaces && oppHasFaces)
            {
                var (baseSurface, baseNormal) =
                    SurfaceFromLeadFaces(GetOpposingFaces(labeledBrep), Tolerance);
                return new BooleanBase(baseSurface, true, baseNormal);
            }

            // If it has neither ref or opp faces, just grab reference surface
            if (!refHasFaces && !oppHasFaces)
            {
                // With no lead faces on this placement, the world reference surface is moved into
                // the local frame.
                return new BooleanBase(_referenceSurface.surface.GetTransformed(inverseTransform), true,
                    _referenceSurface.normalIsOutward);
            }

            // Return ref surface if it can be obtained without fitting
            var (_baseSurface, _baseNormalOutward) = SurfaceFromLeadFaces(GetReferenceFaces(labeledBrep), Tolerance, false);
            // With allowFitting false, a null result means the reference faces share no exact
            // surface.
            if (_baseSurface != null)
            {
                return new BooleanBase(_baseSurface, false, _baseNormalOutward);
            }

            // If reference needs fitting, choose opposing.
            (_baseSurface, _baseNormalOutward) = SurfaceFromLeadFaces(GetOpposingFaces(labeledBrep), Tolerance);
            // Fitting is allowed here, so this is null only when the first opposing face yields no
            // surface or every fitting path fails.
            if (_baseSurface != null)
            {
                return new BooleanBase(_baseSurface, true, _baseNormalOutward);
            }

            // Lastly, decide on the number of lead faces.

            if (refCount > oppCount)
            {
                // For example, 3 reference faces against 1 opposing face choose the opposing side.
                var (baseSurface, baseNormal) = SurfaceFromLeadFaces(GetOpposingFaces(labeledBrep), Tolerance);
                return new BooleanBase(baseSurface, true, baseNormal);
            }
            else
            {
                // A tie, such as 2 against 2, chooses the reference side.
                var (baseSurface, baseNormal) = SurfaceFromLeadFaces(GetReferenceFaces(labeledBrep), Tolerance);
                return new BooleanBase(baseSurface, false, baseNormal);
            }
        }


        /// <summary>
        /// Return a surface from faces. returns null if no fit was found within the tolerance and when allowFitting = false.
        /// </summary>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static (IwSurface surface, bool normalOutward) SurfaceFromLeadFaces(IList<Face> faces, double tol,
            bool allowFitting = true)
        {
            // Treats the faces as already in the wanted frame by pairing each with the identity
            // transform. It passes null for sharedSurfaces.
            return SurfaceFromLeadFaces(null,
                faces.Select((f) => (f, TransformSRT.Identity())).ToList(), tol, allowFitting);
        }

        /// <summary>
        /// Return a surface from faces, allowFitting specifies whether fitting can be done when no surface with exact fit can be made.
        /// </summary>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static (IwSurface surface, bool normalOutward) SurfaceFromLeadFaces(
            IEnumerable<IwSurface> sharedSurfaces, IList<(Face face, TransformSRT transform)> faces, double tol,
            bool allowFitting = true)
        {
            // Test if all surfaces are the same as the first
            var refSurface = faces[0].face.GetSurface(true).GetTransformed(faces[0].transform);
            // faces[0] is read without a count check, so an empty list is not handled here. A null
            // surface from the first face gives a null result marked outward.
            if (refSurface == null)
            {
                return (null, true);
            }

            // The first face's orientation is the one returned with every exact match; the fitted
            // paths return their own flag.
            var normalOutward = faces[0].face.SurfaceNormalIsOutward();

            // If there is only one face, ignore everything and return first surface.
            if (faces.Count == 1)
            {
                return (refSurface, normalOutward);
            }

            // If surfaces are available by which we can determine compatibility other than by oriented point fitting...
            if (sharedSurfaces.IsNullOrEmpty() || sharedSurfaces.All(s => s is IwPlane || s is IwCylinder))
            {
                // Analytic first surface: coincidence domains of every face's surface, the first
                // included, are merged into refSurface, and no check is made that the other faces
                // lie on it.
                if (refSurface is IwPlane || refSurface is IwCylinder)
                {
                    foreach (var s in faces.Select(f => f.face.GetSurface(true).GetTransformed(f.transform)))
                    {
                        refSurface.UnionCoincidenceDomains(s);
                    }

                    return (refSurface, normalOutward);
                }
            }
            else
            {
                // Shared surfaces that are not all planes or cylinders refuse an analytic first
                // surface outright.
                if (refSurface is IwPlane || refSurface is IwCylinder)
                {
                    return (null, true);
                }
            }

            // If all surfaces are the same, they are allowed to be untrimmed, meaning that they can actually
            // really have infinite parametric domains.
            var faceInfos = new List<FaceInfo>();
            // Only IwFace and IwPolyFace are collected; other face kinds add nothing to the checks
            // and fitting below.
            foreach (var f in faces)
            {
                var s = f.face.Get();
                if (s is IwFace iwFace)
                {
                    // The face's UV extent comes from edge samples (5 per edge); when none can be
                    // found, GetValueOrDefault supplies a default extent.
                    faceInfos.Add(new FaceInfo(
                        iwFace.Surface.GetTransformed(f.transform),
                        iwFace.SurfaceNormalIsOutward(),
                        BrepSampling.GetFaceUVDomainFromEdgeSamples(iwFace, 5).GetValueOrDefault()));
                    continue;
                }

                if (s is IwPolyFace polyFace)
                {
                    // Poly faces become a plane that is always treated as outward, spanning its
                    // whole natural domain.
                    var plane = PolyTopologyAnalysis.GetPlaneFromPolyFace(polyFace, true);
                    faceInfos.Add(new FaceInfo(plane.GetTransformed(f.transform), true, plane.NaturalUVDomain));
                }
            }


            // Compared with ==, so the first surface is returned only when every collected face
            // surface compares equal to it.
            if (faceInfos.All(s => s.Surface == refSurface))
            {
                return (refSurface, normalOutward);
            }

            // The exact-only mode ends here with a null surface.
            if (!allowFitting)
            {
                return (null, true);
            }

            // If not, try to fit a surface.
            var (extrSurface, tmpOut) = FittedExtrusionSurface(faceInfos, tol);
            // A joined extrusion is preferred over a free-form fit, and its flag says whether its
            // own normal points outward.
            if (extrSurface != null)
            {
                return (extrSurface, tmpOut);
            }

            var points = new List<IwVector3d>();
            var normals = new List<IwVector3d>();

            foreach (var info in faceInfos)
            {
                var surf = info.Surface;

                // Each face gives a 20 by 20 grid of samples over its edge-derived domain, or over
                // the whole natural domain when that domain does not lie inside the natural one
                // within 1e-10.
                var samples = surf.SampleSurface(20, 20,
                    !info.Domain.IsContainedBy(surf.NaturalUVDomain, 1e-10)
                        ? surf.NaturalUVDomain
                        : info.Domain);
                foreach (var (point, normal) in samples)
                {
                    points.Add(point);
                    // Normals are turned to point outward before fitting, which is why the results
                    // below are returned with true.
                    normals.Add(!info.Outward ? -normal : normal);
                }
            }

            var fitted =
                IwSurfaceFitting.CreateFittedSurfaceFromPointsAndNormals(points, normals, 5, 1.0, tol, 1.0, 1.0, false, false,
                    out var _);

            // A fitted B-spline that is recognized as a surface of extrusion within tol is
            // replaced by that simpler surface.
            if (fitted is IwBSplineSurface nurbsSurface &&
                nurbsSurface.IsNurbSurfaceSurfOfExtrusion(out var surfOfInterp, tol))
            {
                return (surfOfInterp, true);
            }

            return (fitted, true);
        }

        private static (IwSurface surface, bool normalOutward) FittedExtrusionSurface(
            IEnumerable<FaceInfo> surfacesAndOrientations, double tol)
        {
            // Fails fast when the surfaces cannot be joined into a single extrusion within tol.
            var extrusion =
                SurfOfExtrusionUnifier.JoinAsSurfOfExtrusion(
                    surfacesAndOrientations.Select((s) => s.Surface).ToList(), tol);
            if (extrusion == null)
            {
                return (null, true);
            }

            // Both orientations start as possible; each sample removes the one it contradicts.
            var normalOutwardFoundMatch = true;
            var normalInwardFoundMatch = true;
            const double cosAngleDevTol = 0.1;
            foreach (var info in surfacesAndOrientations)
            {
                var surf = info.Surface;
                var samples = surf.SampleSurface(5, 5,
                    !info.Domain.IsContainedBy(surf.NaturalUVDomain, 1e-10)
                        ? surf.NaturalUVDomain
                        : info.Domain);
                foreach (var (worldPoint, worldNormal) in samples)
                {
                    // Every sample point must project onto the extrusion within tol, or the join
                    // is rejected.
                    var droppedPoint = extrusion.DropPoint(worldPoint, tol);
                    if (droppedPoint == null)
                    {
                        return (null, true);
                    }

                    var localSampleNormal = extrusion.EvaluateNormal(droppedPoint.Value);
                    var sampleNormal = !info.Outward ? -worldNormal : worldNormal;
                    // Parallel means the extrusion normal agrees with the outward sample normal
                    // and rules out the inward case. A sample that agrees after an earlier one
                    // disagreed ends with null.
                    if (localSampleNormal.IsParallel(sampleNormal, cosAngleDevTol))
                    {
                        normalInwardFoundMatch = false;
                        if (normalOutwardFoundMatch)
                        {
                            continue;
                        }

                        return (null, true);
                    }
                    else if (localSampleNormal.IsAntiparallel(sampleNormal, cosAngleDevTol))
                    {
                        normalOutwardFoundMatch = false;
                        if (normalInwardFoundMatch)
                        {
                            continue;
                        }

                        return (null, true);
                    }

                    // A sample normal neither parallel nor antiparallel within the allowed
                    // deviation rejects the join.
                    return (null, true);
                }
            }

            // Exactly one flag must remain. If all samples agree, the result is (extrusion, true);
            // if all oppose, it is (extrusion, false). With no samples at all, both flags stay
            // true and the result is null.
            return normalOutwardFoundMatch == !normalInwardFoundMatch
                ? ((IwSurface) extrusion, normalOutwardFoundMatch)
                : (null, true);
        }


        /// <summary>
        /// Surface moved into the common frame, whether its normal points outward, and the UV
        /// extent to sample it over.
        /// </summary>
        private struct FaceInfo
        {
            public readonly IwSurface Surface;
            public readonly bool Outward;
            public readonly IwExtent2d Domain;

            public FaceInfo(IwSurface surface, bool outward, IwExtent2d domain)
            {
                Surface = surface;
                Outward = outward;
                Domain = domain;
            }
        }

        /// <summary>
        /// Just draws faces that are lead using green and blue appearance.
        /// </summary>
        public void Draw(LabeledBrep labeledBrep, bool inWorld = true)
        {
            // In world mode the brep is cloned into world space and relabeled with the identity
            // transform. Face lookup then matches only entries stored under an identity placement.
            LabeledBrep brep = labeledBrep;
            var inverseTransform = labeledBrep.Transformation.Invert();
            if (inWorld)
            {
                var worldBrep = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
                brep = new LabeledBrep(worldBrep, labeledBrep.Id, TransformSRT.Identity());
            }

            var refFaces = GetReferenceFaces(brep);
            var oppFaces = GetOpposingFaces(brep);

            // Reference faces and surface are drawn in green, opposing ones in blue; the colour
            // stays set for whatever is drawn next.
            Teltazo.SolidsSharp.Core.Gfx.Green();
            if (refFaces.Any())
            {
                foreach (var f in refFaces)
                {
                    f.Draw(CurveDisplayType.EdgesOnly);
                }
            }

            var refSurface = GetReferenceSurface();
            if (!inWorld)
            {
                refSurface.GetTransformed(inverseTransform).Draw();
            }
            else
            {
                refSurface.Draw();
            }

            Teltazo.SolidsSharp.Core.Gfx.Blue();
            if (oppFaces.Any())
            {
                foreach (var f in oppFaces)
                {
                    f.Draw(CurveDisplayType.EdgesOnly);
                }
            }

            var oppSurface = GetOpposingSurface();
            if (!inWorld)
            {
                oppSurface.GetTransformed(inverseTransform).Draw();
            }
            else
            {
                oppSurface.Draw();
            }
        }


        /// <summary>
        /// brep.Identifier -> face indices and the source transformation for the brep the indices were contained in
        /// Can be used to reconstruct _referenceFaceInfo.
        /// </summary>
        private void SetReferenceFaces(Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>>
            refFaceIds)
        {
            // Stores the given dictionary object itself; Flip, Transform and ReadLeadSurfaces
            // depend on this.
            _referenceFaceInfo = refFaceIds;
        }

        /// <summary>
        /// brep.Identifier -> face indices and the source transformation for the brep the indices were contained in
        /// Can be used to reconstruct _opposingFaceInfo.
        /// </summary>
        private void SetOpposingFaces(Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>>
            oppFaceIds)
        {
            _opposingFaceInfo = oppFaceIds;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Reference entries are written first without a heading, then the opposing block under
            // its heading, then both surfaces with their outward flags.
            AppendFaceInfo(sb, _referenceFaceInfo);
            sb.AppendLine();
            sb.AppendLine("Opposing faces");
            AppendFaceInfo(sb, _opposingFaceInfo);
            sb.AppendLine(_referenceSurface.surface.ToString() + " " + _referenceSurface.normalIsOutward);
            sb.AppendLine(_opposingSurface.surface.ToString() + " " + _opposingSurface.normalIsOutward);

            return sb.ToString();
        }

        internal static void AppendFaceInfo(StringBuilder sb,
            Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>> dict)
        {
            // For each brep Id this writes a tab, the Id and a colon, then each stored transform
            // on its own line followed by its index list.
            foreach (var kvp in dict)
            {
                var t = new StringBuilder();
                sb.Append('\t');
                sb.Append(kvp.Key);
                sb.Append(": ");
                foreach (var (transform, faceInds) in kvp.Value)
                {
                    t.AppendLine(transform.ToString());
                    t.Append('\t');
                    t.Append("Indices: ");
                    t.Append(string.Join(" ", faceInds));
                }

                sb.Append(t);
            }

            sb.AppendLine();
        }

        /// <summary>
        /// Layout: reference surface, its flag, opposing surface, its flag, tolerance as double,
        /// interpolation flag, then the reference and opposing face maps. ReadLeadSurfaces must
        /// read in this same order, and since the interpolation flag is always written, this output
        /// matches version 3 or later.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            ReadWriteUtils.WriteBinary(_referenceSurface.surface, writer, null);
            writer.Write(_referenceSurface.normalIsOutward);

            ReadWriteUtils.WriteBinary(_opposingSurface.surface, writer, null);
            writer.Write(_opposingSurface.normalIsOutward);

            writer.Write(Tolerance);
            writer.Write(ObtainedByInterpolatingFitting);

            WriteFaceInfo(_referenceFaceInfo, writer);
            WriteFaceInfo(_opposingFaceInfo, writer);
        }

        private void WriteFaceInfo(Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>> facesInfo,
            BinaryWriter writer)
        {
            // Each map is written as an Int32 entry count, then per entry a UInt32 Id and an Int32
            // list count. Each list item holds a transform, an Int32 index count and the Int32
            // indices.
            writer.Write(facesInfo.Count);
            foreach (var kvp in facesInfo)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value.Count);
                foreach (var info in kvp.Value)
                {
                    info.sourceTransform.SerializeBinary(writer);
                    writer.Write(info.faceInds.Count);
                    foreach (var ind in info.faceInds)
                    {
                        writer.Write(ind);
                    }
                }
            }
        }

        /// <summary>
        /// Reads exactly the layout written by WriteFaceInfo; a duplicate Id in the stream makes
        /// Dictionary.Add throw.
        /// </summary>
        private static Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>> ReadFaceInfo(
            BinaryReader reader)
        {
            var outDict = new Dictionary<uint, List<(TransformSRT sourceTransform, IList<int> faceInds)>>();
            var dictN = reader.ReadInt32();
            while (dictN-- > 0)
            {
                var id = reader.ReadUInt32();
                var infoN = reader.ReadInt32();

                var facesInfos = new List<(TransformSRT sourceTransform, IList<int> faceInds)>();
                while (infoN-- > 0)
                {
                    var transform = TransformSRT.DeserializeBinary(reader);
                    var faceIndN = reader.ReadInt32();
                    var faceInds = new List<int>();
                    while (faceIndN-- > 0)
                    {
                        faceInds.Add(reader.ReadInt32());
                    }

                    facesInfos.Add((transform, faceInds));
                }

                outDict.Add(id, facesInfos);
            }

            return outDict;
        }

        public static LeadSurfaces ReadLeadSurfaces(BinaryReader reader, int version)
        {
            var refS = ReadWriteUtils.ReadBinary<IwSurface>(reader);
            var refBool = reader.ReadBoolean();
            var oppS = ReadWriteUtils.ReadBinary<IwSurface>(reader);
            var oppBool = reader.ReadBoolean();
            var tol = reader.ReadDouble();
            // The && skips the read for versions below 3, so streams without the flag stay aligned
            // and get false.
            var areSurfacesObtainedFromInterpolation = version >= 3 && reader.ReadBoolean();

            var outLS = new LeadSurfaces(refS, refBool, oppS, oppBool, tol,
                areSurfacesObtainedFromInterpolation);
            // Reference map before opposing, matching the order in Write.
            outLS.SetReferenceFaces(ReadFaceInfo(reader));
            outLS.SetOpposingFaces(ReadFaceInfo(reader));
            return outLS;
        }
    }
}
