/*
 * Adds a material layer of a given thickness onto a picked face of a construction element and
 * writes the result into the model. The public AddLayer overloads check the input and locate the
 * face, from a hit path or from a reference point, and then the private AddLayer runs the stages
 * in order. LayerCreator thickens the connected boundary into a solid. LayerSplitAnalyzer and
 * LayerSplitOperator slice it between neighbouring products, with LayerSplitCombiner assigning the
 * slices. LayerUniter merges slices into matching existing layers, and ResultSaver records
 * everything in one ModelModifications batch. Cancellation is polled between stages, and failures
 * travel as CalculationError values into an ErrorCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Obtevia.Library;
using Obtevia.MeshModel;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using OblaVio.BoundingBoxes;
using OblaVio.Booleans;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;
using Obtevia.MicroIfc;
using static Obtevia.CalculationBasis.CalculationUtilities;
using static Obtevia.CalculationBasis.TypesUtilities;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using static Obtevia.GeometryOperations.DetectionUtilities;
using static Obtevia.GeometryOperations.LeadSurfaceUtilities;
using OblaVio.MathUtilities;
using System.Numerics;

namespace Obtevia.Procedures
{
    /// <summary>
    /// Holds the model, an optional twister and the replacement map. The map is cleared at the
    /// start of every run, so it only describes the most recent AddLayer call, and all calls on one
    /// instance share it.
    /// </summary>
    public sealed class LayerAddingHelper
    {
        private readonly Model _model;
        /// <summary>
        /// May be null because the constructor defaults it. It is passed unchanged through
        /// ResultSaver to IfcProductUtilities.CreateIfcProduct when new parts are created.
        /// </summary>
        private readonly MT19937 _twister;

        /// <summary>
        /// Maps a product that received a layer to the new part created to carry its former
        /// geometry. ResultSaver fills it only when the product had to become an aggregate.
        /// Dictionary.Add throws if the same product is mapped twice within one run.
        /// </summary>
        public IReadOnlyDictionary<QGuid, QGuid> ReplacementMap => _replacementMap;
        private readonly Dictionary<QGuid, QGuid> _replacementMap = new Dictionary<QGuid, QGuid>();

        public LayerAddingHelper(Model model, MT19937 twister = null)
        {
            this._model = model;
            this._twister = twister;
        }

        /// <summary>
        /// Answers whether a layer may be added to a product. It returns false when the product is
        /// out of scope or has no valid top non-part object. Otherwise the top object, not the
        /// product itself, must be a construction element without a material layer set.
        /// FindBoundary uses the negation of this as a stop predicate for connected faces.
        /// </summary>
        public static async Task<bool> CanAddLayer(QGuid product, Model model, ScopeFilter scopeFilter)
        {
            if (!scopeFilter.IsInScope(product))
            {
                return false;
            }

            // Both tables are needed to walk from the product up to its top non-part object.
            var declarations = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            var topProduct = product.TopNonPartObj(declarations, relationTable, scopeFilter);
            if (!topProduct.IsValid)
            {
                return false;
            }

            // isIncorrectObject is true for non-construction elements; hasLayerSets is true when a
            // layer set is already assigned. Either one blocks adding a layer.
            var (isIncorrectObject, hasLayerSets) = await EvaluateProduct(topProduct, model);
            return !isIncorrectObject && !hasLayerSets;
        }

        /// <summary>
        /// Returns a pair: the first value is true when the declarations do not mark the product as
        /// a construction element, and the second is true when the material table holds a layer set
        /// for it. CheckInput and CanAddLayer both interpret the pair.
        /// </summary>
        public static async Task<(bool, bool)> EvaluateProduct(QGuid product, Model model)
        {
            var declarations = await model.GetDeclarationTable();
            var isIncorrectObject = !declarations.IsConstructionElement(product);

            MaterialTable materialTable = await model.GetMaterials();
            var hasLayerSets = materialTable.GetMaterialLayerSet(product) != null;
            return (isIncorrectObject, hasLayerSets);
        }

        /// <summary>
        /// Entry point for a pick. The hit path must point at a face subentity, and the hit point
        /// becomes the reference point for the boundary search. Problems are reported into errors
        /// and the method returns normally, without throwing.
        /// </summary>
        public async Task AddLayer(GeometryTableQuery.HitWithPath hit, LayerOpts layerOpts, double refCheckTol, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            // Validation comes first so that no geometry work is done for a missing material, a
            // non-positive thickness or an unsuitable product.
            var checkErr = await CheckInput(layerOpts.Material, layerOpts.LayerThickness, hit.Path.ProductGuid);
            if (checkErr.HasValue)
            {
                errors.AddError(checkErr);
                return;
            }

            // Fails unless the subentity is a face and its brep and face can be read.
            var (err, data) = await GetHitFaceData(hit.Path);
            if (err.HasValue)
            {
                errors.AddError(err);
                return;
            }

            // With no error, GetHitFaceData has produced a FaceData, so its Value is present. Note
            // that the private overload takes refCheckTol after scopeFilter.
            await AddLayer(hit.Path.ProductGuid, layerOpts, data!.Value, hit.HitPoint, scopeFilter, refCheckTol, errors, isCanceledWithYield);
        }

        /// <summary>
        /// Entry point for a product and a world point. The face is found by FindFaceByPoint within
        /// refCheckTol, so the point has to lie on a face of the product within that tolerance.
        /// </summary>
        public async Task AddLayer(QGuid product, LayerOpts layerOpts, IwVector3d refPoint, double refCheckTol, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            var checkErr = await CheckInput(layerOpts.Material, layerOpts.LayerThickness, product);
            if (checkErr.HasValue)
            {
                errors.AddError(checkErr);
                return;
            }

            // Any face of the product that contains refPoint within the tolerance is accepted as
            // the hit face.
            var (errFace, dataFace) = await GetHitFaceData(product, refPoint, refCheckTol, scopeFilter);
            if (errFace.HasValue)
            {
                errors.AddError(errFace);
                return;
            }

            await AddLayer(product, layerOpts, dataFace!.Value, refPoint, scopeFilter, refCheckTol, errors, isCanceledWithYield);
        }

        /// <summary>
        /// Runs the pipeline: thicken, build the layer solid, split, unite, save. A cancelled run
        /// returns without an error and writes nothing, because changes are applied to the model
        /// only inside ResultSaver at the very end.
        /// </summary>
        private async Task AddLayer(QGuid product, LayerOpts layerOpts, FaceData hitFaceData, IwVector3d refPoint, ScopeFilter scopeFilter, double refCheckTol, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
        {
            // Clearing the map first keeps entries from a previous run from appearing in this
            // run's map.
            _replacementMap.Clear();

            // Converts the thickness into the hit brep's local units, since thickening happens on
            // the face before it is placed in the world.
            double scaledLayerThickness = await GetScaledLayerThickness(layerOpts.LayerThickness, hitFaceData);

            var geometry = await _model.GetGeometry();
            // Scaled by OneMeter into model units. For example, 0.5 with OneMeter 1000 gives 500,
            // which is passed to boundary detection as the opening size.
            var openingSize = layerOpts.OpeningSize * geometry.OneMeter;

            var layerCreator = new LayerCreator(_model);
            var geometry2 = await _model.GetGeometry();
            // The connection tolerance is a thousandth of OneMeter; with OneMeter 1000 it is 1
            // model unit. Every later edge-matching and slicing step uses it.
            var connectionTol = geometry2.OneMeter * 0.001;
            // Angle tolerance in radians for deciding whether two faces meet smoothly. The
            // analyzer and the uniter reuse it.
            var smoothAngleTolRad = 0.001;

            var (errThick, thickenedFaceInfoOpt) = await layerCreator.GetThickenedFace(product, hitFaceData, refPoint, scaledLayerThickness, openingSize, connectionTol, smoothAngleTolRad, isCanceledWithYield, scopeFilter);
            if (errThick.HasValue)
            {
                errors.AddError(errThick);
                return;
            }

            // An empty info without an error only comes from a cancellation inside
            // GetThickenedFace, so the run stops silently.
            if (!thickenedFaceInfoOpt.HasValue)
            {
                return;
            }

            var thickenedFaceInfo = thickenedFaceInfoOpt!.Value;
            Brep resBrep = Brep.Empty();
            // When the brep came from the boundary it is used as it is. Otherwise nearby bounding
            // elements are subtracted and only the piece touching refPoint is kept.
            var (errLayerBrep, resBrepOpt) = await layerCreator.CreateLayerBrep(thickenedFaceInfo, product, refPoint, refCheckTol, isCanceledWithYield, scopeFilter);
            if (errLayerBrep.HasValue)
            {
                errors.AddError(errLayerBrep);
                return;
            }
            resBrep = resBrepOpt!;

            if (await isCanceledWithYield())
            {
                return;
            }

            // Yields the layer pieces, each tied to the product it lies against, along with the
            // information about the split that LayerUniter needs.
            var (errSplit, splitResults, splitInformation) = await SplitLayer(resBrep, product, thickenedFaceInfo, scaledLayerThickness, connectionTol, smoothAngleTolRad, isCanceledWithYield, scopeFilter);
            if (errSplit.HasValue)
            {
                errors.AddError(errSplit);
                return;
            }

            if (await isCanceledWithYield())
            {
                return;
            }

            // The uniter needs the same split information and tolerances so that it can match the
            // new pieces against existing layer parts.
            var layerUniter = new LayerUniter(_model, splitInformation!, connectionTol, smoothAngleTolRad);
            // uniteResults hold pieces merged into existing layer parts; newSplitResults hold the
            // pieces that found nothing to merge with and still need their own new parts.
            var (errUnite, uniteResults, newSplitResults) = await layerUniter.UniteLayers(splitResults!, layerOpts.Material, scaledLayerThickness, scopeFilter, isCanceledWithYield);
            if (errUnite.HasValue)
            {
                errors.AddError(errUnite);
                return;
            }

            if (await isCanceledWithYield())
            {
                return;
            }
            // The unscaled thickness is passed here because ResultSaver rescales it by OneMeter
            // for the layer metadata.
            await ResultSaver.SaveToModel(newSplitResults!, uniteResults!, layerOpts.Material, layerOpts.LayerThickness, _model, _replacementMap, scopeFilter, errors, _twister);
        }

        /// <summary>
        /// Decides how the layer solid is divided among the products it touches. With exactly one
        /// parallel product, or only one connected product, the whole brep goes to a single
        /// SplitResult. Otherwise the brep is sliced by LayerSplitOperator. The result is all null
        /// with no error only when the analyzer was cancelled.
        /// </summary>
        private async Task<(CalculationError?, List<SplitResult>?, SplitInformation?)> SplitLayer(Brep thickenedBrep, QGuid selectedProduct, ThickenedFaceInfo thickenedFaceInfo, double scaledLayerThickness, double connectionTol, double smoothAngleTolRad, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            // Collects, for each product on the boundary connections, its connection face,
            // transform, tolerance and face type.
            var (errSplit, splitAnalyzer) = await LayerSplitAnalyzer.Create(_model, thickenedFaceInfo.BoundaryConnections, connectionTol, smoothAngleTolRad, scopeFilter);
            if (errSplit.HasValue)
            {
                return (errSplit, null, null);
            }

            var thickenedFace = thickenedFaceInfo.ThickenedFace;
            // Parallel products are the Reference or Opposing neighbours whose reference surface
            // is parallel to some face of the thickened face.
            var (errPar, parallelProducts) = await splitAnalyzer!.FindParallelProducts(thickenedFace, isCanceledWithYield, scopeFilter);
            if (errPar.HasValue)
            {
                return (errPar, null, null);
            }

            // FindParallelProducts returns a null list only on cancellation.
            if (parallelProducts is null)
            {
                return (null, null, null);
            }

            var splitInformation = await splitAnalyzer.GetSplitInformation(parallelProducts!, scopeFilter);
            if (splitInformation is null)
            {
                return (new CalculationError(QLogLevel.Error, $"Can't get split information in {nameof(SplitLayer)}", null), null, null);
            }

            var thickenedFaceType = thickenedFaceInfo.ThickenedFaceType;
            // One parallel product: the whole brep is attributed to it, with the thickened face's
            // own type.
            if (parallelProducts!.Count == 1)
            {
                return (null, parallelProducts.Select(product => new SplitResult(product, thickenedBrep, thickenedFaceType)).ToList(), splitInformation);
            }

            // With a single connected product, the projection yields exactly one SplitResult, and
            // it belongs to the selected product rather than to that entry's key.
            if (splitInformation.ProductToInformation.Count == 1)
            {
                return (null, splitInformation.ProductToInformation.Select(_ => new SplitResult(selectedProduct, thickenedBrep, thickenedFaceType)).ToList(), splitInformation);
            }

            // A side-face layer with no parallel neighbours is split among every connected
            // product. In all other cases the split follows the parallel products.
            // LayerSplitOperator.Run calls First() on this collection, so it must hold at least
            // one product.
            var productsForSplit = parallelProducts.Count == 0 && thickenedFaceType == FaceType.Side
                ? splitAnalyzer.ProductToInformation.Keys.ToList()
                : parallelProducts;

            var layerSplitOperator = new LayerSplitOperator(_model, splitInformation, connectionTol);

            var (errOp, results) = await layerSplitOperator.Run(thickenedBrep, productsForSplit!, scaledLayerThickness, scopeFilter, isCanceledWithYield);

            if (errOp.HasValue)
            {
                return (errOp, null, null);
            }

            return (null, results, splitInformation);
        }

        /// <summary>
        /// Rejects a null material and a thickness of zero or less. It also rejects a product that
        /// is not a construction element or that already has a layer set. Unlike CanAddLayer, this
        /// evaluates the product itself and not its top non-part object.
        /// </summary>
        private async Task<CalculationError?> CheckInput(MaterialTable.Material material, double layerThickness, QGuid product)
        {
            if (material is null || layerThickness <= 0)
            {
                return new CalculationError(QLogLevel.Error, "Invalid material or layer thickness for AddLayer.", null, product);
            }

            var (isIncorrectObject, hasLayerSets) = await EvaluateProduct(product, _model);

            return (isIncorrectObject || hasLayerSets)
                ? new CalculationError(QLogLevel.Error, $"Element is not a construction element or it has layer set assigned.", Localization.AddLayerNeedsSplit, product)
                : null;
        }

        /// <summary>
        /// Returns layerThickness times OneMeter divided by the absolute scale of the face's
        /// leaf-to-world transform. For example, 0.02 with OneMeter 1000 and scale 2 gives 10 local
        /// units, which become 20 once transformed. Taking the absolute value keeps the result
        /// positive under a mirroring scale.
        /// </summary>
        private async Task<double> GetScaledLayerThickness(double layerThickness, FaceData faceData)
        {
            TransformSRT brepToWorld = faceData.Path.LeafToWorld();
            var geometry = await _model.GetGeometry();
            double scaledThickness = layerThickness * geometry.OneMeter / Math.Abs(brepToWorld.Scale);
            return scaledThickness;
        }

        /// <summary>
        /// Locates the face under refPoint on the given product and wraps a miss as an error that
        /// carries the product guid.
        /// </summary>
        private async Task<(CalculationError?, FaceData?)> GetHitFaceData(QGuid productGuid, IwVector3d refPoint, double refCheckTol, ScopeFilter scopeFilter)
        {
            var faceData = await FindFaceByPoint(productGuid, _model, scopeFilter, refPoint, refCheckTol);

            if (!faceData.HasValue)
            {
                return (new CalculationError(QLogLevel.Error, $"Failed find face by point", null, productGuid), default);
            }

            return (null, faceData);
        }

        /// <summary>
        /// Builds FaceData from a full subentity path. Non-face subentities and empty breps become
        /// errors, and any exception from GetFace is also turned into an error result.
        /// </summary>
        private async Task<(CalculationError?, FaceData?)> GetHitFaceData(GeometryTable.FullSubentPath fsp)
        {
            if (fsp.SubentId.Type != GeometryTable.SubentId.EType.Face)
            {
                return (new CalculationError(QLogLevel.Error, $"Cannot get hit face: fsp is not a face", null, fsp.InstancePath.ProductGuid), default);
            }
            var labeledBrep = await fsp.GetBrep();
            if (labeledBrep.IsEmpty())
            {
                return (new CalculationError(QLogLevel.Error, $"No valid brep found for given fsp", null, fsp.InstancePath.ProductGuid), default);
            }
            try
            {
                var face = labeledBrep.Brep.GetFace(fsp.SubentId.Id);
                return (null, new FaceData(fsp.InstancePath, face));
            }
            catch
            {
                return (new CalculationError(QLogLevel.Error, $"No valid face found for given fsp", null, fsp.InstancePath.ProductGuid), null);
            }
        }

        /// <summary>
        /// Classifies a face against an element's lead surfaces. Opposing is tested before
        /// Reference, so a face that satisfies both becomes Opposing. A face that matches neither
        /// is Side.
        /// </summary>
        private static FaceType DefineFaceType(LeadSurfaces leadSurfaces, LabeledBrep labeledBrep, Face face)
        {
            var faceIndex = face.GetIndex();
            if (leadSurfaces.IsOpposingFace(labeledBrep, faceIndex))
            {
                return FaceType.Opposing;
            }

            if (leadSurfaces.IsReferenceFace(labeledBrep, faceIndex))
            {
                return FaceType.Reference;
            }

            return FaceType.Side;
        }

        /// <summary>
        /// Builds the raw layer solid from the picked face. GetThickenedFace runs first and
        /// CreateLayerBrep consumes its ThickenedFaceInfo.
        /// </summary>
        private sealed class LayerCreator
        {
            private readonly Model _model;

            public LayerCreator(Model modelContext)
            {
                _model = modelContext;
            }

            /// <summary>
            /// Runs four steps in order: find the boundary, thicken it, classify the hit face, and
            /// collect the boundary faces. Errors carry the guid of the product found on the hit
            /// path. An all-null result means the run was cancelled.
            /// </summary>
            public async Task<(CalculationError?, ThickenedFaceInfo?)> GetThickenedFace(QGuid product, FaceData hitFaceData, IwVector3d refPoint, double scaledLayerThickness, double openingSize, double connectionTol, double smoothAngleTolRad, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
            {
                var brepPath = hitFaceData.Path;
                var foundElementGuid = brepPath.ProductGuid;
                var brepToWorld = brepPath.LeafToWorld();

                if (await isCanceledWithYield())
                {
                    return (null, null);
                }
                // The boundary search starts from the product and refPoint given by the caller,
                // but errors are attributed to the product on the hit path.
                var (boundaryErr, boundary, boundaryConnections) = await FindBoundary(product, foundElementGuid, refPoint, openingSize, connectionTol, smoothAngleTolRad, isCanceledWithYield, scopeFilter);
                if (boundaryErr.HasValue)
                {
                    return (boundaryErr, null);
                }
                if (await isCanceledWithYield())
                {
                    return (null, null);
                }

                var face = hitFaceData.Face;
                // fromBoundary tells CreateLayerBrep whether the boundary could be thickened or
                // whether the single face was used instead.
                var (resBrep, fromBoundary) = await ThickenBoundary(boundary!, face, brepToWorld, scaledLayerThickness, isCanceledWithYield);

                if (await isCanceledWithYield())
                {
                    return (null, null);
                }

                // The face type is judged against the lead surfaces of the element that owns the
                // hit face.
                var (thickenedBrepTypeErr, thickenedFaceType) = await GetThickenedFaceType(foundElementGuid, face, brepPath, brepToWorld, scopeFilter);
                if (thickenedBrepTypeErr.HasValue)
                {
                    return (thickenedBrepTypeErr, null);
                }

                // Built from the boundary brep, not from the thickened result, and used later for
                // the parallelism tests in FindParallelProducts.
                var thickenedFace = CreateThickenedFace(boundary!);
                if (thickenedFace is null)
                {
                    return (new CalculationError(QLogLevel.Error, "Can't create thickened face", null, foundElementGuid), null);
                }

                if (await isCanceledWithYield())
                {
                    return (null, null);
                }

                var thickenedFaceInfo = new ThickenedFaceInfo
                {
                    ThickenedFaceBrep = resBrep,
                    ThickenedFaceType = thickenedFaceType,
                    ThickenedPartGuid = foundElementGuid,
                    FromBoundary = fromBoundary,
                    ThickenedFace = thickenedFace,
                    BoundaryConnections = boundaryConnections!
                };

                return (null, thickenedFaceInfo);
            }

            /// <summary>
            /// Finishes the layer solid. A boundary-based brep is returned unchanged, and an empty
            /// one is an error. A face-based brep has nearby bounding elements subtracted and is
            /// then reduced to the separate solid whose surface holds refPoint, which can be empty
            /// without an error.
            /// </summary>
            public async Task<(CalculationError?, Brep)> CreateLayerBrep(ThickenedFaceInfo thickenedFaceInfo, QGuid product, IwVector3d refPoint, double refCheckTol, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
            {
                var resBrep = thickenedFaceInfo.ThickenedFaceBrep;

                if (!thickenedFaceInfo.FromBoundary)
                {
                    resBrep = await SubtractNearbyGeometry(thickenedFaceInfo.ThickenedFaceBrep, thickenedFaceInfo.ThickenedPartGuid, isCanceledWithYield, scopeFilter);
                    if (await isCanceledWithYield())
                    {
                        // A default brep with no error is returned only here, on cancellation.
                        return (null, default);
                    }
                    resBrep = GetPartContainingRefPoint(resBrep, refPoint, refCheckTol);
                }
                else if (resBrep.IsEmpty())
                {
                    return (new CalculationError(QLogLevel.Error, "ThickenedFaceBrep is empty", null, product), default);
                }

                return (null, resBrep);
            }

            /// <summary>
            /// Returns null when the boundary brep has no faces, and GetThickenedFace turns that
            /// into an error.
            /// </summary>
            private static ThickenedFace? CreateThickenedFace(Boundary boundary)
            {
                var faces = boundary.Brep.EnumerateFaces().ToList();
                if (faces.Count == 0) return null;
                return new ThickenedFace(faces);
            }

            /// <summary>
            /// Returns Invalid together with an error when the lead surfaces cannot be computed.
            /// Returns Side when the element has no lead surfaces or its labeled brep is empty.
            /// Otherwise DefineFaceType decides.
            /// </summary>
            private async Task<(CalculationError?, FaceType)> GetThickenedFaceType(QGuid foundGuid, Face face, GeometryTable.InstancePath brepPath, TransformSRT brepToWorld, ScopeFilter scopeFilter)
            {
                var (leadSurfaces, _, errLead) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(foundGuid, _model, scopeFilter);
                if (errLead.HasValue)
                {
                    return (errLead, FaceType.Invalid);
                }

                if (leadSurfaces is null)
                {
                    return (null, FaceType.Side);
                }

                // Pairs the face's brep with the leaf id and the world transform, so the
                // lead-surface tests see it in the same placement as the element.
                var labeledBrep = new LabeledBrep(face.Brep, brepPath.Leaf().Id, brepToWorld);
                if (labeledBrep.IsEmpty())
                {
                    return (null, FaceType.Side);
                }

                return (null, DefineFaceType(leadSurfaces, labeledBrep, face));
            }

            /// <summary>
            /// Tries to thicken the whole boundary first and accepts any non-empty result, returned
            /// without any transform. If that is empty, only the hit face is thickened in its
            /// brep's local frame with the brep tolerance, then moved in place into world
            /// coordinates unless the transform is identity.
            /// </summary>
            private static async Task<(Brep, bool)> ThickenBoundary(Boundary boundary, Face face, TransformSRT brepToWorld, double scaledLayerThickness, Func<Task<bool>> isCanceledWithYield)
            {
                var thickenedBrep = await BoundaryUtils.ThickenBoundary(boundary, scaledLayerThickness, isCanceledWithYield);
                if (!thickenedBrep.IsEmpty())
                {
                    return (thickenedBrep, true);
                }

                thickenedBrep = await ThickenFaceOp.ThickenFace(face, scaledLayerThickness, face.Brep.GetTolerance(), isCanceledWithYield);
                if (!brepToWorld.IsIdentity)
                {
                    brepToWorld.TransformBrep(thickenedBrep);
                }
                return (thickenedBrep, false);
            }

            /// <summary>
            /// Grows a boundary from refPoint on the product using simplified detection options
            /// with the given opening size. The last connected-faces option is a predicate that is
            /// true for products where CanAddLayer says no. A null boundary becomes an error. On
            /// success the connections between boundary faces are returned as well.
            /// </summary>
            private async Task<(CalculationError?, Boundary?, IReadOnlyList<ConnectedFacesFinder.ConnectionData>?)> FindBoundary(QGuid product, QGuid foundElementGuid, IwVector3d refPoint, double openingSize, double linTol, double smoothAngleTolRad, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
            {
                var connectedFacesOpts = new ConnectedFacesFinderOpts(
                    false,
                    null,
                    TypesUtilities.IsNotBoundingElement,
                    async (QGuid id) => !await LayerAddingHelper.CanAddLayer(id, _model, scopeFilter));
                var boundaryDetectionOpts = BoundaryDetectionOpts.DefaultSimplified(openingSize, connectedFacesOpts);
                var boundaryDetector = new BoundaryDetector(_model, boundaryDetectionOpts, linTol, smoothAngleTolRad);
                var boundary = await boundaryDetector.AddPoint(product, refPoint, isCanceledWithYield, scopeFilter);

                if (boundary == null)
                {
                    return (new CalculationError(QLogLevel.Error, $"Failed to find boundary", null, foundElementGuid), null, null);
                }
                // These connections feed LayerSplitAnalyzer.Create, which derives the neighbouring
                // products from them.
                var boundaryConnections = boundaryDetector.GetBoundaryConnections(boundary, isCanceledWithYield);
                return (null, boundary, boundaryConnections);
            }

            /// <summary>
            /// Subtracts bounding elements that overlap the layer solid. Candidates come from a
            /// spatial tree query on the solid's bounding box. Each is kept only if it and all its
            /// parents are bounding elements other than guidToExclude, and only its non-tessellated
            /// instance paths are used. Without a bounding box or an oriented box, or when
            /// cancelled before the loop, the input is returned unchanged.
            /// </summary>
            private async Task<Brep> SubtractNearbyGeometry(Brep brep, QGuid guidToExclude, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
            {
                var optBrepExt = brep.CalculateBoundingBox();
                if (!optBrepExt.HasValue)
                {
                    return brep;
                }

                // Combines the exclusion of the layer's own element with the bounding-element
                // test, so both filters below use one rule.
                bool NeedToSubtractLocal(QGuid guid, Obtevia.MicroIfc.DeclarationTable.DeclarationTableState declarations)
                    => guid != guidToExclude && NeedToSubtract(guid, declarations);

                var declarations = await _model.GetDeclarationTable();
                var relations = await _model.GetRelationTable();
                var neighbourGuids = (await _model.GetSpatialTree()).QueryObjects(optBrepExt.Value, scopeFilter);

                if (await isCanceledWithYield())
                {
                    return brep;
                }

                var optBrepObb = brep.GetObb();
                if (!optBrepObb.HasValue)
                {
                    return brep;
                }

                if (await isCanceledWithYield())
                {
                    return brep;
                }
                var geomTable = await _model.GetGeometry();
                var geomCache = await _model.GetGeometryCache();
                var paths = new List<GeometryTable.InstancePath>();
                foreach (var neighbourGuid in neighbourGuids.Where(g => NeedToSubtractLocal(g, declarations)))
                {
                    // A neighbour is skipped when any ancestor fails the rule. For example, a
                    // bounding element nested under the excluded element is not subtracted.
                    if (CalculationUtilities.GetAllParents(neighbourGuid, relations, scopeFilter).Any(g => !NeedToSubtractLocal(g, declarations)))
                    {
                        continue;
                    }
                    if (await isCanceledWithYield())
                    {
                        return default;
                    }
                    var neighbourPaths = await GeometryTableQuery.CollectInstancePaths(geomTable, neighbourGuid);
                    foreach (var path in neighbourPaths)
                    {
                        // Paths the geometry cache reports as probably tessellated are left out,
                        // so only those others take part in the boolean difference.
                        if (!await geomCache.IsProbablyTessellated(path))
                        {
                            paths.Add(path);
                        }
                    }
                }

                // Prefetching all collected paths first lets the GetBrep calls in the next loop
                // run one after another.
                GeometryTableQuery.Prefetch(geomTable, paths);

                // Each subtraction works on the result of the previous one, so the order of paths
                // only affects intermediate shapes.
                foreach (var instancePath in paths)
                {
                    var neighbourBrep = await instancePath.GetBrep();
                    brep = await SubtractNeighbourGeometry(brep, neighbourBrep, optBrepObb.Value, isCanceledWithYield);
                }

                return brep;
            }

            /// <summary>
            /// Moves the neighbour's oriented box into world coordinates and returns brep unchanged
            /// when the boxes do not overlap within brep's tolerance. Otherwise it computes the
            /// boolean difference with a world-placed copy of the neighbour. Any exception keeps
            /// the previous brep.
            /// </summary>
            private static async Task<Brep> SubtractNeighbourGeometry(Brep brep, LabeledBrep labeledBrep, IwPseudoBox obb, Func<Task<bool>> isCanceledWithYield)
            {
                var neighbourBrep = labeledBrep.Brep;
                var optNeighbourObb = neighbourBrep.GetObb();
                if (!optNeighbourObb.HasValue)
                {
                    return brep;
                }

                try
                {
                    var neighbourTransf = labeledBrep.Transformation;
                    var neighbourObb = neighbourTransf.IsIdentity ? optNeighbourObb.Value : optNeighbourObb.Value.GetTransformed(neighbourTransf);
                    if (!OBBSeparation.AreOverlapping(obb, neighbourObb, brep.GetTolerance()))
                    {
                        return brep;
                    }

                    var transformedBrep = neighbourTransf.IsIdentity
                        ? neighbourBrep
                        : neighbourBrep.GetTransformedClone(neighbourTransf);
                    // The neighbour is cloned only when its transformation is not identity, so the
                    // untransformed case subtracts the neighbour brep object itself.
                    brep = BooleanOperations.DoSafeBoolean(brep, transformedBrep, IwBooleanOperationType.Difference);
                }
                catch
                {
                    // continue with brep;
                }
                // The cancellation result is ignored here; the call only yields, and the caller
                // polls again.
                await isCanceledWithYield();
                return brep;
            }

            /// <summary>
            /// Only elements that TypesUtilities classes as bounding elements are cut away from the
            /// layer.
            /// </summary>
            private static bool NeedToSubtract(QGuid product, Obtevia.MicroIfc.DeclarationTable.DeclarationTableState declarations)
            {
                return TypesUtilities.IsBoundingElement(declarations, product);
            }

            /// <summary>
            /// Splits brep into separate solids and returns the first one whose surface holds
            /// refPoint within refCheckTol, or an empty brep when none does.
            /// </summary>
            private static Brep GetPartContainingRefPoint(Brep brep, IwVector3d refPoint, double refCheckTol)
            {
                var parts = brep.BreakIntoSeparateSolids()
                    .Where(separatedBrep
                        => separatedBrep.IsPointOnSurfaceOfBrep(refPoint, refCheckTol));
                return !parts.Any()
                    ? Brep.Empty()
                    : parts.First();
            }
        }

        /// <summary>
        /// Gathers, for each product touching the layer boundary, the face where it connects and
        /// how that face lies. From this it derives the surfaces and curves along which the layer
        /// is split. It is created only through Create, which fills the product map before any
        /// other member is used.
        /// </summary>
        private sealed class LayerSplitAnalyzer
        {
            private readonly Model _model;
            private readonly double _connectionTol;
            private readonly double _smoothAngleTolRad;

            public IReadOnlyDictionary<QGuid, ConnectionInformation> ProductToInformation => _productToInformation;
            /// <summary>
            /// Holds at most one entry per product; the first connection seen for a product wins.
            /// Only products with lead surfaces and exactly one child brep get an entry.
            /// </summary>
            private readonly Dictionary<QGuid, ConnectionInformation> _productToInformation = new Dictionary<QGuid, ConnectionInformation>();

            private LayerSplitAnalyzer(
                Model modelContext,
                double connectionTol,
                double smoothAngleTolRad
                )
            {
                _model = modelContext;
                _connectionTol = connectionTol;
                _smoothAngleTolRad = smoothAngleTolRad;
            }

            /// <summary>
            /// Tests only products whose connection face is Reference or Opposing and that have at
            /// most one child brep. A product is added when any face of the thickened face is
            /// parallel to its reference surface within the lead-surface tolerance. A null list
            /// without an error means cancellation.
            /// </summary>
            public async Task<(CalculationError?, List<QGuid>?)> FindParallelProducts(ThickenedFace thickenedFace, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
            {
                var products = new List<QGuid>();
                foreach (var (product, information) in _productToInformation)
                {
                    if (information.FaceType == FaceType.Opposing || information.FaceType == FaceType.Reference)
                    {
                        var (leadSurface, childrenBreps, errLead) =
                            await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _model, scopeFilter);
                        if (errLead.HasValue)
                        {
                            return (errLead, null);
                        }

                        if (childrenBreps.Count <= 1)
                        {
                            var refSurface = leadSurface!.GetReferenceSurface();
                            if (thickenedFace.IsParallelTo(refSurface, leadSurface.Tolerance))
                                products.Add(product);
                            if (await isCanceledWithYield())
                            {
                                return (null, null);
                            }

                        }
                    }
                }

                return (null, products);
            }

            /// <summary>
            /// Builds split surfaces, then split curves, then merges collinear curves. Null from
            /// any step makes the whole result null. The analyzer's own dictionary is passed by
            /// reference into SplitInformation.
            /// </summary>
            public async Task<SplitInformation?> GetSplitInformation(IReadOnlyList<QGuid> parallelProducts, ScopeFilter scopeFilter)
            {
                var splitProductSurfaces = await GetSplitProductSurfaces(parallelProducts, scopeFilter);
                if (splitProductSurfaces is null)
                {
                    return null;
                }

                var splitCurves = await GetSplitCurves(parallelProducts, scopeFilter);
                if (splitCurves is null)
                {
                    return null;
                }

                splitCurves = CombineSplitCurves(splitCurves);
                return splitCurves is null
                    ? null
                    : new SplitInformation(splitProductSurfaces, splitCurves, _productToInformation);
            }

            /// <summary>
            /// Factory that fills the product map from the boundary connections and returns the
            /// analyzer only if that succeeded.
            /// </summary>
            public static async Task<(CalculationError?, LayerSplitAnalyzer?)> Create(
                Model modelContext,
                IReadOnlyList<ConnectedFacesFinder.ConnectionData> connections,
                double connectionTol,
                double smoothAngleTolRad,
                ScopeFilter scopeFilter)
            {
                var analyzer = new LayerSplitAnalyzer(modelContext, connectionTol, smoothAngleTolRad);
                var errAdd = await analyzer.FillProductInformation(connections, scopeFilter);

                return errAdd.HasValue
                    ? (errAdd, null)
                    : (null, analyzer);
            }

            /// <summary>
            /// Gathers candidate edges per product; with fewer than two products there is nothing
            /// to split between. Every pair of products is compared once, except pairs that share
            /// the same valid parent. Edges where two products meet smoothly are kept and turned
            /// into world-space split curves. For products A, B and C where A and B share parent P,
            /// only the pairs (A,C) and (B,C) are tested.
            /// </summary>
            private async Task<List<SplitCurve>?> GetSplitCurves(IReadOnlyList<QGuid> parallelProducts, ScopeFilter scopeFilter)
            {
                var selectedProductsWithEdges = await GetSplitCurveProductsWithEdges(parallelProducts, scopeFilter);
                if (selectedProductsWithEdges is null)
                {
                    return null;
                }

                if (selectedProductsWithEdges.Count < 2)
                {
                    return new List<SplitCurve>();
                }

                var splitEdges = new HashSet<EdgeWithTransform>();
                var relationTable = await _model.GetRelationTable();
                for (int firstProductIndex = 0; firstProductIndex < selectedProductsWithEdges.Count; firstProductIndex++)
                {
                    var (firstProduct, firstProductEdges) = selectedProductsWithEdges[firstProductIndex];
                    var firstProductInfo = _productToInformation[firstProduct];
                    var firstProductFace = firstProductInfo.Face;

                    var firstProductParent = relationTable.GetParent(firstProduct, scopeFilter);

                    for (int secondProductIndex = firstProductIndex + 1; secondProductIndex < selectedProductsWithEdges.Count; secondProductIndex++)
                    {
                        var (secondProduct, secondProductEdges) = selectedProductsWithEdges[secondProductIndex];
                        var secondProductParent = relationTable.GetParent(secondProduct, scopeFilter);

                        // Two products with no parent both have invalid parents, so they fail the
                        // IsValid test and are still compared.
                        if (firstProductParent == secondProductParent && firstProductParent.IsValid)
                        {
                            continue;
                        }
                        var secondProductInfo = _productToInformation[secondProduct];
                        var secondProductFace = _productToInformation[secondProduct].Face;
                        AddSmoothConnectedEdges(firstProductEdges, firstProductFace, firstProductInfo.Transform, secondProductEdges, secondProductFace, secondProductInfo.Transform, splitEdges, _connectionTol, _smoothAngleTolRad);
                    }
                }

                // The HashSet removes duplicates by edge and transform, so an edge found for
                // several pairs yields a single curve.
                return splitEdges.Select(edge => GetSplitCurveFromEdge(edge)).ToList();
            }

            /// <summary>
            /// Chooses, for each connected product, which edges may carry a split. With no parallel
            /// products, each product offers all edges of its connection face. Otherwise a product
            /// without an aggregate parent is handled alone. A product with one is handled through
            /// all of that parent's children that are in the map, once per parent. Null means the
            /// edges of some product could not be selected.
            /// </summary>
            private async Task<List<(QGuid, IEnumerable<Edge>)>?> GetSplitCurveProductsWithEdges(IReadOnlyList<QGuid> parallelProducts, ScopeFilter scopeFilter)
            {
                var selectedProductsWithEdges = new List<(QGuid, IEnumerable<Edge>)>();
                if (parallelProducts.Count == 0)
                {
                    foreach (var product in _productToInformation.Keys)
                    {
                        // With the flag set, SelectProductEdges returns the connection face's
                        // edges directly and never null.
                        selectedProductsWithEdges.Add((product, await SelectProductEdges(product, true, scopeFilter)));
                    }
                    return selectedProductsWithEdges;
                }

                var relations = await _model.GetRelationTable();
                var alreadyProcessedParentProducts = new HashSet<QGuid>();

                foreach (var product in _productToInformation.Keys)
                {
                    // For siblings under one parent, the flag of whichever sibling reaches the
                    // parent first is applied to every child of that parent.
                    bool takeEdgesFromConnectionFace = parallelProducts.Contains(product);

                    var parentProduct = await TryGetFirstAggregateParentProduct(product, relations, scopeFilter);
                    if (!parentProduct.IsValid)
                    {
                        var edges = await SelectProductEdges(product, takeEdgesFromConnectionFace, scopeFilter);
                        if (edges is null)
                        {
                            return null;
                        }

                        selectedProductsWithEdges.Add((product, edges));
                        continue;
                    }

                    if (!alreadyProcessedParentProducts.Contains(parentProduct))
                    {
                        foreach (var childProduct in CalculationUtilities.GetAllChildren(parentProduct, relations, scopeFilter, null))
                        {
                            if (_productToInformation.ContainsKey(childProduct))
                            {
                                var edges = await SelectProductEdges(childProduct, takeEdgesFromConnectionFace, scopeFilter);
                                if (edges is null)
                                {
                                    return null;
                                }

                                selectedProductsWithEdges.Add((childProduct, edges));
                            }
                        }
                        alreadyProcessedParentProducts.Add(parentProduct);
                    }
                }
                return selectedProductsWithEdges;
            }

            /// <summary>
            /// Returns either all edges of the connection face, or only those connection-face edges
            /// that lie on no reference or opposing lead face of the product's single child brep.
            /// Returns null when the lead surfaces fail or the product has other than one child
            /// brep. Containment relies on Edge equality, and the result is a deferred LINQ query.
            /// </summary>
            private async Task<IEnumerable<Edge>?> SelectProductEdges(QGuid product, bool fromConnectionFace, ScopeFilter scopeFilter)
            {
                var connectionFace = _productToInformation[product].Face;
                if (fromConnectionFace)
                {
                    return connectionFace.EnumerateEdges();
                }

                var (leadSurfaces, childrenBreps, errLead) =
                    await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _model, scopeFilter);
                if (errLead.HasValue || childrenBreps.Count != 1)
                {
                    return null;
                }

                var childBrep = childrenBreps[0];
                var leadFaces = leadSurfaces!.GetOpposingFaces(childBrep).Concat(leadSurfaces.GetReferenceFaces(childBrep));
                var leadFacesEdges = leadFaces.SelectMany(f => f.EnumerateEdges());
                var connectionFaceEdges = connectionFace.EnumerateEdges();

                return childBrep.Brep.EnumerateEdges()
                    .Where(edge => !leadFacesEdges.Contains(edge) && connectionFaceEdges.Contains(edge));
            }

            /// <summary>
            /// Merges straight split curves that are collinear and share an endpoint within the
            /// largest connection-face tolerance. Connected partners are removed from splitCurves,
            /// which the method changes in place. For example, lines from (0,0,0) to (1,0,0) and
            /// from (1,0,0) to (2,0,0) become one segment from (0,0,0) to (2,0,0).
            /// </summary>
            private List<SplitCurve>? CombineSplitCurves(List<SplitCurve> splitCurves)
            {
                var tol = _productToInformation.Values.Max(info => info.Face.GetTolerance());
                var result = new List<SplitCurve>();

                for (int i = 0; i < splitCurves.Count; i++)
                {
                    var firstSplitCurve = splitCurves[i];
                    var combined = firstSplitCurve;

                    while (splitCurves.Count > 0)
                    {
                        // Partners are searched against the original curve at index i, not against
                        // the growing combined curve.
                        var secondSplitCurve = splitCurves.FirstOrDefault(otherSplitCurve =>
                            !ReferenceEquals(firstSplitCurve, otherSplitCurve) &&
                            AreLineCurvesConnected(firstSplitCurve.Curve, otherSplitCurve.Curve, tol));

                        if (secondSplitCurve == null)
                        {
                            break;
                        }

                        combined = ConnectLineCurves(combined, secondSplitCurve, tol);
                        if (combined is null)
                        {
                            return null;
                        }

                        splitCurves.Remove(secondSplitCurve);
                    }

                    result.Add(combined);
                }

                return result;
            }

            /// <summary>
            /// Orients the two curves so that the first ends where the second starts, then returns
            /// one straight segment from the first's start to the second's end, with the first's
            /// normal. The cases are start-start (reverse the first), start-end (reverse both),
            /// end-end (reverse the second), and end-start (no change). ReverseParameterization
            /// changes the input curve objects themselves.
            /// </summary>
            private static SplitCurve? ConnectLineCurves(SplitCurve firstSplitCurve, SplitCurve secondSplitCurve, double tol)
            {
                var firstCurve = firstSplitCurve.Curve;
                var secondCurve = secondSplitCurve.Curve;

                if (firstCurve.StartPoint.Equal(secondCurve.StartPoint, tol))
                {
                    firstCurve.ReverseParameterization();
                }
                else if (firstCurve.StartPoint.Equal(secondCurve.EndPoint, tol))
                {
                    firstCurve.ReverseParameterization();
                    secondCurve.ReverseParameterization();
                }
                else if (firstCurve.EndPoint.Equal(secondCurve.EndPoint, tol))
                {
                    secondCurve.ReverseParameterization();
                }

                return new SplitCurve(IwCurve.CreateLineSegment(2, true, firstCurve.StartPoint, secondCurve.EndPoint), firstSplitCurve.Normal);
            }

            /// <summary>
            /// True only for two IwLine curves whose direction vectors are parallel or antiparallel
            /// within 0.00001 and that share at least one endpoint within tol.
            /// </summary>
            private static bool AreLineCurvesConnected(IwCurve firstCurve, IwCurve secondCurve, double tol)
            {
                if (firstCurve is not IwLine firstLine ||
                    secondCurve is not IwLine secondLine)
                {
                    return false;
                }

                if (!firstLine.LineVector.IsBiparallel(secondLine.LineVector, 0.00001))
                {
                    return false;
                }

                return firstCurve.StartPoint.Equal(secondCurve.StartPoint, tol) ||
                    firstCurve.StartPoint.Equal(secondCurve.EndPoint, tol) ||
                    firstCurve.EndPoint.Equal(secondCurve.StartPoint, tol) ||
                    firstCurve.EndPoint.Equal(secondCurve.EndPoint, tol);
            }

            /// <summary>
            /// Takes the edge curve's parametric midpoint and reads the face normal there in the
            /// face's local frame. It then moves both the curve and the normal into world
            /// coordinates with the stored transform. The ! assumes the normal can be evaluated at
            /// that point.
            /// </summary>
            private static SplitCurve GetSplitCurveFromEdge(EdgeWithTransform edgeWithTransform)
            {
                var edgeCurve = edgeWithTransform.Edge.GetEdgeCurve();
                var interimPoint = edgeCurve.EvaluatePoint(edgeCurve.NaturalInterval.Mid);
                var normal = edgeWithTransform.Face.GetFaceNormalInPoint(interimPoint, edgeWithTransform.Face.GetTolerance())!.Value;
                var transformedNormal = edgeWithTransform.Transform.TransformVector(normal);
                return new SplitCurve(edgeCurve.GetTransformed(edgeWithTransform.Transform), transformedNormal);
            }

            /// <summary>
            /// For each first edge, finds the first second edge that connects smoothly and overlaps
            /// it. The shorter edge of the pair is stored with its own transform and face, and the
            /// longer pair member is removed from the set before the add. With equal lengths the
            /// second edge is kept. For lengths 2 and 5 the first edge is stored.
            /// </summary>
            private static void AddSmoothConnectedEdges(IEnumerable<Edge> firstEdges, Face firstFace, TransformSRT firstTransf, IEnumerable<Edge> secondEdges, Face secondFace, TransformSRT secondTransf, HashSet<EdgeWithTransform> smoothConnectedEdges, double connectionTol, double smoothAngleTolRad)
            {
                foreach (var firstEdge in firstEdges)
                {
                    Edge secondEdge = default;
                    bool isFound = false;
                    foreach (var otherEdge in secondEdges)
                    {
                        if (Obtevia.CalculationBasis.CalculationUtilities.AreSmoothConnectedAndOverlappedEdges(firstEdge, firstFace, firstTransf, otherEdge, secondFace, secondTransf, connectionTol, smoothAngleTolRad))
                        {
                            secondEdge = otherEdge;
                            isFound = true;
                            break;
                        }
                    }

                    if (isFound)
                    {
                        var firstLength = firstEdge.ApproximateLength(3);
                        var secondLength = secondEdge.ApproximateLength(3);
                        if (firstLength < secondLength)
                        {
                            var edgeWithTransformToRemove = new EdgeWithTransform(secondEdge, firstTransf, firstFace);
                            var edgeWithTransformToAdd = new EdgeWithTransform(firstEdge, firstTransf, firstFace);
                            smoothConnectedEdges.Remove(edgeWithTransformToRemove);
                            smoothConnectedEdges.Add(edgeWithTransformToAdd);
                        }
                        else
                        {
                            var edgeWithTransformToAdd = new EdgeWithTransform(secondEdge, secondTransf, secondFace);
                            var edgeWithTransformToRemove = new EdgeWithTransform(firstEdge, secondTransf, secondFace);
                            smoothConnectedEdges.Remove(edgeWithTransformToRemove);
                            smoothConnectedEdges.Add(edgeWithTransformToAdd);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns no surfaces when nothing is parallel. Otherwise each connected product that
            /// is not parallel contributes lead surfaces that will cut the layer. A product without
            /// an aggregate parent adds its own two lead surfaces, and a failure there makes the
            /// whole result null. Products under a parent are grouped and handled by
            /// AddChildSplitSurfaces.
            /// </summary>
            private async Task<List<IwSurface>?> GetSplitProductSurfaces(IReadOnlyList<QGuid> parallelProducts, ScopeFilter scopeFilter)
            {
                if (parallelProducts.Count == 0)
                {
                    return new List<IwSurface>();
                }

                var splitSurfaces = new List<IwSurface>();

                var childrenInSelection = new HashSet<QGuid>();
                var parentToChildren = new Dictionary<QGuid, IReadOnlyList<QGuid>>();
                var relations = await _model.GetRelationTable();

                foreach (var product in _productToInformation.Keys)
                {
                    if (!parallelProducts.Contains(product))
                    {
                        var parent = await TryGetFirstAggregateParentProduct(product, relations, scopeFilter);
                        if (!parent.IsValid)
                        {
                            // AddProductLeadSurfaces returns null on success, so a null result
                            // continues the loop and an error ends it with null.
                            if (await AddProductLeadSurfaces(product, splitSurfaces, scopeFilter) is null)
                            {
                                continue;
                            }
                            return null;
                        }

                        if (!parentToChildren.ContainsKey(parent))
                        {
                            // Each parent's full child list is fetched once and cached in
                            // parentToChildren.
                            var products = CalculationUtilities.GetAllChildren(parent, relations, scopeFilter);
                            parentToChildren.Add(parent, products);
                        }

                        childrenInSelection.Add(product);
                    }
                }

                var errAdd = await AddChildSplitSurfaces(childrenInSelection, parentToChildren, splitSurfaces, scopeFilter);
                return errAdd.HasValue ? null : splitSurfaces;
            }

            /// <summary>
            /// For each parent, looks at its children that were selected. One child adds both of
            /// its lead surfaces. Several children add only the two surfaces farthest apart, the
            /// outer faces of the stack, so inner boundaries between sibling layers do not cut the
            /// new layer.
            /// </summary>
            private async Task<CalculationError?> AddChildSplitSurfaces(HashSet<QGuid> childrenInSelection, Dictionary<QGuid, IReadOnlyList<QGuid>> parentToChildren, List<IwSurface> surfaces, ScopeFilter scopeFilter)
            {
                foreach ((var _, var children) in parentToChildren)
                {
                    var childrenFromSelection = children.Where(childrenInSelection.Contains).ToList();
                    if (childrenFromSelection.Count != 0)
                    {
                        var errAdd = childrenFromSelection.Count == 1
                            ? await AddProductLeadSurfaces(childrenFromSelection[0], surfaces, scopeFilter)
                            : await AddTwoMaxDistanceSurfaces(childrenFromSelection, scopeFilter, surfaces);

                        if (errAdd.HasValue)
                        {
                            return errAdd;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Collects both lead surfaces of every product, then picks the pair that maximises the
            /// distance from the first surface's UV-midpoint to the second surface. For parallel
            /// planes at offsets 0, 10, 10 and 25, the pair at 0 and 25 is chosen. If every
            /// distance is 0, surfaces[0] is added twice.
            /// </summary>
            private async Task<CalculationError?> AddTwoMaxDistanceSurfaces(IEnumerable<QGuid> products, ScopeFilter scopeFilter, List<IwSurface> splitSurfaces)
            {
                var surfaces = new List<IwSurface>();
                foreach (var product in products)
                {
                    var errAdd = await AddProductLeadSurfaces(product, surfaces, scopeFilter);
                    if (errAdd.HasValue)
                    {
                        return errAdd;
                    }
                }

                if (surfaces.Count == 0)
                {
                    return null;
                }

                var maxDistSurf1 = surfaces[0];
                var maxDistSurf2 = maxDistSurf1;
                double maxDist = 0;
                for (int firstIndex = 0; firstIndex < surfaces.Count; firstIndex++)
                {
                    var firstSurface = surfaces[firstIndex];
                    var firstSurfacePos = firstSurface.EvaluatePoint(firstSurface.NaturalUVDomain.Mid);
                    for (int secondIndex = firstIndex + 1; secondIndex < surfaces.Count; secondIndex++)
                    {
                        var secondSurface = surfaces[secondIndex];
                        var dist = secondSurface.DistanceToPoint(firstSurfacePos);
                        if (dist > maxDist)
                        {
                            maxDistSurf1 = firstSurface;
                            maxDistSurf2 = secondSurface;
                            maxDist = dist;
                        }
                    }
                }

                splitSurfaces.Add(maxDistSurf1);
                splitSurfaces.Add(maxDistSurf2);
                return null;
            }

            /// <summary>
            /// Appends the reference surface and then the opposing surface, so two entries are
            /// added per successful product.
            /// </summary>
            private async Task<CalculationError?> AddProductLeadSurfaces(QGuid product, List<IwSurface> surfaces, ScopeFilter scopeFilter)
            {
                var (leadSurface, errLead) = await LeadSurfaceCalc.GetLeadSurfaces(
                    product,
                    _model,
                    await _model.GetGeometryCache(),
                    scopeFilter);
                if (errLead.HasValue)
                {
                    return errLead;
                }
                surfaces.Add(leadSurface!.GetReferenceSurface());
                surfaces.Add(leadSurface!.GetOpposingSurface());
                return null;
            }

            /// <summary>
            /// Registers both halves of every connection, so products on either side of a boundary
            /// edge end up in the map. The first error stops the fill.
            /// </summary>
            private async Task<CalculationError?> FillProductInformation(IReadOnlyList<ConnectedFacesFinder.ConnectionData> connections, ScopeFilter scopeFilter)
            {
                foreach (var connection in connections)
                {
                    var errAdd = await AddProductToCollection(connection.FirstData, scopeFilter);
                    if (errAdd.HasValue)
                    {
                        return errAdd;
                    }

                    errAdd = await AddProductToCollection(connection.SecondData, scopeFilter);
                    if (errAdd.HasValue)
                    {
                        return errAdd;
                    }
                }
                return null;
            }

            /// <summary>
            /// Skips products already registered. Warnings from the lead-surface calculation are
            /// tolerated, and any other error is returned. A product without exactly one child brep
            /// is skipped silently. If lead surfaces are still missing, the warning, or null, is
            /// returned. Otherwise it records the face, the child brep's transform, the face type
            /// and the brep tolerance.
            /// </summary>
            private async Task<CalculationError?> AddProductToCollection(ConnectedFacesFinder.HalfConnectionData connectionData, ScopeFilter scopeFilter)
            {
                var product = connectionData.Path.ProductGuid;
                if (_productToInformation.ContainsKey(product))
                {
                    return null;
                }

                var (leadSurface, childrenBreps, errLead) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, _model, scopeFilter);

                if (errLead.HasValue)
                {
                    if (errLead.GetValueOrDefault().Severity != QLogLevel.Warning)
                    {
                        return errLead;
                    }
                }

                if (childrenBreps is null || childrenBreps.Count != 1)
                {
                    return null;
                }

                if (leadSurface is null)
                {
                    return errLead;
                }

                var childBrep = childrenBreps[0];
                var face = connectionData.Face;
                var faceType = DefineFaceType(leadSurface, childBrep, face);
                var connectionInformation = new ConnectionInformation(face, childBrep.Transformation, faceType, childBrep.Brep.GetTolerance());
                _productToInformation.Add(product, connectionInformation);
                return null;
            }

            /// <summary>
            /// Key for split edges. Equality and hash use only Edge and Transform, so two entries
            /// that differ only in Face count as the same element of a HashSet.
            /// </summary>
            public readonly struct EdgeWithTransform : IEquatable<EdgeWithTransform>
            {
                public readonly Edge Edge;
                public readonly TransformSRT Transform;
                public readonly Face Face;

                public EdgeWithTransform(Edge edge, TransformSRT transform, Face face)
                {
                    Edge = edge;
                    Transform = transform;
                    Face = face;
                }

                public bool Equals(EdgeWithTransform other)
                {
                    return Edge.Equals(other.Edge) && Transform.Equals(other.Transform);
                }

                public override bool Equals(object other)
                {
                    return other is EdgeWithTransform edgeWithTransform && Equals(edgeWithTransform);
                }

                public override int GetHashCode()
                {
                    return HashCode.Combine(Edge.GetHashCode(), Transform.GetHashCode());
                }
            }
        }

        /// <summary>
        /// Assigns each slice of the cut layer to one main product. Slices that lie on a product's
        /// connection face go straight to that product. The remaining slices are attached step by
        /// step to the product they share the longest smooth edges with.
        /// </summary>
        private sealed class LayerSplitCombiner
        {
            private readonly SplitInformation _splitInformation;

            public LayerSplitCombiner(SplitInformation splitInformation)
            {
                _splitInformation = splitInformation;
            }

            /// <summary>
            /// Returns early when every slice could be placed by sampling. Otherwise it builds the
            /// adjacency map over all slices, placed or not, and grows the results from there.
            /// </summary>
            public (CalculationError?, Dictionary<QGuid, List<Brep>>?) Run(IReadOnlyList<Brep> slicedBreps, IReadOnlyCollection<QGuid> mainProducts)
            {
                var (results, nonProcessedBreps) = DefineMainSlicedBreps(slicedBreps, mainProducts);
                if (nonProcessedBreps.Count == 0)
                {
                    return (null, results);
                }

                var brepToAdjacentBreps = BuildAdjacencyMap(slicedBreps);
                var errAdd = AddNonProcessedBreps(brepToAdjacentBreps, results, nonProcessedBreps);
                if (errAdd.HasValue)
                {
                    return (errAdd, null);
                }

                return (null, results);
            }

            /// <summary>
            /// Repeats attachment passes until every slice is placed. A pass that places nothing
            /// ends the loop with an error instead of looping forever. For a chain P, A, B where
            /// only P is placed, the first pass attaches A and the second attaches B.
            /// </summary>
            private CalculationError? AddNonProcessedBreps(IReadOnlyDictionary<Brep, Dictionary<Brep, List<Edge>>> brepToAdjacentBreps, Dictionary<QGuid, List<Brep>> results, List<Brep> breps)
            {
                while (breps.Count != 0)
                {
                    var countBefore = breps.Count;
                    AddAdjacentBrepsToResults(brepToAdjacentBreps, results, breps);
                    if (countBefore == breps.Count)
                    {
                        return new CalculationError(QLogLevel.Error, "Can't combine sliced breps", null);
                    }
                }
                return null;
            }

            private void AddAdjacentBrepsToResults(IReadOnlyDictionary<Brep, Dictionary<Brep, List<Edge>>> brepToAdjacentBreps, Dictionary<QGuid, List<Brep>> results, List<Brep> breps)
            {
                // New assignments are collected here and merged only after the pass. A slice
                // attached in this pass therefore cannot serve as a neighbour for another slice in
                // the same pass.
                var addedBreps = new Dictionary<QGuid, List<Brep>>();
                for (int brepIndex = 0; brepIndex < breps.Count; brepIndex++)
                {
                    var brep = breps[brepIndex];
                    // BuildAdjacencyMap only adds breps that have at least one smooth neighbour.
                    // A brep without an entry is skipped in this pass.
                    if (!brepToAdjacentBreps.TryGetValue(brep, out var adjacentBreps))
                    {
                        continue;
                    }
                    // A product is adjacent when any of its current slices is a smooth neighbour
                    // of this slice.
                    var adjacentProducts = new List<QGuid>();
                    foreach (var (product, productBreps) in results)
                    {
                        if (productBreps.Any(resultBrep => adjacentBreps.ContainsKey(resultBrep)))
                        {
                            adjacentProducts.Add(product);
                        }
                    }

                    if (adjacentProducts.Count != 0)
                    {
                        var bestProduct = FindBestProductByAdjacentEdges(adjacentProducts, adjacentBreps, results);
                        if (!addedBreps.ContainsKey(bestProduct))
                        {
                            addedBreps.Add(bestProduct, new List<Brep>());
                        }
                        addedBreps[bestProduct].Add(brep);
                        breps.RemoveAt(brepIndex);
                    }
                }

                foreach (var (product, productBreps) in addedBreps)
                {
                    results[product].AddRange(productBreps);
                }
            }

            /// <summary>
            /// A single candidate wins immediately. Otherwise the product whose slices share the
            /// greatest total edge length with this slice wins. The strict comparison keeps the
            /// earlier product on ties.
            /// </summary>
            private QGuid FindBestProductByAdjacentEdges(List<QGuid> products, IReadOnlyDictionary<Brep, List<Edge>> adjacentBrepsToEdges, Dictionary<QGuid, List<Brep>> results)
            {
                if (products.Count == 1)
                {
                    return products[0];
                }

                var bestProduct = QGuid.Empty;
                double maxLength = 0;
                foreach (var product in products)
                {
                    var productBreps = results[product];
                    var length = CalculateAdjacencyLength(adjacentBrepsToEdges, productBreps);
                    if (length > maxLength)
                    {
                        maxLength = length;
                        bestProduct = product;
                    }
                }
                return bestProduct;
            }

            /// <summary>
            /// Sums ApproximateLength(5) over the unplaced slice's edges that touch each of the
            /// product's slices; slices that are not neighbours add nothing.
            /// </summary>
            private static double CalculateAdjacencyLength(IReadOnlyDictionary<Brep, List<Edge>> adjacentBrepsToEdges, List<Brep> breps)
            {
                double length = 0;
                foreach (var brep in breps)
                {
                    if (adjacentBrepsToEdges.ContainsKey(brep))
                    {
                        foreach (var edge in adjacentBrepsToEdges[brep])
                        {
                            length += edge.ApproximateLength(5);
                        }
                    }
                }
                return length;
            }

            /// <summary>
            /// Puts every slice with a bounding box into a spatial tree, then tests each pair with
            /// overlapping boxes once for smoothly joined edges. The resulting map is symmetric:
            /// map[a][b] holds a's edges that touch b. Slices without a bounding box, or without
            /// any smooth neighbour, get no entry.
            /// </summary>
            private static Dictionary<Brep, Dictionary<Brep, List<Edge>>> BuildAdjacencyMap(IReadOnlyList<Brep> breps)
            {
                var brepsTree = new IwTree<Brep>();
                var brepToExtent = new Dictionary<Brep, IwExtent3d>();
                var brepToIndex = new Dictionary<Brep, int>();
                for (int brepIndex = 0; brepIndex < breps.Count; brepIndex++)
                {
                    var brep = breps[brepIndex];
                    brepToIndex[brep] = brepIndex;
                    var optBrepExt = brep.CalculateBoundingBox();
                    if (optBrepExt.HasValue)
                    {
                        brepToExtent[brep] = optBrepExt.Value;
                        brepsTree.AddToSpatialTree(optBrepExt.Value, brep);
                    }
                }

                var pairToAdjacentEdges = new Dictionary<(Brep, Brep), (List<Edge>, List<Edge>)>();
                var edgesTrees = new Dictionary<Brep, IwTree<Edge>>();
                for (int brepIndex = 0; brepIndex < breps.Count; brepIndex++)
                {
                    var brep = breps[brepIndex];
                    if (brepToExtent.TryGetValue(brep, out var brepExt))
                    {
                        foreach (var otherBrep in brepsTree.EnumerateObjectsInBox(brepExt))
                        {
                            // Comparing indices visits each unordered pair once and skips a slice
                            // paired with itself.
                            if (brepToIndex[otherBrep] > brepIndex)
                            {
                                var adjacentEdges = GetAdjacentEdges(brep, otherBrep, edgesTrees);
                                if (adjacentEdges.Item1.Count > 0)
                                {
                                    // Only pairs with at least one smooth edge contact are
                                    // recorded; box overlap alone does not make two slices
                                    // neighbours.
                                    pairToAdjacentEdges[(brep, otherBrep)] = adjacentEdges;
                                }
                            }
                        }
                    }
                }

                var adjacencyMap = new Dictionary<Brep, Dictionary<Brep, List<Edge>>>();
                foreach (var (brepPair, edgesPair) in pairToAdjacentEdges)
                {
                    var (firstBrep, secondBrep) = brepPair;
                    var (firstEdges, secondEdges) = edgesPair;

                    if (adjacencyMap.TryGetValue(firstBrep, out var firstAdjacentBreps))
                    {
                        firstAdjacentBreps.Add(secondBrep, firstEdges);
                    }
                    else
                    {
                        adjacencyMap[firstBrep] = new Dictionary<Brep, List<Edge>> { { secondBrep, firstEdges } };
                    }

                    if (adjacencyMap.TryGetValue(secondBrep, out var secondAdjacentBreps))
                    {
                        secondAdjacentBreps.Add(firstBrep, secondEdges);
                    }
                    else
                    {
                        adjacencyMap[secondBrep] = new Dictionary<Brep, List<Edge>> { { firstBrep, secondEdges } };
                    }
                }
                return adjacencyMap;
            }

            /// <summary>
            /// For each edge of the first brep, candidate edges of the second come from its edge
            /// tree, which is built once per brep and cached. Each candidate must overlap within
            /// the larger edge tolerance and meet smoothly across some pair of adjacent faces. The
            /// two lists stay index-aligned, and a first edge is repeated once per matching second
            /// edge.
            /// </summary>
            private static (List<Edge>, List<Edge>) GetAdjacentEdges(Brep firstBrep, Brep secondBrep, Dictionary<Brep, IwTree<Edge>> edgesTrees)
            {
                if (!edgesTrees.TryGetValue(secondBrep, out var secondEdgesTree))
                {
                    secondEdgesTree = secondBrep.EdgesTree();
                    edgesTrees.Add(secondBrep, secondEdgesTree);
                }

                var firstEdges = new List<Edge>();
                var secondEdges = new List<Edge>();
                foreach (var firstEdge in firstBrep.EnumerateEdges())
                {
                    var optEdgeExt = firstEdge.CalculateBoundingBox();
                    if (!optEdgeExt.HasValue)
                    {
                        continue;
                    }

                    foreach (var secondEdge in secondEdgesTree.EnumerateObjectsInBox(optEdgeExt.Value))
                    {
                        var tol = Math.Max(firstEdge.Tolerance, secondEdge.Tolerance);
                        // Both transforms are identity because all slices come from one brep and
                        // share one frame.
                        if (!OblaVio.BrepAnalysis.BrepAnalysis.AreOverlappingEdges(firstEdge, TransformSRT.Identity(), secondEdge, TransformSRT.Identity(), tol, out var firstInterval, out var secondInterval)
                            || !firstInterval.HasValue
                            || !secondInterval.HasValue)
                        {
                            continue;
                        }

                        foreach (var firstFace in firstEdge.EnumerateFaces())
                        {
                            bool isFound = false;
                            foreach (var secondFace in secondEdge.EnumerateFaces())
                            {
                                if (CalculationUtilities.IsSmoothConnection(firstEdge, TransformSRT.Identity(), firstFace, firstInterval.Value, secondEdge, TransformSRT.Identity(), secondFace, secondInterval.Value, 0.001, 0.00001))
                                {
                                    firstEdges.Add(firstEdge);
                                    secondEdges.Add(secondEdge);
                                    isFound = true;
                                    break;
                                }
                            }

                            if (isFound)
                            {
                                break;
                            }
                        }
                    }
                }
                return (firstEdges, secondEdges);
            }

            /// <summary>
            /// Samples points on every face of each slice and gives the slice to the main product
            /// whose connection face holds the most of those points. Slices that hit no connection
            /// face are returned for adjacency-based placement.
            /// </summary>
            private (Dictionary<QGuid, List<Brep>>, List<Brep>) DefineMainSlicedBreps(IReadOnlyList<Brep> slicedBreps, IReadOnlyCollection<QGuid> mainProducts)
            {
                var results = new Dictionary<QGuid, List<Brep>>();
                var nonProcessedBreps = new List<Brep>();
                foreach (var slicedBrep in slicedBreps)
                {
                    var positions = GetPositionsFromBrepFaces(slicedBrep);
                    var tol = slicedBrep.GetTolerance();
                    var bestProduct = FindBestProductBySamplePositions(positions, mainProducts, tol);
                    if (bestProduct.IsValid)
                    {
                        if (!results.ContainsKey(bestProduct))
                        {
                            results.Add(bestProduct, new List<Brep>());
                        }
                        results[bestProduct].Add(slicedBrep);
                    }
                    else
                    {
                        nonProcessedBreps.Add(slicedBrep);
                    }
                }
                return (results, nonProcessedBreps);
            }

            /// <summary>
            /// Moves the world-space samples into each connection face's local frame with the
            /// inverse transform and counts those lying on the face within tol. The highest count
            /// wins, with ties keeping the earlier product. Zero hits everywhere returns
            /// QGuid.Empty, which is invalid.
            /// </summary>
            private QGuid FindBestProductBySamplePositions(List<IwVector3d> positions, IEnumerable<QGuid> products, double tol)
            {
                var bestProduct = QGuid.Empty;
                int maxCount = 0;
                foreach (var product in products)
                {
                    var information = _splitInformation.ProductToInformation[product];
                    var face = information.Face;
                    var transform = information.Transform;
                    var invertTransform = transform.Invert();
                    var count = positions.Count(pos => TopologyAnalysis.IsPointOnFace(face, invertTransform.TransformPoint(pos), true, tol));
                    if (count > maxCount)
                    {
                        bestProduct = product;
                        maxCount = count;
                    }
                }
                return bestProduct;
            }

            /// <summary>
            /// Collects the sample points of all faces while dropping any point that falls within
            /// tol of one already kept, using a spatial tree of expanded point boxes.
            /// </summary>
            private static List<IwVector3d> GetPositionsFromBrepFaces(Brep brep)
            {
                var tol = brep.GetTolerance();
                var positions = new List<IwVector3d>();
                var positionsTree = new IwTree<IwVector3d>();
                foreach (var face in brep.EnumerateFaces())
                {
                    foreach (var position in GetSampleSurfacePositionsFromFace(face))
                    {
                        var positionExt = new IwExtent3d(position).GetAbsoluteExpanded(tol);
                        if (!positionsTree.EnumerateObjectsInBox(positionExt).Any())
                        {
                            positions.Add(position);
                            positionsTree.AddToSpatialTree(positionExt, position);
                        }
                    }
                }
                return positions;
            }

            /// <summary>
            /// Shrinks the UV domain by a seventh of its diagonal on every side and samples a 7 by
            /// 7 grid inside it. This keeps the samples away from the face boundary. For a domain
            /// from (0,0) to (7,7), the sampled domain runs from (1,1) to (6,6).
            /// </summary>
            private static IEnumerable<IwVector3d> GetSampleSurfacePositionsFromFace(Face face)
            {
                var surface = face.GetSurface(true);
                var diagonal = surface.NaturalUVDomain.DiagonalVector;
                var sampleMin = surface.NaturalUVDomain.Min + diagonal / 7d;
                var sampleMax = surface.NaturalUVDomain.Max - diagonal / 7d;
                var sampleDomain = new IwExtent2d(sampleMin, sampleMax, false);
                return OblaVio.SurfaceAnalysis.SurfaceAnalysis.SampleSurface(surface, 7, 7, sampleDomain)
                    .Select(pair => pair.Item1);
            }
        }

        /// <summary>
        /// Cuts the layer solid along the split surfaces and along surfaces built from the split
        /// curves. It hands the slices to LayerSplitCombiner and unions the slices assigned to each
        /// product.
        /// </summary>
        private sealed class LayerSplitOperator
        {
            private readonly Model _modelContext;
            private readonly SplitInformation _splitInformation;
            private readonly double _connectionTol;
            public LayerSplitOperator(Model modelContext, SplitInformation splitInformation, double connectionTol)
            {
                _modelContext = modelContext;
                _splitInformation = splitInformation;
                _connectionTol = connectionTol;
            }

            /// <summary>
            /// The first main product decides whether the layer is treated as a side-face layer;
            /// all results then share that decision.
            /// </summary>
            public async Task<(CalculationError?, List<SplitResult>?)> Run(Brep thickenedBrep, IReadOnlyCollection<QGuid> mainProducts, double scaledLayerThickness, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
            {
                var slicedBreps = await SliceThickenedBrep(thickenedBrep, scaledLayerThickness);
                if (slicedBreps is null)
                {
                    return (new CalculationError(QLogLevel.Error, "Slicing thickened brep failed", null, mainProducts), null);
                }

                var layerSplitCombiner = new LayerSplitCombiner(_splitInformation);
                var (err, results) = layerSplitCombiner.Run(slicedBreps, mainProducts);
                if (err.HasValue)
                {
                    return (err, null);
                }

                // First() requires mainProducts to be non-empty, and the product must have an
                // entry in the split information.
                var isSideFace = _splitInformation.ProductToInformation[mainProducts.First()].FaceType == FaceType.Side;
                return await UnionResultBreps(results!, isSideFace, scopeFilter, isCanceledWithYield);
            }

            /// <summary>
            /// Skips products with no slices, keeps a single slice as it is, and unions several
            /// slices into one brep. For side-face layers, siblings under one parent are first
            /// merged into one entry.
            /// </summary>
            private async Task<(CalculationError?, List<SplitResult>?)> UnionResultBreps(Dictionary<QGuid, List<Brep>> results, bool isSideFace, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
            {
                // find products with same parent
                if (isSideFace)
                {
                    results = await LinkBrepsByParentProducts(results, scopeFilter);
                }

                var unionResults = new List<SplitResult>();
                foreach (var (product, breps) in results)
                {
                    if (breps.Count == 0)
                    {
                        continue;
                    }

                    // if new layer side face than there is layer foreach mainProduct, type must be Side
                    var faceType = isSideFace ? FaceType.Side : _splitInformation.ProductToInformation[product].FaceType;
                    if (breps.Count == 1)
                    {
                        unionResults.Add(new SplitResult(product, breps[0], faceType));
                        continue;
                    }

                    var unionBrep = BooleanOperations.UnionBreps(breps, null, true);
                    unionResults.Add(new SplitResult(product, unionBrep, faceType));
                    if (await isCanceledWithYield())
                    {
                        return (null, null);
                    }
                }
                return (null, unionResults);
            }

            /// <summary>
            /// The first product met under each parent becomes that parent's representative, and
            /// later siblings add their slices to its list. For A and B under P and C without a
            /// parent, the result is A with the slices of A and B, and C with its own. The lists
            /// from results are extended in place.
            /// </summary>
            private async Task<Dictionary<QGuid, List<Brep>>> LinkBrepsByParentProducts(Dictionary<QGuid, List<Brep>> results, ScopeFilter scopeFilter)
            {
                var selectedConnectionProductToBreps = new Dictionary<QGuid, List<Brep>>();
                var parentProductToSelectedConnectionProduct = new Dictionary<QGuid, QGuid>();

                var relations = await _modelContext.GetRelationTable();
                foreach ((var connectionProduct, var breps) in results)
                {
                    var parent = relations.GetParent(connectionProduct, scopeFilter);
                    // product doesn't have parent
                    if (!parent.IsValid)
                    {
                        selectedConnectionProductToBreps.Add(connectionProduct, breps);
                    }
                    else
                    {
                        if (parentProductToSelectedConnectionProduct.ContainsKey(parent))
                        {
                            selectedConnectionProductToBreps[parentProductToSelectedConnectionProduct[parent]].AddRange(breps);
                        }
                        else
                        {
                            selectedConnectionProductToBreps.Add(connectionProduct, breps);
                            parentProductToSelectedConnectionProduct.Add(parent, connectionProduct);
                        }
                    }
                }

                return selectedConnectionProductToBreps;
            }

            /// <summary>
            /// Gathers slice surfaces in two steps and returns null if either fails; CutOperations
            /// then slices the brep with the connection tolerance.
            /// </summary>
            private async Task<List<Brep>?> SliceThickenedBrep(Brep thickenedBrep, double scaledLayerThickness)
            {
                var sliceSurfaces = new List<IwSurface>();
                var errSlice = await AddSliceSurfacesFromSplitProducts(thickenedBrep, sliceSurfaces);
                if (errSlice.HasValue)
                {
                    return null;
                }

                errSlice = AddSliceSurfacesFromSplitCurves(scaledLayerThickness, sliceSurfaces);
                if (errSlice.HasValue)
                {
                    return null;
                }

                return CutOperations.SliceBySurfaces(thickenedBrep, sliceSurfaces, _connectionTol);
            }

            /// <summary>
            /// Copies the split surfaces and extends each one over the layer's bounding box. Only
            /// the split surfaces are in the list at this point, so the curve-based surfaces added
            /// afterwards are not extended.
            /// </summary>
            private async Task<CalculationError?> AddSliceSurfacesFromSplitProducts(Brep thickenedBrep, List<IwSurface> sliceSurfaces)
            {
                sliceSurfaces.AddRange(_splitInformation.SplitSurfaces);

                var optBrepExt = thickenedBrep.CalculateBoundingBox();
                if (!optBrepExt.HasValue)
                {
                    return new CalculationError(QLogLevel.Error, "Can't get bbox", null);
                }

                for (int i = 0; i < sliceSurfaces.Count; i++)
                {
                    sliceSurfaces[i] = ExtendSurface(sliceSurfaces[i], optBrepExt.Value);
                }
                return null;
            }

            /// <summary>
            /// Builds one slice surface per split curve and fails as a whole if any one of them
            /// cannot be built.
            /// </summary>
            private CalculationError? AddSliceSurfacesFromSplitCurves(double scaledLayerThickness, List<IwSurface> sliceSurfaces)
            {
                foreach (var splitCurve in _splitInformation.SplitCurves)
                {
                    var surface = CreateSliceSurface(splitCurve.Curve, splitCurve.Normal, scaledLayerThickness);
                    if (surface is null)
                    {
                        return new CalculationError(QLogLevel.Error, "Can't create slice surface for split curve", null);
                    }

                    sliceSurfaces.Add(surface);
                }
                return null;
            }

            /// <summary>
            /// A straight split curve gives a plane. Any other curve gives a surface of extrusion
            /// along the curve's normal. Both span the same extents.
            /// </summary>
            private static IwSurface? CreateSliceSurface(IwCurve curve, IwVector3d normal, double scaledLayerThickness)
            {
                var interimPoint = curve.EvaluatePoint(curve.NaturalInterval.Mid);
                var extents = CreateSliceSurfaceExtents(scaledLayerThickness, curve);

                if (curve is not IwLine lineCurve)
                {
                    return CreateNonPlaneSliceSurface(curve, extents, interimPoint, normal);
                }

                return CreatePlaneSliceSurface(lineCurve, normal, extents);
            }

            /// <summary>
            /// The first coordinate runs from minus half the thickness to one and a half
            /// thicknesses along the normal; the second follows the curve's parameter interval. For
            /// thickness 10 the first range is -5 to 15, which covers the layer with half a
            /// thickness of margin on each side.
            /// </summary>
            private static IwExtent2d CreateSliceSurfaceExtents(double scaledLayerThickness, IwCurve curve)
            {
                var offset = scaledLayerThickness / 2;
                var offsetStartPoint = -offset;
                var offsetEndPoint = scaledLayerThickness + offset;
                var extentStart = new IwVector2d(offsetStartPoint, curve.NaturalInterval.Min);
                var extentEnd = new IwVector2d(offsetEndPoint, curve.NaturalInterval.Max);
                return new IwExtent2d(extentStart, extentEnd, false);
            }

            private static IwSurface CreateNonPlaneSliceSurface(IwCurve curve, IwExtent2d extents, IwVector3d startPos, IwVector3d normal)
            {
                return new IwSurfOfExtrusion(curve, normal, new IwPeriodicUVDomain(extents), false);
            }

            /// <summary>
            /// The plane passes through the line's point and is spanned by the normal and the line
            /// direction. The ratio pairs 1 for the normal direction with the line's Scale for the
            /// line direction, matching extents taken from the curve's parameter interval.
            /// </summary>
            private static IwSurface CreatePlaneSliceSurface(IwLine lineCurve, IwVector3d normal, IwExtent2d extents)
            {
                var startPos = lineCurve.LinePoint;
                var lineVector = lineCurve.LineVector;
                var ratio = new IwVector2d(1, lineCurve.Scale);

                return new IwPlane(startPos, normal, lineVector, ratio, extents);
            }

            /// <summary>
            /// Grows the surface until it covers the given box, so the cut passes through the whole
            /// layer solid.
            /// </summary>
            private static IwSurface ExtendSurface(IwSurface surface, IwExtent3d extents)
            {
                var extension = SurfaceExtensionTools.GetBBoxExtensions(extents, surface);
                return SurfaceExtensionTools.GetExtendedSurface(surface, null, extension, 1d, 1e-10);
            }
        }

        /// <summary>
        /// Tries to merge each new layer slice into existing sibling parts that have the same
        /// material and thickness, lie in the same planes, and touch the slice. The existing parts
        /// are then replaced by one united part.
        /// </summary>
        private sealed class LayerUniter
        {
            private readonly Model _model;
            private readonly SplitInformation _splitInformation;
            private readonly double _connectionTol;
            private readonly double _smoothAngleTolRad;

            public LayerUniter(Model model, SplitInformation splitInformation, double connectionTol, double smoothAngleTolRad)
            {
                _model = model;
                _splitInformation = splitInformation;
                _connectionTol = connectionTol;
                _smoothAngleTolRad = smoothAngleTolRad;
            }

            /// <summary>
            /// A slice is left for normal saving when it has no target product, when no sibling
            /// qualifies, or when no qualifying sibling touches it. Failing to find the slice's own
            /// layer surfaces, or to unite, aborts the whole run with an error.
            /// </summary>
            public async Task<(CalculationError?, List<UniteResult>?, List<SplitResult>?)> UniteLayers(IEnumerable<SplitResult> splitResults, MaterialTable.Material material, double scaledLayerThickness, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
            {
                var relations = await _model.GetRelationTable();
                var materialTable = await _model.GetMaterials();
                var uniteResults = new List<UniteResult>();
                var nonProcessedSplitResults = new List<SplitResult>();

                foreach (var splitResult in splitResults)
                {
                    // The target is the aggregate parent when it has composite lead surfaces, or
                    // otherwise the connection product itself.
                    var parentProduct = await splitResult.GetProductToAddLayer(_model, scopeFilter);
                    if (!parentProduct.IsValid)
                    {
                        nonProcessedSplitResults.Add(splitResult);
                        continue;
                    }

                    var connectionProduct = splitResult.GetConnectionProduct();
                    var selectedChildren = await SelectChildrenProducts(connectionProduct, parentProduct, relations, material, materialTable, scaledLayerThickness, scopeFilter);
                    if (selectedChildren is null)
                    {
                        nonProcessedSplitResults.Add(splitResult);
                        continue;
                    }

                    var productLayerGroup = await GetProductLayerGroup(connectionProduct, selectedChildren, splitResult.Brep, scaledLayerThickness, scopeFilter);
                    if (productLayerGroup is null)
                    {
                        var errorMessage = $"Can't get product layer group";
                        return (new CalculationError(QLogLevel.Error, errorMessage, null, parentProduct), null, null);
                    }

                    if (productLayerGroup.Count == 0)
                    {
                        nonProcessedSplitResults.Add(splitResult);
                        continue;
                    }

                    var uniteResult = await UniteLayerGroup(productLayerGroup, splitResult.Brep, scopeFilter);
                    if (uniteResult is null)
                    {
                        var errorMessage = $"Can't unite layer group";
                        return (new CalculationError(QLogLevel.Error, errorMessage, null, parentProduct), null, null);
                    }

                    uniteResults.Add(uniteResult);
                    if (await isCanceledWithYield())
                    {
                        return (null, null, null);
                    }
                }
                return (null, uniteResults, nonProcessedSplitResults);
            }

            /// <summary>
            /// First keeps children of the parent with the same material and a parallel reference
            /// surface, then keeps only those of the layer's thickness. Null means no candidate
            /// survived one of the two filters.
            /// </summary>
            private async Task<List<QGuid>?> SelectChildrenProducts(QGuid connectionProduct, QGuid parentProduct, RelationTable.RelationTableState relations, MaterialTable.Material material, MaterialTable materialTable, double scaledLayerThickness, ScopeFilter scopeFilter)
            {
                var productFromSameParent = await GetChildrenWithMaterial(connectionProduct, parentProduct, relations, material, materialTable, scopeFilter);
                if (productFromSameParent.IsNullOrEmpty())
                {
                    return null;
                }

                productFromSameParent = await SelectLayersByThickness(productFromSameParent!, scaledLayerThickness, scopeFilter);

                return productFromSameParent.IsNullOrEmpty() ? null : productFromSameParent;
            }

            /// <summary>
            /// Gathers every brep of the group in world placement, adds the new slice, and unites
            /// them all into one brep.
            /// </summary>
            private async Task<UniteResult?> UniteLayerGroup(List<QGuid> productLayerGroup, Brep splitResultBrep, ScopeFilter scopeFilter)
            {
                var breps = new List<Brep>();
                foreach (var product in productLayerGroup)
                {
                    var labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, this._model, scopeFilter);
                    breps.AddRange(labeledBreps.Select(labeledBrep => labeledBrep.Transformation.IsIdentity
                            ? labeledBrep.Brep
                            : labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation)));
                }

                breps.Add(splitResultBrep);
                var unionBrep = BooleanOperations.SafeUnionBreps(breps, null);
                return new UniteResult(productLayerGroup, unionBrep);
            }

            /// <summary>
            /// Finds the slice face that lies on the connection face and the parallel face one
            /// thickness away. A candidate is kept only if its lead surfaces match those two faces
            /// and it touches the slice. Null means the layer surfaces were not found or a
            /// candidate's lead surfaces failed.
            /// </summary>
            private async Task<List<QGuid>?> GetProductLayerGroup(QGuid connectionProduct, List<QGuid> products, Brep splitResultBrep, double scaledLayerThickness, ScopeFilter scopeFilter)
            {
                var (firstSurf, secondSurf) = await GetCreatedLayerSurfaces(connectionProduct, splitResultBrep, scaledLayerThickness);
                if (firstSurf is null || secondSurf is null)
                {
                    return null;
                }

                var tol = splitResultBrep.GetTolerance();
                var selectedProducts = new List<QGuid>();
                foreach (QGuid product in products)
                {
                    var isAppropriateProduct = await IsAppropriateProductForUnion(product, firstSurf, secondSurf, tol, scopeFilter);
                    if (isAppropriateProduct is null)
                    {
                        return null;
                    }

                    if (await IsProductAdjacentToBrep(product, splitResultBrep, scopeFilter) && isAppropriateProduct!.Value)
                    {
                        selectedProducts.Add(product);
                    }
                }
                return selectedProducts;
            }

            /// <summary>
            /// The product's reference surface must be parallel to the layer's first surface. Then
            /// its two lead surfaces must coincide with the layer's two surfaces in either order.
            /// For a layer spanning 0 to 10, a product from 0 to 10 or from 10 to 0 qualifies and
            /// one from 10 to 20 does not. Null reports a lead-surface error.
            /// </summary>
            private async Task<bool?> IsAppropriateProductForUnion(QGuid product, IwSurface firstSurf, IwSurface secondSurf, double tol, ScopeFilter scopeFilter)
            {
                var (productLeadSurfaces, errLead) = await LeadSurfaceCalc.GetLeadSurfaces(product, _model, await _model.GetGeometryCache(), scopeFilter);
                if (errLead.HasValue)
                {
                    return null;
                }

                var productRefSurface = productLeadSurfaces!.GetReferenceSurface();
                if (!AreSurfacesParallel(productRefSurface, firstSurf, tol, out _))
                {
                    return false;
                }

                var productOpposingSurface = productLeadSurfaces.GetOpposingSurface();
                if (productRefSurface.GetDistanceBetweenSurfaces(firstSurf).Zero(tol) && productOpposingSurface.GetDistanceBetweenSurfaces(secondSurf).Zero(tol))
                {
                    return true;
                }
                return productOpposingSurface.GetDistanceBetweenSurfaces(firstSurf).Zero(tol) && productRefSurface.GetDistanceBetweenSurfaces(secondSurf).Zero(tol);
            }

            /// <summary>
            /// True when any of the product's breps has an edge that meets an edge of brep smoothly
            /// and overlaps it.
            /// </summary>
            private async Task<bool> IsProductAdjacentToBrep(QGuid product, Brep brep, ScopeFilter scopeFilter)
            {
                var labeledBreps = await CalculationUtilities.GetLabeledBreps(product, false, _model, scopeFilter);

                foreach (var labeledBrep in labeledBreps)
                {
                    if (HasAdjacentEdge(brep, labeledBrep.Brep, labeledBrep.Transformation, _connectionTol, _smoothAngleTolRad))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Compares every edge of every face of brep with every edge of every face of the
            /// product brep. The slice is taken as world-placed with identity, while the product
            /// brep uses its own transform. The first smooth, overlapping pair ends the search.
            /// </summary>
            private static bool HasAdjacentEdge(Brep brep, Brep productBrep, TransformSRT productBrepTransform, double connectionTol, double smoothAngleTolRad)
            {
                foreach (var face in brep.EnumerateFaces())
                {
                    foreach (var edge in face.EnumerateEdges())
                    {
                        foreach (var productFace in productBrep.EnumerateFaces())
                        {
                            foreach (var productEdge in productFace.EnumerateEdges())
                            {
                                if (Obtevia.CalculationBasis.CalculationUtilities.AreSmoothConnectedAndOverlappedEdges(edge, face, TransformSRT.Identity(), productEdge, productFace, productBrepTransform, connectionTol, smoothAngleTolRad))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Both surfaces are required, and a miss on either returns a pair of nulls.
            /// </summary>
            private async Task<(IwSurface?, IwSurface?)> GetCreatedLayerSurfaces(QGuid targetProduct, Brep splitResultBrep, double scaledLayerThickness)
            {
                var connectionInformation = _splitInformation.ProductToInformation[targetProduct];
                var firstSurf = await GetCreatedLayerFirstSurface(connectionInformation, splitResultBrep);
                if (firstSurf is null)
                {
                    return default;
                }

                var secondSurf = GetCreatedLayerSecondSurface(splitResultBrep, firstSurf, scaledLayerThickness);
                return secondSurf is null
                    ? default
                    : (firstSurf, secondSurf);
            }

            /// <summary>
            /// Moves the connection face's surface into world coordinates and returns the first
            /// slice face whose surface lies at zero distance from it within the connection
            /// tolerance. An empty slice has no such face.
            /// </summary>
            private async Task<IwSurface?> GetCreatedLayerFirstSurface(ConnectionInformation connectionInformation, Brep splitResultBrep)
            {
                if (splitResultBrep.IsEmpty())
                {
                    return null;
                }

                var connectionFace = connectionInformation.Face;
                var connectionFaceSurfParams = connectionFace.GetSurface(true);
                var connectionTol = connectionInformation.Tolerance;
                var connectionTransform = connectionInformation.Transform;
                connectionFaceSurfParams = connectionFaceSurfParams.GetTransformed(connectionTransform);

                foreach (var face in splitResultBrep.EnumerateFaces())
                {
                    var faceSurface = face.GetSurface(true);
                    if (connectionFaceSurfParams.GetDistanceBetweenSurfaces(faceSurface).Zero(connectionTol))
                    {
                        return faceSurface;
                    }
                }
                return null;
            }

            /// <summary>
            /// Returns the first slice face parallel to the first surface at a distance equal to
            /// the layer thickness within the brep tolerance, which is the outer face of the new
            /// layer.
            /// </summary>
            private static IwSurface? GetCreatedLayerSecondSurface(Brep splitResultBrep, IwSurface firstSurf, double scaledLayerThickness)
            {
                var tol = splitResultBrep.GetTolerance();
                foreach (var face in splitResultBrep.EnumerateFaces())
                {
                    var surface = face.GetSurface(true);
                    if (AreSurfacesParallel(firstSurf, surface, tol, out var distance))
                    {
                        if (distance.Equal(scaledLayerThickness, tol))
                        {
                            return surface;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Wraps SurfaceIsParallelTo with a fixed 0.01 and hands back its distance through
            /// dist.
            /// </summary>
            private static bool AreSurfacesParallel(IwSurface firstSurface, IwSurface secondSurface, double tol, out double dist)
            {
                var (isParallel, _, distance) = SurfaceIsParallelTo(firstSurface, secondSurface, tol, 0.01);
                dist = distance;
                return isParallel;
            }

            /// <summary>
            /// Keeps products whose lead-surface separation equals the layer thickness within the
            /// lead-surface tolerance. Any lead-surface error makes the whole selection null.
            /// </summary>
            private async Task<List<QGuid>?> SelectLayersByThickness(List<QGuid> selectedProducts, double scaledLayerThickness, ScopeFilter scopeFilter)
            {
                var thicknessProducts = new List<QGuid>();
                foreach (var product in selectedProducts)
                {
                    var (leadSurfaces, errLead) = await LeadSurfaceCalc.GetLeadSurfaces(
                        product,
                        _model,
                        await _model.GetGeometryCache(),
                        scopeFilter);
                    if (errLead.HasValue)
                    {
                        return null;
                    }

                    var dist = leadSurfaces!.DistanceBetween();
                    if (dist.Equal(scaledLayerThickness, leadSurfaces.Tolerance))
                    {
                        thicknessProducts.Add(product);
                    }
                }
                return thicknessProducts;
            }

            /// <summary>
            /// Uses the connection product's reference surface as the datum. It keeps the parent's
            /// children that have the same material and a parallel reference surface. Children
            /// without lead surfaces are skipped. An invalid connection product or a failed datum
            /// gives null.
            /// </summary>
            private async Task<List<QGuid>?> GetChildrenWithMaterial(QGuid connectionProduct, QGuid parentProduct, RelationTable.RelationTableState relations, MaterialTable.Material material, MaterialTable materialTable, ScopeFilter scopeFilter)
            {
                if (!connectionProduct.IsValid)
                {
                    return null;
                }

                var products = new List<QGuid>();

                var (sourceLeadSurface, errLead) = await LeadSurfaceCalc.GetLeadSurfaces(
                    connectionProduct,
                    _model,
                    await _model.GetGeometryCache(),
                    scopeFilter);
                if (errLead.HasValue)
                {
                    return null;
                }

                var geometryCache = await _model.GetGeometryCache();
                var sourceReferenceSurface = sourceLeadSurface!.GetReferenceSurface();
                var tol = sourceLeadSurface.Tolerance;
                foreach (var child in CalculationUtilities.GetAllChildren(parentProduct, relations, scopeFilter))
                {
                    if (!material.Equals(materialTable.GetMaterial(child)))
                    {
                        continue;
                    }

                    var (leadSurface, error) = await geometryCache.GetLeadSurfaces(child, _model, scopeFilter);
                    if (leadSurface == null)
                    {
                        continue;
                    }
                    var referenceSurface = leadSurface.GetReferenceSurface();
                    if (SurfaceIsParallelTo(sourceReferenceSurface, referenceSurface, tol, 0.01).Item1)
                    {
                        products.Add(child);
                    }
                }
                return products;
            }
        }

        /// <summary>
        /// Writes results into one ModelModifications batch started from the model. The batch is
        /// applied only when no error was reported, and then a fresh batch is started from the
        /// updated model.
        /// </summary>
        private sealed class ResultSaver
        {
            private readonly Model _model;
            private readonly MT19937 _twister;
            private ModelModifications _modelModifications;

            private ResultSaver(Model model, ModelModifications modelModifications, MT19937 twister)
            {
                this._model = model;
                this._modelModifications = modelModifications;
                this._twister = twister;
            }

            /// <summary>
            /// Saves the new layer parts first and stops at the first error. It then saves the
            /// united parts, and applies the batch only if errors is empty afterwards. Errors
            /// already in the collection before this call also prevent applying it.
            /// </summary>
            public static async Task SaveToModel(
                IEnumerable<SplitResult> splitResults,
                IEnumerable<UniteResult> uniteResults,
                MaterialTable.Material material,
                double layerThickness,
                Model model,
                Dictionary<QGuid, QGuid> replacementMap,
                ScopeFilter scopeFilter,
                ErrorCollection errors,
                MT19937 twister)
            {
                var curSaver = await Create(model, twister);
                var saveErr = await curSaver.SaveToModel(splitResults, material, layerThickness, replacementMap, scopeFilter);
                if (saveErr.HasValue)
                {
                    errors.AddError(saveErr);
                    return;
                }

                await curSaver.SaveToModel(uniteResults, scopeFilter, errors);
                if (errors.Count > 0)
                {
                    return;
                }

                await curSaver.ApplyModification();
            }

            /// <summary>
            /// Starting a new batch after applying keeps the saver usable, since the old batch has
            /// been consumed.
            /// </summary>
            private async Task ApplyModification()
            {
                await _model.ApplyModification(_modelModifications);
                var modMod = await ModelModifications.StartFrom(_model);
                _modelModifications = modMod;
            }

            /// <summary>
            /// Saves each slice as its own part and returns the first error met.
            /// </summary>
            private async Task<CalculationError?> SaveToModel(IEnumerable<SplitResult> splitResults, MaterialTable.Material material, double layerThickness, Dictionary<QGuid, QGuid> replacementMap, ScopeFilter scopeFilter)
            {
                foreach (var splitResult in splitResults)
                {
                    var errSave = await this.SaveToModel(splitResult, material, layerThickness, replacementMap, scopeFilter);
                    if (errSave.HasValue)
                    {
                        return errSave;
                    }
                }
                return null;
            }

            /// <summary>
            /// Stops after the first united group whose save adds errors to the collection.
            /// </summary>
            private async Task SaveToModel(IEnumerable<UniteResult> uniteResults, ScopeFilter scopeFilter, ErrorCollection errors)
            {
                foreach (var uniteResult in uniteResults)
                {
                    var errCountBefore = errors.Count;
                    await this.SaveToModel(uniteResult, scopeFilter, errors);
                    if (errors.Count > errCountBefore)
                    {
                        return;
                    }
                }
            }

            /// <summary>
            /// Keeps the first product of the group, deletes the others, and gives the first
            /// product the united brep as its new geometry. For a group of A and B, A gets the
            /// union and B is deleted. An empty group changes nothing.
            /// </summary>
            private async Task SaveToModel(UniteResult uniteResult, ScopeFilter scopeFilter, ErrorCollection errors)
            {
                if (uniteResult.UnitedProducts.Count == 0)
                {
                    return;
                }

                var firstProduct = uniteResult.UnitedProducts[0];
                var productsToRemove = uniteResult.UnitedProducts.Where(g => g != firstProduct);
                var errCountBefore = errors.Count;
                await ProductDeletingHelper.DeleteEntities(_model, productsToRemove, errors, scopeFilter, false);
                if (errors.Count > errCountBefore)
                {
                    return;
                }

                var geometry = await _model.GetGeometry();
                var geometryDiff = _modelModifications.GeometryTableModifications;
                await geometryDiff.AssignGeometry(geometryDiff.CreateGeometry(uniteResult.UnionBrep), firstProduct, geometry);
            }

            /// <summary>
            /// Creates a part for one slice under the right parent. If the target must become an
            /// aggregate, its old geometry, material and metadata first move into a new child part,
            /// recorded in replacementMap. The new part is named after the parent plus the
            /// material, coloured by the material, and given layer metadata when the face type
            /// allows.
            /// </summary>
            private async Task<CalculationError?> SaveToModel(SplitResult splitResult, MaterialTable.Material material, double layerThickness, Dictionary<QGuid, QGuid> replacementMap, ScopeFilter scopeFilter)
            {
                var properties = await _model.GetPropertyTable();
                var product = await splitResult.GetProductToAddLayer(_model, scopeFilter);
                if (!product.IsValid)
                {
                    return new CalculationError(QLogLevel.Error, $"Can't get product to add layer", null);
                }

                if (splitResult.Brep.IsEmpty())
                {
                    return new CalculationError(QLogLevel.Error, $"Empty brep in split result", null, product);
                }

                // shouldCreateAggregate is true only when the target stands alone with no parent,
                // in which case the target is its own parent.
                var (parentProduct, shouldCreateAggregate) = await GetParentProduct(splitResult, scopeFilter);
                if (!parentProduct.IsValid)
                {
                    return new CalculationError(QLogLevel.Error, $"Can't get parent product for split result", null, product);
                }

                var productName = properties.GetName(parentProduct);

                var geometryMetaData = await _model.GetGeometryMetaData();
                // Source metadata is read before any detach below, so AssignFaceData still sees
                // the product's layer and axis data.
                var sourceLayerData = geometryMetaData.GetLayerUsageData(product);
                var sourceAxisData = geometryMetaData.GetAxisData(product);

                var resBrep = splitResult.Brep;
                if (shouldCreateAggregate)
                {
                    var aggregParent = await CreateAggregate(productName, product, parentProduct, sourceLayerData, sourceAxisData, scopeFilter);
                    replacementMap.Add(product, aggregParent);
                }

                var color = material?.Color;
                if (color.HasValue)
                {
                    resBrep.AddColor(color.Value.AsInt);
                }
                // The name joins the parent's name, an underscore and the material name.
                // CheckInput has already rejected a null material.
                var newPartGuid = await CreatePartFromBrep(productName + "_" + material.Name, resBrep, parentProduct, material, scopeFilter);

                var faceType = splitResult.FaceType;
                // Lead surfaces come from the connection product, which gives the layer metadata
                // its reference geometry.
                var (leadSurfaces, errLead) = await LeadSurfaceCalc.GetLeadSurfaces(
                    splitResult.GetConnectionProduct(),
                    _model,
                    await _model.GetGeometryCache(),
                    scopeFilter);
                if (errLead.HasValue)
                {
                    return errLead;
                }

                await AssignFaceData(faceType, sourceAxisData, sourceLayerData, layerThickness, newPartGuid, leadSurfaces);

                if (shouldCreateAggregate)
                {
                    // After aggregation the product is only a container, so its metadata has been
                    // copied to the new part and is detached here.
                    _modelModifications.GeometryMetaDataModifications.DetachAllMetadata(product, geometryMetaData);
                }
                return null;
            }

            private static async Task<ResultSaver> Create(Model model, MT19937 twister)
            {
                var modelModifications = await ModelModifications.StartFrom(model);
                return new ResultSaver(model, modelModifications, twister);
            }

            /// <summary>
            /// Only layers on Reference or Opposing faces get metadata. Axis data is copied as it
            /// is. Layer usage is derived from the source with the thickness scaled by OneMeter. A
            /// reference-side layer starts at minus the thickness; an opposing-side layer starts at
            /// the element's lead-surface distance. With 0.05 and OneMeter 1000, a reference layer
            /// starts at -50, and an opposing one on a 200-thick element starts at 200.
            /// </summary>
            private async Task AssignFaceData(FaceType faceType, GeometryMetaDataTable.AxisMetaData sourceAxisData, GeometryMetaDataTable.LayerUsageMetaData sourceLayerData, double layerThickness, QGuid newPartGuid, LeadSurfaces? leadSurfaces)
            {
                if (faceType != FaceType.Opposing && faceType != FaceType.Reference)
                {
                    return;
                }

                var geomMetaDiff = _modelModifications.GeometryMetaDataModifications;
                if (sourceAxisData != null)
                {
                    geomMetaDiff.AssignAxisData(sourceAxisData, newPartGuid, await _model.GetGeometryMetaData());
                }

                if (sourceLayerData == null)
                {
                    return;
                }

                var scaledThickness = layerThickness * (await _model.GetGeometry()).OneMeter;
                var thicknessFrom = faceType == FaceType.Reference
                    ? -scaledThickness
                    : leadSurfaces!.DistanceBetween();

                var childUsage = MetaDataUtils.DeriveLayerUsageFromParent(sourceLayerData, sourceAxisData, leadSurfaces!, scaledThickness, thicknessFrom);
                var newLayerData = geomMetaDiff.CreateLayerUsageData(childUsage);
                geomMetaDiff.AssignLayerUsageData(newLayerData, newPartGuid, await _model.GetGeometryMetaData());
            }

            /// <summary>
            /// When the target differs from the connection product, meaning an aggregate parent
            /// took the layer, it is returned directly and no aggregate is needed. Otherwise the
            /// target's parent is used. A target without a parent becomes its own parent and is
            /// flagged for aggregation. An invalid target gives QGuid.Empty.
            /// </summary>
            private async Task<(QGuid, bool)> GetParentProduct(SplitResult splitResult, ScopeFilter scopeFilter)
            {
                var relations = await _model.GetRelationTable();
                var productToAddLayer = await splitResult.GetProductToAddLayer(_model, scopeFilter);
                if (!productToAddLayer.IsValid)
                {
                    return (QGuid.Empty, false);
                }

                var addToParent = await splitResult.ShouldAddToParent(_model, scopeFilter);
                if (!addToParent)
                {
                    return (productToAddLayer, false);
                }

                var parent = relations.GetParent(productToAddLayer, scopeFilter);
                var aggregateRequired = !parent.IsValid;
                if (!parent.IsValid)
                {
                    parent = productToAddLayer;
                }
                return (parent, aggregateRequired);
            }

            /// <summary>
            /// Creates an empty part under the parent with the material, then assigns the brep as
            /// new geometry in the batch.
            /// </summary>
            private async Task<QGuid> CreatePartFromBrep(string productName, Brep brep, QGuid parentProduct, MaterialTable.Material? material, ScopeFilter scopeFilter)
            {
                var geometry = await _model.GetGeometry();
                var partGuid = await CreatePartWithoutGeometry(productName, parentProduct, material, scopeFilter);

                GeometryTable.Geometry body = _modelModifications.GeometryTableModifications.CreateGeometry(brep);
                await _modelModifications.GeometryTableModifications.AssignGeometry(body, partGuid, geometry);
                return partGuid;
            }

            /// <summary>
            /// The new part gets the geometry object already held by the existing product, without
            /// a material; CreateAggregate moves the material itself.
            /// </summary>
            private async Task<QGuid> CreatePartFromExistingProduct(string productName, QGuid existingProductGuid, QGuid parentProduct, ScopeFilter scopeFilter)
            {
                var geometry = await _model.GetGeometry();
                var partGuid = await CreatePartWithoutGeometry(productName, parentProduct, null, scopeFilter);
                var exGeo = geometry.GetGeometry(existingProductGuid);
                await _modelModifications.GeometryTableModifications.AssignGeometry(exGeo, partGuid, geometry);
                return partGuid;
            }

            /// <summary>
            /// Creates an IfcBuildingElementPart, attaches it as a child of the parent, and assigns
            /// the material when one is given.
            /// </summary>
            private async Task<QGuid> CreatePartWithoutGeometry(string productName, QGuid parentProduct, MaterialTable.Material? materialToAssign, ScopeFilter scopeFilter)
            {
                var newPart = await IfcProductUtilities.CreateIfcProduct(_modelModifications, IfcObjectDefinitionEnum.IfcBuildingElementPart, productName, null, _model, _twister);
                IfcProductUtilities.AddChild(parentProduct, newPart, _modelModifications.RelationTableModifications);

                if (materialToAssign != null)
                {
                    _modelModifications.MaterialModifications.AssignMaterial(materialToAssign, newPart, await _model.GetMaterials());
                }
                return newPart;
            }

            /// <summary>
            /// Turns the existing product into a container. A new child takes over its geometry and
            /// material, receives copies of its layer and axis metadata, and the product's own
            /// geometry is detached.
            /// </summary>
            private async Task<QGuid> CreateAggregate(string productName, QGuid existingProduct, QGuid parentProduct, GeometryMetaDataTable.LayerUsageMetaData sourceLayerData, GeometryMetaDataTable.AxisMetaData sourceAxisData, ScopeFilter scopeFilter)
            {
                var newPartGuid = await CreatePartFromExistingProduct(productName, existingProduct, parentProduct, scopeFilter);

                // 1. Material
                var materialTable = await _model.GetMaterials();
                var material = materialTable.GetMaterial(existingProduct);
                if (material is not null)
                {
                    var materialDiff = _modelModifications.MaterialModifications;
                    materialDiff.DetachMaterial(existingProduct, materialTable);
                    materialDiff.AssignMaterial(material, newPartGuid, materialTable);
                }

                // 2. GeometryMetaData
                var metaData = await _model.GetGeometryMetaData();
                var mdDiff = _modelModifications.GeometryMetaDataModifications;
                if (sourceLayerData is not null)
                    mdDiff.AssignLayerUsageData(sourceLayerData, newPartGuid, metaData);
                if (sourceAxisData is not null)
                    mdDiff.AssignAxisData(sourceAxisData, newPartGuid, metaData);

                // 3. GeometryTable
                var geomDiff = _modelModifications.GeometryTableModifications;
                geomDiff.DetachGeometry(existingProduct, await _model.GetGeometry());
                return newPartGuid;
            }
        }

        /// <summary>
        /// A cut line for the layer in world coordinates, together with the face normal at its
        /// midpoint, which sets the direction of the slice surface.
        /// </summary>
        private sealed class SplitCurve
        {
            public readonly IwCurve Curve;
            public readonly IwVector3d Normal;

            public SplitCurve(IwCurve curve, IwVector3d normal)
            {
                Curve = curve;
                Normal = normal;
            }
        }

        /// <summary>
        /// One piece of the layer, the face type it was created on, and the product whose face it
        /// lies against. The target product is derived from that product on demand.
        /// </summary>
        private sealed class SplitResult
        {
            public readonly Brep Brep;
            public readonly FaceType FaceType;

            private readonly QGuid _connectionProduct;

            public SplitResult(QGuid connectionProduct, Brep brep, FaceType faceType)
            {
                Brep = brep;
                FaceType = faceType;
                _connectionProduct = connectionProduct;
            }

            public QGuid GetConnectionProduct()
            {
                return _connectionProduct;
            }

            /// <summary>
            /// True when the layer goes to the connection product itself. That is the case when the
            /// product has no aggregate parent.
            /// </summary>
            public async Task<bool> ShouldAddToParent(Model model, ScopeFilter scopeFilter)
            {
                var productToAddLayer = await GetProductToAddLayer(model, scopeFilter);
                if (!productToAddLayer.IsValid)
                {
                    return false;
                }

                return productToAddLayer == _connectionProduct;
            }

            /// <summary>
            /// Returns the connection product when it has no aggregate parent. With one, it returns
            /// the parent if the parent has composite lead surfaces, or QGuid.Empty if it has none.
            /// </summary>
            public async Task<QGuid> GetProductToAddLayer(Model model, ScopeFilter scopeFilter)
            {
                var product = _connectionProduct;
                var relations = await model.GetRelationTable();
                var parent = await TryGetFirstAggregateParentProduct(product, relations, scopeFilter);
                if (!parent.IsValid)
                {
                    return _connectionProduct;
                }
                var (leadSurfaces, error) = await (await model.GetGeometryCache()).GetCompositeLeadSurfaces(parent, model, scopeFilter);

                return leadSurfaces is null
                    ? QGuid.Empty
                    : parent;
            }
        }

        /// <summary>
        /// Face is in the local frame of the product's child brep, Transform places it in the
        /// world, and Tolerance is that brep's tolerance.
        /// </summary>
        private sealed class ConnectionInformation
        {
            public readonly Face Face;
            public readonly TransformSRT Transform;
            public readonly FaceType FaceType;
            public readonly double Tolerance;
            public ConnectionInformation(Face face, TransformSRT transform, FaceType faceType, double tolerance)
            {
                Face = face;
                Transform = transform;
                FaceType = faceType;
                Tolerance = tolerance;
            }
        }

        /// <summary>
        /// Holds everything the split operator and uniter need: surfaces and curves to cut along,
        /// and the per-product connection data shared with the analyzer.
        /// </summary>
        private sealed class SplitInformation
        {
            public readonly IReadOnlyList<IwSurface> SplitSurfaces;
            public readonly IReadOnlyList<SplitCurve> SplitCurves;
            public readonly IReadOnlyDictionary<QGuid, ConnectionInformation> ProductToInformation;

            public SplitInformation(IReadOnlyList<IwSurface> splitSurfaces, IReadOnlyList<SplitCurve> splitCurves, IReadOnlyDictionary<QGuid, ConnectionInformation> productToInformation)
            {
                SplitSurfaces = splitSurfaces;
                SplitCurves = splitCurves;
                ProductToInformation = productToInformation;
            }
        }

        /// <summary>
        /// The first product in UnitedProducts keeps the united geometry when saved, and the rest
        /// are deleted.
        /// </summary>
        private sealed class UniteResult
        {
            public readonly IReadOnlyList<QGuid> UnitedProducts;

            public readonly Brep UnionBrep;

            public UniteResult(IReadOnlyList<QGuid> unitedProducts, Brep unionBrep)
            {
                UnitedProducts = unitedProducts;
                UnionBrep = unionBrep;
            }
        }

        /// <summary>
        /// The faces of the detected boundary, used to test whether a neighbour's reference surface
        /// runs parallel to the new layer.
        /// </summary>
        private sealed class ThickenedFace
        {
            private readonly List<Face> _faces;

            public ThickenedFace(IEnumerable<Face> faces)
            {
                _faces = faces.ToList();
            }

            /// <summary>
            /// True if any face surface is parallel to otherSurface within tolerance, checked with
            /// a fixed 0.1.
            /// </summary>
            public bool IsParallelTo(IwSurface otherSurface, double tolerance)
            {
                foreach (var face in _faces)
                {
                    if (SurfaceIsParallelTo(face.GetSurface(false), otherSurface, tolerance, 0.1).Item1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Invalid is produced only when lead surfaces could not be computed; Side covers every
        /// face that is neither reference nor opposing.
        /// </summary>
        private enum FaceType
        {
            Invalid,
            Reference,
            Opposing,
            Side
        }

        /// <summary>
        /// Output of GetThickenedFace. ThickenedFaceBrep is the thickened solid and FromBoundary
        /// says whether it came from the whole boundary. ThickenedPartGuid is the product whose
        /// nearby geometry is not subtracted, and BoundaryConnections feeds the split analyzer.
        /// </summary>
        private struct ThickenedFaceInfo
        {
            public Brep ThickenedFaceBrep;

            public FaceType ThickenedFaceType;

            public QGuid ThickenedPartGuid;

            public bool FromBoundary;

            public ThickenedFace ThickenedFace;

            public IReadOnlyList<ConnectedFacesFinder.ConnectionData> BoundaryConnections;
        }
    }
}
