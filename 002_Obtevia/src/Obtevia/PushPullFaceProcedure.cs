/*
 * Defines editing procedures in the Procs class, each paired with a ProcedureInput subclass that
 * stores its parameters under named keys. Validation checks that the session is in Edit mode and
 * that the required parameters are present. Execution groups the selection by model or geometry
 * table and skips models that fail CheckEditableModel. It applies the change per group and records
 * exceptions without stopping. It checks for cancellation after each group, then builds a
 * ProcedureExecutionResult from an effect text and the product types. The push-pull procedure
 * keeps face state between inputs; the remove-property procedure shows only validation.
 */
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using static OblaVio.BrepVariants.Brep;

#nullable enable


namespace Obtevia
{
    public static partial class Procs
    {
        #region Types
        private partial class PushPullFaceProcedure : Procedure
        {
            /// <summary>
            /// Immutable snapshot of the face being pushed or pulled: its path, the part resolved
            /// from it, and the brep fetched when the state was set. It is held as a nullable so
            /// that null means no usable face.
            /// </summary>
            private readonly struct State
            {
                public readonly GeometryTable.FullSubentPath FaceFSP;
                public readonly LabeledBrep BaseBrep;
                public readonly Part Part;

                public State(GeometryTable.FullSubentPath fsp, Part part, LabeledBrep lbrep)
                {
                    FaceFSP = fsp;
                    BaseBrep = lbrep;
                    Part = part;
                }
            }

            /// <summary>
            /// Returns true only when state exists, the input carries both a face path and an
            /// offset, and the path equals the stored one. An input that changes only the offset on
            /// the same face therefore keeps the stored part and brep.
            /// </summary>
            private bool KeepState(PushPullInput input)
            {
                if(!_state.HasValue || !input.FacePath.HasValue || !input.SignedOffset.HasValue)
                    return false;
                // The offset is not compared, only the face path, so the offset value never
                // invalidates the state by itself.
                if (input.FacePath.Value.Equals(_state.Value.FaceFSP))
                    return true;
                else return false;
            }

            /// <summary>
            /// Drops the cached face so the next SetState starts from nothing.
            /// </summary>
            private void ResetState()
            {
                _state = null;
            }

            /// <summary>
            /// Rebuilds state from the input, or clears it when there is no face path or offset,
            /// the instance path is null, or the subentity is not a face. The previous state stays
            /// in place until the awaited brep fetch completes and the new State is assigned.
            /// </summary>
            private async Task SetState(PushPullInput input)
            {
                if(!input.FacePath.HasValue || !input.SignedOffset.HasValue || input.FacePath.Value.InstancePath == null || input.FacePath.Value.SubentId.Type != GeometryTable.SubentId.EType.Face)
                {
                    _state = null;
                    return;
                }
                var fsp = input.FacePath.Value;
                // A face whose part cannot be resolved clears the state instead of keeping a brep
                // with no owning part.
                var part = ProcedureUtilities.PartFromFSP(fsp);
                if (!part.HasValue)
                {
                    _state = null; return;
                }
                // The brep is taken from the face's instance, not the face, so State holds the
                // whole body the face belongs to.
                var brep = await fsp.InstancePath.GetBrep();
                _state = new State(fsp, part.Value, brep);
            }
        }
        /// <summary>
        /// Parameters for reclassification: the products to change, the target IFC class, and an
        /// optional predefined type. Unset struct parameters read back as ObjectId.Null and
        /// StringProperty.NoValue rather than throwing.
        /// </summary>
        public class ReclassifyInput : ProcedureInput
        {
            /// <summary>
            /// Name and type pairs that the ProcedureInput base uses to describe this input; the
            /// names are compile-time constants, so using them before their declarations is fine.
            /// </summary>
            private readonly static List<(string, Type)> _inputTypes = new List<(string, Type)>
            {
                (ModelProductsName, typeof(List<ProductPredicates.ModelProductReference>)),
                (IfcClassificationName, typeof(MicroIfc.ObjectId)),
                (PredefinedTypeName, typeof(MicroIfc.PropertyTable.StringProperty))
            };
            public const string ModelProductsName = "ModelProducts";
            public const string IfcClassificationName = "IfcClassification";
            public const string PredefinedTypeName = "PredefinedType";
            public List<ProductPredicates.ModelProductReference>? ModelProducts { get => GetObject<List<ProductPredicates.ModelProductReference>>(ModelProductsName); set => Set(ModelProductsName, value, ModifiedBy.Procedure); }
            /// <summary>
            /// The Null fallback lets validation test IsNull instead of checking for a missing
            /// value.
            /// </summary>
            public MicroIfc.ObjectId Classification { get => GetStruct<MicroIfc.ObjectId>(IfcClassificationName) ?? MicroIfc.ObjectId.Null; set => Set(IfcClassificationName, value, ModifiedBy.Procedure); }
            public MicroIfc.PropertyTable.StringProperty PredefinedType { get => GetStruct<MicroIfc.PropertyTable.StringProperty>(PredefinedTypeName) ?? MicroIfc.PropertyTable.StringProperty.NoValue; set => Set(PredefinedTypeName, value, ModifiedBy.Procedure); }

            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty()
            {
                return new ReclassifyInput();
            }

        }
        private class ReclassifyProcedure : Procedure
        {
            public ReclassifyProcedure() : base(Localization.ProceduresReclassify)
            {
            }

            /// <summary>
            /// Any input that is not a ReclassifyInput is replaced by an empty one, which then
            /// fails the product check. Checks run in order: read-only session, empty product list,
            /// then missing classification, and the first failure is returned.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                if (procedureInput is not ReclassifyInput input)
                    input = new ReclassifyInput();
                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }
                if (input.ModelProducts == null || !input.ModelProducts.Any())
                    return new ProcedureValidation(input, false, "No parts selected");
                if (input.Classification.IsNull)
                {
                    return new ProcedureValidation(input, false, "No classification selected");
                }
                return new ProcedureValidation(input);
            }

            /// <summary>
            /// Relies on validation having passed, so the input is a ReclassifyInput with products
            /// set. The session mode is checked again because it can change between validation and
            /// execution.
            /// </summary>
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                var input = procedureInput as ReclassifyInput;
                HashSet<Part> affectedParts = new();
                HashSet<string> successMessages = new();
                ErrorCollection errors = new ErrorCollection(Name);
                List<Exception> exceptions = new List<Exception>();
                if (Session.Mode != SessionMode.Edit)
                {
                    errors.AddError(new CalculationError(QLogLevel.Error, Localization.ReadOnlySession, Localization.ReadOnlySession));
                    return new ProcedureExecutionResult(string.Empty, string.Empty, string.Empty, errors, null, false);
                }

                bool isCanceled = false;
                // Groups references by model into sets of product ids. For example, (A,g1),
                // (A,g2), (A,g1) and (B,g3) become A → {g1,g2} and B → {g3}, so a duplicate
                // reference is classified once.
                var guidsPerModel = input.ModelProducts.GroupBy(modelId => modelId.Model).ToDictionary(group => group.Key, group => group.Select(r => r.ProductId).ToHashSet());
                foreach (var (model, guids) in guidsPerModel)
                {
                    // Models that are not editable are skipped and processing moves to the next
                    // one; the check is handed the error collection.
                    if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        continue;
                    try
                    {
                        var relations = await model.GetRelationTable();
                        var scopeFilter = scopeFilters.GetScopeFilter(model);
                        await ReclassifyHelper.Classify(guids, input.Classification, input.PredefinedType, model);
                        // Only ids that are valid and have no error recorded after classifying
                        // count as assigned. These are then expanded to leaf products within the
                        // model's scope filter to form the affected parts.
                        var assignedGuids = guids.Where(guid => guid.IsValid && !errors.HasErrorsFor(guid));
                        affectedParts.UnionWith(CalculationUtilities.GetLeafProducts(assignedGuids, relations, scopeFilter).Select(id => new Part(model, id)));
                        // affectedParts accumulates across models, so once any model has produced
                        // parts, the success message is added again for every later model; the
                        // HashSet keeps a single copy.
                        if (affectedParts.Any())
                            successMessages.Add(Localization.ProceduresReclassifyHelpToolTipSucceeded);
                    }
                    catch (Exception e)
                    {
                        // A failure in one model is kept with the others, and the loop continues
                        // with the remaining models.
                        exceptions.Add(e);
                    }
                    // Cancellation is polled after each model, including one that failed, and a
                    // cancel still produces a result for the work done so far.
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }
                // The effect text is the localized prefix plus the cleaned-up enum name of the
                // chosen IFC class.
                var effect = Localization.ClassifiedAs + " " + IfcQueryUtils.CleanUpCategoryName((input.Classification.AsIfcObjectDefinitionEnum).ToString());

                // Types are gathered for every requested id, including those in skipped models.
                var types = await IfcQueryUtils.GetTypes(guidsPerModel);
                return new ProcedureExecutionResult(effect, types, string.Join(", ", successMessages), errors, exceptions, isCanceled);
            }
        }
        /// <summary>
        /// Parameters for removing a classification code from products; ClassificationCode may be
        /// null because validation checks only the products.
        /// </summary>
        public class RemoveClassificationCodeInput : ProcedureInput
        {
            private readonly static List<(string, Type)> _inputTypes = new()
            {
                (ModelProductsName, typeof(List<ProductPredicates.ModelProductReference>)),
                (ClassificationCodeName, typeof(Library.ClassificationCode))
            };
            public const string ModelProductsName = "ModelProducts";
            public const string ClassificationCodeName = "ClassificationCode";
            public List<ProductPredicates.ModelProductReference>? ModelProducts { get => GetObject<List<ProductPredicates.ModelProductReference>>(ModelProductsName); set => Set(ModelProductsName, value, ModifiedBy.Procedure); }
            public Library.ClassificationCode? ClassificationCode { get => GetObject<Library.ClassificationCode>(ClassificationCodeName); set => Set(ClassificationCodeName, value, ModifiedBy.Procedure); }


            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty()
            {
                return new RemoveClassificationCodeInput();
            }
        }
        private class RemoveClassificationProcedure : Procedure
        {
            public RemoveClassificationProcedure() : base(Localization.ProceduresRemoveClassificationCode)
            {

            }


            /// <summary>
            /// A null input becomes an empty one, which fails the product check. A Mode other than
            /// Edit is reported before the selection is checked.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                if (procedureInput == null)
                    procedureInput = new RemoveClassificationCodeInput();
                //get type
                var input = procedureInput as RemoveClassificationCodeInput;

                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }
                if (input.ModelProducts == null || !input.ModelProducts.Any())
                    return new ProcedureValidation(input, false, "No parts selected");
                return new ProcedureValidation(input);
            }

            /// <summary>
            /// Follows the same per-model loop as reclassification, but builds no affected-part set
            /// and no success message.
            /// </summary>
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                var input = procedureInput as RemoveClassificationCodeInput;
                ErrorCollection errors = new ErrorCollection(Name);
                List<Exception> exceptions = new List<Exception>();
                if (Session.Mode != SessionMode.Edit)
                {
                    errors.AddError(new CalculationError(QLogLevel.Error, Localization.ReadOnlySession, Localization.ReadOnlySession));
                    return new ProcedureExecutionResult(string.Empty, string.Empty, string.Empty, errors, null, false);
                }
                // One set of product ids per model, so each model is edited in a single removal
                // call.
                var guidsPerModel = input.ModelProducts.GroupBy(modelId => modelId.Model).ToDictionary(group => group.Key, group => group.Select(r => r.ProductId).ToHashSet());
                bool isCanceled = false;
                foreach (var (model, guids) in guidsPerModel)
                {

                    if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        continue;
                    try
                    {
                        // The code is passed through exactly as given, including null.
                        await ClassificationHelper.RemoveClassification(guids, input.ClassificationCode, model);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }
                // The effect text is fixed and does not name the removed code.
                string effect = Localization.ProceduresRemovedClassification;
                var types = await IfcQueryUtils.GetTypes(guidsPerModel);
                return new ProcedureExecutionResult(effect, types, string.Empty, errors, exceptions, isCanceled);
            }
        }

        /// <summary>
        /// Parameters for deleting faces: full subentity paths, each of which must name a face.
        /// </summary>
        public class RemoveFacesInput : ProcedureInput
        {
            public const string FacesName = "Faces";
            public List<GeometryTable.FullSubentPath>? Faces
            {
                get => GetObject<List<GeometryTable.FullSubentPath>>(FacesName);
                set => Set(FacesName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Builds a new list on each read, unlike the other inputs, which share a static one.
            /// </summary>
            public override IReadOnlyList<(string, Type)> ParameterTypes => new List<(string, Type)>() {
                (FacesName, typeof(List<GeometryTable.FullSubentPath>))
            };

            protected override ProcedureInput GetEmpty()
            {
                return new RemoveFacesInput();
            }
        }
        private class RemoveFacesProcedure : Procedure
        {
            public RemoveFacesProcedure() : base(Localization.ProceduresRemoveFaces)
            {
            }

            /// <summary>
            /// Flags the Faces parameter when the list is null or empty, or when any path names a
            /// subentity other than a face. Both cases use the same message, and the dictionary is
            /// created only when a problem is found.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                if (procedureInput is not RemoveFacesInput input)
                    input = new RemoveFacesInput();
                if (Session.Mode != SessionMode.Edit)
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                Dictionary<string, ParameterValidation>? validations = null;
                if (input.Faces.IsNullOrEmpty())
                {
                    validations ??= new Dictionary<string, ParameterValidation>();
                    validations.Add(RemoveFacesInput.FacesName, new ParameterValidation(false, Localization.NoPartsSelected));
                }
                else if (input.Faces.Any(fsp => fsp.SubentId.Type != GeometryTable.SubentId.EType.Face))
                {
                    validations ??= new Dictionary<string, ParameterValidation>();
                    validations.Add(RemoveFacesInput.FacesName, new ParameterValidation(false, Localization.NoPartsSelected));
                }

                if (validations != null)
                    return new ProcedureValidation(input, false, Localization.NoPartsSelected, validations);

                return new ProcedureValidation(input);
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A direct cast, so an input of any other type throws InvalidCastException instead
                // of being replaced.
                var input = (RemoveFacesInput)procedureInput;
                ErrorCollection errors = new ErrorCollection(Name);
                List<Exception> exceptions = new List<Exception>();

                // Faces are grouped by the geometry table of their instance path, so each group
                // maps to one model and is handled in one face operation.
                IEnumerable<IGrouping<GeometryTable, GeometryTable.FullSubentPath>> grouppedInput = input.Faces.GroupBy(fsp => fsp.InstancePath.GeometryTable);
                bool isCanceled = false;
                foreach (var grp in grouppedInput)
                {
                    try
                    {
                        // The model lookup sits inside the try, so a lookup failure is recorded as
                        // an exception for that group only.
                        var model = ProcedureUtilities.ModelFromGeometryTable(grp.Key);
                        if (!ProcedureImplementationUtilities.CheckEditableModel(model!, errors))
                            continue;

                        // Removes every selected face of each brep in the group; the removal
                        // closes the gaps the faces leave.
                        await DirectGeometryChange.ExecuteFaceOperation(grp, async (brep, faceIndices, brepTransf, instancePath) =>
                        {
                            return FaceRemoval.RemoveFaces(brep, faceIndices, FaceRemovalType.All);
                        }, model!, errors, null);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }
                // The grouping is a deferred LINQ query, so it is evaluated again here, and
                // CheckEditableModel runs again for each group. Only products in editable models,
                // taken from the face paths' product guids, feed the type lookup.
                var guidsPerModel = grouppedInput.Where(grp => ProcedureImplementationUtilities.CheckEditableModel(ProcedureUtilities.ModelFromGeometryTable(grp.Key)!, errors)).
                                               ToDictionary(grp => ProcedureUtilities.ModelFromGeometryTable(grp.Key)!, grp => grp.Select(path => path.ProductGuid).ToHashSet());
                var effect = Localization.RemovedProperty;

                var types = await IfcQueryUtils.GetTypes(guidsPerModel);
                return new ProcedureExecutionResult(effect, types, "", errors, exceptions, isCanceled);
            }
        }
        /// <summary>
        /// Parameters for removing properties: the target products and the full paths of the
        /// properties to remove.
        /// </summary>
        public class RemovePropertyInput : ProcedureInput
        {
            private readonly static List<(string, Type)> _inputTypes = new()
            {
                (ModelProductsName, typeof(List<ProductPredicates.ModelProductReference>)),
                (PropertiesName, typeof(List<MicroIfc.FullPropertyPathId>))
            };
            public const string ModelProductsName = "ModelProducts";
            public const string PropertiesName = "Properties";
            public List<ProductPredicates.ModelProductReference>? ModelProducts { get => GetObject<List<ProductPredicates.ModelProductReference>>(ModelProductsName); set => Set(ModelProductsName, value, ModifiedBy.Procedure); }
            public List<MicroIfc.FullPropertyPathId>? Properties { get => GetObject<List<MicroIfc.FullPropertyPathId>>(PropertiesName); set => Set(PropertiesName, value, ModifiedBy.Procedure); }

            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty()
            {
                return new RemovePropertyInput();
            }
        }
        private partial class RemovePropertyProcedure : Procedure
        {
            public RemovePropertyProcedure() : base(Localization.RemoveProperty)
            {
            }

            /// <summary>
            /// A null input becomes an empty one. Validation then requires a non-empty Properties
            /// list but does not check ModelProducts.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                if (procedureInput == null)
                    procedureInput = new RemovePropertyInput();
                var input = procedureInput as RemovePropertyInput;
                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, "Model is not editable");
                }
                if (input.Properties.IsNullOrEmpty())
                    return new ProcedureValidation(input, false, "No model ids selected");
                return new ProcedureValidation(input);
            }
        }
        #endregion
    }
}
