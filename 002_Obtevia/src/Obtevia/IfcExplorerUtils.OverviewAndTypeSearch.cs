using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.Library;
using Obtevia.MicroIfc;
using Obtevia.Units;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;

namespace Obtevia
{
	public static partial class IfcExplorerUtils
	{
		/// <summary>
		/// Get the search keys for one prop for an explorer overview (not a search), helps to define filters for smart views.
		/// For every path, each distinct value of the property becomes one overview item (value,
		/// path name) holding the visible products that carry it. A later path's values for a key
		/// replace an earlier path's. overviewItems is appended to, never cleared.
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static async Task GetOverviewItemsQontent(Model model, List<FullPropertyPathId> fps, List<FixedSearchInfo> overviewItems)
		{
			var propertyTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();

			var valuesPerKey = new Dictionary<string, List<(QGuid owner, string value)>>();
			foreach (var fp in fps.Where(p => !p.IsNull))
			{
				valuesPerKey[IfcQueryUtils.Name(fp)] = PathValues(propertyTable, fp).ToList();
			}

			foreach (var (key, values) in valuesPerKey)
			{
				// One overview item per distinct value under a key. For example, values "A", "A",
				// "B" under key "K" give two items: (A, K) with two parts and (B, K) with one.
				overviewItems.AddRange(values
					.Where(v => TypesUtilities.IsVisible(declarationTable, v.owner))
					.GroupBy(v => v.value)
					.Select(grp => new FixedSearchInfo()
					{
						FixedItem = new(grp.Key, key),
						Parts = grp.Select(i => new Part(model, i.owner)).ToList()
					}));
			}
		}

		/// <summary>
		/// Get the search keys for one prop for an explorer search, this is not an overview, can find several.
		/// Visible objects are grouped by name; a null or empty search keeps every name, otherwise
		/// the name must contain it (ignoring case).
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetNameSearchResult(Model model, string? searchVal, FullPropertyPathId path) =>
			AttributeSearchResult(model, searchVal, "Name", (properties, guid) => properties.GetName(guid));

		/// <summary>
		/// As GetNameSearchResult, on the descriptions.
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static Task<List<FixedSearchInfo>> GetDescriptionSearchResult(Model model, string? searchVal, FullPropertyPathId path) =>
			AttributeSearchResult(model, searchVal, "Q_Description", (properties, guid) => properties.GetDescription(guid));

		private static async Task<List<FixedSearchInfo>> AttributeSearchResult(Model model, string? searchVal, string filterType,
			Func<PropertyTableState, QGuid, string> attribute)
		{
			var declarationTable = await model.GetDeclarationTable();
			var propertyTable = await model.GetPropertyTable();

			var named = declarationTable.GetEnumerator(new ScopeFilter())
				.Select(entry => entry.Item1)
				.Where(guid => TypesUtilities.IsVisible(declarationTable, guid))
				.Select(guid => (guid, value: attribute(propertyTable, guid)))
				.Where(item => !string.IsNullOrEmpty(item.value));
			if (!string.IsNullOrEmpty(searchVal))
				named = named.Where(item => item.value.Contains(searchVal, StringComparison.OrdinalIgnoreCase));

			// Elements that share a name are merged into a single result, so one search can
			// return several groups.
			return named.GroupBy(item => item.value).Select(grp => new FixedSearchInfo()
			{
				FixedItem = new(grp.Key, filterType),
				Parts = grp.Select(i => new Part(model, i.guid)).ToList()
			}).ToList();
		}

		/// <summary>
		/// Get the all elementIds with a propValue for a specific path j.e: NL-SfB, IfcMaterial,...
		/// The visible owners of the property are grouped by value; a blank search keeps every
		/// value, otherwise the value must contain it (ignoring case).
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static async Task<List<FixedSearchInfo>> GetBooleanValuesForPath(Model model, string? searchVal, FullPropertyPathId path)
		{
			var propertyTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();

			var values = PathValues(propertyTable, path).Where(v => TypesUtilities.IsVisible(declarationTable, v.owner));
			if (!string.IsNullOrWhiteSpace(searchVal))
				values = values.Where(v => v.value.Contains(searchVal, StringComparison.OrdinalIgnoreCase));

			return values.GroupBy(v => v.value).Select(g => new FixedSearchInfo()
			{
				FixedItem = new(g.Key, IfcQueryUtils.Name(path)),
				Parts = g.Select(v => new Part(model, v.owner)).ToList()
			}).ToList();
		}

		/// <summary>
		/// The type objects in scope whose name matches (an empty search matches everything;
		/// fixedSearch asks for the whole name, ignoring case), each with the visible objects of
		/// that type.
		/// </summary>
		public static async Task<List<FilterInfo>> GetQTypes(Model model, ScopeFilter scopeFilter, string? searchVal, bool fixedSearch)
		{
			var declarationTable = await model.GetDeclarationTable();
			var propertyTable = await model.GetPropertyTable();
			var relationTable = await model.GetRelationTable();

			var typeObjGuids = scopeFilter.FilterMasked(declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcTypeObject, scopeFilter), declarationTable);

			Func<QGuid, bool> matches = typeObj => string.IsNullOrEmpty(searchVal)
						? true
						: fixedSearch
						? propertyTable.GetName(typeObj).Equals(searchVal, StringComparison.OrdinalIgnoreCase)
						: propertyTable.GetName(typeObj).Contains(searchVal, StringComparison.OrdinalIgnoreCase);

			return typeObjGuids
				.Where(matches)
				.Select(typeObj => new FilterInfo()
				{
					FilterType = "QType",
					FilterValue = propertyTable.GetName(typeObj),
					FppId = FullPropertyPathId.Null,
					ProductRefs = relationTable.GetRelatedToType(typeObj, scopeFilter)
						.Where(obj => declarationTable.IsOfType(obj, IfcObjectDefinitionEnum.IfcProduct) && TypesUtilities.IsVisible(declarationTable, obj))
						.Select(i => new ModelProductReference(model, i)).ToList()
				}).ToList();
		}

		/// <summary>
		/// Filters over the values of every property of kind T in the model: one filter per
		/// distinct value whose text matches (an empty search matches everything), named after
		/// the path of its first occurrence, over the visible objects in scope carrying it.
		/// </summary>
		public static async Task<List<FilterInfo>> TypesSearch<T>(Model model, ScopeFilters scopeFilters,
			string? searchVal, bool fixedSearch) where T : struct, IEquatable<T>
		{
			var propertyTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();
			var scopeFilter = scopeFilters.GetScopeFilter(model);
			return ValueFilters<T>(model, propertyTable, declarationTable, scopeFilter, searchVal, fixedSearch);
		}

		public static async Task<List<FilterInfo>> GetMaterialFilterInfo(Model model, ScopeFilter scopeFilter, string? searchVal, bool fixedSearch)
		{
			var materialTable = await model.GetMaterials();

			bool matches(string name) => string.IsNullOrEmpty(searchVal)
				|| (fixedSearch ? string.Equals(name, searchVal, StringComparison.OrdinalIgnoreCase) : (name ?? "").Contains(searchVal, StringComparison.OrdinalIgnoreCase));

			var materialLayerInfos = materialTable.MaterialLayerSets.Where(materialLayer => matches(materialLayer.Name)).Select(materialLayer => new FilterInfo
			{
				FilterType = "Q_Material",
				FilterValue = materialLayer.Name,
				FppId = FullPropertyPathId.Null,
				ProductRefs = ProductReferences(materialTable.GetGuidsWithMaterialLayerSet(materialLayer), model, scopeFilter.IsInScope)
			});

			var materialInfos = materialTable.Materials.Where(material => matches(material.Name)).Select(material => new FilterInfo
			{
				FilterType = "Q_Material",
				FilterValue = material.Name,
				FppId = FullPropertyPathId.Null,
				ProductRefs = ProductReferences(materialTable.GetGuidsWithMaterial(material), model, scopeFilter.IsInScope)
			});

			return materialLayerInfos.Concat(materialInfos).ToList();
		}

		/// <summary>
		/// As TypesSearch, under one scope filter.
		/// </summary>
		public static async Task<List<FilterInfo>> GetMaterialFilterInfo<T>(Model model, ScopeFilter scopeFilter,
			string? searchVal, bool fixedSearch) where T : struct, IEquatable<T>
		{
			var propertyTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();
			return ValueFilters<T>(model, propertyTable, declarationTable, scopeFilter, searchVal, fixedSearch);
		}

		private static List<FilterInfo> ValueFilters<T>(Model model, PropertyTableState propertyTable, DeclarationTableState declarationTable,
			ScopeFilter scopeFilter, string? searchVal, bool fixedSearch) where T : struct, IEquatable<T>
		{
			var bucket = Bucket<T>(propertyTable);
			if (bucket is null)
				return new List<FilterInfo>();

			Func<string, bool> matches = value => string.IsNullOrEmpty(searchVal)
				|| (fixedSearch ? value.Equals(searchVal, StringComparison.OrdinalIgnoreCase) : value.Contains(searchVal, StringComparison.OrdinalIgnoreCase));

			return bucket.GetEnumerator()
				.Where(row => !row.fppId.IsNull && matches(row.data.ToString()))
				.GroupBy(row => row.data)
				.Select(grp => new FilterInfo
				{
					FilterType = IfcQueryUtils.Name(grp.First().fppId),
					FilterValue = grp.Key.ToString(),
					Unit = GetUnit(grp.Key),
					FppId = grp.First().fppId,
					ProductRefs = ProductReferences(grp.Select(row => row.guid), model, guid => scopeFilter.IsInScope(guid) && TypesUtilities.IsVisible(declarationTable, guid))
				}).ToList();
		}

		/// <summary>
		/// The bucket of the property table that holds values of kind T, or null for other kinds.
		/// </summary>
		private static IReadOnlyStateBucket<T> Bucket<T>(PropertyTableState properties) where T : struct, IEquatable<T> => typeof(T) switch
		{
			var t when t == typeof(BooleanProperty) => (IReadOnlyStateBucket<T>)properties.BooleanProperties,
			var t when t == typeof(CompactStringProperty) => (IReadOnlyStateBucket<T>)properties.CompactStringProperties,
			var t when t == typeof(ComplexNumberProperty) => (IReadOnlyStateBucket<T>)properties.ComplexNumberProperties,
			var t when t == typeof(CompoundPlaneAngleProperty) => (IReadOnlyStateBucket<T>)properties.CompoundPlaneAngleProperties,
			var t when t == typeof(DoubleProperty) => (IReadOnlyStateBucket<T>)properties.DoubleProperties,
			var t when t == typeof(IntegerProperty) => (IReadOnlyStateBucket<T>)properties.IntegerProperties,
			var t when t == typeof(LogicalProperty) => (IReadOnlyStateBucket<T>)properties.LogicalProperties,
			var t when t == typeof(SelectProperty) => (IReadOnlyStateBucket<T>)properties.SelectProperties,
			var t when t == typeof(StringProperty) => (IReadOnlyStateBucket<T>)properties.StringProperties,
			var t when t == typeof(PropertyList<BooleanProperty>) => (IReadOnlyStateBucket<T>)properties.BooleanListProperties,
			var t when t == typeof(PropertyList<DoubleProperty>) => (IReadOnlyStateBucket<T>)properties.DoubleListProperties,
			var t when t == typeof(PropertyList<IntegerProperty>) => (IReadOnlyStateBucket<T>)properties.IntegerListProperties,
			var t when t == typeof(PropertyList<SelectProperty>) => (IReadOnlyStateBucket<T>)properties.SelectListProperties,
			var t when t == typeof(PropertyList<StringProperty>) => (IReadOnlyStateBucket<T>)properties.StringListProperties,
			_ => null
		};

		/// <summary>
		/// The owners of the property at the path with the value's text, over every kind of value.
		/// </summary>
		private static IEnumerable<(QGuid owner, string value)> PathValues(PropertyTableState properties, FullPropertyPathId path)
		{
			IEnumerable<(QGuid, string)> Of<T>(IReadOnlyStateBucket<T> bucket) where T : struct, IEquatable<T>
				=> bucket.GetEnumerator().Where(row => row.fppId == path).Select(row => (row.guid, row.data.ToString()));

			return Of(properties.BooleanProperties)
				.Concat(Of(properties.CompactStringProperties))
				.Concat(Of(properties.ComplexNumberProperties))
				.Concat(Of(properties.CompoundPlaneAngleProperties))
				.Concat(Of(properties.DoubleProperties))
				.Concat(Of(properties.IntegerProperties))
				.Concat(Of(properties.LogicalProperties))
				.Concat(Of(properties.SelectProperties))
				.Concat(Of(properties.StringProperties))
				.Concat(Of(properties.BooleanListProperties))
				.Concat(Of(properties.DoubleListProperties))
				.Concat(Of(properties.IntegerListProperties))
				.Concat(Of(properties.SelectListProperties))
				.Concat(Of(properties.StringListProperties));
		}

		/// <summary>
		/// The unit a property value carries: integer and double values (also inside a select)
		/// have one; every other kind of value gives Unit.Null.
		/// </summary>
		public static Unit GetUnit<PropType>(PropType prop) => prop switch
		{
			IntegerProperty v => v.Unit,
			DoubleProperty v => v.Unit,
			SelectProperty v => v.Data is null ? Unit.Null : GetUnit(v.Data),
			_ => Unit.Null
		};

		/// <summary>
		/// Get the floors of a building, returned as fixed searches: the storeys below the
		/// buildings in scope named as the item's value, each with the leaf products it contains.
		/// A null or empty search keeps every floor.
		/// </summary>
		/// <returns>A task representing the async operation</returns>
		public static async Task<List<FixedSearchInfo>> GetFloors(Model model, ScopeFilter scopeFilter, FixedSearchItem building, string? searchVal)
		{
			var declarationTable = await model.GetDeclarationTable();
			var relationTable = await model.GetRelationTable();
			var propTable = await model.GetPropertyTable();

			var buildGuids = scopeFilter.FilterMasked(declarationTable.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcBuilding, scopeFilter), declarationTable);

			return buildGuids.Where(obj => building.FilterValue == IfcQueryUtils.GetBuildingName(scopeFilter, obj, declarationTable, relationTable, propTable)).SelectMany(b =>
				RelationTableStateExtensions.GetChildren(relationTable, b, scopeFilter)
				.Select(floor => new FixedSearchInfo
				{
					FixedItem = new(propTable.GetName(floor), "Q_Floors"),
					Parts = IfcQueryUtils.GetLeafIds(RelationTableStateExtensions.GetRelated(relationTable, floor, GuidRelationEnum.SpatialStructureToProduct, scopeFilter).ToList(), relationTable, scopeFilter)
							.Select(g => new Part(model, g)).ToList()
				}))
			.Where(floor => string.IsNullOrEmpty(searchVal) || floor.FixedItem.FilterValue.Contains(searchVal, StringComparison.OrdinalIgnoreCase))
			.ToList();
		}
	}
}
