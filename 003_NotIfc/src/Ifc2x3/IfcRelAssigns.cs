using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// <para>IfcRelAssigns defines the assignment of a set of objects to a control object. This type of relationship is an
  /// abstract supertype of several other relationship classes. It has no explicit representation in the exchange
  /// structure.</para> 
  /// <para></para>
  /// <pre>
  /// IfcRelAssigns
  ///   SELF\IfcRelationship.RelatedObjects : SET [1:?] OF IfcObjectDefinition
  ///     IfcActor
  ///     IfcObject
  ///       IfcProcess
  ///         IfcTask
  ///       IfcProduct
  ///         IfcElement
  ///           IfcBuildingElement
  ///           IfcDistributionElement
  ///           IfcFurnishingElement
  ///           IfcTransportElement
  ///         IfcProxy
  ///     IfcControl
  ///       IfcTimeSchedule
  ///   SELF\IfcRelationship.RelatedObjectsType : IfcObjectTypeEnum
  /// </pre>
  /// <pre>
  /// IfcRelAssigns Subtype Relationships
  /// - IfcRelAssignsToActor
  /// - IfcRelAssignsToControl
  /// - IfcRelAssignsToGroup
  /// - IfcRelAssignsToProduct
  /// - IfcRelAssignsToProcess
  /// - IfcRelAssignsToProject
  /// - IfcRelAssignsToResource
  /// - IfcRelAssignsTasks
  /// </pre>
  /// </summary>
  public abstract class IfcRelAssigns : IfcRelationship
  {
    /// <summary>
    /// RelatedObjects is shared by every assignment subtype, so it is collected here once for all
    /// of them in ReferencedIfcIds.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
    public readonly Entry<IfcObjectTypeEnum> RelatedObjectsType;

    protected IfcRelAssigns(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatedObjects = relatedObjects_5;
      RelatedObjectsType = relatedObjectsType_6;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base references come first and the related objects follow; unset entries and null ids are
      // never yielded.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
        foreach (var id in RelatedObjects.Value.Where((id) => !id.IsNull))
          yield return id;
    }
  }
}
