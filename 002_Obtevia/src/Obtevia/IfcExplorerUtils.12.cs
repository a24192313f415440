using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;

#pragma warning disable CS0162 // Unreachable code detected

namespace Obtevia
{

	public static partial class IfcExplorerUtils
	{
		/// <summary>
		/// Get the search keys for one prop for an explorer overview (not a search), helps to define filters for smart views
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task GetOverviewItemsQontent(
			Model model, List<FullPropertyPath> fps, List<FixedSearchInfo> overviewItems)
		{
			var allBooleans = new List<(string key, IEnumerable<(QGuid, string)>)>();

			// Replaces entries by key: any existing entry whose key matches an incoming one is
			// removed before the new batch is appended, so a later path's values for a key win
			// over an earlier path's.
			void addBooeans(List<(string key, IEnumerable<(QGuid, string)>)> booleans_)
			{
				foreach (var (key, val) in booleans_)
					if (allBooleans.FirstOrDefault(va => (va.key == key)) is (string, IEnumerable<(QGuid, string)>) va)
						allBooleans.Remove(va);
				allBooleans.AddRange(booleans_);
			}

			// The collection runs on a worker task and the grouping runs in the continuation,
			// which only starts after every path has been gathered. overviewItems is appended to,
			// never cleared, so callers pass an empty list if they want only this model's items.
			return Task.Factory.StartNew(() =>
			{
				// allBooleans is captured by the closure, so it is cleared here to start each run
				// empty.
				allBooleans.Clear();
				var booleans = new List<(string key, IEnumerable<(QGuid, string)>)>();
				// Paths with no steps are skipped and add nothing to the overview.
				foreach (var fp in fps.Where(p => p.Path.allSteps.Length > 0))
				{
					booleans.Clear();
					QueryUtils.GetStringBooleans(model.ProductIds, fp, model.GetPsdProperties().PropertyTable, booleans);

					// This removal repeats what addBooeans does itself, so the key replacement
					// happens once either way.
					foreach (var (key, val) in booleans)
						if (allBooleans.FirstOrDefault(va => (va.key == key)) is (string, IEnumerable<(QGuid, string)>) va)
							allBooleans.Remove(va);

					addBooeans(booleans);

				}
			}).ContinueWith(r =>
			{
				// Blocks on the declaration table; visibility is checked here, after collection,
				// so hidden elements never reach a Part.
				var declarationTable = model.GetPsdProperties().DeclarationTable.Result;

				foreach (var (key, val) in allBooleans)
				{
					var pv = val.Where(g => TypesUtilities.IsVisible(declarationTable, g.Item1));

					// One overview item per distinct value under a key. For example, values "A",
					// "A", "B" under key "K" give two items: (A, K) with two parts and (B, K) with
					// one.
					IEnumerable<IGrouping<string, (QGuid, string)>> grps = pv.GroupBy(r => r.Item2);

					overviewItems.AddRange(grps.Select(grp => new FixedSearchInfo()
					{
						FixedItem = new(grp.Key, key),
						Parts = grp.Select(i => new Part(model, i.Item1)).ToList()
					}));
				}
			});
		}

		/// <summary>
		/// Get the search keys for one prop for an explorer search, this is not an overview, can find several 
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetNameSearchResult(Model model, string? searchVal, FullPropertyPath path) =>
			TypesUtilities.GetDefinitionsName(model).ContinueWith(va =>
				{
					var declarationTable = model.GetPsdProperties().DeclarationTable.Result;

					var r = va.Result.Where(g => TypesUtilities.IsVisible(declarationTable, g.Item1)).AsEnumerable();
					// With a null or empty search every visible name is kept, and the match
					// ignores case.
					if ((searchVal != null) && (searchVal != ""))
						r = r.Where(i => string.IsNullOrEmpty(searchVal) || i.Item2.Contains(searchVal, StringComparison.OrdinalIgnoreCase));
					// Elements that share a name are merged into a single result, so one search
					// can return several groups.
					IEnumerable<IGrouping<string, (QGuid, string)>> grps = r.GroupBy(r => r.Item2);

					return grps.Select(grp => new FixedSearchInfo()
					{
						FixedItem = new(grp.Key, "Name"),
						Parts = grp.Select(i => new Part(model, i.Item1)).ToList()
					}).ToList();
				});

		/// <summary>
		/// Get the search keys for one prop for an explorer search, this is not an overview, can find several 
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetDescriptionSearchResult(Model model, string? searchVal, FullPropertyPath path) =>
			TypesUtilities.GetDefinitionsDescription(model).ContinueWith(va =>
				{
					var declarationTable = model.GetPsdProperties().DeclarationTable.Result;

					var r = va.Result.Where(g => TypesUtilities.IsVisible(declarationTable, g.Item1)).AsEnumerable();
					// Same rule as the name search: an empty search keeps every visible
					// description.
					if ((searchVal != null) && (searchVal != ""))
						r = r.Where(i => string.IsNullOrEmpty(searchVal) || i.Item2.Contains(searchVal, StringComparison.OrdinalIgnoreCase));
					IEnumerable<IGrouping<string, (QGuid, string)>> grps = r.GroupBy(r => r.Item2);

					return grps.Select(grp => new FixedSearchInfo()
					{
						FixedItem = new(grp.Key, "Q_Description"),
						Parts = grp.Select(i => new Part(model, i.Item1)).ToList()
					}).ToList();
				});

		/// <summary>
		/// Get the all elementIds with a propValue for a specific path j.e: NL-SfB, IfcMaterial,...
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetBooleanValuesForPath(Model model, string? searchVal, FullPropertyPath path)
		{
			// Lower-casing both sides makes the key match case-insensitive; searchToLower is null
			// only when searchVal is null, and the whitespace check below skips the filter in that
			// case.
			var searchToLower = searchVal?.ToLower();
			var booleans = new List<(string key, IEnumerable<(QGuid, string)>)>();

			QueryUtils.GetStringBooleans(model.ProductIds, path, model.GetPsdProperties().PropertyTable, booleans);

			(string key, IEnumerable<(QGuid, string)>)[] r = booleans.ToArray();

			// A blank or whitespace-only search keeps every key.
			if (!string.IsNullOrWhiteSpace(searchVal))
			{
				r = r.Where(g => g.key.ToLower().Contains(searchToLower ?? "")).ToArray();
			}

			var declarationTable = model.GetPsdProperties().DeclarationTable.Result;

			// Results are grouped on the value string (Item2), not on the outer key, so two keys
			// with the same value merge into one group. The work runs synchronously and is wrapped
			// in a completed task.
			return Task.FromResult(r.SelectMany(g => (g.Item2).Select(g => (Key: g.Item2, Value: (ElementId: g.Item1, PropertyValue: g.Item1))))
				   .Where(g => TypesUtilities.IsVisible(declarationTable, g.Value.ElementId))
				   .GroupBy(g => g.Key).Select(g => new FixedSearchInfo()
				   {
					   FixedItem = new(g.Key, IfcQueryUtils.Name(path)),
					   Parts = g.Select(g => new Part(model, g.Value.ElementId)).ToList()
				   }).ToList());
		}

		public static Task<List<FilterInfo>> GetQTypes(Model model, Bitmask8 layers, ScopeFilter scopeFilter, string? searchVal, bool fixedSearch)
		{
			var schema = model.GetPsdProperties().Header.Result.Schema;
			var declarationTable = model.GetPsdProperties().DeclarationTable.Result;
			var propertyTable = model.GetPsdProperties().PropertyTable.Result;
			var relationTable = model.GetPsdProperties().RelationTable.Result;

			SchemaVersion sdaiVersion = schema.ToEnum();
			// Only type objects are gathered, and they are reduced to the scope before matching.
			var types = declarationTable.GetIdsForType(sdaiVersion.IfcObjectDefinition(), IfcObjectDefinitionEnum.Type);
			var typeObjGuids = scopeFilter.FilterMasked(types, declarationTable);

			// An empty string matches everything. fixedSearch asks for a whole-name match that
			// ignores case; otherwise a substring match is used.
			Func<QGuid, bool> r = typeObj => searchVal == ""
						? true
						: fixedSearch
						? propertyTable.GetName(typeObj).Equals(searchVal, StringComparison.OrdinalIgnoreCase)
						: propertyTable.GetName(typeObj).Contains(searchVal, StringComparison.OrdinalIgnoreCase);

			var grps = typeObjGuids
				.Where(r)
				.Select(typeObj => new FilterInfo()
				{
					FilterType = "QType",
					FilterValue = propertyTable.GetName(typeObj),
					ProductRefs = relationTable.GetRelatedToType(typeObj, scopeFilter)
						.Where(obj => declarationTable.IsOfType(obj, IfcObjectDefinitionEnum.Occurrence) && TypesUtilities.IsVisible(declarationTable, obj))
						.Select(i => new ModelProductReference(model, i)).ToList()
				});

			return Task.FromResult(grps.ToList());
		}

		public static Task<List<FilterInfo>> TypesSearch<T>(Model model, ScopeFilters scopeFilters,
		string? searchVal, bool fixedSearch) where T : struct, IEquatable<T>
		{
			var booleanProperties = model.GetPsdProperties().RelationProperties<T>();

			// When RelationProperties returns null, this list is null too and the result is an
			// empty list.
			var booleanObjectsRaw = booleanProperties?.Select(it => (it.Item3, it.Item1.valueEnumeration.Value, it.Item2.Item2)).ToList();

			// searchVal == "" keeps everything; in the non-fixed branch a null search becomes "",
			// which also matches every name.
			Func<string, bool> r = typeObj => searchVal == ""
				? true
				: fixedSearch
				? typeObj.Equals(searchVal, StringComparison.OrdinalIgnoreCase)
				: typeObj.Contains(searchVal ?? "", StringComparison.OrdinalIgnoreCase);

			// FilterType and FppId come from the first property whose primary value equals the
			// group key. If none matches, they fall back to default.
			var filterInfoOut = booleanObjectsRaw is null ? new List<FilterInfo>()// Empty
				: booleanObjectsRaw.GroupBy(g => g.Value).Select(grp => new FilterInfo
				{
					FilterType = IfcQueryUtils.Name(booleanProperties?.FirstOrDefault(it => grp.Key == it.pValue.primaryValue.Value).Item2.Item1 ?? default),
					FilterValue = grp.Key.ToString(),
					Unit = GetUnit(grp.Key),
					FppId = booleanProperties?.FirstOrDefault(it => grp.Key == it.pValue.primaryValue.Value).pValue.propName ?? default,
					ProductRefs = grp
					.Where(eleId => TypesUtilities.IsVisible(model.GetPsdProperties().DeclarationTable.Result, eleId.Item1)).Select(i => new ModelProductReference(model, i.Item1)).ToList()
				});

			return Task.FromResult(filterInfoOut.ToList());
		}

		public static Task<List<FilterInfo>> GetMaterialFilterInfo(Model model, ScopeFilter scopeFilter, string? searchVal, bool fixedSearch)
		{
			var materialTable = model.GetPsdProperties().MaterialTable.Result;

			var materialLayerInfos = materialTable.MaterialLayerSets.Select(materialLayer => new FilterInfo
			{
				FilterType = "Q_Material",
				FilterValue = materialLayer.Name,
				FppId = FullPropertyPathId.Null,
				ProductRefs = materialTable.GetGuidsWithMaterialLayerSet(materialLayer)
					.Select(g => new ModelProductReference(model, g))
					.Where(g => scopeFilter.IsInScope(g.ProductId))
					.ToList()
			});

			var materialInfos = materialTable.Materials.Select(material => new FilterInfo
			{
				FilterType = "Q_Material",
				FilterValue = material.Name,
				FppId = FullPropertyPathId.Null,
				ProductRefs = materialTable.GetGuidsWithMaterial(material)
					.Select(g => new ModelProductReference(model, g))
					.Where(g => scopeFilter.IsInScope(g.ProductId))
					.ToList()
			});

			return Task.FromResult(materialLayerInfos.Concat(materialInfos).ToList());
		}

		public static Task<List<FilterInfo>> GetMaterialFilterInfo<T>(Model model, ScopeFilter scopeFilter,
		string? searchVal, bool fixedSearch) where T : struct, IEquatable<T>
		{
			var booleanProperties = model.GetPsdProperties().RelationProperties<T>();
			var booleanObjectsRaw = booleanProperties?.Select(it => (it.Item3, it.Item1.valueEnumeration.Value, it.Item2.Item2)).ToList();
			// With no properties, a single null-id placeholder is passed so Filter gets a
			// non-empty input; the null check on the next line then discards the result anyway.
			var resolveMasked = scopeFilter.Filter<T>(booleanObjectsRaw is null ? new[] { (QGuid.Null, default(T)) }.AsEnumerable() : booleanObjectsRaw.Select(r => (r.Item1, r.Value)), model.GetPsdProperties().DeclarationTable.Result);
			var filterInfoOut = booleanObjectsRaw is null ? new List<FilterInfo>()// Empty
				: resolveMasked.GroupBy(g => g.Item2, r => Model.SDAIInstanceId(r.Item1)).Select(grp => new FilterInfo
				{
					FilterType = IfcQueryUtils.Name(booleanProperties?.FirstOrDefault(it => grp.Key.Equals(it.pValue.primaryValue.Value)).Item2.Item1 ?? default),
					FilterValue = grp.Key.ToString(),
					Unit = GetUnit(grp.Key),
					FppId = booleanProperties?.FirstOrDefault(it => grp.Key.Equals(it.pValue.primaryValue.Value)).pValue.propName ?? FullPropertyPathId.Null,
					ProductRefs = grp.Where(eleId => TypesUtilities.IsVisible(model.GetPsdProperties().DeclarationTable.Result, eleId)).Select(i => new ModelProductReference(model, i)).ToList()
				});
			return Task.FromResult(filterInfoOut.ToList());
		}

		/// <summary>
		/// Only identifier, text and label values carry a unit; any other type gives null.
		/// </summary>
		public static string? GetUnit<PropType>(PropType prop) => prop switch
		{
			IfcIdentifier v => v.unit,
			IfcText v => v.unit,
			IfcLabel v => v.unit,
			_ => default
		};

		/// <summary>
		/// Get the floors of a building, returned as fixed searches.
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetFloors(Model model, ScopeFilter scopeFilter, FixedSearchItem building, string? searchVal)
		{
			var schema = model.GetPsdProperties().Header.Result.Schema;

			var declarationTable = model.GetPsdProperties().DeclarationTable.Result;
			var relationTable = model.GetPsdProperties().RelationTable.Result;
			var propTable = model.GetPsdProperties().PropertyTable.Result;

			SchemaVersion sdaiVersion = schema.ToEnum();
			// Floors are found by walking down from the buildings in scope whose name equals the
			// requested building's FilterValue.
			var _buildings = declarationTable.GetIdsForType(sdaiVersion.IfcSpatialElement(), IfcSpatialElementEnum.IfcBuilding);
			var buildGuids = scopeFilter.FilterMasked(_buildings, declarationTable);

			return Task.FromResult(buildGuids.Where(obj => building.FilterValue == IfcQueryUtils.GetBuildingName(scopeFilter, obj, declarationTable, relationTable, propTable)).SelectMany(b =>
				(Obtevia.MicroIfc.RelationTableStateExtensions.GetChildren(relationTable, b, scopeFilter)
				.Select(floor => new FixedSearchInfo
				{
					FixedItem = new(propTable.GetName(floor), "Q_Floors"),
					Parts = (IfcQueryUtils.GetLeafIds(Obtevia.MicroIfc.RelationTableStateExtensions.GetRelated(relationTable, floor, Obtevia.MicroIfc.RelationTable.GuidRelationEnum.SpatialStructureToProduct, scopeFilter).ToList(), relationTable, scopeFilter))
							.Select(g => new Part(model, g)).ToList()
				}))
			).ToList()
			.Where(floor => string.IsNullOrEmpty(searchVal) || floor.FixedItem.FilterValue.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
			.ToList());
		}
	}
}
#pragma warning restore CS0162 // Unreachable code detected
