/*
 * Declares an abstract structural reaction entity whose constructor passes every attribute
 * straight to the structural-activity base. It adds no references of its own. Its one new member
 * is a reverse lookup that finds the structural actions naming this entity as their cause.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Entry_ST = NotIfc.Entry<string>;
using Entry_ID = NotIfc.Entry<NotIfc.IfcId>;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcStructuralReaction : IfcStructuralActivity
    {
        protected IfcStructuralReaction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry_ID ownerHistory_2, Entry_ID name_3, Entry_ID description_4, Entry_ID objectType_5, Entry_ID objectPlacement_6, Entry_ID representation_7, Entry_ID appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash) : 
                base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
        {

        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Scans every IfcStructuralAction in the database on each enumeration and keeps those
        /// whose CausedBy entry holds a value equal to this entity's IfcId; actions with an unset
        /// CausedBy are skipped.
        /// </summary>
        public IEnumerable<IfcStructuralAction> Causes => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAction).Select(x => (IfcStructuralAction) x) where x.CausedBy.Data == DataEntry.Value && x.CausedBy.Value == IfcId select x;
    }
}
