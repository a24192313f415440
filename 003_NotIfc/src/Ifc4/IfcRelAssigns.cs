/*
 * Abstract base for assignment relationships that holds a set of related object ids and an object
 * type entry, passing the common fields and a precomputed content hash to IfcRelationship.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public abstract class IfcRelAssigns
        : IfcRelationship
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public readonly Entry<IfcObjectTypeEnum> RelatedObjectsType;

        protected IfcRelAssigns(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
            RelatedObjectsType = relatedObjectsType_6;
        }

        /// <summary>
        /// Extends the base references with each non-null related id when the set holds a value;
        /// RelatedObjectsType is an enum and adds no ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var baseId in base.ReferencedIfcIds()) { yield return baseId; }
            if (this.RelatedObjects.Data == DataEntry.Value && this.RelatedObjects.Value != null)
            {
                foreach (var id in this.RelatedObjects.Value.Where(id => !id.IsNull)) { yield return id; }
            }
        }
    }
}
