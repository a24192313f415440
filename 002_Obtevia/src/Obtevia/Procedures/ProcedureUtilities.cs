using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
	public static class ProcedureUtilities
	{
		/// <summary>
		/// Returns the <see cref="GeometryTableQuery.HitWithPath"/> to the (first?) boundary surface closest to the point. The point must be given in world space in meters.
		/// </summary>
		public static async Task<GeometryTableQuery.HitWithPath?> GetClosestPointOnBoundary(IwVector3d worldMeterPoint, IEnumerable<QGuid> leafGuids, GeometryTable geomTable)
		{
			// get closest point on closed boundary
			GeometryTableQuery.HitWithPath? closestPointOnBoundary = null;
			// Hits at or beyond this distance are never kept, so the method returns null when
			// every leaf misses or lies that far away.
			double minDist = 9999999.9;
			foreach (QGuid leafGuid in leafGuids)
			{
				// The table is queried in its own frame; the hit comes back in world meters.
				var toModel = geomTable.GetGlobalToModelTransform();
				GeometryTableQuery.HitWithPath? hit = await geomTable.PathByClosestPoint(leafGuid, toModel.TransformPoint(worldMeterPoint));
				if (hit.HasValue)
				{
					var worldHit = new GeometryTableQuery.HitWithPath(geomTable.GetModelToGlobalTransform().TransformPoint(hit.Value.HitPoint), hit.Value.Path);
					double measure = worldMeterPoint.DistanceBetween(worldHit.HitPoint);
					// Strict less-than keeps the first leaf on a tie, so with equal distances the
					// order of leafGuids decides the result.
					if (measure < minDist)
					{
						minDist = measure;
						closestPointOnBoundary = worldHit;
					}
				}
			}
			return closestPointOnBoundary;
		}
		/// <summary>
		/// Returns the closest ray cast hit on an instance in the geometry tree
		/// </summary>
		public static async Task<GeometryTableQuery.HitWithPath?> GetRayCastHit(IwVector3d rayStartWorldMeter, IwVector3d rayDirWorldMeter,  IEnumerable<QGuid> leafGuids, GeometryTable geomTable)
		{
			GeometryTableQuery.HitWithPath? bestHit = null;
			// As with the boundary search, any hit whose Measure is not below this sentinel is
			// dropped and null is returned.
			double minDist = 9999999.9;
			foreach (var leafGuid in leafGuids)
			{
				var toModel = geomTable.GetGlobalToModelTransform();
				GeometryTableQuery.HitWithPath? current = await geomTable.PathByRayCast(leafGuid, toModel.TransformPoint(rayStartWorldMeter), toModel.TransformVector(rayDirWorldMeter), 0.0);
				if (current.HasValue)
				{
					var worldHit = new GeometryTableQuery.HitWithPath(geomTable.GetModelToGlobalTransform().TransformPoint(current.Value.HitPoint), current.Value.Path);
					double measure = rayStartWorldMeter.DistanceBetween(worldHit.HitPoint);
					// Ties go to the earliest leaf in enumeration order; leafGuids is enumerated
					// once, so an empty sequence gives null.
					if (measure < minDist)
					{
						minDist = measure;
						bestHit = worldHit;
					}
				}
			}
			return bestHit;
		}
		/// <summary>
		/// Wraps the overload below in its own modification set and applies it to the model only
		/// after the whole union has been recorded.
		/// </summary>
		public static async Task MakeUnionEntity(QGuid aggregateProduct,
			GeometryMetaDataTable.LayerUsageMetaDataContent? optLayerUsageData,
			GeometryMetaDataTable.AxisMetaDataContent? optAxisData,
			Model model,
			ScopeFilter scopeFilter,
			CalculationBasis.ErrorCollection errors)
		{
			var diff = await ModelModifications.StartFrom(model);

			await MakeUnionEntity(aggregateProduct, optLayerUsageData, optAxisData, model, diff, scopeFilter, errors);

			await model.ApplyModification(diff);
		}
		/// <summary>
		/// Replaces an assembly with one solid: the parts' breps are merged onto the aggregate, the
		/// parts are deleted, and layer-usage and axis data are set or cleared. Changes only go
		/// into modelModifications; the caller must apply them.
		/// </summary>
		public static async Task MakeUnionEntity(
			QGuid aggregateProduct,
			GeometryMetaDataTable.LayerUsageMetaDataContent? optLayerUsageData,
			GeometryMetaDataTable.AxisMetaDataContent? optAxisData,
			Model model,
			ModelModifications modelModifications,
			ScopeFilter scopeFilter,
			CalculationBasis.ErrorCollection errors)
		{
			// get table states
			RelationTableState relations = await model.GetRelationTable();
			GeometryTable geomTable = await model.GetGeometry();
			GeometryMetaDataTable geomMetaData = await model.GetGeometryMetaData();

			// get parts (within assembly)
			List<QGuid> parts = relations.GetChildren(aggregateProduct, scopeFilter).ToList();
			// An assembly without children is reported as an error and leaves modelModifications
			// untouched.
			if (parts.IsNullOrEmpty())
			{
				errors.AddError(new CalculationBasis.CalculationError(QLogLevel.Error, "Failed to get parts of aggregate", null, aggregateProduct));
				return;
			}

			// merge parts (boundees)
			var boundeeLabeledBrepsInAssembly = await CalculationUtilities.GetLabeledBreps(aggregateProduct, true, model, scopeFilter);
			// The breps are read before the parts are deleted below, because deleting them first
			// would leave nothing to merge.
			Brep resBrep = CalculationUtilities.GetSafeUnionBrep(boundeeLabeledBrepsInAssembly);

			// set geometry of aggregate
			GeometryTableModifications geomDiff = modelModifications.GeometryTableModifications;
			GeometryMetaDataModifications geomMetaDiff = modelModifications.GeometryMetaDataModifications;
			GeometryTable.Geometry newGeom = geomDiff.CreateGeometry(resBrep);
			await geomDiff.AssignGeometry(newGeom, aggregateProduct, geomTable);

			foreach (QGuid part in parts)
			{
				// Each deletion is recorded in the same modification set as the new geometry, so
				// both take effect together when it is applied.
				await ProductDeletingHelper.SimpleDeleteProduct(model, modelModifications, part, errors, scopeFilter, false);
			}

			// if source had layer usage data attributes, then copy these back to the new aggregate
			if (optLayerUsageData.HasValue)
			{
				// A null argument clears any existing layer-usage data on the aggregate, so a
				// caller who wants to keep it must pass it in.
				geomMetaDiff.AssignLayerUsageData(geomMetaDiff.CreateLayerUsageData(optLayerUsageData.Value), aggregateProduct, geomMetaData);
			}
			else
			{
				geomMetaDiff.DetachLayerUsageData(aggregateProduct, geomMetaData);
			}

			// Axis data follows the same rule: a value replaces it and null detaches it.
			if (optAxisData.HasValue)
			{
				geomMetaDiff.AssignAxisData(geomMetaDiff.CreateAxisData(optAxisData.Value), aggregateProduct, geomMetaData);
			}
			else
			{
				geomMetaDiff.DetachAxisData(aggregateProduct, geomMetaData);
			}
		}

		/// <summary>
		/// Creates entity and saves brep to model.
		/// </summary>
		/// <param name="twister">Provide a twister for deterministic IfcGUID creation.</param>
		public static async Task SaveToModel(Model model, Brep resBrep, string name, MT19937? twister = null)
		{
			//save resulting geometry
			ModelModifications modelDiff = await ModelModifications.StartFrom(model);
			DeclarationTableState declarationTable = await model.GetDeclarationTable();

			// With the same twister state, the generated IfcGUID is repeatable across runs.
			QGuid createProduct = await IfcProductUtilities.CreateIfcProduct(modelDiff, IfcObjectDefinitionEnum.IfcBuildingElementPart, name, null, model, twister);

			GeometryTable geomTable = await model.GetGeometry();
			await modelDiff.GeometryTableModifications.AssignGeometry(modelDiff.GeometryTableModifications.CreateGeometry(resBrep), createProduct, geomTable);

			await model.ApplyModification(modelDiff);
		}


		/// <summary>
		/// Uses model to brute-force search the session cache for any sessions with a matching geometry table.
		/// </summary>
		public static Model? ModelFromFSP(this GeometryTable.FullSubentPath fsp)
		{
			var geom = fsp.InstancePath.Leaf();
			if (geom == null)
				return null;
			// Only models whose geometry is ready are compared, and the first match wins; null
			// results if no session holds this table.
			return (from access in Session.VersionedModels where access.Item1.Model.TryGetReadyGeometry(out var outp) && outp == geom.GeometryTable select access.Item1.Model).FirstOrDefault();
		}


		/// <summary>
		/// Uses model to brute-force search the session cache for any sessions with a matching geometry table.
		/// </summary>
		public static Part? PartFromFSP(this GeometryTable.FullSubentPath fsp)
		{
			Model? model = fsp.ModelFromFSP();
			if (model == null)
				return null;
			// The Part is keyed by the product guid from the path's instance path, not by the
			// geometry leaf.
			return new Part(model, fsp.InstancePath.ProductGuid);
		}


		/// <summary>
		/// Same search as ModelFromFSP, but it starts from the table itself.
		/// </summary>
		public static Model? ModelFromGeometryTable(this GeometryTable requiredTable)
		{
			return (from access in Session.VersionedModels where access.Item1.Model.TryGetReadyGeometry(out var outp) && outp == requiredTable select access.Item1.Model).FirstOrDefault();
		}

	}
}
