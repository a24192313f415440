/*
 * Looks up an object id by guid as it would be after a pending set of declaration table
 * modifications. An entry in the diff takes precedence over the base table. Removal yields
 * ObjectId.Null and false, addition or change yields the patched value and true, and any other
 * status throws.
 */
using System;

namespace Obtevia.MicroIfc
{
    public static class DeclarationTableModificationsExtensions
    {
        public static bool TryGetValueAsUpdated(this DeclarationTable.DeclarationTableState table, DeclarationTable.DeclarationTableModifications diff, QGuid guid, out ObjectId value)
        {
            // A null diff means there are no pending changes, so the base table answers.
            if (diff != null && diff.TryGetValue(guid, out var status, out var patchedValue))
            {
                switch (status)
                {
                    case ModificationEnum.Removal:
                        // removed/deleted;
                        value = ObjectId.Null;
                        return false;
                    case ModificationEnum.Addition:
                    case ModificationEnum.Change:
                        // added/updated
                        value = patchedValue;
                        return true;
                    default:
                        throw new NotImplementedException(status.ToString());
                }
            }

            return table.TryGet(guid, out value);
        }
    }
}
