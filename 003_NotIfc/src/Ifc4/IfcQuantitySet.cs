/*
 * Abstract base for quantity sets that adds no attributes of its own. The constructor forwards
 * every argument, the content hash included, to IfcPropertySetDefinition, and ReferencedIfcIds
 * reports exactly the base references.
 */
using Obtevia;
using System.Collections.Generic;

namespace NotIfc.Ifc4
{
  public abstract class IfcQuantitySet : IfcPropertySetDefinition
  {

    protected IfcQuantitySet(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
    }

    // direct references (forward)
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }


  } // class
} // namespace
