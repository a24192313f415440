/*
 * Represents an Ifc2x3 work schedule entity inside an IfcDatabase and handles its import from a
 * STEP line, export back to one, copying into another database, and comparison. The public
 * constructor computes a CRC32 content hash over every attribute except GlobalId and OwnerHistory.
 * It hands that hash through the private constructor to the IfcWorkControl base and then registers
 * the entity with AddToDatabase. Spawn and the import method both build through that constructor.
 * Comparison works at three depths: SameData checks identity plus content, SameContent checks
 * content, and DeepHash/DeepEquals resolve references in the database and include add-on lists
 * keyed by this entity's IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// A work schedule is a set of planned activities for scheduling the construction project and its milestones.
    /// </summary>
    public sealed class IfcWorkSchedule : IfcWorkControl
    {
        public override IfcClassId ClassId() => IfcClassId.IfcWorkSchedule;

        /// <summary>
        /// Hashes the content before chaining, because the base constructor takes the hash.
        /// AddToDatabase runs in the body, after all chained constructors have set the fields, so
        /// every entity built this way is registered in its database.
        /// </summary>
        public IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15, ComputeContentHash(name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15)) { AddToDatabase(); }
        /// <summary>
        /// Takes an already computed hash and does not register the entity. It is reached only
        /// through the public constructor above.
        /// </summary>
        IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15, contentHash) { }

        /// <summary>
        /// Creates a brand-new schedule in db. The caller supplies the attributes, but not the id.
        /// </summary>
        public static IfcWorkSchedule Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15)
        {
            var old_id = db.GetIfcIdForGuid(globalId_1);
            // A non-null id for the guid means the guid is already taken. Throwing here keeps each
            // guid to one entity per database.
            if (old_id != null) { throw new Exception("IfcWorkSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one above the current maximum: if MaxIfcId() returns 41, the schedule
            // gets 42. The public constructor then adds it to db.
            return new IfcWorkSchedule(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15);
        }

        /// <summary>
        /// Parses the split attribute strings of one STEP instance. data[0] is never read because
        /// the global id arrives already parsed as globalId_1, so attribute n comes from data[n].
        /// Returns parsed=false if any attribute failed, but still builds, registers and returns
        /// the entity, with null entries in the failed slots.
        /// </summary>
        public static (bool parsed, IfcBase value) TryWorkScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string data_string;
            bool parsed = true;
            // An index past the end of data is read as "$", the STEP unset token, so a short
            // attribute list goes through the parsers instead of throwing on the index.
            data_string = 1 < data.Count ? data[1] : "$";
            // On failure the method warns, marks the parse as failed, stores a null entry and
            // moves on. Each attribute gets this treatment, so one bad value does not stop the
            // rest from being read.
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> ownerHistory_2))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> name_3))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> description_4))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> objectType_5))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> identifier_6))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); identifier_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 6 < data.Count ? data[6] : "$";
            // CreationDate is a SELECT attribute and goes through TrySelectFromIfcString, which
            // also receives the database. StartTime and FinishTime below use the same call.
            if (!ImportIO.TrySelectFromIfcString(data_string, database, out Entry<IfcId> creationDate_7))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {data_string}"); creationDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 7 < data.Count ? data[7] : "$";
            // A failed Creators set falls back to ImportIO.EmptyIfcIdCollection as its value, with
            // Data marked Null.
            if (!ImportIO.TryFromIfcString(data_string, out Entry<ReadOnlyCollection<IfcId>> creators_8))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data_string}"); creators_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            data_string = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> purpose_9))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); purpose_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 9 < data.Count ? data[9] : "$";
            // A failed double gets 0 as its value, but Data is Null. That flag, not the 0, is what
            // marks the attribute as unset.
            if (!ImportIO.TryFromIfcString(data_string, out Entry<double> duration_10))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<double> from {data_string}"); duration_10 = new Entry<double>(DataEntry.Null, 0d); }
            data_string = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<double> totalFloat_11))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<double> from {data_string}"); totalFloat_11 = new Entry<double>(DataEntry.Null, 0d); }
            data_string = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TrySelectFromIfcString(data_string, database, out Entry<IfcId> startTime_12))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {data_string}"); startTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TrySelectFromIfcString(data_string, database, out Entry<IfcId> finishTime_13))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {data_string}"); finishTime_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 13 < data.Count ? data[13] : "$";
            // A failed enum gets IfcWorkControlTypeEnum.NULL as its value, with Data marked Null.
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcWorkControlTypeEnum> workControlType_14))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcWorkControlTypeEnum> from {data_string}"); workControlType_14 = new Entry<IfcWorkControlTypeEnum>(DataEntry.Null, IfcWorkControlTypeEnum.NULL); }
            data_string = 14 < data.Count ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> userDefinedControlType_15))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcWorkSchedule {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); userDefinedControlType_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // Builds through the public constructor, so the entity joins the database even when
            // parsed is false.
            return (parsed, new IfcWorkSchedule(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15));
        }

        /// <summary>
        /// Writes the STEP instance line with attributes in the same order the import reads them.
        /// GlobalId, OwnerHistory, Creators, Duration, TotalFloat and WorkControlType are written
        /// directly; the remaining attributes go through SelectToIfcString with the database.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCWORKSCHEDULE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{Identifier.SelectToIfcString(Database)},{CreationDate.SelectToIfcString(Database)},{Creators.ToIfcString()},{Purpose.SelectToIfcString(Database)},{Duration.ToIfcString()},{TotalFloat.ToIfcString()},{StartTime.SelectToIfcString(Database)},{FinishTime.SelectToIfcString(Database)},{WorkControlType.ToIfcString()},{UserDefinedControlType.SelectToIfcString(Database)});";

        /// <summary>
        /// Reports no references beyond those the base class returns.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Rebuilds this schedule in other, translating its own id and every id-carrying attribute
        /// through map. GlobalId is kept as is. Duration, TotalFloat and WorkControlType hold no
        /// ids and are passed through unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identifier_6 = Identifier.IfcIdCopy(map);
            var creationDate_7 = CreationDate.IfcIdCopy(map);
            var creators_8 = Creators.IfcIdCopy(map);
            var purpose_9 = Purpose.IfcIdCopy(map);
            var startTime_12 = StartTime.IfcIdCopy(map);
            var finishTime_13 = FinishTime.IfcIdCopy(map);
            var userDefinedControlType_15 = UserDefinedControlType.IfcIdCopy(map);
            // The public constructor registers the copy in other. Nothing is returned, so callers
            // find the copy through the database.
            new IfcWorkSchedule(other, new_id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, Duration, TotalFloat, startTime_12, finishTime_13, WorkControlType, userDefinedControlType_15);
        }

        /// <summary>
        /// Identity-level equality: GlobalId and OwnerHistory must match, and then everything
        /// SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcWorkSchedule o)) return false;
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, which is the same set that
        /// ComputeContentHash covers.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcWorkSchedule o)) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ObjectType != o.ObjectType) return false;
            if (Identifier != o.Identifier) return false;
            if (CreationDate != o.CreationDate) return false;
            // Creators is compared with ContentEqualsExpressSet rather than !=, matching the
            // AddExpressSet call in the content hash.
            if (!Creators.ContentEqualsExpressSet(o.Creators)) return false;
            if (Purpose != o.Purpose) return false;
            if (Duration != o.Duration) return false;
            if (TotalFloat != o.TotalFloat) return false;
            if (StartTime != o.StartTime) return false;
            if (FinishTime != o.FinishTime) return false;
            if (WorkControlType != o.WorkControlType) return false;
            if (UserDefinedControlType != o.UserDefinedControlType) return false;
            return true;
        }
        /// <summary>
        /// Feeds the content attributes into a CRC32 in declaration order and returns r.Inverse.
        /// GlobalId and OwnerHistory are left out, so two schedules that differ only in those two
        /// attributes get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15)
        {
            var r = new Crc32();
            r.Add(name_3);
            r.Add(description_4);
            r.Add(objectType_5);
            r.Add(identifier_6);
            r.Add(creationDate_7);
            r.AddExpressSet(creators_8);
            r.Add(purpose_9);
            r.Add(duration_10);
            r.Add(totalFloat_11);
            r.Add(startTime_12);
            r.Add(finishTime_13);
            // The enum contributes its Data flag byte, and its value byte only when Data is Value.
            // An unset enum therefore hashes the same whatever placeholder value it carries.
            r.Add((byte)workControlType_14.Data);
            if (workControlType_14.Data == DataEntry.Value) { r.Add((byte)workControlType_14.Value); }
            r.Add(userDefinedControlType_15);
            return r.Inverse;
        }

        /// <summary>
        /// This entity is never an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// For each reference attribute, passes Database and addOns to AddDeepHash instead of
        /// hashing the raw id. The two doubles and the enum are added as plain values, the enum in
        /// the same flag-then-value form as the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var r = new Crc32();
            r.AddDeepHash(Database, Name, addOns);
            r.AddDeepHash(Database, Description, addOns);
            r.AddDeepHash(Database, ObjectType, addOns);
            r.AddDeepHash(Database, Identifier, addOns);
            r.AddDeepHash(Database, CreationDate, addOns);
            r.AddDeepHashExpressSet(Database, Creators, addOns);
            r.AddDeepHash(Database, Purpose, addOns);
            r.Add(Duration);
            r.Add(TotalFloat);
            r.AddDeepHash(Database, StartTime, addOns);
            r.AddDeepHash(Database, FinishTime, addOns);
            r.Add((byte)WorkControlType.Data);
            if (WorkControlType.Data == DataEntry.Value) { r.Add((byte)WorkControlType.Value); }
            r.AddDeepHash(Database, UserDefinedControlType, addOns);
            // Add-ons are looked up by this entity's IfcId. A null dictionary and a missing key
            // both yield null, and that null is passed on to DeepHashExpressSet.
            var ao__ = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao___) ? ao___ : null;
            r.Add(Database.DeepHashExpressSet(ao__, addOns, true));
            return r.Inverse;
        }

        /// <summary>
        /// Compares attributes in the same order as DeepHash, each side resolving its references in
        /// its own database with its own add-on map. The doubles and the enum are compared
        /// directly. The method ends by comparing the two entities' add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcWorkSchedule o)) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(Identifier, thisAddOns, o.Database, o.Identifier, itemAddOns)) return false;
            if (!Database.DeepEquals(CreationDate, thisAddOns, o.Database, o.CreationDate, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(Creators, thisAddOns, o.Database, o.Creators, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Purpose, thisAddOns, o.Database, o.Purpose, itemAddOns)) return false;
            if (Duration != o.Duration) return false;
            if (TotalFloat != o.TotalFloat) return false;
            if (!Database.DeepEquals(StartTime, thisAddOns, o.Database, o.StartTime, itemAddOns)) return false;
            if (!Database.DeepEquals(FinishTime, thisAddOns, o.Database, o.FinishTime, itemAddOns)) return false;
            if (WorkControlType != o.WorkControlType) return false;
            if (!Database.DeepEquals(UserDefinedControlType, thisAddOns, o.Database, o.UserDefinedControlType, itemAddOns)) return false;
            // Each side's add-on list is looked up under that side's own IfcId in its own
            // dictionary, so the two entities may have different ids.
            var ao_1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ao_1_) ? ao_1_ : null;
            var ao_2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ao_2_) ? ao_2_ : null;
            return Database.DeepEqualsExpressSet(ao_1, thisAddOns, o.Database, ao_2, itemAddOns, true);
        }

    }
}
