/*
 * Abstract base for resource entities that adds no attributes of its own and passes construction
 * and referenced ids to IfcObject unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcResource : IfcObject
    {
        protected IfcResource(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Searches all IfcRelAssignsToResource entities in the database each time it is
        /// enumerated, keeping those whose RelatingResource holds a value equal to this id.
        /// </summary>
        public IEnumerable<IfcRelAssignsToResource> ResourceOf => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToResource).Select(x => (IfcRelAssignsToResource)x).Where(x => { return x.RelatingResource.Data == DataEntry.Value && x.RelatingResource.Value == this.IfcId; });

    }
}
