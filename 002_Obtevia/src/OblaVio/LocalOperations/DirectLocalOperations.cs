/*
 * Replaces the surfaces of selected faces of a boundary representation and rebuilds its topology.
 * SetSurfaces builds an intersection graph from a frame of the input, swaps in the new surfaces,
 * recomputes the existing intersections, then constructs and validates a new body.
 * HandleSelfIntersections then uses a SurfaceRelation to intersect groups of surfaces: one group
 * per changed surface and one for all other faces. If any of those pairs yields curves, or
 * validation failed, the body is rebuilt from the relation frame merged with a frame of the
 * changed faces. FaceCleanup trims unwanted faces after each construction, and the result is
 * wrapped in the same representation kind as the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepTranslation;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace OblaVio.LocalOperations;

public static partial class DirectLocalOperations
{
    /// <summary>
    /// surfacesDiff pairs each face with its replacement surface. isBrepCorrect ends true only when
    /// the first construction produced a body, the body passed validation and no group
    /// intersections were found. The fallback path always sets it to false. An input that is
    /// neither an IwBrep nor an IwPolyBrep yields Brep.Empty().
    /// </summary>
    public static Brep? SetSurfaces(Brep brep, List<(Face, IwSurface)> surfacesDiff, out bool isBrepCorrect)
    {
        foreach (var face in brep.EnumerateFaces())
        {
            CreateOrientationAttribute(face);
        }

        var creator = new IntersectionGraphCreator();
        var frame = creator.CreateFrame(brep);

        var editor = new IntersectionGraphEditor(creator.CreateIntersectionGraph(frame));

        foreach (var (face, surface) in surfacesDiff)
        {
            // GetFaceSurface resolves the face through the same creator that built the frame, so
            // one creator instance must be used throughout.
            editor.ChangeSurface(creator.GetFaceSurface(face), surface);
        }

        // Surface changes are applied before intersections are recalculated, so the curves are
        // computed against the new surfaces.
        editor.ApplySurfacesChange();

        editor.RecalculateExistentIntersections();

        isBrepCorrect = ConstructBrep(editor.IntersectionGraph, out var result);


        // HandleSelfIntersections is evaluated first so that handledBrep and relations are
        // definitely assigned for the block. For a null constructed body it returns true, which
        // forces the fallback.
        if (HandleSelfIntersections(ref result, editor, out var handledBrep, out var relations) || !isBrepCorrect)
        {
            isBrepCorrect = false;
            // Builds a frame covering only the faces whose surfaces changed.
            var newOperationFrame = creator.CreateFrame(surfacesDiff.Select(pair => pair.Item1), out _, out _);
            // The relation frame holds the constructed body's frame plus any group frames, merged
            // with the changed-face frame.
            var mergedFrame = creator.MergeFrames(new List<IwBrep>() { relations.GetFrame(), newOperationFrame });
            
            var intersectionGraph = creator.CreateIntersectionGraph(mergedFrame);
            var cleanup = new FaceCleanup();
            // Unlike ConstructBrep, this path neither restores material regions nor runs the
            // validator.
            handledBrep = IGDirectBrepConstruction.CreateBrep(intersectionGraph, faceCleanup: cleanup).Brep;
        }

        return brep.Get() switch
        {
            IwBrep _ => new Brep(handledBrep),
            IwPolyBrep _ => new Brep(handledBrep.TranslateToPolyBrep()),
            _ => Brep.Empty()
        };
    }

    /// <summary>
    /// Returns false when construction yields no body. result is still assigned, so the caller can
    /// inspect it. Otherwise it restores material regions and shrinks geometry, then reports
    /// success only if validation with shell-orientation and manifold-edge checks returns no
    /// issues.
    /// </summary>
    private static bool ConstructBrep(IntersectionGraph ig, out IGDBCResult result)
    {
        var cleanup = new FaceCleanup();
        result = IGDirectBrepConstruction.CreateBrep(ig, faceCleanup: cleanup);

        if (result.Brep == null)
        {
            return false;
        }

        BrepRepairer.RestoreMaterialRegions(result.Brep);
        result.Brep.ShrinkGeometry();

        var opts = new ValidatorOptions();
        opts.Set(ValidatorOptions.Option.CheckShellOrientations, true);
        opts.Set(ValidatorOptions.Option.CheckManifoldEdges, true);

        return result.Brep.Validate(opts).IsNullOrEmpty();
    }

    /// <summary>
    /// A true result means the caller must rebuild. handledBrep starts as the freshly constructed
    /// body and is returned unchanged on the normal path.
    /// </summary>
    private static bool HandleSelfIntersections(ref IGDBCResult result, IntersectionGraphEditor igEditor, out IwBrep handledBrep, out SurfaceRelation relations)
    {
        relations = new SurfaceRelation(result.Brep);
        handledBrep = result.Brep;
        if (handledBrep == null)
        {
            return true;
        }

        StoreNewIntersections(ref result, igEditor, relations);

        // Building the group frames runs the intersections through the SurfaceRelation override,
        // which records each surface pair's curves.
        relations.CalculateNewEdges(result.Brep.Tolerance);
        return relations.AreThereNewIntersections();
    }

    /// <summary>
    /// Groups the body's surfaces. Faces produced from each changed surface, looked up through
    /// FacesMapping, form one group each, and all remaining faces form one final group. Example:
    /// changed surface A maps to 2 faces and B to 1, in a 10-face body, giving groups of 2, 1 and 7
    /// surfaces.
    /// </summary>
    private static void StoreNewIntersections(ref IGDBCResult result, IntersectionGraphEditor igEditor, SurfaceRelation relations)
    {
        // The marker records which faces already belong to a changed-surface group and is disposed
        // when the method ends.
        using var marker = IwTopology.GetMarker();
        foreach (var surface in igEditor.EnumerateAllChangedSurfaces())
        {
            if (result.FacesMapping.TryGetValue(surface, out var faces))
            {
                relations.AddGroup(faces.Select(face => face.Surface));

                foreach (var face in faces)
                {
                    marker.Mark(face);
                }
            }
        }

        List<IwSurface> withoutSurface = new List<IwSurface>();
        foreach (var face in result.Brep.EnumerateFaces())
        {
            if (!marker.IsMarked(face))
            {
                withoutSurface.Add(face.Surface);
            }
        }

        // Added even when empty, for instance when every face came from a changed surface.
        relations.AddGroup(withoutSurface);
    }

    private static void CreateOrientationAttribute(Face face)
    {
        
    }
}

/// <summary>
/// Pairs a bounding face with the side of its surface.
/// </summary>
public struct FaceBound
{
    public readonly IwFace BoundingFace;
    public readonly SurfaceSide SurfaceSide;

    public FaceBound(IwFace boundingFace, SurfaceSide surfaceSide)
    {
        BoundingFace = boundingFace;
        SurfaceSide = surfaceSide;
    }
}

/// <summary>
/// Same pairing as FaceBound, but it refers to the face by an integer id.
/// </summary>
public struct FaceBoundById
{
    public readonly int BoundingFaceId;
    public readonly SurfaceSide SurfaceSide;

    public FaceBoundById(int boundingFaceId, SurfaceSide surfaceSide)
    {
        BoundingFaceId = boundingFaceId;
        SurfaceSide = surfaceSide;
    }
}

#region distance ignoring surface intersection override

public static partial class DirectLocalOperations
{
    /// <summary>
    /// Serves as the intersection override of its own creator. It records intersection curves per
    /// surface pair, collects groups of surfaces and accumulates frames built from them.
    /// </summary>
    private class SurfaceRelation : ISurfacesIntersectionOverride
    {
        /// <summary>
        /// Keys are ordered tuples, but ContainIntersection checks both orders, so each unordered
        /// pair is computed once.
        /// </summary>
        private Dictionary<(IwSurface surface1, IwSurface surface2), List<IwCurve>> _intersections;
        private List<IEnumerable<IwSurface>> _relationGroups;
        private List<IwBrep> _frames;

        private IntersectionGraphCreator _creator;

        public SurfaceRelation(IwBrep brep)
        {
            _intersections = new Dictionary<(IwSurface, IwSurface), List<IwCurve>>();
            _relationGroups = new List<IEnumerable<IwSurface>>();
            _creator = new IntersectionGraphCreator();
            _creator.SurfaceIntersectionOverride = this;

            // The constructed body's frame always comes first. GetFrame returns it alone when no
            // group frames were added.
            _frames = new List<IwBrep>() { _creator.CreateFrame(brep) };
        }

        public bool AreThereNewIntersections()
        {
            // A pair stored with an empty curve list does not count.
            return _intersections.Any(pair => !pair.Value.IsNullOrEmpty());
        }

        public bool ContainIntersection(IwSurface surface1, IwSurface surface2, out List<IwCurve> intersections)
        {
            return _intersections.TryGetValue((surface1, surface2), out intersections)
                   || _intersections.TryGetValue((surface2, surface1), out intersections);
        }

        /// <summary>
        /// Skips pairs already recorded. The library intersection runs over each surface's
        /// NaturalUVDomain with a 20-degree angle tolerance. Its curve list is stored even when
        /// empty, which marks the pair as handled.
        /// </summary>
        public unsafe void AddIntersections(IwSurface surface1, IwExtent2d uvDomainSurface1, IwSurface surface2,
            IwExtent2d uvDomainSurface2, double? tol)
        {
            if (ContainIntersection(surface1, surface2, out _))
            {
                return;
            }
            var curves3D = new List<IwCurve>();
            
            // A stack-allocated two-flag buffer wrapped in a Span, which is why the method is
            // unsafe.
            var relativePositionTypes = stackalloc bool[2] { true, true };
            var resultSpan = new Span<bool>(relativePositionTypes, 2);
            surface1.GlobalSurfaceIntersect(surface1.NaturalUVDomain, surface2, surface2.NaturalUVDomain, resultSpan, tol, IwMath.DegreesToRadians(20), curves3D);
            
            _intersections[(surface1, surface2)] = curves3D;
        }

        public void AddIntersections(IwSurface surface1, IwSurface surface2, double? tol)
        {
            AddIntersections(surface1, surface1.NaturalUVDomain, surface2, surface2.NaturalUVDomain, tol);
        }
        public void AddIntersections(IwFace face1, IwFace face2)
        {
            // Uses the larger of the two face tolerances.
            AddIntersections(face1.Surface, face1.UVDomain, face2.Surface, face2.UVDomain, Math.Max(face1.Tolerance, face2.Tolerance));
        }

        public void AddGroup(IEnumerable<IwSurface> group)
        {
            _relationGroups.Add(group);
        }

        public void CalculateNewEdges(double tol)
        {
            // One frame is built per relation group with tolerance tol and a 20-degree angle
            // tolerance. Pair intersections during this call go through DoIntersection.
            _frames.AddRange(_creator.CreateFrames(_relationGroups, tol, IwMath.DegreesToRadians(20), false));
        }

        public IwBrep GetFrame()
        {
            if (_frames.Count <= 1)
            {
                return _frames[0];
            }

            return _creator.MergeFrames(_frames);
        }

        /// <summary>
        /// Adjacent faces in the creator's frame return true and are never recorded. Every other
        /// pair is recorded once through AddIntersections, and false is returned so the caller
        /// computes its own curves.
        /// </summary>
        public bool DoIntersection(IwSurface surface1, IwSurface surface2, double? opt3DApproximationTol, double? optAngleTolRadians,
            List<IwCurve> curves3D, List<IwTsectCurveType> curveTypes, List<double> deviations)
        {
            // ignore adjacent surfaces
            var face1 = _creator.GetFaceOfSurface(surface1);
            var face2 = _creator.GetFaceOfSurface(surface2);
            if (face1 != null && face2 != null)
            {
                if (face1.Value.EnumerateAdjacentFaces(false).Contains(face2.Value))
                {
                    return true;
                }
            }

            if (ContainIntersection(surface1, surface2, out _))
            {
                return false;
            }

            // The stored curves are not handed over: false makes the caller intersect the pair
            // into curves3D itself.
            AddIntersections(surface1, surface2, opt3DApproximationTol);

            return false;
        }
    }
}

public static partial class DirectLocalOperations
{
    /// <summary>
    /// Passed to brep construction. It copies the body without unwanted faces and outputs the face
    /// map produced by the copy.
    /// </summary>
    private class FaceCleanup : IFaceCleanup
    {
        public IwBrep DoFaceCleanup(IwBrep brep, out Dictionary<IwFace, IwFace> facesMap)
        {
            return DiffConstructionTools.CopyBrepWithoutUnwantedFaces(brep, out facesMap);
        }
    }
}

#endregion
