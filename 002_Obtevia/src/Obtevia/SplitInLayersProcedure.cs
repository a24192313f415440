/*
 * Defines a procedure, and its input made of one Parts parameter, that splits selected parts into
 * ply layers. Validation requires an edit session and a non-empty selection, and passes as soon as
 * one part in any model can be split. Execution checks each model's parts the same way, gives the
 * splittable ones to PlySplittingHelper.SplitInPlies, and then frees the model's temporary brep
 * data. Exceptions are gathered per model, and cancellation is checked after each model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Procedures;

namespace Obtevia
{
   public static partial class Procs
   {
      /// <summary>
      /// The only parameter is Parts, which is stored and read under PartsInputName.
      /// </summary>
      public class SplitInLayersInput : ProcedureInput
      {
         public const string PartsInputName = "Parts";

         public Parts? Parts { get => GetObject<Parts?>(PartsInputName); set => Set(PartsInputName, value); }

         public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

         /// <summary>
         /// Returns a fresh input with no parts set.
         /// </summary>
         protected override ProcedureInput GetEmpty()
         {
            return new SplitInLayersInput();
         }

         private static List<(string Name, Type ParameterType)> _inputTypes = new()
         {
            ( PartsInputName, typeof(Parts) ),
         };
      }

      private class SplitInLayersProcedure : Procedure
      {
         public SplitInLayersProcedure()
            : base(Localization.ProceduresSplitIntoLayers)
         {
         }

         /// <summary>
         /// A missing input is replaced by an empty one, so a null input fails with the
         /// no-selection message, not an exception.
         /// </summary>
         public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput,
                                                                                 ScopeFilters scopeFilters,
                                                                                 Func<Task<bool>> isCanceledWithYield)
         {
            if (procedureInput == null)
               procedureInput = new SplitInLayersInput();

            var input = procedureInput as SplitInLayersInput;
            // The read-only session check comes before any selection check, so in a read-only
            // session only that message is returned.
            if (Session.Mode != SessionMode.Edit)
               return new ProcedureValidation(input, false, validationMessage: Localization.ReadOnlySession);

            var parameterValidations = new Dictionary<string, ParameterValidation>();
            if (input.Parts == null || !input.Parts.Any())
            {
               parameterValidations["Parts"] = new ParameterValidation(false, "No parts selected");
               return new ProcedureValidation(input, false, "No parts selected", parameterValidation: parameterValidations);
            }

            // Validation stops at the first splittable part in any model. For example, if the
            // second part of the first model can be split, no other parts are checked.
            foreach ((Model model, HashSet<QGuid> guids) in input.Parts.SplitPerModel())
            {
               ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
               foreach (var guid in guids)
               {
                  if (await PlySplittingHelper.CanBeSplitInPlies(guid, model, scopeFilter))
                  {
                     return new ProcedureValidation(input, true);
                  }
               }
            }

            var errMsg = "No splittable parts found";
            parameterValidations["Parts"] = new ParameterValidation(false, errMsg);
            return new ProcedureValidation(input, false, errMsg, parameterValidation: parameterValidations);
         }

         public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput? procedureInput,
                                                                                     ScopeFilters scopeFilters,
                                                                                     Func<Task<bool>> isCanceledWithYield)
         {
            var input = procedureInput as SplitInLayersInput;
            ErrorCollection errors = new ErrorCollection(Name);
            List<Exception> exceptions = new List<Exception>();
            bool isCanceled = false;

            var guidsPerModel = input.Parts.SplitPerModel();
            foreach ((Model model, HashSet<QGuid> guids) in guidsPerModel)
            {
               // Non-editable models are skipped here, but their parts are still included in the
               // reported types.
               if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                  continue;

               try
               {
                  ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                  List<QGuid> productsToSplit = new List<QGuid>();
                  // Parts that fail the ply check are left out silently, with no error recorded.
                  foreach (QGuid guid in guids)
                  {
                     if (await PlySplittingHelper.CanBeSplitInPlies(guid, model, scopeFilter))
                        productsToSplit.Add(guid);
                  }

                  // The cancel callback is passed down, so SplitInPlies can also observe
                  // cancellation inside one model.
                  await PlySplittingHelper.SplitInPlies(productsToSplit, model, errors, isCanceledWithYield, scopeFilter);

                  // free temporary brep data from memory for very large models
                  if (model.TryGetReadyGeometry(out GeometryTable geometryTable))
                     geometryTable.FreeBrepMemory();
               }
               catch (Exception e)
               {
                  // An exception ends work on this model only, and the loop moves on to the next
                  // model.
                  exceptions.Add(e);
               }

               // Cancellation is checked after each model, including one that failed.
               if (await isCanceledWithYield())
               {
                  isCanceled = true;
                  break;
               }
            }

            string? types = await IfcQueryUtils.GetTypes(guidsPerModel);
            return new ProcedureExecutionResult(Localization.ProceduresSplittedIntoLayers ?? "", types, "", errors, exceptions, isCanceled);
         }
      }
   }
}
