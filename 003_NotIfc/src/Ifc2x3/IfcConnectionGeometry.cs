/*
 * Abstract base for connection geometry with no attributes of its own, so it reports no referenced
 * ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcConnectionGeometry : IfcBase
  {
    protected IfcConnectionGeometry(IfcDatabase database, IfcId id, uint contentHash)
      : base(database, id, contentHash)
    { }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }
  }
}
