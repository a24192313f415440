/*
 * Previews and executes copying of parts by a global transformation. The preview path always
 * includes context. It reuses the cached _previewState while the parts and requested mapping are
 * unchanged, so a changed transform is only reapplied. Execution copies each model's parts in that
 * model's own coordinates. It collects per-model errors and exceptions instead of stopping, and
 * reports the affected element types and whether it was canceled.
 */
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using OblaVio.Transformations;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace Obtevia
{
	public static partial class Procs
	{
		partial class CopyProcedure : Procs.Procedure
		{
			public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput, Func<Task<bool>> isCanceledWithYield, ScopeFilters scopeFilters, HashSet<GeometryTable.FullSubentPath> requestedMapping = null)
			{
				var input = procedureInput as CopyInput;
				if (!input.Transformation.HasValue)
					return Procs.ProcedurePreview.CreateEmpty();
				if (await isCanceledWithYield())
					return Procs.ProcedurePreview.CreateEmpty();
				if (input.Parts == null)
					return Procs.ProcedurePreview.CreateEmpty();
				// The costly product gathering reruns only when the cached state no longer matches
				// these inputs.
				if (!_previewState.IsCompatibleWith(input.Parts, true, requestedMapping))
					_previewState = await CopyMovePreview.GeneratePreview(input.Parts, true, isCanceledWithYield, scopeFilters, requestedMapping);
				return await _previewState.GeneratePreview(input.Transformation.Value);
			}

			public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				var input = procedureInput as CopyInput;

				var errors = new ErrorCollection(Name);
				var exceptions = new List<Exception>();
				bool isCanceled = false;
				var partsPerModel = input.Parts.SplitPerModel();
				foreach (var (model, guidsForModel) in partsPerModel)
				{
					// Models that fail CheckEditableModel are skipped.
					if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
					{
						try
						{
							// A missing transformation is recorded once for each editable model,
							// and that model is skipped.
							if (!input.Transformation.HasValue)
							{
								errors.AddError(new CalculationError(Obtevia.QLogLevel.Error, "No transformation specified for CopyProcedure"));
								continue;
							}
							var geometry = await model.GetGeometry();
							var globalTransform = input.Transformation.Value;
							var scopeFilter = scopeFilters.GetScopeFilter(model);
							var globalToModelTransform = geometry.GetModelToGlobalTransform().Invert();
							// Converts the global transform into model coordinates: model to
							// global, apply, then back. If model-to-global translates by (10,0,0)
							// and the transform rotates about the global origin, the result
							// rotates about model point (-10,0,0).
							var adjustedTransform = globalToModelTransform.ConcatenateAfter(globalTransform.ConcatenateAfter(geometry.GetModelToGlobalTransform()));

							await Procedures.CopyMoveHelper.CopyAndMoveTopLevel(guidsForModel, adjustedTransform, model, scopeFilter, errors: errors);
						}
						catch (Exception ex)
						{
							// Exceptions are collected and the loop moves on to the next model.
							exceptions.Add(ex);
						}

						// Cancellation is checked after each editable model; break leaves the
						// remaining models untouched.
						if (await isCanceledWithYield())
						{
							isCanceled = true;
							break;
						}
					}
				}

				string returnMessage = Localization.Copied ?? "";
				// The types are computed from all input parts, including those in skipped models.
				string affectedElements = await IfcQueryUtils.GetTypes(partsPerModel);
				string correctedElements = "";
				return new Procs.ProcedureExecutionResult(returnMessage, affectedElements, correctedElements, errors, exceptions, isCanceled);
			}
		}
	}
}
