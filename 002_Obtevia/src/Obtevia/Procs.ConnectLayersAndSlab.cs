/*
 * Implements two editing procedures. ConnectLayersProcedure connects one or more source products
 * to a single target product through LayersConnectionHelper. ConnectSlabProcedure extends a
 * horizontal slab layer, picked by a hit point, up to a set of vertical boundary layers through
 * SlabToWallsConnectOperator. Each procedure is validated first: the session must be in edit mode,
 * inputs must be present, and they must come from one editable model. Execution checks the key
 * conditions again and gathers problems in an ErrorCollection instead of throwing. It catches any
 * exception from the operation, checks for cancellation once the work is done, and builds a
 * summary result in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using Obtevia.Procedures;
using OblaVio;
using OblaVio.QColor;
using OblaVio.Transformations;

using Obtevia.MicroIfc;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace Obtevia {
    public static partial class Procs {
            public partial class ConnectLayersProcedure : Procedure {
            /// <summary>
            /// Collects the product ids of all parts and returns the model they share. Null or
            /// empty input gives (null, null). SplitPerModel yields one group per model, so if
            /// parts come from models A then B, the result holds A's products and a null model,
            /// which marks mixed input.
            /// </summary>
            private static async Task<(List<QGuid>, Model)> GetLayers(Parts parts, ScopeFilters scopeFilters) {
                if (parts == null || parts.Count == 0) return (null, null);
                Model output = null;
                List<QGuid> outputParts = new List<QGuid>();

                foreach (var (model, products) in parts.SplitPerModel()) {
                    if (output == null) {
                        output = model;
                    } else {
                        // A second distinct model ends the scan early. The caller still gets the
                        // ids gathered so far, but the null model tells it the input is unusable.
                        if (output != model) {
                            return (outputParts, null);
                        }
                    }

                    // Products are only added after the model check passes, so a mixed result
                    // never includes the products of the conflicting model.
                    outputParts.AddRange(products);
                }

                return (outputParts, output);
            }

            /// <summary>
            /// Guesses the type of connection between 2 parts
            /// </summary>
            public static async Task<Obtevia.Procedures.EConnectionType> GuessConnectionType((Parts, Parts) sourceAndTarget, ScopeFilters scopeFilters) {

                // Reduces each side to one top-level product. Only the source model is kept, and
                // the helper runs against it.
                var (sourceProduct, sourceModel) = await ConnectUtilities.GetTopLevelProductAndModel(sourceAndTarget.Item1, scopeFilters);
                var (targetProduct, _) = await ConnectUtilities.GetTopLevelProductAndModel(sourceAndTarget.Item2, scopeFilters);
                var operation = new LayersConnectionHelper(sourceModel);

                // The false argument is passed as-is to the detection call. The scope filter comes
                // from the source model, matching the helper's model.
                var connectionInfo = await operation.AutoDetectConnection(sourceProduct, targetProduct, false,
                    scopeFilters.GetScopeFilter(sourceModel));

                // When detection finds nothing (null info), the guess falls back to a Side
                // connection.
                return connectionInfo?.ConnectionType ?? EConnectionType.Side;
            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, 
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield) {

                // A null input is swapped for an empty ConnectLayersInput. Validation then reports
                // missing sources and target as parameter errors instead of failing on null.
                if (procedureInput == null) {
                    procedureInput = new ConnectLayersInput();
                }

                ConnectLayersInput input = procedureInput as ConnectLayersInput;

                // A session that is not in edit mode fails at once, before any part is examined.
                if (Session.Mode != SessionMode.Edit) {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession, null);
                }

                Model sourceModel = null;
                Model targetModel = null;
                var parameterValidations = new Dictionary<string, ParameterValidation>();

                // Sources and Target are checked independently and keyed by their parameter names.
                // The caller can therefore flag both fields in one pass.
                if (!input.Sources.IsNullOrEmpty()) {
                    if (!await ConnectUtilities.CheckPartTypes(input.Sources, scopeFilters)) {
                        parameterValidations["Sources"]
                            = new ParameterValidation(false, Localization.ProceduresConnectFilterAll);
                    }

                    // The shared model is taken even when the type check failed. It is only
                    // compared later, once all parameter errors are clear.
                    sourceModel = ConnectUtilities.GetSharedModel(input.Sources);
                } else {
                    parameterValidations["Sources"]
                        = new ParameterValidation(false, Localization.NoSourcePartsSelected);
                }

                if (!input.Target.IsNullOrEmpty()) {
                    if (!await ConnectUtilities.CheckPartTypes(input.Target, scopeFilters)) {
                        parameterValidations["Target"]
                            = new ParameterValidation(false, Localization.ProceduresConnectFilterAll);
                    }

                    targetModel = ConnectUtilities.GetSharedModel(input.Target);
                } else {
                    parameterValidations["Target"]
                        = new ParameterValidation(false, Localization.NoTargetPartsSelected);
                }

                // All parameter errors are returned together with an empty overall message. The
                // model comparison below runs only when both parameters are individually valid.
                if (parameterValidations.Values.Any(pv => !pv.Valid)) {
                    return new ProcedureValidation(input, false, "", parameterValidations);
                }

                // Sources and target must resolve to the same model, because execution runs a
                // single helper against one model.
                if (sourceModel != targetModel) {
                    return new ProcedureValidation(input, false, Localization.ProceduresConnectDifferentModels);
                }

                // Passing null for the error collection makes these pure checks that gather no
                // messages during validation.
                if (!ProcedureImplementationUtilities.CheckEditableModel(sourceModel, null) ||
                    !ProcedureImplementationUtilities.CheckEditableModel(targetModel, null)) {
                    return new ProcedureValidation(input, false, Localization.ReadOnlyModel);
                }

                return new ProcedureValidation(input, true, "");
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, 
                Func<Task<bool>> isCanceledWithYield) {
                var input = procedureInput as ConnectLayersInput;

                ErrorCollection errors = new ErrorCollection(Name);
                Exception          exception = null;

                // Sources may be several top-level products, while the target is reduced to
                // exactly one.
                var (sourceProducts, sourceModel) = await ConnectUtilities.GetTopLevelProductsAndModel(input.Sources, scopeFilters);
                var (targetProduct, targetModel) = await ConnectUtilities.GetTopLevelProductAndModel(input.Target, scopeFilters);

                // Execution repeats the essential checks rather than relying on validation having
                // run. A null source list, an invalid target or mismatched models ends with an
                // input error.
                if (sourceProducts == null || !targetProduct.IsValid
                    || sourceModel != targetModel) {
                    errors.AddError(new CalculationError(QLogLevel.Error, Localization.IncorrectProcedureInput));

                    return new ProcedureExecutionResult("", "", "", errors);
                }

                // Here the real error collection is passed, so the editability check can record
                // its own detail next to the ReadOnlyModel error added below.
                if (!ProcedureImplementationUtilities.CheckEditableModel(sourceModel, errors) ||
                    !ProcedureImplementationUtilities.CheckEditableModel(targetModel, errors)) {
                    errors.AddError(new CalculationError(QLogLevel.Error, Localization.ReadOnlyModel, Localization.ReadOnlyModel));

                    return new ProcedureExecutionResult("", "", "", errors);
                }

                var target = targetModel;
                var isCanceled = false;

                try {
                    var scopeFilter = scopeFilters.GetScopeFilter(target);
                    // One helper bound to the target model is reused for every source product.
                    var operation = new LayersConnectionHelper(target);

                    // Sources are connected one at a time and each call is awaited. Errors from
                    // all connections build up in the same collection, and cancellation is handed
                    // down to each call.
                    foreach (var sourceProduct in sourceProducts) {
                        await operation.ConnectLayers(sourceProduct, targetProduct, input.ConnectionType.Value,
                            errors, isCanceledWithYield, scopeFilter);
                    }

                    // Once all connections finish, brep memory is released, but only if the
                    // model's geometry is already in a ready state.
                    if (target.TryGetReadyGeometry(out var gt)) gt.FreeBrepMemory();
                } catch (Exception e) {
                    exception = e;
                }

                // Cancellation is checked only after the work ends, so a canceled run still
                // returns the errors gathered so far.
                if (await isCanceledWithYield()) {
                    isCanceled = true;
                }

                // The result text names the IFC types of the sources and the cleaned-up category
                // name of the target's declaration.
                var sourceTypes = await IfcQueryUtils.GetTypes(
                    new Dictionary<Model, HashSet<QGuid>> { { sourceModel, sourceProducts.ToHashSet() }});
                var targetType = IfcQueryUtils.CleanUpCategoryName(
                    (await targetModel.GetDeclarationTable()).Get(targetProduct).AsIfcObjectDefinitionEnum.ToString());

                return new ProcedureExecutionResult(Localization.ProceduresConnectedLayers + " " + Localization.To + " " + targetType + " ", sourceTypes, "", errors, exception == null ? null : new Exception[] { exception }, isCanceled);
            }
        }

            /// <summary>
            /// Input for the slab procedure. Each value is stored under a constant name, and the
            /// same names serve as keys in the validation dictionary.
            /// </summary>
            public class ConnectSlabInput : ProcedureInput {
            public const string PointOnSlabLayerName = "Point on slab layer";
            public const string BoundaryLayersName = "Boundary layers";
            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

            /// <summary>
            /// Pairs each parameter name with its expected type. The hit point is a nullable
            /// struct, so an unset point can be told apart from a default one.
            /// </summary>
            private static List<(string, Type)> _inputTypes = new List<(string, Type) > {
                (PointOnSlabLayerName, typeof(GeometryTableQuery.HitWithPath?)),
                (BoundaryLayersName, typeof(Parts))
            };

            /// <summary>
            /// Reads and writes go through the named store. Setting a value marks it as changed by
            /// the procedure.
            /// </summary>
            public GeometryTableQuery.HitWithPath? PointOnSlabLayer {
                get {
                    return GetStruct<GeometryTableQuery.HitWithPath>(PointOnSlabLayerName);
                }
                set {
                    this.Set(PointOnSlabLayerName, value, ModifiedBy.Procedure);
                }
            }

            public Parts BoundaryLayers {
                get => GetObject<Parts>(BoundaryLayersName);
                set => Set(BoundaryLayersName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Gives the base class a blank instance of the same input type.
            /// </summary>
            protected override ProcedureInput GetEmpty() => new ConnectSlabInput();
        }

            public partial class ConnectSlabProcedure : Procedure {
            public ConnectSlabProcedure() : base(Localization.ProceduresConnectSlab) { }

            /**
             * Splits the parts into their respective horizontal and vertical parts
             */
            public static async Task<(Parts, Parts)> SplitHorizontalAndVerticalParts(Parts input, ScopeFilters scopeFilters) {
                // Returns (verticals, horizontals), with verticals first. A product is kept only
                // if its orientation is horizontal or vertical and it also passes the matching
                // filter: the slab filter for horizontal, the boundary filter for vertical. Any
                // other product is dropped.
                List<Part> verticals = new List<Part>();
                List<Part> horizontals = new List<Part>();

                // Split per model and categorize the products
                foreach (var (model, products) in input.SplitPerModel()) {
                    // Declaration and relation tables and the scope filter are fetched once per
                    // model and reused for every product in that model.
                    var declarations = await model.GetDeclarationTable();
                    var relations = await model.GetRelationTable();
                    var scopeFilter = scopeFilters.GetScopeFilter(model);

                    foreach (var product in products) {
                        var op = await SharedHeuristics.GetOrientation(product, model, scopeFilter);
                        switch (op) {
                            case SharedHeuristics.Orientation.Horizontal:
                                if (SlabTypeFilter(product, declarations, relations, scopeFilter)) horizontals.Add(new Part(model, product));
                                break;
                            case SharedHeuristics.Orientation.Vertical:
                                if (BoundaryTypeFilter(product, declarations, relations, scopeFilter)) verticals.Add(new Part(model, product));
                                break;
                        }
                    }
                }

                // The order of the tuple is verticals then horizontals, which is the reverse of
                // the order in the method's summary.
                return (Parts.Create(verticals), Parts.Create(horizontals));
            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield) {
                // As with the layers procedure, a null input becomes an empty one, so validation
                // reports missing values.
                if (procedureInput == null) {
                    procedureInput = new ConnectSlabInput();
                }

                var input = procedureInput as ConnectSlabInput;

                if (Session.Mode != SessionMode.Edit) return new ProcedureValidation(input, false, "Model is not editable");

                // Every failure adds a message to the list and sets a per-parameter entry. Later
                // checks skip a parameter that already failed, so they never work on a missing
                // model.
                var parameterValidations = new Dictionary<string, ParameterValidation>();
                var validationMessages = new List<string>();

                var (slabLayer, slabModel) = await GetSlabLayer(input);
                var (boundaryLayers, boundaryModel) = await GetBoundaryLayers(input);

                // Editability of the slab model is checked before the slab point's validity. A
                // read-only model therefore reports only that problem for the slab parameter.
                if (!ProcedureImplementationUtilities.CheckEditableModel(slabModel, null)) {
                    validationMessages.Add(Localization.ReadOnlyModel);
                    parameterValidations[ConnectSlabInput.PointOnSlabLayerName] = new ParameterValidation(false, validationMessages.Last());
                } else if (!slabLayer.IsValid || slabModel == null) {
                    validationMessages.Add("No valid input point");
                    parameterValidations[ConnectSlabInput.PointOnSlabLayerName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (boundaryLayers == null) {
                    validationMessages.Add("No boundary layers are selected");
                    parameterValidations[ConnectSlabInput.BoundaryLayersName] = new ParameterValidation(false, validationMessages.Last());
                }

                // Validate model
                if (!parameterValidations.ContainsKey(ConnectSlabInput.BoundaryLayersName) && boundaryModel == null) {
                    // Boundary layers that are present but come with a null model are reported as
                    // coming from different models.
                    validationMessages.Add("Not all boundary layers are from the same model");
                    parameterValidations[ConnectSlabInput.BoundaryLayersName] = new ParameterValidation(false, validationMessages.Last());
                }

                // Check that the boundary layers are from the same model as the slab layer
                if (!parameterValidations.ContainsKey(ConnectSlabInput.BoundaryLayersName) && slabModel != null && slabModel != boundaryModel) {
                    validationMessages.Add("Cannot extend to boundary elements from a different model");
                    parameterValidations[ConnectSlabInput.BoundaryLayersName] = new ParameterValidation(false, validationMessages.Last());
                }

                // Getting here without a slab error means slabModel is non-null, so its tables can
                // be fetched for the slab type filter.
                if (!parameterValidations.ContainsKey(ConnectSlabInput.PointOnSlabLayerName)) {
                    // Check that the selected slab layer is valid
                    if (!SlabTypeFilter(slabLayer, await slabModel.GetDeclarationTable(), await slabModel.GetRelationTable(), scopeFilters.GetScopeFilter(slabModel))) {
                        validationMessages.Add("No valid slab layer");
                        parameterValidations[ConnectSlabInput.PointOnSlabLayerName] = new ParameterValidation(false, validationMessages.Last());
                    }
                }

                // The orientation check runs only once the type filter has passed, so each slab
                // problem produces a single message.
                if (!parameterValidations.ContainsKey(ConnectSlabInput.PointOnSlabLayerName)) {
                    if (await SharedHeuristics.GetOrientation(slabLayer, slabModel, scopeFilters.GetScopeFilter(slabModel)) != SharedHeuristics.Orientation.Horizontal) {
                        validationMessages.Add("The slab layer should be near horizontal");
                        parameterValidations[ConnectSlabInput.PointOnSlabLayerName] = new ParameterValidation(false, validationMessages.Last());
                    }
                }

                // Check that all boundary layers are valid
                if (!parameterValidations.ContainsKey(ConnectSlabInput.BoundaryLayersName)) {
                    // Boundary tables are loaded only after the boundary model has passed the
                    // checks above.
                    var decTab = await boundaryModel.GetDeclarationTable();
                    var relations = await boundaryModel.GetRelationTable();
                    var scopeFilter = scopeFilters.GetScopeFilter(boundaryModel);

                    // Each failing boundary layer adds its own message. The per-parameter entry is
                    // overwritten, so it keeps the message of the last failing layer.
                    foreach (var prod in boundaryLayers) {
                        if (!BoundaryTypeFilter(prod, decTab, relations, scopeFilter)) {
                            validationMessages.Add("All boundary layers should be wall layers");
                            parameterValidations[ConnectSlabInput.BoundaryLayersName] = new ParameterValidation(false, validationMessages.Last());
                        } else if (await SharedHeuristics.GetOrientation(prod, boundaryModel, scopeFilter) != SharedHeuristics.Orientation.Vertical) {
                            validationMessages.Add("All boundary layers should be near vertical");
                            parameterValidations[ConnectSlabInput.BoundaryLayersName] = new ParameterValidation(false, validationMessages.Last());
                        }
                    }
                }

                // All messages are joined with newlines into one summary, next to the
                // per-parameter results.
                if (!validationMessages.IsNullOrEmpty()) return new ProcedureValidation(input, false, string.Join("\n", validationMessages), parameterValidations);
                return new ProcedureValidation(input, true, "");
            }

            public override bool CanGeneratePreview => true;

            public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput, Func<Task<bool>> isCanceledWithYield, ScopeFilters scopeFilters, HashSet<GeometryTable.FullSubentPath> requestedMapping = null) {
                var input = procedureInput as ConnectSlabInput;
                var (slabLayer, slabModel) = await GetSlabLayer(input);
                var (boundaryLayers, boundaryModel) = await GetBoundaryLayers(input);
                // Without a valid slab product or a hit point there is nothing to extend, so an
                // empty preview is returned.
                if (!slabLayer.IsValid) return ProcedurePreview.CreateEmpty();
                if (!input.PointOnSlabLayer.HasValue) return ProcedurePreview.CreateEmpty();

                var model = slabModel;
                var geomTable = await model.GetGeometry();
                var declarations = await model.GetDeclarationTable();
                var relations = await model.GetRelationTable();
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                // Combines a scale of 1/OneMeter with the geometry table's global translation to
                // map preview geometry into display space. For example, OneMeter = 1000 gives a
                // scale factor of 0.001.
                Transformation toVis = Conversion.ToTransformation(TransformCreator.Scale(1 / geomTable.OneMeter).ConcatenateAfter(TransformCreator.Translation(geomTable.GlobalTranslation)));

                Parts slabParts = Parts.Create(new Part(slabModel, slabLayer));

                // We can only generate if the model is the same and the boundary layers exist
                if (slabModel != boundaryModel || boundaryLayers.IsNullOrEmpty()) {
                    return await CreateDefaultProcedurePreview();
                }

                // We can only generate if all the boundary layers are walls
                foreach (var prod in boundaryLayers) {
                    if (!BoundaryTypeFilter(prod, declarations, relations, scopeFilter) || await SharedHeuristics.GetOrientation(prod, boundaryModel, scopeFilter) != SharedHeuristics.Orientation.Vertical) {
                        return await CreateDefaultProcedurePreview();
                    }
                }

                try {
                    var operation = new SlabToWallsConnectOperator(model);
                    // The boundary tolerance is derived from the thinnest boundary layer.
                    // Execution uses the same options, so the preview matches the real result.
                    var boundaryTol = GetBoundaryTol(await GetMinimalBoundaryThickness(boundaryLayers, model, scopeFilter), geomTable.OneMeter);
                    var options = new SlabToWallsConnectOperator.Opts(null, boundaryTol);
                    // Returns the extended slab as a brep along with an error value. Only the brep
                    // is used here, and an empty brep falls back to the default preview.
                    var (brep, error) = await operation.GetPreviewSlabBrep(slabLayer, await GetStartPoint(slabLayer, input.PointOnSlabLayer.Value, model, scopeFilter), boundaryLayers, options, scopeFilter, isCanceledWithYield);
                    if (brep.IsEmpty()) return await CreateDefaultProcedurePreview();
                    // The preview brep is tinted with the hover color and attached to the slab
                    // product with the display transformation.
                    brep.AddColor(Color.ObteviaHoverBlue.AsInt);
                    var brepCollection = new PreviewBrepCollection(new[] { brep }, slabLayer, toVis);

                    // Cancellation is checked after the heavy computation. A canceled run returns
                    // an empty preview flagged as canceled.
                    if (await isCanceledWithYield()) {
                        return ProcedurePreview.CreateEmpty(true);
                    }

                    return new ProcedurePreview(new[] { brepCollection }, Parts.Empty, Transformation.Identity, slabParts);
                } catch {
                    return await CreateDefaultProcedurePreview();
                }
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield) {
                var input = procedureInput as ConnectSlabInput;

                ErrorCollection errors = new ErrorCollection(Name);
                Exception exception = null;

                var (slabLayer, slabModel) = await GetSlabLayer(input);
                var (boundaryLayers, boundaryModel) = await GetBoundaryLayers(input);

                // Editability is checked first, and any error it records is returned without
                // further work.
                if (!ProcedureImplementationUtilities.CheckEditableModel(slabModel, errors)) {
                    return new ProcedureExecutionResult("", "", "", errors);
                }

                // The slab product must be valid, boundary layers must be present, and both must
                // share a model. Otherwise execution stops with a single error.
                if (!slabLayer.IsValid || boundaryLayers.IsNullOrEmpty() || slabModel != boundaryModel) {
                    errors.AddError(new CalculationError(QLogLevel.Error, "Invalid input for ConnectSlabProcedure"));
                    return new ProcedureExecutionResult("", "", "", errors);
                }

                var model = slabModel;
                var isCanceled = false;

                try {
                    var context = model;
                    var geomTable = await context.GetGeometry();

                    var scopeFilter = scopeFilters.GetScopeFilter(slabModel);
                    // The tolerance is computed exactly as in the preview, from the minimal
                    // boundary thickness and OneMeter.
                    var minimalBoundaryThickness = await GetMinimalBoundaryThickness(boundaryLayers, model, scopeFilter);

                    var connectOperation = new SlabToWallsConnectOperator(context);
                    var options = new SlabToWallsConnectOperator.Opts(null, GetBoundaryTol(minimalBoundaryThickness, geomTable.OneMeter));

                    // Connects the slab to the boundaries starting from the picked point. Errors
                    // and cancellation are passed through to the operator.
                    await connectOperation.Connect(slabLayer, await GetStartPoint(slabLayer, input.PointOnSlabLayer.Value, model, scopeFilter), boundaryLayers, options, scopeFilter, errors, isCanceledWithYield);
                    // After connecting, brep memory is released if the model's geometry is already
                    // ready.
                    if (model.TryGetReadyGeometry(out var gt)) gt.FreeBrepMemory();
                } catch (Exception e) {
                    exception = e;
                }

                if (await isCanceledWithYield()) {
                    isCanceled = true;
                }

                // The result is reported under the "slabs" label, and any caught exception is
                // attached.
                return new ProcedureExecutionResult(Localization.ProceduresConnectedLayers ?? "", "slabs", "", errors, exception == null ? null : new Exception[] { exception }, isCanceled);
            }

            /// <summary>
            /// Derives the slab layer from the hit point. Without a point it returns QGuid.Empty
            /// and a null model, which callers treat as an invalid slab.
            /// </summary>
            private static async Task<(QGuid, Model)> GetSlabLayer(ConnectSlabInput input) {
                if (!input.PointOnSlabLayer.HasValue) {
                    return (QGuid.Empty, null);
                }

                var fsp = input.PointOnSlabLayer.Value.Path;

                // The product id comes from the hit's instance path, and the model is resolved
                // from the same path.
                return (fsp.InstancePath.ProductGuid, ProcedureUtilities.ModelFromFSP(fsp));
            }
        }
    }
}
