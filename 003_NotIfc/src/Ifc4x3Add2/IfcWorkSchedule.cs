/*
 * Represents one work-schedule entity in an IfcDatabase: the attributes it shares with
 * IfcWorkControl plus its own PredefinedType. New instances come from three places: Spawn for a
 * fresh entity with the next free id, TryWorkScheduleFromIfcString for a record read from a file,
 * and AddCopyTo for copying into another database. All three go through the public constructor,
 * which computes a content hash and then calls AddToDatabase. ToString writes the entity back as a
 * STEP instance line, with attributes in the same order the parser reads them. Comparison has
 * levels: SameData, then SameContent and the content hash, then DeepHash and DeepEquals, which
 * follow references through the database and its add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#nullable enable
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed subclass of IfcWorkControl; GlobalId, OwnerHistory, Name and the other inherited
    /// attributes used below are declared there, and this class adds only PredefinedType.
    /// </summary>
    public sealed class IfcWorkSchedule : IfcWorkControl
    {
        /// <summary>
        /// The only attribute this class adds, read-only after construction; like the other Entry
        /// fields it carries a DataEntry state beside its value, and the hash code reads the value
        /// only when that state is Value.
        /// </summary>
        public readonly Entry<IfcWorkScheduleTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcWorkSchedule;
        /// <summary>
        /// The content hash leaves out globalId and ownerHistory, as SameContent does, so two
        /// schedules that differ only in those two fields get the same hash. AddToDatabase runs in
        /// the body, after the chained constructor has set PredefinedType, so the object is fully
        /// initialised when it is added.
        /// </summary>
        public IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash so that ComputeContentHash can be evaluated inside the
        /// constructor chain; this constructor does not call AddToDatabase itself.
        /// </summary>
        IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, contentHash)
        {
            PredefinedType = predefinedType_14;
        }
        /// <summary>
        /// Creates a brand new schedule in db; for example, if the largest id in db is 41, the new
        /// entity gets id 42.
        /// </summary>
        public static IfcWorkSchedule Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14)
        {
            // A GUID may appear only once per database, so a duplicate is rejected with an
            // exception before any id is taken.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcWorkSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcWorkSchedule(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14);
        }
        /// <summary>
        /// data holds the attribute strings of one record; index 0 is the global id, which the
        /// caller has already parsed into globalId_1, so reading starts at index 1. A field that
        /// fails to parse logs a warning, falls back to a Null entry and clears success, but
        /// parsing carries on. An entity is therefore built and returned even when the result flag
        /// is false.
        /// </summary>
        public static (bool, IfcBase) TryWorkScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // Fields past the end of data are read as "$", the STEP marker for an unset value; a
            // record with only 10 items, for example, has indices 10 to 13 read as "$".
            string s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(s, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   5 < data.Count ? data[5] : "$";
            Entry<IfcId> identification_6;
            if (!ImportIO.TryFromIfcString(s, out identification_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   6 < data.Count ? data[6] : "$";
            Entry<IfcId> creationDate_7;
            if (!ImportIO.TryFromIfcString(s, out creationDate_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                creationDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   7 < data.Count ? data[7] : "$";
            Entry<ReadOnlyCollection<IfcId>> creators_8;
            if (!ImportIO.TryFromIfcString(s, out creators_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Unlike the single-reference fields, the fallback for the creators list is an
                // empty collection rather than IfcId.Null, so later set operations never meet a
                // missing list.
                creators_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s =   8 < data.Count ? data[8] : "$";
            Entry<IfcId> purpose_9;
            if (!ImportIO.TryFromIfcString(s, out purpose_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                purpose_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   9 < data.Count ? data[9] : "$";
            Entry<IfcId> duration_10;
            if (!ImportIO.TryFromIfcString(s, out duration_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                duration_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   10 < data.Count ? data[10] : "$";
            Entry<IfcId> totalFloat_11;
            if (!ImportIO.TryFromIfcString(s, out totalFloat_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                totalFloat_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   11 < data.Count ? data[11] : "$";
            Entry<IfcId> startTime_12;
            if (!ImportIO.TryFromIfcString(s, out startTime_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                startTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   12 < data.Count ? data[12] : "$";
            Entry<IfcId> finishTime_13;
            if (!ImportIO.TryFromIfcString(s, out finishTime_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                finishTime_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s =   13 < data.Count ? data[13] : "$";
            Entry<IfcWorkScheduleTypeEnum> predefinedType_14;
            if (!ImportIO.TryFromIfcString(s, out predefinedType_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcWorkScheduleTypeEnum> from " + s);
                // The enum fallback is IfcWorkScheduleTypeEnum.NULL with a Null state, so ToString
                // and the hashes see an unset value.
                predefinedType_14 = new Entry<IfcWorkScheduleTypeEnum>(DataEntry.Null, IfcWorkScheduleTypeEnum.NULL);
            }
            // Built through the public constructor, so the entity is added to the database
            // whichever value success has.
            return (success, new IfcWorkSchedule(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14));
        }
        /// <summary>
        /// Emits the attributes in the same order that TryWorkScheduleFromIfcString reads indices 1
        /// to 13, so a written line parses back into the same fields. The reference fields are
        /// written with SelectToIfcString against Database, while GlobalId, OwnerHistory, Creators
        /// and PredefinedType use their own ToIfcString.
        /// </summary>
        public sealed override string ToString()
            => IfcId.ToIfcString() + "= IFCWORKSCHEDULE(" +
               GlobalId.ToIfcString() + "," +
               OwnerHistory.ToIfcString() + "," +
               Name.SelectToIfcString(Database) + "," +
               Description.SelectToIfcString(Database) + "," +
               ObjectType.SelectToIfcString(Database) + "," +
               Identification.SelectToIfcString(Database) + "," +
               CreationDate.SelectToIfcString(Database) + "," +
               Creators.ToIfcString() + "," +
               Purpose.SelectToIfcString(Database) + "," +
               Duration.SelectToIfcString(Database) + "," +
               TotalFloat.SelectToIfcString(Database) + "," +
               StartTime.SelectToIfcString(Database) + "," +
               FinishTime.SelectToIfcString(Database) + "," +
               PredefinedType.ToIfcString() + ");";
        /// <summary>
        /// Adds no references of its own: the only extra attribute is an enum, so the inherited
        /// references are all there is.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        /// <summary>
        /// map translates ids of this database to ids in other. The entity's own id and every
        /// reference, the creators list included, are mapped through it. GlobalId and
        /// PredefinedType hold no ids and are passed on unchanged. Building through the public
        /// constructor recomputes the content hash from the mapped ids and adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copiedId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identification_6 = Identification.IfcIdCopy(map);
            var creationDate_7 = CreationDate.IfcIdCopy(map);
            var creators_8 = Creators.IfcIdCopy(map);
            var purpose_9 = Purpose.IfcIdCopy(map);
            var duration_10 = Duration.IfcIdCopy(map);
            var totalFloat_11 = TotalFloat.IfcIdCopy(map);
            var startTime_12 = StartTime.IfcIdCopy(map);
            var finishTime_13 = FinishTime.IfcIdCopy(map);
            new IfcWorkSchedule(other, copiedId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, PredefinedType);
        }
        /// <summary>
        /// The strictest check: identity (GlobalId) and OwnerHistory must match first, and only
        /// then are the remaining attributes compared. A null item or one of another type gives
        /// false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is IfcWorkSchedule a)
            {
                if (GlobalId != a.GlobalId || OwnerHistory != a.OwnerHistory)
                {
                    return false;
                }
                return SameContent(a);
            }
            return false;
        }
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, the same set
        /// ComputeContentHash covers. Creators goes through ContentEqualsExpressSet rather than ==,
        /// in step with the AddExpressSet call used for the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            if (item is IfcWorkSchedule a)
            {
                return Name == a.Name
                    && Description == a.Description
                    && ObjectType == a.ObjectType
                    && Identification == a.Identification
                    && CreationDate == a.CreationDate
                    && Creators.ContentEqualsExpressSet(a.Creators)
                    && Purpose == a.Purpose
                    && Duration == a.Duration
                    && TotalFloat == a.TotalFloat
                    && StartTime == a.StartTime
                    && FinishTime == a.FinishTime
                    && PredefinedType == a.PredefinedType;
            }
            return false;
        }
        /// <summary>
        /// Builds a CRC32 over the content attributes in a fixed order, then returns crc.Inverse.
        /// Any change to SameContent has to be mirrored here, or equal entities could end up with
        /// different hashes.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, identification_6);
            ImportIO.Add(crc, creationDate_7);
            ImportExtensions.AddExpressSet(crc, creators_8);
            ImportIO.Add(crc, purpose_9);
            ImportIO.Add(crc, duration_10);
            ImportIO.Add(crc, totalFloat_11);
            ImportIO.Add(crc, startTime_12);
            ImportIO.Add(crc, finishTime_13);
            // The state byte is always added, but the enum value only when the state is Value. A
            // Value entry therefore adds two bytes, while a Null entry adds one, whatever value it
            // happens to hold.
            crc.Add((byte)predefinedType_14.Data);
            if (predefinedType_14.Data == DataEntry.Value)
            {
                crc.Add((byte)    predefinedType_14.Value);
            }
            return crc.Inverse;
        }
        /// <summary>
        /// This entity is not an add-on to any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike the content hash, each reference is hashed through AddDeepHash against Database
        /// instead of by its raw id, so equivalent schedules in different databases, or under
        /// different ids, can hash the same. GlobalId and OwnerHistory are left out here too. The
        /// steps run in the same order as DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, CreationDate, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Creators, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Purpose, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Duration, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, TotalFloat, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, StartTime, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, FinishTime, addOns);
            // PredefinedType is folded in the same way as in ComputeContentHash: the state byte
            // first, then the value byte only when the state is Value.
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            // Any add-on list registered under this entity's id is hashed as a set with
            // callAsAddOn true; when addOns is null or has no entry for this id, null is hashed
            // instead, so the add-on part is always present in the hash.
            if (addOns != null && addOns.TryGetValue(IfcId, out var a))
            {
                crc.Add(Database.DeepHashExpressSet(a, addOns, true));
            }
            else
            {
                crc.Add(Database.DeepHashExpressSet(null, addOns, true));
            }
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the attributes one by one, in DeepHash order, and returns false at the first
        /// mismatch. References are resolved in each side's own database, this one's Database and
        /// itemTyped.Database. The add-on lists of the two entities are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (item is IfcWorkSchedule itemTyped)
            {
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, itemTyped.Database, itemTyped.Identification, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, CreationDate, thisAddOns, itemTyped.Database, itemTyped.CreationDate, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Creators, thisAddOns, itemTyped.Database, itemTyped.Creators, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, itemTyped.Database, itemTyped.Purpose, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Duration, thisAddOns, itemTyped.Database, itemTyped.Duration, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, itemTyped.Database, itemTyped.TotalFloat, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, itemTyped.Database, itemTyped.StartTime, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, FinishTime, thisAddOns, itemTyped.Database, itemTyped.FinishTime, itemAddOns))
                {
                    return false;
                }
                // PredefinedType holds no references, so plain inequality is enough here instead
                // of a deep comparison.
                if (PredefinedType != itemTyped.PredefinedType)
                {
                    return false;
                }
                // Each side's add-on list is looked up in its own dictionary under its own id,
                // because the two entities can live in different databases with different ids.
                List<IfcId>? thisSub, itemSub;
                // A null dictionary and a missing id both give a null list, which then takes part
                // in the set comparison below.
                thisSub = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
                itemSub = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out var itemFound) ? itemFound : null;
                // The two add-on lists are compared as sets with callAsAddOn true, using both
                // add-on maps so that nested add-ons are resolved on their own side.
                return Database.DeepEqualsExpressSet(thisSub, thisAddOns, itemTyped.Database, itemSub, itemAddOns, true);
            }
            return false;
        }
    }
}
