using Obtevia;
using System.Collections.Generic;

// This file is generated, do not edit

namespace NotIfc.Ifc2x3
{
    public abstract class IfcElementComponent : IfcElement
    {
        protected IfcElementComponent
            (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }
    }
}
