/*
 * Serves as the base for positioning entities, adding no attributes and offering two reverse
 * lookups that scan all relationships of one type each time they are enumerated.
 */
namespace NotIfc.Ifc4x3Add2 {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Obtevia;

  public abstract class IfcPositioningElement : IfcProduct {

    protected IfcPositioningElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Matches any containment relationship whose related-elements list holds this id; a
    /// relationship with no value or a null list is skipped.
    /// </summary>
    public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure { get { return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => { return x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(this.IfcId); }); } }
    /// <summary>
    /// Returns the relationships whose relating positioning element is this object.
    /// </summary>
    public IEnumerable<IfcRelPositions> Positions { get { return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelPositions).Select(x => (IfcRelPositions)x).Where(x => { return x.RelatingPositioningElement.Data == DataEntry.Value && x.RelatingPositioningElement.Value == this.IfcId; }); } }
  }
}
