/*
 * Abstract layer between IfcSpatialElementType and concrete types such as IfcSpaceType, and it
 * adds no fields of its own. Its constructor forwards every argument and the content hash
 * unchanged, and ReferencedIfcIds returns the base result as is.
 */
#pragma warning disable 1591 // no xml doc

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcSpatialStructureElementType : IfcSpatialElementType
    {
        protected IfcSpatialStructureElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
