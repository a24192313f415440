/*
 * Collects the product GUIDs to show: leaf products within the scope filter that pass the
 * visibility check, plus every site in scope, with duplicates removed.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    public static class IfcHelper
    {
        public static IEnumerable<QGuid> GetVisibleLeafProductGuids(this DeclarationTableState declarations, RelationTableState relations, ScopeFilter scopeFilter)
        {
            // Sites are appended after the visibility filter, so they are included whatever
            // IsVisible says. Distinct then drops any site that was also a visible leaf.
            return CalculationUtilities.GetLeafProducts(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcProduct, scopeFilter), relations, scopeFilter)
                .Where(g => TypesUtilities.IsVisible(declarations, g))
                .Concat(declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcSite, scopeFilter))
                .Distinct();
        }
    }
}
