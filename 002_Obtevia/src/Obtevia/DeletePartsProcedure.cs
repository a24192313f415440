/*
 * Defines the input and the procedure for deleting selected parts. Validation requires edit mode
 * and a non-empty selection. Execution groups the parts by model and deletes each editable model's
 * parts through ProductDeletingHelper, using that model's scope filter. It collects errors and
 * exceptions instead of stopping, and it ends early when cancellation is reported.
 */
using System.Collections.Generic;
using Obtevia.CalculationBasis;
using System;
using System.Threading.Tasks;
using Obtevia.Procedures;

namespace Obtevia
{
	public static partial class Procs
	{
		/// <summary>
		/// Carries one parameter, the parts to delete, stored under the "Parts" key.
		/// </summary>
		public class DeletePartsInput : ProcedureInput
		{
			public const string PartsInputName = "Parts";
			public Parts Parts { get => GetObject<Parts>(PartsInputName); set => Set(PartsInputName, value); }
			public DeletePartsInput()
			{
				// A new input starts with no parts, which validation rejects.
				Parts = null;
			}
			public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;
			/// <summary>
			/// The advertised parameter list; names here must match the keys the properties read
			/// and write.
			/// </summary>
			static List<(string ParameterName, Type ParameterType)> _inputTypes = new List<(string ParameterName, Type ParameterType)> { (PartsInputName, typeof(Parts)) };
			protected override ProcedureInput GetEmpty() => new DeletePartsInput();
		}
	}

	public static partial class Procs
	{
		class DeletePartsProcedure : Procs.Procedure
		{
			public DeletePartsProcedure() : base(Localization.ProceduresDelete)
			{ }
			public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				// A null input is replaced by an empty one, so the checks below run instead of
				// dereferencing null.
				if (procedureInput == null)
					procedureInput = new DeletePartsInput();
				var input = procedureInput as DeletePartsInput;

				if (Session.Mode != SessionMode.Edit)
					return new ProcedureValidation(input, false, "Model is not editable");

				// Null and empty selections are both rejected.
				if (input.Parts == null || !input.Parts.Any())
					return new ProcedureValidation(input, false, "No parts selected");

				return new ProcedureValidation(input, true, "");
			}

			public async override Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				if (procedureInput == null)
					procedureInput = new DeletePartsInput();
				var input = procedureInput as DeletePartsInput;
				ErrorCollection errors = new ErrorCollection(Name);
				var exceptions = new List<Exception>();

				bool isCanceled = false;
				var partsPerModel = input.Parts.SplitPerModel();
				foreach (var (model, guidsForModel) in input.Parts.SplitPerModel())
				{
					// Models failing CheckEditableModel are skipped; the others are processed in
					// SplitPerModel order.
					if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
					{
						try
						{
							var modelForScope = model;
							var scopeFilter = scopeFilters.GetScopeFilter(model);
							await ProductDeletingHelper.DeleteEntities(modelForScope, guidsForModel, errors, scopeFilter);
						}
						catch (Exception ex)
						{
							// A failure in one model is collected, and deletion continues with the
							// next.
							exceptions.Add(ex);
						}
						// Polled after each editable model; break stops the remaining deletions.
						if (await isCanceledWithYield())
						{
							isCanceled = true;
							break;
						}
					}
				}

				string returnMessage = Localization.ProcedureDeleted ?? "";
				// Types are taken from all input parts, including those in skipped models.
				string affectedElements = await IfcQueryUtils.GetTypes(partsPerModel);
				string correctedElements = "";
				return new ProcedureExecutionResult(returnMessage, affectedElements, correctedElements, errors, exceptions, isCanceled);
			}
		}
	}
}
