using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// <para>An IfcRelAssignsTasks establishes the detailed assignment of tasks to a controlling object, specific to discrete occurences
  /// of that object.</para> 
  /// <para></para>
  /// <pre>
  /// IfcRelAssignsTasks
  ///   SELF\IfcRelAssignsToControl.RelatingControl : IfcTask
  ///   SELF\IfcRelAssigns.RelatedObjects : SET [1:?] OF IfcObjectDefinition
  ///     IfcActor
  ///       IfcPerson
  ///       IfcPersonAndOrganization
  ///       IfcSystem
  ///         IfcGroup
  ///           IfcCondition
  ///           IfcCostItem
  ///           IfcCostSchedule
  ///           IfcZone
  ///         IfcStructuralAnalysisModel
  ///       IfcMoney
  ///       IfcObject
  ///     IfcProcess
  ///       IfcTask
  ///         IfcConditionCriterion
  ///         IfcProcedure
  ///         IfcTaskTimeRecurring
  ///         IfcTransform
  ///       IfcStructuralCurveAnalysisModel
  ///       IfcStructuralItem
  ///       IfcResource
  ///         IfcConstructionResource
  ///         IfcConsumableResource
  ///         IfcCrewResource
  ///         IfcLaborResource
  ///       IfcPerformanceHistory
  ///         IfcTaskTimeRecurring
  ///       IfcResourceBase
  ///         IfcConstructionResource
  ///         IfcConsumableResource
  ///         IfcCrewResource
  ///         IfcLaborResource
  ///     IfcProduct
  ///       IfcElement
  ///         IfcBuildingElement
  ///         IfcDistributionElement
  ///         IfcFurnishingElement
  ///         IfcTransportElement
  ///       IfcProxy
  ///       IfcSpatialElement
  ///         IfcSpatialStructureElement
  ///           IfcBuilding
  ///           IfcBuildingStorey
  ///           IfcSite
  ///           IfcSpace
  ///         IfcSpatialZone
  ///     IfcProject
  ///       IfcProjectLibrary
  ///     IfcPropertySetDefinition
  ///       IfcPropertySet
  ///         IfcElementQuantity
  ///     IfcResource
  ///   SELF\IfcRelationship.RelatedObjectsType : IfcObjectTypeEnum
  /// </pre>
  /// <summary>
  /// ENTITY inherits from IfcRelAssignsToControl ( see ISO/CD 10303-11:1991(E) Publicly Available Specification (PAS) [EXPRESS schema] and ISO/CD 16739:1999[P12-
  /// PART28] Publicly Available Specification (PAS) [EXPRESS-G schema] for complete listing)
  /// 
  /// <para>NOTES
  /// Relating Control -- TaskTime 
  /// For task driven schedule the IfcRelAssignsTasks can optionally refer to the IfcTaskTime object used  to store the planning and occurrence data related to the task. IfcTaskTime is an occurrence of IfcSchedulingTime that is used to
  /// record scheduled time (via IfcRelSchedulesCostItems and IfcScheduleTimeControl ), actual time (via
  /// IfcRelAssignsTasks and IfcTaskTime ) and earned value (via IfcTaskTime ).</para>
  /// </summary>
  public sealed class IfcRelAssignsTasks : IfcRelAssignsToControl
  {
    /// <summary>
    /// TimeForTask is optional; an unset entry or a null id means no time record.
    /// </summary>
    public readonly Entry<IfcId> TimeForTask;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelAssignsTasks;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IfcRelAssignsTasks"/> class. Will add `this` to the IIfcProject and calculate the content hash.
    /// </summary>
    /// <param name="database">The IIfcProject to which this instance belongs.</param>
    /// <param name="id">The id that identifies this instance in the IIfcProject.</param>
    /// <param name="globalId_1">attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2">attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3">attribute IfcRoot.Name</param>
    /// <param name="description_4">attribute IfcRoot.Description</param>
    /// <param name="relatedObjects_5">attribute IfcRelationship.RelatedObjects</param>
    /// <param name="relatedObjectsType_6">attribute IfcRelationship.RelatedObjectsType</param>
    /// <param name="relatingControl_7">attribute IfcRelAssignsToControl.RelatingControl</param>
    /// <param name="timeForTask_8">attribute IfcRelAssignsTasks.TimeForTask</param>
    public IfcRelAssignsTasks(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, Entry<IfcId> timeForTask_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, timeForTask_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, timeForTask_8))
    {
      AddToDatabase();
    }

    private IfcRelAssignsTasks(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, Entry<IfcId> timeForTask_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, contentHash)
    {
      TimeForTask = timeForTask_8;
    }

    /// <summary>
    /// Spawns a new instance and adds it to the database.
    /// </summary>
    /// <param name="db">The database the instance is added to.</param>
    /// <param name="globalId_1">attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2">attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3">attribute IfcRoot.Name</param>
    /// <param name="description_4">attribute IfcRoot.Description</param>
    /// <param name="relatedObjects_5">attribute IfcRelationship.RelatedObjects</param>
    /// <param name="relatedObjectsType_6">attribute IfcRelationship.RelatedObjectsType</param>
    /// <param name="relatingControl_7">attribute IfcRelAssignsToControl.RelatingControl</param>
    /// <param name="timeForTask_8">attribute IfcRelAssignsTasks.TimeForTask</param>
    public static IfcRelAssignsTasks Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, Entry<IfcId> timeForTask_8)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelAssignsTasks.Spawn : database already contains guid " + globalId_1.IfcGuid);

      return new IfcRelAssignsTasks(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, timeForTask_8);
    }

    /// <summary>
    /// The fields are read in schema order: owner history, name, description, related objects,
    /// object type, controlling item, time; missing trailing fields read as unset.
    /// </summary>
    public static (bool, IfcBase) TryRelAssignsTasksFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var success = true;
      var a_1 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(a_1, out Entry<IfcId> v_1))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_1);
        v_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_2 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(a_2, out Entry<IfcId> v_2))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_2);
        v_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_3 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(a_3, out Entry<IfcId> v_3))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_3);
        v_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_4 = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(a_4, out Entry<ReadOnlyCollection<IfcId>> v_4))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + a_4);
        v_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var a_5 = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(a_5, out Entry<IfcObjectTypeEnum> v_5))
      {
        // A bad field is logged and given a Null fallback so that parsing can go on; the object is
        // still built and added, and the false flag is returned with it.
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + a_5);
        v_5 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
      }
      var a_6 = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(a_6, out Entry<IfcId> v_6))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_6);
        v_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_7 = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(a_7, out Entry<IfcId> v_7))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsTasks " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_7);
        v_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcRelAssignsTasks(database, id, globalId_1, v_1, v_2, v_3, v_4, v_5, v_6, v_7));
    }

    public override string ToString()
    {
      // The write order must match the indices read in TryRelAssignsTasksFromIfcString so that a
      // written record reads back the same.
      return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTASKS(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatedObjects) + "," + ImportIO.ToIfcString(RelatedObjectsType) + "," + ImportIO.ToIfcString(RelatingControl) + "," + ImportIO.ToIfcString(TimeForTask) + ");";
    }

    public override IfcId GetRelatingObjectId()
    {
      // This reads Value without checking Data, so an unset RelatingControl returns whatever id
      // the entry holds.
      return RelatingControl.Value;
    }

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
        foreach (var id in RelatedObjects.Value.Where((id) => !id.IsNull))
          yield return id;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      // The time record is referenced only when it is set and its id is not null.
      if (TimeForTask.Data == DataEntry.Value)
      {
        var safeIterVar_A1 = TimeForTask.Value;
        if (!safeIterVar_A1.IsNull)
          yield return TimeForTask.Value;
      }
    }

    /// <summary>
    /// Adds a copy of this instance to the targeted database if its IfcId is not already present.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var a_1 = SharedExtensions.IfcIdCopy(IfcId, map);
      var a_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var a_3 = ImportExtensions.IfcIdCopy(Name, map);
      var a_4 = ImportExtensions.IfcIdCopy(Description, map);
      var a_5 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
      var a_6 = ImportExtensions.IfcIdCopy(RelatingControl, map);
      var a_7 = ImportExtensions.IfcIdCopy(TimeForTask, map);
      // RelatedObjectsType is an enumeration and holds no id, so it is passed on without going
      // through the map.
      new IfcRelAssignsTasks(other, a_1, GlobalId, a_2, a_3, a_4, a_5, RelatedObjectsType, a_6, a_7);
    }

    /// <summary>
    /// Attempts to create a modified version of itself to connect the spatial structure and transformed based on the deprecations set.
    /// </summary>
    /// <param name="deprecations">Collection containing all IfcIds of duplicates of spatial structure and placements in the database.</param>
    /// <returns>The IfcId of the respawned element, IfcId.Null for removed elements, and null if the IfcId didn't need to be changed.</returns>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      var relatedObjectsChanged = false;
      // Unlike IfcRelAggregates, the related objects are checked before the controlling item here;
      // either failing check removes the record, so this order changes no result.
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All((id) => deprecations.Contains(id)))
      { // RelatedObjects empty or all deprecated
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var a_5 = RelatedObjects;
      // Example: related {3, 4} with 4 deprecated become {3}; the set stays non-empty because of
      // the check above.
      if (RelatedObjects.Value.Any((id) => deprecations.Contains(id)))
      { // At least one RelatedObject with at least one non deprecation, filter out deprecations
        a_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where((id) => !deprecations.Contains(id)).ToArray()));
        relatedObjectsChanged = true;
      }
      if (RelatingControl.Data != DataEntry.Value || RelatingControl.Value.IsNull || deprecations.Contains(RelatingControl.Value))
      { // RelatingControl deprecated or unset
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      var a_7 = TimeForTask;
      // A deprecated time record is cleared to a null id rather than removing the whole
      // assignment, and the record is then rebuilt.
      if (TimeForTask.Data == DataEntry.Value && deprecations.Contains(TimeForTask.Value))
      {
        relatedObjectsChanged = true;
        a_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if (!relatedObjectsChanged)
        return null;

      // The old record is removed before the rebuild so that the kept GlobalId is held by one
      // record only.
      Database.RemoveObject(IfcId);
      return new IfcRelAssignsTasks(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, a_5, RelatedObjectsType, RelatingControl, a_7).IfcId;
    }
    /// <summary>
    /// Checks that this is functionally the same as the other item, to ensure the files will remain comparable.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null)
        return false;

      var castItem = item as IfcRelAssignsTasks;
      if (castItem == null)
        return false;
      if (GlobalId != castItem.GlobalId)
        return false;
      if (OwnerHistory != castItem.OwnerHistory)
        return false;
      return (SameContent(castItem));
    }
    /// <summary>
    /// Checks that this is functionally the same as the other item, to ensure the files will remain comparable.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;

      var castItem = item as IfcRelAssignsTasks;
      if (castItem == null)
        return false;
      if (Name != castItem.Name)
        return false;
      if (Description != castItem.Description)
        return false;
      if (!ImportExtensions.ContentEqualsExpressSet(RelatedObjects, castItem.RelatedObjects))
        return false;
      // The object type is compared as a whole entry, so an unset entry differs from any set
      // value.
      if (RelatedObjectsType != castItem.RelatedObjectsType)
        return false;
      if (RelatingControl != castItem.RelatingControl)
        return false;
      if (TimeForTask != castItem.TimeForTask)
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingControl_7, Entry<IfcId> timeForTask_8)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportExtensions.AddExpressSet(crc, relatedObjects_5);
      // The Data state is hashed before the value, so an unset type and a set type with the same
      // byte give different hashes.
      crc.Add((byte)relatedObjectsType_6.Data);
      if (relatedObjectsType_6.Data == DataEntry.Value)
        crc.Add((byte)relatedObjectsType_6.Value);
      ImportIO.Add(crc, relatingControl_7);
      ImportIO.Add(crc, timeForTask_8);
      return crc.Inverse;
    }

    /// <summary>
    /// Gets a list of element IfcIds the IfcRelationship is implicitly located into when it's not in a building structure otherwise.
    /// </summary>
    /// <returns>Null if independent from any other object. Empty list if related to parentless implicit objects, such as group, element type or system for example. Containing list of IfcIds if related to objects with their own placements.</returns>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Assignments are never placed under another item, so this always returns an empty list.
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Recursively calculates a hash from this object and the ones it references, order insensitive on relationship lists.<br/>
    /// Does not validate the structure of the object, other methods should be used for such cases.<br/>
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      // The related objects are hashed as an unordered set; here the controlling item is hashed
      // even in add-on mode.
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);
      crc.Add((byte)RelatedObjectsType.Data);
      if (RelatedObjectsType.Data == DataEntry.Value)
        crc.Add((byte)RelatedObjectsType.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatingControl, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, TimeForTask, addOns);
      var addHere = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> add)) ? add : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addHere, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks similarity of this object and another object recursively, while ignoring all lists with arbitrary order.<br/>
    /// Does not validate the structure of the object, other methods should be used for such cases.<br/>
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var castItem = item as IfcRelAssignsTasks;
      if (castItem == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, castItem.Database, castItem.RelatedObjects, itemAddOns))
        return false;
      // The object type holds no reference, so it is compared directly instead of deeply.
      if (RelatedObjectsType != castItem.RelatedObjectsType)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RelatingControl, thisAddOns, castItem.Database, castItem.RelatingControl, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, TimeForTask, thisAddOns, castItem.Database, castItem.TimeForTask, itemAddOns))
        return false;
      var thisAddHere = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAdd)) ? thisAdd : null;
      var itemAddHere = (itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out List<IfcId> itemAdd)) ? itemAdd : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddHere, thisAddOns, castItem.Database, itemAddHere, itemAddOns, true);
    }
  }
}
