/*
 * Groups the products on each side of a connection into layers, orders those layers, and then
 * drops products that would still overlap the other side after connecting.
 * GetPreprocessInformation must run first. It maps each side's materials to products, merges
 * products that touch by a face into ComplexLayer entries using face sampling, and sorts both
 * layer lists with tweak directions from the shared ConnectionAnalyzer.
 * GetProductStructureInformation then takes that result and filters non-simple layers against a
 * criteria product from the opposite side. It prunes the material maps down to products still held
 * by a layer and packs everything into ProductStructureInformation. Failures come back as a
 * CalculationError with a null result instead of an exception.
 */
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.Procedures.LayersConnectionHelper.ConnectionAnalyzer;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        private sealed partial class ProductStructureAnalyzer
        {
            /// <summary>
            /// Model whose instance paths are collected for each product in GetPaths when faces are
            /// sampled.
            /// </summary>
            private readonly Model _model;
            /// <summary>
            /// Shared analyzer that supplies tweak directions for sorting and is handed to the
            /// preprocess operator before overlap filtering.
            /// </summary>
            private readonly ConnectionAnalyzer _connectionAnalyzer;

            public ProductStructureAnalyzer(Model model, ConnectionAnalyzer connectionAnalyzer)
            {
                _model = model;
                _connectionAnalyzer = connectionAnalyzer;
            }

            /// <summary>
            /// Returns structure of layers that need to have as simple as possible description.
            /// </summary>
            /// <param name="sourceProduct">Starting product.</param>
            /// <param name="targetProduct">Connectable product.</param>
            /// <param name="connectionType">Connection type.</param>
            /// <param name="scopeFilter">Lays product filter.</param>
            /// <returns>Structure of complex layers.</returns>
            public async Task<(StructurePreprocessInformation structurePreprocessInformation, CalculationError? error)> GetPreprocessInformation(
                QGuid sourceProduct,
                QGuid targetProduct,
                EConnectionType connectionType,
                ScopeFilter scopeFilter)
            {
                // Each map groups one side's products by material. CombineProductsToLayers
                // flattens it into one pool, and ExtractNewComplexLayer uses it to label each
                // layer with the material of its seed product.
                var sourceMaterialToProducts = await GetMaterialsFromProduct(sourceProduct, scopeFilter);
                var targetMaterialToProducts = await GetMaterialsFromProduct(targetProduct, scopeFilter);

                var (sourceLayers, targetLayers, errorCreateLayers) = await CreateLayers(
                    sourceMaterialToProducts, targetMaterialToProducts, connectionType, scopeFilter);

                // The layer lists are null whenever an error is returned, so the error must be
                // checked before they are wrapped.
                if (errorCreateLayers.HasValue)
                    return (null, errorCreateLayers);

                // The flag is true only for eLConnect and records whether the source layers were
                // ordered by direction rather than by lead surfaces.
                StructurePreprocessInformation structurePreprocessInformation = new StructurePreprocessInformation(
                    sourceMaterialToProducts, targetMaterialToProducts, sourceLayers, targetLayers, IsTargetDirectionDefined(connectionType));

                return (structurePreprocessInformation, null);
            }

            public async Task<(ProductStructureInformation productStructureInformation, CalculationError? error)> GetProductStructureInformation(
                 StructurePreprocessInformation structurePreprocessInformation,
                 EConnectionType connectionType,
                 ScopeFilter scopeFilter)
            {
                // The lists returned here are edited in place: RemoveOverlappedProducts may
                // replace their entries with smaller layers.
                var sourceLayers = structurePreprocessInformation.SourceLayers;
                var targetLayers = structurePreprocessInformation.TargetLayers;

                var errorRemoveOverlapped = await RemoveOverlappedProducts(sourceLayers, targetLayers, connectionType, scopeFilter);
                if (errorRemoveOverlapped.HasValue)
                    return (null, errorRemoveOverlapped);

                var sourceMaterialToProducts = structurePreprocessInformation.SourceMaterialToProducts;
                var targetMaterialToProducts = structurePreprocessInformation.TargetMaterialToProducts;

                // Runs after overlap removal because products dropped there belong to no layer any
                // more and must also leave the material maps. The maps are edited in place.
                RemoveProductsWithoutLayer(sourceMaterialToProducts, sourceLayers);
                RemoveProductsWithoutLayer(targetMaterialToProducts, targetLayers);

                ProductStructureInformation productStructureInformation = new ProductStructureInformation(
                    sourceMaterialToProducts,
                    targetMaterialToProducts,
                    sourceLayers,
                    targetLayers,
                    IsTargetDirectionDefined(connectionType));

                return (productStructureInformation, null);
            }

            /// <summary>
            /// Prunes a material map in place so it lists only products that some layer still
            /// holds. Emptied keys are collected and removed after the loop because a Dictionary
            /// cannot change while it is enumerated, while editing a value list is allowed.
            /// Example: material M with [A, B] and only A in a layer becomes [A]; with neither in a
            /// layer, M is removed. A material whose list is already empty is also removed, since
            /// its zero products equal its zero removals.
            /// </summary>
            private static void RemoveProductsWithoutLayer(Dictionary<LibraryDataId, List<QGuid>> materialToProducts, List<ComplexLayer> layers)
            {
                List<LibraryDataId> removeFromMaterialToProductFirstKeys = new List<LibraryDataId>();

                foreach ((LibraryDataId materialIndex, List<QGuid> products) in materialToProducts)
                {
                    List<QGuid> productsToRemove = new List<QGuid>();

                    foreach (QGuid product in products)
                    {
                        // Each product is checked against every layer and kept if any layer
                        // contains it.
                        if (layers.All(layer => !layer.Products.Contains(product)))
                            productsToRemove.Add(product);
                    }

                    if (products.Count == productsToRemove.Count)
                    {
                        removeFromMaterialToProductFirstKeys.Add(materialIndex);
                    }
                    else
                    {
                        foreach (QGuid productToRemove in productsToRemove)
                            products.Remove(productToRemove);
                    }
                }

                foreach (LibraryDataId materialIndex in removeFromMaterialToProductFirstKeys)
                    materialToProducts.Remove(materialIndex);
            }

            /// <summary>
            /// Builds the source layers, then the target layers, then sorts both. The first failure
            /// stops the chain and returns null for both lists.
            /// </summary>
            private async Task<(List<ComplexLayer> sourceLayers, List<ComplexLayer> targetLayers, CalculationError? error)> CreateLayers(
                Dictionary<LibraryDataId, List<QGuid>> sourceMaterialToProducts,
                Dictionary<LibraryDataId, List<QGuid>> targetMaterialToProducts,
                EConnectionType connectionType,
                ScopeFilter scopeFilter)
            {
                CalculationError? error;

                var (sourceLayers, errorSourceLayer) = await CombineProductsToLayers(sourceMaterialToProducts, scopeFilter);

                error = errorSourceLayer;
                if (error != null)
                    return (null, null, error);

                var (targetLayers, errorTargetLayer) = await CombineProductsToLayers(targetMaterialToProducts, scopeFilter);

                error = errorTargetLayer;
                if (error != null)
                    return (null, null, error);

                var errorSortingLayers = await SortComplexLayers(sourceLayers, targetLayers, connectionType, scopeFilter);

                error = errorSortingLayers;
                if (error != null)
                    return (null, null, error);

                return (sourceLayers, targetLayers, null);
            }

            private async Task<CalculationError?> SortComplexLayers(
                List<ComplexLayer> sourceLayers,
                List<ComplexLayer> targetLayers,
                EConnectionType connectionType,
                ScopeFilter scopeFilter)
            {
                CalculationError? error;

                // Sorting is skipped only when neither side has two or more layers, so the tweak
                // query is not needed.
                if (sourceLayers.Count < 2 && targetLayers.Count < 2)
                    return null;

                // The first product of each side's first layer represents that side when the
                // analyzer is asked for tweak directions.
                QGuid firstSourceProduct = sourceLayers.First().Products[0];
                QGuid firstTargetProduct = targetLayers.First().Products[0];

                var (errorSourceTargetDirection, _, sourceTweakDir, _, targetTweakDir) =
                    await _connectionAnalyzer.GetSourceAndTargetTweakInfo(firstSourceProduct, firstTargetProduct, connectionType, scopeFilter);

                error = errorSourceTargetDirection;
                if (error != null)
                    return error;

                // Target layers are always ordered along the source tweak direction relative to
                // the first source product. The source side is ordered the mirrored way only for
                // eLConnect, and by lead surfaces otherwise.
                var errorSortingTargetLayers = await SortComplexLayersByDirection(targetLayers, firstSourceProduct, sourceTweakDir.Value, scopeFilter);

                error = errorSortingTargetLayers;
                if (error != null)
                    return error;

                error = IsTargetDirectionDefined(connectionType) ?
                    await SortComplexLayersByDirection(sourceLayers, firstTargetProduct, targetTweakDir.Value, scopeFilter)
                    :
                    await SortComplexLayersByLeadSurfaces(sourceLayers, scopeFilter);

                return error;
            }

            /// <summary>
            /// unite the products that overlap by faces into one layer
            /// </summary>
            private async Task<(List<ComplexLayer> layers, CalculationError? error)> CombineProductsToLayers(
                Dictionary<LibraryDataId, List<QGuid>> materialToProduct,
                ScopeFilter scopeFilter)
            {
                // Products of all materials go into one pool. A layer can therefore gather
                // products of different materials while carrying only its seed's material.
                List<QGuid> products = materialToProduct.SelectMany(keyValuePair => keyValuePair.Value).ToList();
                List<ComplexLayer> layers = new List<ComplexLayer>();

                // Each ExtractNewComplexLayer call removes at least its seed from the pool, so the
                // loop ends once the pool is empty.
                while (products.Count > 0)
                {
                    (ComplexLayer layer, CalculationError? errorLayer) =
                        await ExtractNewComplexLayer(products, materialToProduct, scopeFilter);

                    // A failure discards the layers already built.
                    if (errorLayer != null)
                        return (null, errorLayer);

                    layers.Add(layer);
                }

                return (layers, null);
            }

            /// <summary>
            /// Grows one layer from the first pooled product. Each pass adds the first remaining
            /// product that touches any face of the layer so far, so products join transitively: if
            /// A touches B and B touches C, all three share a layer even if A and C never touch.
            /// Growth stops when no remaining product touches the layer or the pool is empty. The
            /// pool list is shrunk in place.
            /// </summary>
            private async Task<(ComplexLayer layer, CalculationError? error)> ExtractNewComplexLayer(
                List<QGuid> products,
                Dictionary<LibraryDataId, List<QGuid>> materialToProduct,
                ScopeFilter scopeFilter)
            {
                QGuid product = products[0];
                // If the seed appears under several materials, the first matching key in
                // dictionary order names the layer.
                LibraryDataId materialIndex = materialToProduct.First(keyValuePair => keyValuePair.Value.Contains(product)).Key;

                products.Remove(product);

                List<QGuid> productsToCombine = new List<QGuid>() { product };

                do
                {
                    var (productToCombine, errorTweakCollision) = await FindNextProductToCombine(productsToCombine, products, scopeFilter);

                    if (errorTweakCollision != null)
                        return (null, errorTweakCollision);

                    if (!productToCombine.IsValid)
                        break;

                    productsToCombine.Add(productToCombine);
                    products.Remove(productToCombine);
                }
                while (products.Count > 0);

                return (new ComplexLayer(productsToCombine, materialIndex), null);
            }

            /// <summary>
            /// Returns the first pooled product, in list order, that meets a face sample of the
            /// combined products, or QGuid.Empty when none does. The caller stops growing when the
            /// result is not IsValid. Paths of the combined set are gathered again on each call
            /// because the set grows between calls.
            /// </summary>
            private async Task<(QGuid nextProduct, CalculationError? error)> FindNextProductToCombine(
                List<QGuid> alreadyCombinedProducts,
                List<QGuid> nonProcessedProducts,
                ScopeFilter scopeFilter)
            {
                var (nonProcessedPaths, error1) = await GetPaths(nonProcessedProducts, scopeFilter);
                var (combinedPaths, error2) = await GetPaths(alreadyCombinedProducts, scopeFilter);

                // Either lookup failing aborts the search. When both fail, the error from the
                // non-processed products is returned.
                CalculationError? error = error1 ?? error2;
                if (error != null)
                    return (default, error);

                foreach (var productToTest in nonProcessedProducts)
                {
                    // Stops at the first overlapping candidate and leaves later candidates for the
                    // next call.
                    var (isIntersect, errorTweakCollision) = await CheckProductOverlapProductByAnyFace(combinedPaths, productToTest, scopeFilter);

                    if (errorTweakCollision != null)
                        return (default, errorTweakCollision);

                    if (isIntersect)
                        return (productToTest, null);
                }

                return (QGuid.Empty, null);
            }

            /// <summary>
            /// Concatenates instance paths, aggregates included, for every product. The first
            /// product that fails aborts the whole call with null paths.
            /// </summary>
            private async Task<(List<InstancePath> paths, CalculationError? error)> GetPaths(List<QGuid> products, ScopeFilter scopeFilter)
            {
                List<InstancePath> instancePaths = new List<InstancePath>();

                foreach (var product in products)
                {
                    var (error, paths) = await TryCollectInstancePathsWithAggregates(_model, product, scopeFilter);
                    if (error != null)
                        return (null, error);

                    instancePaths.AddRange(paths);
                }

                return (instancePaths, null);
            }

            /// <summary>
            /// Samples every face of every instance of the combined products in placed coordinates,
            /// then asks whether any sample point meets otherProduct under the tweak check.
            /// </summary>
            private async Task<(bool isIntersect, CalculationError? error)> CheckProductOverlapProductByAnyFace(
                 List<InstancePath> productPaths, QGuid otherProduct, ScopeFilter scopeFilter)
            {
                /// Tweak collision cannot be used here because it missed parts of smaller object that is placed beyond bigger
                /// then we get second projecting

                List<IwVector3d> positions = new List<IwVector3d>();

                foreach (InstancePath productPath in productPaths)
                {
                    // Each path yields a brep in its own coordinates together with the
                    // transformation that places it.
                    var labeledBrep = await productPath.GetBrep();

                    Brep brep = labeledBrep.Brep;
                    TransformSRT transformation = labeledBrep.Transformation;

                    foreach (Face face in brep.EnumerateFaces())
                        positions.AddRange(SampleFace(face, transformation));
                }

                return await CheckAnyPositionIntersectProductIfTweak(positions, otherProduct, scopeFilter);
            }

            /// <summary>
            /// sample points of the face's surface and keep only those that lie on the face,
            /// raw surface's u v domaine can have been unreachable for point on face
            /// </summary>
            private static IEnumerable<IwVector3d> SampleFace(Face face, TransformSRT transformation)
            {
                // The surface is moved into placed coordinates so the returned points share a
                // frame with the other product.
                var surface = face.GetSurface(true).GetTransformed(transformation);

                // Face containment is tested in the brep's own coordinates, so each placed sample
                // is mapped back through this inverse.
                var transformationInversion = transformation.Invert();

                // Sampling spans the whole natural UV domain, including regions trimmed away from
                // the face, which is why the samples are filtered below. A small or heavily
                // trimmed face can end up with no points.
                var samples = SurfaceAnalysis.SampleSurface(surface, 3, 3, surface.NaturalUVDomain);

                double tolerance = face.GetTolerance();

                // The kept points are returned in placed coordinates, not the local ones used for
                // the test. The sequence is lazy and is evaluated when AddRange consumes it.
                return samples.Where(pair => TopologyAnalysis.IsPointOnFace(face, transformationInversion.TransformPoint(pair.Item1), true, tolerance))
                    .Select(pair => pair.Item1);
            }

            /// <summary>
            /// Only eLConnect counts as having a target direction. In that case alone the source
            /// side is sorted by direction, and the target side is preprocessed and filtered
            /// against the source side.
            /// </summary>
            private static bool IsTargetDirectionDefined(EConnectionType connectionType)
            {
                return connectionType == EConnectionType.eLConnect;
            }

            /// <summary>
            /// Preprocesses first, then filters the non-simple layers of each side against a
            /// criteria product from the other side. The criteria product for the source side is
            /// taken before the target layers can be replaced, so it matches the one
            /// PreprocessProducts paired with the source products.
            /// </summary>
            private async Task<CalculationError?> RemoveOverlappedProducts(
                List<ComplexLayer> sourceLayers,
                List<ComplexLayer> targetLayers,
                EConnectionType connectionType,
                ScopeFilter scopeFilter)
            {
                await PreprocessProducts(sourceLayers, targetLayers, _model, _connectionAnalyzer, scopeFilter, connectionType);

                var targetCriteriaProduct = GetCriteriaProduct(targetLayers);

                if (IsTargetDirectionDefined(connectionType))
                {
                    var criteriaProduct = GetCriteriaProduct(sourceLayers);

                    var errorTarget = await RemoveOverlappedProducts(targetLayers, criteriaProduct, scopeFilter);

                    if (errorTarget != null)
                        return errorTarget;
                }

                var errorSource = await RemoveOverlappedProducts(sourceLayers, targetCriteriaProduct, scopeFilter);

                return errorSource;
            }

            /// <summary>
            /// Takes the first product of the last layer in sorted order. Last throws on an empty
            /// list.
            /// </summary>
            private static QGuid GetCriteriaProduct(IEnumerable<ComplexLayer> layers)
            {
                return layers.Last().Products[0];
            }

            /// <summary>
            /// Pairs products of non-simple layers with the same criteria products that
            /// RemoveOverlappedProducts uses later, then runs the operator once for all of them
            /// before any filtering starts.
            /// </summary>
            private static async Task PreprocessProducts(
                IEnumerable<ComplexLayer> sourceLayers,
                IEnumerable<ComplexLayer> targetLayers,
                Model model,
                ConnectionAnalyzer connectionAnalyzer,
                ScopeFilter scopeFilter,
                EConnectionType connectionType)
            {
                PreprocessProductOperator preprocessOperator = await PreprocessProductOperator.Create(model, connectionAnalyzer);

                if (IsTargetDirectionDefined(connectionType))
                {
                    PushProductsToPreprocess(preprocessOperator, targetLayers, GetCriteriaProduct(sourceLayers));
                }

                PushProductsToPreprocess(preprocessOperator, sourceLayers, GetCriteriaProduct(targetLayers));

                await preprocessOperator.Run(scopeFilter);
            }

            private static void PushProductsToPreprocess(PreprocessProductOperator preprocessOperator, IEnumerable<ComplexLayer> layers, QGuid criteriaProduct)
            {
                foreach (var layer in layers)
                {
                    // Simple layers are skipped here just as in the filtering step, so only
                    // products that will be tested are preprocessed.
                    if (layer.IsSimple)
                        continue;

                    foreach (var product in layer.Products)
                        preprocessOperator.AddProductToPreprocess(product, criteriaProduct);
                }
            }

            /// <summary>
            /// Walks by index so a filtered layer can replace its own entry. A layer is rebuilt,
            /// keeping its material, only when some product was dropped. If every product is
            /// dropped, the new layer is empty, and RemoveProductsWithoutLayer later removes those
            /// products from the material map.
            /// </summary>
            private async Task<CalculationError?> RemoveOverlappedProducts(List<ComplexLayer> layers, QGuid criteriaProduct, ScopeFilter scopeFilter)
            {
                for (int i = 0; i < layers.Count; ++i)
                {
                    var layer = layers[i];

                    if (layer.IsSimple)
                        continue;

                    IReadOnlyList<QGuid> products = layer.Products;
                    var (nonOverlappedProducts, error) = await GetNonOverlappedProducts(products, criteriaProduct, scopeFilter);

                    if (error != null)
                        return error;

                    if (products.Count != nonOverlappedProducts.Count)
                        layers[i] = new ComplexLayer(nonOverlappedProducts, layer.MaterialIndex);
                }

                return null;
            }

            /// <summary>
            /// Computes each product's tweak positions toward the criteria product, then keeps a
            /// product only when FindIntersectingAfterConnectProduct finds no intersecting product.
            /// Only keys of productToPositions can survive, and they come out in that dictionary's
            /// enumeration order.
            /// </summary>
            private async Task<(List<QGuid> leftOverProducts, CalculationError? error)> GetNonOverlappedProducts(
                IReadOnlyList<QGuid> products, QGuid criteriaProduct, ScopeFilter scopeFilter)
            {
                var (productToPositions, errorComputeTweakPositions) = await GetTweakPositions(products, criteriaProduct, scopeFilter);

                CalculationError? error = errorComputeTweakPositions;
                if (error != null)
                    return (null, error);

                List<QGuid> nonOverlappedProducts = new List<QGuid>();

                foreach (QGuid product in productToPositions.Keys)
                {
                    var (overlappedProduct, errorTweakCollision)
                        = await FindIntersectingAfterConnectProduct(product, productToPositions, criteriaProduct, scopeFilter);

                    error = errorTweakCollision;
                    if (error != null)
                        return (null, error);

                    if (!overlappedProduct.IsValid)
                        nonOverlappedProducts.Add(product);
                }

                return (nonOverlappedProducts, null);
            }
        }
    }
}
