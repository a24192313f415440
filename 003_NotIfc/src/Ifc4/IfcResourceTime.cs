/*
 * Represents one resource-time record of eighteen positional attributes and moves it between text,
 * database storage keyed by a content hash, and other databases. TryResourceTimeFromIfcString
 * reads a record and ToString writes it back, both in the same attribute order. Spawn and
 * SpawnDeepCopyTo reuse a stored record with matching content before they allocate the next free
 * id. Each path in this class that stores an object either goes through the public constructor or
 * calls AddToDatabase itself. ComputeContentHash, DeepHash, SameContent and DeepEquals all walk
 * the attributes in one fixed order, so adding a field means updating each of them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Time scheduling information for a resource in a project
    /// </summary>
    public sealed class IfcResourceTime : IfcSchedulingTime
    {
        #region Attributes
        /// <summary>
        /// Total work required to complete the associated resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDuration */> ScheduleWork;
        /// <summary>
        /// Representation of related work by resource over time.
        /// </summary>
        public readonly Entry<double> ScheduleUsage;
        /// <summary>
        /// Start time for allocation of work for this resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDateTime */> ScheduleStart;
        /// <summary>
        /// Finish time for allocation of work for this resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDateTime */> ScheduleFinish;
        /// <summary>
        /// Profile of work for a schedule.
        /// </summary>
        public readonly Entry<IfcId /* IfcWorkTimeSelect */> ScheduleContour;
        /// <summary>
        /// Delay added from the leveling process during resource allocation.
        /// </summary>
        public readonly Entry<IfcId /* IfcDuration */> LevelingDelay;
        /// <summary>
        /// If work for this resource has been allocated to tasks (having EventTime attributes) that exceed 
        /// the available work, either directly or through aggregation, then this property is set to True; otherwise it is 
        /// set to False.
        /// </summary>
        public readonly Entry<bool> IsOverAllocated;
        /// <summary>
        /// Optional status time for the schedule in which the status of an activity was determined.
        /// </summary>
        public readonly Entry<IfcId /* IfcDateTime */> StatusTime;
        /// <summary>
        /// Actual work taken to complete the associated resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDuration */> ActualWork;
        /// <summary>
        /// Representation of actual work by resource over time.
        /// </summary>
        public readonly Entry<double> ActualUsage;
        /// <summary>
        /// Actual start time that work started for this resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDateTime */> ActualStart;
        /// <summary>
        /// Actual finish time that work finished for this resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDateTime */> ActualFinish;
        /// <summary>
        /// Remaining work required to complete the associated resource.
        /// </summary>
        public readonly Entry<IfcId /* IfcDuration */> RemainingWork;
        /// <summary>
        /// Representation of remaining work by resource over time.
        /// </summary>
        public readonly Entry<double> RemainingUsage;
        /// <summary>
        /// Percentage of completion (from 0 to 1) for this resource. If this is an aggregate task, the Completion is a 
        /// weighted value based upon its occurrences (which themselves may have schedule percentages).
        /// </summary>
        public readonly Entry<double> Completion;
        #endregion

        /// <summary>
        /// Reports the class tag for this type; the value is fixed and does not depend on any
        /// attribute.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcResourceTime;
        }

        #region Constructors

        /// <summary>
        /// Builds and registers an object with a caller-chosen id. It hashes the eighteen
        /// attributes, passes them and the hash to the private constructor, and then calls
        /// AddToDatabase. The import path and AddCopyTo rely on this, so calling it stores the
        /// object as well as creating it. Use Spawn when the id should be chosen automatically and
        /// an equal stored object reused.
        /// </summary>
        public IfcResourceTime(
            IfcDatabase database, 
            IfcId id, 
            Entry<IfcId /* IfcLabel */> name_1, 
            Entry<IfcDataOriginEnum> dataOrigin_2, 
            Entry<IfcId /* IfcLabel */> userDefinedDataOrigin_3,
            Entry<IfcId /* IfcDuration */> scheduleWork_4,
            Entry<double> scheduleUsage_5,
            Entry<IfcId /* IfcDateTime */> scheduleStart_6,
            Entry<IfcId /* IfcDateTime */> scheduleFinish_7,
            Entry<IfcId /* IfcWorkTimeSelect */> scheduleContour_8,
            Entry<IfcId /* IfcDuration */> levelingDelay_9,
            Entry<bool> isOverAllocated_10,
            Entry<IfcId /* IfcDateTime */> statusTime_11,
            Entry<IfcId /* IfcDuration */> actualWork_12,
            Entry<double> actualUsage_13,
            Entry<IfcId /* IfcDateTime */> actualStart_14,
            Entry<IfcId /* IfcDateTime */> actualFinish_15,
            Entry<IfcId /* IfcDuration */> remainingWork_16,
            Entry<double> remainingUsage_17,
            Entry<double> completion_18)
            : this(
                    database, 
                    id,  
                    name_1, 
                    dataOrigin_2, 
                    userDefinedDataOrigin_3,
                    scheduleWork_4,
                    scheduleUsage_5,
                    scheduleStart_6,
                    scheduleFinish_7,
                    scheduleContour_8,
                    levelingDelay_9,
                    isOverAllocated_10,
                    statusTime_11,
                    actualWork_12,
                    actualUsage_13,
                    actualStart_14,
                    actualFinish_15,
                    remainingWork_16,
                    remainingUsage_17,
                    completion_18,
                    ComputeContentHash(
                        name_1,
                        dataOrigin_2,
                        userDefinedDataOrigin_3,
                        scheduleWork_4,
                        scheduleUsage_5,
                        scheduleStart_6,
                        scheduleFinish_7,
                        scheduleContour_8,
                        levelingDelay_9,
                        isOverAllocated_10,
                        statusTime_11,
                        actualWork_12,
                        actualUsage_13,
                        actualStart_14,
                        actualFinish_15,
                        remainingWork_16,
                        remainingUsage_17,
                        completion_18
                    )
                  )
        {
            // Registration runs last, after the chained constructor has filled every field and the
            // content hash, so AddToDatabase only ever sees a fully populated object.
            AddToDatabase();
        }

        /// <summary>
        /// Fills the fields without touching any database and takes the content hash from the
        /// caller. Spawn and SpawnDeepCopyTo use it with a null database and IfcId.Null to build
        /// lookup probes that must not be stored. They also use it with a real id when they
        /// register the result themselves, which spares a second hash computation.
        /// </summary>
        private IfcResourceTime(
            IfcDatabase database,
            IfcId id, 
            Entry<IfcId /* IfcLabel */> name_1, 
            Entry<IfcDataOriginEnum> dataOrigin_2, 
            Entry<IfcId /* IfcLabel */> userDefinedDataOrigin_3,
            Entry<IfcId /* IfcDuration */> scheduleWork_4,
            Entry<double> scheduleUsage_5,
            Entry<IfcId /* IfcDateTime */> scheduleStart_6,
            Entry<IfcId /* IfcDateTime */> scheduleFinish_7,
            Entry<IfcId /* IfcWorkTimeSelect */> scheduleContour_8,
            Entry<IfcId /* IfcDuration */> levelingDelay_9,
            Entry<bool> isOverAllocated_10,
            Entry<IfcId /* IfcDateTime */> statusTime_11,
            Entry<IfcId /* IfcDuration */> actualWork_12,
            Entry<double> actualUsage_13,
            Entry<IfcId /* IfcDateTime */> actualStart_14,
            Entry<IfcId /* IfcDateTime */> actualFinish_15,
            Entry<IfcId /* IfcDuration */> remainingWork_16,
            Entry<double> remainingUsage_17,
            Entry<double> completion_18,
            uint contentHash
            ) 
            : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
            // Only the fifteen attributes of this type are kept here; the name, data origin,
            // user-defined origin, id, database and hash go to the base constructor.
            this.ScheduleWork = scheduleWork_4;
            this.ScheduleUsage = scheduleUsage_5;
            this.ScheduleStart = scheduleStart_6;
            this.ScheduleFinish = scheduleFinish_7;
            this.ScheduleContour = scheduleContour_8;
            this.LevelingDelay = levelingDelay_9;
            this.IsOverAllocated = isOverAllocated_10;
            this.StatusTime = statusTime_11;
            this.ActualWork = actualWork_12;
            this.ActualUsage = actualUsage_13;
            this.ActualStart = actualStart_14;
            this.ActualFinish = actualFinish_15;
            this.RemainingWork = remainingWork_16;
            this.RemainingUsage = remainingUsage_17;
            this.Completion = completion_18;
        }

        /// <summary>
        /// Returns an object in db holding these attributes. It reuses a stored object when the
        /// content lookup finds one and otherwise creates one with a fresh id, so unlike the public
        /// constructor the caller never picks the id.
        /// </summary>
        public static IfcResourceTime Spawn(
            IfcDatabase db,
            Entry<IfcId /* IfcLabel */> name_1, 
            Entry<IfcDataOriginEnum> dataOrigin_2, 
            Entry<IfcId /* IfcLabel */> userDefinedDataOrigin_3,
            Entry<IfcId /* IfcDuration */> scheduleWork_4,
            Entry<double> scheduleUsage_5,
            Entry<IfcId /* IfcDateTime */> scheduleStart_6,
            Entry<IfcId /* IfcDateTime */> scheduleFinish_7,
            Entry<IfcId /* IfcWorkTimeSelect */> scheduleContour_8,
            Entry<IfcId /* IfcDuration */> levelingDelay_9,
            Entry<bool> isOverAllocated_10,
            Entry<IfcId /* IfcDateTime */> statusTime_11,
            Entry<IfcId /* IfcDuration */> actualWork_12,
            Entry<double> actualUsage_13,
            Entry<IfcId /* IfcDateTime */> actualStart_14,
            Entry<IfcId /* IfcDateTime */> actualFinish_15,
            Entry<IfcId /* IfcDuration */> remainingWork_16,
            Entry<double> remainingUsage_17,
            Entry<double> completion_18)
        {
            // The hash is computed once and shared by the lookup probe and, if no match is found,
            // by the stored object.
            var c = ComputeContentHash(
                name_1,
                dataOrigin_2,
                userDefinedDataOrigin_3,
                scheduleWork_4,
                scheduleUsage_5,
                scheduleStart_6,
                scheduleFinish_7,
                scheduleContour_8,
                levelingDelay_9,
                isOverAllocated_10,
                statusTime_11,
                actualWork_12,
                actualUsage_13,
                actualStart_14,
                actualFinish_15,
                remainingWork_16,
                remainingUsage_17,
                completion_18);
            // The probe is built through the private constructor with no database and a null id,
            // so it is never registered; it only carries the attributes and hash for ExistingIfcId
            // to match against.
            var existing = db.ExistingIfcId(
                new IfcResourceTime(
                    null,
                    IfcId.Null,
                    name_1, 
                    dataOrigin_2,
                    userDefinedDataOrigin_3,
                    scheduleWork_4,
                    scheduleUsage_5,
                    scheduleStart_6,
                    scheduleFinish_7,
                    scheduleContour_8,
                    levelingDelay_9,
                    isOverAllocated_10,
                    statusTime_11,
                    actualWork_12,
                    actualUsage_13,
                    actualStart_14,
                    actualFinish_15,
                    remainingWork_16,
                    remainingUsage_17,
                    completion_18,
                    c
                )
            );
            // A null result means nothing in db matched, and the method falls through to create a
            // new object.
            if (existing != null)
            {
                // When several stored objects match, the one with the smallest id wins, so
                // repeated calls return the same object. For matches with ids 12 and 7, Min gives
                // 7, and that object is fetched and cast back to this type.
                return (IfcResourceTime) db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            }
            // The new id is one above the highest id in db: when MaxIfcId() returns 41, the object
            // gets 42.
            var result = new IfcResourceTime(
                db,
                new IfcId(db.MaxIfcId()+1),
                name_1, 
                dataOrigin_2,
                userDefinedDataOrigin_3,
                scheduleWork_4,
                scheduleUsage_5,
                scheduleStart_6,
                scheduleFinish_7,
                scheduleContour_8,
                levelingDelay_9,
                isOverAllocated_10,
                statusTime_11,
                actualWork_12,
                actualUsage_13,
                actualStart_14,
                actualFinish_15,
                remainingWork_16,
                remainingUsage_17,
                completion_18,
                c
            );
            // Registration is explicit here because the private constructor stores nothing.
            result.AddToDatabase();
            return result;
        }


        /// <summary>
        /// Rebuilds an object from the attribute strings of one text record, where data holds the
        /// values by position in the order ToString writes them. A position missing from data is
        /// read as "$", the STEP marker for an unset value, so a list of five strings leaves
        /// positions 5 to 17 unset instead of failing. A value that cannot be parsed is logged as
        /// an error, replaced by an entry tagged Null with a default value, and clears ok. Parsing
        /// then continues, so every bad attribute gets reported. The object is built and stored
        /// through the public constructor even when ok is false.
        /// </summary>
        public static (bool, IfcBase) TryResourceTimeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            // Holds the current attribute text; it is reused for each position and quoted in the
            // error message.
            string v;
            // Starts true and can only turn false; the caller receives it as the first item of the
            // tuple.
            bool ok = true;
            v = data.Count > 0 ? data[0] : "$";
            Entry<IfcId /* IfcLabel */> name_1;
            if (!ImportIO.TryFromIfcString(v, out name_1))
            {
                ok = false;
                // The message names the object id and the raw text, and the type it gives is the
                // storage type Entry<IfcId>, not the attribute's schema type.
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                // The fallback keeps the attribute well formed with a Null tag and IfcId.Null, and
                // ReferencedIfcIds skips such an entry because its tag is not Value.
                name_1 = new Entry<IfcId /* IfcLabel */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 1 ? data[1] : "$";
            Entry<IfcDataOriginEnum> dataOrigin_2;
            if (!ImportIO.TryFromIfcString(v, out dataOrigin_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from {v}");
                // For the enum attribute the fallback is the NULL member under a Null tag.
                dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            v = data.Count > 2 ? data[2] : "$";
            Entry<IfcId /* IfcLabel */> userDefinedDataOrigin_3;
            if (!ImportIO.TryFromIfcString(v, out userDefinedDataOrigin_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                userDefinedDataOrigin_3 = new Entry<IfcId /* IfcLabel */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 3 ? data[3] : "$";
            Entry<IfcId /* IfcDuration */> scheduleWork_4;
            if (!ImportIO.TryFromIfcString(v, out scheduleWork_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                scheduleWork_4 = new Entry<IfcId /* IfcDuration */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 4 ? data[4] : "$";
            Entry<double> scheduleUsage_5;
            if (!ImportIO.TryFromIfcString(v, out scheduleUsage_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {v}");
                // Numeric attributes fall back to 0.0 under a Null tag, so a zero produced by a
                // failed parse can be told apart from a parsed zero by its tag.
                scheduleUsage_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            v = data.Count > 5 ? data[5] : "$";
            Entry<IfcId /* IfcDateTime */> scheduleStart_6;
            if (!ImportIO.TryFromIfcString(v, out scheduleStart_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                scheduleStart_6 = new Entry<IfcId /* IfcDateTime */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 6 ? data[6] : "$";
            Entry<IfcId /* IfcDateTime */> scheduleFinish_7;
            if (!ImportIO.TryFromIfcString(v, out scheduleFinish_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                scheduleFinish_7 = new Entry<IfcId /* IfcDateTime */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 7 ? data[7] : "$";
            Entry<IfcId /* IfcWorkTimeSelect */> scheduleContour_8;
            if (!ImportIO.TryFromIfcString(v, out scheduleContour_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                scheduleContour_8 = new Entry<IfcId /* IfcWorkTimeSelect */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 8 ? data[8] : "$";
            Entry<IfcId /* IfcDuration */> levelingDelay_9;
            if (!ImportIO.TryFromIfcString(v, out levelingDelay_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                levelingDelay_9 = new Entry<IfcId /* IfcDuration */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 9 ? data[9] : "$";
            Entry<bool> isOverAllocated_10;
            if (!ImportIO.TryFromIfcString(v, out isOverAllocated_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {v}");
                // The boolean fallback is false under a Null tag, which its Data tag separates
                // from a parsed false.
                isOverAllocated_10 = new Entry<bool>(DataEntry.Null, false);
            }
            v = data.Count > 10 ? data[10] : "$";
            Entry<IfcId /* IfcDateTime */> statusTime_11;
            if (!ImportIO.TryFromIfcString(v, out statusTime_11))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                statusTime_11 = new Entry<IfcId /* IfcDateTime */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 11 ? data[11] : "$";
            Entry<IfcId /* IfcDuration */> actualWork_12;
            if (!ImportIO.TryFromIfcString(v, out actualWork_12))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                actualWork_12 = new Entry<IfcId /* IfcDuration */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 12 ? data[12] : "$";
            Entry<double> actualUsage_13;
            if (!ImportIO.TryFromIfcString(v, out actualUsage_13))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {v}");
                actualUsage_13 = new Entry<double>(DataEntry.Null, 0.0);
            }
            v = data.Count > 13 ? data[13] : "$";
            Entry<IfcId /* IfcDateTime */> actualStart_14;
            if (!ImportIO.TryFromIfcString(v, out actualStart_14))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                actualStart_14 = new Entry<IfcId /* IfcDateTime */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 14 ? data[14] : "$";
            Entry<IfcId /* IfcDateTime */> actualFinish_15;
            if (!ImportIO.TryFromIfcString(v, out actualFinish_15))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                actualFinish_15 = new Entry<IfcId /* IfcDateTime */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 15 ? data[15] : "$";
            Entry<IfcId /* IfcDuration */> remainingWork_16;
            if (!ImportIO.TryFromIfcString(v, out remainingWork_16))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
                remainingWork_16 = new Entry<IfcId /* IfcDuration */>(DataEntry.Null, IfcId.Null);
            }
            v = data.Count > 16 ? data[16] : "$";
            Entry<double> remainingUsage_17;
            if (!ImportIO.TryFromIfcString(v, out remainingUsage_17))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {v}");
                remainingUsage_17 = new Entry<double>(DataEntry.Null, 0.0);
            }
            v = data.Count > 17 ? data[17] : "$";
            Entry<double> completion_18;
            if (!ImportIO.TryFromIfcString(v, out completion_18))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcResourceTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {v}");
                completion_18 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // The tuple pairs the success flag with the object, which exists and is stored whether
            // or not every attribute parsed.
            return (ok, new IfcResourceTime(
                database, 
                id, 
                name_1,
                dataOrigin_2,
                userDefinedDataOrigin_3,
                scheduleWork_4,
                scheduleUsage_5,
                scheduleStart_6,
                scheduleFinish_7,
                scheduleContour_8,
                levelingDelay_9,
                isOverAllocated_10,
                statusTime_11,
                actualWork_12,
                actualUsage_13,
                actualStart_14,
                actualFinish_15,
                remainingWork_16,
                remainingUsage_17,
                completion_18
                ));
        }
        #endregion

        /// <summary>
        /// Writes the object as one text record: its id, the keyword, then the eighteen attributes
        /// separated by commas in positional order, and a closing ");". Attributes holding ids go
        /// through SelectToIfcString with the owning Database, while the enum, the numbers and the
        /// boolean are written directly. This order must match the indexes read by
        /// TryResourceTimeFromIfcString for a round trip to work.
        /// </summary>
        public override string ToString()
        {
            // Each string.Concat appends the separator after its attribute, and only the last
            // attribute is followed by ");" instead of a comma.
            return ImportIO.ToIfcString(IfcId) + "= IFCRESOURCETIME(" +
                  string.Concat(ImportIO.SelectToIfcString(Name, Database), ",") +
                  string.Concat(ImportIO.ToIfcString(DataOrigin), ",") +
                  string.Concat(ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ScheduleWork, Database), ",") +
                  string.Concat(ImportIO.ToIfcString(ScheduleUsage), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ScheduleStart, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ScheduleFinish, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ScheduleContour, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(LevelingDelay, Database), ",") +
                  string.Concat(ImportIO.ToIfcString(IsOverAllocated), ",") +
                  string.Concat(ImportIO.SelectToIfcString(StatusTime, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ActualWork, Database), ",") +
                  string.Concat(ImportIO.ToIfcString(ActualUsage), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ActualStart, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(ActualFinish, Database), ",") +
                  string.Concat(ImportIO.SelectToIfcString(RemainingWork, Database), ",") +
                  string.Concat(ImportIO.ToIfcString(RemainingUsage), ",") +
                  string.Concat(ImportIO.ToIfcString(Completion), ");");
        }

        #region Interface implementation

        /// <summary>
        /// Yields the ids this object points to: first those from the base class, then each
        /// id-valued attribute of this type whose entry holds a value and whose id is not null. The
        /// numeric and boolean attributes never yield anything.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
            // Both checks are needed: the tag says a value is present, and IsNull drops an entry
            // that carries a Value tag but the null id.
            if (ScheduleWork.Data == DataEntry.Value && !ScheduleWork.Value.IsNull)
                yield return ScheduleWork.Value;
            if (ScheduleStart.Data == DataEntry.Value && !ScheduleStart.Value.IsNull)
                yield return ScheduleStart.Value;
            if (ScheduleFinish.Data == DataEntry.Value && !ScheduleFinish.Value.IsNull)
                yield return ScheduleFinish.Value;
            if (ScheduleContour.Data == DataEntry.Value && !ScheduleContour.Value.IsNull)
                yield return ScheduleContour.Value;
            if (LevelingDelay.Data == DataEntry.Value && !LevelingDelay.Value.IsNull)
                yield return LevelingDelay.Value;
            if (StatusTime.Data == DataEntry.Value && !StatusTime.Value.IsNull)
                yield return StatusTime.Value;
            if (ActualWork.Data == DataEntry.Value && !ActualWork.Value.IsNull)
                yield return ActualWork.Value;
            if (ActualStart.Data == DataEntry.Value && !ActualStart.Value.IsNull)
                yield return ActualStart.Value;
            if (ActualFinish.Data == DataEntry.Value && !ActualFinish.Value.IsNull)
                yield return ActualFinish.Value;
            if (RemainingWork.Data == DataEntry.Value && !RemainingWork.Value.IsNull)
                yield return RemainingWork.Value;
        }

        /// <summary>
        /// Copies this object into other, with every id-valued attribute and the object's own id
        /// rewritten through map. The enum, numeric and boolean attributes are passed unchanged
        /// because they hold no ids.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var userDefinedDataOrigin = UserDefinedDataOrigin.IfcIdCopy(map);
            var scheduleWork = ScheduleWork.IfcIdCopy(map);
            var scheduleStart = ScheduleStart.IfcIdCopy(map);
            var scheduleFinish = ScheduleFinish.IfcIdCopy(map);
            var scheduleContour = ScheduleContour.IfcIdCopy(map);
            var levelingDelay = LevelingDelay.IfcIdCopy(map);
            var statusTime = StatusTime.IfcIdCopy(map);
            var actualWork = ActualWork.IfcIdCopy(map);
            var actualStart = ActualStart.IfcIdCopy(map);
            var actualFinish = ActualFinish.IfcIdCopy(map);
            var remainingWork = RemainingWork.IfcIdCopy(map);
            // Going through the public constructor is what stores the copy in other.
            var newObject = new IfcResourceTime(
                other,
                id, 
                name,
                DataOrigin,
                userDefinedDataOrigin,
                scheduleWork,
                ScheduleUsage,
                scheduleStart,
                scheduleFinish,
                scheduleContour,
                levelingDelay,
                IsOverAllocated,
                statusTime,
                actualWork,
                ActualUsage,
                actualStart,
                actualFinish,
                remainingWork,
                RemainingUsage,
                Completion
            );
        }

        /// <summary>
        /// Copies this object into target as part of a deep copy and records in map which target id
        /// stands for this object's id. Referenced objects are spawned into target first, so the
        /// new attributes point at target ids. An existing target object that is deeply equal is
        /// then reused before a new one is created. Add-ons listed for this object in thisAddOns
        /// are spawned only when a new object is created, and they are hooked onto its id.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been handled, and returning here keeps map.Add below from
            // meeting the same key, since Dictionary.Add throws on a duplicate key.
            if (map.ContainsKey(IfcId))
                return;
            // Each call may add entries to map and objects to target for the referenced object.
            // These calls run before the hash and the lookup because both need the target-side
            // ids.
            var spawnedName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedUserDefinedDataOrigin = UserDefinedDataOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedScheduleWork = ScheduleWork.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedScheduleStart = ScheduleStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedScheduleFinish = ScheduleFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedScheduleContour = ScheduleContour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedLevelingDelay = LevelingDelay.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedStatusTime = StatusTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedActualWork = ActualWork.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedActualStart = ActualStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedActualFinish = ActualFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var spawnedRemainingWork = RemainingWork.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The hash is built from the spawned ids, so it is comparable with objects stored in
            // target, not with the source.
            var c = ComputeContentHash(
                spawnedName,
                DataOrigin,
                spawnedUserDefinedDataOrigin,
                spawnedScheduleWork,
                ScheduleUsage,
                spawnedScheduleStart,
                spawnedScheduleFinish,
                spawnedScheduleContour,
                spawnedLevelingDelay,
                IsOverAllocated,
                spawnedStatusTime,
                spawnedActualWork,
                ActualUsage,
                spawnedActualStart,
                spawnedActualFinish,
                spawnedRemainingWork,
                RemainingUsage,
                Completion
            );
            // The probe has no database and is not stored; it only carries the target-side
            // attributes and hash into ExistingIfcId.
            var existing = target.ExistingIfcId(
                new IfcResourceTime(
                    null,
                    IfcId.Null,
                    spawnedName,
                    DataOrigin,
                    spawnedUserDefinedDataOrigin,
                    spawnedScheduleWork,
                    ScheduleUsage,
                    spawnedScheduleStart,
                    spawnedScheduleFinish,
                    spawnedScheduleContour,
                    spawnedLevelingDelay,
                    IsOverAllocated,
                    spawnedStatusTime,
                    spawnedActualWork,
                    ActualUsage,
                    spawnedActualStart,
                    spawnedActualFinish,
                    spawnedRemainingWork,
                    RemainingUsage,
                    Completion,
                    c
                )
            );
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the lowest id that passes wins. A
                // lookup match alone is not enough: DeepEquals, called with false for callAsAddOn,
                // must also confirm the attributes and the add-on sets.
                foreach (var candidateId in existing.OrderBy(x => x.Id))
                {
                    var candidate = (IfcResourceTime)target.GetObject(candidateId);
                    if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                    {
                        // On reuse nothing is created and no add-ons are spawned, because
                        // DeepEquals has already compared the add-on sets of both sides.
                        map.Add(IfcId, candidateId);
                        return;
                    }
                }
            }
            // With no confirmed match, the object gets the next free target id, for example 101
            // when MaxIfcId() is 100.
            var result = new IfcResourceTime(
                target,
                new IfcId(target.MaxIfcId()+1),
                spawnedName,
                DataOrigin,
                spawnedUserDefinedDataOrigin,
                spawnedScheduleWork,
                ScheduleUsage,
                spawnedScheduleStart,
                spawnedScheduleFinish,
                spawnedScheduleContour,
                spawnedLevelingDelay,
                IsOverAllocated,
                spawnedStatusTime,
                spawnedActualWork,
                ActualUsage,
                spawnedActualStart,
                spawnedActualFinish,
                spawnedRemainingWork,
                RemainingUsage,
                Completion,
                c
            );
            result.AddToDatabase();
            // The mapping is recorded before add-on spawning starts, so it already exists while
            // those calls run.
            map.Add(IfcId, result.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
            {
                // Ids for which GetObject returns null are skipped by the Where filter instead of
                // being passed on.
                foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x!=null))
                {
                    // Each add-on is hooked onto the newly created target id, passed as hookId.
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        /// <summary>
        /// Has an empty body, so calling it on this type changes neither map nor target.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Data equality and content equality are the same test for this type.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares all eighteen attributes directly with ==, ids included, without following
        /// referenced objects or add-ons. Two records that point at different but equivalent
        /// objects therefore differ here, while DeepEquals can still match them. Neither the
        /// database nor the object's own id takes part.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcResourceTime i && Name == i.Name && DataOrigin == i.DataOrigin && UserDefinedDataOrigin == i.UserDefinedDataOrigin && ScheduleWork == i.ScheduleWork && ScheduleUsage == i.ScheduleUsage && ScheduleStart == i.ScheduleStart && ScheduleFinish == i.ScheduleFinish && ScheduleContour == i.ScheduleContour && LevelingDelay == i.LevelingDelay && IsOverAllocated == i.IsOverAllocated && StatusTime == i.StatusTime && ActualWork == i.ActualWork && ActualUsage == i.ActualUsage && ActualStart == i.ActualStart && ActualFinish == i.ActualFinish && RemainingWork == i.RemainingWork && RemainingUsage == i.RemainingUsage)
                return Completion == i.Completion;
            return false;
        }

        /// <summary>
        /// Hashes the attributes with CRC-32 in positional order, so reordering or adding a field
        /// changes the hash that ExistingIfcId lookups depend on. The enum is hashed by hand: the
        /// Data tag byte always, then the enum byte only when a value is present. This makes the
        /// hash of a non-Value entry independent of its placeholder enum value.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId /* IfcLabel */> name_1, 
            Entry<IfcDataOriginEnum> dataOrigin_2, 
            Entry<IfcId /* IfcLabel */> userDefinedDataOrigin_3,
            Entry<IfcId /* IfcDuration */> scheduleWork_4,
            Entry<double> scheduleUsage_5,
            Entry<IfcId /* IfcDateTime */> scheduleStart_6,
            Entry<IfcId /* IfcDateTime */> scheduleFinish_7,
            Entry<IfcId /* IfcWorkTimeSelect */> scheduleContour_8,
            Entry<IfcId /* IfcDuration */> levelingDelay_9,
            Entry<bool> isOverAllocated_10,
            Entry<IfcId /* IfcDateTime */> statusTime_11,
            Entry<IfcId /* IfcDuration */> actualWork_12,
            Entry<double> actualUsage_13,
            Entry<IfcId /* IfcDateTime */> actualStart_14,
            Entry<IfcId /* IfcDateTime */> actualFinish_15,
            Entry<IfcId /* IfcDuration */> remainingWork_16,
            Entry<double> remainingUsage_17,
            Entry<double> completion_18
        )
        {
            var h = new Crc32();
            ImportIO.Add(h, name_1);
            h.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value)
                h.Add((byte)dataOrigin_2.Value);
            ImportIO.Add(h, userDefinedDataOrigin_3);
            ImportIO.Add(h, scheduleWork_4);
            ImportIO.Add(h, scheduleUsage_5);
            ImportIO.Add(h, scheduleStart_6);
            ImportIO.Add(h, scheduleFinish_7);
            ImportIO.Add(h, scheduleContour_8);
            ImportIO.Add(h, levelingDelay_9);
            ImportIO.Add(h, isOverAllocated_10);
            ImportIO.Add(h, statusTime_11);
            ImportIO.Add(h, actualWork_12);
            ImportIO.Add(h, actualUsage_13);
            ImportIO.Add(h, actualStart_14);
            ImportIO.Add(h, actualFinish_15);
            ImportIO.Add(h, remainingWork_16);
            ImportIO.Add(h, remainingUsage_17);
            ImportIO.Add(h, completion_18);
            // The result is the Inverse of the running CRC; DeepHash finishes the same way.
            return h.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this type reports no object it is attached to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the object by content rather than by its own id. Id-valued attributes go through
        /// AddDeepHash, which is given Database and addOns, while the enum, numbers and boolean are
        /// added as in ComputeContentHash. The hash of this object's add-on set, looked up in
        /// addOns by its id, is added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            h.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value)
                h.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(h, Database, UserDefinedDataOrigin, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ScheduleWork, addOns);
            ImportIO.Add(h, ScheduleUsage);
            ImportDeepComparison.AddDeepHash(h, Database, ScheduleStart, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ScheduleFinish, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ScheduleContour, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, LevelingDelay, addOns);
            ImportIO.Add(h, IsOverAllocated);
            ImportDeepComparison.AddDeepHash(h, Database, StatusTime, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ActualWork, addOns);
            ImportIO.Add(h, ActualUsage);
            ImportDeepComparison.AddDeepHash(h, Database, ActualStart, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ActualFinish, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, RemainingWork, addOns);
            ImportIO.Add(h, RemainingUsage);
            ImportIO.Add(h, Completion);
            // A null addOns map, or no entry for this id, yields a null list, and that null is
            // still passed on to the set hash.
            var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> result) ? result : null;
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return h.Inverse;
        }

        /// <summary>
        /// Decides deep equality with item, which may live in another database. It fails on null or
        /// on another type, then compares the attributes in positional order and stops at the first
        /// mismatch. Id-valued attributes are compared through ImportDeepComparison.DeepEquals with
        /// each side's own database and add-on map, while the enum, numbers and boolean use !=. The
        /// two add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcResourceTime thisItem)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thisItem.Database, thisItem.Name, itemAddOns))
                return false;
            if (DataOrigin != thisItem.DataOrigin)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, thisItem.Database, thisItem.UserDefinedDataOrigin, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleWork, thisAddOns, thisItem.Database, thisItem.ScheduleWork, itemAddOns))
                return false;
            if (ScheduleUsage != thisItem.ScheduleUsage)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, thisItem.Database, thisItem.ScheduleStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, thisItem.Database, thisItem.ScheduleFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleContour, thisAddOns, thisItem.Database, thisItem.ScheduleContour, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LevelingDelay, thisAddOns, thisItem.Database, thisItem.LevelingDelay, itemAddOns))
                return false;
            if (IsOverAllocated != thisItem.IsOverAllocated)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, thisItem.Database, thisItem.StatusTime, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualWork, thisAddOns, thisItem.Database, thisItem.ActualWork, itemAddOns))
                return false;
            if (ActualUsage != thisItem.ActualUsage)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, thisItem.Database, thisItem.ActualStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, thisItem.Database, thisItem.ActualFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RemainingWork, thisAddOns, thisItem.Database, thisItem.RemainingWork, itemAddOns))
                return false;
            if (RemainingUsage != thisItem.RemainingUsage)
                return false;
            if (Completion != thisItem.Completion)
                return false;
            // Each side looks up its own add-ons by its own id in its own map, and a missing map
            // or entry gives null.
            var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisResults) ? thisResults : null;
            var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(thisItem.IfcId, out List<IfcId> itemResults) ? itemResults : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, thisItem.Database, itemAddOnIds, itemAddOns, true);
        }

        #endregion
    }
}
