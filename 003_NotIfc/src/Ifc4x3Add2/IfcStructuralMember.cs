using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 // Note: Namespace is used by exporter
{
    // This is an intentionally abstract class, implementing IfcStructuralMember (EXPRESS intended abstract entity).
    public abstract class IfcStructuralMember : IfcStructuralItem
    {   
        
        protected IfcStructuralMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
        }
        
        /// <summary>
        /// Return all entities referenced by this entity, as a linear list
        /// </summary>
        /// <returns>List of referenced entities</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        /// <returns>Inverse references from IfcRelConnectsStructuralMember.RelatingStructuralMember</returns>
        public IEnumerable<IfcRelConnectsStructuralMember> ConnectedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralMember).Select(x=>(IfcRelConnectsStructuralMember)x).Where(x=>x.RelatingStructuralMember.Data == DataEntry.Value && x.RelatingStructuralMember.Value == IfcId);


    }
}
