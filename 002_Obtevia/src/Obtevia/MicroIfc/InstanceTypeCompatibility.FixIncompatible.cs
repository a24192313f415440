/*
 * After a batch of edits, drops RelDefinesByType relations that no longer hold. It loads the
 * model's declaration, relation and property tables. It then walks the guids in the declaration
 * diff and, after that, the guids in the property diff. For each guid that
 * FindRelDefinesByTypeAsUpdated ties to a relation, it adds a removal of that relation to the
 * relation diff when the declaration was removed or CheckRelDefinesByType fails. One shared set
 * makes sure each guid is examined only once across both passes.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
    public static partial class InstanceTypeCompatibility
    {
        /// <summary>
        /// Results go only into diff, as removals in its relation modifications; nothing is
        /// returned.
        /// </summary>
        public static async Task FixIncompatibleRelDefinesByType(
          Model model,
          ModelModifications diff)
        {
            var declarationState = await model.GetDeclarationTable();
            var declarationDiff = diff.DeclarationTableModifications;

            var relationState = await model.GetRelationTable();
            var relationDiff = diff.RelationTableModifications;

            var propertyState = await model.GetPropertyTable();
            var propertyDiff = diff.PropertyTableModifications;

            var checkedGuids = new HashSet<QGuid>();

            // check modifications of declaration for modifications of any guid present in relations
            foreach (var (guid, mod, val) in declarationDiff.GetEnumerator())
            {
                // Add returns false for a guid that was already seen, so a guid changed in both
                // diffs is handled only in this first pass.
                if(checkedGuids.Add(guid))
                {
                    var relKey = FindRelDefinesByTypeAsUpdated(guid, relationState, relationDiff);
                    // A guid without a matching relation needs no check.
                    if (relKey is null)
                    {
                        continue;
                    }

                    // A removed declaration drops its relation at once; the || short-circuits, so
                    // the check does not run.
                    if (mod == ModificationEnum.Removal
                        || !CheckRelDefinesByType(
                          relKey.Value,
                          declarationState,
                          declarationDiff,
                          relationState,
                          relationDiff,
                          propertyState,
                          propertyDiff))
                    {
                        relationDiff.IncludeRemoval(relKey.Value);
                    }
                }

            }

            // check modifications of properties for modifications of any guid present in relations
            foreach (var (guid, _, _) in propertyDiff.GetModifications())
            {
                // A guid that the declaration pass already handled is skipped here, even if its
                // properties changed too.
                if(checkedGuids.Add(guid))
                {
                    var relKey = FindRelDefinesByTypeAsUpdated(guid, relationState, relationDiff);

                    if (relKey is null)
                    {
                        continue;
                    }

                    // This pass has no removal shortcut: the relation is dropped only when the
                    // check fails.
                    if (!CheckRelDefinesByType(
                          relKey.Value,
                          declarationState,
                          declarationDiff,
                          relationState,
                          relationDiff,
                          propertyState,
                          propertyDiff))
                    {
                        relationDiff.IncludeRemoval(relKey.Value);
                    }
                }
            }
        }
    }
}
