/*
 * Abstract base for spatial structure elements that adds a CompositionType to IfcSpatialElement.
 * It passes LongName and the content hash to the base unchanged.
 */
#pragma warning disable 1591 // no xml doc

using System.Collections.Generic;
using System.Collections;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcSpatialStructureElement : IfcSpatialElement
    {
        /// <summary>
        /// Holds an enum rather than an id. For that reason ReferencedIfcIds adds nothing and
        /// returns the base result as is.
        /// </summary>
        public readonly Entry<IfcElementCompositionEnum> CompositionType;

        protected IfcSpatialStructureElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
        { CompositionType = compositionType_9; }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
