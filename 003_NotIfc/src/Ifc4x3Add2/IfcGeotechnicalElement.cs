/*
 * Abstract base for geotechnical elements with no attributes beyond IfcElement. Its constructor
 * forwards all values and the content hash unchanged, and ReferencedIfcIds defers to the base.
 */
using System.Collections.Generic;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcGeotechnicalElement : IfcElement
    {
        protected IfcGeotechnicalElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {}

        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }
}
