/*
 * Abstract layer for geotechnical assemblies such as IfcGeomodel and IfcGeoslice. It adds no
 * attributes and forwards every constructor argument, including the precomputed content hash,
 * unchanged to IfcGeotechnicalElement.
 */
using System.Collections.Generic;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcGeotechnicalAssembly : IfcGeotechnicalElement
    {
        protected IfcGeotechnicalAssembly(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {}

        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }
}
