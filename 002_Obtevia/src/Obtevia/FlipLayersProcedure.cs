/*
 * Validates and executes flipping the layer order of slabs, coverings and walls. Validation
 * requires edit mode, a non-empty selection and editable models. Each complete top-level product
 * must also be of a layered type and pass PlySplittingHelper.CanBeFlipped, and the first failure
 * is reported against the Parts parameter. Execution repeats CanBeFlipped per product and leaves
 * out those that fail. It flips the rest with FlipPlies, then frees the geometry's brep memory.
 */
using System.Collections.Generic;
using Obtevia.CalculationBasis;
using System;
using System.Threading.Tasks;
using static Obtevia.MicroIfc.RelationTable;
using System.Linq;
using Obtevia.Procedures;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia
{
	public static partial class Procs
	{
		public class FlipLayersInput : ProcedureInput
		{
			public const string PartsInputName = "Parts";
			public Parts Parts { get => GetObject<Parts>(PartsInputName); set => Set(PartsInputName, value); }

			public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
			static List<(string ParameterName, Type ParameterType)> _inputTypes = new List<(string ParameterName, Type ParameterType)> { (PartsInputName, typeof(Parts)) };
			protected override ProcedureInput GetEmpty() => new FlipLayersInput();
		}
	}

	public static partial class Procs
	{
		class FlipLayersProcedure : Procs.Procedure
		{
			public FlipLayersProcedure() : base(Localization.ProceduresFlipLayers)
			{ }

			public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				if (procedureInput == null)
					procedureInput = new FlipLayersInput();
				var input = procedureInput as FlipLayersInput;

				// A read-only session is reported as a general message, not against a parameter.
				if (Session.Mode != SessionMode.Edit)
					return new ProcedureValidation(input, false, Localization.ReadOnlySession);

				// Holds messages keyed by parameter name, so the Parts input can be flagged
				// directly.
				var parameterValidations = new Dictionary<string, ParameterValidation>();

				if (input.Parts == null || !input.Parts.Any())
				{
					parameterValidations[FlipLayersInput.PartsInputName] = new ParameterValidation(false, Localization.NoPartsSelected);
					return new ProcedureValidation(input, false, "", parameterValidations);
				}

				foreach (var (model, partGuidsForModel) in input.Parts.SplitPerModel())
				{
					// Passing null for errors only tests editability; the first read-only model
					// ends validation.
					if (!ProcedureImplementationUtilities.CheckEditableModel(model, null))
					{
						parameterValidations[FlipLayersInput.PartsInputName] = new ParameterValidation(false, Localization.ReadOnlyModel);
						return new ProcedureValidation(input, false, "", parameterValidations);
					}

					var declarations = await model.GetDeclarationTable();
					var relations = await model.GetRelationTable();
					var scopeFilter = scopeFilters.GetScopeFilter(model);
					var products = Obtevia.CalculationBasis.CalculationUtilities.GetCompleteTopLevelProducts(partGuidsForModel, declarations, relations, scopeFilter);
					foreach (var p in products)
					{
						// The type test runs first; CanBeFlipped is awaited only when it passes.
						var isError = LayerUtilities.ValidTypeWithLayers(p, declarations) == false;
						if (isError == false)
							isError = await PlySplittingHelper.CanBeFlipped(p, model, scopeFilter) == false;
						if (isError)
						{
							// A single failing product invalidates the whole selection.
							parameterValidations[FlipLayersInput.PartsInputName] = new ParameterValidation(false, Localization.ProceduresLayerSelectionFilterAll);
							return new ProcedureValidation(input, false, "", parameterValidations);
						}
					}
				}

				return new ProcedureValidation(input, true, "");
			}

			public async override Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				var input = procedureInput as FlipLayersInput;
				var errors = new ErrorCollection(Name);
				var exceptions = new List<Exception>();
				bool isCanceled = false;

				var partsPerModel = input.Parts.SplitPerModel();
				foreach (var (model, partGuidsForModel) in partsPerModel)
				{
					if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
					{
						try
						{
							var declarations = await model.GetDeclarationTable();
							var relations = await model.GetRelationTable();
							var scopeFilter = scopeFilters.GetScopeFilter(model);
							var products = CalculationUtilities.GetCompleteTopLevelProducts(partGuidsForModel, declarations, relations, scopeFilter);
							var productsToFlip = new List<QGuid>();
							// Products failing CanBeFlipped are excluded here rather than
							// reported.
							foreach (var guid in products)
							{
								if (await PlySplittingHelper.CanBeFlipped(guid, model, scopeFilter))
									productsToFlip.Add(guid);
							}
							// FlipPlies receives the cancellation callback as well, along with the
							// filtered products and scope filter.
							await PlySplittingHelper.FlipPlies(productsToFlip, model, errors, isCanceledWithYield, scopeFilter);
							// Frees brep memory only when TryGetReadyGeometry supplies a geometry.
							if (model.TryGetReadyGeometry(out var geometry))
								geometry.FreeBrepMemory();
						}
						catch (Exception ex)
						{
							// Exceptions are collected per model and processing continues.
							exceptions.Add(ex);
						}
						// Checked after each editable model; break skips the remaining models.
						if (await isCanceledWithYield())
						{
							isCanceled = true;
							break;
						}
					}
				}

				string returnMessage = Localization.Flipped ?? "";
				string affectedElements = await IfcQueryUtils.GetTypes(partsPerModel);
				string correctedElements = "";
				return new ProcedureExecutionResult(returnMessage, affectedElements, correctedElements, errors, exceptions, isCanceled);
			}
		}
	}
}
