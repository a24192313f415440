/*
 * Abstract base for spatial elements in an IfcDatabase. It adds a LongName reference to the
 * IfcProduct attributes and extends ReferencedIfcIds with it. It also exposes three inverse
 * relationship views, each found by scanning every entity of one relationship class for those that
 * point at this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;
namespace NotIfc.Ifc4{
public abstract class IfcSpatialElement:IfcProduct{
public readonly Entry<IfcId> LongName;
protected IfcSpatialElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, uint contentHash)
:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
{LongName=longName_8;}
public override IEnumerable<IfcId> ReferencedIfcIds(){
foreach (var item in base.ReferencedIfcIds()){yield return item;}
if (LongName.Data == DataEntry.Value) { var x = LongName.Value; if (!x.IsNull){yield return LongName.Value;}}
}
/// <summary>
/// Every enumeration rescans all entities of the class, so its cost grows with the number of
/// relationships. The first and third views match a RelatingStructure equal to this id; the second
/// checks whether RelatedBuildings contains it.
/// </summary>
public IEnumerable<IfcRelContainedInSpatialStructure> ContainsElements { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId);}
public IEnumerable<IfcRelServicesBuildings> ServicedBySystems { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (IfcRelServicesBuildings)x).Where(x => x.RelatedBuildings.Data == DataEntry.Value && x.RelatedBuildings.Value != null && x.RelatedBuildings.Value.Contains(IfcId));}
public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencesElements { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId);}
}}
