/*
 * Collects formwork pieces, as Boundary objects, for the faces of one element after another.
 * ExaminePath keeps each face that either does not point upward or belongs to a group found by
 * OpeningFacesDetector, and turns it into one or more boundaries. For each kept face, nearby
 * elements are found from the face's world extents. If no neighbour has a face lying on the same
 * surface, the whole face becomes one boundary. Otherwise, points stepped just outside each
 * touching face seed boundary searches that return the uncovered regions. Results pile up in
 * Formworks across calls until Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace Obtevia.CalculationBasis
{
    public struct FormworkFinderOpts
    {
        public FormworkFinderOpts(double topNormalMaxDeviationDegree)
        {
            TopNormalMaxDeviationDegree = topNormalMaxDeviationDegree;
        }

        /// <summary>
        /// Largest angle, in degrees, between a face's world normal and +Z for the face to count as
        /// a top face. If SetOpts is never called, this is 0, so only faces pointing almost exactly
        /// upward are treated as top faces.
        /// </summary>
        public double TopNormalMaxDeviationDegree { get; private set; }
    }

    public partial class FormworkFinder
    {
        private readonly Model _model;
        /// <summary>
        /// Length tolerance shared by the area, extent, surface-match and boundary calculations.
        /// </summary>
        private readonly double _tol;
        /// <summary>
        /// Angle tolerance in radians, used by two checks: the top-face test (after conversion to
        /// degrees) and the test for opposite normals.
        /// </summary>
        private readonly double _angleTolRad;

        private FormworkFinderOpts _opts;

        /// <summary>
        /// Filled by ExaminePath and emptied only by Reset.
        /// </summary>
        private readonly List<Formwork> _formworks = new List<Formwork>();

        public FormworkFinder(Model modelContext, double tol, double angleTolRad)
        {
            _model = modelContext;
            _tol = tol;
            _angleTolRad = angleTolRad;
        }

        public void SetOpts(FormworkFinderOpts opts)
        {
            _opts = opts;
        }
        
        
        /// <summary>
        /// Returns the live list rather than a copy, so callers see later additions and a later
        /// Reset.
        /// </summary>
        public List<Formwork> Formworks => _formworks;

        public async Task ExaminePath(GeometryTable.InstancePath path, Func<Task<bool>> isCanceledWithYield,
            ScopeFilter scopeFilter)
        {
            var openingFacesDetector = new OpeningFacesDetector(_model, _tol, _angleTolRad);
            await openingFacesDetector.ExaminePath(path, scopeFilter, isCanceledWithYield);
            var openingFacesGroups = openingFacesDetector.OpeningFacesGroups;
            // All opening groups are merged into one set, so a top face is still kept if any group
            // contains it.
            var openingFaces = new HashSet<Face>();
            foreach (var openingFacesGroup in openingFacesGroups)
            {
                openingFaces.UnionWith(openingFacesGroup);
            }

            var labeledBrep = await path.GetBrep();
            TransformSRT toWorldCurrentFsp = labeledBrep.Transformation;

            double sumArea = 0;
            foreach (var face in labeledBrep.Brep.EnumerateFaces())
            {
                // With a 10° threshold, a slab's upper face (0° from +Z) is skipped, while its
                // sides (90°) and its underside (180°) are kept.
                if (!IsTopFace(face, toWorldCurrentFsp) || openingFaces.Contains(face))
                {
                    var faceData = new CalculationUtilities.FaceData(path, face);
                    var boundaries = await ObtainFreeBoundary(faceData, scopeFilter, isCanceledWithYield);
                    // A face partly covered by neighbours can give several boundaries, and each
                    // one becomes its own Formwork.
                    foreach (var variable in boundaries)
                    {
                        sumArea += BrepAnalysis.CalculateFaceArea(face, _tol);
                        _formworks.Add(new Formwork(variable));
                    }
                }
            }
        }

        private bool IsTopFace(Face face, TransformSRT toWorld)
        {
            // The face normal is moved into world space and unitized before the angle with +Z is
            // measured. For example, a face sloped 30° is a top face under a 45° threshold, but a
            // vertical wall is not.
            var normal = toWorld.TransformVector(TopologyAnalysis.GetFaceNormal(face));
            normal.Unitize();
            var unitZ = IwVector3d.UnitZ;
            if (DoubleCompare.Greater(normal.AngleBetweenInDegreesUnitizedVectors(unitZ), _opts.TopNormalMaxDeviationDegree,
                    IwMath.RadiansToDegrees(_angleTolRad)))
            {
                return false;
            }

            return true;
        }

        private async Task<List<Boundary>> ObtainFreeBoundary(CalculationUtilities.FaceData faceData,
            ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            var boundaries = new List<Boundary>();
            var relations = await _model.GetRelationTable();
            var declarations = await _model.GetDeclarationTable();
            var spatialTree = await _model.GetSpatialTree();

            // If no extents can be computed for the face, an empty list is returned, so the face
            // adds no formwork.
            if (BoundingBoxUtilities.CalculateExtents(faceData.Face, faceData.Path.LeafToWorld()) is not { } faceExtent)
            {
                return boundaries;
            }

            var nearElements = CalculationUtilities
                .NearElements(faceExtent, declarations, spatialTree, faceData.Path.ProductGuid, _tol, scopeFilter)
                .ToHashSet();

            // With no nearby elements nothing can cover the face, so the whole face becomes a
            // single boundary.
            if (!nearElements.Any())
            {
                boundaries.Add(ConvertToBoundary(faceData));
                return boundaries;
            }
            
            var geomTable = await _model.GetGeometry();

            List<Brep> brepsOfFacesWithMatchingSurface = new List<Brep>();
            var instPaths = new List<GeometryTable.InstancePath>();
            foreach (var innerElementGuid in nearElements)
            {
                instPaths.AddRange(await CalculationUtilities.CollectInstancePathsWithAggregates(innerElementGuid, geomTable,
                    relations, scopeFilter));
            }

            // All instance paths are prefetched together before the loop reads each brep one at a
            // time.
            GeometryTableQuery.Prefetch(geomTable, instPaths);
            foreach (var instPath in instPaths)
            {
                var labeledBrepInnerCut = await instPath.GetBrep();
                TransformSRT transfoTouchingFace = labeledBrepInnerCut.Transformation;
                foreach (var face in labeledBrepInnerCut.Brep.GetFaces())
                {
                    AddIfMatching(faceData, face, transfoTouchingFace, brepsOfFacesWithMatchingSurface);
                }
            }

            // Nearby elements exist, but none has a face on the same surface, so the face again
            // counts as fully free.
            if (!brepsOfFacesWithMatchingSurface.Any())
            {
                boundaries.Add(ConvertToBoundary(faceData));
                return boundaries;
            }
            
            var boundariesOfFaceParts = await DetectBoundariesForFreeRegionsOfFace(faceData,
                nearElements, brepsOfFacesWithMatchingSurface, isCanceledWithYield, scopeFilter);
            return boundariesOfFaceParts;
        }
        
        /// <summary>
        /// Keeps a neighbour face only if it touches the studied face: both faces must be planar
        /// with opposite world normals, or both must be non-planar. In either case their world
        /// surfaces must also be the same geometry within _tol. A match is added as a single-face
        /// brep in world coordinates.
        /// </summary>
        private void AddIfMatching(in CalculationUtilities.FaceData studiedFaceData, in Face touchingFaceToCheck,
            TransformSRT transfoTouchingFace, List<Brep> brepsOfMatchedfaces)
        {
            (bool planar, bool nonPlanar) = GetPlanarity(studiedFaceData.Face, touchingFaceToCheck);
            if (planar)
            {
                var normalDir = studiedFaceData.Path.LeafToWorld().TransformVector(studiedFaceData.Face.GetFaceNormal());
                var normalAdjacent = transfoTouchingFace.TransformVector(touchingFaceToCheck.GetFaceNormal());
                if (!DoubleCompare.Equal(normalDir.AngleBetweenInRadians(normalAdjacent), Math.PI, _angleTolRad))
                {
                    return;
                }
            }
            else if (!nonPlanar)
            {
                return;
            }

            // The studied surface is moved into world space so that it can be compared with the
            // neighbour's surface, which is also in world space.
            IwSurface surf1 = studiedFaceData.Path.LeafToWorld().GetTransformedSurface(studiedFaceData.Face.GetSurface(false));
            {
                IwSurface surf2 = transfoTouchingFace.GetTransformedSurface(touchingFaceToCheck.GetSurface(false));
                if (surf1.SameGeometryWith(surf2, _tol, out _, out _))
                {
                    var brep = touchingFaceToCheck.Brep.CopyFaces(new List<Face>() { touchingFaceToCheck });
                    brep.Transform(transfoTouchingFace);
                    brepsOfMatchedfaces.Add(brep);
                }
            }
        }

        private static (bool, bool) GetPlanarity(Face face1, Face face2)
        {
            bool planar1 = face1.IsPlanar();
            bool planar2 = face2.IsPlanar();
            // Returns (both planar, both non-planar). A mixed pair gives (false, false), and
            // AddIfMatching rejects it.
            return (planar1 && planar2, !planar1 && !planar2);
        }

        private Boundary ConvertToBoundary(CalculationUtilities.FaceData faceData)
        {
            // Every edge gets an empty BoundingInfo, because no bounding element was found for a
            // face that stands alone.
            var emptyEdgebbs = faceData.Face.EnumerateEdges().ToDictionary(e => e,
                e => new BoundingElementsFinder.BoundingInfo());
            // The face is copied into its own brep and moved to world space, so the boundary does
            // not depend on the source element's coordinates.
            var faceBrepCopy = faceData.Face.Brep.CopyFaces(new List<Face> { faceData.Face });
            faceBrepCopy.Transform(faceData.Path.LeafToWorld());
            return new Boundary(faceBrepCopy, emptyEdgebbs, _tol);
        }

        private async Task<List<Boundary>> DetectBoundariesForFreeRegionsOfFace(CalculationUtilities.FaceData faceData,
            HashSet<QGuid> nearElements,
            List<Brep> brepsOfFacesWithMatchingSurface, Func<Task<bool>> isCanceledWithYield,
            ScopeFilter scopeFilter)
        {
            var boundaries = new List<Boundary>();
            
            var transfoStudiedFace = faceData.Path.LeafToWorld();
            var checkedFaceBrepCopy = faceData.Face.Brep.CopyFaces(new List<Face>() { faceData.Face });
            checkedFaceBrepCopy.Transform(transfoStudiedFace);
            // The step scales with the smallest edge. For example, a smallest edge of 1000 gives a
            // step of 0.06 and an on-face tolerance of 0.012.
            var minEdgeLength = MinEdgeLength(checkedFaceBrepCopy, brepsOfFacesWithMatchingSurface);
            var stepOutAdjacentFace = minEdgeLength * 0.00006;
            var isInsideAdjacentFaceTolerance = stepOutAdjacentFace * 0.2;

            foreach (var inner in brepsOfFacesWithMatchingSurface)
            {
                // Sample points lie the step distance outside each touching face and can fall on
                // the free part of the studied face.
                foreach (var samplePoint in GetOuterSamplePointsForAllFaces(inner, stepOutAdjacentFace))
                {
                    // A sample point is skipped if it lies on any touching face or inside a
                    // boundary already found, so each free region is searched only once.
                    bool isInsideAdjacentFacesAndExistingBoundariess =
                        brepsOfFacesWithMatchingSurface.Any(brep =>
                            TopologyAnalysis.IsPointOnSurfaceOfBrep(brep, samplePoint, isInsideAdjacentFaceTolerance)) ||
                        boundaries.Any(boundary => boundary.IsPointInside(samplePoint));
                    
                    if (!isInsideAdjacentFacesAndExistingBoundariess)
                    {
                        // The search starts at the sample point and is limited to the studied face
                        // copy. The nearby elements are the candidates that can bound it.
                        var finder = new BoundingElementsFinder(samplePoint, _model, null, false, _tol);
                        finder.AddSelectedBrep(checkedFaceBrepCopy);
                        const bool recordBoundingInfo = true;
                        await finder.AddPossibleBoundingElements(nearElements, scopeFilter, recordBoundingInfo, null, null,
                            isCanceledWithYield);
                        var boundary = await finder.FindBoundary(isCanceledWithYield);
                        // Empty search results are dropped, so only real free regions become
                        // boundaries.
                        if (!boundary.IsEmpty())
                            boundaries.Add(await BoundaryDetector.ConvertToBoundary(boundary, _tol));
                    }
                }
            }

            return boundaries;
        }

        /// <summary>
        /// Gives the smallest approximate edge length over the studied face and all matched faces.
        /// The list is non-empty here, because the caller returns earlier when nothing matched.
        /// </summary>
        private static double MinEdgeLength(Brep checkedFaceBrepCopy, List<Brep> brepsOfFacesWithMatchingSurface) => Math.Min(
            brepsOfFacesWithMatchingSurface.Select(br => br.EnumerateEdges().Select(ed => ed.ApproximateLength()).Min())
                .Min(),
            checkedFaceBrepCopy.EnumerateEdges().Select(ed => ed.ApproximateLength()).Min());

        /// Reset the formwork finder, so it can restart the search for new formworks
        public void Reset()
        {
            // Only the results are cleared; the model, tolerances and options stay as they were.
            _formworks.Clear();
        }
    }
   
}
