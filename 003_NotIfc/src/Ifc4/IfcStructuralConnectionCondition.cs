/*
 * Abstract entity whose only field is a Name reference. Its references consist of Name alone, when
 * Name is a Value and not null. The base reference list is not included.
 */
namespace NotIfc.Ifc4
{
  using System.Collections.Generic;
  using Obtevia;


  public abstract class IfcStructuralConnectionCondition : IfcBase
  {
    public readonly Entry<IfcId> Name;

    protected IfcStructuralConnectionCondition(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      uint contentHash)
      : base(database, id, contentHash)
    {
      this.Name = name_1;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (this.Name.Data == DataEntry.Value)
      {
        IfcId ifcId = this.Name.Value;
        if (!ifcId.IsNull)
        {
          yield return this.Name.Value;
        }
      }
    }
  }
}
