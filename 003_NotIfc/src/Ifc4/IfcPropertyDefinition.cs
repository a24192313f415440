/*
 * Abstract property-definition base over IfcRoot that adds inverse lookups, finding relationship
 * entities in the same database whose related list contains this entity's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public abstract class IfcPropertyDefinition : IfcRoot, IIfcDefinitionSelect, IIfcBase, IEquatable<IIfcBase>
  {
    protected IfcPropertyDefinition(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, uint contentHash) : base(database, id, globalId, ownerHistory, name, description, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Scans every IfcRelDeclares in the database on each access, so the cost grows with their
    /// count. Relations whose list isn't a value or is null are skipped.
    /// </summary>
    public IEnumerable<IfcRelDeclares> HasContext
    {
      get
      {
        return Database
          .GetAllEntitiesOfType(IfcClassId.IfcRelDeclares)
          .Select(x => (IfcRelDeclares)x)
          .Where(x => x.RelatedDefinitions.Data == DataEntry.Value
          && x.RelatedDefinitions.Value != null
          && x.RelatedDefinitions.Value.Contains(IfcId));
      }
    }
    /// <summary>
    /// Runs the same linear scan over IfcRelAssociates, matching on RelatedObjects.
    /// </summary>
    public IEnumerable<IfcRelAssociates> HasAssociations
    {
      get
      {
        return Database
          .GetAllEntitiesOfType(IfcClassId.IfcRelAssociates)
          .Select(x => (IfcRelAssociates)x)
          .Where(x => x.RelatedObjects.Data == DataEntry.Value
          && x.RelatedObjects.Value != null
          && x.RelatedObjects.Value.Contains(IfcId));
      }
    }
  }
}
