/*
 * Abstract definition layer with no stored fields of its own; it only exposes inverse relations,
 * found by searching Database for relation entities that point at this IfcId.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcObjectDefinition : IfcRoot
    {
        protected IfcObjectDefinition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }

        /// <summary>
        /// Adds nothing to the base reference list; the inverse relations below are not stored on
        /// this entity and are not included.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Each inverse is re-evaluated on every enumeration by a full scan of one relation type.
        /// HasAssignments, Decomposes and HasAssociations test membership in RelatedObjects and
        /// skip unset or null sets.
        /// </summary>
        public IEnumerable<IfcRelAssigns> HasAssignments => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssigns).Select(x => (IfcRelAssigns)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId)); 
        /// <summary>
        /// IsDecomposedBy instead matches the single RelatingObject reference against this IfcId.
        /// </summary>
        public IEnumerable<IfcRelDecomposes> IsDecomposedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDecomposes).Select(x => (IfcRelDecomposes)x).Where(x => x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == IfcId);
        public IEnumerable<IfcRelDecomposes> Decomposes => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDecomposes).Select(x => (IfcRelDecomposes)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId));
        public IEnumerable<IfcRelAssociates> HasAssociations => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociates).Select(x => (IfcRelAssociates)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId));
    }
}
