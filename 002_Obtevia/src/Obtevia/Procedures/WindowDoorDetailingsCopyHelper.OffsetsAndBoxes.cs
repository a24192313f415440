using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
	public static partial class WindowDoorDetailingsCopyHelper
	{
		/// <summary>
		/// The size of the box along the axis: the spread of its eight corners projected onto
		/// the (unitized) axis. Null without a box.
		/// </summary>
		private static double? GetBoundingBoxDimension(IwPseudoBox? box, IwVector3d axis)
		{
			if (box == null || axis.LengthSquared() == 0)
				return null;
			var unit = axis.Normalize();
			Span<IwVector3d> corners = stackalloc IwVector3d[8];
			box.Value.CalcCorners(corners);
			double min = double.MaxValue, max = double.MinValue;
			foreach (var corner in corners)
			{
				double t = corner.Dot(unit);
				min = Math.Min(min, t);
				max = Math.Max(max, t);
			}
			return max - min;
		}

		/// <summary>
		/// For each stop normal along a box axis: how far the side of the detailing box facing
		/// that way lies inside the same side of the main box (negative when the detailing
		/// protrudes beyond the main elements). Oblique normals are skipped.
		/// </summary>
		private static List<(IwVector3d normal, double offsetDistance)> CalculateOffsets(IwPseudoBox mainBox, IwPseudoBox detailingBox,
			IEnumerable<IwVector3d> stopNormals)
		{
			var result = new List<(IwVector3d normal, double offsetDistance)>();
			foreach (var normal in stopNormals.Distinct())
			{
				var mainSide = GetBBPoint(mainBox, normal);
				var detailingSide = GetBBPoint(detailingBox, normal);
				if (mainSide == null || detailingSide == null)
					continue;
				result.Add((normal, (mainSide.Value - detailingSide.Value).Dot(normal.Normalize())));
			}
			return result;
		}

		/// <summary>
		/// For each normal (given in the source's frame and carried by the transform into the
		/// frame of the boxes): how far the side of the current box facing that way must move
		/// outward to reach the same side of the target box. The result keeps the untransformed
		/// normals, as the resize works in the source's frame.
		/// </summary>
		private static List<(IwVector3d normal, double offsetDistance)> CalculateOffsets(IwPseudoBox currentBox, IwPseudoBox targetBox,
			IEnumerable<IwVector3d> stopOffsetNormals, TransformSRT? transform)
		{
			var result = new List<(IwVector3d normal, double offsetDistance)>();
			foreach (var normal in stopOffsetNormals.Distinct())
			{
				var direction = transform.HasValue ? transform.Value.TransformVector(normal).Normalize() : normal.Normalize();
				var currentSide = GetBBPoint(currentBox, direction);
				var targetSide = GetBBPoint(targetBox, direction);
				if (currentSide == null || targetSide == null)
					continue;
				result.Add((normal, (targetSide.Value - currentSide.Value).Dot(direction)));
			}
			return result;
		}

		/// <summary>
		/// Moves the sides of the box outward by the protrusions (the negated offsets of
		/// CalculateOffsets), each along its normal carried into the box's frame by the transform;
		/// a positive offset (detailing inside) moves the side inward. Oblique normals are skipped.
		/// </summary>
		private static IwPseudoBox ExtendPseudoBox(IwPseudoBox box, List<(IwVector3d normal, double offsetDistance)> offsets, TransformSRT? transform)
		{
			var basis = box.GetBasis();
			var intervals = box.GetIntervals();
			var min = intervals.Min;
			var max = intervals.Max;
			var axes = new[] { basis.XAxis.Normalize(), basis.YAxis.Normalize(), basis.ZAxis.Normalize() };

			foreach (var (normal, offset) in offsets)
			{
				var direction = transform.HasValue ? transform.Value.TransformVector(normal).Normalize() : normal.Normalize();
				var local = basis.ToOrthoBasis(direction * (-offset));
				for (int k = 0; k < 3; k++)
				{
					if (VectorCompare.IsParallel(direction, axes[k]))
					{
						max[k] += local[k];
						break;
					}
					if (VectorCompare.IsAntiparallel(direction, axes[k]))
					{
						min[k] += local[k];
						break;
					}
				}
			}

			return new IwPseudoBox(basis, new IwExtent3d(min, max, true));
		}

		/// <summary>
		/// Gathers what copying detailing needs about a window or door: the opening found around
		/// it (its faces give the basis, the box and the host bodies), the main elements (the
		/// window or door and its parts) and the detailing elements (every other product inside
		/// the opening), with their boxes in the opening's basis. Null, with an error, when no
		/// opening is found.
		/// </summary>
		public static async Task<ProductInfo> GetProductInfo(QGuid product, Model model, ScopeFilter scopeFilter, ErrorCollection errors)
		{
			if (!product.IsValid)
			{
				errors.AddError(new(QLogLevel.Error, "No product given."));
				return null;
			}

			var declarations = await model.GetDeclarationTable();
			var relations = await model.GetRelationTable();

			var extractor = new OpeningExtractor(model);
			await extractor.ExamineProduct(product, scopeFilter);
			if (extractor.FoundOpenings.Count == 0)
			{
				errors.AddError(new(QLogLevel.Error, $"No opening has been found around {product}.", null, product));
				return null;
			}

			var representative = extractor.FoundOpenings[0].Item1;
			var openingFaces = extractor.FoundOpenings.Where(o => o.Item1 == representative).SelectMany(o => o.Item2).ToHashSet();
			var basis = await extractor.GetOpeningBasis(openingFaces, scopeFilter);
			if (basis == null)
			{
				errors.AddError(new(QLogLevel.Error, "Failed to determine the window axes.", null, product));
				return null;
			}

			// The main elements are the window or door with all of its parts.
			var mainElements = new HashSet<QGuid>();
			void AddWithParts(QGuid guid)
			{
				if (!guid.IsValid || !mainElements.Add(guid))
					return;
				foreach (var child in relations.GetChildren(guid, scopeFilter))
					AddWithParts(child);
			}
			var parent = relations.GetParent(representative, scopeFilter);
			AddWithParts(parent.IsValid && declarations.IsWindowOrDoor(parent) ? parent : representative);

			var hostPaths = openingFaces.Select(fsp => fsp.InstancePath).ToHashSet();
			var hostProducts = hostPaths.Select(p => p.ProductGuid).ToHashSet();
			var inside = extractor.RelatedProducts(representative) ?? new HashSet<QGuid>();
			var detailingElements = inside
				.Where(g => !mainElements.Contains(g) && !hostProducts.Contains(g) && !declarations.IsWindowOrDoor(g))
				.ToHashSet();

			var openingBox = await GetBoxOfFaces(openingFaces, basis.Value);
			var mainBox = await GetBoxOfProducts(mainElements, basis.Value, model, scopeFilter);
			var detailingBox = detailingElements.Count > 0 ? await GetBoxOfProducts(detailingElements, basis.Value, model, scopeFilter) : null;

			var allPaths = new List<GeometryTable.InstancePath>();
			foreach (var guid in mainElements.Concat(detailingElements))
				allPaths.AddRange(await (await model.GetGeometry()).CollectInstancePaths(guid));

			return new ProductInfo
			{
				MainElements = mainElements,
				DetailingElements = detailingElements,
				Basis = basis.Value,
				OpeningBox = openingBox,
				MainElementsBox = mainBox,
				DetailingElementsBox = detailingBox,
				ReferencePoint = openingBox?.Mid ?? mainBox?.Mid ?? IwVector3d.Zero,
				DetailingCenter = detailingBox?.Mid ?? mainBox?.Mid ?? IwVector3d.Zero,
				HostProducts = hostPaths,
				Tolerance = await GetTolerance(allPaths),
			};
		}

		private static async Task<IwPseudoBox?> GetBoxOfFaces(IEnumerable<GeometryTable.FullSubentPath> faces, IwBasis basis)
		{
			var builder = new IwPseudoBoxBuilder(in basis);
			bool any = false;
			foreach (var group in faces.GroupBy(f => f.InstancePath))
			{
				var labeledBrep = await group.Key.GetBrep();
				if (labeledBrep.IsEmpty())
					continue;
				var placed = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
				foreach (var face in placed.GetFaces(group.Select(f => f.SubentId.Id).ToList()))
				{
					foreach (var vertex in face.EnumerateVertices())
					{
						builder.AddPoint(vertex.GetPoint());
						any = true;
					}
				}
			}
			return any ? builder.ToPseudoBox() : null;
		}

		private static async Task<IwPseudoBox?> GetBoxOfProducts(IEnumerable<QGuid> products, IwBasis basis, Model model, ScopeFilter scopeFilter)
		{
			var builder = new IwPseudoBoxBuilder(in basis);
			bool any = false;
			foreach (var product in products)
			{
				foreach (var labeledBrep in await product.GetLabeledBreps(false, model, scopeFilter))
				{
					if (labeledBrep.IsEmpty())
						continue;
					var placed = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
					var box = placed.CalculatePseudoBox(true, false, false, in basis);
					if (box.HasValue)
					{
						builder.AddAlignedBox(box.Value);
						any = true;
					}
				}
			}
			return any ? builder.ToPseudoBox() : null;
		}
	}
}
