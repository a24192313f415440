/*
 * Abstract base that adds an optional ObjectType reference to object definitions and exposes four
 * inverse relationship queries. Each query scans every relationship record of one class in
 * Database and keeps those that name this record, so results are recomputed on every enumeration.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcObject : IfcObjectDefinition
    {
        public readonly Entry<IfcId> ObjectType;

        protected IfcObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            this.ObjectType = objectType_5;
        }

        /// <summary>
        /// Yields the inherited references first, then ObjectType, skipping both an unset entry and
        /// a set entry holding a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
            if (ObjectType.Data == DataEntry.Value)
            {
                var _v = ObjectType.Value;
                if (!_v.IsNull) { yield return ObjectType.Value; }
            }
        }

        /// <summary>
        /// Deferred query: nothing is scanned until it is enumerated. Relationships whose
        /// RelatedObjects is unset or null are skipped rather than throwing.
        /// </summary>
        public IEnumerable<IfcRelDefinesByObject> IsDeclaredBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByObject).Select(x => (IfcRelDefinesByObject)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));

        /// <summary>
        /// Reverse direction of IsDeclaredBy: this keeps relationships where this record is the
        /// single RelatingObject.
        /// </summary>
        public IEnumerable<IfcRelDefinesByObject> Declares => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByObject).Select(x => (IfcRelDefinesByObject)x).Where(x => x.RelatingObject.Data == DataEntry.Value && x.RelatingObject.Value == this.IfcId);

        public IEnumerable<IfcRelDefinesByType> IsTypedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByType).Select(x => (IfcRelDefinesByType)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));

        public IEnumerable<IfcRelDefinesByProperties> IsDefinedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefinesByProperties).Select(x => (IfcRelDefinesByProperties)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId));
    }
}
