/*
 * Abstract base for solid models usable as Boolean operands. It passes id and hash up and reports
 * no referenced ids.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  // ENTITY IfcSolidModel
  //

  public abstract class IfcSolidModel : IfcGeometricRepresentationItem, IIfcBooleanOperand
  {
    // Constructor
    protected IfcSolidModel(IfcDatabase database, IfcId id, uint contentHash)
        : base(database, id, contentHash)
    {
    }

    // IIfcBase
    //
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return Enumerable.Empty<IfcId>();
    }
  }
}
