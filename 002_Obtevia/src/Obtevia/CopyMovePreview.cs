/*
 * Builds and caches the data behind a copy or move preview. CopyMovePreview.GeneratePreview walks
 * the input parts model by model and reduces them to the visible leaf products to show. It stores
 * those products, together with the inputs they came from, in a CopyMovePreviewState. A caller
 * keeps that state and uses IsCompatibleWith to decide whether its inputs changed. It then calls
 * the state's own GeneratePreview for each new transform, so only the transform-dependent work is
 * redone. Cancellation at either checkpoint yields an empty state marked canceled, which in turn
 * produces an empty canceled preview.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia
{
	public static partial class Procs
	{
		/// <summary>
		/// Pairs the inputs a preview was computed from with its result; as a struct it is copied
		/// on assignment, so holders replace their stored copy as a whole.
		/// </summary>
		internal struct CopyMovePreviewState
		{
			public readonly Parts InputParts;
			public readonly bool IncludeContext;
			public HashSet<GeometryTable.FullSubentPath> RequestedMapping;
			public bool IsCanceled;

			/// <summary>
			/// Visible leaf parts to draw; null in a state made by CreateEmpty.
			/// </summary>
			public readonly Parts PreviewParts;

			public CopyMovePreviewState(Parts inputParts, bool includeContext, HashSet<GeometryTable.FullSubentPath> requestedMapping, Parts previewParts, bool isCanceled = false)
			{
				InputParts = inputParts;
				IncludeContext = includeContext;
				RequestedMapping = requestedMapping;
				PreviewParts = previewParts;
				IsCanceled = isCanceled;
			}

			/// <summary>
			/// Returns true only when the context flag, the parts and the requested mapping all
			/// match the cached ones.
			/// </summary>
			public bool IsCompatibleWith(Parts inputParts, bool includeContext, HashSet<GeometryTable.FullSubentPath> requestedMapping)
			{
				if (includeContext != IncludeContext)
					return false;
				if (!inputParts.Equals(InputParts))
					return false;
				// A null set and an empty set count as different, so null against {} forces a
				// rebuild; equal sets in any order pass through SetEquals.
				if ((requestedMapping == null) != (RequestedMapping == null))
					return false;
				if (requestedMapping != null)
				{
					if (!requestedMapping.SetEquals(RequestedMapping))
						return false;
				}
				return true;
			}

			public static CopyMovePreviewState CreateEmpty(bool isCanceled = false) => new CopyMovePreviewState(Parts.Empty, false, null, null, isCanceled);

			public async Task<ProcedurePreview> GeneratePreview(OblaVio.Transformations.TransformSRT transform)
			{
				// A canceled state returns a canceled empty preview without loading any brep.
				if (IsCanceled)
					return ProcedurePreview.CreateEmpty(true);
				Dictionary<GeometryTable.FullSubentPath, ProcedurePreview.Subentity> mapping = null;
				if (RequestedMapping != null)
				{
					mapping = new Dictionary<GeometryTable.FullSubentPath, ProcedurePreview.Subentity>();
					foreach (var requestedFsp in RequestedMapping)
					{
						var transformedBrep = await requestedFsp.GetBrep();
						// Applies the brep's own transformation first, then the model-to-global
						// transform of the path's geometry table, then the user transform.
						var globalTransform = transform.ConcatenateAfter(requestedFsp.InstancePath.GeometryTable.GetModelToGlobalTransform().ConcatenateAfter(transformedBrep.Transformation));
						mapping.Add(requestedFsp, new ProcedurePreview.Subentity(transformedBrep.Brep, Conversion.ToTransformation(globalTransform), new List<GeometryTable.SubentId> { requestedFsp.SubentId }));
					}
				}
				// No standalone breps are passed; PreviewParts are moved as a whole by the
				// transform.
				return new ProcedurePreview(new PreviewBrepCollection[0], PreviewParts, Conversion.ToTransformation(transform), PreviewParts, mapping);
			}
		}

		internal static class CopyMovePreview
		{
			public static async Task<CopyMovePreviewState> GeneratePreview(Parts inputParts, bool includeContext, Func<Task<bool>> isCanceledWithYield, ScopeFilters scopeFilters, HashSet<GeometryTable.FullSubentPath> requestedMapping = null)
			{
				var transformedParts = new List<Part>();
				foreach (var (model, guidsForModel) in inputParts.SplitPerModel())
				{
					var declarations = await model.GetDeclarationTable();
					var relations = await model.GetRelationTable();
					var scopeFilter = scopeFilters.GetScopeFilter(model);

					// Expands the selection to complete top-level products within the model's
					// scope filter.
					var partGuidsForModel = CalculationBasis.CalculationUtilities.GetCompleteTopLevelProducts(guidsForModel, declarations, relations, scopeFilter);

					var productsToCopy = new HashSet<QGuid>();

					// With context, the products and all their leaf products to move are gathered;
					// without it, only the top-level products are kept.
					if (includeContext)
						await CopyMoveUtilities.GatherAllLeafProductsToMoveOrCopy(model, partGuidsForModel, productsToCopy, scopeFilter);
					else
					{
						foreach (var product in partGuidsForModel)
							productsToCopy.Add(product);
					}
					// Cancellation is polled once per model, after the gathering step.
					if (await isCanceledWithYield())
					{
						return CopyMovePreviewState.CreateEmpty(true);
					}

					// Hidden products are dropped before reduction to leaves, so they never appear
					// in the preview.
					var leafProductsToMove = CalculationUtilities.GetLeafProducts(productsToCopy.Where(product => declarations.IsVisible(product)), relations, scopeFilter);

					transformedParts.AddRange(leafProductsToMove.Select(g => new Part(model, g)));
				}

				// A last check runs after all models, before the state is built.
				if (await isCanceledWithYield())
				{
					return CopyMovePreviewState.CreateEmpty(true);
				}

				var previewParts = Parts.Create(transformedParts);

				return new CopyMovePreviewState(inputParts, includeContext, requestedMapping, previewParts);
			}
		}
	}
}
