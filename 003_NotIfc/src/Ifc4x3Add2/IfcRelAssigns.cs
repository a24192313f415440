/*
 * Abstract base for assignment relationships. It stores a collection of related object ids plus an
 * Entry<bool> named RelatedObjectsType, and the contentHash is supplied by each concrete subclass
 * through the protected constructor.
 */
using Obtevia;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcRelAssigns : IfcRelationship
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
        public readonly Entry<bool> RelatedObjectsType;
        protected IfcRelAssigns(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,
            Entry<bool> relatedObjectsType_6,
            uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {
            RelatedObjects = relatedObjects_5;
            RelatedObjectsType = relatedObjectsType_6;
        }

        /// <summary>
        /// Extends the base list with each non-null id in RelatedObjects when it is set.
        /// RelatedObjectsType holds no id, so it adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var v in base.ReferencedIfcIds())
            {
                yield return v;
            }
            if (RelatedObjects.Data == DataEntry.Value)
            {
                if (RelatedObjects.Value != null)
                {
                    foreach (var v in RelatedObjects.Value.Where(id => !id.IsNull))
                    {
                        yield return v;
                    }
                }
            }
        }
    }
}
