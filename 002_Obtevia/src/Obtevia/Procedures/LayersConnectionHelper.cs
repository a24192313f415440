/*
 * Connects the layers of two products and then cuts away layers that block the connection.
 * ConnectLayers first rejects pairs whose reference lead surfaces are parallel planes, then hands
 * the work to ConnectLayersProcedureBehaviour. That behaviour runs its stages in a fixed order:
 * input validation, structure analysis with preprocessing, connection matching, connecting the
 * matched pairs, and cutting blocking layers. Each stage returns an error instead of throwing, and
 * Run records the first error in the shared ErrorCollection and stops. The static helpers at the
 * end build tool breps by uniting the placed breps of a product's instance paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.Utils;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.RelationTable;
using Std = Obtevia.Utils.Std;

namespace Obtevia.Procedures 
{
    public sealed partial class LayersConnectionHelper
    {
        /// <summary>
        /// Switch for debug drawing. When true, the constructor registers debug graphic event
        /// handlers; as a static readonly false, that branch never runs.
        /// </summary>
        private static readonly bool _drawDebugGraphics = false;
        
        /// <summary>
        /// Shared model that supplies geometry caches, relation tables and geometry. It is passed
        /// to every operator and analyzer created here.
        /// </summary>
        private readonly Model _model;
        /// <summary>
        /// Passed on unchanged to the behaviour and the cut operators; the constructor defaults it
        /// to null.
        /// </summary>
        private readonly MT19937 _twister;

        public LayersConnectionHelper(Model model, MT19937 twister = null)
        {
            _model = model;
            
            if (_drawDebugGraphics)
            {
                DebugGraphics.Instance.RegisterEventHandlers();
            }

            _twister = twister;
        }

        /// <summary>
        /// Any error from the parallel-plane check is recorded and the method returns before a
        /// behaviour is built, so nothing is modified. Otherwise Run reports its own errors into
        /// the same collection. useReversedSide only reaches the ConnectionAnalyzer inside the
        /// behaviour.
        /// </summary>
        public async Task ConnectLayers(
            QGuid sourceElement, 
            QGuid targetElement,
            EConnectionType connectionType, 
            ErrorCollection errors, 
            Func<Task<bool>> isCancelledWithYield,
            ScopeFilter scopeFilter,
            bool useReversedSide = false)
        {
            var error = await CheckValidInput(sourceElement, targetElement, scopeFilter);
            if (error != null)
            {
                errors.AddError(error);
                return;
            }

            var procedure = await CreateBehaviour(connectionType, useReversedSide, isCancelledWithYield);
            await procedure.Run(sourceElement, targetElement, scopeFilter, errors);
        }

        /// <summary>
        /// Uses its own analyzer with useReversedSide fixed to false, whatever side a later
        /// ConnectLayers call chooses.
        /// </summary>
        public async Task<ConnectionInfo?> AutoDetectConnection(QGuid product1, QGuid product2, bool allowAssignRoles, ScopeFilter scopeFilter)
        {
            var connectionAnalyzer = new ConnectionAnalyzer(_model, false);
            return await connectionAnalyzer.AutoDetectConnection(product1, product2, allowAssignRoles, scopeFilter);
        }

        /// <summary>
        /// Immutable triple for a detected connection: which product acts as source, which acts as
        /// target, and the connection type between them.
        /// </summary>
        public struct ConnectionInfo
        {
            public readonly QGuid Source;
            public readonly QGuid Target;
            public readonly EConnectionType ConnectionType;

            public ConnectionInfo(QGuid source, QGuid target, EConnectionType connectionType)
            {
                Source = source;
                Target = target;
                ConnectionType = connectionType;
            }
        }

        /// <summary>
        /// Returns null when the input is acceptable. Errors from the lead-surface lookup pass
        /// straight through. A parallel planar pair is rejected with the localized message used as
        /// both text fields and both products attached.
        /// </summary>
        private async Task<CalculationError?> CheckValidInput(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
        {
            var (parallel, error) = await AreProductsPlanarParallel(sourceProduct, targetProduct, scopeFilter);
            if (error != null)
            {
                return error;
            }

            if (parallel)
            {
                return new CalculationError(QLogLevel.Error, Localization.ConnectLayersParallelProducts, Localization.ConnectLayersParallelProducts,
                    Std.Enumerate(sourceProduct, targetProduct));
            }

            return null;
        }

        /// <summary>
        /// Returns the flag first and the error second. Source lead surfaces are fetched before
        /// target ones, and a failure on either returns false together with that error. Example:
        /// two planar reference surfaces that are parallel within the tolerance give (true, null);
        /// a curved source surface gives (false, null) without any parallel test.
        /// </summary>
        private async Task<(bool, CalculationError?)> AreProductsPlanarParallel(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
        {
            var geometryCache = await _model.GetGeometryCache();
            var (sourceLeadSurfaces, sourceError) = await LeadSurfaceCalc.GetLeadSurfaces(sourceProduct, _model, geometryCache, scopeFilter);
            if (sourceError != null)
            {
                return (false, sourceError);
            }

            geometryCache = await _model.GetGeometryCache();
            var (targetLeadSurfaces, targetError) = await LeadSurfaceCalc.GetLeadSurfaces(targetProduct, _model, geometryCache, scopeFilter);
            if (targetError != null)
            {
                return (false, targetError);
            }            
            
            // Check parallelity by surfaces
            var sourceRef = sourceLeadSurfaces.GetReferenceSurface();
            var targetRef = targetLeadSurfaces.GetReferenceSurface();

            // The parallel test is only made for planes, so any non-plane reference surface makes
            // the pair count as non-parallel and passes validation.
            if (!SurfaceAnalysis.IsPlane(sourceRef) || !SurfaceAnalysis.IsPlane(targetRef))
            {
                return (false, null);
            }
            
            // The larger of the two tolerances is used; for example, 0.001 and 0.01 give 0.01.
            var tolerance = Math.Max(sourceLeadSurfaces.Tolerance, targetLeadSurfaces.Tolerance);
            // Only the first tuple item, the parallel flag, is used.
            var surfacesAreParallel = DetectionUtilities.SurfaceIsParallelTo(sourceRef, targetRef, tolerance).Item1;

            return (surfacesAreParallel, null);
        }

        /// <summary>
        /// A fresh ConnectionAnalyzer is built on each call and carries the reversed-side flag into
        /// the behaviour. There is no await inside, so the task completes synchronously.
        /// </summary>
        private async Task<ConnectLayersProcedureBehaviour> CreateBehaviour(
            EConnectionType connectionType, 
            bool useReversedSide, 
            Func<Task<bool>> isCancelledWithYield)
        {
            var analyzer = new ConnectionAnalyzer(_model, useReversedSide);

            return new ConnectLayersProcedureBehaviour(_model, connectionType, analyzer, isCancelledWithYield, _twister);
        }

        /// <summary>
        /// Cuts blocking layers without running a connection. ApplyModification is awaited right
        /// after the cut call, whether or not the cut added errors to the collection.
        /// </summary>
        public static async Task CutBlockingLayersFromProduct(
            QGuid sourceProduct,
            QGuid targetProduct,
            Model model,
            ErrorCollection errors,
            ScopeFilter scopeFilter,
            MT19937 twister,
            bool isTargetPartOfAggregate = true,
            bool alsoCutTarget = false)
        {
            var cutOperator = await CutOperator.Create(model, twister);
            await cutOperator.CutBlockingLayers(sourceProduct, targetProduct, errors, scopeFilter, isTargetPartOfAggregate, alsoCutTarget);
            await cutOperator.ApplyModification();
        }

        /// <summary>
        /// Holds the settings of one connection run. The same ConnectionAnalyzer is shared by the
        /// structure analyzer, the preprocessors and the connect operator, so all of them see the
        /// same side choice.
        /// </summary>
        private sealed class ConnectLayersProcedureBehaviour
        {
            private readonly Model _model;
            private readonly MT19937 _twister;
            private readonly EConnectionType _connectionType;
            private readonly ConnectionAnalyzer _connectionAnalyzer;
            /// <summary>
            /// Awaited between stages; a true result ends Run silently, without adding an error.
            /// </summary>
            private readonly Func<Task<bool>> _isCanceledWithYield;

            public ConnectLayersProcedureBehaviour(Model modelContext, EConnectionType connectionType, ConnectionAnalyzer connectionAnalyzer, Func<Task<bool>> isCanceledWithYield, MT19937 twister)
            {
                _model = modelContext;
                _connectionType = connectionType;
                _connectionAnalyzer = connectionAnalyzer;
                _isCanceledWithYield = isCanceledWithYield;
                _twister = twister;
            }

            /// <summary>
            /// Stages run strictly in order, and each one depends on the output of the one before
            /// it. The first error is added to the collection and ends the run, except that the cut
            /// stage is last, so its error is simply recorded.
            /// </summary>
            public async Task Run(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter, ErrorCollection errors)
            {
                var error = await ValidateInput(sourceProduct, targetProduct, scopeFilter);
                if (error != null)
                {
                    errors.AddError(error);
                    return;
                }
                
                var (productStructureInformation, getProductError) = await GetProductStructureInformation(sourceProduct, targetProduct, scopeFilter);
                if (getProductError != null)
                {
                    errors.AddError(getProductError);
                    return; 
                }
                
                // Cancellation is only polled after structure analysis and after matching. Once
                // Connect begins, the run goes on through the cut stage.
                if (await IsCanceledWithYield())
                {
                    return;
                }
                
                var (connectionMatches, matchesError) = await GetConnectionMatches(productStructureInformation, scopeFilter);
                if (matchesError != null)
                {
                    errors.AddError(matchesError);
                    return;   
                }
                
                if (await IsCanceledWithYield())
                {
                    return;
                }
                
                // Connections are applied before any cutting; a connection error skips the cut
                // stage entirely.
                error = await Connect(connectionMatches.GetConnections(), scopeFilter);
                if (error != null)
                {
                    errors.AddError(error);
                    return;
                }

                error = await CutBlockingLayers(sourceProduct, targetProduct, connectionMatches, scopeFilter);
                if (error != null)
                {
                    errors.AddError(error);
                }
            }
            
            /// <summary>
            /// Three steps in fixed order: find which product pairs need preprocessing, preprocess
            /// them, then build the structure information from the analyzer. If either early step
            /// fails, the structure information is null and only the error is returned.
            /// </summary>
            private async Task<(ProductStructureInformation, CalculationError?)> GetProductStructureInformation(
                QGuid sourceProduct, 
                QGuid targetProduct, 
                ScopeFilter scopeFilter)
            {
                var structureAnalyzer = new ProductStructureAnalyzer(_model, _connectionAnalyzer);
                var (preprocessInformation, preprocessGettingError) = await structureAnalyzer.GetPreprocessInformation(
                    sourceProduct, 
                    targetProduct, 
                    _connectionType, 
                    scopeFilter);
                if (preprocessGettingError != null)
                {
                    return (null, preprocessGettingError);
                }
                
                var preprocessError = await PreprocessProducts(preprocessInformation.GetProductsToPreprocess(), scopeFilter);
                if (preprocessError != null)
                {
                    return (null, preprocessError);
                }

                return await structureAnalyzer.GetProductStructureInformation(preprocessInformation, _connectionType, scopeFilter);
            }
            
            /// <summary>
            /// Matching itself is synchronous. The matches then name further pairs to preprocess
            /// for this connection type. If preprocessing fails, the matches are discarded and null
            /// is returned with the error.
            /// </summary>
            private async Task<(ConnectionMatches, CalculationError?)> GetConnectionMatches(ProductStructureInformation productStructureInformation, ScopeFilter scopeFilter)
            {
                var connectionMatches = ConnectionMatcher.GetConnectionMatches(productStructureInformation);
                var preprocessError = await PreprocessProducts(connectionMatches.GetProductsToPreprocess(_connectionType), scopeFilter);
                if (preprocessError != null)
                {
                    return (null, preprocessError);
                }

                return (connectionMatches, null);
            }
            
            /// <summary>
            /// All pairs share one connect operator, and its modifications are applied only after
            /// every pair succeeds. The first failing pair returns its error, and ApplyModification
            /// is then never called.
            /// </summary>
            private async Task<CalculationError?> Connect(IEnumerable<ConnectionPair> connectionPairs, ScopeFilter scopeFilter)
            {
                var connectOperator = await ConnectOperator.Create(_model, _connectionAnalyzer);

                foreach (var layersPair in connectionPairs)
                {
                    // Exact matches connect layer to layer. Any other match type connects product
                    // to product, with a flag that is true only for NoMatchPositive.
                    var error = layersPair.Type == ConnectionPair.MatchType.ExactMatch
                        ? await connectOperator.ConnectProducts(layersPair.Source, layersPair.Target, _connectionType, scopeFilter: scopeFilter)
                        : await connectOperator.ConnectProductToProduct(
                            layersPair.Source, 
                            layersPair.Target, 
                            layersPair.Type == ConnectionPair.MatchType.NoMatchPositive,
                            _connectionType,
                            scopeFilter);
                    if (error != null)
                    {
                        return error;
                    }
                }
                
                await connectOperator.ApplyModification();
                return null;
            }
            
            /// <summary>
            /// Both cuts use one cut operator, so its modifications are applied once, at the end.
            /// The relation table is read once and reused for both aggregate checks. The
            /// source-side cut uses the target's blocking layers, and the target-side cut uses the
            /// source's blocking layers.
            /// </summary>
            private async Task<CalculationError?> CutBlockingLayers(
                QGuid sourceSelectedProduct, 
                QGuid targetSelectedProduct, 
                ConnectionMatches connectionMatches,
                ScopeFilter scopeFilter)
            {
                var (sourceProducts, targetProducts) = connectionMatches.GetBlockingLayers();
                var cutOperator = await CutOperator.Create(_model, _twister);
                
                var relations = await _model.GetRelationTable();
                
                // Only eLConnect cuts the source side as well; every other connection type cuts
                // only the target side.
                if (_connectionType == EConnectionType.eLConnect)
                {
                    var sourceProduct = await GetProductForCut(sourceSelectedProduct, scopeFilter);
                    if (!sourceProduct.IsValid)
                    {
                        // An aggregate without children resolves to QGuid.Empty, which is reported
                        // here against the product the user selected.
                        return new CalculationError(QLogLevel.Error, "Can't get product for cut", null, sourceSelectedProduct);
                    }
                    
                    var error = await CutBlockingLayers(
                        targetProducts.ToList(), 
                        sourceProduct,
                        IsProductPartOfAggregate(sourceProduct, relations, scopeFilter), 
                        scopeFilter, 
                        cutOperator);
                    if (error != null)
                    {
                        return error;
                    }
                }
                
                // The target-side cut runs for every connection type, after the optional
                // source-side cut.
                var targetProduct = await GetProductForCut(targetSelectedProduct, scopeFilter);
                if (!targetProduct.IsValid)
                {
                    return new CalculationError(QLogLevel.Error, "Can't get product for cut", null, targetSelectedProduct);
                }
                
                // The error from the target-side cut is checked before modifications are
                // applied, so a failed cut leaves them unapplied.
                var targetError = await CutBlockingLayers(
                    sourceProducts.ToList(), 
                    targetProduct,
                    IsProductPartOfAggregate(targetProduct, relations, scopeFilter), 
                    scopeFilter,
                    cutOperator);
                if (targetError != null)
                {
                    return targetError;
                }
                await cutOperator.ApplyModification();
                return null;
            }

            /// <summary>
            /// A non-aggregate product is returned as it is. An aggregate resolves to the first
            /// entry of GetAllChildren, or to QGuid.Empty when it has none. Example: an aggregate
            /// with children [A, B] gives A.
            /// </summary>
            private async Task<QGuid> GetProductForCut(QGuid fromProduct, ScopeFilter scopeFilter)
            {
                var relations = await _model.GetRelationTable();
                if (!CalculationUtilities.IsAggregate(fromProduct, relations, scopeFilter))
                {
                    return fromProduct;
                }
                    
                var allLeafChildren = CalculationUtilities.GetAllChildren(fromProduct, relations, scopeFilter);
                if (allLeafChildren.Count == 0)
                {
                    return QGuid.Empty;
                }

                return allLeafChildren[0];
            }
            
            /// <summary>
            /// Unites the connected products into one tool brep and cuts it from fromProduct with
            /// alsoCutTarget set. Errors go into a local collection, and only the first one is
            /// returned to the caller.
            /// </summary>
            private async Task<CalculationError?> CutBlockingLayers(
                IReadOnlyList<QGuid> connectedProducts, 
                QGuid fromProduct,
                bool isProductPartOfAggregate,
                ScopeFilter scopeFilter,
                CutOperator cutOperator)
            {
                var (error, toolBrep) = await GetUnitedToolBrep(connectedProducts, scopeFilter);
                if (error != null)
                {
                    return error;
                }

                var errors = new ErrorCollection("CutBlockingLayers");
                await cutOperator.CutBlockingLayers(toolBrep, fromProduct, scopeFilter, errors, isProductPartOfAggregate, alsoCutTarget: true);
                
                if (errors.Count != 0)
                {
                    return errors.Errors[0];
                }

                return null;
            }
            
            /// <summary>
            /// Starts from the first product's tool brep and needs at least one product, since
            /// products[0] is read unconditionally. A failure on the first product aborts with an
            /// empty brep. Later products whose brep fails are skipped, and an empty running brep
            /// is replaced rather than united. Example: for products [P, Q, R] where Q fails, the
            /// result is the union of P and R.
            /// </summary>
            private async Task<(CalculationError?, Brep)> GetUnitedToolBrep(IReadOnlyList<QGuid> products, ScopeFilter scopeFilter)
            {
                var (error, blankBrep) = await LayersConnectionHelper.GetUnitedToolBrep(products[0], _model, scopeFilter);
                if (error != null)
                {
                    return (error, Brep.Empty());
                }

                for (int ind = 1; ind < products.Count; ind++)
                {
                    var (unionError, brepToUnion) = await LayersConnectionHelper.GetUnitedToolBrep(products[ind], _model, scopeFilter);
                    if (unionError == null)
                    {
                        blankBrep = blankBrep.IsEmpty() 
                            ? brepToUnion 
                            : BooleanOperations.DoBoolean(blankBrep, brepToUnion, IwBooleanOperationType.Union);
                    }
                }
                
                return (null, blankBrep);
            }

            private async Task<bool> IsCanceledWithYield()
            {
                return await _isCanceledWithYield();
            }
            
            /// <summary>
            /// The default-case check only runs when the layer-to-layer check is false, and each
            /// check reads the relation table itself.
            /// </summary>
            private async Task<CalculationError?> ValidateInput(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                var isLayerToLayerCase = await IsLayerToLayerCase(sourceProduct, targetProduct, scopeFilter);
                var isDefaultCase = false;
                if (!isLayerToLayerCase)
                {
                    isDefaultCase = await IsDefaultCase(sourceProduct, targetProduct, scopeFilter);
                }

                return isLayerToLayerCase || isDefaultCase 
                    ? (CalculationError?)null 
                    : new CalculationError(QLogLevel.Error, "Input is not supported", null, new List<QGuid> { sourceProduct, targetProduct });
            }

            /// <summary>
            /// A product counts as part of an aggregate when it has a valid parent within the scope
            /// filter.
            /// </summary>
            private static bool IsProductPartOfAggregate(QGuid product, RelationTableState relations, ScopeFilter scopeFilter)
            {
                var parent = relations.GetParent(product, scopeFilter);
                return parent.IsValid;
            }

            /// <summary>
            /// Default case: neither product is an aggregate in the scope.
            /// </summary>
            private async Task<bool> IsDefaultCase(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                var relations = await _model.GetRelationTable();

                var sourceIsAraggregate = CalculationUtilities.IsAggregate(sourceProduct, relations, scopeFilter);
                var targetIsAggregate = CalculationUtilities.IsAggregate(targetProduct, relations, scopeFilter);

                return !sourceIsAraggregate && !targetIsAggregate;
            }

            /// <summary>
            /// Layer-to-layer case: at least one of the two products is an aggregate.
            /// </summary>
            private async Task<bool> IsLayerToLayerCase(QGuid sourceProduct, QGuid targetProduct, ScopeFilter scopeFilter)
            {
                var relations = await _model.GetRelationTable();

                var sourceIsAraggregate = CalculationUtilities.IsAggregate(sourceProduct, relations, scopeFilter);
                var targetIsAggregate = CalculationUtilities.IsAggregate(targetProduct, relations, scopeFilter);

                return sourceIsAraggregate || targetIsAggregate;
            }
            
            /// <summary>
            /// All pairs are queued into one preprocessor, which runs once. An empty sequence still
            /// creates and runs the preprocessor.
            /// </summary>
            private async Task<CalculationError?> PreprocessProducts(
                IEnumerable<(QGuid, QGuid)> productsToPreprocess, 
                ScopeFilter scopeFilter)
            {
                var preprocessor = await PreprocessProductOperator.Create(_model, _connectionAnalyzer);
                foreach (var productPair in productsToPreprocess)
                {
                    var sourceProduct = productPair.Item1;
                    var targetProduct = productPair.Item2;
                    preprocessor.AddProductToPreprocess(sourceProduct, targetProduct);
                }
                
                return await preprocessor.Run(scopeFilter);
            }
        }

        internal sealed partial class ConnectionAnalyzer
        {
            /// <summary>
            /// Model the analyzer works on; the same instance the owning helper holds.
            /// </summary>
            private readonly Model _modelContext;
            /// <summary>
            /// Side choice taken from ConnectLayers' useReversedSide; AutoDetectConnection always
            /// passes false.
            /// </summary>
            private readonly bool _useReversedSide;

            public ConnectionAnalyzer(Model modelContext, bool useReversedSide)
            {
                _modelContext = modelContext;
                _useReversedSide = useReversedSide;
            }
        }
        
        
        /// <summary>
        /// Turns a null result from path collection into an error. The list is returned either way,
        /// so it is null whenever the error is set.
        /// </summary>
        private static async Task<(CalculationError?, List<GeometryTable.InstancePath>)> TryCollectInstancePathsWithAggregates(Model model, QGuid product, ScopeFilter scopeFilter)
        {
            CalculationError? error = null;
            
            var instancePaths = await CalculationUtilities.CollectInstancePathsWithAggregates(
                product, 
                await model.GetGeometry(), 
                await model.GetRelationTable(),
                scopeFilter);
            if (instancePaths is null)
            {
                error = new CalculationError(QLogLevel.Error, "Failed to collect instance paths", null, product);
            }
            
            return (error, instancePaths);
        }

        /// <summary>
        /// Gathers the instance paths of the leaf products under the target's parent, with or
        /// without the target itself. Returns null rather than an empty list when the target has no
        /// valid parent or no siblings remain. Example: a parent with leaves [T, S1, S2] and
        /// includeTarget false gives the paths of S1 and S2.
        /// </summary>
        private static async Task<List<GeometryTable.InstancePath>> FindSiblingPaths(QGuid targetElement, bool includeTarget, Model model, ScopeFilter scopeFilter)
        {
            var relations = await model.GetRelationTable();
            var geomTable = await model.GetGeometry();

            var parent = relations.GetParent(targetElement, scopeFilter);
            if (!parent.IsValid)
            {
                return null;
            }

            var leafSiblings = CalculationUtilities.GetLeafProducts(parent, await model.GetRelationTable(), scopeFilter);
            var siblings = includeTarget
                ? leafSiblings.ToArray()
                : leafSiblings.Where(g => g != targetElement).ToArray();
            if (siblings.Length == 0) {
                return null;
            }

            var instancePaths = new List<GeometryTable.InstancePath>();
            foreach (var sibling in siblings) {
                instancePaths.AddRange(await GeometryTableQuery.CollectInstancePaths(geomTable, sibling));
            }

            return instancePaths;
        }

        /// <summary>
        /// The normal is evaluated at the midpoint of the natural UV domain. For a plane that is
        /// the plane's normal; for a curved surface it is the normal at that single point.
        /// </summary>
        private static IwVector3d EvaluateReferenceSurfaceNormal(LeadSurfaces leadSurfaces)
        {
            var iwReferenceSurface = leadSurfaces.GetReferenceSurface();
            
            iwReferenceSurface.EvaluateNormal(iwReferenceSurface.NaturalUVDomain.Mid, true, true, out var normal);
            return normal;
        }
        
        /// <summary>
        /// The brep of an instance path placed in the world (a copy).
        /// </summary>
        private static async Task<Brep> GetPlacedBrep(GeometryTable.InstancePath path)
        {
            var labeledBrep = await path.GetBrep();
            // An empty labeled brep yields a fresh empty brep; otherwise the clone is moved by the
            // path's transformation.
            return labeledBrep.IsEmpty() ? Brep.Empty() : labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
        }

        /// <summary>
        /// Unites the placed breps of every instance path of the product, aggregates included. A
        /// collection error returns an empty brep with that error. An empty path list returns an
        /// empty brep with no error, which the behaviour's union loop then replaces rather than
        /// unites.
        /// </summary>
        private static async Task<(CalculationError?, Brep)> GetUnitedToolBrep(QGuid product, Model context, ScopeFilter scopeFilter)
        {
            var (error, instancePaths) = await TryCollectInstancePathsWithAggregates(context, product, scopeFilter);
            // The error test comes first, so Count is never read on a null list.
            if (error != null || instancePaths.Count == 0)
            {
                return (error, Brep.Empty());
            }
            
            var sourceBrep = await GetPlacedBrep(instancePaths[0]);

            for (var ind = 1; ind < instancePaths.Count; ind++)
            {
                var brep = await GetPlacedBrep(instancePaths[ind]);
                // Each further instance is united into the running brep, so n paths take n − 1
                // boolean unions.
                sourceBrep = BooleanOperations.DoBoolean(sourceBrep, brep, IwBooleanOperationType.Union);
            }
            
            return (null, sourceBrep);
        } 
    }
}
