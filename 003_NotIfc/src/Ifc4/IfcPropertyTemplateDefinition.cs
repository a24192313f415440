/*
 * Abstract layer between IfcPropertyDefinition and the property templates. It forwards all
 * constructor arguments to the base and adds no references of its own.
 */
using System.Collections.Generic;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4 {

#nullable enable

  public abstract class IfcPropertyTemplateDefinition : IfcPropertyDefinition {

    protected IfcPropertyTemplateDefinition(
      IfcDatabase database, IfcId id,
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4
      , uint contentHash
      ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
  }
}
