/*
 * Defines the connect-to procedure's inputs and the procedure that connects each selected source
 * product to one target product. Input values are stored by name through the base class, and
 * ParameterTypes lists the names and types the procedure expects. Validation requires an edit
 * session, valid part types, one shared editable model for sources and target, and a chosen side.
 * Execution resolves the top-level products again and reports an error result rather than assuming
 * validation passed. It then runs LayersConnectionHelper with a T-connection for each source and
 * titles the result after the target's IFC class.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public class ConnectToInput : ProcedureInput
        {
            public const string SourcesInputName = "Sources";
            public const string TargetInputName = "Target";
            public const string ReversedSideName = "OppositeSide";

            public Parts? Sources
            {
                get => GetObject<Parts>(SourcesInputName);
                // Setters mark the value as modified by the procedure, for the base class's
                // bookkeeping.
                set => Set(SourcesInputName, value, ModifiedBy.Procedure);
            }

            public Parts? Target
            {
                get => GetObject<Parts>(TargetInputName);
                set => Set(TargetInputName, value, ModifiedBy.Procedure);
            }

            public ToggleInput? ReversedSide
            {
                get => GetStruct<ToggleInput>(ReversedSideName);
                set => Set(ReversedSideName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Name and type pairs exposed through ParameterTypes. The side toggle is declared
            /// nullable, which matches validation treating a missing side as an error.
            /// </summary>
            private static List<(string, System.Type)> _inputTypes = new List<(string, System.Type)> {
                    (ReversedSideName, typeof(ToggleInput?)),
                    (SourcesInputName, typeof(Parts)),
                    (TargetInputName, typeof(Parts))
                };
            public override IReadOnlyList<(string, System.Type)> ParameterTypes => _inputTypes;

            protected override ProcedureInput GetEmpty() => new ConnectToInput();
        }

        public class ConnectToProcedure : Procedure
        {
            public ConnectToProcedure()
                : base(Localization.ProceduresConnectTo)
            {
            }

            /// <summary>
            /// A null input is replaced by an empty ConnectToInput, so the checks below run and
            /// report each missing value.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(
                ProcedureInput? procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                procedureInput ??= new ConnectToInput();
                var input = procedureInput as ConnectToInput;

                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }

                Model? sourceModel, targetModel = null;

                var parameterValidations = new Dictionary<string, ParameterValidation>();

                // Sources validation
                if (!input.Sources.IsNullOrEmpty())
                {
                    // A type error is recorded, but the shared model is still computed.
                    // GetSharedModel yields null for parts that span several models.
                    if (await ConnectUtilities.CheckPartTypes(input.Sources!, scopeFilters) is false)
                    {
                        // The literal keys equal SourcesInputName, TargetInputName and
                        // ReversedSideName, which ties each message to its input.
                        parameterValidations["Sources"] = new ParameterValidation(false, Localization.ProceduresConnectFilterAll);
                    }
                    sourceModel = ConnectUtilities.GetSharedModel(input.Sources);
                }
                else
                {
                    parameterValidations["Sources"] = new ParameterValidation(false, Localization.NoSourcePartsSelected);
                    sourceModel = null;
                }

                // Target validation
                if (!input.Target.IsNullOrEmpty())
                {
                    if (await ConnectUtilities.CheckPartTypes(input.Target!, scopeFilters) is false)
                    {
                        parameterValidations["Target"] = new ParameterValidation(false, Localization.ProceduresConnectFilterAll);
                    }
                    targetModel = ConnectUtilities.GetSharedModel(input.Target);
                }
                else
                {
                    parameterValidations["Target"] = new ParameterValidation(false, Localization.NoTargetPartsSelected);
                }

                // Check if there are any validation issues with sources or target
                if (parameterValidations.Values.Any(pv => !pv.Valid))
                {
                    // Source and target problems are returned together, so an empty overall
                    // message with per-parameter entries covers both sides at once.
                    return new ProcedureValidation(input, false, "", parameterValidations);
                }

                // Ensure the models match
                if (ReferenceEquals(sourceModel, targetModel) is false)
                {
                    // The models are compared by reference. A mixed-model selection gives null on
                    // its side, so it fails this check against a single-model selection on the
                    // other side.
                    return new ProcedureValidation(input, false, Localization.ProceduresConnectDifferentModels);
                }

                // Both models are checked without an error collection, and only the boolean
                // outcome is used here.
                if ((ProcedureImplementationUtilities.CheckEditableModel(sourceModel, null) && ProcedureImplementationUtilities.CheckEditableModel(targetModel, null)) is false)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlyModel);
                }

                // Regular validation
                if (input.ReversedSide == null)
                {
                    // The side is checked only after sources, target and models pass, so its
                    // message appears alone.
                    parameterValidations["OppositeSide"] = new ParameterValidation(false, Localization.ProceduresConnectToNoSide);
                    return new ProcedureValidation(input, false, "", parameterValidations);
                }

                return new ProcedureValidation(input, true, "", null);
            }

            /// <summary>
            /// Re-resolves the products instead of trusting validation. It returns an error result
            /// early for missing sources, a target that does not resolve to one top-level product,
            /// or differing models.
            /// </summary>
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(
                ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                ConnectToInput input = (procedureInput as ConnectToInput)!;
                var errors = new ErrorCollection(Name);

                Exception? exception = null;

                DeclarationTable.DeclarationTableState targetDeclarations;

                // Report an error for invalid input (should be ensured by ProcedureValidation)
                var (sourceProducts, sourceModel) = await ConnectUtilities.GetTopLevelProductsAndModel(input.Sources, scopeFilters);
                // QGuid.Empty comes back unless the target resolves to exactly one top-level
                // product in one model, and that fails the IsValid test below.
                var (targetProduct, targetModel) = await ConnectUtilities.GetTopLevelProductAndModel(input.Target, scopeFilters);

                if (sourceProducts == null || !targetProduct.IsValid || ReferenceEquals(sourceModel, targetModel) is false)
                {
                    errors.AddError(new CalculationError(QLogLevel.Error, "Invalid input for ConnectToProcedure"));
                    return new ProcedureExecutionResult("", "", "", errors);
                }

                // Unlike validation, these checks write their failures to errors, so they appear
                // in the returned result.
                if (!(ProcedureImplementationUtilities.CheckEditableModel(sourceModel, errors) && ProcedureImplementationUtilities.CheckEditableModel(targetModel, errors)))
                {
                    return new ProcedureExecutionResult("", "", "", errors);
                }

                Model model = sourceModel;

                bool isCanceled = false;
                // An exception from the connection work is held rather than rethrown. Cancellation
                // is still checked and a result carrying the exception is returned.
                try
                {
                    ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                    var helper = new LayersConnectionHelper(model);
                    foreach (var sourceProduct in sourceProducts)
                    {
                        // Every source is connected to the same target, sharing one helper and one
                        // error collection. The side value is unwrapped twice, from the nullable
                        // and then from the toggle, and relies on validation having rejected a
                        // missing side.
                        await helper.ConnectLayers(sourceProduct, targetProduct, EConnectionType.eTConnect, errors, isCanceledWithYield, scopeFilter, input.ReversedSide!.Value!.Value);
                    }

                    if (model.TryGetReadyGeometry(out var geometry))
                    {
                        // Brep memory is freed only when the model's geometry is already ready.
                        geometry.FreeBrepMemory();
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }

                if (await isCanceledWithYield())
                {
                    isCanceled = true;
                }

                var modelTypeDict = new Dictionary<Model, HashSet<QGuid>>();
                // The type summary is built from the source products only.
                modelTypeDict.Add(sourceModel, sourceProducts.ToHashSet());

                targetDeclarations = await targetModel.GetDeclarationTable();
                // The title names the target's IFC class, cleaned up for display.
                string title = $"{Localization.ProceduresConnectedLayers} {Localization.To} {IfcQueryUtils.CleanUpCategoryName(targetDeclarations.Get(targetProduct).AsIfcObjectDefinitionEnum.ToString())}";
                string type = await IfcQueryUtils.GetTypes(modelTypeDict);
                return new ProcedureExecutionResult(title, type, "", errors, exception == null ? null : new Exception[] { exception }, isCanceled);
            }
        }
    }
}
