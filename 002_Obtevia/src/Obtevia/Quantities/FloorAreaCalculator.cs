/*
 * Computes a gross floor area by cutting wall surfaces with a horizontal plane set a fixed height
 * above a slab's top face, building a planar brep from the intersection graph, then clipping that
 * brep with the slab's top faces projected onto the plane and shifting it back down. For a single
 * model, Calculate and Visualize use the async GetBrepAndArea, which places the plane from the
 * first floor element, takes walls given or found at the plane's height, and hands off to the
 * synchronous GetBrepAndArea. The multi-model Visualize collects top floor faces and wall surfaces
 * from every model in global coordinates and reuses the same synchronous core. OneMeter and
 * AdaptiveTolerance are instance state that a run rewrites: OneMeter is set per model and reset to
 * 1, and AdaptiveTolerance only ever shrinks over the instance's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using Obtevia.Units;
using Obtevia.Utils;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepTranslation;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.Creation;
using System.Linq;
using OblaVio.QColor;
using OblaVio.Projection;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.GeometryOperations;

namespace Obtevia.Quantities
{
    public partial class FloorAreaCalculator
    {
        /// <summary>
        /// Defaults are in metres with OneMeter = 1; the lengths are multiplied by the model's
        /// OneMeter where they are used.
        /// </summary>
        public FloorAreaCalculator()
        {
            OneMeter = 1;
            UpDirection = IwVector3d.UnitZ;
            CrossSectionHightAboveFirstFloorFace = 1.0;
            // Starting upper bound for the intersection tolerance. GetBoundingSurfaces lowers it
            // to the smallest wall brep tolerance it meets.
            AdaptiveTolerance = 0.0001;
            // Half-band for slab lookup, scaled at use: with OneMeter = 1000, GetFloorElements
            // passes 250 model units.
            FloorDetectionElevationTolerance = 0.25;
            // Half-band for wall lookup, scaled at use: 0.01 * 1000 = 10 model units when OneMeter
            // = 1000.
            WallsLookupTolerance = 0.01;
        }

        private double FloorDetectionElevationTolerance { get; set; }
        private double WallsLookupTolerance { get; set; }
        private double AdaptiveTolerance { get; set; }
        private IwVector3d UpDirection { get; set; }
        private double CrossSectionHightAboveFirstFloorFace { get; set; }
        private double OneMeter { get; set; }
        /// <summary>
        /// Half-width of the section plane's trim domain, e.g. ±1,000,000 when OneMeter = 1000.
        /// </summary>
        private double LargeDist => 1000 * OneMeter;

        public MeasureType GetMeasureType()
        {
            return MeasureType.Area;
        }

        /// <summary>
        /// Keys the single area quantity to the first floor element only.
        /// </summary>
        public async Task<QuantityResult> Calculate(Model context, ScopeFilter scopeFilter, IEnumerable<QGuid> floorElements, IEnumerable<QGuid> wallElements,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            var (area_gross, areaGross, areaError) = await GetBrepAndArea(context, floorElements, wallElements, scopeFilter);
            // A Warning here means the slab clipping failed and only the raw cross-section was
            // measured. Calculate treats that as failure and returns default, whereas Visualize
            // accepts warnings.
            if(areaError != null && areaError.Value.Severity >= QLogLevel.Warning)
            {
                return default;
            }
            var dict = new Dictionary<QGuid, Quantity>();
            if (floorElements.Any())
            {
                dict[floorElements.First()] = new Quantity(GetMeasureType(), areaGross);
            }
            return new QuantityResult(dict.First().Value, dict);
        }

        /// <summary>
        /// Returns the brep coloured white under the first floor element. The area is always
        /// returned, and it is 0.0 when no cross-section could be built.
        /// </summary>
        public async Task<QuantityVisualization> Visualize(Model context, ScopeFilter scopeFilter, IEnumerable<QGuid> floorElements, IEnumerable<QGuid> wallElements,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            Dictionary<QGuid, IList<Brep>> brepsPerElement = new Dictionary<QGuid, IList<Brep>>();
            var (burned_area_gross, area_gross, areaError) = await GetBrepAndArea(context, floorElements, wallElements, scopeFilter);
            if (areaError == null || areaError.Value.Severity < QLogLevel.Error)
            {
                burned_area_gross.AddColor(Color.White.AsInt);
                if (floorElements.Any())
                {
                    brepsPerElement[floorElements.First()] = burned_area_gross.ToEnumerable().ToList();
                }
            }
            // Warnings and errors are both reported, with the default user message added if none
            // is set, even when the brep is still shown.
            if (areaError != null)
            {
                errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(areaError.Value, Localization.AreaCalculationFailed));
            }
            return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), area_gross));
        }

        /// <summary>
        /// Slabs are discovered per model at the given elevation. The getter delegate is
        /// synchronous, so the async lookup is blocked on with .Result.
        /// </summary>
        public Task<(List<Brep>, Quantity)> Visualize(IEnumerable<Model> models, ScopeFilters scopeFilters, double elevationForLookingUpWallsAndSlabsGlobalCS,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            return Visualize(models, scopeFilters, elevationForLookingUpWallsAndSlabsGlobalCS,
                (Model model, ScopeFilter filter, double elevation) => Task.Run(() => GetFloorElements(model, filter, elevation)).Result,
                errors, isCanceledWithYield);
        }

        /// <summary>
        /// The same given slabs are used for every model, whatever the elevation.
        /// </summary>
        public Task<(List<Brep>, Quantity)> Visualize(IEnumerable<Model> models, ScopeFilters scopeFilters, double elevationForLookingUpWallsAndSlabsGlobalCS,
            IEnumerable<QGuid> givenSlabs, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            return Visualize(models, scopeFilters, elevationForLookingUpWallsAndSlabsGlobalCS,
                (Model model, ScopeFilter filter, double elevation) => givenSlabs,
                errors, isCanceledWithYield);
        }

        private async Task<(List<Brep>, Quantity)> Visualize(IEnumerable<Model> models, ScopeFilters scopeFilters, double elevationForLookingUpWallsAndSlabsGlobalCS,
            Func<Model, ScopeFilter, double, IEnumerable<QGuid>> floorElementsGetter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            // Missing input gives an Error, an empty brep list and a zero area.
            if (models.IsNullOrEmpty() || scopeFilters == null)
            {
                errors.AddError(new CalculationError(QLogLevel.Error, "Can not get the floor area"));
                return (new List<Brep>(), new Quantity(GetMeasureType(), 0.0));
            }

            // Wall surfaces from all models, already moved into global coordinates, are collected
            // into one set.
            var boundingSurfaces = new HashSet<IwSurface>();
            var topFloorFaces = new List<Face>();
            // The first top floor face found across all models fixes the section plane. Later
            // floors and models do not move it.
            IwPlane sectionPlane = null;
            foreach (var model in models)
            {
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                var geometry = await model.GetGeometry();
                var toGlobal = geometry.GetModelToGlobalTransform();
                OneMeter = geometry.OneMeter;
                // Converts the global elevation to the model's z by transforming the point (0, 0,
                // elevation) and reading its z.
                var elevationModelCS = geometry.PointFromGlobalToModel(new IwVector3d(0, 0, elevationForLookingUpWallsAndSlabsGlobalCS)).z;

                foreach (var floorElement in floorElementsGetter(model, scopeFilter, elevationModelCS))
                {
                    var (upperFaceSet, lbBreps, _) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(floorElement, model, scopeFilter);
                    if (upperFaceSet != null)
                    {
                        // Faces are moved into global coordinates so that faces from different
                        // models can be combined.
                        topFloorFaces.AddRange(TopFloorFaces(upperFaceSet, lbBreps, toGlobal));
                        if (topFloorFaces.Any())
                        {
                            // topFloorFaces accumulates across models, so First() is always the
                            // earliest face collected.
                            var point = topFloorFaces.First().GetPointInFace();
                            if (point != null && sectionPlane == null)
                            {
                                // The height is added without OneMeter scaling because the point
                                // is already in global coordinates. The plane's trim size still
                                // uses the current model's LargeDist.
                                sectionPlane = GetSectionPlane(point.Value.z + CrossSectionHightAboveFirstFloorFace);
                            }
                        }
                    }
                }

                // Walls are looked up at the model-CS elevation with the narrower wall tolerance.
                var modelWallElements = await GetWallElements(model, scopeFilter, elevationModelCS);
                foreach (var surface in await GetBoundingSurfaces(model, scopeFilter, modelWallElements))
                {
                    boundingSurfaces.Add(surface.GetTransformed(toGlobal));
                }
            }

            // Reset so the synchronous core neither rescales the area nor shifts the result by a
            // model-unit height. The tolerance it receives is also passed unscaled.
            OneMeter = 1;
            var (areaBrep, area, areaError) = GetBrepAndArea(boundingSurfaces, sectionPlane, topFloorFaces, AdaptiveTolerance);
            // Warnings are accepted, so the raw cross-section can be returned when slab clipping
            // fails.
            if (areaError == null || areaError.Value.Severity < QLogLevel.Error)
            {
                return (new List<Brep>() { areaBrep }, new Quantity(GetMeasureType(), area));
            }
            if (areaError != null)
            {
                errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(areaError.Value, Localization.AreaCalculationFailed));
            }
            return (new List<Brep>(), new Quantity(GetMeasureType(), 0.0));
        }

        /// <summary>
        /// Used when no floor elements are supplied. Lead surfaces are then requested for the
        /// default id.
        /// </summary>
        private QGuid GetFloorElement()
        {
            return default;
        }

        /// <summary>
        /// Elements at the elevation, within the scaled floor tolerance, are kept only if they are
        /// declared IfcSlab.
        /// </summary>
        private async Task<IEnumerable<QGuid>> GetFloorElements(Model context, ScopeFilter scopeFilter, double elevationModelCS)
        {
            var declarations = await context.GetDeclarationTable();
            return (await GetElementsByElevationZ(context, scopeFilter, elevationModelCS, FloorDetectionElevationTolerance * OneMeter)).Where(qg => IsSlab(qg, declarations));
        }

        /// <summary>
        /// Elements within the scaled wall tolerance are kept if they are walls or curtain walls.
        /// </summary>
        private async Task<IEnumerable<QGuid>> GetWallElements(Model context, ScopeFilter scopeFilter, double elevationModelCS)
        {
            var declarations = await context.GetDeclarationTable();
            return (await GetElementsByElevationZ(context, scopeFilter, elevationModelCS, WallsLookupTolerance * OneMeter))
                .Where(qg => IsWall(qg, declarations));
        }

        /// <summary>
        /// The plane's origin is (0, 0, h), so Point.z is the section height.
        /// </summary>
        private async Task<IEnumerable<QGuid>> GetWallElementsBySectionPlane(Model context, ScopeFilter scopeFilter, IwPlane plane)
        {
            return await GetWallElements(context, scopeFilter, plane.Point.z);
        }

        private async Task<IEnumerable<QGuid>> GetElementsByElevationZ(Model context, ScopeFilter scopeFilter, double elevationZ, double tol)
        {
            var declarations = await context.GetDeclarationTable();
            var tree = await context.GetSpatialTree();
            return CalculationUtilities.AllElementsAtElevation(elevationZ, declarations, tree, QGuid.Empty, tol, scopeFilter, true);
        }

        private bool IsWall(QGuid qguid, DeclarationTableState declarations)
        {
            return declarations.IsOfType(qguid, IfcObjectDefinitionEnum.IfcWall) || declarations.IsOfType(qguid, IfcObjectDefinitionEnum.IfcCurtainWall);
        }

        private bool IsSlab(QGuid qguid, DeclarationTableState declarations)
        {
            return declarations.IsOfType(qguid, IfcObjectDefinitionEnum.IfcSlab);
        }

        /// <summary>
        /// For every lead surface of every wall, both the reference side and the opposing side are
        /// added. Each side is passed through AdjustedSurface together with its faces per labelled
        /// brep.
        /// </summary>
        private async Task<HashSet<IwSurface>> GetBoundingSurfaces(Model context, ScopeFilter scopeFilter, IEnumerable<QGuid> wallElements)
        {
            var boundingSurfacesExpanded = new HashSet<IwSurface>();
            foreach (var wallElement in wallElements)
            {
                var (leadSurfacesSet, lbBreps, leadSurfacesError) = await LeadSurfaceCalc.GetCompositeLeadSurfacesWithBreps(wallElement, context, scopeFilter);
                if (leadSurfacesSet != null && leadSurfacesSet.Any())
                {
                    foreach (var ls in leadSurfacesSet)
                    {
                        boundingSurfacesExpanded.Add(AdjustedSurface(ls.GetReferenceSurface(), lbBreps.Select(lb => (lb, ls.GetReferenceFaces(lb)))));
                        boundingSurfacesExpanded.Add(AdjustedSurface(ls.GetOpposingSurface(), lbBreps.Select(lb => (lb, ls.GetOpposingFaces(lb)))));
                    }
                    // Example: AdaptiveTolerance 0.0001 with brep tolerances 0.001 and 0.00005
                    // becomes 0.00005. This lowered value carries over to later calls on the same
                    // instance.
                    var tolerances = lbBreps.Select(lb => lb.Brep.GetTolerance());
                    if (tolerances.Any())
                    {
                        AdaptiveTolerance = Math.Min(AdaptiveTolerance, tolerances.Min());
                    }
                    // Yields once per wall that had lead surfaces, so long wall lists do not hold
                    // the thread.
                    await TaskYielder.Yield();
                }
            }
            return boundingSurfacesExpanded;
        }

        private async Task<(Brep, double, CalculationError?)> GetBrepAndArea(Model context, IEnumerable<QGuid> floorElements, IEnumerable<QGuid> wallElements, ScopeFilter scopeFilter)
        {
            // OneMeter is set from this model before any length is scaled below.
            var geometry = await context.GetGeometry();
            OneMeter = geometry.OneMeter;

            // This fallback plane sits 1 m above model z = 0, e.g. at z = 1000 when OneMeter =
            // 1000. It stays in use if no top floor face or point is found.
            var sectionPlane = GetSectionPlane(CrossSectionHightAboveFirstFloorFace * OneMeter);
            List<Face> topFloorFaces = null;
            {
                //find upper floor faces and set sectionPlaneHigh accordingly
                var (upperFaceSet, lbBreps, upperFaceError) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(floorElements.IsNullOrEmpty() ? GetFloorElement() : floorElements.First(), context, scopeFilter);
                if (upperFaceSet != null)
                {
                    // No transform is passed, so the faces stay in model coordinates, which
                    // matches the model-CS plane.
                    topFloorFaces = TopFloorFaces(upperFaceSet, lbBreps);
                    if (topFloorFaces.Any())
                    {
                        var point = topFloorFaces.First().GetPointInFace();
                        if (point != null)
                        {
                            sectionPlane = GetSectionPlane(point.Value.z + CrossSectionHightAboveFirstFloorFace * OneMeter);
                        }
                    }
                }
            }

            // Walls that are not given are searched for at the section plane's height.
            var localWallElements = wallElements.IsNullOrEmpty()
                ? await GetWallElementsBySectionPlane(context, scopeFilter, sectionPlane)
                : wallElements;

            var boundingSurfaces = await GetBoundingSurfaces(context, scopeFilter, localWallElements);

            // The tolerance is scaled to model units, e.g. 0.0001 * 1000 = 0.1.
            return GetBrepAndArea(boundingSurfaces, sectionPlane, topFloorFaces, AdaptiveTolerance * OneMeter);
        }

        private IwPlane GetSectionPlane(double hight)
        {
            // Builds a plane through (0, 0, hight) with normal UpDirection. It is trimmed to a
            // 2·LargeDist square centred on the origin in parameter space.
            var plane = new IwPlane(new IwVector3d(0, 0, hight), UpDirection);
            plane.TrimWithDomain(new IwExtent2d(new IwVector2d(-LargeDist, -LargeDist), new IwVector2d(LargeDist, LargeDist)));
            return plane;
        }

        /// <summary>
        /// Returns null when there are no surfaces, no section surface, no frame or an empty
        /// result. Otherwise it returns a brep whose faces lie on the section surface, bounded by
        /// the lines where the walls cross it.
        /// </summary>
        private IwBrep IntersectWithSurface(HashSet<IwSurface> boundingSurfaces, IwSurface sectionSurface, double tol)
        {
            if (boundingSurfaces.IsNullOrEmpty() || sectionSurface is null) return null;
            // Maximum angular deviation passed to frame creation, 20 degrees converted to radians.
            var maxAngularDeviation = IwMath.DegreesToRadians(20);
            var iGCreator = new IntersectionGraphCreator();
            var frame = iGCreator.CreateFrame(boundingSurfaces, Std.Enumerate(new[] { sectionSurface }), tol, maxAngularDeviation, false);
            if (frame is null) return null;

            // Seam curves of the section surface, when any exist, are merged into the frame before
            // the graph is built.
            var seamFrame = iGCreator.TryCreateFrameFromSeamCurves(sectionSurface, tol);
            if (seamFrame != null)
            {
                frame = iGCreator.MergeFrames(frame, seamFrame, tol);
            }

            var ig = iGCreator.CreateIntersectionGraph(frame);
            // Removes dangling edges before the wire topology and the bounding faces are built
            // from the graph.
            ig.RemoveLeafEdges();
            var constructor = new BrepConstructor();
            constructor.CreateBrep(ig.Tolerance);
            var mapping = new IGDirectBrepConstruction.TopologyMapping();
            IGDirectBrepConstruction.CreateWireTopology(ig, constructor, mapping);
            IGDBCResult result = IGDirectBrepConstruction.CreateBoundingFacesOnSurface(ig, sectionSurface);

            if (result.Brep.IsEmpty()) return null;

            // When validation reports any defect with severity below Error, the faces are rebuilt
            // and united. If that yields nothing, the first brep is kept.
            if (result.Brep.Validate(new ValidatorOptions()
                .SetHigh(false))
                .Where(defect => defect.Severity < DefectSeverity.Error)
                .Any())
            {
                var unitedFaceResult = UniteFacesAndGetLargest(ig, constructor, mapping, sectionSurface);
                if (unitedFaceResult is null)
                {
                    return result.Brep;
                }
                else
                {
                    return unitedFaceResult;
                }

            }
            return result.Brep;
        }

        /// <summary>
        /// Builds a fresh brep from the same graph, constructor and mapping, creating every face
        /// the graph yields on the section surface. Returns the union of those faces, or null when
        /// no face is created or the union fails.
        /// </summary>
        private IwBrep UniteFacesAndGetLargest(in IntersectionGraph ig, in BrepConstructor constructor, in IGDirectBrepConstruction.TopologyMapping mapping, in IwSurface sectionSurface)
        {
            IGDBCResult result = new IGDBCResult(constructor.CreateBrep(ig.Tolerance));
            var region = constructor.CreateRegion(true, true);
            var shell = constructor.CreateShell(region);
            // The pooled face list has an initial capacity of 16 and is handed back when the using
            // block ends.
            using (ObjectPool.CheckoutList<IwFace>(16, out var createdFaces))
            {
                IGDirectBrepConstruction.CreateFacesOnSurface(ig, shell, sectionSurface, constructor, mapping, null, createdFaces);
                if (createdFaces.Count == 0) return null;
                constructor.FinalizeBrep(new EdgeUseUnorderedInserter());
                result.Brep.EnumerateShells().First().SplitShell(); // For unknown reasons, sometimes more faces are connected than actually are

                if (result.Brep is null)
                {
                    return null;
                }

                Brep? maybeLargestFace = FaceUniter(result.Brep.EnumerateFaces().Select(iwFace => (Face)iwFace).Where(f => !f.IsNull()));

                return maybeLargestFace.HasValue ? maybeLargestFace.GetValueOrDefault().Get() as IwBrep : null;
            }
        }

        /// <summary>
        /// Converts each non-null face to its own brep and unions them in shell mode. Returns null
        /// when no faces remain.
        /// </summary>
        private Brep? FaceUniter(IEnumerable<Face> faces)
        {
            var breps = new List<Brep>();
            foreach (var face in faces)
            {
                if (face.IsNull()) continue;
                breps.Add(face.ConvertToBrep());
            }

            if (breps.Any())
            {
                return breps.UnionBreps(IGBooleanMode.Shell);
            }
            return null;
        }

        /// <summary>
        /// Decides which side of the slab faces upward. A labelled brep's first reference face is
        /// tested by transforming its normal and checking for a positive dot product with
        /// UpDirection.
        /// </summary>
        private List<Face> TopFloorFaces(LeadSurfaces leadSurfaces, List<LabeledBrep> lbBreps, TransformSRT? toGlobal = null)
        {
            // Only ever set to true. While it stays null, each labelled brep re-tests its own
            // first reference face, and breps before the first upward hit contribute their
            // opposing faces.
            bool? orientationLive = null;
            var topFloorFaces = new List<Face>();
            foreach (var lb in lbBreps)
            {
                IList<Face> referenceFaces = leadSurfaces.GetReferenceFaces(lb);
                // Maps the labelled brep's local frame to the model, then to global when toGlobal
                // is given.
                var localToGlobal = toGlobal.HasValue ? toGlobal.Value.ConcatenateAfter(lb.Transformation) : lb.Transformation;
                if (!orientationLive.HasValue && referenceFaces.Any())
                {
                    var normal = referenceFaces.First().GetFaceNormal();
                    var upDirection = UpDirection;
                    var transfNormal = localToGlobal.TransformVector(normal);
                    if (upDirection.Dot(transfNormal) > 0)
                    {
                        orientationLive = true;
                    }
                }
                if (orientationLive.HasValue && orientationLive.Value)
                {
                    topFloorFaces.AddRange(referenceFaces.SelectMany(f =>
                    {
                        // Each face is copied into its own brep before transforming, and the
                        // transformed faces are what get collected.
                        var faceInGlobal = f.ConvertToBrep();
                        localToGlobal.TransformBrep(faceInGlobal);
                        return faceInGlobal.GetFaces();
                    }).ToList());
                }
                else
                {
                    topFloorFaces.AddRange(leadSurfaces.GetOpposingFaces(lb).SelectMany(f =>
                    {
                        var faceInGlobal = f.ConvertToBrep();
                        localToGlobal.TransformBrep(faceInGlobal);
                        return faceInGlobal.GetFaces();
                    }).ToList());
                }
            }
            return topFloorFaces;
        }

        /// <summary>
        /// Projects the slab faces onto the section plane and intersects them with the
        /// cross-section in shell mode. Returns null when the intersection fails.
        /// </summary>
        private IwBrep IntersectWithFloorSlabFaces(IwBrep areaGrossIwBrep, IwPlane sectionPlane, List<Face> floorSlabFaces)
        {
            var projectedFaces = ProjectionUtils.ProjectOntoSurface(floorSlabFaces.Select(f => f.ConvertToBrep()), sectionPlane, false);
            var areaGrossBrepSlabsIntersected = new Brep(areaGrossIwBrep).IntersectWith(projectedFaces, IGBooleanMode.Shell);

            if (areaGrossBrepSlabsIntersected != null)
            {
                var areaGrossBrepSlabsIntersectedNum = areaGrossBrepSlabsIntersected.Value;
                // With OneMeter = 1000 the shift is (0, 0, -1000), which brings a plane placed at
                // slab top z + 1000 back to the slab top.
                var transformationUp = new TransformSRT(new IwVector3d(0, 0, -CrossSectionHightAboveFirstFloorFace * OneMeter), IwVector3d.UnitX, IwVector3d.UnitY, 1); // As we cut the the brep at 1 m above the lowest slab, we transform it back to the slabs hight
                areaGrossBrepSlabsIntersectedNum.Transform(transformationUp);
                return areaGrossBrepSlabsIntersectedNum.Get() as IwBrep;
            }
            return null;
        }

        /// <summary>
        /// Produces three possible outcomes. No cross-section gives an Error and zero area. A
        /// failed slab clip gives a Warning with the raw cross-section area. Success gives the
        /// clipped brep, its area and no error.
        /// </summary>
        private (Brep, double, CalculationError?) GetBrepAndArea(HashSet<IwSurface> boundingSurfaces, IwPlane sectionPlane, List<Face> topFloorFaces, double toleranceForIG)
        {
            var areaBrep = IntersectWithSurface(boundingSurfaces, sectionPlane, toleranceForIG);
            if (areaBrep.IsEmpty())
            {
                return (areaBrep, 0.0, new CalculationError(QLogLevel.Error, "Can not get the floor area"));
            }
            // Areas are in model units squared. Example: with OneMeter = 1000, 25,000,000 mm² /
            // 1,000,000 = 25 m².
            double squareOneMeter = OneMeter * OneMeter;

            // topFloorFaces is null when no lead surfaces were found for the floor element. The
            // area then falls back to the unclipped cross-section.
            IwBrep areaGrossBrepSlabsIntersectedCasted = topFloorFaces == null ? null : IntersectWithFloorSlabFaces(areaBrep, sectionPlane, topFloorFaces);
            if (areaGrossBrepSlabsIntersectedCasted is null || areaGrossBrepSlabsIntersectedCasted.IsEmpty())
            {
                return (areaBrep, new Brep(areaBrep).CalculateArea(0.001) / squareOneMeter, new CalculationError(QLogLevel.Warning, "Can not acount for the slab's area; the cross section at 1 m above the floor is returned"));
            }
            return (areaGrossBrepSlabsIntersectedCasted, new Brep(areaGrossBrepSlabsIntersectedCasted).CalculateArea(0.001) / squareOneMeter, null);
        }
    }
}
