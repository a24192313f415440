/*
 * Collects snap targets for products of a model. GetSnapTargets expands a product into instance
 * paths, including aggregates, within the scope, keeps those the instance filter accepts and takes
 * their targets from the cache. The multitask overloads wrap one deferred task per product in a
 * TaskSequence whose Result list those tasks fill. The model-level overload picks visible,
 * in-scope external reference guids and builds the filter chain passed to the cache lookup.
 * GetExtents bounds a single target by its outline points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.MicroIfc;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using static Obtevia.GeometryTable;

namespace Obtevia
{
	public static class SnapTargetsHelper
	{
		public static IwExtent3d GetExtents(this ISnapTarget snapTarget)
		{
			var builder = new IwExtent3dBuilder();
			Span<IwVector3d> points = stackalloc IwVector3d[8];

			builder.AddPoints(snapTarget.GetOutlines(points));
			// Value throws when the target produced no outline points and the builder has no
			// extent.
			return builder.ToExtent().Value;
		}

		public static async Task<List<ISnapTarget>> GetSnapTargets(
			this QGuid product,
			Model model,
			SnapTargetsCache cache,
			SnapPointsTypeFlags requestedTypes,
			SnapTargetsCache.InstancePathFilter instancePathFilter,
			ScopeFilter scopeFilter)
		{
			List<ISnapTarget> snapTargets = new List<ISnapTarget>();
			var relations = await model.GetRelationTable();
			var geometry = await model.GetGeometry();
			// Each filter check and cache lookup is awaited in turn, so targets come out in
			// instance order.
			foreach(var instance in await CalculationBasis.CalculationUtilities.CollectInstancePathsWithAggregates(product, geometry, relations, scopeFilter))
			{
				if(await instancePathFilter.DoAccept(instance))
				{
					snapTargets.AddRange(await cache.GetSnapTargets(instance, requestedTypes));
				}
			}
			return snapTargets;
		}

		public static async Task<TaskSequence<List<ISnapTarget>>> GetSnapTargetsMultitask(
			this IEnumerable<QGuid> productGuids,
			Model modelContext,
			SnapTargetsCache cache,
			SnapPointsTypeFlags requestedTypes,
			SnapTargetsCache.InstancePathFilter instancePathFilter,
			ScopeFilter scopeFilter)
		{
			List<ISnapTarget> result = new List<ISnapTarget>();
			var tasks = productGuids.Select((guid) => new Func<Task>(async () =>
			{
				var moreSnapTargets = await GetSnapTargets(guid, modelContext, cache, requestedTypes, instancePathFilter, scopeFilter);
				result.AddRange(moreSnapTargets);
			}));
			// Result is the same list the tasks append to, so it stays empty until those tasks
			// run.
			return new TaskSequence<List<ISnapTarget>>(tasks) { Result = result };
		}

		public static async Task<TaskSequence<List<ISnapTarget>>> GetSnapTargetsMultitask(
			Model model,
			SnapPointsTypeFlags requestedTypes,
			bool buildingFrameElementsOnly,
			ScopeFilter scopeFilter)
		{
			GeometryTable geometry = await model.GetGeometry();
			IEnumerable<QGuid> guids = geometry.GetExternalReferenceGuids();
			MicroIfc.DeclarationTable.DeclarationTableState declarations = await model.GetDeclarationTable();
			guids = guids.Where(guid => CalculationBasis.TypesUtilities.IsVisible(declarations, guid) && scopeFilter.IsInScope(guid));

			var filters = new List<SnapTargetsCache.InstancePathFilter>();
			// Building-frame filtering is added only when requested; the tessellated-brep filter
			// is always added after it.
			if(buildingFrameElementsOnly)
			{
				filters.Add(new SnapTargetsCache.BuildingFrameElementsFilter(declarations));
			}
			filters.Add(new SnapTargetsCache.NoTessellatedBrepFilter(await model.GetGeometryCache()));

			return await GetSnapTargetsMultitask(guids, model, await model.GetSnapTargetsCache(), requestedTypes, new SnapTargetsCache.AndAggregateFilter(filters), scopeFilter);
		}
	}

}
