/*
 * Abstract base for spatial element types. It adds an ElementType reference after the
 * IfcTypeProduct attributes and appends it to ReferencedIfcIds when its state is Value and its id
 * is not null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Obtevia;
namespace NotIfc.Ifc4{
public abstract class IfcSpatialElementType:IfcTypeProduct{
public readonly Entry<IfcId> ElementType;
protected IfcSpatialElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash)
{ElementType=elementType_9;}
public override IEnumerable<IfcId> ReferencedIfcIds(){
foreach (var item in base.ReferencedIfcIds()){yield return item;}
if (ElementType.Data == DataEntry.Value) { var x = ElementType.Value; if (!x.IsNull){yield return ElementType.Value;}}
}
}}
