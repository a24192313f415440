/*
 * Splits parts into ply layers and lets each wall chain choose which lead surface side is used.
 * The input holds the parts and a ProductState stored as "Wall chain state". The procedure keeps
 * per-model ModelInfo entries and a state evaluation that validation, preview and execution share,
 * and each of them first calls UpdateState, which rebuilds only models whose selection changed.
 * Validation supplies a generated ProductState unless the user last set it. Preview builds chain
 * visuals from the cached model infos. Execution reads each product's orientation and passes a
 * reference-side flag per product to SplitInPlies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;

namespace Obtevia
{
   public static partial class Procs
   {
      public class SplitInLayersWithChainsInput : ProcedureInput
      {
         public const string PartsInputName = "Parts";
         public const string CompositionOrientationName = "Wall chain state";

         public Parts? Parts { get => GetObject<Parts?>(PartsInputName); set => Set(PartsInputName, value); }
         /// <summary>
         /// Carries the chosen lead surface side per product, and GetCurrentOrientation reads it
         /// during preview and execution.
         /// </summary>
         public ProductState? CompositionOrientation { get => GetObject<ProductState?>(CompositionOrientationName); set => Set(CompositionOrientationName, value); }

         public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

         protected override ProcedureInput GetEmpty()
         {
            return new SplitInLayersWithChainsInput();
         }

         private static List<(string Name, Type ParameterType)> _inputTypes = new()
         {
            ( PartsInputName, typeof(Parts) ),
            ( CompositionOrientationName, typeof(ProductState) ),
         };
      }

      internal partial class SplitInLayersWithChainsProcedure : Procedure
      {
         public SplitInLayersWithChainsProcedure()
            : base(Localization.ProceduresSplitIntoLayers)
         {
         }

         /// <summary>
         /// Replaces a selection with the leaf products of every relevant product that can be split
         /// into plies. Products that cannot be split add nothing to the result.
         /// </summary>
         public static async Task<Parts> Filter(Parts inputParts, ScopeFilters scopeFilters)
         {
            List<Part> filteredParts = new List<Part>();
            foreach ((Model model, HashSet<QGuid> guids) in inputParts.SplitPerModel())
            {
               DeclarationTableState declarations = await model.GetDeclarationTable();
               RelationTableState relations = await model.GetRelationTable();

               ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);

               var products = GetRelevantProducts(guids, declarations, relations, scopeFilter);

               foreach (var product in products)
               {
                  // The ply check is made on the relevant product, but the parts returned are its
                  // leaf products under the same scope filter.
                  if (await PlySplittingHelper.CanBeSplitInPlies(product, model, scopeFilter))
                     filteredParts.AddRange(from guid in product.GetLeafProducts(relations, scopeFilter) select new Part(model, guid));
               }
            }
            return Parts.Create(filteredParts);
         }

         /// <summary>
         /// Reduces the selection to complete top-level products, then moves each one down through
         /// chains of only children.
         /// </summary>
         public static List<QGuid> GetRelevantProducts(IEnumerable<QGuid> inputPartGuids,
                                                       DeclarationTableState declarations,
                                                       RelationTableState relations,
                                                       ScopeFilter scopeFilter)
         {
            var completeTopLevelProducts = CalculationUtilities.GetCompleteTopLevelProducts(inputPartGuids,
                                                                                            declarations,
                                                                                            relations,
                                                                                            scopeFilter);
            List<QGuid> relevantProducts = new List<QGuid>();
            foreach (QGuid product in completeTopLevelProducts)
            {
               QGuid relevantProduct = GetRelevantProduct(product, relations, scopeFilter);
               // A product that yields an invalid guid is left out of the result.
               if (relevantProduct.IsValid)
               {
                  relevantProducts.Add(relevantProduct);
               }
            }
            return relevantProducts;
         }

         public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput,
                                                                                 ScopeFilters scopeFilters,
                                                                                 Func<Task<bool>> isCanceledWithYield)
         {
            if (procedureInput == null)
               procedureInput = new SplitInLayersWithChainsInput();

            var input = procedureInput as SplitInLayersWithChainsInput;
            if (Session.Mode != SessionMode.Edit)
               return new ProcedureValidation(input, false, validationMessage: Localization.ReadOnlySession);

            // UpdateState sets _stateEvaluation and _modelInfos, and the checks below read those
            // fields.
            await UpdateState(input, scopeFilters, isCanceledWithYield);

            var validatedInput = input;

            var parameterValidations = new Dictionary<string, ParameterValidation>();
            if (_stateEvaluation == StateEvaluation.NoSelection)
            {
               string messageNoSelection = Localization.NoPartsSelected;

               parameterValidations["Parts"] = new ParameterValidation(false, validationMessage: messageNoSelection);
               return new ProcedureValidation(input, false, messageNoSelection, parameterValidation: parameterValidations);
            }
            else if (_stateEvaluation == StateEvaluation.CantBeSplit)
            {
               string message = Localization.ProceduresSplitIntoLayersFilter;

               parameterValidations["Parts"] = new ParameterValidation(false, message);
               return new ProcedureValidation(input, false, message, parameterValidation: parameterValidations);
            }

            parameterValidations["Parts"] = new ParameterValidation(true, "");

            // The orientation is filled in automatically unless the user was the last to set it.
            // Since the generated value is marked as set by the procedure, later validations keep
            // regenerating it until the user changes it.
            if (input.LastModifiedBy(SplitInLayersWithChainsInput.CompositionOrientationName) != ModifiedBy.User)
            {
               // The generated state is set on a clone, and that clone is the input this
               // validation returns.
               validatedInput = (SplitInLayersWithChainsInput)input.Clone();
               validatedInput.Set(SplitInLayersWithChainsInput.CompositionOrientationName, GenerateProductState(), modifiedBy: ModifiedBy.Procedure);
            }

            return new ProcedureValidation(validatedInput, true, parameterValidation: parameterValidations);
         }

         public override bool CanGeneratePreview => true;

         public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput,
                                                                      Func<Task<bool>> isCanceledWithYield,
                                                                      ScopeFilters scopeFilters,
                                                                      HashSet<GeometryTable.FullSubentPath>? requestedMapping = null)
         {
            var input = procedureInput as SplitInLayersWithChainsInput;
            if (input == null)
               return ProcedurePreview.CreateEmpty(false);

            // Runs before preview generation so the cached model infos match the current
            // selection.
            await UpdateState(input, scopeFilters, isCanceledWithYield);

            try
            {
               // Any failure while generating missing previews returns an empty preview, not an
               // exception.
               await GenerateMissingPreviews(input.CompositionOrientation, scopeFilters, isCanceledWithYield);
            }
            catch
            {
               return ProcedurePreview.CreateEmpty(false);
            }

            return await WallChainingPreviewUtils.CollectFromModelInfos(_modelInfos, input.Parts,
               getLeadSurfaceUse: (guid, model) => GetCurrentOrientation(guid, model, input!.CompositionOrientation));
         }

         public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput? procedureInput,
                                                                                    ScopeFilters scopeFilters,
                                                                                    Func<Task<bool>> isCanceledWithYield)
         {
            var input = procedureInput as SplitInLayersWithChainsInput;
            ErrorCollection errors = new ErrorCollection(Name);
            List<Exception> exceptions = new List<Exception>();

            await UpdateState(input, scopeFilters, isCanceledWithYield);

            // Anything other than Ok stops execution with a single error and empty messages.
            if (_stateEvaluation != StateEvaluation.Ok)
            {
               errors.AddError(new CalculationError(QLogLevel.Error, "Invalid state for SplitInLayersWithChainsProcedure"));
               return new ProcedureExecutionResult("", "", "", errors, exceptions, false);
            }

            bool isCanceled = false;
            // loop per model
            Dictionary<Model, HashSet<QGuid>> guidsPerModel = new();
            // The loop runs over the cached infos, not the input, so it relies on UpdateState
            // having just removed models that are no longer selected.
            foreach ((var model, ModelInfo info) in _modelInfos)
            {
               if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                  continue;

               try
               {
                  ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                  List<QGuid> productGuidsToSplit = new();
                  Dictionary<QGuid, bool> prod2refSideUse = new();
                  foreach (QGuid product in info.InputProducts)
                  {
                     // Products without a stored orientation default to the reference side.
                     LeadSurfaceUse orientationNeeded = GetCurrentOrientation(product, model, input.CompositionOrientation) ?? LeadSurfaceUse.Reference;

                     if (await PlySplittingHelper.CanBeSplitInPlies(product, model, scopeFilter))
                     {
                        productGuidsToSplit.Add(product);
                        // true means the reference side is used. If a product appears twice,
                        // TryAdd keeps the first flag.
                        prod2refSideUse.TryAdd(product, orientationNeeded == LeadSurfaceUse.Reference);
                     }
                  }

                  guidsPerModel.Add(model, productGuidsToSplit.ToHashSet());

                  await PlySplittingHelper.SplitInPlies(productGuidsToSplit, model, errors, isCanceledWithYield, scopeFilter, null, prod2refSideUse);

                  // free temporary brep data from memory for very large models
                  if (model.TryGetReadyGeometry(out GeometryTable geometryTable))
                     geometryTable.FreeBrepMemory();
               }
               catch (Exception e)
               {
                  // An exception ends work on this model only, and its entry in guidsPerModel has
                  // already been added.
                  exceptions.Add(e);
               }

               if (await isCanceledWithYield())
               {
                  isCanceled = true;
                  break;
               }
            }

            string message = Localization.ProceduresSplittedIntoLayers;
            string? types = await IfcQueryUtils.GetTypes(guidsPerModel);
            return new ProcedureExecutionResult(message, types, "", errors, exceptions, isCanceled);
         }

         /// <summary>
         /// Walks down while a product has exactly one child. For example, if A has one child B and
         /// B has two children, the result is B; a product with no children returns itself.
         /// </summary>
         private static QGuid GetRelevantProduct(QGuid product,
                                                 RelationTableState relations,
                                                 ScopeFilter scopeFilter)
         {
            var children = relations.GetChildren(product, scopeFilter).ToList();
            if (children.Count != 1)
            {
               return product;
            }
            return GetRelevantProduct(children[0], relations, scopeFilter);
         }

         /// <summary>
         /// Cached per-model infos are rebuilt only when a model's selected parts change. Entries
         /// of models that are no longer selected are removed.
         /// </summary>
         private async Task UpdateState(SplitInLayersWithChainsInput input,
                                        ScopeFilters scopeFilters,
                                        Func<Task<bool>> isCanceledWithYield)
         {
            // An empty selection clears every cached model info and marks the state as
            // NoSelection.
            if (input.Parts == null || !input.Parts.Any())
            {
               _modelInfos.Clear();
               _stateEvaluation = StateEvaluation.NoSelection;
               return;
            }

            HashSet<Model> selectedModels = new();
            foreach ((var selectedModel, _) in input.Parts.SplitPerModel())
               selectedModels.Add(selectedModel);
            // ToList takes a snapshot of the stale keys so the dictionary can be changed while
            // they are removed.
            foreach (var staleModel in _modelInfos.Keys.Where(m => !selectedModels.Contains(m)).ToList())
               _modelInfos.Remove(staleModel);

            foreach ((var model, HashSet<QGuid> inputParts) in input.Parts.SplitPerModel())
            {
               // A model is rebuilt when it has no entry yet or its selected parts differ as a
               // set. A changed order alone does not trigger a rebuild.
               if (!_modelInfos.TryGetValue(model, out ModelInfo info)
                  || !inputParts.SetEquals(info.InputParts))
               {
                  DeclarationTableState declarations = await model.GetDeclarationTable();
                  RelationTableState relations = await model.GetRelationTable();
                  ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                  List<QGuid> products = GetRelevantProducts(inputParts, declarations, relations, scopeFilter);
                  GeometryTable geometryTable = await model.GetGeometry();
                  // Geometry for the relevant products is prefetched before their product infos
                  // are reset.
                  await geometryTable.Prefetch(products, await model.GetGeometryCache());

                  _modelInfos[model] = info = new ModelInfo(inputParts, products);
                  await WallChainingPreviewUtils.ResetProductInfos(info, model, scopeFilter, isCanceledWithYield);
               }
            }

            // The state starts as CantBeSplit and becomes Ok at the first splittable part. This
            // check uses the raw input parts, not the relevant products.
            _stateEvaluation = StateEvaluation.CantBeSplit;
            foreach ((var model, HashSet<QGuid> inputParts) in input.Parts.SplitPerModel())
            {
               ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
               foreach (var product in inputParts)
               {
                  if (await PlySplittingHelper.CanBeSplitInPlies(product, model, scopeFilter))
                  {
                     _stateEvaluation = StateEvaluation.Ok;
                     return;
                  }
               }
            }
         }

         /// <summary>
         /// Both fields live on the procedure instance, so their values carry over between
         /// validation, preview and execution calls.
         /// </summary>
         private StateEvaluation _stateEvaluation = StateEvaluation.NoSelection;
         private Dictionary<Model, ModelInfo> _modelInfos = new();
      }
   }
}
