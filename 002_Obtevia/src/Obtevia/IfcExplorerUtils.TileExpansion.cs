/*
 * Builds tile titles from counted IFC classes, attaches candidate filters to a tile, narrows
 * filter product references to a set of parts, and resolves product references to leaf parts per
 * model. ExpandTile reads the candidate filters grouped by filter type and adds matching ones to
 * the tile's Filters. It then awaits GetTileTitle to set the title. GetLeafs fetches each model's
 * relation table and scope filter to find leaf products. FilterInfo carries a filter with its
 * product references, and SearchPropData snapshots a property table's values grouped by value
 * under a scope filter and grouped by full property path.
 */
using Obtevia.MicroIfc;
using Obtevia.Units;
using Obtevia.ProductPredicates;
using System;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using static Obtevia.MicroIfc.PropertyTable;
using Newtonsoft.Json;
using Obtevia.CalculationBasis;
using System.Collections.Concurrent;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Returns a string to be used as the tile name
        /// </summary>
        private static string GetTitleFromClasses(List<(string PropId, int count)> ifcClasses)
        {
            // The title is built by concatenation: one class gives its name, two give "<first> and
            // <second>", and three give "<first>, <second> and <third>". An entry whose PropId
            // does not parse as IfcObjectDefinitionEnum adds no name, but its separators are still
            // appended.
            var returnString = "";
            // More than three classes short-circuit to a fixed generic title; an empty list falls
            // through every branch and returns an empty string.
            if (ifcClasses.Count() > 3)
            {
                return "BuildingElements";
            }
            if (ifcClasses.Count() > 0 && Enum.TryParse(ifcClasses.First().PropId, out Obtevia.MicroIfc.IfcObjectDefinitionEnum cat1))
            {
                returnString += AddToTileTitle(cat1, ifcClasses.First().count);
            }
            if (ifcClasses.Count() == 2)
            {
                returnString += " and ";
                if (Enum.TryParse(ifcClasses[1].PropId, out Obtevia.MicroIfc.IfcObjectDefinitionEnum cat2))
                {
                    returnString += AddToTileTitle(cat2, ifcClasses[1].count);
                }
            }
            else if (ifcClasses.Count() == 3)
            {
                returnString += ", ";
                if (Enum.TryParse(ifcClasses[1].PropId, out Obtevia.MicroIfc.IfcObjectDefinitionEnum cat2))
                {
                    returnString += AddToTileTitle(cat2, ifcClasses[1].count);
                }
                returnString += " and ";
                if (Enum.TryParse(ifcClasses[2].PropId, out Obtevia.MicroIfc.IfcObjectDefinitionEnum cat3))
                {
                    returnString += AddToTileTitle(cat3, ifcClasses[2].count);
                }
            }
            return returnString;
        }

        private static string AddToTileTitle(IfcObjectDefinitionEnum key, int count)
        {
            // A count of exactly 1 uses the cleaned singular name; any other count, including 0,
            // uses the plural name.
            return count == 1 ? IfcQueryUtils.CleanUpCategoryName(key.ToString()) : GetPluralCategoryName(key);
        }

        public static readonly string[] FilterCategories = { 
            "QCategory",
            "Q_Buildings",
            "Q_Floors",
            "QType",
            "Q_SingleMaterial",
            "Q_MaterialLayerSet",
            "Q_Parents",
            "Q_Classification"
        };

        /// <summary>
        /// HashSet uses the default case-sensitive string comparer, so "I" matches only the
        /// uppercase form; the repeated "the" collapses to one entry.
        /// </summary>
        public static HashSet<string> SmallStopWordsList = new HashSet<string> { "I", "a", "about", "an", "are", "as", "at", 
            "be", "by", "com", "for", "from", "how", "in", "is", "it", "of", "on", "or", "that", "the", "this", "to", "was", 
            "what", "when", "where", "who", "will", "with", "the", "en", "de", "mm", "cm", "dm", "ft" };

        public static async Task<Tile> ExpandTile(Tile tile, ScopeFilters scopeFilters,
            Dictionary<string, HashSet<(FilterInfo, HashSet<Part>)>> expandPossibilities, List<FilterInfo> inputFilters)
        {
            // Types and values are collected into two independent sets, so a value taken from any
            // input filter is accepted for any input filter type.
            var filterTypes = inputFilters.Select(f => f.FilterType).ToHashSet();
            var filterValues = inputFilters.Select(f => f.FilterValue).ToHashSet();
            foreach (var (key, value) in expandPossibilities)
            {
                // Unions the product references of every candidate filter under this key and
                // converts them to Part, so the coverage check below uses Part equality.
                var prods = value.SelectMany(item => item.Item1.ProductRefs).Select(p => new Part(p.Model, p.ProductId)).ToHashSet();
                // A key is considered only when its filters together cover every part of the tile;
                // a tile with no parts passes this check for every key.
                if (tile.Parts.All(p => prods.Contains(p)))
                {
                    foreach (var item in value)
                    {
                        // When the tile's input filters already use this filter type, only
                        // candidate values that appear among the input values are kept.
                        if (filterTypes.Contains(key) && !filterValues.Contains(item.Item1.FilterValue))
                            continue;
                        // A candidate is attached when its part set shares at least one part with
                        // the tile, e.g. tile parts {A,B} and candidate parts {B,C} attach the
                        // filter.
                        if (item.Item2.Any(p => tile.Parts.Contains(p)))
                        {
                            // The attached filter takes its ProductRefs from the candidate's part
                            // set (Item2) rather than from the candidate FilterInfo's own
                            // ProductRefs. Repeated calls add the same filter again, because
                            // Filters is appended to without a check.
                            tile.Filters.Add(new FilterInfo
                            {
                                FilterType = item.Item1.FilterType,
                                FilterValue = item.Item1.FilterValue,
                                FppId = item.Item1.FppId,
                                Unit = item.Item1.Unit,
                                ProductRefs = item.Item2.Select(duo => new ModelProductReference(duo.Model, duo.PartId)).ToList()
                            });
                        }
                    }
                }
            }
            // The title is computed only after every matching filter has been attached.
            tile.Title = await GetTileTitle(tile, scopeFilters);
            return tile;
        }

        /// <summary>
        /// Returns a new list and leaves the input list unchanged. Filters of a different type are
        /// copied as they are, while filters of type fType get ProductRefs narrowed to the given
        /// parts.
        /// </summary>
        public static List<FilterInfo> UpdateFilterParts(List<FilterInfo> filters, string fType, HashSet<Part> parts)
        {
            List<FilterInfo> updatedFilters = new List<FilterInfo>();
            foreach (var filter in filters)
            {
                if (filter.FilterType != fType)
                {
                    updatedFilters.Add(filter);
                    continue;
                }
                // Intersect keeps the order of the filter's own ProductRefs and drops duplicates.
                // A filter whose intersection is empty stays in the result with an empty list.
                var updatedFilter = new FilterInfo
                {
                    FilterType = filter.FilterType,
                    FilterValue = filter.FilterValue,
                    FppId = filter.FppId,
                    Unit = filter.Unit,
                    ProductRefs = filter.ProductRefs.Intersect(parts.Select(p => new ModelProductReference(p.Model, p.PartId))).ToList()
                };
                updatedFilters.Add(updatedFilter);
            }
            return updatedFilters;
        }

        public static async Task<HashSet<Part>> GetLeafs(ScopeFilters scopeFilters, List<ModelProductReference> prodRefs)
        {
            // Grouping by model means each model's relation table and scope filter are fetched
            // once, not once per product reference.
            var elementsByModel = prodRefs.GroupBy(item => item.Model).Select(grp => (grp.Key, grp.Select(it => it.ProductId))).ToList();
            var leafs = new HashSet<Part>();
            foreach (var (model, guids) in elementsByModel)
            {
                // Models are processed one after another; each relation table is awaited before
                // the next model starts.
                var relationTable = await model.GetRelationTable();
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                // Leaf products are limited by this model's scope filter and wrapped as Part with
                // their model. The union removes duplicates when several references resolve to the
                // same leaf.
                leafs.UnionWith(CalculationUtilities.GetLeafProducts(guids, relationTable, scopeFilter).Select(g => new Part(model, g)));
            }
            return leafs;
        }

        /// <summary>
        /// Represents a filter with its type, value, unit, property path, and product references.
        /// </summary>
        public partial struct FilterInfo : IEquatable<FilterInfo>
        {
            /// <summary>
            /// Gets or sets the type of the filter.
            /// </summary>
            public string FilterType;

            /// <summary>
            /// Gets or sets the value of the filter.
            /// </summary>
            public string FilterValue;

            /// <summary>
            /// Gets or sets the unit of the filter.
            /// </summary>
            public Unit Unit;

            /// <summary>
            /// Gets or sets the property path of the filter.
            /// </summary>
            public FullPropertyPathId FppId;

            /// <summary>
            /// Gets or sets the product references of the filter.
            /// </summary>
            public List<ModelProductReference> ProductRefs;

            /// <summary>
            /// ProductRefs are compared in order, so the same references in a different order make
            /// two filters unequal. Both sides need a non-null ProductRefs, because SequenceEqual
            /// is called on other.ProductRefs with this ProductRefs as its argument.
            /// </summary>
            public bool Equals(FilterInfo other)
            {
                return other.FilterValue == FilterValue && other.FilterType == FilterType && other.Unit == Unit && other.FppId == FppId && other.ProductRefs.SequenceEqual(ProductRefs);
            }

            /// <summary>
            /// ProductRefs is left out of the hash, so filters that are equal always hash alike.
            /// Filters that differ only in their references share a hash code but compare unequal.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(FilterType, FilterValue, Unit, FppId);
            }
        }

        /// <summary>
        /// Represents search property data grouped by value.
        /// </summary>
        public partial struct SearchPropData
        {
            public SearchPropData(PropertyTableState propTable, ScopeFilter scopeFilter)
            {
                // Each value grouping is materialised with ToList, so the enumerators run once
                // here under scopeFilter, and later reads see this snapshot rather than the live
                // table.
                StringPropertiesGroupedByValue = propTable.StringProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                CompactStringPropertiesGroupedByValue = propTable.CompactStringProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                BoolPropertiesGroupedByValue = propTable.BooleanProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                LogicalPropertiesGroupedByValue = propTable.LogicalProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                ComplexNumberPropertiesGroupedByValue = propTable.ComplexNumberProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                IntPropertiesGroupedByValue = propTable.IntegerProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                DoublePropertiesGroupedByValue = propTable.DoubleProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                SelectPropertiesGroupedByValue = propTable.SelectProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                CompoundPlaneAnglePropertiesGroupedByValue = propTable.CompoundPlaneAngleProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                BoolListPropertiesGroupedByValue = propTable.BooleanListProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                DoubleListPropertiesGroupedByValue = propTable.DoubleListProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                SelectListPropertiesGroupedByValue = propTable.SelectListProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                IntListPropertiesGroupedByValue = propTable.IntegerListProperties.GetValueGroupedEnumerator(scopeFilter).ToList();
                StringListPropertiesGroupedByValue = propTable.StringListProperties.GetValueGroupedEnumerator(scopeFilter).ToList();

                // Path groupings take no scope filter, so they span the whole property table even
                // when the value groupings above are narrowed by scope.
                StringPropertiesGroupedByPath = propTable.StringProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                CompactStringPropertiesGroupedByPath = propTable.CompactStringProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                BoolPropertiesGroupedByPath = propTable.BooleanProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                LogicalPropertiesGroupedByPath = propTable.LogicalProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                ComplexNumberPropertiesGroupedByPath = propTable.ComplexNumberProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                IntPropertiesGroupedByPath = propTable.IntegerProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                DoublePropertiesGroupedByPath = propTable.DoubleProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                SelectPropertiesGroupedByPath = propTable.SelectProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                CompoundPlaneAnglePropertiesGroupedByPath = propTable.CompoundPlaneAngleProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                BoolListPropertiesGroupedByPath = propTable.BooleanListProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                DoubleListPropertiesGroupedByPath = propTable.DoubleListProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                SelectListPropertiesGroupedByPath = propTable.SelectListProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                IntListPropertiesGroupedByPath = propTable.IntegerListProperties.GetFullPropertyPathGroupedEnumerator().ToList();
                StringListPropertiesGroupedByPath = propTable.StringListProperties.GetFullPropertyPathGroupedEnumerator().ToList();
            }

            /// <summary>
            /// Gets the string properties grouped by path.
            /// </summary>
            public List<(FullPropertyPathId Key, IEnumerable<(QGuid Guid, StringProperty Value)>)> StringPropertiesGroupedByPath { get; }

            /// <summary>
            /// Gets the compact string properties grouped by path.
            /// </summary>
            public List<(FullPropertyPathId Key, IEnumerable<(QGuid Guid, CompactStringProperty Value)>)> CompactStringPropertiesGroupedByPath { get; }

            /// <summary>
            /// Gets the boolean properties grouped by path.
            /// </summary>
            public List<(FullPropertyPathId Key, IEnumerable<(QGuid Guid, BooleanProperty Value)>)> BoolPropertiesGroupedByPath { get; }
        }
    }
}
