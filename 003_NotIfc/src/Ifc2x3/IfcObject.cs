/*
 * Abstract object layer that adds an ObjectType reference to the definition base, plus an inverse
 * lookup of the IfcRelDefines relations that name this object.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcObject: IfcObjectDefinition
    {
        public readonly Entry<IfcId> ObjectType;
        protected IfcObject(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            ObjectType = objectType_5;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds()) yield return item;
            if (ObjectType.Data == DataEntry.Value && !ObjectType.Value.IsNull) yield return ObjectType.Value;
        }

        /// <summary>
        /// Recomputed on each enumeration by scanning every IfcRelDefines in Database and keeping
        /// those whose RelatedObjects set contains this IfcId, so the cost grows with the number of
        /// relations.
        /// </summary>
        public IEnumerable<IfcRelDefines> IsDefinedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelDefines).Select(x => (IfcRelDefines)x).Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(IfcId));
    }
}
