/*
 * Models a task record in an in-memory IFC database and carries it through creation, import,
 * export, copying and comparison. Records come from Spawn, which takes the next free id, or from
 * TryTaskFromIfcString, which parses attribute strings. Both end in the public constructor, which
 * hashes the content, lets the protected constructor set the fields and then registers the record.
 * ToString writes the attributes back out in parse order, and AddCopyTo rebuilds the task in
 * another database through an id map. Comparison comes in three depths: SameContent, SameData
 * (which adds the global id and owner history), and DeepHash with DeepEquals, which follow
 * referenced records and add-ons across databases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// A task: a process identified by a task id, with an optional status, work method and
    /// priority and a milestone flag. IfcTask and IfcOrderAction extend it.
    /// </summary>
    public class IfcTask : IfcProcess
    {
        /// <summary>
        /// TaskId, Status and WorkMethod refer to other records by id: ReferencedIfcIds reports
        /// them, AddCopyTo remaps them and ToString writes them through SelectToIfcString against
        /// the database.
        /// </summary>
        public readonly Entry<IfcId> TaskId;
        public readonly Entry<IfcId> Status;
        public readonly Entry<IfcId> WorkMethod;
        /// <summary>
        /// IsMilestone and Priority are plain values, not references: ReferencedIfcIds skips them,
        /// AddCopyTo passes them unchanged, and the deep comparisons use them directly.
        /// </summary>
        public readonly Entry<bool> IsMilestone;
        public readonly Entry<int> Priority;

        public override IfcClassId ClassId() { return IfcClassId.IfcTask; }
        /// <summary>
        /// The eight content attributes are hashed before chaining, because the base constructor
        /// takes the hash as an argument and no field exists yet. GlobalId and OwnerHistory are not
        /// hashed, so two tasks that differ only there get the same content hash.
        /// </summary>
        public IfcTask(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10, ComputeContentHash(name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10))
        {
            // Registration comes only after the protected constructor has set every field, so the
            // record is complete when the database receives it; Spawn, parsing and AddCopyTo all
            // build through this constructor and so all register.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register, so the public constructor can compute
        /// the hash before the base constructor runs. Subtypes pass their own hash through here.
        /// </summary>
        protected IfcTask(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            // These fields are set after the base constructor has already taken contentHash; when
            // the public constructor is the caller, that hash was computed from these same
            // arguments, so the two agree.
            TaskId = taskId_6;
            Status = status_7;
            WorkMethod = workMethod_8;
            IsMilestone = isMilestone_9;
            Priority = priority_10;
        }

        /// <summary>
        /// Builds a brand-new task rather than reading one; globalId_1 must not yet be known to db.
        /// </summary>
        public static IfcTask Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10)
        {
            // A duplicate global id throws before any id is taken, so it never reaches the
            // constructor.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcTask.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above MaxIfcId(): with 41 as the current maximum, the task becomes
            // #42.
            return new IfcTask(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10);
        }

        /// <summary>
        /// Parses attribute strings where data[0] is the global id, already decoded by the caller,
        /// and data[1..9] hold the remaining attributes in file order.
        /// </summary>
        public static (bool parseSucceeded, IfcBase newItem) TryTaskFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // The flag starts true and can only turn false. A failed attribute logs an error and
            // gets a fallback, so parsing still runs through all nine attributes and a task is
            // built even from bad input.
            bool parseSucceeded = true;
            string s;
            // An index past the end is read as "$", the format's unset marker. A record with Count
            // 6 therefore parses Status, WorkMethod, IsMilestone and Priority from "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback is a Null entry holding IfcId.Null; every id-valued attribute below
                // uses the same pattern.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> taskId_6))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                taskId_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> status_7))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                status_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> workMethod_8))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                workMethod_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> isMilestone_9))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                // The boolean fallback is a Null entry with false as its placeholder value.
                isMilestone_9 = new Entry<bool>(DataEntry.Null, false);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<int> priority_10))
            {
                parseSucceeded = false;
                Messages.Handle(Messages.Type.Error, "IfcTask " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + s);
                // The integer fallback is a Null entry with 0 as its placeholder value.
                priority_10 = new Entry<int>(DataEntry.Null, 0);
            }
            // The public constructor registers the task whether or not parsing succeeded, so
            // callers must check parseSucceeded to tell a clean record from one built with
            // fallbacks.
            return (parseSucceeded, new IfcTask(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, isMilestone_9, priority_10));
        }

        /// <summary>
        /// Writes the attributes in the same order that TryTaskFromIfcString reads them, so a
        /// written record parses back to the same attributes.
        /// </summary>
        public override string ToString()
                       => ImportIO.ToIfcString(IfcId) + "= IFCTASK("
                        + global::ImportIO.ToIfcString(GlobalId) + ","
                        + ImportIO.ToIfcString(OwnerHistory) + ","
                        + ImportIO.SelectToIfcString(Name, Database) + ","
                        + ImportIO.SelectToIfcString(Description, Database) + ","
                        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                        + ImportIO.SelectToIfcString(TaskId, Database) + ","
                        + ImportIO.SelectToIfcString(Status, Database) + ","
                        + ImportIO.SelectToIfcString(WorkMethod, Database) + ","
                        + ImportIO.ToIfcString(IsMilestone) + ","
                        + ImportIO.ToIfcString(Priority) + ");";

        /// <summary>
        /// The base class's references come first, then TaskId, Status and WorkMethod, each only
        /// when its entry holds a value and that id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds()) yield return item;
            if (TaskId.Data == DataEntry.Value && !TaskId.Value.IsNull) yield return TaskId.Value;
            if (Status.Data == DataEntry.Value && !Status.Value.IsNull) yield return Status.Value;
            if (WorkMethod.Data == DataEntry.Value && !WorkMethod.Value.IsNull) yield return WorkMethod.Value;
        }

        /// <summary>
        /// Rebuilds this task in other. This record's id and every id-valued attribute go through
        /// IfcIdCopy with map, while GlobalId, IsMilestone and Priority are passed as they are.
        /// Nothing is returned; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> taskId_6 = TaskId.IfcIdCopy(map);
            Entry<IfcId> status_7 = Status.IfcIdCopy(map);
            Entry<IfcId> workMethod_8 = WorkMethod.IfcIdCopy(map);
            new IfcTask(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, taskId_6, status_7, workMethod_8, IsMilestone, Priority);
        }

        /// <summary>
        /// Stricter than SameContent: the global id and owner history must match before the content
        /// attributes are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcTask converted)) return false;
            if (GlobalId != converted.GlobalId) return false;
            if (OwnerHistory != converted.OwnerHistory) return false;
            return SameContent(converted);
        }

        /// <summary>
        /// Checks exactly the eight attributes that ComputeContentHash feeds. A new content
        /// attribute must therefore be added here, to the hash, and to DeepHash and DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcTask converted)) return false;
            // Subtypes (IfcMove, IfcOrderAction) carry more attributes, so only a plain task matches.
            if (converted.ClassId() != IfcClassId.IfcTask) return false;
            if (Name != converted.Name) return false;
            if (Description != converted.Description) return false;
            if (ObjectType != converted.ObjectType) return false;
            if (TaskId != converted.TaskId) return false;
            if (Status != converted.Status) return false;
            if (WorkMethod != converted.WorkMethod) return false;
            if (IsMilestone != converted.IsMilestone) return false;
            if (Priority != converted.Priority) return false;
            return true;
        }

        /// <summary>
        /// The method is static because the public constructor calls it inside its this(...) chain,
        /// before any instance field exists. The values go into a fresh Crc32 in constructor order,
        /// and its Inverse is returned.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> taskId_6, Entry<IfcId> status_7, Entry<IfcId> workMethod_8, Entry<bool> isMilestone_9, Entry<int> priority_10)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(taskId_6);
            hash.Add(status_7);
            hash.Add(workMethod_8);
            hash.Add(isMilestone_9);
            hash.Add(priority_10);
            return hash.Inverse;
        }

        /// <summary>
        /// Reports no ids. DeepHash and DeepEquals still look up add-ons filed under this task's
        /// own IfcId.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes content by following references. Each id-valued attribute goes through
        /// ImportDeepComparison.AddDeepHash with Database and addOns, the two plain values are
        /// added directly, and this task's add-on list is folded in last. As in the content hash,
        /// GlobalId and OwnerHistory are left out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, TaskId, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Status, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, WorkMethod, addOns);
            hash.Add(IsMilestone);
            hash.Add(Priority);
            // l0 is null when addOns is null or has no entry for this IfcId; the set hash is added
            // in both cases, so a task with no add-ons still contributes a value.
            List<IfcId> l0 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, l0, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent across two databases. Id-valued attributes are compared
        /// through Database.DeepEquals against the other task's database, and plain values
        /// directly. The attribute order is the same as in DeepHash, so keep the two matched when
        /// either changes.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcTask convertedItem)) return false;
            // As in SameContent, the other item must be exactly an IfcTask.
            if (convertedItem.ClassId() != IfcClassId.IfcTask) return false;
            if (!Database.DeepEquals(Name, thisAddOns, convertedItem.Database, convertedItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, convertedItem.Database, convertedItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, convertedItem.Database, convertedItem.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(TaskId, thisAddOns, convertedItem.Database, convertedItem.TaskId, itemAddOns)) return false;
            if (!Database.DeepEquals(Status, thisAddOns, convertedItem.Database, convertedItem.Status, itemAddOns)) return false;
            if (!Database.DeepEquals(WorkMethod, thisAddOns, convertedItem.Database, convertedItem.WorkMethod, itemAddOns)) return false;
            if (IsMilestone != convertedItem.IsMilestone) return false;
            if (Priority != convertedItem.Priority) return false;
            // Each side's add-on list is looked up under its own IfcId in its own dictionary,
            // because the two tasks can carry different ids, for example #12 in one database and
            // #305 in the other. A missing dictionary or entry gives null.
            List<IfcId> l0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
            List<IfcId> l2 = itemAddOns != null && itemAddOns.TryGetValue(convertedItem.IfcId, out List<IfcId> l3) ? l3 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, l0, thisAddOns, convertedItem.Database, l2, itemAddOns, true);
        }
    }
}
