/*
 * Represents one IFC4 task-time record as a set of entries bound to an IfcDatabase, and handles
 * reading it from and writing it to STEP text, hashing it, comparing it and copying it into other
 * databases. Most attributes are references to other objects in the same database, held as
 * Entry<IfcId>, and the copy, hash and equality methods visit them in one fixed attribute order.
 * Spawn and SpawnDeepCopyTo work in the same sequence: compute the content hash, build a throwaway
 * probe with no database, ask the target database for existing matches, and only create and
 * register a new object when none fits. The public constructor registers itself through
 * AddToDatabase, while the protected one does not, so probes never enter a database. DeepHash and
 * DeepEquals must stay in step, since they cover the same attributes plus the add-on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {

    public class IfcTaskTime : IfcSchedulingTime {
        /// <summary>
        /// All fields are readonly and set once in the protected constructor. An Entry carries a
        /// DataEntry state in Data next to its Value, and the code here reads Value only after
        /// checking that Data equals DataEntry.Value, as ReferencedIfcIds and ComputeContentHash
        /// show.
        /// </summary>
        public readonly Entry<IfcTaskDurationEnum> DurationType;
        /// <summary>
        /// Each Entry&lt;IfcId&gt; attribute is a reference to another object in Database, not an
        /// inline value. These are the fields that ReferencedIfcIds yields, that AddCopyTo and
        /// SpawnDeepCopyTo remap, and that DeepHash and DeepEquals follow into the referenced
        /// object.
        /// </summary>
        public readonly Entry<IfcId> ScheduleDuration;
        public readonly Entry<IfcId> ScheduleStart;
        public readonly Entry<IfcId> ScheduleFinish;
        public readonly Entry<IfcId> EarlyStart;
        public readonly Entry<IfcId> EarlyFinish;
        public readonly Entry<IfcId> LateStart;
        public readonly Entry<IfcId> LateFinish;
        public readonly Entry<IfcId> FreeFloat;
        public readonly Entry<IfcId> TotalFloat;
        /// <summary>
        /// IsCritical, like DurationType and Completion, is stored inline. The copy methods pass it
        /// through unchanged, and the deep methods hash and compare it directly rather than
        /// following it.
        /// </summary>
        public readonly Entry<bool> IsCritical;
        public readonly Entry<IfcId> StatusTime;
        public readonly Entry<IfcId> ActualDuration;
        public readonly Entry<IfcId> ActualStart;
        public readonly Entry<IfcId> ActualFinish;
        public readonly Entry<IfcId> RemainingTime;
        public readonly Entry<double> Completion;

        /// <summary>
        /// Both SameContent and DeepEquals compare this id as well as the runtime type, so an
        /// object must report exactly IfcTaskTime here to match another one.
        /// </summary>
        public override IfcClassId ClassId() {
            return IfcClassId.IfcTaskTime;
        }

        /// <summary>
        /// Computes the content hash from the same twenty entries, passes it to the protected
        /// constructor, and then registers the object in database. Every object built through this
        /// constructor therefore ends up in its database, including those made by the parser and by
        /// AddCopyTo.
        /// </summary>
        public IfcTaskTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20)
            : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20)) {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the entries and the given hash but never calls AddToDatabase. Spawn and
        /// SpawnDeepCopyTo rely on this to build lookup probes with a null database and IfcId.Null,
        /// and to create real instances that they register themselves. The caller must pass a hash
        /// computed from the same entries, or lookups by hash will miss this object.
        /// </summary>
        protected IfcTaskTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, uint contentHash)
            : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash) {
            DurationType = durationType_4;
            ScheduleDuration = scheduleDuration_5;
            ScheduleStart = scheduleStart_6;
            ScheduleFinish = scheduleFinish_7;
            EarlyStart = earlyStart_8;
            EarlyFinish = earlyFinish_9;
            LateStart = lateStart_10;
            LateFinish = lateFinish_11;
            FreeFloat = freeFloat_12;
            TotalFloat = totalFloat_13;
            IsCritical = isCritical_14;
            StatusTime = statusTime_15;
            ActualDuration = actualDuration_16;
            ActualStart = actualStart_17;
            ActualFinish = actualFinish_18;
            RemainingTime = remainingTime_19;
            Completion = completion_20;
        }

        /// <summary>
        /// Returns an existing object with the same content if db already holds one, and otherwise
        /// creates and registers a new one. Repeated calls with equal arguments therefore give back
        /// the same object instead of duplicates.
        /// </summary>
        public static IfcTaskTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20) {
            // The hash is computed once here and handed to both the probe and the new instance, so
            // the hash is not computed a second time.
            uint contentHash = IfcTaskTime.ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20);
            // The probe has no database and a null id; it exists only so db.ExistingIfcId can
            // match it by hash and content, and it is never registered.
            IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcTaskTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, contentHash));
            // A null result means no match. A non-null result is taken as holding at least one id.
            if (ids != null) {
                // When several objects match, the lowest id wins. For example, matches at ids 12
                // and 7 return the object with id 7, so the result does not depend on the order
                // the database lists them.
                return (IfcTaskTime) db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else {
                // The new id is one above the database's current maximum. For example, a maximum
                // of 40 gives id 41. The protected constructor is used so the stored hash is the
                // one already computed.
                var inst = new IfcTaskTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, contentHash);
                // Registration is explicit here because the protected constructor does not
                // register the object.
                inst.AddToDatabase();
                return inst;
            }
        }

        /// <summary>
        /// Builds an object from the parsed attribute strings in data, which are taken by position
        /// in the same order ToString writes them. The bool in the result is false if any attribute
        /// failed to parse, but the object is still built and registered through the public
        /// constructor. The parameter c is not read.
        /// </summary>
        public static (bool parsed, IfcBase entity) TryTaskTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<String> data) {
            // Starts true and is set to false by any failing attribute. Parsing continues after a
            // failure, so every bad attribute gets its own error message.
            var wellParsed = true;
            String s;
            // A list shorter than twenty attributes is padded with "$", the STEP marker for an
            // unset attribute, so missing trailing attributes are parsed as unset rather than
            // causing an index error. Entries beyond index 19 are ignored.
            s = 0 < data.Count ? data[0] : "$";
            // Each failure follows the same pattern: it clears wellParsed, reports an error naming
            // this entity's id and the bad text through Messages.Handle, and substitutes an entry
            // whose Data is DataEntry.Null with a default value, here IfcId.Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDataOriginEnum> dataOrigin_2)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + s); dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedDataOrigin_3)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcTaskDurationEnum> durationType_4)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTaskDurationEnum> from " + s); durationType_4 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> scheduleDuration_5)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); scheduleDuration_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> scheduleStart_6)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); scheduleStart_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> scheduleFinish_7)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); scheduleFinish_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> earlyStart_8)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); earlyStart_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> earlyFinish_9)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); earlyFinish_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lateStart_10)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); lateStart_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> lateFinish_11)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); lateFinish_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> freeFloat_12)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); freeFloat_12 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> totalFloat_13)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); totalFloat_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 13 < data.Count ? data[13] : "$";
            // The fallback for a bad boolean is DataEntry.Null with false as the unused value,
            // just as a bad enum falls back to its NULL member and a bad Completion to 0.
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> isCritical_14)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s); isCritical_14 = new Entry<bool>(DataEntry.Null, false); }
            s = 14 < data.Count ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> statusTime_15)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); statusTime_15 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 15 < data.Count ? data[15] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> actualDuration_16)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); actualDuration_16 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 16 < data.Count ? data[16] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> actualStart_17)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); actualStart_17 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 17 < data.Count ? data[17] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> actualFinish_18)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); actualFinish_18 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 18 < data.Count ? data[18] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> remainingTime_19)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); remainingTime_19 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = 19 < data.Count ? data[19] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> completion_20)) { wellParsed = false; Messages.Handle(Messages.Type.Error, "IfcTaskTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); completion_20 = new Entry<double>(DataEntry.Null, 0); }
            // The object is built through the public constructor, so it is hashed and added to
            // database even when wellParsed is false. The caller must check the flag to tell a
            // clean parse from a partly defaulted one.
            return (wellParsed, new IfcTaskTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20));
        }

        /// <summary>
        /// Writes the object as one STEP instance line, the id followed by = IFCTASKTIME(...); with
        /// the twenty attributes in parsing order. Reference attributes go through
        /// SelectToIfcString together with Database, while the enum, bool and double attributes use
        /// the plain ToIfcString overloads.
        /// </summary>
        public override String ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCTASKTIME("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.ToIfcString(DataOrigin) + ","
                + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + ","
                + ImportIO.ToIfcString(DurationType) + ","
                + ImportIO.SelectToIfcString(ScheduleDuration, Database) + ","
                + ImportIO.SelectToIfcString(ScheduleStart, Database) + ","
                + ImportIO.SelectToIfcString(ScheduleFinish, Database) + ","
                + ImportIO.SelectToIfcString(EarlyStart, Database) + ","
                + ImportIO.SelectToIfcString(EarlyFinish, Database) + ","
                + ImportIO.SelectToIfcString(LateStart, Database) + ","
                + ImportIO.SelectToIfcString(LateFinish, Database) + ","
                + ImportIO.SelectToIfcString(FreeFloat, Database) + ","
                + ImportIO.SelectToIfcString(TotalFloat, Database) + ","
                + ImportIO.ToIfcString(IsCritical) + ","
                + ImportIO.SelectToIfcString(StatusTime, Database) + ","
                + ImportIO.SelectToIfcString(ActualDuration, Database) + ","
                + ImportIO.SelectToIfcString(ActualStart, Database) + ","
                + ImportIO.SelectToIfcString(ActualFinish, Database) + ","
                + ImportIO.SelectToIfcString(RemainingTime, Database) + ","
                + ImportIO.ToIfcString(Completion) + ");";
        }

        /// <summary>
        /// Yields the base class's references first, then this class's own reference attributes in
        /// declaration order. It is lazy: nothing is read until the caller enumerates.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var rid in base.ReferencedIfcIds()) {
                yield return rid;
            }
            // An attribute is yielded only when it holds a value and that id is not null. Unset
            // entries, and set entries pointing at IfcId.Null, are skipped. For example, with only
            // ScheduleStart and ActualFinish set, this loop adds exactly those two ids after the
            // base ones.
            if (ScheduleDuration.Data == DataEntry.Value && !ScheduleDuration.Value.IsNull) {
                yield return ScheduleDuration.Value;
            }
            if (ScheduleStart.Data == DataEntry.Value && !ScheduleStart.Value.IsNull) {
                yield return ScheduleStart.Value;
            }
            if (ScheduleFinish.Data == DataEntry.Value && !ScheduleFinish.Value.IsNull) {
                yield return ScheduleFinish.Value;
            }
            if (EarlyStart.Data == DataEntry.Value && !EarlyStart.Value.IsNull) {
                yield return EarlyStart.Value;
            }
            if (EarlyFinish.Data == DataEntry.Value && !EarlyFinish.Value.IsNull) {
                yield return EarlyFinish.Value;
            }
            if (LateStart.Data == DataEntry.Value && !LateStart.Value.IsNull) {
                yield return LateStart.Value;
            }
            if (LateFinish.Data == DataEntry.Value && !LateFinish.Value.IsNull) {
                yield return LateFinish.Value;
            }
            if (FreeFloat.Data == DataEntry.Value && !FreeFloat.Value.IsNull) {
                yield return FreeFloat.Value;
            }
            if (TotalFloat.Data == DataEntry.Value && !TotalFloat.Value.IsNull) {
                yield return TotalFloat.Value;
            }
            if (StatusTime.Data == DataEntry.Value && !StatusTime.Value.IsNull) {
                yield return StatusTime.Value;
            }
            if (ActualDuration.Data == DataEntry.Value && !ActualDuration.Value.IsNull) {
                yield return ActualDuration.Value;
            }
            if (ActualStart.Data == DataEntry.Value && !ActualStart.Value.IsNull) {
                yield return ActualStart.Value;
            }
            if (ActualFinish.Data == DataEntry.Value && !ActualFinish.Value.IsNull) {
                yield return ActualFinish.Value;
            }
            if (RemainingTime.Data == DataEntry.Value && !RemainingTime.Value.IsNull) {
                yield return RemainingTime.Value;
            }
        }

        /// <summary>
        /// Copies this object into other, passing its own id and every reference attribute through
        /// IfcIdCopy with the same map. Unlike SpawnDeepCopyTo, it neither looks for an existing
        /// equal object nor follows the references to copy their targets.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The object's own id goes through the same map as its references, so a copy of a
            // whole set of objects keeps their links consistent in other.
            var newIfcId = IfcId.IfcIdCopy(map);
            var newName_1 = Name.IfcIdCopy(map);
            var newUserDefinedDataOrigin_2 = UserDefinedDataOrigin.IfcIdCopy(map);
            var newScheduleDuration_3 = ScheduleDuration.IfcIdCopy(map);
            var newScheduleStart_4 = ScheduleStart.IfcIdCopy(map);
            var newScheduleFinish_5 = ScheduleFinish.IfcIdCopy(map);
            var newEarlyStart_6 = EarlyStart.IfcIdCopy(map);
            var newEarlyFinish_7 = EarlyFinish.IfcIdCopy(map);
            var newLateStart_8 = LateStart.IfcIdCopy(map);
            var newLateFinish_9 = LateFinish.IfcIdCopy(map);
            var newFreeFloat_10 = FreeFloat.IfcIdCopy(map);
            var newTotalFloat_11 = TotalFloat.IfcIdCopy(map);
            var newStatusTime_12 = StatusTime.IfcIdCopy(map);
            var newActualDuration_13 = ActualDuration.IfcIdCopy(map);
            var newActualStart_14 = ActualStart.IfcIdCopy(map);
            var newActualFinish_15 = ActualFinish.IfcIdCopy(map);
            var newRemainingTime_16 = RemainingTime.IfcIdCopy(map);
            // DataOrigin, DurationType, IsCritical and Completion are passed unchanged because
            // they are not references. The public constructor computes the new hash and adds the
            // copy to other.
            var newInst = new IfcTaskTime(other, newIfcId, newName_1, DataOrigin, newUserDefinedDataOrigin_2, DurationType, newScheduleDuration_3, newScheduleStart_4, newScheduleFinish_5, newEarlyStart_6, newEarlyFinish_7, newLateStart_8, newLateFinish_9, newFreeFloat_10, newTotalFloat_11, IsCritical, newStatusTime_12, newActualDuration_13, newActualStart_14, newActualFinish_15, newRemainingTime_16, Completion);
        }

        /// <summary>
        /// Copies this object and everything it references into target, reusing equal objects that
        /// already exist there. Afterwards map holds this object's id mapped to its id in target.
        /// An id already in map is skipped entirely, so objects reached twice through shared
        /// references are copied once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                // References are spawned first so their ids in target are known before this
                // object's hash and probe are built. Each IfcIdSpawn call may add entries to map
                // and objects to target.
                var newName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newUserDefinedDataOrigin_2 = UserDefinedDataOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newScheduleDuration_3 = ScheduleDuration.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newScheduleStart_4 = ScheduleStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newScheduleFinish_5 = ScheduleFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newEarlyStart_6 = EarlyStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newEarlyFinish_7 = EarlyFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newLateStart_8 = LateStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newLateFinish_9 = LateFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newFreeFloat_10 = FreeFloat.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newTotalFloat_11 = TotalFloat.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newStatusTime_12 = StatusTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newActualDuration_13 = ActualDuration.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newActualStart_14 = ActualStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newActualFinish_15 = ActualFinish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var newRemainingTime_16 = RemainingTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash is computed from the target-side ids, because the stored hash must
                // match the ids the object will actually hold in target.
                var newContentHash = IfcTaskTime.ComputeContentHash(newName_1, DataOrigin, newUserDefinedDataOrigin_2, DurationType, newScheduleDuration_3, newScheduleStart_4, newScheduleFinish_5, newEarlyStart_6, newEarlyFinish_7, newLateStart_8, newLateFinish_9, newFreeFloat_10, newTotalFloat_11, IsCritical, newStatusTime_12, newActualDuration_13, newActualStart_14, newActualFinish_15, newRemainingTime_16, Completion);
                var newIds = target.ExistingIfcId(new IfcTaskTime(null, IfcId.Null, newName_1, DataOrigin, newUserDefinedDataOrigin_2, DurationType, newScheduleDuration_3, newScheduleStart_4, newScheduleFinish_5, newEarlyStart_6, newEarlyFinish_7, newLateStart_8, newLateFinish_9, newFreeFloat_10, newTotalFloat_11, IsCritical, newStatusTime_12, newActualDuration_13, newActualStart_14, newActualFinish_15, newRemainingTime_16, Completion, newContentHash));
                if (newIds != null) {
                    // Candidates with the same content hash are tried in ascending id order, and
                    // the first one that passes the full deep comparison, add-ons included, is
                    // reused. For example, candidates 30 and 18 are checked as 18, then 30.
                    foreach (var newId in newIds.OrderBy(x => x.Id)) {
                        var newInstExisting = (IfcTaskTime)target.GetObject(newId);
                        // DeepEquals is called on the source object with the target candidate, so
                        // the comparison runs across the two databases, each side using its own
                        // add-on map.
                        if (DeepEquals(thisAddOns, newInstExisting, targetAddOns, false)) {
                            map.Add(IfcId, newId);
                            return;
                        }
                    }
                }
                // No candidate matched, so a new object is created with id one above target's
                // maximum, and then registered and mapped.
                var newInst = new IfcTaskTime(target, new IfcId(target.MaxIfcId() + 1), newName_1, DataOrigin, newUserDefinedDataOrigin_2, DurationType, newScheduleDuration_3, newScheduleStart_4, newScheduleFinish_5, newEarlyStart_6, newEarlyFinish_7, newLateStart_8, newLateFinish_9, newFreeFloat_10, newTotalFloat_11, IsCritical, newStatusTime_12, newActualDuration_13, newActualStart_14, newActualFinish_15, newRemainingTime_16, Completion, newContentHash);
                newInst.AddToDatabase();
                // The mapping is recorded only after the referenced objects have been spawned. The
                // object is only put into map after it has been created and registered.
                map.Add(IfcId, newInst.IfcId);
                // Add-ons hooked onto this object in the source are spawned afterwards with the
                // new id as their hook. Ids that Database cannot resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) && ids != null) {
                    foreach (var inst in ids.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        inst.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInst.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// This class does nothing when asked to attach as an add-on, which matches AddOnTo
        /// returning no hooks.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        /// <summary>
        /// For this class, data equality is the same check as SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            return SameContent(item);
        }

        /// <summary>
        /// Compares every attribute by entry equality without following references. Two objects
        /// therefore match only if they point at the same ids, even when the referenced objects
        /// have equal content. Use DeepEquals to compare across databases.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            // The ClassId check comes after the type test so that a subclass reporting a different
            // class id is not counted as equal.
            if (item != null
                    && item is IfcTaskTime concreteItem
                    && IfcClassId.IfcTaskTime == concreteItem.ClassId()
                    && Name == concreteItem.Name
                    && DataOrigin == concreteItem.DataOrigin
                    && UserDefinedDataOrigin == concreteItem.UserDefinedDataOrigin
                    && DurationType == concreteItem.DurationType
                    && ScheduleDuration == concreteItem.ScheduleDuration
                    && ScheduleStart == concreteItem.ScheduleStart
                    && ScheduleFinish == concreteItem.ScheduleFinish
                    && EarlyStart == concreteItem.EarlyStart
                    && EarlyFinish == concreteItem.EarlyFinish
                    && LateStart == concreteItem.LateStart
                    && LateFinish == concreteItem.LateFinish
                    && FreeFloat == concreteItem.FreeFloat
                    && TotalFloat == concreteItem.TotalFloat
                    && IsCritical == concreteItem.IsCritical
                    && StatusTime == concreteItem.StatusTime
                    && ActualDuration == concreteItem.ActualDuration
                    && ActualStart == concreteItem.ActualStart
                    && ActualFinish == concreteItem.ActualFinish
                    && RemainingTime == concreteItem.RemainingTime
                    && Completion == concreteItem.Completion) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the CRC32 used to find objects with possibly equal content. Every attribute is
        /// fed in declaration order, so changing that order changes all stored hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20) {
            Crc32 hashObj = new Crc32();
            ImportIO.Add(hashObj, name_1);
            // Enum entries are written by hand: first the Data state as one byte, then the enum
            // value as a second byte only if Data is DataEntry.Value. An unset DataOrigin adds one
            // byte and a set one adds two, so unset and set entries hash differently even when the
            // default value matches.
            hashObj.Add((byte) dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value) {
                hashObj.Add((byte) dataOrigin_2.Value);
            }
            ImportIO.Add(hashObj, userDefinedDataOrigin_3);
            hashObj.Add((byte) durationType_4.Data);
            if (durationType_4.Data == DataEntry.Value) {
                hashObj.Add((byte) durationType_4.Value);
            }
            ImportIO.Add(hashObj, scheduleDuration_5);
            ImportIO.Add(hashObj, scheduleStart_6);
            ImportIO.Add(hashObj, scheduleFinish_7);
            ImportIO.Add(hashObj, earlyStart_8);
            ImportIO.Add(hashObj, earlyFinish_9);
            ImportIO.Add(hashObj, lateStart_10);
            ImportIO.Add(hashObj, lateFinish_11);
            ImportIO.Add(hashObj, freeFloat_12);
            ImportIO.Add(hashObj, totalFloat_13);
            ImportIO.Add(hashObj, isCritical_14);
            ImportIO.Add(hashObj, statusTime_15);
            ImportIO.Add(hashObj, actualDuration_16);
            ImportIO.Add(hashObj, actualStart_17);
            ImportIO.Add(hashObj, actualFinish_18);
            ImportIO.Add(hashObj, remainingTime_19);
            ImportIO.Add(hashObj, completion_20);
            // The hash is taken from Inverse, which is also what DeepHash returns, so both hashes
            // are finished the same way.
            return hashObj.Inverse;
        }

        /// <summary>
        /// A task time hooks onto no other object, so it is never treated as an add-on of another
        /// object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Computes a hash that follows references into their objects, with the same attribute
        /// order as ComputeContentHash. Equal content in different databases therefore hashes the
        /// same even when the ids differ.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 hashObj = new Crc32();
            // Each reference is hashed through AddDeepHash with Database and addOns, so the result
            // depends on what the reference points at rather than on its raw id.
            ImportDeepComparison.AddDeepHash(hashObj, Database, Name, addOns);
            // Enum entries use the same scheme as in ComputeContentHash: the Data byte, then the
            // value byte only when a value is present.
            hashObj.Add((byte) DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value) {
                hashObj.Add((byte) DataOrigin.Value);
            }
            ImportDeepComparison.AddDeepHash(hashObj, Database, UserDefinedDataOrigin, addOns);
            hashObj.Add((byte) DurationType.Data);
            if (DurationType.Data == DataEntry.Value) {
                hashObj.Add((byte) DurationType.Value);
            }
            ImportDeepComparison.AddDeepHash(hashObj, Database, ScheduleDuration, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, ScheduleStart, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, ScheduleFinish, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, EarlyStart, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, EarlyFinish, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, LateStart, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, LateFinish, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, FreeFloat, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, TotalFloat, addOns);
            // Inline values such as IsCritical and Completion are hashed directly, with the same
            // helper the content hash uses.
            ImportIO.Add(hashObj, IsCritical);
            ImportDeepComparison.AddDeepHash(hashObj, Database, StatusTime, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, ActualDuration, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, ActualStart, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, ActualFinish, addOns);
            ImportDeepComparison.AddDeepHash(hashObj, Database, RemainingTime, addOns);
            ImportIO.Add(hashObj, Completion);
            // Looks up the add-ons attached to this object, if any. A null addOns map, or no entry
            // for this id, leaves the list null, and the set hash is still added.
            var thisAddOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids) ? ids : null;
            // The add-on hash is computed as a set, so add-ons hooked in a different order give
            // the same result. It is appended last, so two objects that differ only in add-ons
            // hash differently.
            hashObj.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnIds, addOns, true));
            return hashObj.Inverse;
        }

        /// <summary>
        /// Compares this object with item across their own databases, following references deeply
        /// and finally comparing the two add-on sets. It checks the same attributes as DeepHash, so
        /// two objects that are deep-equal also get the same deep hash. Any attribute added to one
        /// method must be added to the other.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // The checks run in attribute order and stop at the first difference, so cheap
            // mismatches end the comparison before later references are followed.
            if (item == null) {
                return false;
            }
            if (!(item is IfcTaskTime concreteItem)) {
                return false;
            }
            if (IfcClassId.IfcTaskTime != concreteItem.ClassId()) {
                return false;
            }
            // References are compared through their objects in the two databases, with each side's
            // add-on map, not by id. The same content under different ids still counts as equal.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, concreteItem.Database, concreteItem.Name, itemAddOns)) {
                return false;
            }
            // Inline attributes are compared with the Entry operators, which check the stored
            // entries directly.
            if (DataOrigin != concreteItem.DataOrigin) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, concreteItem.Database, concreteItem.UserDefinedDataOrigin, itemAddOns)) {
                return false;
            }
            if (DurationType != concreteItem.DurationType) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleDuration, thisAddOns, concreteItem.Database, concreteItem.ScheduleDuration, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, concreteItem.Database, concreteItem.ScheduleStart, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, concreteItem.Database, concreteItem.ScheduleFinish, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, EarlyStart, thisAddOns, concreteItem.Database, concreteItem.EarlyStart, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, EarlyFinish, thisAddOns, concreteItem.Database, concreteItem.EarlyFinish, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LateStart, thisAddOns, concreteItem.Database, concreteItem.LateStart, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LateFinish, thisAddOns, concreteItem.Database, concreteItem.LateFinish, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, FreeFloat, thisAddOns, concreteItem.Database, concreteItem.FreeFloat, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, concreteItem.Database, concreteItem.TotalFloat, itemAddOns)) {
                return false;
            }
            if (IsCritical != concreteItem.IsCritical) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, concreteItem.Database, concreteItem.StatusTime, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ActualDuration, thisAddOns, concreteItem.Database, concreteItem.ActualDuration, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, concreteItem.Database, concreteItem.ActualStart, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, concreteItem.Database, concreteItem.ActualFinish, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RemainingTime, thisAddOns, concreteItem.Database, concreteItem.RemainingTime, itemAddOns)) {
                return false;
            }
            if (Completion != concreteItem.Completion) {
                return false;
            }
            // A missing add-on map or entry becomes a null list on either side. The final set
            // comparison then decides whether a side with no add-ons equals the other.
            var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ids) ? ids : null;
            var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(concreteItem.IfcId, out List<IfcId> itemIds) ? itemIds : null;
            // The add-on lists are compared as sets across the two databases. The result of this
            // comparison is the method's result, since every attribute check above has already
            // passed.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, concreteItem.Database, itemAddOnIds, itemAddOns, true);
        }
    }

}
