/*
 * Moves a whole model by a translation vector given in meters. ModelMoveInput holds the model and
 * the vector under named parameters. Validation requires an editable session and a model that is
 * present, editable and unscoped, plus a translation. The preview pairs the model with a
 * translation transform. Execution adds the translation, scaled to model units, as a global
 * translation on the geometry table and applies it in one modification.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public class ModelMoveInput : Procs.ProcedureInput
        {
            public const string ModelName = nameof(Model);
            public const string TranslationName = nameof(Translation);

            /// <summary>
            /// Model is read as an object and Translation as a struct, so both return null when
            /// unset.
            /// </summary>
            public Model? Model { get => GetObject<Model>(ModelName); set => Set(ModelName, value); }
            public IwVector3d? Translation { get => GetStruct<IwVector3d>(TranslationName); set => Set(TranslationName, value); }

            public override IReadOnlyList<(string name, Type type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty() => new ModelMoveInput();

            private static List<(string name, Type type)> _inputTypes =
            [
                (ModelName, typeof(Model)),
                (TranslationName, typeof(IwVector3d?))
            ];
        }

        #region Procedures

        private class ModelMoveProcedure() : Procedure(Localization.ProceduresModelMove)
            {
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input becomes an empty ModelMoveInput, so validation reports the missing
                // parameters instead of failing.
                procedureInput ??= new ModelMoveInput();

                var input = procedureInput as ModelMoveInput;

                if (Session.Mode != SessionMode.Edit)
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);

                var errorDictionary = new Dictionary<string, ParameterValidation>();
                var errorList = new List<string>();
                // This else-if chain reports at most one model error: missing, then read-only,
                // then scoped. The later checks run only once a model is known to be present.
                if (input.Model == null)
                {
                    errorList.Add(Localization.NoModelSelected);
                    errorDictionary[ModelMoveInput.ModelName] = new ParameterValidation(false, errorList.Last());
                }
                else if (!ProcedureImplementationUtilities.CheckEditableModel(input.Model))
                {
                    errorList.Add(Localization.ReadOnlyModel);
                    errorDictionary[ModelMoveInput.ModelName] = new ParameterValidation(false, errorList.Last());
                }
                else if (scopeFilters.GetScopeFilter(input.Model).HasScope())
                {
                    errorList.Add(Localization.NoModelMoveScoped);
                    errorDictionary[ModelMoveInput.ModelName] = new ParameterValidation(false, errorList.Last());
                }

                // The translation is checked independently of the model, so both parameter errors
                // can be reported at once.
                if (input.Translation == null)
                {
                    errorList.Add(Localization.NoTransformationSpecified);
                    errorDictionary[ModelMoveInput.TranslationName] = new ParameterValidation(false, errorList.Last());
                }

                if (!errorList.IsNullOrEmpty())
                    return new ProcedureValidation(input, false, String.Join("\n", errorList), errorDictionary);

                return new ProcedureValidation(input, true, "");
            }

            public override bool CanGeneratePreview => true;

            /// <summary>
            /// The method is not async; it wraps each result in an already completed task.
            /// </summary>
            public override Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput, Func<Task<bool>> isCanceledWithYield, ScopeFilters scopeFilters, HashSet<GeometryTable.FullSubentPath>? requestedMapping = null)
            {
                var input = procedureInput as ModelMoveInput;
                if (input.Model == null || input.Translation == null)
                    return Task.FromResult(ProcedurePreview.CreateEmpty(false));

                // The preview puts the whole model under a single transform built directly from
                // the translation vector, without copying any geometry.
                var transform = TransformCreator.Translation(input.Translation.Value);
                var result = new ProcedurePreview(input.Model, transform.ToTransformation());
                return Task.FromResult(result);
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(
                ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                // The input is checked again here. A wrong input type or a missing model or
                // translation returns an Invalid input result without touching the model.
                if (procedureInput is not ModelMoveInput input || input.Model == null || input.Translation == null)
                    return new ProcedureExecutionResult("Invalid input", "", "");

                var errors = new ErrorCollection(Name);
                var isCanceled = false;
                var exceptions = new List<Exception>();

                try
                {
                    var model = input.Model;
                    var geometryTable = await model.GetGeometry();

                    // The whole model moves by changing its global translation (in model units),
                    // so no geometry is rewritten; the scope filter is never consulted here,
                    // validation is what keeps scoped models out.
                    var modifications = GeometryTableModifications.StartFrom(geometryTable);
                    // The vector is scaled by OneMeter; for example, (1, 0, 0) in a model where
                    // OneMeter is 1000 adds (1000, 0, 0).
                    modifications.AddGlobalTranslation(input.Translation.Value * geometryTable.OneMeter);
                    await model.ApplyModification(geometryTableModifications: modifications);
                    // Cancellation is checked only after the change is applied, so it marks the
                    // result as canceled but does not undo the move.
                    if (await isCanceledWithYield()) isCanceled = true;
                }
                catch (Exception ex)
                {
                    // Any exception is captured in the result, and the success message is still
                    // returned alongside it.
                    exceptions.Add(ex);
                }

                var message = Localization.Moved ?? "";
                // The result's type field carries the model's name rather than a part category.
                var type = input.Model?.Name;
                return new ProcedureExecutionResult(message, type, "", errors, exceptions, isCanceled);
            }
        }

        #endregion
    }
}
