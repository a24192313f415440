/*
 * Serves as the base for port entities, adding no attributes of its own and offering three reverse
 * lookups over relationship objects. Each lookup rescans every entity of its relationship type
 * each time it is enumerated, so its cost grows with the database and it reflects the database as
 * it is at that moment.
 */
namespace NotIfc.Ifc4x3Add2 {
  using System.Collections.Generic;
  using System.Linq;
  using Obtevia;

  public abstract class IfcPort : IfcProduct {

    protected IfcPort(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Returns the port-to-element relationships whose relating port is this object.
    /// </summary>
    public IEnumerable<IfcRelConnectsPortToElement> ContainedIn { get { return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x).Where(x => { return x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == this.IfcId; }); } }
    /// <summary>
    /// ConnectedFrom matches relationships where this port is the related side and ConnectedTo
    /// those where it is the relating side; entries with no value are skipped.
    /// </summary>
    public IEnumerable<IfcRelConnectsPorts> ConnectedFrom { get { return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x => (IfcRelConnectsPorts)x).Where(x => { return x.RelatedPort.Data == DataEntry.Value && x.RelatedPort.Value == this.IfcId; }); } }
    public IEnumerable<IfcRelConnectsPorts> ConnectedTo { get { return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x => (IfcRelConnectsPorts)x).Where(x => { return x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == this.IfcId; }); } }
  }
}
