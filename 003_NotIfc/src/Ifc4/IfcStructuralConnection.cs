/*
 * Abstract structural item that adds an AppliedCondition reference. It extends the inherited
 * reference list with that reference and finds the relations that point at this connection.
 */
namespace NotIfc.Ifc4
{
  using System.Collections.Generic;
  using System.Linq;
  using Obtevia;


  public abstract class IfcStructuralConnection : IfcStructuralItem
  {
    public readonly Entry<IfcId> AppliedCondition;

    protected IfcStructuralConnection(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> appliedCondition_8,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
    {
      this.AppliedCondition = appliedCondition_8;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId ifcId in base.ReferencedIfcIds())
            yield return ifcId;
        if (this.AppliedCondition.Data == DataEntry.Value)
        {
            IfcId ifcId = this.AppliedCondition.Value;
            if (!ifcId.IsNull)
            {
                yield return this.AppliedCondition.Value;
            }
        }
    }

    /// <summary>
    /// The result is lazy and re-evaluated each time it is enumerated. Each enumeration scans every
    /// IfcRelConnectsStructuralMember in the database for a Value entry equal to this id.
    /// </summary>
    public IEnumerable<IfcRelConnectsStructuralMember> ConnectsStructuralMembers
    {
      get
      {
        return this.Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsStructuralMember).Select(x => (IfcRelConnectsStructuralMember) x).Where(x => x.RelatedStructuralConnection.Data == DataEntry.Value && x.RelatedStructuralConnection.Value == this.IfcId);
      }
    }
  }
}
