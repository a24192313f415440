/*
 * Shared checks for the connect procedures: which parts may take part in a connection, and how a
 * selection maps to one model and its top-level products. ValidType holds the core type rule.
 * PartIsValid, Filter and CheckPartTypes apply it to a single part, to a whole selection as a
 * filter, and as an all-or-nothing test. Each helper loads the model's declaration and relation
 * tables and that model's scope filter before querying. Model resolution compares models by
 * reference, and a selection spanning several models does not resolve.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public static class ConnectUtilities
        {
            // Check that two or more top-level product linked to the Parts, then we're good
            public static async Task<bool> TwoOrMoreConnected(Parts inputParts, ScopeFilters scopeFilters)
            {
                int cnt = 0;
                foreach ((Model model, var guids) in inputParts.SplitPerModel())
                {
                    DeclarationTable.DeclarationTableState declarations = await model.GetDeclarationTable();
                    RelationTable.RelationTableState relations = await model.GetRelationTable();
                    ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                    var validGuids = CalculationUtilities.GetTopLevelGuids(guids, declarations, relations, scopeFilter);
                    cnt += validGuids.Count();
                }
                return cnt > 1;
            }
            public static async Task<bool> PartIsValid(Part inputPart, ScopeFilter scopeFilter)
            {
                DeclarationTable.DeclarationTableState declarations = await inputPart.Model.GetDeclarationTable();
                RelationTable.RelationTableState relations = await inputPart.Model.GetRelationTable();
                return ValidType(inputPart.PartId, declarations, relations, scopeFilter);

            }

            /// <summary>
            /// Keeps only the guids that pass ValidType, and each kept part retains the model it
            /// came from.
            /// </summary>
            public static async Task<Parts> Filter(Parts inputParts, ScopeFilters scopeFilters)
            {
                var filteredParts = new List<Part>();
                foreach ((Model model, var guids) in inputParts.SplitPerModel())
                {
                    DeclarationTable.DeclarationTableState declarations = await model.GetDeclarationTable();
                    RelationTable.RelationTableState relations = await model.GetRelationTable();
                    ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
                    foreach (var guid in guids)
                    {
                        if (ConnectUtilities.ValidType(guid, declarations, relations, scopeFilter))
                        {
                            filteredParts.Add(new Part(model, guid));
                        }
                    }
                }
                return Parts.Create(filteredParts);
            }

            /// <summary>
            /// Stops at the first invalid part. An empty selection passes.
            /// </summary>
            public static async Task<bool> CheckPartTypes(Parts parts, ScopeFilters scopeFilters) 
            {
                foreach (Part part in parts) 
                {
                    var valid = await PartIsValid(part, scopeFilters.GetScopeFilter(part.Model));
                    if (!valid) 
                    { 
                        return false; 
                    }
                }
                return true;
            }

            /// <summary>
            /// Returns null for an empty selection, or as soon as a part's model differs by
            /// reference from the first part's model.
            /// </summary>
            public static Model? GetSharedModel(Parts parts)
            {
                Model? sharedModel = null;
                foreach (Part part in parts)
                {
                    if (sharedModel == null)
                    {
                        sharedModel = part.Model;
                    }
                    else if (ReferenceEquals(sharedModel, part.Model) is false)
                    {
                        return null;
                    }
                }
                return sharedModel;
            }

            /// <summary>
            /// A null selection, one spanning several models, or one that does not resolve to
            /// exactly one top-level product gives (QGuid.Empty, null). Callers test the guid with
            /// IsValid.
            /// </summary>
            public static async Task<(QGuid, Model?)> GetTopLevelProductAndModel(Parts? parts, ScopeFilters scopeFilters)
            {
                if (parts == null)
                {
                    return (QGuid.Empty, null);
                }

                var dict = parts.SplitPerModel();
                if (dict.Count != 1)
                {
                    return (QGuid.Empty, null);
                }

                (Model model, var partGuids) = dict.First();
                DeclarationTable.DeclarationTableState declarations = await model.GetDeclarationTable();
                RelationTable.RelationTableState relations = await model.GetRelationTable();
                ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);


                var parents = CalculationUtilities.GetCompleteTopLevelProducts(partGuids, declarations, relations, scopeFilter).ToArray();
                return parents.Length == 1 ? (parents[0], model) : (QGuid.Empty, null);
            }

            /// <summary>
            /// Unlike the single-product variant, this returns however many top-level products are
            /// found. Null comes back for a null, empty or multi-model selection.
            /// </summary>
            public static async Task<(List<QGuid>?, Model?)> GetTopLevelProductsAndModel(Parts? parts, ScopeFilters scopeFilters)
            {
                if (parts.IsNullOrEmpty())
                {
                    return (null, null);
                }

                var dict = parts.SplitPerModel();
                if (dict.Count != 1)
                {
                    return (null, null);
                }

                (Model model, var partGuids) = dict.First();
                DeclarationTable.DeclarationTableState declarations = await model.GetDeclarationTable();
                RelationTable.RelationTableState relations = await model.GetRelationTable();
                ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);


                var parents = CalculationUtilities.GetCompleteTopLevelProducts(partGuids, declarations, relations, scopeFilter);
                return (parents.ToList(), model);
            }

            /// <summary>
            /// Roofs, slabs and StandardCase objects are valid outright, and a member is judged by
            /// its parent, recursively. A member inside a member inside a slab is valid. A member
            /// with no parent, or whose chain ends in another type, is not.
            /// </summary>
            public static bool ValidType(QGuid product, DeclarationTable.DeclarationTableState declarations, RelationTable.RelationTableState relations, ScopeFilter scopeFilter)
            {
                var data = declarations.Get(product);
                if (data.IsOfType(IfcObjectDefinitionEnum.IfcRoof) ||
                    data.IsOfType(IfcObjectDefinitionEnum.IfcSlab) ||
                    data.IsOfType(IfcObjectDefinitionEnum.StandardCase))
                {
                    return true;
                }
                if (data.IsOfType(IfcObjectDefinitionEnum.IfcMember))
                {
                    QGuid parent = relations.GetParent(product, scopeFilter);
                    if (!parent.IsValid)
                    {
                        return false;
                    }

                    return ValidType(parent, declarations, relations, scopeFilter);
                }
                return false;
            }
        }
    }
}
