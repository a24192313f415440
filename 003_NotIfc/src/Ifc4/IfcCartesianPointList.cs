/*
 * Abstract base for point-list geometry items; it passes the content hash to its base and reports
 * no referenced ids.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public abstract class IfcCartesianPointList : IfcGeometricRepresentationItem
  {

    protected IfcCartesianPointList(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }
  }
}
