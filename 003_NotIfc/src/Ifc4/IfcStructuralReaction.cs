/*
 * Sits as an abstract layer between point reactions and IfcStructuralActivity. It passes every
 * field and the content hash unchanged to the base constructor and adds no state of its own.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
    public abstract class IfcStructuralReaction : IfcStructuralActivity
    {
        protected IfcStructuralReaction(IfcDatabase database,IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash)
            : base(database,id, globalId_1,ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
        {
        }

        /// <summary>
        /// Returns all entities that this IFC entity is explicitly referring to.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Reports exactly the references collected by IfcStructuralActivity and adds none
            // here.
            return base.ReferencedIfcIds();
        }
    }
}
