/*
 * Finds products in a set of models whose property values match a fixed search item, either by
 * exact value or by a numeric range, and builds a readable parent chain for one declaration. For
 * each model the property and declaration tables are awaited first. Matching object ids are then
 * kept only if the declaration table marks them as a visible IfcProduct, and are paired with their
 * model. Value searches add into one caller-owned FilterInfo, while range searches produce a
 * separate FilterInfo per matching property row and add them to a caller-supplied list.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.GeometryTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Unit = Obtevia.Units.Unit;

namespace Obtevia;

public static partial class IfcExplorerUtils
{
	/// <summary>
	/// Mutates tempStr instead of returning: references from every model are appended to the same
	/// ProductRefs list, and FilterValue is rewritten once per model from the same item, so it ends
	/// with the text of the last handled branch. equalsOnly is passed unchanged to every table
	/// query.
	/// </summary>
	public static async Task FixedSearchInPropertyTable(IEnumerable<Model> models, FixedSearchItem item, FilterInfo tempStr, bool equalsOnly = true)
	{
		foreach (var model in models)
		{
			
			var propTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();
			// Dispatches on the runtime type of the single value, so only the first matching case
			// runs. A null or unmatched PropVal falls through to the list handling in default.
			switch (item.PropVal)
			{
				case BooleanProperty boolVal:
					{
						// Each single-value case follows the same pattern: query the table for
						// that value type, restricted by FilterType and Set, drop ids that are not
						// visible IfcProduct declarations, then tag each remaining id with the
						// current model.
						tempStr.ProductRefs.AddRange(propTable.BooleanProperties.QueryPropSetProperties(boolVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = boolVal.ToString();
						break;
					}
				case StringProperty stringVal:
					{
						tempStr.ProductRefs.AddRange(propTable.StringProperties.QueryPropSetProperties(stringVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = stringVal.ToString();
						break;
					}
				case CompactStringProperty compactStringVal:
					{
						tempStr.ProductRefs.AddRange(propTable.CompactStringProperties.QueryPropSetProperties(compactStringVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = compactStringVal.ToString();
						break;
					}
				case CompoundPlaneAngleProperty compoundVal:
					{
						tempStr.ProductRefs.AddRange(propTable.CompoundPlaneAngleProperties.QueryPropSetProperties(compoundVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = compoundVal.ToString();
						break;
					}
				case DoubleProperty doubleVal:
					{
						tempStr.ProductRefs.AddRange(propTable.DoubleProperties.QueryPropSetProperties(doubleVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = doubleVal.ToString();
						break;
					}
				case IntegerProperty integerVal:
					{
						tempStr.ProductRefs.AddRange(propTable.IntegerProperties.QueryPropSetProperties(integerVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = integerVal.ToString();
						break;
					}
				case LogicalProperty logicalVal:
					{
						tempStr.ProductRefs.AddRange(propTable.LogicalProperties.QueryPropSetProperties(logicalVal, item.FilterType, item.Set, equalsOnly)
							.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
						tempStr.FilterValue = logicalVal.ToString();
						break;
					}
				default:
					{
						// List values are tried in a fixed order: double, integer, string,
						// boolean. The first element type found anywhere in the list picks the
						// table. Every element is then cast to that type, so the list is expected
						// to hold values of one kind only.
						if (item.PropValList != null && item.PropValList.OfType<DoubleProperty>().Any())
						{
							// The cast elements are wrapped in a read-only PropertyList so they
							// can be matched as a single value against the list-valued table.
							var dp = new PropertyList<DoubleProperty>(new ReadOnlyCollection<DoubleProperty>(item.PropValList.Select(p => (DoubleProperty)p).ToList()));
							tempStr.ProductRefs.AddRange(propTable.DoubleListProperties.QueryPropSetProperties(dp, item.FilterType, item.Set, equalsOnly)
								.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
							tempStr.FilterValue = dp.ToString();
							break;
						}

						if (item.PropValList != null && item.PropValList.OfType<IntegerProperty>().Any())
						{
							var dp = new PropertyList<IntegerProperty>(new ReadOnlyCollection<IntegerProperty>(item.PropValList.Select(p => (IntegerProperty)p).ToList()));
							tempStr.ProductRefs.AddRange(propTable.IntegerListProperties.QueryPropSetProperties(dp, item.FilterType, item.Set, equalsOnly)
								.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
							tempStr.FilterValue = dp.ToString();
							break;
						}

						if (item.PropValList != null && item.PropValList.OfType<StringProperty>().Any())
						{
							var dp = new PropertyList<StringProperty>(new ReadOnlyCollection<StringProperty>(item.PropValList.Select(p => (StringProperty)p).ToList()));
							tempStr.ProductRefs.AddRange(propTable.StringListProperties.QueryPropSetProperties(dp, item.FilterType, item.Set, equalsOnly)
								.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
							tempStr.FilterValue = dp.ToString();
							break;
						}

						if (item.PropValList != null && item.PropValList.OfType<BooleanProperty>().Any())
						{
							var dp = new PropertyList<BooleanProperty>(new ReadOnlyCollection<BooleanProperty>(item.PropValList.Select(p => (BooleanProperty)p).ToList()));
							tempStr.ProductRefs.AddRange(propTable.BooleanListProperties.QueryPropSetProperties(dp, item.FilterType, item.Set, equalsOnly)
								.Where(g => declarationTable.IsOfType(g, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(g)).Select(guid => new ProductPredicates.ModelProductReference(model, guid)));
							// If no branch matches, for example with a null or empty PropValList,
							// nothing is appended and FilterValue keeps its previous text.
							tempStr.FilterValue = dp.ToString();
						}

						break;
					}
			}
		}
	}

	/// <summary>
	/// For each model, double matches are added to fixedItems before integer matches, so results
	/// are grouped by model and then by value type.
	/// </summary>
	private static async Task DoFixedRangeSearch(IEnumerable<Model> models, List<FilterInfo> fixedItems, FixedSearchItem item)
	{
		foreach (var model in models)
		{
			var propTable = await model.GetPropertyTable();
			var declarationTable = await model.GetDeclarationTable();
			fixedItems.AddRange(RangeSearchInDoubles(item, model, propTable, declarationTable));
			fixedItems.AddRange(RangeSearchInIntegers(item, model, propTable, declarationTable));
		}
	}

	/// <summary>
	/// Returns a lazy sequence, so the filter runs only when the caller enumerates it, as AddRange
	/// does. A row passes if its path contains FilterType as one of its elements, if its first path
	/// element contains Set as a substring (an empty Set skips this check), and if it has a value
	/// strictly between Min and Max. With Min 0 and Max 10, a value of 5 passes, but 0 and 10 fail.
	/// </summary>
	private static IEnumerable<FilterInfo> RangeSearchInIntegers(FixedSearchItem item, Model model, PropertyTableState propTable, DeclarationTableState declarationTable)
	{
		return propTable.IntegerProperties.GetEnumerator()
			.Where(data =>
			{
				if (!data.fppId.Info.Path.Contains(item.FilterType))
					return false;
				if (item.Set != "" && !data.fppId.Info.Path.First().Contains(item.Set))
					return false;
				// Rows without a value are rejected before the comparison, and only visible
				// IfcProduct declarations are kept.
				return data.data.HasValue && data.data.Value > item.Min && data.data.Value < item.Max
				       && declarationTable.IsOfType(data.guid, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(data.guid);
			}).Select(it => new FilterInfo
			{
				FilterType = item.FilterType, FilterValue = it.data.ToString(), FppId = it.fppId, Unit = it.data.Unit,
				ProductRefs = new() { new(model, it.guid) }
			});
	}

	/// <summary>
	/// Uses the same rules as the integer search but reads the double table. Each match becomes its
	/// own FilterInfo, holding one product reference, the value text, its unit and its property id.
	/// </summary>
	private static IEnumerable<FilterInfo> RangeSearchInDoubles(FixedSearchItem item, Model model, PropertyTableState propTable, DeclarationTableState declarationTable)
	{
		return propTable.DoubleProperties.GetEnumerator()
			.Where(data =>
			{
				if (!data.fppId.Info.Path.Contains(item.FilterType))
					return false;
				if (item.Set != "" && !data.fppId.Info.Path.First().Contains(item.Set))
					return false;
				return data.data.HasValue && data.data.Value > item.Min && data.data.Value < item.Max
				       && declarationTable.IsOfType(data.guid, IfcObjectDefinitionEnum.IfcProduct) && declarationTable.IsVisible(data.guid);
			}).Select(it => new FilterInfo
			{
				FilterType = item.FilterType, FilterValue = it.data.ToString(), Unit = it.data.Unit, FppId = it.fppId,
				ProductRefs = new() { new(model, it.guid) }
			});
	}

	/// <summary>
	/// Returns an empty string when the guid is not declared. Otherwise it starts with the cleaned
	/// category name of the item and appends "&lt;" plus each ancestor's category while walking up
	/// through GetParent, giving the form A&lt;B&lt;C.
	/// </summary>
	public static string GetParents(QGuid guid, ScopeFilter scopeFilter, DeclarationTableState declarationTable, RelationTableState relationtable)
	{
		if (!declarationTable.TryGet(guid, out var item))
			return "";
		var currentItem = guid;
		var name = IfcQueryUtils.CleanUpCategoryName(item.AsIfcObjectDefinitionEnum.ToString());
		// The walk stops when there is no parent (QGuid.Empty) or when a parent falls outside the
		// scope filter. An out-of-scope parent is not added to the name.
		while (relationtable.GetParent(currentItem, scopeFilter) != QGuid.Empty)
		{
			currentItem = relationtable.GetParent(currentItem, scopeFilter);
			if (!scopeFilter.IsInScope(currentItem))
				break;
			declarationTable.TryGet(currentItem, out var parentItem);
			name += "<" + IfcQueryUtils.CleanUpCategoryName(parentItem.AsIfcObjectDefinitionEnum.ToString());
		}

		return name;
	}
}
