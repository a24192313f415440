using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>Entity IfcPropertyDefinition</summary>
    public abstract class IfcPropertyDefinition : IfcRoot
    {
        /// <summary>Constructor for database import</summary>
        protected IfcPropertyDefinition(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
        }

        /// <summary>Produces IfcIds of IfcBase referenced by this IfcBase</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This type adds no references of its own, so it reports exactly what IfcRoot reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>Queries the database for IfcRelAssociates objects referencing this item</summary>
        public IEnumerable<IfcRelAssociates> HasAssociations => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociates).Select(x => (IfcRelAssociates)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && !(x.RelatedObjects.Value is null) && x.RelatedObjects.Value.Contains(IfcId));
    } // public abstract class IfcPropertyDefinition

} // namespace NotIfc.Ifc2x3
