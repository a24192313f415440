/*
 * Moves or copies a set of products and rebuilds the openings they sit in, patching the old
 * opening closed and cutting a subtractor solid out of walls and slabs at the new place.
 * Initialize must run first: it builds the opening extractor and records the opening axis, the
 * center point and the full set of products to move. MoveProducts and CopyAndMoveProducts both go
 * through DoMoveProducts, which calls HealAndCutOpenings once per transform. Every call adds
 * world-space brep edits to one shared dictionary keyed by instance path, and ApplyChanges then
 * writes those edits, updates opening relations and transforms the products. Patches and
 * subtractors are cached in fields and reused across transforms and calls until Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.RecognitionUtils;
using Obtevia.Utils;
using OblaVio;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.ClashDetection;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
	using InstancePath = GeometryTable.InstancePath;

	public partial class WindowDoorMover
	{
		/// <summary>
		/// Random generator handed to the copy helpers and to UpdateOpeningRelations; it stays null
		/// when the constructor gets no argument.
		/// </summary>
		private readonly MT19937 _twister;
		/// <summary>
		/// Assigned only in Initialize, yet Reset and the subtractor and patch methods read it, so
		/// Initialize has to run before any of them.
		/// </summary>
		private OpeningExtractor _openingExtractor;
		/// <summary>
		/// Direction of the first opening the extractor found, or null when it found none; later
		/// steps turn it by each transform before comparing face normals with it.
		/// </summary>
		private IwVector3d? _openingAxis;
		private IwVector3d? _centerPoint;
		/// <summary>
		/// For each product, the faces (with the instance path of the element they belong to) that
		/// fill its old opening; built lazily by GeneratePatches and kept until Reset.
		/// </summary>
		private List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)>? _patches;
		/// <summary>
		/// One subtractor solid per product at the product's current position; GenerateSubtractors
		/// clones and transforms it for each move, so the cached solid itself never moves.
		/// </summary>
		private List<(QGuid Product, Brep Brep)>? _subtractors;

		/// <summary>
		/// When true, the subtractor is tested against the product's geometry before cutting, and
		/// the opening is rebuilt from its new faces and tested again after the cut.
		/// </summary>
		public bool CheckOpeningSufficiency { get; set; } = true;

		public WindowDoorMover(MT19937 twister = null)
		{
			_twister = twister;
		}

		/// <summary>
		/// Nulling the two caches makes the next InitializeSubtractors or GenerateSubtractors
		/// rebuild patches and subtractors from the extractor's current openings.
		/// </summary>
		public virtual void Reset()
		{
			_openingExtractor.Reset();
			_productsToMove.Clear();
			_patches = null;
			_subtractors = null;
		}

		/// <summary>
		/// Returns the live set itself, so callers see later changes made by Initialize and Reset.
		/// </summary>
		public HashSet<QGuid> ProductsToMove => _productsToMove;
		public IwVector3d? OpeningAxis => _openingAxis;
		public IwVector3d? CenterPoint => _centerPoint;
		/// <summary>
		/// When true, subtractors are first taken from the products' own IFC data, and patches are
		/// used only for products still without one.
		/// </summary>
		public bool PreferSubtractorFromIfcData { get; set; } = false;
		/// <summary>
		/// The input sequence is enumerated several times, so it must yield the same items each
		/// time; the method returns true on every path.
		/// </summary>
		public async virtual Task<bool> Initialize(IEnumerable<QGuid> productsToMove, Model model, ScopeFilter scopeFilter, HashSet<QGuid>? allowedProducts = null)
		{
			Model = model;
			// The extractor works with a fixed tolerance of 1e-05.
			_openingExtractor = new(model, 1e-05);

			await _openingExtractor.ExamineProducts(productsToMove, scopeFilter);

			// Only the first found opening decides the axis; with several openings the others are
			// not consulted here.
			if (_openingExtractor.FoundOpenings.Count > 0)
				_openingAxis = await _openingExtractor.GetOpeningDirection((_openingExtractor.FoundOpenings.First().Item2), scopeFilter);
			else
				_openingAxis = null;

			// The set is cleared and refilled, so a second Initialize replaces the previous
			// selection rather than adding to it.
			_productsToMove.Clear();
			_productsToMove.UnionWith(productsToMove);
			// Products found inside the openings are added only when allowedProducts is null,
			// empty or contains them; for example, with allowedProducts null every product inside
			// an opening is added.
			_productsToMove.UnionWith(_openingExtractor.ProductsInsideOpenings.Where(guid => allowedProducts.IsNullOrEmpty() || allowedProducts!.Contains(guid)));

			_centerPoint = await _openingExtractor.GetCenterPoint(scopeFilter);

			// Related voids are looked up from the caller's original products, not from the
			// enlarged set built just above.
			_productsToMove.UnionWith(
				OpeningExtractor.FindRelatedVoids(productsToMove, await Model.GetRelationTable(), scopeFilter).
						Select(item => item.Value));

			return true;
		}

		/// <summary>
		/// Returns null when no opening was found; otherwise measures from centerPoint along
		/// direction to the first opening only.
		/// </summary>
		public async Task<double?> GetDistanceToFirstOpening(IwVector3d direction, IwVector3d centerPoint)
		{
			if (_openingExtractor.FoundOpenings.Count == 0)
				return null;

			return await OpeningExtractor.GetDistanceToOpening(
				_openingExtractor.FoundOpenings.First().Item2, direction, centerPoint);
		}

		/// <summary>
		/// Each cache is built only while it is null or empty, so repeated calls reuse earlier
		/// work; the subtractors are built from the patches, so patches come first.
		/// </summary>
		public async Task InitializeSubtractors(
				ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
		{
			if (_patches.IsNullOrEmpty())
				_patches = await GeneratePatches();

			if (_subtractors.IsNullOrEmpty())
				_subtractors = await GenerateSubtractorsFromPatches(_patches, errors, isCanceledWithYield, scopeFilter);
		}

		/// <summary>
		/// A plain move uses a single transform, heals the old opening and passes no copy mapping
		/// and no patch override.
		/// </summary>
		public async Task<bool> MoveProducts(TransformSRT finalTransform,
				Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, bool updateOpeningGeometryInIfc = true,
				ErrorCollection? moveErrors = null)
		{
			return await DoMoveProducts(Std.ToEnumerable(finalTransform), isCanceledWithYield, scopeFilter,
					true, updateOpeningGeometryInIfc, null, null, moveErrors);
		}

		public async Task<bool> CopyAndMoveProducts(IEnumerable<TransformSRT> transforms, Func<Task<bool>> isCanceledWithYield,
				ScopeFilter scopeFilter, ErrorCollection? copyErrors = null)
		{
			// Materialised so the number of copies and the transform per copy come from the same
			// list.
			var finalTransforms = transforms.ToList();

			// One original-to-copy dictionary per transform; the i-th transform later uses the
			// i-th dictionary.
			OriginalsToCopies = await CopyOriginalProducts(finalTransforms.Count, scopeFilter);
			// Copies pass healOpenings false, so the openings of the originals are left as they
			// are and only new openings are cut.
			if (!await DoMoveProducts(finalTransforms, isCanceledWithYield, scopeFilter,
					false, true, OriginalsToCopies, null, copyErrors))
			{
				// The model already contains the copies at this point, so on failure they are
				// deleted before returning false.
				await DeleteCreatedCopies(CreatedCopies(), scopeFilter, copyErrors);

				copyErrors?.AddError(new CalculationError(QLogLevel.Error,
						"Failed to move created copies; copies were removed as well", (string?)null));
				return false;

				// Skips entries that map a product to itself, since those are originals rather
				// than created copies.
				IEnumerable<QGuid> CreatedCopies()
				{
					foreach (var map in OriginalsToCopies)
						foreach (var g in map.Where(item => item.Key != item.Value).Select(item => item.Value))
							yield return g;
				}
			}
			return true;
		}

		/// <summary>
		/// Appends world-space clones of each moved product's breps to the caller's list without
		/// clearing it; opening elements are left out.
		/// </summary>
		public async Task GetBrepsToBeMoved(List<Brep> breps)
		{
			var geomTable = await Model.GetGeometry();
			var declarations = await Model.GetDeclarationTable();
			foreach (var g in ProductsToMove)
			{
				if (!declarations.IsOfType(g, IfcObjectDefinitionEnum.IfcOpeningElement))
				{
					foreach (var item in await CalculationUtilities.GetLabeledBreps(g, geomTable))
						breps.Add(item.Brep.GetTransformedClone(item.Transformation));
				}
			}
		}

		/// <summary>
		/// Set by CopyAndMoveProducts; stays null until a copy has been made.
		/// </summary>
		public List<Dictionary<QGuid, QGuid>>? OriginalsToCopies { get; private set; }
		private HashSet<QGuid> _productsToMove = new();
		protected Model Model { get; set; }
		/// <summary>
		/// True only when the product owning the path is in scope and is a window or a door.
		/// </summary>
		protected async Task<bool> PathBelongsToWindowOrDoor(InstancePath path, ScopeFilter scopeFilter)
		{
			var declarations = await Model.GetDeclarationTable();
			return scopeFilter.IsInScope(path.ProductGuid) && TypesUtilities.IsWindowOrDoor(declarations, path.ProductGuid);
		}
		/// <summary>
		/// Decides whether the move needs new openings, builds the subtractors, optionally patches
		/// the old opening, then cuts; all geometry edits go into changes and nothing is written to
		/// the model here.
		/// </summary>
		protected async Task<(bool Ok, ChangeSet ChangeSet)> HealAndCutOpenings(TransformSRT finalTransform, ScopeFilter scopeFilter,
				Func<Task<bool>> isCanceledWithYield, Dictionary<InstancePath, Brep> changes, bool healOpenings = true,
				Dictionary<QGuid, QGuid>? mapping = null, List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)>? patches = null,
				ErrorCollection? moveErrors = null)
		{
			// A translation parallel to the opening axis (within 0.001) only slides the product
			// through its own opening, so it counts as moved only with a copy mapping, rotation,
			// flip or a translation off the axis; for example, pushing a window deeper into its
			// wall needs no new cut.
			bool hasOpeningMoved = !mapping.IsNullOrEmpty() || finalTransform.HasRotation || finalTransform.HasFlip || (finalTransform.HasTranslation && !finalTransform.Translation.IsParallelTo(OpeningAxis.GetValueOrDefault(), 0.001));
			// The change set is returned even when nothing is cut, so the transform is still
			// applied to its products; copies move the mapped copy guids instead of
			// ProductsToMove.
			var changeSet = new ChangeSet { Relations = new(), Transform = finalTransform, Products = mapping != null ? mapping.Values.ToHashSet() : ProductsToMove };

			var subtractors = await GenerateSubtractors(finalTransform, hasOpeningMoved, moveErrors, isCanceledWithYield, mapping, scopeFilter);
			// A null list means at least one subtractor could not be built, which aborts the whole
			// move.
			if (subtractors is null)
				return (false, changeSet);

			if (hasOpeningMoved && healOpenings)
			{
				// An explicit patches argument overrides the cache; an empty patch list makes
				// RemoveOpeningFaces return false, which aborts the move.
				if (!await RemoveOpeningFaces(patches ?? _patches!, changes))
					return (false, changeSet);
			}

			// Patching runs before cutting, so a new cut that overlaps the old opening is made in
			// the already patched shape.
			if (hasOpeningMoved && !await CutSubtractors(subtractors, finalTransform, changes, moveErrors, changeSet.Relations, scopeFilter))
				return (false, changeSet);

			return (true, changeSet);
		}
		/// <summary>
		/// Geometry edits and opening relations go into one model diff that is applied first; the
		/// product transforms run after it as a separate modification, and the method returns true
		/// on every path.
		/// </summary>
		protected async Task<bool> ApplyChanges(Dictionary<InstancePath, Brep> changes, IEnumerable<ChangeSet> changeSets,
				ScopeFilter scopeFilter, ErrorCollection errors, bool updateOpeningGeometryInIfc = true)
		{
			var geomMetaDataTable = await Model.GetGeometryMetaData();

			var modelDiff = await ModelModifications.StartFrom(Model);

			await ApplyGeometryChanges(changes, geomMetaDataTable, modelDiff.GeometryTableModifications, modelDiff.GeometryMetaDataModifications, errors);

			foreach (ChangeSet changeSet in changeSets)
			{
				foreach (var (windowToPlace, shape, wallWithOpening) in changeSet.Relations)
				{
					// Each relation gets the cut shape together with the inverse of its change
					// set's transform.
					await OpeningExtractor.UpdateOpeningRelations(windowToPlace, wallWithOpening, Model, modelDiff, scopeFilter, updateOpeningGeometryInIfc, shape, changeSet.Transform.Invert(), _twister);
				}
			}
			await Model.ApplyModification(modelDiff);

			await ApplyTransformations(changeSets, scopeFilter, errors);

			return true;
		}

		/// <summary>
		/// Every transform shares one changes dictionary, so several copies cut into the same wall
		/// build on each other's results; the model is touched only after every transform has
		/// succeeded.
		/// </summary>
		protected async Task<bool> DoMoveProducts(IEnumerable<TransformSRT> transforms, Func<Task<bool>> isCanceledWithYield,
				ScopeFilter scopeFilter, bool healOpenings = true, bool updateOpeningGeometryInIfc = true,
				List<Dictionary<QGuid, QGuid>>? mappings = null,
				List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)>? patches = null,
				ErrorCollection? moveErrors = null)
		{
			var changes = new Dictionary<InstancePath, Brep>();


			int i = 0;
			var changeSets = new List<ChangeSet>();
			foreach (var transform in transforms)
			{
				// Picks the mapping with the same index as the transform; for example, with two
				// mappings and three transforms the third transform gets null and is handled as a
				// plain move.
				var mapping = mappings.IsNullOrEmpty() || mappings!.Count <= i++ ? null : mappings[i - 1];
				var (ok, changeSet) = await HealAndCutOpenings(transform, scopeFilter,
						isCanceledWithYield, changes, healOpenings, mapping, patches, moveErrors);
				// Returning here leaves the model unchanged, since ApplyChanges has not run yet.
				if (!ok)
					return false;
				changeSets.Add(changeSet);
			}
			return await ApplyChanges(changes, changeSets, scopeFilter, moveErrors, updateOpeningGeometryInIfc);
		}

		/// <summary>
		/// Widens the products to move to their complete top-level products, expands those to all
		/// leaf products, then asks for numberOfCopies copies of that leaf set.
		/// </summary>
		protected async Task<List<Dictionary<QGuid, QGuid>>> CopyOriginalProducts(int numberOfCopies, ScopeFilter scopeFilter)
		{
			var declarations = await Model.GetDeclarationTable();
			var relations = await Model.GetRelationTable();

			HashSet<QGuid> productsToMove = new();
			var topLevelProducts =
					CalculationUtilities.GetCompleteTopLevelProducts(ProductsToMove, declarations, relations, scopeFilter, null);

			await CopyMoveUtilities.GatherAllLeafProductsToMoveOrCopy(Model, topLevelProducts, productsToMove, scopeFilter, _twister);

			return await CopyMoveHelper.CreateCopies(productsToMove, numberOfCopies, Model, scopeFilter, _twister);
		}

		/// <summary>
		/// All deletions go into one modification that is applied once at the end.
		/// </summary>
		protected async Task DeleteCreatedCopies(IEnumerable<QGuid> copies, ScopeFilter scopeFilter, ErrorCollection? errors)
		{
			var modelModification = await ModelModifications.StartFrom(Model);

			foreach (var c in copies)
				await ProductDeletingHelper.SimpleDeleteProduct(Model, modelModification, c, errors, scopeFilter);

			await Model.ApplyModification(modelModification);
		}
		/// <summary>
		/// Collects walls and slabs near the subtractor's bounding box into the caller's set; a
		/// subtractor with no bounding box adds nothing.
		/// </summary>
		protected virtual async Task FindProductsToSubtractFrom(Brep subtractor, HashSet<QGuid> productsToSubtractFrom, ScopeFilter scopeFilter, bool preciseCheck)
		{
			var optBBox = subtractor.CalculateBoundingBox();
			if (optBBox is null)
				return;

			var relations = await Model.GetRelationTable();
			var declarations = await Model.GetDeclarationTable();
			var spatialTree = await Model.GetSpatialTree();

			HashSet<QGuid> visited = new();
			foreach (var product in CalculationUtilities.NearElements(
					optBBox.Value, declarations, spatialTree, QGuid.Empty,
					subtractor.GetTolerance(), scopeFilter, true))
			{
				// Moved products are skipped so the subtractor never cuts into the products being
				// placed.
				if (_productsToMove.Contains(product))
					continue;

				var parent = relations.GetParent(product, scopeFilter);
				// Parts are replaced by their parent when one exists, so an aggregated wall is
				// tested and reported once as a whole.
				var toAdd = parent.IsValid ? parent : product;

				if (!visited.Add(toAdd))
					continue;

				var type = declarations.Get(toAdd);
				// Opening elements and everything other than walls and slabs are never cut.
				if (type.IsOfType(IfcObjectDefinitionEnum.IfcOpeningElement))
					continue;

				if (!type.IsOfType(IfcObjectDefinitionEnum.IfcWall) && !type.IsOfType(IfcObjectDefinitionEnum.IfcSlab))
					continue;

				// The precise check asks for a real clash with the product's geometry rather than
				// just bounding-box closeness.
				if (preciseCheck && !await HasClashWith(subtractor, toAdd, Model, scopeFilter))
					continue;

				productsToSubtractFrom.Add(toAdd);
			}
		}

		/// <summary>
		/// Collects the transforms of every change set into one geometry diff and one metadata diff
		/// and applies them together; the result is always true.
		/// </summary>
		private async Task<bool> ApplyTransformations(IEnumerable<ChangeSet> changeSets, ScopeFilter scopeFilter, ErrorCollection errors)
		{
			var geomTable = await Model.GetGeometry();
			var geomDiff = GeometryTableModifications.StartFrom(geomTable);

			var geomMetaDataTable = await Model.GetGeometryMetaData();
			var geomMetaDataDiff = GeometryMetaDataModifications.StartNew();

			var declarations = await Model.GetDeclarationTable();

			var relations = await Model.GetRelationTable();

			foreach (ChangeSet changeSet in changeSets)
			{
				await ApplyTransformation(changeSet.Transform, scopeFilter, changeSet.Products, declarations,
						relations, geomTable, geomDiff, geomMetaDataTable, geomMetaDataDiff);
			}

			// Only the geometry and metadata diffs are passed; the other three arguments are null.
			await Model.ApplyModification(geomDiff, geomMetaDataDiff, null, null, null);

			return true;
		}


		/// <summary>
		/// The edited shapes are kept in world space, so each one is brought back into its
		/// instance's local space with the inverse of toWorld before it is stored; a path with no
		/// entry yields an empty brep.
		/// </summary>
		private static async Task ApplyGeometryChanges(
				Dictionary<InstancePath, Brep> changes, GeometryMetaDataTable metaDataTable,
		GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDataDiff,
		ErrorCollection errors)
		{
			await DirectGeometryChange.ExecuteBrepOperation(changes.Keys, async (_, toWorld, originalPath) =>
			{
				if (!changes.TryGetValue(originalPath, out var shape))
					return Brep.Empty();

				shape.Transform(toWorld.Invert());
				return shape;
			}, metaDataTable, geomDiff, geomMetaDataDiff, errors, true);
		}

		private static async Task ApplyTransformation(TransformSRT transform, ScopeFilter scopeFilter, IEnumerable<QGuid> toMove,
											DeclarationTableState declarations, RelationTableState relations,
											GeometryTable geomTable, GeometryTableModifications geomDiff,
											GeometryMetaDataTable geomMetaData, GeometryMetaDataModifications metaDataDiff)
		{
			await CopyMoveUtilities.MoveAllLeafProducts(
					toMove, transform, declarations,
					relations, scopeFilter,
					geomTable, geomMetaData, geomDiff,
					metaDataDiff);
		}

		/// <summary>
		/// Lets the extractor fill a fresh list with the patch faces of every found opening.
		/// </summary>
		private async Task<List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)>> GeneratePatches()
		{
			var patches = new List<(QGuid, List<(InstancePath Path, Brep Brep)>)>();
			await OpeningExtractor.GenerateSubtractors(_openingExtractor.FoundOpenings, patches);

			return patches;

		}

		/// <summary>
		/// Tries three sources in order: IFC data when PreferSubtractorFromIfcData is set, then the
		/// union of each product's patch faces, and finally each window or door's own data for
		/// products still without a subtractor.
		/// </summary>
		private async Task<List<(QGuid Product, Brep Brep)>> GenerateSubtractorsFromPatches(
				List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)> patches,
				ErrorCollection? errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
		{
			var subtractors = new List<(QGuid, Brep)>(patches.Count);
			// Tracks products that already have a subtractor, including their related objects, so
			// later passes skip them.
			using var productsCheckout = ObjectPool.CheckoutHashSet<QGuid>(ProductsToMove.Count, out var productsWithSubtractors);

			if (PreferSubtractorFromIfcData)
			{
				foreach (var product in ProductsToMove)
				{
					var fromIfcData = await OpeningExtractor.GenerateSubtractorFromProduct(Model, product, isCanceledWithYield, scopeFilter, true);
					if (fromIfcData.HasValue)
					{
						errors?.AddError(new CalculationError(QLogLevel.Information, "Subtractor from IFC data was used.", (string?)null, product));
						subtractors.Add((product, fromIfcData.Value));
					}
				}
				// Collected right after the IFC pass so patches of products already covered are
				// skipped below.
				CollectProductsWithSubtractors();
			}

			foreach (var (productWithFaces, patch) in patches)
			{
				if (productsWithSubtractors.Contains(productWithFaces))
					continue;

				// Patch faces are united one by one in region mode; if a union fails the product
				// gets no patch-based subtractor and is left to the fallback pass.
				Brep? subtractor = null;
				foreach (var surface in patch)
				{
					if (subtractor is null)
						subtractor = surface.Brep.Clone();
					else
					{
						subtractor = subtractor.Value.UniteWith(surface.Brep, mode: IGBooleanMode.Region);
						if (subtractor is null)
							break;
					}
				}

				if (subtractor != null)
					subtractors.Add((productWithFaces, subtractor.Value));
			}
			// Refreshed after the patch pass so the fallback only handles products still without a
			// subtractor.
			CollectProductsWithSubtractors();

			var declarations = await Model.GetDeclarationTable();
			foreach (var product in ProductsToMove)
			{
				// The fallback is only tried for windows and doors.
				if (productsWithSubtractors.Contains(product) ||
						(!declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcWindow) && !declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcDoor)))
					continue;

				var fromProduct = await OpeningExtractor.GenerateSubtractorFromProduct(Model, product, isCanceledWithYield, scopeFilter, false);
				if (fromProduct.HasValue)
				{
					errors?.AddError(new CalculationError(QLogLevel.Information, "Subtractor from IFC data was used.", (string?)null, product));
					subtractors.Add((product, fromProduct.Value));
				}
			}
			return subtractors;

			// A subtractor counts for its product and for every object the extractor relates to
			// it, so one opening shared by several products is cut once.
			void CollectProductsWithSubtractors()
			{
				foreach (var (withSubtractor, _) in subtractors)
				{
					productsWithSubtractors.Add(withSubtractor);
					if (_openingExtractor.RelatedObjects.TryGetValue(withSubtractor, out var relatedObjects))
						productsWithSubtractors.UnionWith(relatedObjects);
				}
			}
		}

		/// <summary>
		/// Returns an empty list when the opening did not move, null as soon as any subtractor
		/// fails, and otherwise one prepared subtractor per cached one with its product and
		/// single-side flag.
		/// </summary>
		private async Task<List<(QGuid Product, Brep Brep, bool SingleSideCovered)>?> GenerateSubtractors(TransformSRT transform, bool hasOpeningMoved,
				ErrorCollection? errors, Func<Task<bool>> isCanceledWithYield, Dictionary<QGuid, QGuid>? mapping, ScopeFilter scopeFilter)
		{
			if (_patches.IsNullOrEmpty())
				_patches = await GeneratePatches();

			var subtractors = new List<(QGuid, Brep, bool)>(_patches!.Count);
			if (!hasOpeningMoved)
				return subtractors;

			if (_subtractors.IsNullOrEmpty())
				_subtractors = await GenerateSubtractorsFromPatches(_patches, errors, isCanceledWithYield, scopeFilter);

			var declarations = await Model.GetDeclarationTable();
			foreach (var (product, brep) in _subtractors!)
			{
				// For copies the type checks and messages use the copy's guid, while
				// PrepareSubtractor still receives the original product whose geometry is tested.
				var relevantProduct = mapping == null || !mapping.TryGetValue(product, out var r) ? product : r;
				// Clones before transforming so the cached subtractor keeps its original position
				// for the next transform.
				var subtractor = brep.GetTransformedClone(transform);

				bool isOpeningNeeded = declarations.IsOfType(relevantProduct, IfcObjectDefinitionEnum.IfcDoor) || declarations.IsOfType(relevantProduct, IfcObjectDefinitionEnum.IfcWindow);

				using var productToSubtractFromCheckout = ObjectPool.CheckoutHashSet<QGuid>(10, out var productsToSubtractFrom);
				// Precise clash testing limits the candidates to walls and slabs the moved
				// subtractor actually touches.
				await FindProductsToSubtractFrom(subtractor, productsToSubtractFrom, scopeFilter, true);
				var (newSubtractor, isSingleSideCovered, isThicknessDifferent) =
						await PrepareSubtractor(product, subtractor, transform, productsToSubtractFrom, scopeFilter, isOpeningNeeded, errors, isCanceledWithYield);

				if (isThicknessDifferent)
					errors?.AddError(new CalculationError(QLogLevel.Information, "Thickness is different at the new position; please check the opening.", (string?)null, relevantProduct));
				// One failed subtractor fails the whole transform, so no partial set of openings
				// is cut.
				if (newSubtractor is null || newSubtractor.Value.IsEmpty())
				{
					errors?.AddError(new CalculationError(QLogLevel.Error,
							"Failed to construct a subtractor.", (string?)null, relevantProduct));
					return null;
				}

				var relatedProduct = mapping != null && mapping.ContainsKey(product) ? mapping[product] : product;
				subtractors.Add((relatedProduct, newSubtractor.Value, isSingleSideCovered));
			}
			return subtractors;
		}

		/// <summary>
		/// Unites each product's patch faces into the shapes of the elements they belong to,
		/// closing the old opening; returns false for an empty patch list.
		/// </summary>
		private async Task<bool> RemoveOpeningFaces(
				List<(QGuid Product, List<(InstancePath Path, Brep Brep)> Faces)> patches, Dictionary<InstancePath, Brep> changes)
		{
			if (patches.IsNullOrEmpty())
				return false;
			foreach (var (product, patchedPaths) in patches)
			{
				var related = _openingExtractor.RelatedProducts(product);
				// Skipped when any related product stays in place, so an opening still used by a
				// remaining product is not closed.
				if (related != null && related.Any(id => !_productsToMove.Contains(id)))
					continue;

				foreach (var (path, patch) in patchedPaths)
				{
					// An existing entry in changes is reused so edits chain; otherwise the stored
					// brep is brought to world space.
					var shape = changes.TryGetValue(path, out var item) ? item : (await path.GetBrep()).Brep.GetTransformedClone(path.LeafToWorld());
					var newShape = shape.UniteWith(patch, mode: IGBooleanMode.Region);
					// A failed union keeps the old shape, but the path is still recorded in
					// changes.
					if (newShape.HasValue)
						shape = newShape.Value;
					changes[path] = shape;
				}
			}
			return true;
		}

		/// <summary>
		/// Adds to the caller's set every instance path of the given products, aggregate parts
		/// included.
		/// </summary>
		private async Task GetInstancePathsForProducts(IEnumerable<QGuid> products, HashSet<InstancePath> instancePaths, ScopeFilter scopeFilter)
		{
			var relations = await Model.GetRelationTable();
			var geomTable = await Model.GetGeometry();

			foreach (var product in products)
				instancePaths.UnionWith(await CalculationUtilities.CollectInstancePathsWithAggregates(product, geomTable, relations, scopeFilter));
		}

		/// <summary>
		/// Keeps the products whose reference surface normal at centerPoint lies within maxAngleDev
		/// degrees of the axis, in either direction; products whose lead surfaces report an error
		/// are skipped.
		/// </summary>
		private async Task FindProductsToExamine(IEnumerable<QGuid> products,
				IwVector3d centerPoint, IwVector3d openingAxis, HashSet<QGuid> productToExamine, ScopeFilter scopeFilter, double maxAngleDev = 15)
		{
			foreach (var product in products)
			{
				var (leadSurfaces, error) = await LeadSurfaceCalc.GetLeadSurfaces(product, Model, await Model.GetGeometryCache(), scopeFilter);
				if (error.HasValue)
					continue;

				IwVector3d? normal = leadSurfaces.GetReferenceSurface().GetNormalInPoint(centerPoint);

				double angle = openingAxis.AngleBetweenInDegrees(normal.GetValueOrDefault());
				// The second test accepts normals facing the other way; for example, an angle of
				// 170 gives 180 - 170 = 10, which is within the default 15.
				if (angle.LessOrEqual(maxAngleDev) || (180 - angle).LessOrEqual(maxAngleDev))
					productToExamine.Add(product);
			}
		}

		/// <summary>
		/// Collects sample points of each face: its edge samples plus a regular nbUSamples by
		/// nbVSamples grid over the parameter extent of the edges, keeping only grid points inside
		/// the face.
		/// </summary>
		private static void GetSamplePoints(IEnumerable<Face> faces, List<IwVector3d> samplePoints, int nbUSamples, int nbVSamples)
		{
			foreach (var face in faces)
			{
				//find extents of face
				var tolerance = face.GetTolerance();
				var surface = face.GetSurface();
				IwExtent2dBuilder extentBuilder = new();
				foreach (var (point, weight) in face.SampleEdges())
				{
					samplePoints.Add(point);
					var dropped = surface.DropPoint(point, tolerance);
					if (dropped.HasValue)
						extentBuilder.AddPoint(dropped.Value);
				}
				var extent = extentBuilder.ToExtent();
				if (extent is null)
					return;


				for (int i = 0; i < nbUSamples; ++i)
				{
					// Steps evenly from the minimum to the maximum of the extent; for example,
					// with 3 samples over a u range of 0 to 2 the values are 0, 1 and 2.
					var uVal = extent.Value.Min.x + i * (extent.Value.Max.x - extent.Value.Min.x) / (nbUSamples - 1);
					for (int j = 0; j < nbVSamples; ++j)
					{
						var vVal = extent.Value.Min.y + j * (extent.Value.Max.y - extent.Value.Min.y) / (nbVSamples - 1);
						var point = surface.EvaluatePoint(new IwVector2d(uVal, vVal));
						if (RecognitionUtilities.IsSurfacePointInFace(face, point, true, tolerance))
							samplePoints.Add(point);
					}
				}
			}
		}

		/// <summary>
		/// Calls the single-face overload for each face and returns the largest distance; null
		/// distances are ignored, and the result is null only when every face gave null.
		/// </summary>
		private static double? FindDistance(IEnumerable<Face> faces, IwVector3d direction,
				IwTree<(Face face, IwSurface surface, TransformSRT t)> spatialTree, double sizeOfModel, double tolerance,
				Dictionary<Face, IwSurface> facesToSurfaces)
		{
			double? maxDistance = null;
			foreach (var face in faces)
			{
				var (distance, surface) = FindDistance(face, direction, spatialTree, sizeOfModel);
				// A face is mapped to the surface it hit only when the distance is positive beyond
				// tolerance.
				if (surface != null && distance.GetValueOrDefault().Positive(tolerance))
					facesToSurfaces.Add(face, surface);
				if (maxDistance == null)
					maxDistance = distance;
				else if (distance != null)
					maxDistance = Math.Max(maxDistance.Value, distance.Value);
			}

			return maxDistance;
		}

		/// <summary>
		/// Gathers the breps of the examined products, puts their faces into a spatial tree and
		/// measures how far the reference faces reach along refDirection and the opposite faces
		/// along its negation.
		/// </summary>
		private async Task<(double RefDist, double OppDist)> FindDistances(IEnumerable<QGuid> productsToExamine,
				IEnumerable<Face> refFaces, IEnumerable<Face> oppFaces, IwVector3d refDirection, double tolerance,
				Dictionary<Face, IwSurface> facesToSurfaces, ScopeFilter scopeFilter)
		{
			List<LabeledBrep>? breps = null;

			foreach (var product in productsToExamine)
			{
				if (breps is null)
					breps = await CalculationUtilities.GetLabeledBreps(product, true, Model, scopeFilter);
				else
					breps.AddRange(await CalculationUtilities.GetLabeledBreps(product, true, Model, scopeFilter));
			}

			// With no products, or no bounding boxes at all, both distances are 0.
			if (breps is null)
				return (0.0, 0.0);

			//Size of model
			IwExtent3dBuilder extentBuilder = new IwExtent3dBuilder();
			foreach (var item in breps)
			{
				var bbox = item.Brep.CalculateBoundingBox();
				if (bbox is null)
					continue;

				var transformed = bbox.Value.GetTransformed(item.Transformation);
				extentBuilder.AddExtent(transformed);
			}

			var extent = (IwExtent3d?)extentBuilder.ToExtent();
			if (extent is null)
				return (0.0, 0.0);

			const double JUST_TO_MAKE_SURE_ENOUGH_SPACE = 3;
			// The search length is three times the diagonal of the products' combined extent; for
			// example, a diagonal of 4 gives 12.
			var maxSize = JUST_TO_MAKE_SURE_ENOUGH_SPACE * extent.Value.DiagonalVector.Length();

			//Building the Tree
			IwTree<(Face face, IwSurface surface, TransformSRT t)> spatialTree = new(extent.Value);
			foreach (var item in breps)
			{
				foreach (var face in item.Brep.EnumerateFaces())
				{
					var bbox = face.CalculateBoundingBox();
					if (bbox is null)
						continue;

					var transformedBbox = bbox.Value.GetTransformed(item.Transformation);
					// Each face is stored with its surface and its instance transform, keyed by
					// its world-space bounding box.
					spatialTree.AddToSpatialTree(transformedBbox, (face, face.GetSurface(), item.Transformation));
				}
			}

			var refDist = FindDistance(refFaces, refDirection, spatialTree, maxSize, tolerance, facesToSurfaces).GetValueOrDefault();
			var oppDist = FindDistance(oppFaces, -refDirection, spatialTree, maxSize, tolerance, facesToSurfaces).GetValueOrDefault();

			return (refDist, oppDist);
		}

		/// <summary>
		/// Replaces the surfaces of the listed faces, looked up by face index, with the surfaces
		/// they were measured against.
		/// </summary>
		private static Brep StretchSubtractor(Brep subtractor, Dictionary<Face, IwSurface> facesToSurfaces)
			=> subtractor.SetSurf(facesToSurfaces.ToDictionary(kv => kv.Key.GetIndex(),
					kv => kv.Value), MoveType.Mixed);

		/// <summary>
		/// Subtracts the subtractor from each of the product's breps at the final position. An
		/// empty remainder sets the covered flag, and any face MapFacesToTags reports for a
		/// remainder marks the subtractor insufficient and stops the loop. A product with no breps
		/// gives (true, false).
		/// </summary>
		private async Task<(bool IsSufficient, bool IsSingleSideCovered)> IsSubtractorSufficient(Brep subtractor,
				HashSet<Face> subtractorRefFaces, HashSet<Face> subtractorOppFaces,
				QGuid product, TransformSRT finalTransform, ScopeFilter scopeFilter)
		{
			var breps = await CalculationUtilities.GetLabeledBreps(product, true, Model, scopeFilter);

			bool isSufficient = true, exactlyOneSideCovered = false;
			int nSubtractorFaces = subtractor.FacesCount();
			using var indicesCheckout = ObjectPool.CheckoutHashSet<int>(subtractorRefFaces.Count + subtractorOppFaces.Count, out var indices);
			foreach (var face in subtractorRefFaces)
				indices.Add(face.GetIndex());
			foreach (var face in subtractorOppFaces)
				indices.Add(face.GetIndex());

			// Tags on the subtractor's lead faces and tags from nSubtractorFaces upward on the
			// product brep keep the two sets of tags from overlapping.
			subtractor.TagFaces(0, indices);
			foreach (var labeledBrep in breps)
			{
				var brep = labeledBrep.Brep;
				var transformed = brep.GetTransformedClone(finalTransform.ConcatenateAfter(labeledBrep.Transformation));
				transformed.TagFaces(nSubtractorFaces);
				var remainder = transformed.Subtract(subtractor, mode: IGBooleanMode.Region, tolerance: Math.Max(brep.GetTolerance(), subtractor.GetTolerance()));
				if (remainder is null || remainder.Value.IsEmpty())
				{
					exactlyOneSideCovered = true;
					continue;
				}

				using var facesCo = ObjectPool.CheckoutHashSet<Face>(subtractor.FacesCount(), out var remainingFaces);
				remainder.Value.MapFacesToTags(null, remainingFaces);
				if (remainingFaces.Count > 0)
				{
					isSufficient = false;
					exactlyOneSideCovered = true;
					break;
				}
			}
			// Tags are removed so the subtractor can be reused without stale marks.
			subtractor.RemoveTags();

			return (isSufficient, exactlyOneSideCovered);
		}

		/// <summary>
		/// Keeps the subtractor when it is sufficient or no opening is needed, returning the
		/// negated covered flag; otherwise it warns and tries the product's own data moved by
		/// finalTransform, returning false in that case.
		/// </summary>
		private async Task<(Brep? Suitable, bool HasBeenAdjusted)> EnsureSubtractorSufficiency(Brep subtractor, TransformSRT finalTransform, QGuid product,
				bool isOpeningNeeded, HashSet<Face> refFaces, HashSet<Face> oppFaces, ErrorCollection? errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
		{
			var (isSufficient, isSingleSideCovered) = await IsSubtractorSufficient(subtractor, refFaces, oppFaces, product, finalTransform, scopeFilter);

			if (isSufficient || !isOpeningNeeded)
				return (subtractor, !isSingleSideCovered);

			errors?.AddError(new CalculationError(QLogLevel.Warning, "Extracted opening is not sufficient to fit the product.", (string?)null, product));
			var newSubtractor = await OpeningExtractor.GenerateSubtractorFromProduct(Model, product, isCanceledWithYield, scopeFilter, false);
			if (newSubtractor is null)
				return (subtractor, false);

			errors?.AddError(new CalculationError(QLogLevel.Information, "Subtractor from IFC data was used.", (string?)null, product));

			newSubtractor.Value.Transform(finalTransform);
			return (newSubtractor, false);
		}

		/// <summary>
		/// Clears both sets, then keeps the faces whose normal lies within 15 degrees of the axis
		/// (reference) or of its opposite, and of those only the faces farthest from the
		/// barycenter; a null axis leaves both sets empty.
		/// </summary>
		private static async Task FindSubtractorLeadFaces(Brep subtractor, IwVector3d? openingAxis, HashSet<Face> refFaces, HashSet<Face> oppFaces)
		{
			refFaces.Clear();
			oppFaces.Clear();

			if (openingAxis is null)
				return;

			var center = subtractor.ComputeBarycenter();
			var tol = subtractor.GetTolerance();
			double maxDist = double.MinValue, oppMaxDist = double.MinValue;

			// Faces within tolerance of the current maximum join the set, and a farther face
			// replaces it; for example, for a 0.3 thick box the two side faces both lie 0.15 from
			// the center and each becomes its set's only member.
			void findFaces(Face face, ref double maxDistance, HashSet<Face> setOfFaces)
			{
				var distance = face.GetSurface().DistanceToPoint(center);
				if (distance.Equal(maxDistance, tol))
				{
					setOfFaces.Add(face);
					return;
				}
				if (distance > maxDistance)
				{
					setOfFaces.Clear();
					setOfFaces.Add(face);
					maxDistance = distance;
				}
			}

			foreach (var face in subtractor.EnumerateFaces())
			{
				IwVector3d? normal = face.GetFaceNormalInPoint(center, tol);
				var angle = openingAxis.Value.AngleBetweenInDegrees(normal.GetValueOrDefault());
				if (angle.LessOrEqual(15))
					findFaces(face, ref maxDist, refFaces);
				else if ((180 - angle).LessOrEqual(15))
					findFaces(face, ref oppMaxDist, oppFaces);
			}
		}

		/// <summary>
		/// Measures how far both lead sides lie from the surrounding walls and stretches the
		/// subtractor onto their surfaces. Without faces on both sides the subtractor is returned
		/// unadjusted.
		/// </summary>
		private async Task<(Brep?, bool HasBeenAdjusted)> AdjustSubtractor(Brep subtractor, HashSet<Face> refCoverFaces, HashSet<Face> oppCoverFaces, IwVector3d openingAxis, IEnumerable<QGuid> productsToSubtractFrom, ScopeFilter scopeFilter)
		{
			if (refCoverFaces.Count == 0 || oppCoverFaces.Count == 0)
				return (subtractor, false);

			var center = subtractor.ComputeBarycenter();
			var tol = subtractor.GetTolerance();

			using var _ = ObjectPool.CheckoutHashSet(10, out HashSet<QGuid> productToSubtractFrom);
			// Filters the given products into the pooled set, keeping only those whose reference
			// surface faces along the axis.
			await FindProductsToExamine(productsToSubtractFrom, center, openingAxis, productToSubtractFrom, scopeFilter);

			Dictionary<Face, IwSurface> facesToSurfaces = new();
			var (refDistance, oppDistance) = await FindDistances(productToSubtractFrom, refCoverFaces, oppCoverFaces, openingAxis, tol, facesToSurfaces, scopeFilter);

			// Both distances zero means the subtractor already ends flush with the walls, so
			// nothing is adjusted.
			if (refDistance.Zero(tol) && oppDistance.Zero(tol))
				return (subtractor, false);

			// Both distances zero or negative returns the subtractor unchanged but flagged as
			// adjusted.
			if (refDistance.NonPositive(tol) && oppDistance.NonPositive(tol))
				return (subtractor, true);

			var newSubtractor = StretchSubtractor(subtractor, facesToSurfaces);

			// A stretch that yields an empty brep is reported as null so the caller can fall back
			// to the product's data.
			if (newSubtractor.IsEmpty())
				return (null, true);

			return (newSubtractor, true);
		}

		/// <summary>
		/// Finds the lead faces of the moved subtractor, optionally checks sufficiency, and then,
		/// for windows and doors with a known axis, fits it to the wall thickness. When fitting
		/// fails it rebuilds the subtractor from the product's data and fits that one.
		/// </summary>
		private async Task<(Brep? Suitable, bool IsSideCovered, bool IsDifferentThickness)> PrepareSubtractor(
				QGuid product, Brep originalSubtractor, TransformSRT transform, IEnumerable<QGuid> productsToSubtractFrom, ScopeFilter scopeFilter,
				bool isOpeningNeeded, ErrorCollection? errors, Func<Task<bool>> isCanceledWithYield)
		{
			using var checkoutRef = ObjectPool.CheckoutHashSet<Face>(originalSubtractor.FacesCount(), out var refFaces);
			using var checkoutOpp = ObjectPool.CheckoutHashSet<Face>(originalSubtractor.FacesCount(), out var oppFaces);
			// The axis is turned by the same transform as the subtractor so both are compared at
			// the new position; with no OpeningAxis a default vector is used.
			IwVector3d? openingAxis = transform.TransformVector(OpeningAxis ?? default);
			await FindSubtractorLeadFaces(originalSubtractor, openingAxis, refFaces, oppFaces);

			Brep? suitableSubtractor = originalSubtractor;
			var isSingleSideCovered = false;
			var isDifferentThickness = false;
			if (CheckOpeningSufficiency)
			{
				(suitableSubtractor, isSingleSideCovered) =
						await EnsureSubtractorSufficiency(originalSubtractor, transform, product, isOpeningNeeded, refFaces, oppFaces, errors, isCanceledWithYield, scopeFilter);
			}

			if (suitableSubtractor is null)
				return (null, isSingleSideCovered, isDifferentThickness);

			var suitable = suitableSubtractor.Value;
			// Products that need no opening, or a mover without an axis, skip the thickness
			// fitting.
			if (!isOpeningNeeded || OpeningAxis == null)
				return (suitable, isSingleSideCovered, isDifferentThickness);

			var (adjustedSubtractor, wasAdjusted) = await AdjustSubtractor(suitable, refFaces, oppFaces, (IwVector3d)openingAxis, productsToSubtractFrom, scopeFilter);
			isDifferentThickness = wasAdjusted;
			if (adjustedSubtractor.HasValue && !adjustedSubtractor.Value.IsEmpty())
				return (adjustedSubtractor, isSingleSideCovered, isDifferentThickness);

			var newSuitableSubtractor = await OpeningExtractor.GenerateSubtractorFromProduct(Model, product, isCanceledWithYield, scopeFilter, false);
			if (newSuitableSubtractor is null)
				return (null, isSingleSideCovered, isDifferentThickness);

			errors?.AddError(new CalculationError(QLogLevel.Information, "Subtractor from IFC data was used.", (string?)null, product));
			// Data from the product is in its current position, so it is moved by the transform
			// before fitting.
			newSuitableSubtractor.Value.Transform(transform);

			await FindSubtractorLeadFaces(newSuitableSubtractor.Value, openingAxis, refFaces, oppFaces);

			var (result, wasAdjusted2) = await AdjustSubtractor(newSuitableSubtractor.Value, refFaces, oppFaces, (IwVector3d)openingAxis, productsToSubtractFrom, scopeFilter);
			// The returned thickness flag comes from the second fitting, not the first.
			return (result, isSingleSideCovered, wasAdjusted2);
		}

		/// <summary>
		/// Groups a part under its parent when one exists, the same rule FindProductsToSubtractFrom
		/// applies.
		/// </summary>
		private static QGuid GetCluster(QGuid product, RelationTableState relations, ScopeFilter scopeFilter)
		{
			var parent = relations.GetParent(product, scopeFilter);
			return parent.IsValid ? parent : product;
		}

		/// <summary>
		/// Cuts the subtractor out of every nearby wall or slab leaf, records the cut shapes in
		/// results, and returns the cluster with the largest newly cut area. It fails when a window
		/// or door is hit or when any subtraction returns null.
		/// </summary>
		private async Task<(bool Ok, QGuid Wall)> PerformSubtraction(Brep subtractor, Dictionary<InstancePath, Brep> results,
				HashSet<Face> newOpeningFaces, HashSet<QGuid> affectedWalls, ScopeFilter scopeFilter, ErrorCollection? errors)
		{
			using var _ = ObjectPool.CheckoutHashSet<InstancePath>(10, out var leafs);

			using var checkoutSet = ObjectPool.CheckoutHashSet<QGuid>(10, out var related);
			await FindProductsToSubtractFrom(subtractor, related, scopeFilter, false);
			await GetInstancePathsForProducts(related, leafs, scopeFilter);
			var relations = await Model.GetRelationTable();
			Dictionary<QGuid, double> areasPerWall = new();
			var errorCollection = new ErrorCollection("");
			var geomTable = await Model.GetGeometry();
			// Prefetches geometry for all leaf paths before the loop reads them one by one.
			GeometryTableQuery.Prefetch(geomTable, leafs);
			foreach (var leaf in leafs)
			{
				if (!results.TryGetValue(leaf, out var shape))
					shape = (await leaf.GetBrep()).Brep.GetTransformedClone(leaf.LeafToWorld());

				// Tagging the original faces lets the faces reported by MapFacesToTags on the
				// result be collected as the new opening faces.
				shape.TagFaces(0);
				var newShape = shape.Subtract(subtractor, mode: IGBooleanMode.Region);
				shape.RemoveTags();
				if (newShape != null)
				{
					using var indicesCheckout = ObjectPool.CheckoutHashSet<Face>(newShape.Value.FacesCount(), out var indices);
					newShape.Value.MapFacesToTags(null, indices);
					newOpeningFaces.UnionWith(indices);
					newShape.Value.RemoveTags();
					// No such faces means the subtractor cut nothing from this leaf, so its shape
					// stays as it was.
					if (indices.Count == 0)
						continue;

					if (await PathBelongsToWindowOrDoor(leaf, scopeFilter))
					{
						errors?.AddError(new CalculationError(QLogLevel.Error, "There is a collision with an exisiting door or window at the new location.", (string?)null, leaf.ProductGuid));
						return (false, QGuid.Empty);
					}

					var areaOfBrep = indices.Sum(face => OblaVio.BrepAnalysis.BrepAnalysis.CalculateFaceArea(face, 0.1));

					var cluster = GetCluster(leaf.ProductGuid, relations, scopeFilter);

					affectedWalls.Add(cluster);
					double fromOldSubs = 0;
					if (areasPerWall.TryGetValue(cluster, out var area))
						fromOldSubs = area;
					areasPerWall[cluster] = areaOfBrep + fromOldSubs;
					// Only leaves that were actually cut are updated, so later subtractors in the
					// same run cut from these shapes.
					results[leaf] = newShape.Value;
				}
				else
					errorCollection.AddError(new CalculationError(QLogLevel.Warning, "Subtract operation returned null as a result", (string?)null, leaf.ProductGuid));
			}
			// Null subtractions are first gathered as warnings and then reported together as
			// errors that fail the cut.
			if (!errorCollection.IsEmpty())
			{
				errors?.AddErrors(errorCollection.Errors.Select(e => e.WrapInContext(QLogLevel.Error, "Failed to create an opening.", null)));
				return (false, QGuid.Empty);
			}

			QGuid maxCluster = QGuid.Empty;
			double maxCoveredArea = 0;
			// A cluster wins only with a strictly larger area; for example, areas 1.2 and 0.4 pick
			// the first, and with no cut the result stays QGuid.Empty.
			foreach ((var cluster, var coveredArea) in areasPerWall)
			{
				if (maxCoveredArea >= coveredArea)
					continue;
				maxCoveredArea = coveredArea;
				maxCluster = cluster;
			}

			return (true, maxCluster);
		}

		/// <summary>
		/// Cuts one subtractor and, for windows and doors not yet shown to be covered, rebuilds the
		/// opening from its new faces and checks that the product fits it. It then warns when zero
		/// or several elements were cut and records the relation.
		/// </summary>
		private async Task<bool> CutSubtractor(QGuid productGuid,
				Brep subtractor, TransformSRT finalTransform,
				Dictionary<InstancePath, Brep> changes, bool isOpeningNeeded, bool isSingleSideCovered,
				ErrorCollection? errors, List<(QGuid Window, Brep Shape, QGuid WallWithOpening)> relations, ScopeFilter scopeFilter)
		{

			using var _ = ObjectPool.CheckoutHashSet<Face>(subtractor.FacesCount() * 10, out var newOpeningFaces);

			using var __ = ObjectPool.CheckoutHashSet<QGuid>(10, out var affectedWalls);
			var (ok, mainAffectedWall) = await PerformSubtraction(subtractor, changes, newOpeningFaces, affectedWalls, scopeFilter, errors);
			if (!ok)
			{
				errors?.AddError(new CalculationError(QLogLevel.Error, "Failed to create an opening.", (string?)null, productGuid));
				return false;
			}
			if (isOpeningNeeded && !isSingleSideCovered && CheckOpeningSufficiency)
			{
				var sufficiency = await OpeningExtractor.GenerateSubtractorFromOpening(newOpeningFaces);
				if (sufficiency != null)
				{
					// The check needs the axis at the new position, so the stored axis is turned
					// by finalTransform.
					var openingAxis = OpeningAxis != null ? finalTransform.TransformVector(OpeningAxis.Value) : (IwVector3d?)null;
					using var sufficientCheckout = ObjectPool.CheckoutHashSet<Face>(sufficiency.Value.FacesCount(), out var sufficientFaces);
					using var uncoveredCheckout = ObjectPool.CheckoutHashSet<Face>(sufficiency.Value.FacesCount(), out var uncoveredFaces);

					await FindSubtractorLeadFaces(sufficiency.Value, openingAxis, sufficientFaces, uncoveredFaces);
					var (isSufficient, isSideCovered) =
							await IsSubtractorSufficient(sufficiency.Value, sufficientFaces, uncoveredFaces, productGuid, finalTransform, scopeFilter);
					if (!isSufficient || !isSideCovered)
						errors?.AddError(new CalculationError(QLogLevel.Warning, "The product might be not positioned correctly inside the opening.", (string?)null, productGuid));
				}
			}

			if (affectedWalls.Count > 1)
				errors?.AddError(new CalculationError(QLogLevel.Warning, "The opening was cut from more than one building element.", (string?)null, productGuid));
			else if (affectedWalls.Count == 0)
				errors?.AddError(new CalculationError(QLogLevel.Warning, "No new openings were created, possibly due to openings already existed.", (string?)null, productGuid));


			// The relation is recorded even when no wall was cut, in which case the wall is
			// QGuid.Empty.
			relations.Add((productGuid, subtractor, mainAffectedWall));
			return true;
		}

		/// <summary>
		/// Stops at the first failed cut; changes may already hold partial edits, but
		/// DoMoveProducts returns before they are applied.
		/// </summary>
		private async Task<bool> CutSubtractors(List<(QGuid Product, Brep Brep, bool SingleSideCovered)> subtractors,
				TransformSRT finalTransform, Dictionary<InstancePath, Brep> changes, ErrorCollection? collectedErrors,
				List<(QGuid Window, Brep Shape, QGuid WallWithOpening)> relations, ScopeFilter scopeFilter)
		{
			var declarations = await Model.GetDeclarationTable();
			foreach (var (product, subtractor, isSingleSideCovered) in subtractors)
			{
				bool isOpeningNeeded = declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcDoor) || declarations.IsOfType(product, IfcObjectDefinitionEnum.IfcWindow);
				if (!await CutSubtractor(product, subtractor, finalTransform, changes, isOpeningNeeded,
						isSingleSideCovered, collectedErrors, relations, scopeFilter))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Checks whether the given solid clashes with any geometry of the product.
		/// </summary>
		/// <param name="solid">The solid to be checked</param>
		/// <param name="product">the product guid to check</param>
		/// <returns>
		/// Returns <value>true</value> if a clash occurred, <value>false</value> otherwise
		/// </returns>
		private static async Task<bool> HasClashWith(Brep solid, QGuid product, Model model, ScopeFilter scopeFilter)
		{
			var breps = await CalculationUtilities.GetLabeledBreps(product, true, model, scopeFilter);
			// Binary mode only reports whether a clash exists; the first clashing brep ends the
			// search.
			var options = new ClashOptions(ClashMode.Binary);
			foreach (var labeledBrep in breps)
			{
				var result = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation).Clash(solid, options);
				if (!result.NoClash())
					return true;
			}
			return false;
		}

		/// <summary>
		/// One record per transform: the transform, the products it moves and the (product, cut
		/// shape, main wall) relations gathered while cutting.
		/// </summary>
		protected struct ChangeSet
		{
			public TransformSRT Transform { get; set; }
			public List<(QGuid Window, Brep Shape, QGuid WallWithOpening)> Relations { get; set; }
			public HashSet<QGuid> Products { get; set; }
		}
	}
}
