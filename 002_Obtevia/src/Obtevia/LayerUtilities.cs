/*
 * Helpers for picking out layered building elements. HasLayersFilter works model by model and
 * keeps the complete top-level products that are slabs, coverings or walls and are also
 * aggregates. It returns their leaf products as one Parts set. ValidTypeWithLayers is the type
 * test it uses, and FlipLayersProcedure uses it too.
 */
using System.Collections.Generic;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.DeclarationTable;
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using OblaVio;
using System.Linq;
using Obtevia.CalculationBasis;

namespace Obtevia
{
	public static partial class Procs
	{
		internal static class LayerUtilities
		{
			public static async Task<Parts> HasLayersFilter(Parts inputParts, ScopeFilters scopeFilters)
			{
				var filteredParts = new List<Part>();
				foreach (var (model, parts) in inputParts.SplitPerModel())
				{
					var declarations = await model.GetDeclarationTable();
					var relations = await model.GetRelationTable();
					var scopeFilter = scopeFilters.GetScopeFilter(model);
					// ToArray takes a snapshot of the top-level products before they are filtered.
					foreach (var product in CalculationUtilities.GetCompleteTopLevelProducts(parts, declarations, relations, scopeFilter).ToArray())
					{
						// Both conditions must hold; a wall that is not an aggregate contributes
						// no parts.
						if (ValidTypeWithLayers(product, declarations) && CalculationUtilities.IsAggregate(product, relations, scopeFilter))
						{
							filteredParts.AddRange(
								CalculationUtilities.GetLeafProducts(product, relations, scopeFilter)
								.Select(g => new Part(model, g))
							);
						}
					}
				}
				return Parts.Create(filteredParts);
			}

			public static bool ValidTypeWithLayers(QGuid product, DeclarationTableState declarations)
			{
				var id = declarations.Get(product);
				// Only these three types count as layered; any other declaration returns false.
				return id.IsOfType(IfcObjectDefinitionEnum.IfcSlab)
					|| id.IsOfType(IfcObjectDefinitionEnum.IfcCovering)
					|| id.IsOfType(IfcObjectDefinitionEnum.IfcWall);

			}
		}
	}
}
