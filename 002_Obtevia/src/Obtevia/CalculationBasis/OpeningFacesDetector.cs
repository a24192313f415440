/*
 * Finds the faces of a studied element's solid that line openings through it and groups them into
 * connected sets, along with facing counterpart faces on neighbouring elements or on other
 * instances of the same product. ExaminePath drives the work: it loads the instance's brep and
 * lead surfaces, collects faces touched by nearby opening or void breps, adds faces found through
 * concave and convex edges of the lead faces, grows them by flood fill, then searches neighbours
 * for counterparts. Finally it keeps only the graph components that touch neighbours of both lead
 * sides. Results accumulate in the instance fields across calls until Reset clears them, and
 * OpeningFacesCopiesBreps turns the stored groups into world-space breps and caches that list.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.FloodFill;
using Obtevia.Graph;
using Obtevia.GeometryOperations;
using Obtevia.RecognitionUtils;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BoundingBoxes;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Graph;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    public partial class OpeningFacesDetector
    {
        /// <summary>
        /// tol is the search distance used to find nearby elements. Options starts with default
        /// values and can be replaced before ExaminePath, because its ratios are read during the
        /// examination.
        /// </summary>
        public OpeningFacesDetector(Model modelContext, double tol, double angleTolRad)
        {
            _model = modelContext;
            _tol = tol;
            AngleTolRad = angleTolRad;
            Options = new OpeningFacesDetectorOpts();
        }

        public OpeningFacesDetectorOpts Options { get; set; }

        /// <summary>
        /// Each set is one connected group of the studied brep's faces. The set is mapped to world
        /// space with the studied instance's transformation when copies are made.
        /// </summary>
        public List<HashSet<Face>> OpeningFacesGroups => _openingFacesGroups;

        /// <summary>
        /// Each entry holds counterpart faces from another brep, that brep's transformation and the
        /// studied face they answer.
        /// </summary>
        public List<MultiBrepOpeningFaces> MultiBrepOpeningFacesGroups => _multiBrepOpeningFacesGroups;

        /// <summary>
        /// The first call that finds groups fills the cache, and later calls return it unchanged,
        /// so results from a further ExaminePath only appear after Reset. With no groups, the list
        /// stays empty and is rebuilt on every call.
        /// </summary>
        public async Task<List<List<Brep>>> OpeningFacesCopiesBreps()
        {
            if (_openingFacesGroupsCopiesBreps.Any())
                return _openingFacesGroupsCopiesBreps;

            foreach (HashSet<Face> faceGroup in OpeningFacesGroups)
            {
                _openingFacesGroupsCopiesBreps.Add(faceGroup.MakeBrepFromFaceGroup(_toWorldStudiedFsp));
            }

            foreach (MultiBrepOpeningFaces multiBrepOpeningFacesGroup in MultiBrepOpeningFacesGroups)
            {
                // Counterpart faces are placed with the transformation of the brep they came from,
                // while the base face belongs to the studied brep and uses the studied instance's
                // transformation; both end up in one list per group.
                var breps = multiBrepOpeningFacesGroup
                    .Faces.MakeBrepFromFaceGroup(multiBrepOpeningFacesGroup.ToWorld)
                    .Concat(new HashSet<Face>() { multiBrepOpeningFacesGroup.BaseFace}.MakeBrepFromFaceGroup(_toWorldStudiedFsp)).ToList();
                _openingFacesGroupsCopiesBreps.Add(breps);
            }

            return _openingFacesGroupsCopiesBreps;
        }

        /// <summary>
        /// Runs the whole detection for one instance path and appends results to the shared fields.
        /// Steps must run in this order: later steps read _toWorldStudiedFsp, _leadSurfaces and
        /// _convexEdgeAllowedMinLength, which are set here first. Cancellation is only passed on to
        /// the opening brep lookup.
        /// </summary>
        public async Task ExaminePath(GeometryTable.InstancePath path, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
        {
            LabeledBrep brepLabeled = await path.GetBrep();
            _toWorldStudiedFsp = brepLabeled.Transformation;

            RelationTableState relations = await _model.GetRelationTable();
            DeclarationTableState declarations = await _model.GetDeclarationTable();

            _instancePath = path;
            QGuid studiedProduct = _instancePath.ProductGuid;

            (LeadSurfaces leadSurfaces, CalculationError? error) = await LeadSurfaceCalc.GetLeadSurfaces(studiedProduct, _model, await _model.GetGeometryCache(), scopeFilter);

            // A failed lead surface calculation returns early and leaves earlier results as they
            // were.
            if (error != null)
                return;

            _leadSurfaces = leadSurfaces;
            // The minimum convex edge length scales with the wall-like thickness between the lead
            // surfaces, e.g. a distance of 0.3 with a ratio of 0.5 gives 0.15.
            _convexEdgeAllowedMinLength = _leadSurfaces.DistanceBetween() * Options.ConvexEdgeMinLengthRatio;
            IwExtent3d? optFaceBox = BoundingBoxUtilities.CalculateExtents(brepLabeled.Brep, _toWorldStudiedFsp);
            if (optFaceBox == null)
                return;

            var spatialTree = await _model.GetSpatialTree();
            // Candidate elements are those within _tol of the studied brep's world box.
            HashSet<QGuid> nearElements = CalculationUtilities.NearElements(optFaceBox.Value, declarations, spatialTree, studiedProduct, _tol, scopeFilter).ToHashSet();
            var opposingLeadFaces = leadSurfaces.GetOpposingFaces(brepLabeled);
            var referenceLeadFaces = leadSurfaces.GetReferenceFaces(brepLabeled);
            var leadFaces = opposingLeadFaces.Concat(referenceLeadFaces);

            List<Brep> openingBreps = await ObtainOpeningElementsBreps(nearElements, studiedProduct, isCanceledWithYield, scopeFilter);

            foreach (Brep openingBrep in openingBreps)
            {
                var extent = openingBrep.CalculateBoundingBox();
                if (extent == null)
                    continue;
                double diag = extent.Value.DiagonalVector.Length();
                // Faces are looked up at sample points on the opening's edges with a tolerance of
                // 1% of its box diagonal, e.g. a diagonal of 2.0 gives 0.02.
                var facesViaOpeningType = await ObtainFacesViaOpeningBrep(studiedProduct, openingBrep, 0.01 * diag, scopeFilter);
                foreach (Face face in facesViaOpeningType)
                {
                    // Lead faces are never recorded as opening faces at this step.
                    if (!leadFaces.Contains(face))
                        _openingFaces.Add(face);
                }
            }

            // The first set holds faces reached through concave vertices and is taken as opening
            // faces. The second holds faces reached only through convex vertices; it acts as a
            // barrier for the flood fill and as seeds for the counterpart search.
            var (oppositeExcluded, refExcluded) = ObtainFacesViaConcaveEdgesSequences(opposingLeadFaces, referenceLeadFaces);

            _openingFaces = _openingFaces.Concat(oppositeExcluded).ToHashSet();
            // Flood fill is skipped unless both lead sides have faces on this brep, since the
            // barrier would otherwise be one-sided.
            if (opposingLeadFaces.Any() && referenceLeadFaces.Any())
            {
                CollectOtherRelatedFaces(leadFaces.Concat(refExcluded));
            }

            await ObtainFacesViaOtherNearElements(refExcluded, declarations, relations, spatialTree, studiedProduct, scopeFilter);

            // CreateFromFaces returning null is turned into an ArgumentException that escapes
            // ExaminePath.
            Graph<Face, List<Edge>> graph = OblaVio.Graph.GraphUtilities.CreateFromFaces(_openingFaces, true, false) ??
                                            throw new ArgumentException("Cannot create graph from faces");

            bool useVertexAdjacency = false;
            // Each set holds the edge neighbours of one lead side. AdjacentToBoth needs a hit in
            // both sets, so which side a set is named after does not change the result.
            var adjacentToOpposing = referenceLeadFaces.SelectMany(face => face.EnumerateAdjacentFaces(useVertexAdjacency)).ToHashSet();
            var adjacentToReference = opposingLeadFaces.SelectMany(face => face.EnumerateAdjacentFaces(useVertexAdjacency)).ToHashSet();

            foreach (List<Graph<Face, List<Edge>>.Vertex> component in graph.GetConnectivityComponentsVertices())
            {
                var compToExamine = component.Select(vertex => vertex.Attribute);
                // A connected group counts as an opening only if it touches neighbours of both
                // lead sides, i.e. it runs through the element.
                if (AdjacentToBoth(compToExamine, adjacentToOpposing, adjacentToReference))
                    _openingFacesGroups.Add(compToExamine.ToHashSet());
            }
        }

        private double AngleTolRad { get; set; }
        private GeometryTable.InstancePath _instancePath;
        private TransformSRT _toWorldStudiedFsp;
        private LeadSurfaces _leadSurfaces;
        private readonly double _tol;
        private double _convexEdgeAllowedMinLength;

        private HashSet<Face> _openingFaces = new HashSet<Face>();
        private List<HashSet<Face>> _openingFacesGroups = new List<HashSet<Face>>();
        private List<List<Brep>> _openingFacesGroupsCopiesBreps = new List<List<Brep>>();
        private List<MultiBrepOpeningFaces> _multiBrepOpeningFacesGroups = new List<MultiBrepOpeningFaces>();

        /// <summary>
        /// Builds world-space breps of openings near the studied element and records each element
        /// used, so the counterpart search can skip them. Elements whose opening calculation
        /// returns an error are skipped without a fallback.
        /// </summary>
        private async Task<List<Brep>> ObtainOpeningElementsBreps(HashSet<QGuid> nearElements, QGuid examinedFspGuid, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            var openingBreps = new List<Brep>();
            RelationTableState relations = await _model.GetRelationTable();
            
            var includeProjectionBreps = false;
            foreach (QGuid element in nearElements)
            {
                try
                {
                    (Brep? opBrep, CalculationError? error) = await OpeningAreaCalculation.GetOpeningBrep(_model, element, scopeFilter, isCanceledWithYield, includeProjectionBreps);
                    if (error == null)
                    {
                        openingBreps.Add((Brep)opBrep!);
                        _foundVoidAndWindowElements.Add(element);
                    }
                }
                catch
                {
                    // When the opening calculation throws, the element is still used if its
                    // void-subtraction relation points at the studied product. All its labeled
                    // breps are then cloned into world space.
                    QGuid relGuid = relations.GetSingleRelated(element, GuidRelationEnum.VoidsSubtractionToElement, scopeFilter);
                    if (relGuid.Equals(examinedFspGuid))
                    {
                        var subtractionBreps = (await CalculationUtilities.GetLabeledBreps(element, true, _model, scopeFilter))
                            .Select(lb => lb.Brep.GetTransformedClone(lb.Transformation)).ToList();
                        openingBreps.AddRange(subtractionBreps);
                        _foundVoidAndWindowElements.Add(element);
                    }
                }
            }

            return openingBreps;
        }

        /// <summary>
        /// Returns the studied product's faces found at points sampled along the opening brep's
        /// edges, but only when their combined box overlaps the opening's box by more than half of
        /// either box's volume; otherwise it returns an empty set.
        /// </summary>
        private async Task<HashSet<Face>> ObtainFacesViaOpeningBrep(QGuid productGuid, Brep brep, double faceLookupTolerance, ScopeFilter scopeFilter)
        {
            var faces = new HashSet<Face>();

            IwExtent3dBuilder bboxBuilder = new IwExtent3dBuilder();
            foreach ((IwVector3d edgePoint, double _) in DetectionUtilities.SampleEdges(brep))
            {
                CalculationUtilities.FaceData? face = await CalculationUtilities.FindFaceByPoint(productGuid, _model, scopeFilter, edgePoint, faceLookupTolerance);
                if (face != null)
                {
                    faces.Add(face.Value.Face);

                    IwExtent3d? localBBox = (face.Value.Face).CalculateBoundingBox();
                    bboxBuilder.AddExtent(localBBox);
                }

            }

            // No face was found at any sample point, so the empty set is returned.
            IwExtent3d? bbFaces = bboxBuilder.ToExtent();
            if (bbFaces == null)
                return faces;

            IwExtent3d bbFacesLocal = bbFaces.Value;

            IwExtent3d? bbDownstreamBrep = brep.CalculateBoundingBox();
            if (bbDownstreamBrep == null)
                return faces;

            IwExtent3d bbDownstreamLocal = bbDownstreamBrep.Value;
            IwExtent3d? intersectionExtent = bbDownstreamLocal.Intersect(bbFacesLocal);
            if (intersectionExtent == null)
                return faces;

            // Example: opening box volume 10 and faces box volume 8. An overlap of 5 doubles to
            // 10, which exceeds 8, so the faces are kept. An overlap of 3 doubles to 6, below
            // both, so an empty set is returned.
            double intersectionVolume = intersectionExtent.Value.Volume() * 2;
            if (intersectionVolume > bbDownstreamLocal.Volume() || intersectionVolume > bbFacesLocal.Volume())
                return faces;

            return new HashSet<Face>();
        }

        /// <summary>
        /// Merges the results for both lead sides and removes the lead faces themselves, which the
        /// edge walks also reach because each edge borders its lead face.
        /// </summary>
        private (HashSet<Face> ToOpening, HashSet<Face> ToFaces) ObtainFacesViaConcaveEdgesSequences(IList<Face> opposingLeadFaces, IList<Face> referenceLeadFaces)
        {
            var (opp1, opp2) = getClassifiedFacesViaOneTypeLeadFace(opposingLeadFaces);
            var (ref1, ref2) = getClassifiedFacesViaOneTypeLeadFace(referenceLeadFaces);

            return (opp1.Except(opposingLeadFaces).Concat(ref1.Except(referenceLeadFaces)).ToHashSet(),
                opp2.Except(opposingLeadFaces).Concat(ref2.Except(referenceLeadFaces)).ToHashSet());
        }

        /// <summary>
        /// For each lead face, classifies the vertices of its loops by convexity. Both edges at a
        /// concave vertex are marked concave, and both edges at a convex vertex are marked convex.
        /// Faces on concave edges, plus faces around internal loops when that option is set, go to
        /// the first result; faces on edges that are only convex go to the second.
        /// </summary>
        private (IEnumerable<Face> faces1, IEnumerable<Face> faces2) getClassifiedFacesViaOneTypeLeadFace(in IEnumerable<Face> oneTypeLeadFaces)
        {
            var exemptionsSet = new HashSet<Face>();
            var holesSet = new HashSet<Face>();

            var edgeIterator = new EdgeIterator();

            foreach (Face face in oneTypeLeadFaces)
            {
                HashSet<Edge>? concave, convex;
                if (Options.TreatAllInternalLoopsAsOpenings)
                {
                    // Start is called before each pass so each pass walks this face alone.
                    edgeIterator.Start(new List<Face>() { face });
                    var internalLoopAdjacentFacesSets = RecognitionUtilities.GetAdjacentFacesForInternalLoops(edgeIterator);
                    foreach (HashSet<Face> fSet in internalLoopAdjacentFacesSets)
                    {
                        exemptionsSet.UnionWith(fSet);
                    }
                }

                edgeIterator.Start(new List<Face>() { face });
                OpeningsBuilder openingsBuilder = new OpeningsBuilder(face.Brep);
                var classificationResult = openingsBuilder.ClassifyLoopsConvexityOnly(edgeIterator,
                    Options.TreatAllInternalLoopsAsOpenings);
                {
                    concave = new HashSet<Edge>();
                    convex = new HashSet<Edge>();
                    foreach (var loopClassifications in classificationResult!.Value.Loops)
                    {
                        foreach (VertexClassification vertexClassification in loopClassifications)
                        {
                            var vClass = vertexClassification;
                            EConvexity convexityResult = vClass.ConvexityResult;
                            if (convexityResult == EConvexity.eConcave)
                            {
                                concave.Add(vClass.PrevCoEdge.Edge);
                                concave.Add(vClass.NextCoEdge.Edge);
                            }
                            else if (convexityResult == EConvexity.eConvex)
                            {
                                convex.Add(vClass.PrevCoEdge.Edge);
                                convex.Add(vClass.NextCoEdge.Edge);
                            }
                        }
                    }

                    // An edge shared by a concave and a convex vertex counts as concave only.
                    convex = convex.Except(concave).ToHashSet();

                    foreach (Face faceVia in concave.SelectMany(ed => ed.EnumerateFaces()).ToHashSet())
                    {
                        exemptionsSet.Add(faceVia);
                    }

                    foreach (Face faceVia in convex.SelectMany(ed => ed.EnumerateFaces()).ToHashSet())
                    {
                        holesSet.Add(faceVia);
                    }
                }
            }
            
            return (exemptionsSet, holesSet);
        }

        /// <summary>
        /// Returns true as soon as the component has touched both neighbour sets, in any order and
        /// possibly through different faces. An empty component returns false.
        /// </summary>
        private bool AdjacentToBoth(IEnumerable<Face> component, HashSet<Face> adjacentToOpposing, HashSet<Face> adjacentToReference)
        {
            bool oppMet = false;
            bool refMet = false;
            foreach (Face componentFace in component)
            {
                if(!oppMet)
                    oppMet = adjacentToOpposing.Contains(componentFace);

                if(!refMet)
                    refMet = adjacentToReference.Contains(componentFace);

                if (oppMet && refMet)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// For each seed face, looks for faces that face it on nearby elements whose lead surfaces
        /// coincide with the studied element's. It also looks on other instance paths of the
        /// studied product, including its aggregates. Each hit group is stored with the seed as
        /// base face.
        /// </summary>
        private async Task ObtainFacesViaOtherNearElements(HashSet<Face> facesAdjacentToExternalConvexEdgeSequences, DeclarationTableState declarations, RelationTableState relations, SpatialIfcTree spatialTree, QGuid studiedGuid, ScopeFilter scopeFilter)
        {
            // Without seeds the geometry table is not loaded at all.
            if (!facesAdjacentToExternalConvexEdgeSequences.Any())
                return;

            GeometryTable geomTable = await _model.GetGeometry();
            var studiedElementInstancePaths = await CalculationUtilities.CollectInstancePathsWithAggregates(studiedGuid, geomTable, relations, scopeFilter);
            // Paths are prefetched once, because every seed face below reads all of them.
            geomTable.Prefetch(studiedElementInstancePaths);

            foreach (Face face in facesAdjacentToExternalConvexEdgeSequences)
            {
                // The normal and box are taken in world space so they can be compared with other
                // breps placed by their own transformations.
                var faceNormal = _toWorldStudiedFsp.TransformVector(face.GetFaceNormal());
                var optFaceBox = BoundingBoxUtilities.CalculateExtents(face, _toWorldStudiedFsp);
                if(optFaceBox == null)
                    continue;
                IwExtent3d faceBox = optFaceBox.Value;
                double diagonal = faceBox.DiagonalVector.Length();

                // The search radius equals the seed face's box diagonal, so larger faces look
                // farther.
                foreach (QGuid nearElement in CalculationUtilities.NearElements(faceBox, declarations, spatialTree, studiedGuid, diagonal, scopeFilter, true))
                {
                    // Elements already used as openings are skipped, so an opening's own faces are
                    // not taken as counterparts.
                    if (!_foundVoidAndWindowElements.Contains(nearElement) && await LeadSurfacesAreMatched(nearElement, scopeFilter))
                    {
                        foreach (MultiBrepOpeningFaces multiBrepFaces in LookForOpeningCounterpart(faceNormal, faceBox, await CalculationUtilities.GetLabeledBreps(nearElement, true, _model, scopeFilter))
                            .Where(x => x.Faces.Any()))
                        {
                            multiBrepFaces.SetBaseFace(face);
                            _multiBrepOpeningFacesGroups.Add(multiBrepFaces);
                        }
                    }
                }

                // The instance being examined is excluded, so it does not match itself.
                var filteredPaths = studiedElementInstancePaths.Where(instPath => !instPath.Equals(_instancePath));
                foreach (var instancePath in filteredPaths)
                {
                    LabeledBrep labeledBrep = await instancePath.GetBrep();
                    if(! await LeadSurfacesAreMatched(labeledBrep))
                        continue;

                    MultiBrepOpeningFaces multiBrepFaces = new MultiBrepOpeningFaces(LookForOpeningCounterpart(faceNormal, faceBox, labeledBrep), labeledBrep.Transformation);
                    if (multiBrepFaces.Faces.Any()){
                        multiBrepFaces.SetBaseFace(face);
                        _multiBrepOpeningFacesGroups.Add(multiBrepFaces);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a neighbour only if its reference surface and its opposing surface each coincide
        /// with either of the studied element's lead surfaces. Because either pairing is allowed,
        /// mirrored layouts also match. Any lead surface error rejects the neighbour.
        /// </summary>
        private async Task<bool> LeadSurfacesAreMatched(QGuid nearElementGuid, ScopeFilter scopeFilter)
        {
            (LeadSurfaces otherLeadSurfaces, CalculationError? error) = await LeadSurfaceCalc.GetLeadSurfaces(nearElementGuid, _model, await _model.GetGeometryCache(), scopeFilter);
            if (error != null)
                return false;
            IwSurface otherRef = otherLeadSurfaces.GetReferenceSurface();
            IwSurface otherOpposing = otherLeadSurfaces.GetOpposingSurface();
            IwSurface ref1 = _leadSurfaces.GetReferenceSurface();
            IwSurface opposing1 = _leadSurfaces.GetOpposingSurface();
            // The tolerance scales with the lead surface distance, e.g. distance 0.3 and ratio 0.1
            // give 0.03.
            var distanceBetween = _leadSurfaces.DistanceBetween() * Options.LeadSurfacesMaxMismatchRatio;
            if (otherRef.SameGeometryWith(ref1, distanceBetween, out _, out _) ||
                otherRef.SameGeometryWith(opposing1, distanceBetween, out _, out _))
            {
                if (otherOpposing.SameGeometryWith(opposing1, distanceBetween, out _, out _) ||
                    otherOpposing.SameGeometryWith(ref1, distanceBetween, out _, out _)) 
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same test as the element overload, but for another instance's brep. Its lead faces come
        /// from the studied element's lead surfaces, and only the first face of each side is
        /// compared. A brep missing either side is rejected.
        /// </summary>
        private async Task<bool> LeadSurfacesAreMatched(LabeledBrep labeledBrep)
        {
            var otherRefSurfaces = _leadSurfaces.GetReferenceFaces(labeledBrep);
            var otherOppFaces = _leadSurfaces.GetOpposingFaces(labeledBrep);
            if (!otherRefSurfaces.Any() || !otherOppFaces.Any())
                return false;
            const bool forward = false;
            IwSurface otherRef = otherRefSurfaces.ElementAt(0).GetSurface(forward);
            IwSurface otherOpposing = otherOppFaces.ElementAt(0).GetSurface(forward);
            IwSurface ref1 = _leadSurfaces.GetReferenceSurface();
            IwSurface opposing1 = _leadSurfaces.GetOpposingSurface();
            var distanceBetween = _leadSurfaces.DistanceBetween() * Options.LeadSurfacesMaxMismatchRatio;

            if (otherRef.SameGeometryWith(ref1, distanceBetween, out _, out _) ||
                otherRef.SameGeometryWith(opposing1, distanceBetween, out _, out _))
            {
                if (otherOpposing.SameGeometryWith(opposing1, distanceBetween, out _, out _) ||
                    otherOpposing.SameGeometryWith(ref1, distanceBetween, out _, out _))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only breps that yield at least one counterpart face are returned, each paired with its
        /// own transformation.
        /// </summary>
        private List<MultiBrepOpeningFaces> LookForOpeningCounterpart(IwVector3d faceNormal, IwExtent3d faceBB, List<LabeledBrep> labeledBreps)
        {
            return labeledBreps.Select(lb => new MultiBrepOpeningFaces(LookForOpeningCounterpart(faceNormal, faceBB, lb),
                    lb.Transformation))
                .Where(mbOpFaces => mbOpFaces.Faces.Any())
                .ToList();
        }

        /// <summary>
        /// A face counts as a counterpart when its world normal points opposite the seed normal
        /// within the configured degrees, and its box centre lies close to the seed box centre.
        /// </summary>
        private HashSet<Face> LookForOpeningCounterpart(IwVector3d faceNormal, IwExtent3d faceBB,
            LabeledBrep labeledBrep)
        {
            var set = new HashSet<Face>();
            TransformSRT transformationSRT = labeledBrep.Transformation;
            foreach (Face brepFace in labeledBrep.Brep.EnumerateFaces())
            {
                var brepFaceNormal = transformationSRT.TransformVector(brepFace.GetFaceNormal());
                var bbFaceOther = BoundingBoxUtilities.CalculateExtents(brepFace, transformationSRT);
                
                if (bbFaceOther.HasValue)
                {
                    // Example: a mismatch of 5 degrees accepts angles between about 3.054 and
                    // 3.229 radians.
                    if (DoubleCompare.Equal(faceNormal.AngleBetweenInRadians(in brepFaceNormal), Math.PI, IwMath.DegreesToRadians(Options.ComplimentaryFacesNormalsMismatch)))
                    {
                        IwExtent3d bbFaceOtherLocal = bbFaceOther.Value;
                        // Example: a seed box diagonal of 2.0 with a spacing ratio of 0.5 accepts
                        // centres less than 1.0 apart.
                        if (faceBB.Mid.DistanceBetween(bbFaceOtherLocal.Mid) <
                            faceBB.DiagonalVector.Length() * Options.ComplimentaryFacesMaxSpacingRatio)
                            set.Add(brepFace);
                    }
                }
            }

            return set;
        }

        /// <summary>
        /// Grows _openingFaces by flood fill from each current opening face. The fill cannot enter
        /// the given non-opening faces, and it spreads only across common edges that
        /// isConvexEdgeAllowed accepts.
        /// </summary>
        private void CollectOtherRelatedFaces(in IEnumerable<Face> nonOpeningFaces)
        {
            // The not-spread list starts as _openingFaces itself, so fills do not travel onward
            // through other opening faces.
            var faceSearcher = new FloodFillAdjacentFacesConditions(nonOpeningFaces, _openingFaces, isConvexEdgeAllowed);

            HashSet<Face> unionized = new HashSet<Face>();
            foreach (Face face in _openingFaces)
            {
                var floodFill = new FloodFill<Face>(faceSearcher);
                floodFill.Fill(face);
                foreach (Face addedFace in floodFill.Added)
                {
                    unionized.Add(addedFace);
                }

                // Faces reached by one fill stop later fills from spreading through them again, so
                // each area is walked once.
                faceSearcher.AddFacesNotSpread(floodFill.Added);
            }

            // New faces are added after the loop because adding to a HashSet while enumerating it
            // throws InvalidOperationException.
            foreach (Face face in unionized)
            {
                _openingFaces.Add(face);
            }
        }

        /// <summary>
        /// Fill conditions: faces in the prohibited set are rejected, and a neighbour is offered
        /// only if it is off the not-spread list and every common edge passes the edge test.
        /// </summary>
        private class FloodFillAdjacentFacesConditions : FloodFillConditions<Face>
        {
            public FloodFillAdjacentFacesConditions(IEnumerable<Face> prohibitedFaces,
                IEnumerable<Face> notSpreadFaces, Func<Edge, bool> func)
            {
                _prohibitedFaces = prohibitedFaces;
                _notSpreadFaces = notSpreadFaces;
                _commonEdgeAcceptor = func;
            }
            
            public override bool Acceptable(Face face)
            {
                return !_prohibitedFaces.Contains(face);
            }

            public override IEnumerable<Face> EnumerateAdjacent(Face face)
            {
                return face.EnumerateAdjacentFaces(false)
                    .Where(f => !_notSpreadFaces.Contains(f)) //don't spread via faces on not spread list
                    .Where(f =>
                    {
                        // A neighbour with no common edges passes this check.
                        foreach (Edge commonEdge in face.GetCommonEdges(f))
                        {
                            if (!_commonEdgeAcceptor(commonEdge))
                                return false;
                        }

                        return true;
                    });
            }

            /// <summary>
            /// Concat is lazy, so the list keeps reflecting later changes to its source
            /// collections, and each call adds one more layer to search in Contains.
            /// </summary>
            public void AddFacesNotSpread(IEnumerable<Face> facesToAdd)
            {
                _notSpreadFaces = _notSpreadFaces.Concat(facesToAdd);
            }

            private Func<Edge, bool> _commonEdgeAcceptor;
            private IEnumerable<Face> _prohibitedFaces;
            private IEnumerable<Face> _notSpreadFaces;
        }

        /// <summary>
        /// Clears all accumulated results and the cached brep copies. The last instance path,
        /// transformation and lead surfaces stay until the next ExaminePath sets them again.
        /// </summary>
        public void Reset()
        {
            _openingFaces.Clear();
            _openingFacesGroups.Clear();
            _multiBrepOpeningFacesGroups.Clear();
            _openingFacesGroupsCopiesBreps.Clear();
            _foundVoidAndWindowElements.Clear();
        }
        /// <summary>
        /// Counterpart faces found on one brep, with that brep's world transformation and the
        /// studied face they answer. Faces is shared by reference between copies of this struct.
        /// </summary>
        public struct MultiBrepOpeningFaces
        {
            public readonly HashSet<Face> Faces;
            public readonly TransformSRT ToWorld;
            public Face BaseFace;

            public MultiBrepOpeningFaces(HashSet<Face> faces, TransformSRT toWorld)
            {
                Faces = faces;
                ToWorld = toWorld;
                // Holds a default face until SetBaseFace is called.
                BaseFace = new Face();
            }

            public void SetBaseFace(Face face)
            {
                BaseFace = face;
            }
        }

        /// <summary>
        /// Elements whose openings were already used, read by the counterpart search to skip them.
        /// </summary>
        private List<QGuid> _foundVoidAndWindowElements = new List<QGuid>();


        private readonly Model _model;
    }
}
