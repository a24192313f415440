/*
 * An abstract IFC4 element-component base with no attributes of its own. Its constructor forwards
 * every argument, including the caller's precomputed content hash, to IfcElement, and
 * ReferencedIfcIds just returns the base references.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
    public abstract class IfcElementComponent : IfcElement
    {
        protected IfcElementComponent(
          IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
          uint contentHash)
          : base (
          database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
          contentHash) {}
        public override IEnumerable<IfcId> ReferencedIfcIds()
        { return base.ReferencedIfcIds(); }
    }
}
