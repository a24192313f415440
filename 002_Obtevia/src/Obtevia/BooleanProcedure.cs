/*
 * Runs boolean operations between selected parts: the input carries "blanks" and "tools" as Parts,
 * and the abstract procedure checks that the session is in edit mode and that both selections are
 * non-empty. Execution first gathers the tool bodies from every model into one list of breps with
 * their transforms. It then walks the blanks model by model and runs a BooleanHelper built with
 * the subclass's BooleanType against that shared list. Subtraction is the only operation defined
 * here, mapped to Difference.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia;

public static partial class Procs
{
    public partial class BooleanInput : ProcedureInput
    {
        public Parts Blanks { get => GetObject<Parts>(BlanksName); set => Set(BlanksName, value); }
        public Parts Tools { get => GetObject<Parts>(ToolsName); set => Set(ToolsName, value); }
        /// <summary>
        /// A new list is built on every read; both keys reuse the same name constants as the Blanks
        /// and Tools accessors.
        /// </summary>
        public override IReadOnlyList<(string, Type)> ParameterTypes { get => new List<(string, Type)> { (BlanksName, typeof(Parts)), (ToolsName, typeof(Parts)) }; }
        protected override ProcedureInput GetEmpty() => new BooleanInput();
    }
    private abstract class BooleanProcedure : Procedure
    {
        /// <summary>
        /// Boolean procedures report that they cannot produce a preview.
        /// </summary>
        public override bool CanGeneratePreview => false;

        public BooleanProcedure(string procedureName) : base(procedureName)
        {
        }

        public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            // A null or differently typed input is replaced by an empty BooleanInput, so
            // validation reports both selections as missing instead of failing on the cast.
            var input = procedureInput as BooleanInput ?? new BooleanInput();
            if (Session.Mode != SessionMode.Edit)
                return new ProcedureValidation(input, false, Localization.ReadOnlySession);
            // Created only when a first error appears; a null dictionary at the end means both
            // selections passed.
            Dictionary<string, ParameterValidation>? errors = null;
            var blanksAreIllegal = input.Blanks == null || input.Blanks.Count == 0;
            var toolsAreIllegal = input.Tools == null || input.Tools.Count == 0;
            if (blanksAreIllegal)
            {
                errors ??= new();
                errors.Add(BooleanInput.BlanksName, new(false, Localization.NoPartsSelected));
            }
            if (toolsAreIllegal)
            {
                errors ??= new();
                errors.Add(BooleanInput.ToolsName, new(false, Localization.NoPartsSelected));
            }
            // When either selection is missing, the result is invalid and carries per-parameter
            // errors, e.g. blanks given but no tools yields one entry under ToolsName.
            return errors != null ? new ProcedureValidation(input, false, Localization.NoPartsSelected, errors) : new ProcedureValidation(input, true);
        }
        public async override Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            var input = (BooleanInput)procedureInput;
            // Tools are extracted once, before the blanks loop, so every blank model is cut by the
            // same bodies, including tools that belong to other models.
            var tools = await ExtractTools(input, scopeFilters);
            var errors = new ErrorCollection(Name);
            var exceptions = new List<Exception>();
            bool isCanceled = false;
            foreach (var (model, partGuids) in input.Blanks.SplitPerModel())
            {
                // Blank models for which CheckEditableModel returns false are skipped; no helper
                // is run for them.
                if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                {
                    var scopeFilter = scopeFilters.GetScopeFilter(model);
                    var booleanHelper = new Obtevia.Procedures.BooleanHelper(model, BooleanType, scopeFilter, null);
                    await booleanHelper.Execute(partGuids, tools, errors, exceptions);
                    // Cancellation is only polled after a model has finished, so the model in
                    // progress is always completed.
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }
            }
            var description = $"Perform {BooleanType}";
            // Types are gathered for every blank model, including ones skipped or not reached
            // after cancellation.
            var types = await IfcQueryUtils.GetTypes(input.Blanks.SplitPerModel());
            return new ProcedureExecutionResult(description, types, "", errors, exceptions, isCanceled);
        }
        private async Task<List<(Brep brep, TransformSRT transform)>> ExtractTools(BooleanInput input, ScopeFilters scopeFilters)
        {
            var toolBodies = new List<(Brep brep, TransformSRT transform)>();
            foreach (var (model, toolsPerModel) in input.Tools.SplitPerModel())
            {
                var booleanHelper = new Obtevia.Procedures.BooleanHelper(model, BooleanType, scopeFilters.GetScopeFilter(model), null);
                toolBodies.AddRange(await booleanHelper.ExtractTools(toolsPerModel));
            }
            return toolBodies;
        }
        public abstract IwBooleanOperationType BooleanType { get; }

    }
    private class SubtractProcedure : BooleanProcedure
    {
        public SubtractProcedure() : base(Localization.ProceduresSubtract) { }
        public override IwBooleanOperationType BooleanType => IwBooleanOperationType.Difference;
    }
}
