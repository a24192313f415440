/*
 * Abstract conic curve base holding one Position reference, which ReferencedIfcIds yields only
 * when it holds a value and is not null.
 */
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcConic : IfcCurve
  {
    public readonly Entry<IfcId> Position; // #0, Entry<IfcId>

    protected IfcConic(IfcDatabase database, IfcId id, Entry<IfcId> position_1, uint contentHash)
      : base(database, id, contentHash)
    {
      Position = position_1;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Position.Data == DataEntry.Value) { var id = Position.Value; if (!id.IsNull) { yield return Position.Value; } }
    }
  }
}
