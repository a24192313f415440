/*
 * Implements three model-editing procedures: adding a material layer to a product picked by a
 * point, adding property values to products, and aligning selected faces to a target face. Each
 * follows the same two steps: ValidateImplementation checks the session mode and the input and
 * returns per-parameter messages, and ExecuteImplementation then relies on that input, skips
 * read-only models, gathers errors and caught exceptions, and returns an action text, an IFC type
 * text and a cancel flag. The add-layer procedure also offers static helpers that filter a
 * selection and explain exclusions, both based on LayerAddingHelper's evaluation of top-level
 * products.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.Procs;
using OblaVio.MathUtilities;
using OblaVio.BrepVariants;

namespace Obtevia
{
    public static partial class Procs
    {

        /// <summary>
        /// Adds a layer of a chosen material and thickness to the product under PointOnProduct; the
        /// static helpers let callers filter and explain a selection before the procedure runs.
        /// </summary>
        internal class AddLayerProcedure : Procedure
        {
            public AddLayerProcedure() : base(Localization.ProceduresAddLayer)
            {

            }

            /// <summary>
            /// Works per model: each input part is lifted to its complete top-level product, and
            /// every product that LayerAddingHelper accepts contributes all of its leaf products.
            /// The result can therefore hold parts that were not in inputParts, and an input part
            /// drops out when its top-level product is rejected.
            /// </summary>
            public static async Task<Parts> CanAddLayerTo(Parts inputParts, ScopeFilters scopeFilters)
            {
                var filteredParts = new List<Part>();
                foreach (var (model, parts) in inputParts.SplitPerModel())
                {
                    var declarations = await model.GetDeclarationTable();
                    var relations = await model.GetRelationTable();
                    var scopeFilter = scopeFilters.GetScopeFilter(model);
                    var containingProducts = CalculationBasis.CalculationUtilities.GetCompleteTopLevelProducts(parts, declarations, relations, scopeFilter).ToArray();
                    foreach (var product in containingProducts)
                    {
                        if (await LayerAddingHelper.CanAddLayer(product, model, scopeFilter))
                        {
                            filteredParts.AddRange(CalculationBasis.CalculationUtilities.GetLeafProducts(product, relations, scopeFilter).Select(g => new Part(model, g)));
                        }
                    }
                }

                return Parts.Create(filteredParts);
            }

            /// <summary>
            /// Returns the reason for the first top-level product that has one. A needed split is
            /// checked before the layer-type result, so a product that needs a split reports only
            /// that. Returns an empty string when no product gives a reason.
            /// </summary>
            public static async Task<string> ExplainExclusion(Parts excludedParts, ScopeFilters scopeFilters)
            {
                foreach (var (model, guids) in excludedParts.SplitPerModel())
                {
                    var declarations = await model.GetDeclarationTable();
                    var relations = await model.GetRelationTable();
                    var scopeFilter = scopeFilters.GetScopeFilter(model);
                    var containingProducts = CalculationBasis.CalculationUtilities.GetCompleteTopLevelProducts(guids, declarations, relations, scopeFilter);
                    foreach (var product in containingProducts)
                    {
                        var (checkLayer, needsSplit) = await LayerAddingHelper.EvaluateProduct(product, model);
                        if (needsSplit) return Localization.ProceduresAddLayerNeedsSplit;
                        if (checkLayer)
                        {
                            // Window and door products get their own message; any other product
                            // that fails the layer check gets the generic type message.
                            if (TypesUtilities.IsWindowOrDoor(declarations, product))
                            {
                                return Localization.ProceduresAddLayerWindowDoor;
                            }
                            else
                            {
                                return Localization.ProceduresAddLayerType;
                            }
                        }
                    }

                }
                return "";
            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input becomes an empty AddLayerInput, so every parameter check below
                // fails and the caller still gets a message for each parameter.
                procedureInput ??= new AddLayerInput();

                var input = procedureInput as AddLayerInput;
                // A session outside edit mode is rejected before any parameter is checked.
                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }
                var parameterValidations = new Dictionary<string, ParameterValidation>();
                var validationMessages = new List<string>();
                // Fails on a null thickness and on a value that DoubleCompare.Positive, with a
                // tolerance of 1e-5, does not accept, for example 0 or -2.
                if (!input.Thickness.HasValue || !DoubleCompare.Positive(input.Thickness.Value, 1e-5))
                {
                    validationMessages.Add(Localization.ProceduresAddLayerMinimalThickness);
                    // Each failure adds its message to the combined list and the same text to the
                    // entry for its parameter, so the caller can match it to that parameter.
                    parameterValidations[AddLayerInput.ThicknessName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (!input.MinimalOpeningSize.HasValue)
                {
                    validationMessages.Add("No opening size set");
                    parameterValidations[AddLayerInput.MinimalOpeningName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (input.Material == null)
                {
                    validationMessages.Add(Localization.NoMaterialSet);
                    parameterValidations[AddLayerInput.MaterialName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (!input.PointOnProduct.HasValue)
                {
                    validationMessages.Add(Localization.NoPointOnProduct);
                    parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                }
                else
                {
                    // Only the path's model and product guid are used; when no model is found the
                    // product comes back as QGuid.Empty with a null model.
                    var (product, model) = await GetProductAndModel(input.PointOnProduct.Value.Path);
                    if (!product.IsValid)
                    {
                        validationMessages.Add(Localization.NoProductFound);
                        parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                    }
                    else if (!ProcedureImplementationUtilities.CheckEditableModel(model))
                    {
                        validationMessages.Add(Localization.ReadOnlyModel);
                        parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                    }
                    else
                    {
                        // Same order as ExplainExclusion: a needed split wins over the layer-type
                        // result, and at most one message is recorded for PointOnProduct.
                        var (checkLayer, needsSplit) = await LayerAddingHelper.EvaluateProduct(product, model);
                        if (needsSplit)
                        {
                            validationMessages.Add(Localization.ProceduresAddLayerNeedsSplit);
                            parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                        }
                        else if (checkLayer)
                        {
                            if (TypesUtilities.IsWindowOrDoor(await model.GetDeclarationTable(), product))
                            {
                                validationMessages.Add(Localization.ProceduresAddLayerWindowDoor);
                                parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                            }
                            else
                            {
                                validationMessages.Add(Localization.ProceduresAddLayerType);
                                parameterValidations[AddLayerInput.PointOnProductName] = new ParameterValidation(false, validationMessages.Last());
                            }
                        }
                    }
                }

                // Valid only when nothing was recorded; otherwise the messages are joined with
                // newlines, so a missing thickness and a missing material give two lines.
                if (validationMessages.IsNullOrEmpty())
                {
                    return new ProcedureValidation(input, true, "");
                }
                return new ProcedureValidation(input, false, string.Join("\n", validationMessages), parameterValidations);
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // Relies on a passed validation: PointOnProduct, Thickness, MinimalOpeningSize and
                // Material are used without null checks.
                var input = procedureInput as AddLayerInput;
                var errors = new ErrorCollection(Name);
                var exceptions = new List<Exception>();

                var (product, model) = await GetProductAndModel(input.PointOnProduct.Value.Path);
                if (!product.IsValid)
                {
                    errors.AddError(new CalculationError(QLogLevel.Error, "No product found based on HitWithPath",
                        null, input.PointOnProduct.Value.Path.InstancePath.ProductGuid));
                    return new ProcedureExecutionResult("", "", "", errors, exceptions);
                }

                // Uses the overload that takes errors, unlike validation, so the read-only case is
                // handed the error collection that goes into the result.
                if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                {
                    return new ProcedureExecutionResult("", "", "", errors, exceptions);
                }

                var isCanceled = false;

                try
                {
                    var geomTable = await model.GetGeometry();
                    var materialTable = await model.GetMaterials();
                    var spatialTree = await model.GetSpatialTree();
                    var scopeFilter = scopeFilters.GetScopeFilter(model);

                    var layerAdder = new LayerAddingHelper(model);
                    // The chosen material is copied into this model's material table, and the
                    // layer uses that copy.
                    var newMaterial = input.Material.AddCopyTo(materialTable);
                    // The tolerance is a thousandth of the model's meter: with OneMeter at 1000,
                    // as in a millimetre model, it is 1 unit, i.e. one millimetre.
                    await layerAdder.AddLayer(input.PointOnProduct.Value,
                        new LayerOpts(newMaterial, input.Thickness.Value, input.MinimalOpeningSize.Value),
                        geomTable.OneMeter * 1e-3, scopeFilter, errors, isCanceledWithYield);

                    // Free breps in current model.
                    if (model.TryGetReadyGeometry(out var updatedGeomTable))
                    {
                        updatedGeomTable.FreeBrepMemory();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are collected for the result instead of rethrown, so the summary
                    // below is still built.
                    exceptions.Add(e);
                }

                // Checked after the work, besides the callback handed to AddLayer, only to flag
                // the result as canceled.
                if (await isCanceledWithYield())
                {
                    isCanceled = true;
                }

                // Runs even after a caught exception; the type text is the cleaned IFC class name
                // of the product the layer was added to.
                var declarationTable = await model.GetDeclarationTable();
                var actionText = Localization.Added + " " + input.Material.Name;
                var typeText = IfcQueryUtils.CleanUpCategoryName(declarationTable.Get(product).AsIfcObjectDefinitionEnum.ToString());
                return new ProcedureExecutionResult(actionText, typeText, "", errors, exceptions, isCanceled);
            }

            /// <summary>
            /// Resolves the model from the path and pairs it with the path's product guid; it
            /// awaits nothing and completes synchronously.
            /// </summary>
            static async Task<(QGuid product, Model model)> GetProductAndModel(GeometryTable.FullSubentPath path)
            {
                var model = ProcedureUtilities.ModelFromFSP(path);
                if (model == null)
                {
                    return (QGuid.Empty, null);
                }
                return (path.ProductGuid, model);
            }
        }

        /// <summary>
        /// Sets new property values on products across models, one modification batch per model and
        /// property.
        /// </summary>
        class AddPropertyProcedure : Procedure
        {
            public AddPropertyProcedure() : base(Localization.AddProperty)
            {

            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input becomes an empty AddPropertyInput, which fails the empty-list
                // check.
                procedureInput ??= new AddPropertyInput();

                var input = procedureInput as AddPropertyInput;
                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, "Model is not editable");
                }

                // Only emptiness is checked here; whether each model is editable is checked at
                // execution.
                if (input.Properties.IsNullOrEmpty())
                {
                    return new ProcedureValidation(input, false, "No model ids selected");
                }
                return new ProcedureValidation(input, true, "");

            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                var input = procedureInput as AddPropertyInput;
                var errors = new ErrorCollection(Name);
                var exceptions = new List<Exception>();

                var isCanceled = false;

                // Collects every product touched, per model and across all properties, for the
                // type text at the end.
                var productPerModel = new Dictionary<Model, HashSet<QGuid>>();
                try
                {
                    // One try covers the whole loop, so an exception stops all later properties
                    // and models, while modifications already applied stay in place.
                    foreach (var (path, newVal, productsPerModelReferences) in input.Properties)
                    {
                        // Groups the property's product references by model, so each model gets
                        // one modification batch for this property.
                        foreach (var (model, productsPerModel) in productsPerModelReferences.GroupBy(pRef => pRef.Model).Select(grp => (grp.Key, grp.Select(i => i.ProductId).ToList())).ToList())
                        {
                            // A read-only model is skipped for this property, and its products are
                            // not added to the type set.
                            if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                            {
                                continue; // Don't execute on the Readonly-Model
                            }

                            // Products are recorded before the modification is applied, so a model
                            // that throws while changing still counts in the type text.
                            if (productPerModel.TryGetValue(model, out var productList))
                            {
                                productList.UnionWith(productsPerModel.ToHashSet());
                            }
                            else
                            {
                                productPerModel.Add(model, productsPerModel.ToHashSet());
                            }

                            // A fresh modification set per model and property: every product gets
                            // the addition, then the batch is applied once.
                            var modifications = await ModelModifications.StartFrom(model);
                            foreach (var product_g in productsPerModel)
                            {
                                PropertyHelper.ModifyProperty(path, newVal, modifications, product_g, ModificationEnum.Addition);
                            }

                            await model.ApplyModification(modifications);
                        }

                        // Checked after each property, not between models, so a property in
                        // progress finishes for all its models before a cancel takes effect.
                        if (await isCanceledWithYield())
                        {
                            isCanceled = true;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }

                var actionText = Localization.Added ?? "";

                // We can't test every property seperately, so we can parse all types at the end
                var typeText = await IfcQueryUtils.GetTypes(productPerModel);

                return new ProcedureExecutionResult(actionText, typeText, "", errors, exceptions, isCanceled);
            }
        }

        /// <summary>
        /// Moves selected faces onto the surface of one target face, which may lie in another
        /// model.
        /// </summary>
        class AlignFacesProcedure : Procedure
        {
            public AlignFacesProcedure() : base(Localization.ProceduresAlignFaces)
            {

            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input, or one of another type, becomes an empty AlignFacesInput, which
                // fails both face checks.
                var input = procedureInput as AlignFacesInput;
                input ??= new AlignFacesInput();

                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }

                // Stays null while everything is valid, so a non-null dictionary alone marks a
                // failure.
                Dictionary<string, ParameterValidation> parameterValidations = null;
                // An empty list and a list with any non-face subentity both fail with the same
                // message.
                if (input.SourceFaces.IsNullOrEmpty())
                {
                    parameterValidations ??= new Dictionary<string, ParameterValidation>();
                    parameterValidations.Add(AlignFacesInput.SourceFacesName, new ParameterValidation(false, Localization.NoPartsSelected));
                }
                else if (input.SourceFaces.Any(fsp => fsp.SubentId.Type != GeometryTable.SubentId.EType.Face))
                {
                    parameterValidations ??= new Dictionary<string, ParameterValidation>();
                    parameterValidations.Add(AlignFacesInput.SourceFacesName, new ParameterValidation(false, Localization.NoPartsSelected));
                }

                // A missing target and a non-face target fail alike; source and target can both
                // fail, giving two entries under one overall message.
                if (!input.TargetFace.HasValue || input.TargetFace.Value.SubentId.Type != GeometryTable.SubentId.EType.Face)
                {
                    parameterValidations ??= new Dictionary<string, ParameterValidation>();
                    parameterValidations.Add(AlignFacesInput.TargetFaceName, new ParameterValidation(false, Localization.NoPartsSelected));
                }

                if (parameterValidations != null)
                {
                    return new ProcedureValidation(input, false, Localization.NoPartsSelected, parameterValidations);
                }

                return new ProcedureValidation(input, true, "");
            }


            /// <summary>
            /// The target face's surface in its brep's own coordinates, with the transform that
            /// takes it to world coordinates.
            /// </summary>
            struct TargetSurface
            {
                public Teltazo.SolidsSharp.Surface.IwSurface Surface;
                public OblaVio.Transformations.TransformSRT TransformToWorld;
            }

            /// <summary>
            /// Returns null when the instance path does not end in a brep or the subentity is not a
            /// face; otherwise SubentId.Id is used as an index into the brep's face list.
            /// </summary>
            static async Task<TargetSurface?> ExtractTarget(GeometryTable.FullSubentPath target)
            {
                var ip = target.InstancePath;
                if (!(ip.Leaf() is GeometryTable.BrepGeometry))
                {
                    return null;
                }
                if (target.SubentId.Type != GeometryTable.SubentId.EType.Face)
                {
                    return null;
                }
                var labeled = await ip.GetBrep();
                var face = labeled.Brep.GetFaces()[target.SubentId.Id];
                var surf = face.GetSurface(true);
                // Combines the brep's own transformation with the model-to-global transform, so
                // the surface can later be taken to world coordinates and then into any other
                // model.
                var toWorld = ip.GeometryTable.GetModelToGlobalTransform().ConcatenateAfter(labeled.Transformation);
                return new TargetSurface { Surface = surf, TransformToWorld = toWorld };
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // Direct cast: unlike validation, a wrong input type throws here, and TargetFace
                // is used without a null check.
                var input = (AlignFacesInput)procedureInput;

                var errors = new ErrorCollection(Name);
                var exceptions = new List<Exception>();


                var target = await ExtractTarget(input.TargetFace.Value);
                if (!target.HasValue)
                {
                    errors.AddError(new CalculationError(QLogLevel.Error,
                        "Invalid input", null));
                    return new ProcedureExecutionResult("", "", "", errors, exceptions);
                }

                // Sources are grouped by geometry table, one group per model, and each group has
                // its own try, so a failure in one model leaves the others running.
                var groups = input.SourceFaces.GroupBy(fsp => fsp.InstancePath.GeometryTable);
                var isCanceled = false;

                var types = new HashSet<MicroIfc.IfcObjectDefinitionEnum>();

                foreach (var group in groups)
                {
                    try
                    {
                        var model = ProcedureUtilities.ModelFromGeometryTable(group.Key);
                        if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        {
                            continue; // Don't execute on the Readonly-Model
                        }

                        await ExecuteForModel(model, group, target.Value, errors);

                        var decls = await model.GetDeclarationTable();
                        foreach (var fsp in group.ToList())
                        {
                            types.Add(decls.Get(fsp.ProductGuid).AsIfcObjectDefinitionEnum);
                        }
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }

                    // Checked after each model group, so groups already done keep their changes.
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }

                var typeText = "";
                // A type name is reported only when all aligned products share one IFC type: faces
                // on two walls name that type, while a wall and a slab give empty text.
                if (types.Count() != 1)
                {
                    typeText = "";
                }
                else
                {
                    typeText = IfcQueryUtils.CleanUpCategoryName(types.First().ToString());
                }

                var actionText = Localization.ProceduresAlignedFaced ?? "";
                return new ProcedureExecutionResult(actionText, typeText, "", errors, exceptions, isCanceled);
            }

            /// <summary>
            /// Composes the target's world transform with this model's global-to-model transform
            /// once, then for each brep adds the inverse of the brep's transformation, so the
            /// target surface ends up in that brep's local coordinates before its faces are moved.
            /// </summary>
            static async Task ExecuteForModel(Model model, IEnumerable<GeometryTable.FullSubentPath> sources, TargetSurface target, ErrorCollection errors)
            {
                var geom = await model.GetGeometry();
                var surfaceTransfToEditingModel = geom.GetGlobalToModelTransform().ConcatenateAfter(target.TransformToWorld);
                await DirectGeometryChange.ExecuteFaceOperation(sources, async (brep, faceIndices, brepTransf, instancePath) =>
                {
                    var transf = surfaceTransfToEditingModel.ConcatenateBefore(brepTransf.Invert());
                    var targetSurface = transf.GetTransformedSurface(target.Surface);
                    // Every selected face of the brep gets the same target surface, and the
                    // SetSurf result is what ExecuteFaceOperation receives.
                    var specifications = faceIndices.ToDictionary(i => i, i => targetSurface);
                    return OblaVio.LocalOperations.SetSurface.SetSurf(brep, specifications, OblaVio.LocalOperations.MoveType.Mixed);
                }, model, errors);
            }
        }

    }

}
