/*
 * Abstract base for geometric representation items: it passes database, id and content hash
 * straight to IfcRepresentationItem and reports no referenced ids.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  // Code generated from Ifc4x3Add2.exp

  /// <summary>
  /// EntityType IfcGeometricRepresentationItem
  /// </summary>
  public abstract class IfcGeometricRepresentationItem : IfcRepresentationItem
  {

    protected IfcGeometricRepresentationItem(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash ) {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }
  }
}
