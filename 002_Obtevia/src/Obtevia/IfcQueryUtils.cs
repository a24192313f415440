using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.Units;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia
{
    /// <summary>
    /// Small questions asked of a model's tables for display: readable category names of
    /// products, building names, leaf products and property names.
    /// </summary>
    public static class IfcQueryUtils
    {
        private static readonly Regex _camelCaseBoundary = new(@"(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", RegexOptions.Compiled);

        /// <summary>
        /// The category of an object kind without the schema's "Ifc" prefix and "StandardCase"
        /// suffix, such as "Wall" for IfcWallStandardCase.
        /// </summary>
        public static string CleanUpCategoryName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return string.Empty;
            var name = typeName.StartsWith("Ifc", StringComparison.Ordinal) ? typeName.Substring(3) : typeName;
            if (name.EndsWith("StandardCase", StringComparison.Ordinal) && name.Length > "StandardCase".Length)
                name = name.Substring(0, name.Length - "StandardCase".Length);
            return name;
        }

        /// <summary>
        /// "CurtainWalls" becomes "Curtain Walls".
        /// </summary>
        public static string SplitCamelCase(string name) => string.IsNullOrEmpty(name) ? name : _camelCaseBoundary.Replace(name, " ");

        /// <summary>
        /// The categories of the given products, each once, in the order first met, joined with
        /// ", ".
        /// </summary>
        public static async Task<string> GetTypes(Dictionary<Model, HashSet<QGuid>> productsPerModel)
        {
            var categories = new List<string>();
            foreach (var (model, products) in productsPerModel)
            {
                var declarations = await model.GetDeclarationTable();
                foreach (var product in products)
                {
                    if (!declarations.TryGet(product, out var objectId))
                        continue;
                    var category = CleanUpCategoryName(objectId.AsIfcObjectDefinitionEnum.ToString());
                    if (category.Length > 0 && !categories.Contains(category))
                        categories.Add(category);
                }
            }
            return string.Join(", ", categories);
        }

        /// <summary>
        /// The property's own name: the last element of its path.
        /// </summary>
        public static string Name(FullPropertyPathId path) => path.IsNull ? string.Empty : path.Info.Path.Last();

        /// <summary>
        /// The building's name, or its long name when it has no name.
        /// </summary>
        public static string GetBuildingName(ScopeFilter scopeFilter, QGuid building, DeclarationTableState declarationTable,
            RelationTableState relationTable, PropertyTableState propTable)
        {
            var name = propTable.GetName(building);
            if (!string.IsNullOrEmpty(name))
                return name;
            if (propTable.CompactStringProperties.TryGetValue(building, new FullPropertyPathId(EntityPropertyPathEnum.LongName), out CompactStringProperty longName))
                return longName.Value;
            return building.IfcGuid;
        }

        /// <summary>
        /// The products under the given ones that have no parts of their own, each product that has
        /// none standing for itself.
        /// </summary>
        public static IEnumerable<QGuid> GetLeafIds(List<QGuid> products, RelationTableState relationTable, ScopeFilter scopeFilter)
            => products.GetLeafProducts(relationTable, scopeFilter).Distinct();

        /// <summary>
        /// The unit the model uses by default for values of the property's type.
        /// </summary>
        public static Unit DefaultUnit(FullPropertyPathId path, UnitTable unitTable)
            => path.IsNull ? Unit.Null : unitTable.DefaultUnit(path.Info.DataType.Item1);
    }
}
