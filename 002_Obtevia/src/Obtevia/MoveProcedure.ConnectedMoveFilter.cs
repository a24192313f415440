using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        /// <summary>
        /// The moved products whose connections are kept: walls, slabs and interior partitions
        /// (or parts of them), the elements the connection detector handles; the rest move
        /// plainly.
        /// </summary>
        private static async Task<HashSet<QGuid>> ConnectedMoveFilter(IEnumerable<QGuid> guids, Model model, ScopeFilter scopeFilter)
        {
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var result = new HashSet<QGuid>();

            bool IsConnectable(QGuid guid) =>
                declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcWall) ||
                declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcWallStandardCase) ||
                declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcSlab) ||
                declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcSlabStandardCase) ||
                declarations.IsOfType(guid, IfcObjectDefinitionEnum.IfcInteriorPartition);

            foreach (var guid in guids)
            {
                var parent = relations.GetParent(guid, scopeFilter);
                if (IsConnectable(guid) || (parent.IsValid && IsConnectable(parent)))
                    result.Add(guid);
            }
            return result;
        }
    }
}
