/*
 * Turns a text search into filter entries by matching it against precomputed property collections,
 * either by property name or by property value. Each entry point works through one bucket type
 * after another. Each bucket's collection is narrowed by a case-insensitive substring match, and
 * the matches go to AddProperties, which adds to the shared results set. Value search skips the
 * boolean, logical and numeric buckets when the text cannot stand for such a value. It also
 * handles compact strings itself so it can attach units and prefixes. GetProducts turns property
 * owners into product references, replacing type objects with their related products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;
using Obtevia.Units;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Each bucket is awaited before the next starts, so only one call adds to the shared
        /// results set at a time, and results arrive in this fixed bucket order.
        /// </summary>
        private static async Task SearchInPropertyNames(string search, HashSet<FilterInfo> results, Model model, ScopeFilter scopeFilter,
            PropertyTableState propTable, SearchPropData searchPropData)
        {
            await AddProps(search, model, searchPropData.StringPropertiesGroupedByPath, scopeFilter, results, BucketEnum.String);
            await AddProps(search, model, searchPropData.CompactStringPropertiesGroupedByPath, scopeFilter, results, BucketEnum.CompactString);
            await AddProps(search, model, searchPropData.BoolPropertiesGroupedByPath, scopeFilter, results, BucketEnum.Boolean);
            await AddProps(search, model, searchPropData.LogicalPropertiesGroupedByPath, scopeFilter, results, BucketEnum.Logical);
            await AddProps(search, model, searchPropData.ComplexNumberPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ComplexNumber);
            await AddProps(search, model, searchPropData.IntPropertiesGroupedByPath, scopeFilter, results, BucketEnum.Integer);
            await AddProps(search, model, searchPropData.DoublePropertiesGroupedByPath, scopeFilter, results, BucketEnum.Double);
            await AddProps(search, model, searchPropData.SelectPropertiesGroupedByPath, scopeFilter, results, BucketEnum.Select);
            await AddProps(search, model, searchPropData.CompoundPlaneAnglePropertiesGroupedByPath, scopeFilter, results, BucketEnum.CompoundPlaneAngle);
            await AddProps(search, model, searchPropData.BoolListPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ListBoolean);
            await AddProps(search, model, searchPropData.DoubleListPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ListDouble);
            await AddProps(search, model, searchPropData.IntListPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ListInteger);
            await AddProps(search, model, searchPropData.SelectListPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ListSelect);
            await AddProps(search, model, searchPropData.StringListPropertiesGroupedByPath, scopeFilter, results, BucketEnum.ListString);
        }

        /// <summary>
        /// An empty search keeps every collection whole: each filter either tests for empty text or
        /// uses Contains, which is true for an empty string.
        /// </summary>
        private static async Task SearchInPropertyValues(string search, HashSet<FilterInfo> results, Model model, ScopeFilter scopeFilter,
            PropertyTableState propTable, SearchPropData searchPropData)
        {
            await AddProps(search, model, searchPropData.StringPropertiesGroupedByValue, scopeFilter, results, BucketEnum.String);
            await SearchInCompactStrings(search, results, model, scopeFilter, searchPropData);
            // Boolean and logical buckets are searched only for empty text or the words true,
            // false or unknown in any case.
            if (search == string.Empty || search.Equals("false", StringComparison.OrdinalIgnoreCase) || search.Equals("true", StringComparison.OrdinalIgnoreCase) || search.Equals("unknown", StringComparison.OrdinalIgnoreCase))
            {
                // "unknown" is the third logical state, so it is searched among logicals but not
                // among booleans.
                if (!search.Equals("unknown", StringComparison.OrdinalIgnoreCase))
                {
                    await AddProps(search, model, searchPropData.BoolPropertiesGroupedByValue, scopeFilter, results, BucketEnum.Boolean);
                }
                await AddProps(search, model, searchPropData.LogicalPropertiesGroupedByValue, scopeFilter, results, BucketEnum.Logical);
            }
            // Numeric buckets are searched only when every character is a digit or a dot, so
            // "12.5" qualifies while "-3" or "1e3" skip all three numeric buckets.
            if (search == string.Empty || search.All(c => Char.IsDigit(c) || c == '.'))
            {
                await AddProps(search, model, searchPropData.ComplexNumberPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ComplexNumber);
                await AddProps(search, model, searchPropData.IntPropertiesGroupedByValue, scopeFilter, results, BucketEnum.Integer);
                await AddProps(search, model, searchPropData.DoublePropertiesGroupedByValue, scopeFilter, results, BucketEnum.Double);
            }
            // Select and compound plane angle values are filtered here by their text and passed
            // straight to AddProperties instead of going through AddProps.
            var selectGroupedByValue = searchPropData.SelectPropertiesGroupedByValue.Where(item => item.Item1.ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            await AddProperties(results, model, selectGroupedByValue, scopeFilter, BucketEnum.Select);
            var planeAngleGroupedByValue = searchPropData.CompoundPlaneAnglePropertiesGroupedByValue.Where(item => item.Item1.ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            await AddProperties(results, model, planeAngleGroupedByValue, scopeFilter, BucketEnum.CompoundPlaneAngle);
            // List buckets are searched for any text, with no check on its form.
            await AddProps(search, model, searchPropData.BoolListPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ListBoolean);
            await AddProps(search, model, searchPropData.DoubleListPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ListDouble);
            await AddProps(search, model, searchPropData.IntListPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ListInteger);
            await AddProps(search, model, searchPropData.SelectListPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ListSelect);
            await AddProps(search, model, searchPropData.StringListPropertiesGroupedByValue, scopeFilter, results, BucketEnum.ListString);
        }

        /// <summary>
        /// Keeps compact string values whose text contains the search and loads the declaration and
        /// relation tables once for all of them. Then, for each value, it emits one FilterInfo per
        /// distinct Item2 among its entries, carrying the value's unit and the products behind
        /// those entries.
        /// </summary>
        private static async Task SearchInCompactStrings(string search, HashSet<FilterInfo> results, Model model, ScopeFilter scopeFilter, SearchPropData searchPropData)
        {
            var compactStringGroupedByValue = searchPropData.CompactStringPropertiesGroupedByValue.Where(item => search == string.Empty ||
                item.Item1.ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            var declarationTable = await model.GetDeclarationTable();
            var relationTable = await model.GetRelationTable();
            foreach (var (key, value) in compactStringGroupedByValue)
            {
                Unit unit = GetUnit<CompactStringProperty>(key);
                // The filter value is the key's Prefix alone when the search occurs in it,
                // otherwise the key's full text; an empty search always yields the prefix.
                results.UnionWith(value.GroupBy(v => v.Item2).Select(
                    grp =>
                        new FilterInfo
                        {
                            FilterType = IfcQueryUtils.Name(grp.Key),
                            FilterValue = key.Prefix.Contains(search, StringComparison.OrdinalIgnoreCase) ? key.Prefix : key.ToString(),
                            FppId = grp.Key,
                            Unit = unit,
                            ProductRefs = GetProducts(grp.Select(i => i.Item1).ToList(), model, declarationTable, relationTable, scopeFilter),
                        }
                ));
            }
        }

        /// <summary>
        /// Overload for collections keyed by value: it keeps a group when the value's text contains
        /// the search, e.g. an integer 1250 matches "25"; an empty search keeps all groups.
        /// </summary>
        private static async Task AddProps<T>(string search, Model model, IEnumerable<(T, IEnumerable<(QGuid, FullPropertyPathId)>)> items, ScopeFilter scopeFilter,
            HashSet<FilterInfo> results, BucketEnum bucketType) where T : struct, IEquatable<T>
        {
            var grouped = items.Where(item => search == string.Empty || item.Item1.ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            await AddProperties(results, model, grouped, scopeFilter, bucketType);
        }

        /// <summary>
        /// Overload for collections keyed by property path: it matches only the last segment of the
        /// path, never earlier segments. Each path needs at least one segment, since Last throws on
        /// an empty sequence.
        /// </summary>
        private static async Task AddProps<T>(string search, Model model, IEnumerable<(FullPropertyPathId, IEnumerable<(QGuid, T)>)> items, ScopeFilter scopeFilter,
            HashSet<FilterInfo> results, BucketEnum bucketType) where T : struct, IEquatable<T>
        {
            var grouped = items.Where(item => search == string.Empty || item.Item1.Info.Path.Last().ToString().Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            await AddProperties(results, model, grouped, scopeFilter, bucketType);
        }

        /// <summary>
        /// Converts owner guids into product references in input order, with no deduplication.
        /// Elements are referenced directly and type objects are replaced by their related objects
        /// within the scope filter. A guid of neither kind contributes nothing.
        /// </summary>
        private static List<ModelProductReference> GetProducts(List<QGuid> typeAndProductGuids, Model model, DeclarationTableState declarationTable,
            RelationTableState relationTable, ScopeFilter scopeFilter)
        {
            List<ModelProductReference> products = new();
            foreach (var guid in typeAndProductGuids)
            {
                // Spatial structure elements, spatial zones and the project are tested first, so
                // they are dropped before the element and type checks can match them.
                if (declarationTable.IsOfType(guid, IfcObjectDefinitionEnum.IfcSpatialStructureElement) ||
                    declarationTable.IsOfType(guid, IfcObjectDefinitionEnum.IfcSpatialZone) ||
                    declarationTable.IsOfType(guid, IfcObjectDefinitionEnum.IfcProject))
                {
                    continue;
                }
                if (declarationTable.IsOfType(guid, IfcObjectDefinitionEnum.IfcElement))
                {
                    products.Add(new ModelProductReference(model, guid));
                }

                if (declarationTable.IsOfType(guid, IfcObjectDefinitionEnum.IfcTypeObject))
                {
                    // A type object is expanded to the guids the relation table links to it,
                    // limited by scopeFilter; the type itself is not added.
                    products.AddRange(relationTable.GetRelatedToType(guid, scopeFilter).Select(g => new ModelProductReference(model, g)));
                }
            }
            // The list may be empty when no guid is an element or a type with related objects in
            // scope.
            return products;
        }
    }
}
