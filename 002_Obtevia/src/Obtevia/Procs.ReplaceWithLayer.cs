/*
 * Replaces the material of selected plates, members and coverings with a single layer of a chosen
 * material and thickness, placed on a side worked out for each product. Validation, preview and
 * execution each start with UpdateState. It caches, per model, the selected parts, their top-level
 * products and preview data for each product, and it records whether the selection can be used.
 * Validation fills in a default side state when the user has not edited it. Preview builds and
 * colours the layer breps still missing for each product's current side, and execution assigns the
 * material to each side group through MaterialAssignmentHelper.
 */
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using static Obtevia.Library.MaterialTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.GeometryTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
	public static partial class Procs
	{
		/// <summary>
		/// Parameter bag for the procedure. Each property reads and writes the base store under one
		/// of the name constants, so those constants are the keys that parameter validations and
		/// LastModifiedBy refer to.
		/// </summary>
		public class ReplaceWithLayerInput : ProcedureInput
		{
			public const string MaterialName = "Material";
			public const string ThicknessName = "Thickness";
			public const string PartsName = "Parts";
			/// <summary>
			/// Key for the per-product side state; its display text differs from the property name
			/// CoreAlignments.
			/// </summary>
			public const string CoreAlignmentsName = "Wall chain state";
			/// <summary>
			/// Static list returned by ParameterTypes. Each entry pairs a key with the type its
			/// value is stored as, with Thickness stored as a nullable double.
			/// </summary>
			private static List<(string, Type)> _inputTypes = new List<(string, Type)>
			{
				(MaterialName, typeof(Material)),
				(ThicknessName,typeof(double?)),
				(PartsName, typeof(Parts)),
				(CoreAlignmentsName, typeof(ProductState)),
			};
			public Material Material { get => GetObject<Material>(MaterialName); set => Set(MaterialName, value); }
			/// <summary>
			/// Reads through GetStruct&lt;double&gt;, so an unset thickness comes back as null,
			/// which validation rejects.
			/// </summary>
			public double? Thickness { get => GetStruct<double>(ThicknessName); set => Set(ThicknessName, value); }
			public Parts Parts { get => GetObject<Parts>(PartsName); set => Set(PartsName, value); }
			public ProductState CoreAlignments { get => GetObject<ProductState>(CoreAlignmentsName); set => Set(CoreAlignmentsName, value); }
			public override IReadOnlyList<(string, Type)> ParameterTypes { get => _inputTypes; }

			protected override ProcedureInput GetEmpty() => new ReplaceWithLayerInput();
		}

		/// <summary>
		/// Keeps state between calls. Validation, preview and execution all refresh it through
		/// UpdateState, and GeneratePreview also relies on the thickness, material and evaluation
		/// left by an earlier call.
		/// </summary>
		internal class ReplaceWithLayerProcedure : Procedure
		{
			/// <summary>
			/// Outcome of the last UpdateState: NoSelection when no parts are given, InvalidType
			/// when a top-level product is not a plate, member or covering.
			/// </summary>
			private enum StateEvaluation { Ok, NoSelection, InvalidType };

			/// <summary>
			/// Thickness and material seen by the last UpdateState; a change to either clears the
			/// cached previews.
			/// </summary>
			double? _thickness;
			Material _material;
			StateEvaluation _stateEvaluation = StateEvaluation.NoSelection;

			/// <summary>
			/// Per-model cache of the selected parts, their top-level products and the preview
			/// breps for each product keyed by side. UpdateState drops models that are no longer
			/// selected.
			/// </summary>
			private Dictionary<Model, ModelInfo> _modelInfos = new Dictionary<Model, ModelInfo>();

			public ReplaceWithLayerProcedure() : base(Localization.ProceduresAssignCore)
			{
			}

			/// <summary>
			/// True only for plates, members and coverings; one product of any other type makes
			/// UpdateState report InvalidType.
			/// </summary>
			public static bool ValidType(QGuid topLevelProduct, DeclarationTableState declarations)
			{
				return declarations.IsOfType(topLevelProduct, IfcObjectDefinitionEnum.IfcPlate) ||
				declarations.IsOfType(topLevelProduct, IfcObjectDefinitionEnum.IfcMember) ||
				declarations.IsOfType(topLevelProduct, IfcObjectDefinitionEnum.IfcCovering);
			}

			/// <summary>
			/// Collects one message per failing check and returns them joined by newlines. The
			/// returned input may be a clone that carries a generated side state.
			/// </summary>
			public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				// A null input is treated as an empty one, so it fails on selection, thickness and
				// material rather than on its type.
				if (procedureInput == null)
					procedureInput = new ReplaceWithLayerInput();

				var input = procedureInput as ReplaceWithLayerInput;
				if (input == null)
					return new ProcedureValidation(new ReplaceWithLayerInput(), false, Localization.IncorrectProcedureInput);

				if (Obtevia.Session.Mode != SessionMode.Edit)
					return new ProcedureValidation(input, false, Localization.ReadOnlySession);

				var parameterValidations = new Dictionary<string, ParameterValidation>();
				var validationMessages = new List<string>();
				ProcedureInput inputToReturn = input;

				// Refreshes the cache and _stateEvaluation before they are read below.
				await UpdateState(input, scopeFilters, isCanceledWithYield);


				if (_stateEvaluation == StateEvaluation.NoSelection)
				{
						validationMessages.Add(Localization.NoPartsSelected);
						parameterValidations["Parts"] = new ParameterValidation(false, validationMessages.Last());
				}
				else if (_stateEvaluation == StateEvaluation.InvalidType)
				{
						validationMessages.Add(Localization.ProceduresAssignCoreSelectionFilterAll);
						parameterValidations["Parts"] = new ParameterValidation(false, validationMessages.Last());
				}
				else
				{
					parameterValidations["Parts"] = new ParameterValidation(true, "");
					// The side state is replaced only when the user has not set it. Marking it
					// ModifiedBy.Procedure lets later validations keep regenerating it until the
					// user edits it.
					if (input.LastModifiedBy(ReplaceWithLayerInput.CoreAlignmentsName) != ModifiedBy.User)
					{
						// The clone is edited so the caller's input stays unchanged.
						inputToReturn = input.Clone();
						inputToReturn.Set(ReplaceWithLayerInput.CoreAlignmentsName, GenerateProductState(), ModifiedBy.Procedure);
					}
				}

				// Thickness must be at least 0.001. For example, 0.0005 or an unset value fails,
				// while 0.001 passes.
				if (input.Thickness == null || input.Thickness.Value < 0.001)
				{
					validationMessages.Add(Localization.ProceduresAssignCoreMinimalThickness);
					parameterValidations[ReplaceWithLayerInput.ThicknessName] = new ParameterValidation(false, validationMessages.Last());
				}
				else
					parameterValidations[ReplaceWithLayerInput.ThicknessName] = new ParameterValidation(true, "");

				if (input.Material == null)
				{
					validationMessages.Add(Localization.NoMaterialSet);
					parameterValidations[ReplaceWithLayerInput.MaterialName] = new ParameterValidation(false, validationMessages.Last());
				}
				else
					parameterValidations[ReplaceWithLayerInput.MaterialName] = new ParameterValidation(true, "");

				// Valid only when none of the three checks added a message; the per-parameter
				// results are returned either way.
				if (validationMessages.IsNullOrEmpty())
					return new ProcedureValidation(inputToReturn, true, "", parameterValidations);
				else
					return new ProcedureValidation(inputToReturn, false, string.Join("\n", validationMessages), parameterValidations);
			}

			public override bool CanGeneratePreview => true;
			/// <summary>
			/// Returns an empty, unsuccessful preview until an earlier call has cached a thickness,
			/// a material and an Ok state.
			/// </summary>
			public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput, Func<Task<bool>> isCanceledWithYield, ScopeFilters scopeFilters, HashSet<FullSubentPath> requestedMapping = null)
			{
				if (_thickness == null || _material == null || _stateEvaluation != StateEvaluation.Ok)
					return ProcedurePreview.CreateEmpty(false);

				if (!(procedureInput is ReplaceWithLayerInput input))
					return ProcedurePreview.CreateEmpty(false);

				// Refreshes again because this input may differ from the validated one. A changed
				// thickness or material clears the cached breps here.
				await UpdateState(input, scopeFilters, isCanceledWithYield);

				try
				{
					// Any exception while building breps yields an empty preview instead of
					// propagating.
					await GenerateMissingPreviews(input.CoreAlignments, scopeFilters, isCanceledWithYield);
				}
				catch
				{
					return ProcedurePreview.CreateEmpty(false);
				}

				if (await isCanceledWithYield.Invoke())
					return ProcedurePreview.CreateEmpty(isCanceled: true);

				// Breps are picked by each product's current side, so changing the side state only
				// needs previews for sides not yet cached.
				return await WallChainingPreviewUtils.CollectFromModelInfos(_modelInfos, input.Parts, (guid, model) => GetCurrentAlignment(guid, model, input.CoreAlignments));
			}

			/// <summary>
			/// Works model by model. Non-editable models are skipped, an exception in one model is
			/// recorded while the next model is still processed, and cancellation is checked after
			/// each model.
			/// </summary>
			public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				var errors = new ErrorCollection(this.Name);
				var exceptions = new List<Exception>();

				if (!(procedureInput is ReplaceWithLayerInput input))
				{
					errors.AddError(new CalculationError(QLogLevel.Error, Localization.IncorrectProcedureInput));
					return new ProcedureExecutionResult("", "", "", errors, exceptions);
				}

				await UpdateState(input, scopeFilters, isCanceledWithYield);

				// Covers both no selection and invalid types; thickness and material are not
				// checked again here.
				if (_stateEvaluation != StateEvaluation.Ok)
				{
					errors.AddError(new CalculationError(QLogLevel.Error, "Invalid state for AssignCoreMaterial"));
					return new ProcedureExecutionResult("", "", "", errors, exceptions);
				}

				bool isCanceled = false;
				foreach (var (model, modelInfo) in _modelInfos)
				{
					if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
						continue;

					try
					{
						var scopeFilter = scopeFilters.GetScopeFilter(model);
						var materials = await model.GetMaterials();
						// The material is added to the model's material collection, and the value
						// returned is what gets assigned.
						var materialToAssign = input.Material.AddCopyTo(materials);

						var helper = new MaterialAssignmentHelper(model);

						// Products that share a side go to AssignMaterial together, in one call
						// per side.
						var alignmentGroups = modelInfo.InputProducts.GroupBy(guid => GetCurrentAlignment(guid, model, input.CoreAlignments));

						foreach (var alignmentGroup in alignmentGroups)
						{
							await helper.AssignMaterial(alignmentGroup, materialToAssign, _thickness, alignmentGroup.Key, scopeFilter, errors, isCanceledWithYield);
						}

						// Frees brep memory held by the model's ready geometry once assignment is
						// done.
						if (model.TryGetReadyGeometry(out var geometry))
						{
							geometry.FreeBrepMemory();
						}
					}
					catch (Exception e)
					{
						exceptions.Add(e);
					}
					if (await isCanceledWithYield.Invoke())
					{
						isCanceled = true;
						break;
					}
				}
				// The type summary covers the parts of every cached model, including models
				// skipped as non-editable or not reached after cancellation.
				var typesString = await IfcQueryUtils.GetTypes(_modelInfos.ToDictionary(info => info.Key, info => info.Value.InputParts));

				return new ProcedureExecutionResult(Localization.ReplacedWith + " " + input.Material.Name + " " + Localization.Layer, typesString, "", errors, exceptions, isCanceled);
			}

			/// <summary>
			/// Rebuilds the cache only where needed. A model's entry is recomputed when the model
			/// is new or its selected parts differ; otherwise its previews are kept.
			/// </summary>
			private async Task UpdateState(ReplaceWithLayerInput input, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				if (input.Parts == null || !input.Parts.Any())
				{
					ResetPreviews();
					_stateEvaluation = StateEvaluation.NoSelection;
					return;
				}

				bool inputChanged = false;

				// Nullable comparison, so a change from null to a value, or from a value to null,
				// also counts.
				if (_thickness != input.Thickness)
				{
					_thickness = input.Thickness;
					inputChanged = true;
				}

				// Counts as a change when exactly one of the two is null, or when Equals reports a
				// difference.
				if ((input.Material == null && _material != null) || (input.Material != null && _material == null) || (input.Material != null && !input.Material.Equals(_material)))
				{
					_material = input.Material;
					inputChanged = true;
				}

				if (inputChanged)
					ResetPreviews();

				HashSet<Model> inputModels = new HashSet<Model>();
				// Models no longer in the selection are removed from the cache after the loop.
				foreach (var (model, inputParts) in input.Parts.SplitPerModel())
				{
					inputModels.Add(model);

					var declarations = await model.GetDeclarationTable();
					var relations = await model.GetRelationTable();

					var scopeFilter = scopeFilters.GetScopeFilter(model);

					// A cache hit needs the same set of parts; SetEquals makes the order
					// irrelevant.
					if (!_modelInfos.TryGetValue(model, out var modelInfo) || !inputParts.SetEquals(modelInfo.InputParts))
					{
						var topLevelProducts = inputParts.GetCompleteTopLevelProducts(declarations, relations, scopeFilter).ToArray();

						foreach (var topLevelProduct in topLevelProducts)
						{
							// Returns on the first invalid product with the state InvalidType,
							// skipping the remaining models and the stale-model cleanup.
							if (!ValidType(topLevelProduct, declarations))
							{
								_stateEvaluation = StateEvaluation.InvalidType;
								return;
							}
						}

						// The new entry replaces the old one, and ResetProductInfos then prepares
						// its per-product data.
						_modelInfos[model] = modelInfo = new ModelInfo(inputParts, topLevelProducts);

						await WallChainingPreviewUtils.ResetProductInfos(modelInfo, model, scopeFilter, isCanceledWithYield);
					}
				}

				// ToList copies the keys first, because removing entries from the dictionary while
				// enumerating it would throw.
				foreach (var staleModel in _modelInfos.Keys.Where(m => !inputModels.Contains(m)).ToList())
					_modelInfos.Remove(staleModel);

				_stateEvaluation = StateEvaluation.Ok;
			}


			/// <summary>
			/// Clears the cached breps for every side of every product but keeps the product
			/// entries, so the next preview rebuilds them.
			/// </summary>
			private void ResetPreviews()
			{
				foreach (var modelInfo in _modelInfos.Values)
				{
					foreach (var info in modelInfo.ProductInfos.Values)
					{
						info.PreviewBrepsPerSide.Clear();
					}
				}
			}

			/// <summary>
			/// Builds a default side state from the groups of all cached models; GetAlignment reads
			/// states 0 to 2 from it.
			/// </summary>
			private ProductState GenerateProductState()
			{
				var groups = new List<List<QGuid>>();
				foreach (var (_, modelInfo) in _modelInfos)
				{
					groups.AddRange(modelInfo.Groups);
				}
				return new ProductState(3, groups);
			}

			/// <summary>
			/// For each model, gathers the products whose current side has no cached breps and
			/// requests previews once per side. It then colours them with the material colour and
			/// stores them. _thickness must be non-null, which GeneratePreview checks first.
			/// </summary>
			private async Task GenerateMissingPreviews(ProductState coreAlignments, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				foreach (var (model, modelInfo) in _modelInfos)
				{
					var helper = new MaterialAssignmentHelper(model);

					// The result is discarded; the call is awaited so the model's geometry is
					// available before previews are requested.
					_ = await model.GetGeometry();

					var scopeFilter = scopeFilters.GetScopeFilter(model);

					var alignmentDict = new Dictionary<LeadSurfaceUse, List<QGuid>>(); // storing multiple guids so that we can loop over all Gernerating breps in one segement

					foreach (var guid in modelInfo.InputProducts)
					{
						var alignment = GetCurrentAlignment(guid, model, coreAlignments);

						// Only sides without cached breps are requested; a product whose side is
						// already cached is skipped.
						if (!modelInfo.ProductInfos[guid].PreviewBrepsPerSide.ContainsKey(alignment))
						{
							if (alignmentDict.TryGetValue(alignment, out var productsPerAlignment))
							{
								productsPerAlignment.Add(guid);
							}
							else
							{
								alignmentDict[alignment] = new List<QGuid> { guid };
							}
						}
					}

					if (alignmentDict.Count != 0)
					{
						foreach (var (side, guids) in alignmentDict)
						{
							var previewsForGroup = await helper.GetPreviewBreps(guids, _thickness.Value, side, scopeFilter, isCanceledWithYield);
							foreach (var (groupGuid, breps) in previewsForGroup)
							{
								foreach (var b in breps)
									b.AddColor(_material.Color.AsInt);
								if (modelInfo.ProductInfos.TryGetValue(groupGuid, out var info))
									info.PreviewBrepsPerSide[side] = breps;
							}
							// Products the helper returned nothing for get an empty list, so they
							// count as cached and are not requested again.
							foreach (var withEmptyResult in guids.Where(g => !previewsForGroup.ContainsKey(g)))
							{
								if (modelInfo.ProductInfos.TryGetValue(withEmptyResult, out var info))
									info.PreviewBrepsPerSide[side] = new List<Brep>();
							}
						}
					}
				}
			}

			/// <summary>
			/// Falls back to Both when the model is not cached, to Reference when the product is
			/// unknown, and to the product's original side when no state is given.
			/// </summary>
			private LeadSurfaceUse GetCurrentAlignment(QGuid productGuid, Model model, ProductState alignments)
			{
				if (!_modelInfos.TryGetValue(model, out var modelInfo))
					return LeadSurfaceUse.Both;
				if (!modelInfo.ProductInfos.TryGetValue(productGuid, out var productInfo))
					return LeadSurfaceUse.Reference;

				if (alignments == null)
					return productInfo.OriginalSide;

				return GetAlignment(productInfo.OriginalSide, alignments.GetState(productGuid));
			}

			/// <summary>
			/// State 0 keeps the original side and 1 selects Both. State 2 flips the side:
			/// Reference becomes Opposing, and any other original, Both included, becomes
			/// Reference. Unknown states keep the original.
			/// </summary>
			private static LeadSurfaceUse GetAlignment(LeadSurfaceUse original, uint state)
			{
				switch (state)
				{
					case 0: return original;
					case 1: return LeadSurfaceUse.Both;
					case 2: return original == LeadSurfaceUse.Reference ? LeadSurfaceUse.Opposing : LeadSurfaceUse.Reference;
					default: return original;
				}
			}
		}
	}
}
