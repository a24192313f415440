/*
 * Defines an order-action task entity that extends IfcTask with one extra reference attribute,
 * ActionID, and supplies its parsing, STEP serialization, copying, equality and hashing. Instances
 * come from the public constructor (explicit id), from Spawn (next free id, duplicate GlobalId
 * rejected), from TryOrderActionFromIfcString (a list of attribute strings) or from AddCopyTo, and
 * every one of these routes ends in AddToDatabase through the public constructor. The content hash
 * computed at construction and SameContent cover the same nine attributes and leave out GlobalId
 * and OwnerHistory. DeepHash and DeepEquals follow referenced entities through the database and
 * then take in the add-on set stored under the entity's own id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcOrderAction : IfcTask {
    // attributes
    public readonly Entry<IfcId> ActionID;

    // interface
    public override IfcClassId ClassId() {
      return IfcClassId.IfcOrderAction;
    }

    // constructors
    /// <summary>Constructor that does not give the entity a unique Id, but does add it to the database.</summary>
    /// <param name="database">The database for this entity.</param>
    /// <param name="id">The actual Id of this entity.</param>
    /// <param name="globalId_1">Attribute GlobalId of type IfcGloballyUniqueId.</param>
    /// <param name="ownerHistory_2">Attribute OwnerHistory of type IfcOwnerHistory.</param>
    /// <param name="name_3">Attribute Name of type IfcLabel.</param>
    /// <param name="description_4">Attribute Description of type IfcText.</param>
    /// <param name="objectType_5">Attribute ObjectType of type IfcLabel.</param>
    /// <param name="taskId_6">Attribute TaskId of type IfcIdentifier.</param>
    /// <param name="status_7">Attribute Status of type IfcLabel.</param>
    /// <param name="workMethod_8">Attribute WorkMethod of type IfcLabel.</param>
    /// <param name="isMilestone_9">Attribute IsMilestone of type IfcBoolean.</param>
    /// <param name="priority_10">Attribute Priority of type IfcInteger.</param>
    /// <param name="actionID_11">Attribute ActionID of type IfcIdentifier.</param>
    public IfcOrderAction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10, Entry<IfcId> actionID_11)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10, actionID_11, ComputeContentHash(name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10, actionID_11)) {
      // Registration happens only here, after the private constructor has set ActionID and the
      // base has received the content hash, so the database is handed a fully built entity.
      AddToDatabase();
    }

    /// <summary>Constructor for internal use.</summary>
    private IfcOrderAction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10, Entry<IfcId> actionID_11, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10, contentHash) {
      // ActionID is the only field this class adds; the base constructor takes the other
      // attributes and the precomputed hash.
      ActionID = actionID_11;
    }

    /// <summary>Constructor that gives the entity a unique Id, and adds it to the database.</summary>
    public static IfcOrderAction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10, Entry<IfcId> actionID_11) {
      // Spawn throws when the database already maps this GlobalId, rather than returning the
      // existing entity, so a GlobalId stays unique within one database.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcOrderAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum (a maximum of 41 gives #42); the public
      // constructor then hashes the content and registers the entity.
      return new IfcOrderAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10, actionID_11);
    }

    /// <summary>Tries to return tuple values to call the constructor. If this fails, the returned boolean is false, and the tuple contains null values.</summary>
    public static (bool, IfcBase) TryOrderActionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
      // success starts true and is only ever cleared, so one bad attribute makes the whole result
      // false, while parsing continues so that every bad attribute is reported.
      bool success = true;
      string s;
      // data[n-1] holds attribute n, so index 1 is OwnerHistory; index 0 is not read because
      // GlobalId arrives already parsed as globalId_1. An index past the end is treated as "$", so
      // a short list does not throw.
      s = 1 < data.Count ? (data[1]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedOwnerHistory_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        // On failure a Null-marked entry with a null id takes the attribute's place, so the
        // constructor always receives a value for every parameter.
        parsedOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? (data[2]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedName_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? (data[3]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedDescription_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 4 < data.Count ? (data[4]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedObjectType_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 5 < data.Count ? (data[5]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedTaskId_6)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedTaskId_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 6 < data.Count ? (data[6]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedStatus_7)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedStatus_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 7 < data.Count ? (data[7]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedWorkMethod_8)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedWorkMethod_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 8 < data.Count ? (data[8]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<bool> parsedIsMilestone_9)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
        // The bool placeholder is false with Null data, so the entry stays marked as having no
        // value.
        parsedIsMilestone_9 = new Entry<bool>(DataEntry.Null, false);
      }
      s = 9 < data.Count ? (data[9]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<int> parsedPriority_10)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
        // The int placeholder is 0 with Null data, just like the bool case.
        parsedPriority_10 = new Entry<int>(DataEntry.Null, 0);
      }
      s = 10 < data.Count ? (data[10]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedActionID_11)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrderAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedActionID_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The entity is built and registered whatever the outcome, including when success is false,
      // with placeholders in any attribute that failed to parse.
      return (success, new IfcOrderAction(database, id, globalId_1, parsedOwnerHistory_2, parsedName_3, parsedDescription_4, parsedObjectType_5, parsedTaskId_6, parsedStatus_7, parsedWorkMethod_8, parsedIsMilestone_9, parsedPriority_10, parsedActionID_11));
    }

    /// <summary>Returns string representation conform IFC (STEP-File).</summary>
    public override string ToString() {
      // Attributes are written in the order the parser reads them, so the output can be read back.
      // Select-typed attributes go through SelectToIfcString with Database, while GlobalId,
      // OwnerHistory, IsMilestone and Priority use plain ToIfcString.
      return
      ImportIO.ToIfcString(this.IfcId) + "= IFCORDERACTION(" +
      global::ImportIO.ToIfcString(GlobalId) + "," +
      ImportIO.ToIfcString(OwnerHistory) + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ObjectType, Database) + "," +
      ImportIO.SelectToIfcString(TaskId, Database) + "," +
      ImportIO.SelectToIfcString(Status, Database) + "," +
      ImportIO.SelectToIfcString(WorkMethod, Database) + "," +
      ImportIO.ToIfcString(IsMilestone) + "," +
      ImportIO.ToIfcString(Priority) + "," +
      ImportIO.SelectToIfcString(ActionID, Database) + ");";
    }

    /// <summary>Returns all referenced IfcIds, without the null Id. This may introduce duplicate Ids.</summary>
    /// <remarks>Referenced Ids include owner history, attributes, and attributes of underlying classes.</remarks>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // Ids from the base task attributes come first, then ActionID; repeated ids are not removed.
      foreach (var e in base.ReferencedIfcIds())
        yield return e;
      // ActionID is yielded only when its entry holds a value and that id is not the null id.
      if (ActionID.Data == DataEntry.Value && !ActionID.Value.IsNull) yield return ActionID.Value;
    }

    /// <summary>Add this object to the dictionary copy, and construct a copy in the other database.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Each id-bearing attribute is remapped through map; GlobalId, IsMilestone and Priority are
      // passed unchanged because they hold no ids.
      var IfcId_copy = this.IfcId.IfcIdCopy(map);
      var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var taskId_6 = TaskId.IfcIdCopy(map);
      var status_7 = Status.IfcIdCopy(map);
      var workMethod_8 = WorkMethod.IfcIdCopy(map);
      var actionID_11 = ActionID.IfcIdCopy(map);
      // Building through the public constructor registers the copy in the other database, keeping
      // the same GlobalId.
      var copy = new IfcOrderAction(other, IfcId_copy, GlobalId, ownerHistory_copy, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, IsMilestone, Priority, actionID_11);
    }

    /// <summary>Tests deep equality with other instance, with different ids.</summary>
    /// <returns>True if the items have the same id, and all attributes are deep equal.</returns>
    public override bool SameData(IIfcBase item) {
      if (item == null) return false;
      var a = item as IfcOrderAction;
      if (a == null) return false;
      // SameData is SameContent plus GlobalId and OwnerHistory, which SameContent leaves out.
      if (GlobalId != a.GlobalId) return false;
      if (OwnerHistory != a.OwnerHistory) return false;
      return SameContent(a);
    }

    /// <summary>Test deep equality with other instance, ignoring own id and ownerhistory.</summary>
    /// <returns>True if all attributes, excluding own id and ownerhistory, are deep equal.</returns>
    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var a = item as IfcOrderAction;
      if (a == null) return false;
      // Entries are compared directly with !=, so referenced ids must match exactly; unlike
      // DeepEquals, this does not follow them into the database.
      if (Name != a.Name) return false;
      if (Description != a.Description) return false;
      if (ObjectType != a.ObjectType) return false;
      if (TaskId != a.TaskId) return false;
      if (Status != a.Status) return false;
      if (WorkMethod != a.WorkMethod) return false;
      if (IsMilestone != a.IsMilestone) return false;
      if (Priority != a.Priority) return false;
      if (ActionID != a.ActionID) return false;
      return true;
    }

    /// <summary>
    /// The hash covers exactly the attributes SameContent compares. An attribute that is compared
    /// but not hashed, or hashed but not compared, makes the two disagree, so a new content
    /// attribute belongs in both.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10, Entry<IfcId> actionID_11) {
      var h = new Obtevia.Crc32();
      h.Add(name_3);
      h.Add(description_4);
      h.Add(objectType_5);
      h.Add(taskId_6);
      h.Add(status_7);
      h.Add(workMethod_8);
      h.Add(isMilestone_9);
      h.Add(priority_10);
      h.Add(actionID_11);
      return h.Inverse;
    }

    /// <summary>Return addon entries, for non-addon entities the enumeration is empty.</summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>Deep hash, ignores own id.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Reference attributes are hashed through AddDeepHash with Database, which follows the
      // referenced entities, so the result does not depend on this entity's own id.
      var h = new Obtevia.Crc32();
      h.AddDeepHash(Database, Name, addOns);
      h.AddDeepHash(Database, Description, addOns);
      h.AddDeepHash(Database, ObjectType, addOns);
      h.AddDeepHash(Database, TaskId, addOns);
      h.AddDeepHash(Database, Status, addOns);
      h.AddDeepHash(Database, WorkMethod, addOns);
      // IsMilestone and Priority hold no references and are added as plain values.
      h.Add(IsMilestone);
      h.Add(Priority);
      h.AddDeepHash(Database, ActionID, addOns);
      // The add-on list is looked up under this entity's id and is null when addOns is null or has
      // no entry. This lookup is the only use of the entity's own id in the hash.
      var theseAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> z1)) ? z1 : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
      return h.Inverse;
    }

    /// <summary>Deep equality, ignores own ids, tests if item is comparable by its type.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Returns false for null or for any other type, because the as-cast yields null in both
      // cases.
      var a = item as IfcOrderAction;
      if (a == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, TaskId, thisAddOns, a.Database, a.TaskId, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, a.Database, a.Status, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, WorkMethod, thisAddOns, a.Database, a.WorkMethod, itemAddOns)) return false;
      // The same attributes are checked as in DeepHash, with plain != for the two value
      // attributes, so deep-equal entities also hash equally.
      if (IsMilestone != a.IsMilestone) return false;
      if (Priority != a.Priority) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ActionID, thisAddOns, a.Database, a.ActionID, itemAddOns)) return false;
      // Each side's add-ons are looked up in its own dictionary under its own id, because the two
      // entities may come from different databases with different ids.
      var theseAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> z1)) ? z1 : null;
      var itemsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> z2)) ? z2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, a.Database, itemsAddOns, itemAddOns, true);
    }
  } // IfcOrderAction

} // namespace NotIfc.Ifc2x3
