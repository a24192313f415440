/*
 * An abstract relationship base that adds no attributes: its constructor passes every field,
 * including the content hash, on to IfcRelationship, and ReferencedIfcIds returns only the base
 * references.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4
{
  public abstract class IfcRelDecomposes : IfcRelationship
  {
    #region Constructor

    protected IfcRelDecomposes(IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
    }

    #endregion

    #region Methods

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    #endregion
  }

}
