/*
 * Abstract base for spatial element types that adds an ElementType id reference to IfcTypeProduct.
 * Its ReferencedIfcIds appends ElementType after the inherited references, but only when it holds
 * a value that is not the Null id. Subclasses that call the base method therefore include it
 * automatically.
 */
#pragma warning disable 1591 // no xml doc

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcSpatialElementType : IfcTypeProduct
    {
        /// <summary>
        /// Holds an id reference. IfcSpaceType resolves it through SelectToIfcString when writing
        /// and remaps it when copying.
        /// </summary>
        public readonly Entry<IfcId> ElementType;

        protected IfcSpatialElementType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash)
        { ElementType = elementType_9; }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (ElementType.Data == DataEntry.Value && !ElementType.Value.IsNull) yield return ElementType.Value;
        }
    }
}
