/*
 * Models a scheduled task entity: the shared process attributes live in the base class, and six
 * task attributes are stored here. An instance is built in one of three ways. Spawn gives it a
 * fresh id. TryTaskFromIfcString parses positional attribute strings. AddCopyTo rebuilds it in
 * another database with remapped references. Each of these runs the public constructor, which
 * hashes the content, passes the hash to the base and then calls AddToDatabase. ToString writes
 * the attributes in the same order the parser reads them. SameData and SameContent compare stored
 * entries directly, while DeepHash and DeepEquals follow references through the database and
 * add-on maps.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcTask : IfcProcess
  {
    public readonly Entry<IfcId> Status; //Status: Current status of the work defined by the work order. This might typically include "planned", "released", "active", "completed", and "closed".
    public readonly Entry<IfcId> WorkMethod; //WorkMethod: Jobs are usually performed according to a standard for assembly. All work orders (the container as well as each job) may refer to specific assembly instructions that are performed.
    public readonly Entry<bool> IsMilestone; //IsMilestone: Indicates whether a task is a milestone, that is a significant point in time or decision criteria in the control procedure. Used for scheduling as resulting work tasks.
    public readonly Entry<int> Priority; //Priority: The Priority is valid for all jobs assigned to a work order or a work schedule; it relates to all tasks identified (dependent on the Jobs). It supports distinction of necessity in case of scarce resources. Process does not define specific meaning.
    public readonly Entry<IfcId> TaskTime; //TaskTime:  A TaskTime provides for the control of task duration, task start time and task finish time data. Each task may have at most one TaskTime.
    public readonly Entry<IfcTaskTypeEnum> PredefinedType; //PredefinedType: Predefined generic types for a task that are specified in an enumeration. There may be a property that provides this information in addition, or a more specific enumeration.
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcTask;
    }

    /// <summary>
    /// Arguments are evaluated before any constructor body runs, so ComputeContentHash sees the raw
    /// parameters and the base constructor receives the finished hash. AddToDatabase runs only
    /// after the private constructor has assigned every task field, so registration sees a fully
    /// populated object.
    /// </summary>
    public IfcTask(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<IfcTaskTypeEnum> predefinedType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes the hash already computed and only stores fields. It does not call AddToDatabase
    /// itself, so this overload alone never registers the object.
    /// </summary>
    private IfcTask(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<IfcTaskTypeEnum> predefinedType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash)
    {
      this.Status = status_8;
      this.WorkMethod = workMethod_9;
      this.IsMilestone = isMilestone_10;
      this.Priority = priority_11;
      this.TaskTime = taskTime_12;
      this.PredefinedType = predefinedType_13;
    }

    public static IfcTask Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<IfcTaskTypeEnum> predefinedType_13)
    {
      // A GlobalId may occur at most once per database. A second Spawn with the same guid throws
      // instead of creating a duplicate.
      if ((db.GetIfcIdForGuid(globalId_1)).HasValue)
      {
        throw new Exception("IfcTask.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }

      // The new id is one past the current maximum. For example, if MaxIfcId() returns 57 the task
      // gets id 58.
      return new IfcTask(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13);
    }

    /// <summary>
    /// Reads attributes by position: data[k] holds attribute number k+1, and data[0] is not read
    /// here because the guid arrives separately as globalId_1. A value that fails to parse is
    /// logged as an error, hasAllData is set to false, and a Null entry is substituted. The task is
    /// still built and registered, so the caller must check the returned flag.
    /// </summary>
    public static (bool, IfcBase) TryTaskFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var hasAllData = true;
      //OwnerHistory:

      var entry_2String = (1 < data.Count) ? data[1] : "$";

      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(entry_2String, out ownerHistory_2))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_2String}");
        // The same fallback pattern repeats for every attribute below: a Null entry whose
        // placeholder value is the type's null or default.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //Name:
      var entry_3String = (2 < data.Count) ? data[2] : "$";

      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(entry_3String, out name_3))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_3String}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //Description:
      var entry_4String = (3 < data.Count) ? data[3] : "$";

      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(entry_4String, out description_4))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_4String}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //ObjectType:
      var entry_5String = (4 < data.Count) ? data[4] : "$";

      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(entry_5String, out objectType_5))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_5String}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //Identification:
      var entry_6String = (5 < data.Count) ? data[5] : "$";

      Entry<IfcId> identification_6;
      if (!ImportIO.TryFromIfcString(entry_6String, out identification_6))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_6String}");
        identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //LongDescription:
      var entry_7String = (6 < data.Count) ? data[6] : "$";

      Entry<IfcId> longDescription_7;
      if (!ImportIO.TryFromIfcString(entry_7String, out longDescription_7))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_7String}");
        longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //Status:
      var entry_8String = (7 < data.Count) ? data[7] : "$";

      Entry<IfcId> status_8;
      if (!ImportIO.TryFromIfcString(entry_8String, out status_8))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_8String}");
        status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //WorkMethod:
      var entry_9String = (8 < data.Count) ? data[8] : "$";

      Entry<IfcId> workMethod_9;
      if (!ImportIO.TryFromIfcString(entry_9String, out workMethod_9))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_9String}");
        workMethod_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //IsMilestone:
      var entry_10String = (9 < data.Count) ? data[9] : "$";

      Entry<bool> isMilestone_10;
      if (!ImportIO.TryFromIfcString(entry_10String, out isMilestone_10))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {entry_10String}");
        // A bool has no null value, so the fallback keeps default(bool), false, and relies on
        // DataEntry.Null to mark it as unset.
        isMilestone_10 = new Entry<bool>(DataEntry.Null, default(bool));
      }

      //Priority:
      var entry_11String = (10 < data.Count) ? data[10] : "$";

      Entry<int> priority_11;
      if (!ImportIO.TryFromIfcString(entry_11String, out priority_11))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {entry_11String}");
        priority_11 = new Entry<int>(DataEntry.Null, default(int));
      }

      //TaskTime:
      var entry_12String = (11 < data.Count) ? data[11] : "$";

      Entry<IfcId> taskTime_12;
      if (!ImportIO.TryFromIfcString(entry_12String, out taskTime_12))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entry_12String}");
        taskTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      //PredefinedType:
      var entry_13String = (12 < data.Count) ? data[12] : "$";

      Entry<IfcTaskTypeEnum> predefinedType_13;
      if (!ImportIO.TryFromIfcString(entry_13String, out predefinedType_13))
      {
        hasAllData = false;
        Messages.Handle(Messages.Type.Error, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTaskTypeEnum> from {entry_13String}");
        // An enum attribute falls back to its NULL member alongside DataEntry.Null.
        predefinedType_13 = new Entry<IfcTaskTypeEnum>(DataEntry.Null, IfcTaskTypeEnum.NULL);
      }

      // Returns the task whether or not parsing succeeded. The first tuple item reports whether
      // every attribute parsed.
      return (hasAllData, new IfcTask(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13));
    }

        public override string ToString()
    {
      // The attribute order here must match the index order used in TryTaskFromIfcString, or a
      // written line would read back into the wrong fields. Name through WorkMethod are written
      // through SelectToIfcString with the database passed in. OwnerHistory, IsMilestone,
      // Priority, TaskTime and PredefinedType use plain ToIfcString.
      return ImportIO.ToIfcString(this.IfcId) + "= IFCTASK(" +
        global::ImportIO.ToIfcString(GlobalId) + "," +
        ImportIO.ToIfcString(OwnerHistory) + "," +
        ImportIO.SelectToIfcString(Name, Database) + "," +
        ImportIO.SelectToIfcString(Description, Database) + "," +
        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
        ImportIO.SelectToIfcString(Identification, Database) + "," +
        ImportIO.SelectToIfcString(LongDescription, Database) + "," +
        ImportIO.SelectToIfcString(Status, Database) + "," +
        ImportIO.SelectToIfcString(WorkMethod, Database) + "," +
        ImportIO.ToIfcString(IsMilestone) + "," +
        ImportIO.ToIfcString(Priority) + "," +
        ImportIO.ToIfcString(TaskTime) + "," +
        ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Yields the base class references first, then the task's own references. Among the task
    /// fields, only Status, WorkMethod and TaskTime hold ids.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var r in base.ReferencedIfcIds())
      {
        yield return r;
      }
        
      // An id is yielded only when the entry carries a value and that id is not IfcId.Null.
      // Entries in any other DataEntry state are skipped.
      if (this.Status.Data == DataEntry.Value && this.Status.Value.IsNull==false)
      {
        yield return this.Status.Value;
      }

      if (this.WorkMethod.Data == DataEntry.Value && this.WorkMethod.Value.IsNull==false)
      {
        yield return this.WorkMethod.Value;
      }

      if (this.TaskTime.Data == DataEntry.Value && this.TaskTime.Value.IsNull==false)
      {
        yield return this.TaskTime.Value;
      }
    }

    /// <summary>
    /// Every id-valued entry, including this object's own id, is translated through map. GlobalId,
    /// IsMilestone, Priority and PredefinedType hold no ids and are passed through as they are.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      var new_Id =  this.IfcId.IfcIdCopy(map);
      var new_OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
      var new_Name = this.Name.IfcIdCopy(map);
      var new_Description = this.Description.IfcIdCopy(map);
      var new_ObjectType = this.ObjectType.IfcIdCopy(map);
      var new_Identification = this.Identification.IfcIdCopy(map);
      var new_LongDescription = this.LongDescription.IfcIdCopy(map);
      var new_Status = this.Status.IfcIdCopy(map);
      var new_WorkMethod = this.WorkMethod.IfcIdCopy(map);
      var new_TaskTime = this.TaskTime.IfcIdCopy(map);
      // The result is not kept, because the public constructor adds the new task to other through
      // AddToDatabase.
      new IfcTask(other, new_Id, this.GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, new_Identification, new_LongDescription, new_Status, new_WorkMethod, this.IsMilestone, this.Priority, new_TaskTime, this.PredefinedType);
    }

    /// <summary>
    /// SameContent does not check GlobalId or OwnerHistory, so SameData adds those two comparisons
    /// in front of it.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      var o = item as IfcTask;
      if (o == null) return false;
      if (!(this.GlobalId == o.GlobalId)) return false;
      if (!(this.OwnerHistory == o.OwnerHistory)) return false;
      return this.SameContent(o);
    }

    /// <summary>
    /// Compares exactly the attributes fed into ComputeContentHash. Reference attributes are
    /// compared as stored entries, so two tasks pointing at different ids with identical target
    /// content are unequal here. DeepEquals is the method that follows references.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var o = item as IfcTask;
      if (o == null) return false;
      if (!(this.Name == o.Name)) return false;
      if (!(this.Description == o.Description)) return false;
      if (!(this.ObjectType == o.ObjectType)) return false;
      if (!(this.Identification == o.Identification)) return false;
      if (!(this.LongDescription == o.LongDescription)) return false;
      if (!(this.Status == o.Status)) return false;
      if (!(this.WorkMethod == o.WorkMethod)) return false;
      if (!(this.IsMilestone == o.IsMilestone)) return false;
      if (!(this.Priority == o.Priority)) return false;
      if (!(this.TaskTime == o.TaskTime)) return false;
      if (!(this.PredefinedType == o.PredefinedType)) return false;
      return true;
    }

    /// <summary>
    /// Builds a CRC32 over the attributes in declaration order, leaving out GlobalId and
    /// OwnerHistory, and returns the accumulator's Inverse. Changing the order or the set of
    /// attributes changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<IfcTaskTypeEnum> predefinedType_13)
    {
      var accumulator = new Obtevia.Crc32();
      ImportIO.Add(accumulator, name_3);
      ImportIO.Add(accumulator, description_4);
      ImportIO.Add(accumulator, objectType_5);
      ImportIO.Add(accumulator, identification_6);
      ImportIO.Add(accumulator, longDescription_7);
      ImportIO.Add(accumulator, status_8);
      ImportIO.Add(accumulator, workMethod_9);
      ImportIO.Add(accumulator, isMilestone_10);
      ImportIO.Add(accumulator, priority_11);
      ImportIO.Add(accumulator, taskTime_12);
      // The enum is hashed by hand: first the DataEntry state as a byte, then the value byte only
      // when a value is present. A Null entry therefore adds one byte and ignores its placeholder,
      // and a present value adds two.
      accumulator.Add((byte)predefinedType_13.Data);if (predefinedType_13.Data == DataEntry.Value) {accumulator.Add((byte)predefinedType_13.Value); };
      return accumulator.Inverse;
    }

        /// <summary>
        /// Returns an empty sequence, so a task never reports itself as an add-on of any other
        /// entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
    {
      return System.Linq.Enumerable.Empty<IfcId>(); 
    }

    /// <summary>
    /// Hashes the same attributes in the same order as ComputeContentHash. Reference attributes go
    /// through AddDeepHash, which receives the database and add-on map, while IsMilestone and
    /// Priority are added directly. The PredefinedType bytes follow the same two-step rule as in
    /// the content hash. Last comes a hash of the add-ons attached to this task.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      var accumulator = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.Name, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.Description, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.Identification, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.LongDescription, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.Status, addOns);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.WorkMethod, addOns);
      ImportIO.Add(accumulator, this.IsMilestone);
      ImportIO.Add(accumulator, this.Priority);
      ImportDeepComparison.AddDeepHash(accumulator, (IfcDataStorage)this.Database, this.TaskTime, addOns);
      accumulator.Add((byte)this.PredefinedType.Data);if (this.PredefinedType.Data == DataEntry.Value) {accumulator.Add((byte)this.PredefinedType.Value); };
      // The add-on list is null either when no map is given or when the map has no entry for this
      // id. In both cases null is what DeepHashExpressSet receives.
      var selfAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsIds)) ? addOnsIds : null;
      accumulator.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, selfAddOns, addOns, true));
      return accumulator.Inverse;
    }

    /// <summary>
    /// Checks attributes in the same order as DeepHash and stops at the first difference. Reference
    /// attributes are resolved through each side's own database and add-on map, so the two tasks
    /// may live in different databases. Plain values are compared with !=.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId,System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var r = item as IfcTask;
      if (r == null) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Name, thisAddOns, (IfcDataStorage)r.Database, r.Name, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Description, thisAddOns, (IfcDataStorage)r.Database, r.Description, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ObjectType, thisAddOns, (IfcDataStorage)r.Database, r.ObjectType, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Identification, thisAddOns, (IfcDataStorage)r.Database, r.Identification, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.LongDescription, thisAddOns, (IfcDataStorage)r.Database, r.LongDescription, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Status, thisAddOns, (IfcDataStorage)r.Database, r.Status, itemAddOns)) return false; 
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.WorkMethod, thisAddOns, (IfcDataStorage)r.Database, r.WorkMethod, itemAddOns)) return false; 
      if (this.IsMilestone != r.IsMilestone) return false;
      if (this.Priority != r.Priority) return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.TaskTime, thisAddOns, (IfcDataStorage)r.Database, r.TaskTime, itemAddOns)) return false; 
      if (this.PredefinedType != r.PredefinedType)  return false;
      // Each side's add-on list is looked up by its own id in its own map, falling back to null.
      // The final set comparison then decides the result.
      var thisDependents = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnIds)) ? thisAddOnIds : null;
      var itemDependents = (itemAddOns != null && itemAddOns.TryGetValue(r.IfcId, out List<IfcId> itemAddOnIds)) ? itemAddOnIds : null;
      return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisDependents, thisAddOns, r.Database, itemDependents, itemAddOns, true);
    }
  }
}
