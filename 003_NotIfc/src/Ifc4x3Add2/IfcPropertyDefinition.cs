/*
 * Abstract base for property definitions: it adds no attributes of its own to the IfcRoot data and
 * exposes two inverse relations found by scanning the database.
 */
using System.Collections.Generic;
using System.Linq;
using System;


namespace NotIfc.Ifc4x3Add2
{

  public abstract class IfcPropertyDefinition : IfcRoot,
    IIfcDefinitionSelect
  {

  // Constructor

    protected IfcPropertyDefinition(IfcDatabase database, IfcId id,
      Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash):
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Passes straight through, so the references are the ones gathered by the IfcRoot base.
      return base.ReferencedIfcIds(); 
    }


    public IEnumerable<IfcRelDeclares> HasContext
    {
      // Both inverse properties rescan every entity of their relationship class on each
      // enumeration and match when the related list is set, non-null and contains this IfcId.
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelDeclares).Select(x => (IfcRelDeclares)x).
        Where(x => x.RelatedDefinitions.Data == DataEntry.Value && x.RelatedDefinitions.Value != null && x.RelatedDefinitions.Value.Contains(this.IfcId)); }
    }


    public IEnumerable<IfcRelAssociates> HasAssociations
    {
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociates).Select(x => (IfcRelAssociates)x).
        Where(x => x.RelatedObjects.Data == DataEntry.Value && x.RelatedObjects.Value != null && x.RelatedObjects.Value.Contains(this.IfcId)); }
    }


  } // class

} // namespace
