/*
 * Abstract middle layer between the representation base and the styled-representation type; it
 * adds no attributes and no behaviour of its own.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
  // EXPRESS Specification:
  /*
  ENTITY IfcStyleModel
    ABSTRACT SUPERTYPE OF (ONEOF (IfcStyledRepresentation))
    SUBTYPE OF (IfcRepresentation);
  END_ENTITY; 
  */

  public abstract class IfcStyleModel : IfcRepresentation
  {
    /// <summary>
    /// Forwards all four attributes and the precomputed content hash to the base without
    /// registering the object; concrete subclasses handle registration.
    /// </summary>
    protected IfcStyleModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash)
    {
    }

    #region Copying
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    #endregion
  }
}
