using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.ProductPredicates;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// References to the given products of the model that pass the filter, each once.
        /// </summary>
        private static List<ModelProductReference> ProductReferences(IEnumerable<QGuid> guids, Model model, Func<QGuid, bool> filter)
            => guids.Distinct().Where(filter).Select(guid => new ModelProductReference(model, guid)).ToList();

        /// <summary>
        /// The visible leaf products an object stands for: its own leaves in the aggregation
        /// tree and, for a type object, the leaves of the objects of that type.
        /// </summary>
        private static IEnumerable<Part> LeafParts(Model model, RelationTableState relations, DeclarationTableState declarations, ScopeFilter scopeFilter, QGuid guid)
        {
            var roots = new List<QGuid> { guid };
            roots.AddRange(relations.GetRelatedToType(guid, scopeFilter));
            return roots.GetLeafProducts(relations, scopeFilter)
                .Where(declarations.IsVisible)
                .Distinct()
                .Select(leaf => new Part(model, leaf));
        }

        /// <summary>
        /// The leaf parts of the given objects of one model, under the model's scope filter.
        /// </summary>
        private static async Task<HashSet<Part>> GetLeafs(ScopeFilters scopeFilters, Model model, IEnumerable<QGuid> guids)
        {
            var relations = await model.GetRelationTable();
            var declarations = await model.GetDeclarationTable();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            return guids.SelectMany(guid => LeafParts(model, relations, declarations, scopeFilter, guid)).ToHashSet();
        }

        /// <summary>
        /// Every property row of the table as its owner and the steps of its property path (for
        /// property sets: set name, then property name).
        /// </summary>
        private static IEnumerable<(QGuid owner, string[] path)> PropertyOwners(PropertyTableState properties)
        {
            IEnumerable<(QGuid, FullPropertyPathId)> keys = properties.BooleanProperties.GetAllKeys()
                .Concat(properties.CompactStringProperties.GetAllKeys())
                .Concat(properties.ComplexNumberProperties.GetAllKeys())
                .Concat(properties.CompoundPlaneAngleProperties.GetAllKeys())
                .Concat(properties.DoubleProperties.GetAllKeys())
                .Concat(properties.IntegerProperties.GetAllKeys())
                .Concat(properties.LogicalProperties.GetAllKeys())
                .Concat(properties.SelectProperties.GetAllKeys())
                .Concat(properties.StringProperties.GetAllKeys())
                .Concat(properties.BooleanListProperties.GetAllKeys())
                .Concat(properties.DoubleListProperties.GetAllKeys())
                .Concat(properties.IntegerListProperties.GetAllKeys())
                .Concat(properties.SelectListProperties.GetAllKeys())
                .Concat(properties.StringListProperties.GetAllKeys());
            return keys.Where(key => !key.Item2.IsNull).Select(key => (key.Item1, key.Item2.Info.Path.ToArray()));
        }

        /// <summary>
        /// How a type object is shown: its name, or its IFC class when it has none.
        /// </summary>
        private static string TypeLabel(PropertyTableState properties, DeclarationTableState declarations, QGuid type)
        {
            var name = properties.GetName(type);
            if (!string.IsNullOrEmpty(name))
                return name;
            return declarations.TryGet(type, out var id) ? id.AsIfcObjectDefinitionEnum.ToString() : string.Empty;
        }

        /// <summary>
        /// Combinations of filters found for different words that select products together:
        /// one filter from each word's results (those whose value is one of the words first, then
        /// those with the most products, at most MaxFiltersPerWordInCombination per word),
        /// filters of different types only, and at least one product of the given models that
        /// all of them select. A filter whose type has a known list of values (valsPerFilterType)
        /// must carry one of those values; the category list names element types, so a category
        /// ("Wall") is looked up by its type ("IfcWallType").
        /// </summary>
        private static Task<IEnumerable<FilterInfo[]>> Combinations(List<List<FilterInfo>> resultsPerWord, Dictionary<string, List<string>> valsPerFilterType,
            List<string> words, IEnumerable<Model> models)
        {
            var modelSet = models.ToHashSet();
            bool Known(FilterInfo filter) => !valsPerFilterType.TryGetValue(filter.FilterType, out var values) || values.Contains(filter.FilterType == "QCategory" ? $"Ifc{filter.FilterValue}Type" : filter.FilterValue);
            HashSet<(Model, QGuid)> Products(FilterInfo filter) => (filter.ProductRefs ?? new List<ModelProductReference>())
                .Where(reference => modelSet.Contains(reference.Model))
                .Select(reference => (reference.Model, reference.ProductId)).ToHashSet();

            var candidates = resultsPerWord
                .Select(list => list.Where(Known)
                    .OrderByDescending(filter => words.Any(word => string.Equals(word, filter.FilterValue, StringComparison.OrdinalIgnoreCase)))
                    .ThenByDescending(filter => filter.ProductRefs?.Count ?? 0)
                    .Take(MaxFiltersPerWordInCombination).ToList())
                .Where(list => list.Count > 0)
                .ToList();

            var result = new List<FilterInfo[]>();
            foreach (var combination in candidates.CartesianProduct())
            {
                var filters = combination.ToArray();
                if (filters.Length == 0 || filters.Select(f => f.FilterType).Distinct().Count() != filters.Length)
                    continue;
                var common = Products(filters[0]);
                foreach (var filter in filters.Skip(1))
                    common.IntersectWith(Products(filter));
                if (common.Count > 0)
                    result.Add(filters);
            }
            return Task.FromResult<IEnumerable<FilterInfo[]>>(result);
        }

        private const int MaxFiltersPerWordInCombination = 10;

        public partial struct FixedSearchInfo
        {
            public FixedSearchInfo(FixedSearchItem fixedItem, List<Part> parts)
            {
                FixedItem = fixedItem;
                Parts = parts;
            }
        }

        public partial struct FilterInfo
        {
            public const string PROPERTY_SET_TYPE = Obtevia.FilterType.PropSet;
            public const string PROPERTY_NAME_TYPE = "Q_PropertyName";
            public const string PROPERTY_VALUE_TYPE = "Q_PropertyValue";

            /// <summary>
            /// A filter for one property value at one path: named after the path's last step,
            /// with the value's text and unit, over the given owners that are visible products.
            /// </summary>
            public FilterInfo(Model model, DeclarationTableState declarations, FullPropertyPathId path, object value, IEnumerable<QGuid> owners)
            {
                FilterType = IfcQueryUtils.Name(path);
                FilterValue = value?.ToString() ?? string.Empty;
                Unit = GetUnit(value);
                FppId = path;
                ProductRefs = owners.Distinct()
                    .Where(owner => declarations.IsOfType(owner, IfcObjectDefinitionEnum.IfcProduct) && declarations.IsVisible(owner))
                    .Select(owner => new ModelProductReference(model, owner)).ToList();
            }
        }
    }
}
