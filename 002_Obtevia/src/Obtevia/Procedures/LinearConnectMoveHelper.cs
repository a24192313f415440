using Obtevia.GeometryOperations;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using static Obtevia.ModelMaster;

namespace Obtevia.Procedures
{
	public partial class LinearConnectMoveHelper
	{
		public static async Task MoveLinear(QGuid product, double distanceInMeter, IwVector3d refPoint, Model model,
			ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister, bool detectProductsInOpenings = false)
		{
			GeometryTable geometryTable = await model.GeometryCache.GetGeometryTable();
			var mainProductSpaceId = await model.ReadAsync(m => m.GetSpaceIdByGuid(product));
			var modelMaster = model.ModelMaster;
			GeometryCache geometryCache = await model.GeometryCache.GetGeometryCache();

			var leadResults = await OblaVio.Task.TaskUtilities.RunTask(()=> GeometryHelpers.GetValidLeadSurfaces(product, model, scopeFilter, geometryCache.Geometry, errors));
			LeadSurfaces leadSurfaces = leadResults.Item1;

			// Any error from the lead surface search ends the move before anything changes,
			// because the tolerances and gluing below need a valid pair of lead surfaces.
			if (errors.Count > 0)
			{
				return;
			}

			Tolerances tolerances = ToleranceAnalyzer.DetermineToleranceCached(product, geometryTable.Brep, leadSurfaces.LeadSurfacesReferenced, leadSurfaces.LeadSurfacesOpposed, model.GeometryCache, scopeFilter, InputValidation.InputValidation.GetTorelanceAlgorithmParams(geometryTable.Brep), 
				finalModel => model.ReadAsync(finalModel.Bundles.Select(b => b.ProductGuid)));

			// The set collects the non-shallow products in the main product's space, plus the
			// products reached through opening relationships. The moved product itself is taken
			// out before the set is expanded by its direct connections and openings.
			List<QGuid> nonshallowProductsToMove;
			using (var model2 = model.OpenReadSharedDataSession())
			{
				// Null guids and shallow products are dropped before any set is built, so they
				// never move with the product.
				bool IsProductToRegard(QGuid g) => g != null && !model.ModelMaster.IsShallowProduct(g);

				var directlyConnected = model2.ReadModel.GetDirectlyConnectedProducts(new[] { product }, ScopeFilter.AssumeCommittedGeometry(out _)).Where(IsProductToRegard).ToList();
				nonshallowProductsToMove = model2.ReadModel.EnumerateProductsInSpaceWithGuid(mainProductSpaceId).Where(IsProductToRegard).ToList();
				nonshallowProductsToMove.AddRange(model2.ReadModel.GetProductsFromTransitiveOpeningRelationships(nonshallowProductsToMove, ScopeFilter.AssumeCommittedGeometry(out _)));
				nonshallowProductsToMove = model2.ReadModel.GetProductsFromTransitiveOpeningRelationships(nonshallowProductsToMove, ScopeFilter.AssumeCommittedGeometry(out _)).ToList();
				// List.Remove only takes out the first match, so this relies on the product
				// appearing at most once at this point.
				nonshallowProductsToMove.Remove(product);
				nonshallowProductsToMove = model2.ReadModel.ExpandSetOfProductsToMove(product, new HashSet<QGuid>(nonshallowProductsToMove), directlyConnected, model2.ReadModel.GetDirectlyConnectedOpenings(nonshallowProductsToMove), license: null, allowRestrictedProducts: true).ToList();
				// Restricted products are let into the expanded set and then rejected here as a
				// whole. The exception is thrown before any geometry is changed, so the model
				// stays as it was.
				if (nonshallowProductsToMove.Any(e => model2.IsValidProductGuid(e) && model2.GetProductInfo(e).IsRestricted))
					throw new OblaVio.Exception.QProcedureResultIndicatorException("Restricted Product", ErrorRelevance.Info);
			}

			// Stay attached to whichever lead surface is nearer the reference point; on a tie the
			// referenced side wins, because UseRef returns true when the distances are equal.
			if (UseRef(leadSurfaces, refPoint))
			{
				await GluePointsToLeadSurface(geometryTable, product, leadSurfaces.LeadSurfacesReferenced, model, errors, isCanceledWithYield, tolerances, scopeFilter, twister, distanceInMeter);
			}
			else
			{
				await GlueSideToLeadSurface(geometryTable, product, leadSurfaces.LeadSurfacesOpposed, model, errors, isCanceledWithYield, tolerances, scopeFilter, twister, distanceInMeter);
			}
		}

		public static async Task<List<(Brep, Color?)>> GetPreviewBreps(QGuid product, double distanceInMeter, IwVector3d refPoint, Model model, ScopeFilter scopeFilter,
			MT19937 twister, bool detectProductsInOpenings = false)
		{
			GeometryTable geometryTable = await model.GeometryCache.GetGeometryTable();
			var mainProductSpaceId = await model.ReadAsync(m => m.GetSpaceIdByGuid(product));
			var modelMaster = model.ModelMaster;
			GeometryCache geometryCache = await model.GeometryCache.GetGeometryCache();

			// Errors from the lead surface search go into a throwaway collection. The preview
			// therefore never reports them and goes on with whatever surfaces were found.
			var leadResults = await OblaVio.Task.TaskUtilities.RunTask(() => GeometryHelpers.GetValidLeadSurfaces(product, model, scopeFilter, geometryCache.Geometry, new ErrorCollection(ErrorRelevance.Info)));
			LeadSurfaces leadSurfaces = leadResults.Item1;

			// The resolution is passed unchanged to the shape builder for the preview.
			const double resolution = 1;

			// The preview computes the tolerance uncached from the current geometry, while
			// MoveLinear uses the cached variant.
			Tolerances tolerances = ToleranceAnalyzer.DetermineTolerance(product, geometryTable.Brep, leadSurfaces.LeadSurfacesReferenced, leadSurfaces.LeadSurfacesOpposed, geometryCache.Geometry, scopeFilter, InputValidation.InputValidation.GetTorelanceAlgorithmParams(geometryTable.Brep), 
				finalModel => model.ReadAsync(finalModel.Bundles.Select(b => b.ProductGuid)));

			IEnumerable<QGuid> nonshallowProductsToMove;
			using (var model2 = model.OpenReadSharedDataSession())
			{
				bool IsProductToRegard(QGuid g) => g != null && !model.ModelMaster.IsShallowProduct(g);

				var directlyConnected = model2.ReadModel.GetDirectlyConnectedProducts(new[] { product }, ScopeFilter.AssumeCommittedGeometry(out _)).Where(IsProductToRegard).ToList();
				nonshallowProductsToMove = model2.ReadModel.EnumerateProductsInSpaceWithGuid(mainProductSpaceId).Where(IsProductToRegard).ToList();
				nonshallowProductsToMove = nonshallowProductsToMove.Concat(model2.ReadModel.GetProductsFromTransitiveOpeningRelationships(nonshallowProductsToMove, ScopeFilter.AssumeCommittedGeometry(out _))).ToList();
				nonshallowProductsToMove = model2.ReadModel.GetProductsFromTransitiveOpeningRelationships(nonshallowProductsToMove.ToList(), ScopeFilter.AssumeCommittedGeometry(out _)).ToList();
				// This filter is lazy, so the comparison runs each time the sequence is
				// enumerated. The line below enumerates it twice, once for the set and once for
				// the openings lookup.
				nonshallowProductsToMove = nonshallowProductsToMove.Where(k => k != product);
				nonshallowProductsToMove = model2.ReadModel.ExpandSetOfProductsToMove(product, new HashSet<QGuid>(nonshallowProductsToMove), directlyConnected, model2.ReadModel.GetDirectlyConnectedOpenings(nonshallowProductsToMove), license: null, allowRestrictedProducts: true).ToList();
				if (nonshallowProductsToMove.Any(e => model2.IsValidProductGuid(e) && model2.GetProductInfo(e).IsRestricted))
					throw new OblaVio.Exception.QProcedureResultIndicatorException("Restricted Product", ErrorRelevance.Info);
			}

			if(UseRef(leadSurfaces, refPoint))
			{
				// The model is passed twice because the helper takes it in two parameter
				// positions.
				return await GlueToLeadSurfaceAndCreateBreps(geometryTable, product, leadSurfaces.LeadSurfacesReferenced, tolerances,
					model, resolution, nonshallowProductsToMove, distanceInMeter, model);
			}
			else
			{
				return await GlueToLeadSurfaceAndCreateBreps(geometryTable, product, leadSurfaces.LeadSurfacesOpposed, tolerances,
					model, resolution, nonshallowProductsToMove, distanceInMeter, model);
			}
		}

		/// <summary>
		/// This compares the distances from the reference point to the reference and opposing lead
		/// surfaces. It returns true when the reference surface is nearer, or no farther within
		/// 1E-10. For example, distances 0.5 and 0.5 return true, and 0.5 and 0.4 return false.
		/// </summary>
		public static bool UseRef(LeadSurfaces leadSurfaces, in IwVector3d refPoint)
		{
			var surfRef = leadSurfaces.GetReferenceSurface();
			var surOpp = leadSurfaces.GetOpposingSurface();
			var distRef = SurfaceAnalysis.DistanceToPoint(surfRef, refPoint, true, false);
			var distOpp = SurfaceAnalysis.DistanceToPoint(surOpp, refPoint, true, false);
			return DoubleCompare.LessOrEqual(distRef, distOpp, 1E-10);
		}
	}
}
