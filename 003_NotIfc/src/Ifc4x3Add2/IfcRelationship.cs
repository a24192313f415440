/*
 * Abstract bases for IFC relationships: each relationship reports one relating id and its related
 * ids, and defines how it reacts to deprecated ids.
 */
using Obtevia;
using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
  public abstract class IfcRelationship : IfcRoot
  {
    public abstract IfcId GetRelatingObjectId();
    public abstract IEnumerable<IfcId> GetRelatedObjectIds();
    /// <summary>
    /// The implementations here return null to mean unchanged, IfcId.Null after removal, or the id
    /// of a rebuilt relationship.
    /// </summary>
    public abstract IfcId? RespawnRelationship(HashSet<IfcId> deprecations);
    protected IfcRelationship(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
  }
  /// <summary>
  /// Intermediate abstract level whose constructor and ReferencedIfcIds only forward to
  /// IfcRelationship.
  /// </summary>
  public abstract class IfcRelConnects : IfcRelationship
  {
    protected IfcRelConnects(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
  }
}
