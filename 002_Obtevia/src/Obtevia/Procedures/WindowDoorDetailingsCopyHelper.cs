using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json.Linq;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using Obtevia.Procedures.Resize;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
	/// <summary>
	/// Static class providing functionality for copying detailing
	/// between Window/Door instances within a Obtevia model.
	/// </summary>
	public static partial class WindowDoorDetailingsCopyHelper
	{
		
		/// <summary>
		/// Class holding the information about a window/door product.
		/// </summary>
		public class ProductInfo
		{
			public HashSet<QGuid> MainElements { get; set; }
			public HashSet<QGuid> DetailingElements { get; set; }

			// Bounding box of the opening.
			public IwPseudoBox? OpeningBox { get; set; }

			// Local axes of the product.
			public IwBasis Basis { get; set; }
			public IwVector3d AxisX => Basis.XAxis;
			public IwVector3d AxisY => Basis.YAxis;
			public IwVector3d AxisZ => Basis.ZAxis;

			public IwPseudoBox? MainElementsBox { get; set; }
			public IwPseudoBox? DetailingElementsBox { get; set; }

			// Thickness of the host wall, measured along the local Z-axis
			public double? OpeningThickness
			{
				get
				{
					// Null when the opening box is missing, which makes thickness checks fall back
					// to a warning.
					return GetBoundingBoxDimension(OpeningBox, Basis.ZAxis);
				}
			}

			public IwVector3d ReferencePoint { get; set; }
			public IwVector3d DetailingCenter { get; set; }

			public HashSet<GeometryTable.InstancePath> HostProducts { get; set; }

			public double Tolerance { get; set; }

			#region Private members
			private List<(IwVector3d normal, double offsetDistance)> _offsets;
			private RelationsAnalyser _analyser;
			#endregion

			/// <summary>
			/// Calculates the distance from the side faces of the box enclosing detailing elements
			/// to the center of the box enclosing the main elements.
			/// If the distance is less than zero, it means the detailing is protruding outside
			/// the main elements along a particular dimension.
			/// </summary>
			public async Task<List<(IwVector3d normal, double offsetDistance)>> GetDetailingOffsets(Model model, ScopeFilter scopeFilter, ErrorCollection errors)
			{
				if (DetailingElements.IsNullOrEmpty() || MainElements.IsNullOrEmpty())
					return null;
				// Offsets are cached on the first successful call and never recalculated; a later
				// call with a different model or scope gets the old result.
				if (!_offsets.IsNullOrEmpty())
					return _offsets;
				var stopNormals = new HashSet<IwVector3d>();
				var analyserErrors = new ErrorCollection("Relation analyser");
				var analyser = await GetRelations(model, scopeFilter, analyserErrors);
				if (analyser != null)
				{
					var detailingXAxis = analyser.Extents.AxisX;
					var detailingYAxis = analyser.Extents.AxisY;
					foreach (var (subent, face) in analyser.Extents.SideFaces)
					{
						var normal = RelationsAnalyser.GetCorrespondingDirection(face, detailingXAxis, detailingYAxis, true, 0d, 0d);
						if (normal == null)
							continue;
						var productsInComponent = analyser.GetConnectivityComponent(subent).Select(x => x.Item1.ProductGuid).ToHashSet();
						var detailingConnected = DetailingElements.Any(p => productsInComponent.Contains(p));
						
						// Only side faces whose connectivity component holds a detailing element
						// limit the resize along that direction.
						if (detailingConnected)
							stopNormals.Add(normal.Value);
					}
				}
				// No blocking faces found, keep details
				if (stopNormals.IsNullOrEmpty())
				{
					// With no connected side faces all four in-plane directions act as stops, so
					// detailing can follow the opening in X and Y but never in Z.
					stopNormals.Add(-AxisX);
					stopNormals.Add(AxisX);
					stopNormals.Add(-AxisY);
					stopNormals.Add(AxisY);
				}
				// Both boxes must be set here once the element sets are non-empty, since Value
				// throws on a null box.
				_offsets = CalculateOffsets(MainElementsBox.Value, DetailingElementsBox.Value, stopNormals);
				return _offsets;
			}

			public async Task<RelationsAnalyser> GetRelations(Model model, ScopeFilter scopeFilter, ErrorCollection errors)
			{
				// The analyser is cached after the first successful Initialize; a failed attempt
				// is not cached and is retried on the next call.
				if (_analyser != null)
					return _analyser;
				var relationsAnalyser = new RelationsAnalyser();
				bool success = await relationsAnalyser.Initialize(DetailingElements.Union(MainElements), null, Basis, null, model, scopeFilter, errors);
				if (!success)
					return null;
				_analyser = relationsAnalyser;
				return _analyser;
			}

			public string FormatDescription()
			{
				var sb = FormatElements(MainElements, "\nMain elements: ")
					+ FormatElements(DetailingElements, "\nDetailing elements: ")
					+ FormatExtents(OpeningBox, "\nOpening's box: ", withThickness: true)
					+ FormatExtents(MainElementsBox, "\nMain elements' box: ")
					+ FormatExtents(DetailingElementsBox, "\nDetailing elements' box: ")
					+ $"\nBarycenter: {ReferencePoint}"
					+ $"\nHost products: {string.Join<GeometryTable.InstancePath>(", ", HostProducts)}";
				// Trim removes the leading newline of the first non-empty section.
				return sb.Trim();
			}

			private static string FormatElements(HashSet<QGuid> elements, string description)
			{
				if (elements.IsNullOrEmpty())
					return string.Empty;
				return description + string.Join<QGuid>(", ", elements);
			}

			private static string FormatExtents(IwPseudoBox? oobb, string description, bool withThickness = false)
			{
				if (oobb == null)
					return string.Empty;
				string thicknessInfo = string.Empty;
				if (withThickness)
				{
					var thickness = GetBoundingBoxDimension(oobb, oobb.Value.GetBasis().ZAxis);
					if (thickness != null)
						thicknessInfo = $" Thickness = {thickness.Value}";
				}
				return $"{description}[{oobb.Value.Min}, {oobb.Value.Max}]{thicknessInfo}";
			}
		}
		
		/// <summary>
		/// Calculates the transformation required to match the detailing of a source product
		/// to the dimensions of a target product.
		/// </summary>
		public static TransformSRT? CalculateTransform(ProductInfo source, ProductInfo target, bool flipSource)
		{
			if (source == null || target == null)
				return null;
			// Both flip arguments are null unless flipping, which tells the replacer to keep the
			// source orientation.
			var sourceAxisYIfFlipped = flipSource ? source.AxisY : (IwVector3d?)null;
			var srcRefIfFlipped = flipSource ? source.ReferencePoint : (IwVector3d?)null;
			return WindowDoorReplacer.CalculateTransformForReplacement(source.ReferencePoint, source.AxisX, source.AxisY,
				target.ReferencePoint, target.AxisX, target.AxisY, sourceAxisYIfFlipped, srcRefIfFlipped);
		}

		/// <summary>
		/// Copies detailing from one window/door product to another.
		/// What is called source/target depends on the "flip" flag.
		/// </summary>
		/// <param name="source">The source product</param>
		/// <param name="target">The target product</param>
		/// <param name="matchSize">If set to true, the detailing is resized to the target product's bounding box;
		/// if set to false, it's copied while keeping the original dimensions.</param>
		/// <param name="isFlipped">If set to true, the detailing from the source product is flipped.</param>
		/// <param name="updateOpeningInModel">If set to true, <see cref="Obtevia.CalculationBasis.OpeningExtractor.UpdateOpeningRelations"/> will
		/// be called on the target product to establish opening relations for the copied detailing.</param>
		/// <returns>True, if the detailing was successfully copied; otherwise, false.</returns>
		public static async Task<bool> ApplyDetailing(ProductInfo source, ProductInfo target,
			Model model, ScopeFilter scopeFilter, ErrorCollection errors,
			bool matchSize = true, bool isFlipped = false, bool updateOpeningInModel = true, TransformSRT? transform = null, MT19937 twister = null)
		{
			if (!ValidateInput(source, target, errors))
				return false;
			transform ??= CalculateTransform(source, target, isFlipped);
			Dictionary<GeometryTable.InstancePath, Brep> resizedProducts = null;
			
			if (matchSize)
			{
				resizedProducts = new();
				var sizeAdjustmentErrors = new ErrorCollection("Detailing resize");
				// This always passes a freshly computed transform, not the caller's transform
				// argument, so resizing follows the source and target axes even when a custom
				// transform is supplied.
				var resizeSuccess = await AdjustDetailingToMatchTargetSize(source, target, model, scopeFilter, resizedProducts, sizeAdjustmentErrors,
					CalculateTransform(source, target, isFlipped));
				if (!resizeSuccess)
				{
					errors.AddError(new(QLogLevel.Error, "Failed to adjust the detailing elements to the new size: " + sizeAdjustmentErrors.GetUnifiedErrorMessage(MessageType.Technical)));
					return false;
				}
			}

			// If adjust size, it was computed in the context of the resized products. Also, make
			// sure the product's local coordinates still match to be both in the same space (parent).
			TransformSRT transformForSource = resizedProducts.IsNullOrEmpty() ? transform.Value : TransformSRT.Identity();
			var guidMapping = await CopyMoveHelper.CopyAndMoveTopLevel(source.DetailingElements, transformForSource, model, scopeFilter, twister, true, errors);
			if (guidMapping.IsNullOrEmpty())
				return false;

			// After shape resizing and before copying detailing, we need to manually update
			// the geometry of newly-created instances.
			if (!resizedProducts.IsNullOrEmpty())
			{
				// Make sure the geometry IDs match the newly created instances.
				var geomIdMapping = new Dictionary<GeometryTable.InstancePath, Brep>();
				foreach (var (oldPath, brep) in resizedProducts)
				{
					// Resized geometry whose product was not copied has no new owner and is
					// dropped.
					if (!guidMapping.TryGetValue(oldPath.ProductGuid, out var newGuid))
						continue;
					// Only the product GUID is swapped; the geometry table and geometry id path
					// are kept, so the resized brep lands on the same geometry slot of the copy.
					var newPath = new GeometryTable.InstancePath(oldPath.GeometryTable, newGuid, oldPath.GeometryIdPath);
					geomIdMapping[newPath] = brep;
				}
				var metaData = await model.GetGeometryMetaData();
				var modelDiff = await ModelModifications.StartFrom(model);

				await DirectGeometryChange.ExecuteBrepOperation(geomIdMapping.Keys, async (_, toWorld, originalPath) =>
				{
					if (!geomIdMapping.TryGetValue(originalPath, out var newLocal))
						return Brep.Empty();
					// Get back to the local coordinate space of the geometry owner product.
					newLocal.Transform(toWorld.Invert());
					return newLocal;
				}, metaData, modelDiff.GeometryTableModifications, modelDiff.GeometryMetaDataModifications, errors);

				await model.ApplyModification(modelDiff);

				// The resized breps were computed in target placement, yet the leaf products are
				// moved by the full transform afterwards; changing either step alone misplaces the
				// copied detailing.
				await CopyMoveUtilities.MoveAllLeafProducts(guidMapping.Values, transform.Value, model, scopeFilter, twister, errors: null);
			}
		
			// Only the first main element of the target is used as the opening owner for the
			// relation update.
			var success = await SubtractDetailing(target.MainElements.FirstOrDefault(),
				sourceElements: guidMapping.Values,
				TransformSRT.Identity(), target.HostProducts, model, scopeFilter, errors, updateOpeningInModel,	twister);
			return success;
		}

		public static bool ValidateInput(ProductInfo source, ProductInfo target, ErrorCollection errors)
		{
			if (source == null || target == null)
			{
				errors.AddError(new(QLogLevel.Error, "No source or target products information has been provided."));
				return false;
			}
			if (source.DetailingElements.IsNullOrEmpty())
			{
				errors.AddError(new(QLogLevel.Error, "The source product has no detailing elements."));
				return false;
			}
			if (target.MainElements.IsNullOrEmpty())
			{
				errors.AddError(new(QLogLevel.Error, "The target product has no main elements."));
				return false;
			}
			// Copying is refused if the target already has detailing, to avoid stacking two sets.
			if (!target.DetailingElements.IsNullOrEmpty())
			{
				errors.AddError(new(QLogLevel.Error, "The target product already has detailing elements."));
				return false;
			}

			// If opening exists in the model, compare thicknesses
			var sourceThickness = source.OpeningThickness;
			var targetThickness = target.OpeningThickness;
			// The looser of the two tolerances is used so a coarse model does not reject an equal
			// wall.
			var tolerance = Math.Max(source.Tolerance, target.Tolerance);
			if (sourceThickness != null && targetThickness != null && !DoubleCompare.Equal(sourceThickness.Value, targetThickness.Value, tolerance))
			{
				errors.AddError(new(QLogLevel.Error, $"The target wall has different thickness {targetThickness} than the source wall ({sourceThickness})."));
				return false;
			}
			else if (sourceThickness == null || targetThickness == null)
			{
				errors.AddError(new(QLogLevel.Warning, $"It was not possible to compute wall thickness. Detailing elements might be aligned incorrectly."));
			}
			return true;
		}

		/// <summary>
		/// Copies detailing from one window/door product to another.
		/// </summary>
		/// <param name="source">The source product.</param>
		/// <param name="target">The target product.</param>
		/// <param name="matchSize">If set to true, the detailing is resized to the target product's bounding box;
		/// if set to false, it's copied while keeping the original dimensions.</param>
		/// <param name="flip">If set to true, flips the detailing;
		/// if set to false, the detailing is not rotated.</param>
		/// <returns>True, if the detailing was successfully copied; otherwise, false.</returns>
		public static async Task<bool> ApplyDetailing(ProductInfo source, ProductInfo target,
			Model model, ScopeFilter scopeFilter, ErrorCollection errors, bool matchSize, bool flip, bool updateOpeningInModel = true, MT19937 twister = null)
		{
			TransformSRT? transform = CalculateTransform(source, target, flip);
			return await ApplyDetailing(source, target, model, scopeFilter, errors,
				matchSize, flip, updateOpeningInModel, transform, twister);
		}

		/// <summary>
		/// Subtracts source elements from the target product, while keeping the opening.
		/// Useful for applying window detailing to the wall instance that hosts the window.
		/// </summary>
		public static async Task<bool> SubtractDetailing(QGuid targetProduct,
			IEnumerable<QGuid> sourceElements,
			TransformSRT transform,
			IEnumerable<GeometryTable.InstancePath> productsToSubtractFrom,
			Model model, ScopeFilter scopeFilter,
			ErrorCollection errors,
			bool updateOpeningInModel = true,
			MT19937 twister = null)
		{
			var productsMap = new Dictionary<GeometryTable.InstancePath, Brep>();
			foreach (var path in productsToSubtractFrom)
			{
				var info = await path.GetBrep();
				// Hosts are held in world space so detailing breps can be subtracted in one common
				// space.
				productsMap[path] = info.Brep.GetTransformedClone(info.Transformation);
			}
			foreach (var sourceElementProductGuid in sourceElements)
			{
				foreach (var elementBrep in await sourceElementProductGuid.GetLabeledBreps(true, model, scopeFilter))
				{
					// The given transform is applied after the element's own placement, taking the
					// element into host space.
					var elementInHost = elementBrep.Brep.GetTransformedClone(transform.ConcatenateAfter(elementBrep.Transformation));

					foreach (var path in productsToSubtractFrom)
					{
						// Every host path is in the map, so this lookup only skips if the
						// enumerable yields different paths on a second pass.
						if (!productsMap.TryGetValue(path, out var brep))
							continue;
						// Each subtraction works on the result of the previous one, so all
						// elements are cut out cumulatively.
						var chop = brep.Subtract(elementInHost, IGBooleanMode.Region);
						if (chop == null)
						{
							errors.AddError(new(QLogLevel.Error, $"Failed to subtract a detailing element from the host product."));
							// A single failed cut aborts before any modification is written,
							// leaving the model unchanged.
							return false;
						}
						productsMap[path] = chop.Value;
					}
				}
			}

			var metaData = await model.GetGeometryMetaData();
			var modelDiff = await ModelModifications.StartFrom(model);

			await DirectGeometryChange.ExecuteBrepOperation(productsMap.Keys, async (_, toWorld, originalPath) =>
			{
				if (!productsMap.TryGetValue(originalPath, out var newLocal))
					return Brep.Empty();
				// Get back to the local coordinate space of the geometry owner product.
				newLocal.Transform(toWorld.Invert());
				return newLocal;
			}, metaData, modelDiff.GeometryTableModifications, modelDiff.GeometryMetaDataModifications, errors);

			await model.ApplyModification(modelDiff);

			if (updateOpeningInModel)
			{
				// Only the first distinct host product gets the opening relation, even when
				// several hosts were cut.
				var hostProduct = productsToSubtractFrom.Select(p => p.ProductGuid).Distinct().FirstOrDefault();
				await OpeningExtractor.UpdateOpeningRelations(targetProduct, hostProduct, model, scopeFilter, true, null, null, twister);
			}
			return true;
		}

		#region Size matching
		/// <summary>
		/// Change the sizes of the source product's elements so they match the size of the target product.
		/// </summary>
		public static async Task<bool> AdjustDetailingToMatchTargetSize(ProductInfo source, ProductInfo target,
			Model model,
			ScopeFilter scopeFilter,
			Dictionary<GeometryTable.InstancePath, Brep> adjustedGeometry,
			ErrorCollection errors,
			TransformSRT? matchingTransform = null)
		{
			if (source.DetailingElements.IsNullOrEmpty() || source.DetailingElementsBox == null)
			{
				errors.AddError(new(QLogLevel.Error, "Source product doesn't have detailing elements."));
				return false;
			}
			if (target.MainElements.IsNullOrEmpty() || target.MainElementsBox == null)
			{
				errors.AddError(new(QLogLevel.Error, "Target product doesn't have main elements."));
				return false;
			}
			// Rotation of source elements relative to the target
			matchingTransform ??= CalculateTransform(source, target, false);
			var offsets = await source.GetDetailingOffsets(model, scopeFilter, errors);
			// Any error already in the collection, including ones the caller added before this
			// call, stops the resize, as does a product with no offsets.
			if (!errors.IsEmpty() || offsets.IsNullOrEmpty())
				return false;
			// The target box is widened by the source's protrusions so the resized detailing keeps
			// the same overhang around the target as around the source.
			var targetBox = ExtendPseudoBox(target.MainElementsBox.Value, offsets, matchingTransform);
			var transformedDetailingBox = source.DetailingElementsBox.Value.GetTransformed(matchingTransform.Value);
			// Only the normals that were stops on the source are measured, so faces not connected
			// to detailing are never moved.
			var targetOffsets = CalculateOffsets(transformedDetailingBox, targetBox,
				stopOffsetNormals: offsets.Select(p => p.normal), matchingTransform);
			// When every offset is within 1e-10 the sizes already match and success is returned
			// with the geometry map left empty, which makes the caller copy with the plain
			// transform.
			if (targetOffsets.IsNullOrEmpty() || targetOffsets.All(item => DoubleCompare.Zero(item.offsetDistance, tol: 1e-10)))
				return true;

			var analyser = await source.GetRelations(model, scopeFilter, errors);
			if (!errors.IsEmpty())
				return false;
			var changesCalculator = new Procedures.Resize.ChangesCalculator(analyser);
			var actions = await changesCalculator.DetermineActions(targetOffsets, model, errors, true);
			if (actions.IsNullOrEmpty())
				return false;


			// Products that are not our detailing cannot be modified, but collisions with them
			// had to be evaluated to ensure the resized detailing's dimensions are within bounds.
			actions.RemoveAll(a => !source.DetailingElements.Contains(a.Fsp.ProductGuid));

			bool success = await changesCalculator.DetermineGeometryChangesForActions(actions, adjustedGeometry);
			if (!success)
			{
				errors.AddError(new(QLogLevel.Error, "Failed to resize detailing elements."));
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// An axis-aligned direction picks the box maximum and an opposite direction the minimum;
		/// oblique directions give null.
		/// </summary>
		private static IwVector3d? GetBBPoint(IwPseudoBox? box, IwVector3d dir)
		{
			if (box == null)
				return null;
			var basis = box.Value.GetBasis();
			if (VectorCompare.IsParallel(dir, basis.XAxis) || VectorCompare.IsParallel(dir, basis.YAxis) || VectorCompare.IsParallel(dir, basis.ZAxis))
				return box.Value.Max;
			else if (VectorCompare.IsAntiparallel(dir, basis.XAxis) || VectorCompare.IsAntiparallel(dir, basis.YAxis) || VectorCompare.IsAntiparallel(dir, basis.ZAxis))
				return box.Value.Min;
			return null;
		}

		private static async Task<double> GetTolerance(IEnumerable<GeometryTable.InstancePath> paths)
		{
			// The tolerance never drops below 1e-6; each brep tolerance is scaled by its instance
			// scale, so a scale of 2 with brep tolerance 1e-6 gives 2e-6.
			var tolerance = 1e-6;
			foreach (var path in paths)
			{
				var info = await path.GetBrep();
				var factor = info.Transformation.Scale * info.Brep.GetTolerance();
				tolerance = Math.Max(tolerance, factor);
			}
			return tolerance;
		}

		/// <summary>
		/// Convenience method that copies detailing iff all the required information
		/// is available.
		/// </summary>
		/// <param name="adjustSize">If set to true, tries to resize the source's detailing
		/// elements to match the target's size; otherwise, the detailing is copied without
		/// any adjustments.</param>
		/// <param name="flip">If set to true, the source's detailing elements are flipped;
		/// otherwise, no rotation is applied.</param>
		public static async Task<bool> CopyDetailing(QGuid from, QGuid to,
			Model model, ScopeFilter scopeFilter, ErrorCollection errors, bool adjustSize = true, bool flip = false, bool updateOpeningInModel = true, MT19937 twister = null)
		{
			// Both infos are fetched before any check; a null result is reported by ValidateInput.
			var sourceInfo = await GetProductInfo(from, model, scopeFilter, errors);
			var targetInfo = await GetProductInfo(to, model, scopeFilter, errors);
			var success = await ApplyDetailing(sourceInfo, targetInfo, model, scopeFilter, errors, adjustSize, flip, updateOpeningInModel, twister);
			return success;
		}
	}
}
