/*
 * Holds one resource time record in an IfcDatabase, with eighteen attributes. The first three go
 * to the IfcSchedulingTime base along with a content hash, and the other fifteen are readonly
 * Entry fields here. A record enters a database by one of three routes: the public constructor,
 * which registers under a caller-given id; Spawn, which reuses a matching record or takes the next
 * free id; or TryResourceTimeFromIfcString, which builds from a list of attribute strings.
 * ToString writes the attributes back in that same positional order. The remaining methods serve
 * lookup and copying: listing referenced ids, copying through an id map, shallow comparison, and
 * hashing or comparing deeply by following references and add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Every attribute is fixed at construction, so the content hash handed to the base constructor
    /// stays consistent with the fields for the object's lifetime.
    /// </summary>
    public sealed class IfcResourceTime : IfcSchedulingTime
    {
        /// <summary>
        /// Each field is an Entry pairing a DataEntry state with a value. The ten IfcId-typed
        /// fields point at other objects in the same database, and they are the ones walked by
        /// ReferencedIfcIds, remapped by AddCopyTo and followed by DeepHash and DeepEquals. The
        /// double and bool fields are plain values that are compared and hashed directly.
        /// </summary>
        public readonly Entry<IfcId> ScheduleWork;
        public readonly Entry<double> ScheduleUsage;
        public readonly Entry<IfcId> ScheduleStart;
        public readonly Entry<IfcId> ScheduleFinish;
        public readonly Entry<IfcId> ScheduleContour;
        public readonly Entry<IfcId> LevelingDelay;
        public readonly Entry<bool> IsOverAllocated;
        public readonly Entry<IfcId> StatusTime;
        public readonly Entry<IfcId> ActualWork;
        public readonly Entry<double> ActualUsage;
        public readonly Entry<IfcId> ActualStart;
        public readonly Entry<IfcId> ActualFinish;
        public readonly Entry<IfcId> RemainingWork;
        public readonly Entry<double> RemainingUsage;
        public readonly Entry<double> Completion;

        /// <summary>
        /// Reports the schema class tag for this object, independent of which constructor built it.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcResourceTime;
        }

#pragma warning disable 0169
        /// <summary>
        /// Computes the content hash from the same eighteen entries, chains to the private
        /// constructor, and only then calls AddToDatabase, so the object is registered fully
        /// initialised. No duplicate lookup is made, which is why both parsing and AddCopyTo can
        /// place records under exact ids.
        /// </summary>
        public IfcResourceTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> scheduleWork_4, Entry<double> scheduleUsage_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> scheduleContour_8, Entry<IfcId> levelingDelay_9, Entry<bool> isOverAllocated_10, Entry<IfcId> statusTime_11, Entry<IfcId> actualWork_12, Entry<double> actualUsage_13, Entry<IfcId> actualStart_14, Entry<IfcId> actualFinish_15, Entry<IfcId> remainingWork_16, Entry<double> remainingUsage_17, Entry<double> completion_18) : this(database, id,
            name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18,
            ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18)) { AddToDatabase(); }
#pragma warning restore 0169
        /// <summary>
        /// Assigns fields but does not register the object. Spawn uses this to build a throwaway
        /// probe with a null database and IfcId.Null, and it also uses it for the final object,
        /// which it registers explicitly.
        /// </summary>
        private IfcResourceTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> scheduleWork_4, Entry<double> scheduleUsage_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> scheduleContour_8, Entry<IfcId> levelingDelay_9, Entry<bool> isOverAllocated_10, Entry<IfcId> statusTime_11, Entry<IfcId> actualWork_12, Entry<double> actualUsage_13, Entry<IfcId> actualStart_14, Entry<IfcId> actualFinish_15, Entry<IfcId> remainingWork_16, Entry<double> remainingUsage_17, Entry<double> completion_18, uint contentHash) : base(database, id,
            name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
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
        /// Returns an existing record with equal content when the database has one, otherwise
        /// creates and registers a new record. Callers therefore may get back an object they did
        /// not create.
        /// </summary>
        public static IfcResourceTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> scheduleWork_4, Entry<double> scheduleUsage_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> scheduleContour_8, Entry<IfcId> levelingDelay_9, Entry<bool> isOverAllocated_10, Entry<IfcId> statusTime_11, Entry<IfcId> actualWork_12, Entry<double> actualUsage_13, Entry<IfcId> actualStart_14, Entry<IfcId> actualFinish_15, Entry<IfcId> remainingWork_16, Entry<double> remainingUsage_17, Entry<double> completion_18)
        {
            // The hash is computed once and shared by the probe and the new object, so both carry
            // the same value the lookup compares against.
            var contentHash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18);
            // The probe exists only to be looked up; it has no database or id and is never added.
            // A null result means no match was found.
            var existingIds = db.ExistingIfcId(new IfcResourceTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18, contentHash));
            // When several records match, the lowest id wins; for example matches #12 and #7
            // return the object at #7. The cast relies on the stored object being an
            // IfcResourceTime.
            if (existingIds != null) return (IfcResourceTime)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // The new id is one past the database maximum, so with a current maximum of 40 the
            // record becomes 41. The private constructor is used because registration follows on
            // the next line.
            var result = new IfcResourceTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18, contentHash);
            result.AddToDatabase();
            return result;
        }

        /// <summary>
        /// Reads the attribute strings in schema order, positions 0 to 17, matching the constructor
        /// parameters. An object is built and registered even when some fields fail to parse; the
        /// bool in the returned pair is false if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryResourceTimeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool right = true;
            // A short list is padded with the STEP unset marker "$", so a list of five strings
            // leaves positions 5 through 17 unset rather than throwing.
            var input = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_1))
            {
                // On a parse failure the error is reported and the entry is replaced with a
                // Null-state default. Parsing then continues, so every bad field in the line is
                // reported in one pass.
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcDataOriginEnum> dataOrigin_2))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + input);
                dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            input = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> userDefinedDataOrigin_3))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> scheduleWork_4))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                scheduleWork_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<double> scheduleUsage_5))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<double> from " + input);
                // Numeric attributes fall back to 0.0 under the Null state, so the state, not the
                // number, marks them as absent.
                scheduleUsage_5 = new Entry<double>(DataEntry.Null, 0.0);
            }
            input = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> scheduleStart_6))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                scheduleStart_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> scheduleFinish_7))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                scheduleFinish_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> scheduleContour_8))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                scheduleContour_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> levelingDelay_9))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                levelingDelay_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<bool> isOverAllocated_10))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + input);
                // Same fallback for the bool attribute: false under the Null state.
                isOverAllocated_10 = new Entry<bool>(DataEntry.Null, false);
            }
            input = data.Count > 10 ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> statusTime_11))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                statusTime_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 11 ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> actualWork_12))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                actualWork_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 12 ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<double> actualUsage_13))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<double> from " + input);
                actualUsage_13 = new Entry<double>(DataEntry.Null, 0.0);
            }
            input = data.Count > 13 ? data[13] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> actualStart_14))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                actualStart_14 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 14 ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> actualFinish_15))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                actualFinish_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 15 ? data[15] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> remainingWork_16))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                remainingWork_16 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = data.Count > 16 ? data[16] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<double> remainingUsage_17))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<double> from " + input);
                remainingUsage_17 = new Entry<double>(DataEntry.Null, 0.0);
            }
            input = data.Count > 17 ? data[17] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<double> completion_18))
            {
                right = false;
                Messages.Handle(Messages.Type.Error, "IfcResourceTime " + id.ToIfcString() + " : Cannot parse Entry<double> from " + input);
                completion_18 = new Entry<double>(DataEntry.Null, 0.0);
            }
            // Goes through the public constructor, so the record is hashed and added under the
            // caller's id with no duplicate check.
            return (right, new IfcResourceTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, scheduleWork_4, scheduleUsage_5, scheduleStart_6, scheduleFinish_7, scheduleContour_8, levelingDelay_9, isOverAllocated_10, statusTime_11, actualWork_12, actualUsage_13, actualStart_14, actualFinish_15, remainingWork_16, remainingUsage_17, completion_18));
        }

        /// <summary>
        /// Emits the record as a STEP-style instance line. The attributes appear in the same order
        /// as the indexes read by TryResourceTimeFromIfcString. Reference-valued entries are
        /// formatted through the database with SelectToIfcString, while plain values use
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCRESOURCETIME(" +
                Name.SelectToIfcString(Database) + "," +
                DataOrigin.ToIfcString() + "," +
                UserDefinedDataOrigin.SelectToIfcString(Database) + "," +
                ScheduleWork.SelectToIfcString(Database) + "," +
                ScheduleUsage.ToIfcString() + "," +
                ScheduleStart.SelectToIfcString(Database) + "," +
                ScheduleFinish.SelectToIfcString(Database) + "," +
                ScheduleContour.SelectToIfcString(Database) + "," +
                LevelingDelay.SelectToIfcString(Database) + "," +
                IsOverAllocated.ToIfcString() + "," +
                StatusTime.SelectToIfcString(Database) + "," +
                ActualWork.SelectToIfcString(Database) + "," +
                ActualUsage.ToIfcString() + "," +
                ActualStart.SelectToIfcString(Database) + "," +
                ActualFinish.SelectToIfcString(Database) + "," +
                RemainingWork.SelectToIfcString(Database) + "," +
                RemainingUsage.ToIfcString() + "," +
                Completion.ToIfcString() + ");";
        }

        /// <summary>
        /// Lazily yields the base class's references first, then each reference field of this type.
        /// A field is yielded only when its state is Value and the id is not null; unset or null
        /// entries are skipped rather than yielded as IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds()) yield return id;
            if (ScheduleWork.Data == DataEntry.Value && !ScheduleWork.Value.IsNull) yield return ScheduleWork.Value;
            if (ScheduleStart.Data == DataEntry.Value && !ScheduleStart.Value.IsNull) yield return ScheduleStart.Value;
            if (ScheduleFinish.Data == DataEntry.Value && !ScheduleFinish.Value.IsNull) yield return ScheduleFinish.Value;
            if (ScheduleContour.Data == DataEntry.Value && !ScheduleContour.Value.IsNull) yield return ScheduleContour.Value;
            if (LevelingDelay.Data == DataEntry.Value && !LevelingDelay.Value.IsNull) yield return LevelingDelay.Value;
            if (StatusTime.Data == DataEntry.Value && !StatusTime.Value.IsNull) yield return StatusTime.Value;
            if (ActualWork.Data == DataEntry.Value && !ActualWork.Value.IsNull) yield return ActualWork.Value;
            if (ActualStart.Data == DataEntry.Value && !ActualStart.Value.IsNull) yield return ActualStart.Value;
            if (ActualFinish.Data == DataEntry.Value && !ActualFinish.Value.IsNull) yield return ActualFinish.Value;
            if (RemainingWork.Data == DataEntry.Value && !RemainingWork.Value.IsNull) yield return RemainingWork.Value;
        }

        /// <summary>
        /// Recreates this record in another database. Its own id and every IfcId-valued attribute
        /// are translated through the map. DataOrigin, the usages, IsOverAllocated and Completion
        /// are passed unchanged because they hold no references. The public constructor registers
        /// the copy in the target database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var name_1_ = Name.IfcIdCopy(map);
            var userDefinedDataOrigin_3_ = UserDefinedDataOrigin.IfcIdCopy(map);
            var scheduleWork_4_ = ScheduleWork.IfcIdCopy(map);
            var scheduleStart_6_ = ScheduleStart.IfcIdCopy(map);
            var scheduleFinish_7_ = ScheduleFinish.IfcIdCopy(map);
            var scheduleContour_8_ = ScheduleContour.IfcIdCopy(map);
            var levelingDelay_9_ = LevelingDelay.IfcIdCopy(map);
            var statusTime_11_ = StatusTime.IfcIdCopy(map);
            var actualWork_12_ = ActualWork.IfcIdCopy(map);
            var actualStart_14_ = ActualStart.IfcIdCopy(map);
            var actualFinish_15_ = ActualFinish.IfcIdCopy(map);
            var remainingWork_16_ = RemainingWork.IfcIdCopy(map);
            new IfcResourceTime(other, newId, name_1_, DataOrigin, userDefinedDataOrigin_3_, scheduleWork_4_, ScheduleUsage, scheduleStart_6_, scheduleFinish_7_, scheduleContour_8_, levelingDelay_9_, IsOverAllocated, statusTime_11_, actualWork_12_, ActualUsage, actualStart_14_, actualFinish_15_, remainingWork_16_, RemainingUsage, Completion);
        }

        /// <summary>
        /// This type draws no distinction between data and content equality, so both questions get
        /// the same answer.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow comparison: all eighteen entries are compared with ==, without resolving
        /// referenced objects. Two records pointing at different but identical objects therefore
        /// differ here, whereas DeepEquals could find them equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcResourceTime other) return
                    Name == other.Name && 
                    DataOrigin == other.DataOrigin && 
                    UserDefinedDataOrigin == other.UserDefinedDataOrigin && 
                    ScheduleWork == other.ScheduleWork && 
                    ScheduleUsage == other.ScheduleUsage && 
                    ScheduleStart == other.ScheduleStart && 
                    ScheduleFinish == other.ScheduleFinish && 
                    ScheduleContour == other.ScheduleContour && 
                    LevelingDelay == other.LevelingDelay && 
                    IsOverAllocated == other.IsOverAllocated && 
                    StatusTime == other.StatusTime && 
                    ActualWork == other.ActualWork && 
                    ActualUsage == other.ActualUsage && 
                    ActualStart == other.ActualStart && 
                    ActualFinish == other.ActualFinish && 
                    RemainingWork == other.RemainingWork && 
                    RemainingUsage == other.RemainingUsage && 
                    Completion == other.Completion;
            // Reached for null or for any other type, since the pattern match fails in both cases.
            return false;
        }

        /// <summary>
        /// Feeds all eighteen entries into a CRC-32 in constructor order, so swapping two
        /// attributes changes the result. The result is passed with the object to the base
        /// constructor and is carried by Spawn's probe into the duplicate lookup.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> scheduleWork_4, Entry<double> scheduleUsage_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> scheduleContour_8, Entry<IfcId> levelingDelay_9, Entry<bool> isOverAllocated_10, Entry<IfcId> statusTime_11, Entry<IfcId> actualWork_12, Entry<double> actualUsage_13, Entry<IfcId> actualStart_14, Entry<IfcId> actualFinish_15, Entry<IfcId> remainingWork_16, Entry<double> remainingUsage_17, Entry<double> completion_18)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_1);
            // The enum entry is hashed inline: its state byte always, then its value byte only
            // when the state is Value. Two Null-state entries holding different values therefore
            // hash the same.
            crc32.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value) { crc32.Add((byte)dataOrigin_2.Value); }
            ImportIO.Add(crc32, userDefinedDataOrigin_3);
            ImportIO.Add(crc32, scheduleWork_4);
            ImportIO.Add(crc32, scheduleUsage_5);
            ImportIO.Add(crc32, scheduleStart_6);
            ImportIO.Add(crc32, scheduleFinish_7);
            ImportIO.Add(crc32, scheduleContour_8);
            ImportIO.Add(crc32, levelingDelay_9);
            ImportIO.Add(crc32, isOverAllocated_10);
            ImportIO.Add(crc32, statusTime_11);
            ImportIO.Add(crc32, actualWork_12);
            ImportIO.Add(crc32, actualUsage_13);
            ImportIO.Add(crc32, actualStart_14);
            ImportIO.Add(crc32, actualFinish_15);
            ImportIO.Add(crc32, remainingWork_16);
            ImportIO.Add(crc32, remainingUsage_17);
            ImportIO.Add(crc32, completion_18);
            // Returns the finished checksum as read from Inverse.
            return crc32.Inverse;
        }

        /// <summary>
        /// Yields no ids, so this type names no object it is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash field for field, except reference attributes are hashed
        /// through AddDeepHash with the database and add-on map. The content reachable through each
        /// reference enters the hash instead of the raw id, and plain values are hashed exactly as
        /// in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value) { crc32.Add((byte)DataOrigin.Value); }
            crc32.AddDeepHash(Database, UserDefinedDataOrigin, addOns);
            crc32.AddDeepHash(Database, ScheduleWork, addOns);
            ImportIO.Add(crc32, ScheduleUsage);
            crc32.AddDeepHash(Database, ScheduleStart, addOns);
            crc32.AddDeepHash(Database, ScheduleFinish, addOns);
            crc32.AddDeepHash(Database, ScheduleContour, addOns);
            crc32.AddDeepHash(Database, LevelingDelay, addOns);
            ImportIO.Add(crc32, IsOverAllocated);
            crc32.AddDeepHash(Database, StatusTime, addOns);
            crc32.AddDeepHash(Database, ActualWork, addOns);
            ImportIO.Add(crc32, ActualUsage);
            crc32.AddDeepHash(Database, ActualStart, addOns);
            crc32.AddDeepHash(Database, ActualFinish, addOns);
            crc32.AddDeepHash(Database, RemainingWork, addOns);
            ImportIO.Add(crc32, RemainingUsage);
            ImportIO.Add(crc32, Completion);
            List<IfcId> thisAddOnTo;
            // Looks up the add-on list registered under this record's id. A null map or a missing
            // key both leave the list null, which is then passed on as is.
            if (addOns != null) addOns.TryGetValue(IfcId, out thisAddOnTo); else thisAddOnTo = null;
            // The add-on set hash is mixed in last, so records with equal attributes but different
            // add-ons hash differently.
            crc32.Add(Database.DeepHashExpressSet(thisAddOnTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Deep comparison that checks attributes in constructor order and returns at the first
        /// difference. References are resolved in each object's own database, so records in two
        /// databases can match when their referenced content matches even though the ids differ.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null never equals a record.
            if (item == null) return false;
            if (!(item is IfcResourceTime correctItem)) return false;
            // Reference attributes go through ImportDeepComparison with both databases and both
            // add-on maps, while plain values use a direct != on the entries.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, correctItem.Database, correctItem.Name, itemAddOns)) return false;
            if (DataOrigin != correctItem.DataOrigin) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, correctItem.Database, correctItem.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleWork, thisAddOns, correctItem.Database, correctItem.ScheduleWork, itemAddOns)) return false;
            if (ScheduleUsage != correctItem.ScheduleUsage) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, correctItem.Database, correctItem.ScheduleStart, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, correctItem.Database, correctItem.ScheduleFinish, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleContour, thisAddOns, correctItem.Database, correctItem.ScheduleContour, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LevelingDelay, thisAddOns, correctItem.Database, correctItem.LevelingDelay, itemAddOns)) return false;
            if (IsOverAllocated != correctItem.IsOverAllocated) return false;
            if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, correctItem.Database, correctItem.StatusTime, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualWork, thisAddOns, correctItem.Database, correctItem.ActualWork, itemAddOns)) return false;
            if (ActualUsage != correctItem.ActualUsage) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, correctItem.Database, correctItem.ActualStart, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, correctItem.Database, correctItem.ActualFinish, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RemainingWork, thisAddOns, correctItem.Database, correctItem.RemainingWork, itemAddOns)) return false;
            if (RemainingUsage != correctItem.RemainingUsage) return false;
            if (Completion != correctItem.Completion) return false;
            List<IfcId> thisAddOnTo;
            // Each side's add-on list is taken from its own map under its own id; a null map
            // yields a null list instead of an exception.
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisAddOnTo); else thisAddOnTo = null;
            List<IfcId> itemAddOnTo;
            if (itemAddOns != null) itemAddOns.TryGetValue(correctItem.IfcId, out itemAddOnTo); else itemAddOnTo = null;
            // Attributes all matched, so the result rests on whether the two add-on sets compare
            // equal across the two databases.
            return Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, correctItem.Database, itemAddOnTo, itemAddOns, true);
        }
    }
}
