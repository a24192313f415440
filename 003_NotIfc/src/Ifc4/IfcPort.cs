/*
 * Abstract base for ports. It passes all product attributes to IfcProduct and adds three inverse
 * relationship views, which are found by scanning the database rather than stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public abstract class IfcPort : IfcProduct
	{
		protected IfcPort(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, uint contentHash)
		  : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
    }

#region Computed values
    /// <summary>
    /// Only the base's ids are reported, so the inverse relationships below never count as
    /// references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Each access scans every relationship of this type and keeps those whose RelatingPort is set
    /// and equals this port's id. The query is lazy, so the scan runs again on each enumeration.
    /// </summary>
    public IEnumerable<IfcRelConnectsPortToElement> ContainedIn => (from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x) where x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == IfcId select x); //INVERSE
    /// <summary>
    /// Uses the same scan over port-to-port relationships, matching on RelatedPort.
    /// </summary>
    public IEnumerable<IfcRelConnectsPorts> ConnectedFrom => (from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x => (IfcRelConnectsPorts)x) where x.RelatedPort.Data == DataEntry.Value && x.RelatedPort.Value == IfcId select x); //INVERSE
    /// <summary>
    /// Matches on RelatingPort, so together with ConnectedFrom each relationship is split by which
    /// end this port sits on.
    /// </summary>
    public IEnumerable<IfcRelConnectsPorts> ConnectedTo => (from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPorts).Select(x => (IfcRelConnectsPorts)x) where x.RelatingPort.Data == DataEntry.Value && x.RelatingPort.Value == IfcId select x); //INVERSE
#endregion
  }
}
