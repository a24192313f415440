/*
 * Abstract base for control objects that adds an Identification reference to IfcObject, reports it
 * among the referenced ids, and finds the control assignment relationships pointing at this
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public abstract class IfcControl : IfcObject
  {
    public readonly Entry<IfcId> Identification;
    protected IfcControl(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      Identification = identification_6;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      // Identification is yielded after the base references and only when it holds a value with a
      // non-null id.
      if (Identification.Data == DataEntry.Value)
      {
        var ifcId = Identification.Value;
        if (!ifcId.IsNull)
        {
          yield return Identification.Value;
        }
      }
      yield break;
    }

    public IEnumerable<IfcRelAssignsToControl> Controls
    {
      get
      {
        // Computed by scanning every IfcRelAssignsToControl on each access.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToControl).Select(x => (IfcRelAssignsToControl)x).Where(x => x.RelatingControl.Data == DataEntry.Value && x.RelatingControl.Value == this.IfcId);
      }
    }
  }
}
