/*
 * Models one scheduling-time record, storing twenty positional attributes as Entry values, most of
 * them references to other entities by IfcId. Objects enter a database in one of three ways: the
 * public constructor registers them straight away, Spawn first reuses an existing entity with the
 * same content, and TryTaskTimeFromIfcString builds one from parsed attribute strings. ToString
 * writes the same twenty attributes in the same order that the parser reads them. Shallow equality
 * compares stored values and references. A CRC content hash, passed to the base class, is kept in
 * step with that comparison. Deep equality and deep hashing instead follow the references into the
 * database and also take in any add-on entities recorded for this object.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Extends IfcSchedulingTime, which holds the first three attributes (Name, DataOrigin,
    /// UserDefinedDataOrigin), and adds seventeen more. Every field is readonly and set only in the
    /// protected constructor, so the content hash computed at construction stays valid for the
    /// object's lifetime.
    /// </summary>
    public class IfcTaskTime : IfcSchedulingTime
    {
        /// <summary>
        /// SameContent and DeepEquals compare this value with the other object's ClassId, so a
        /// subclass that returns a different id never counts as equal to a plain IfcTaskTime.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcTaskTime;

        /// <summary>
        /// An enum attribute is stored by value. The hashes feed it as a state byte followed, only
        /// when set, by one value byte.
        /// </summary>
        public readonly Entry<IfcTaskDurationEnum> DurationType;
        /// <summary>
        /// This and the other IfcId-typed attributes are references to other entities, not inline
        /// values. ReferencedIfcIds reports them, AddCopyTo remaps them, and the deep comparison
        /// resolves them through Database.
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
        /// Stored by value; it is compared with != in DeepEquals rather than resolved through the
        /// database.
        /// </summary>
        public readonly Entry<bool> IsCritical;
        public readonly Entry<IfcId> StatusTime;
        public readonly Entry<IfcId> ActualDuration;
        public readonly Entry<IfcId> ActualStart;
        public readonly Entry<IfcId> ActualFinish;
        public readonly Entry<IfcId> RemainingTime;
        /// <summary>
        /// Stored by value. The parse fallback for this attribute is 0 with a Null state.
        /// </summary>
        public readonly Entry<double> Completion;

        /// <summary>
        /// Computes the content hash from the arguments and chains to the protected constructor, so
        /// the hash and the stored fields always come from the same values.
        /// TryTaskTimeFromIfcString and AddCopyTo use this constructor, so their results are
        /// registered in the target database immediately.
        /// </summary>
        public IfcTaskTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20) : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20))
        {
            // Runs after the protected constructor has assigned every field, so the database sees
            // a fully populated object. An id that is already taken is not checked for here.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the fields and passes the precomputed hash to the base without registering the
        /// object. Spawn relies on this to build a throwaway probe with a null database and
        /// IfcId.Null, and to create the real instance before adding it explicitly.
        /// </summary>
        protected IfcTaskTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, uint contentHash) : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
            this.DurationType = durationType_4;
            this.ScheduleDuration = scheduleDuration_5;
            this.ScheduleStart = scheduleStart_6;
            this.ScheduleFinish = scheduleFinish_7;
            this.EarlyStart = earlyStart_8;
            this.EarlyFinish = earlyFinish_9;
            this.LateStart = lateStart_10;
            this.LateFinish = lateFinish_11;
            this.FreeFloat = freeFloat_12;
            this.TotalFloat = totalFloat_13;
            this.IsCritical = isCritical_14;
            this.StatusTime = statusTime_15;
            this.ActualDuration = actualDuration_16;
            this.ActualStart = actualStart_17;
            this.ActualFinish = actualFinish_18;
            this.RemainingTime = remainingTime_19;
            this.Completion = completion_20;
        }

        /// <summary>
        /// Returns an entity from db whose content matches the arguments, creating and registering
        /// one only when db reports no match. Repeated calls with equal arguments therefore yield
        /// the same object rather than duplicates.
        /// </summary>
        public static IfcTaskTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20)
        {
            // The hash is computed once and shared by the probe and the new instance, which keeps
            // them consistent and avoids hashing twenty attributes twice.
            uint c = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20);
            // The probe is never added to any database. It only carries the content and hash that
            // db.ExistingIfcId uses to look for matches.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcTaskTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, c));
            // A null result means no entity with this content exists, and the code falls through
            // to creation.
            if (existing != null)
            {
                // When several entities match, the one with the smallest id wins. For example,
                // matches with ids 12 and 40 return entity 12, so the choice is stable however the
                // matches are ordered.
                return (IfcTaskTime)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum. If db.MaxIfcId() returns 57, the new
            // entity gets id 58.
            IfcTaskTime s = new IfcTaskTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, c);
            // Needed because the protected constructor does not register the object. Without this
            // call the returned entity would be absent from db.
            s.AddToDatabase();
            return s;
        }

        /// <summary>
        /// Turns the positional attribute strings in data into an IfcTaskTime with the given id;
        /// guid is not read here. Each attribute that cannot be parsed is logged as an error, sets
        /// success to false and is replaced by a Null entry. The method therefore still returns a
        /// complete object, and because it uses the public constructor, that object is registered
        /// in database whatever the success flag says.
        /// </summary>
        public static (bool success, IfcBase ent) TryTaskTimeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            string unparsedText;
            bool success = true;
            // A missing position reads as "$", the unset marker. For a list of 3 strings,
            // attributes 4 through 20 all parse from "$" rather than failing on an index error.
            unparsedText = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                // The fallback uses DataEntry.Null, so the unparsable attribute behaves as unset
                // in later hashing, output and reference listing.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcDataOriginEnum> dataOrigin_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from {unparsedText}");
                // Enum fallbacks pair DataEntry.Null with the enum's NULL member. The hashes then
                // add only the state byte, since the value byte is written only when Data is
                // Value.
                dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }
            unparsedText = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> userDefinedDataOrigin_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcTaskDurationEnum> durationType_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcTaskDurationEnum> from {unparsedText}");
                durationType_4 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
            }
            unparsedText = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> scheduleDuration_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                scheduleDuration_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> scheduleStart_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                scheduleStart_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> scheduleFinish_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                scheduleFinish_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> earlyStart_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                earlyStart_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> earlyFinish_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                earlyFinish_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> lateStart_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                lateStart_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> lateFinish_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                lateFinish_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> freeFloat_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                freeFloat_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> totalFloat_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                totalFloat_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 13 < data.Count ? data[13] : "$";
            // For a bool the fallback value is false, but the Null state is what marks it as
            // unset.
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<bool> isCritical_14))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {unparsedText}");
                isCritical_14 = new Entry<bool>(DataEntry.Null, false);
            }
            unparsedText = 14 < data.Count ? data[14] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> statusTime_15))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                statusTime_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 15 < data.Count ? data[15] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> actualDuration_16))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                actualDuration_16 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 16 < data.Count ? data[16] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> actualStart_17))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                actualStart_17 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 17 < data.Count ? data[17] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> actualFinish_18))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                actualFinish_18 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 18 < data.Count ? data[18] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<IfcId> remainingTime_19))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {unparsedText}");
                remainingTime_19 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            unparsedText = 19 < data.Count ? data[19] : "$";
            if (!ImportIO.TryFromIfcString(unparsedText, out Entry<double> completion_20))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcTaskTime {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {unparsedText}");
                // For a double the fallback value is 0, again marked unset by DataEntry.Null.
                completion_20 = new Entry<double>(DataEntry.Null, 0);
            }
            // The object is built from whatever mix of parsed and fallback entries was reached.
            // The caller must read success to tell a fully parsed record from a partial one.
            return (success, new IfcTaskTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20));
        }

        /// <summary>
        /// Writes the entity as a single line: the id, "= IFCTASKTIME(", then all twenty attributes
        /// separated by commas in the same order that TryTaskTimeFromIfcString indexes data, then
        /// ");". Reference attributes go through SelectToIfcString with Database. Enum, bool and
        /// double attributes go through ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCTASKTIME({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.ToIfcString(DataOrigin)},{ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database)},{ImportIO.ToIfcString(DurationType)},{ImportIO.SelectToIfcString(ScheduleDuration, Database)},{ImportIO.SelectToIfcString(ScheduleStart, Database)},{ImportIO.SelectToIfcString(ScheduleFinish, Database)},{ImportIO.SelectToIfcString(EarlyStart, Database)},{ImportIO.SelectToIfcString(EarlyFinish, Database)},{ImportIO.SelectToIfcString(LateStart, Database)},{ImportIO.SelectToIfcString(LateFinish, Database)},{ImportIO.SelectToIfcString(FreeFloat, Database)},{ImportIO.SelectToIfcString(TotalFloat, Database)},{ImportIO.ToIfcString(IsCritical)},{ImportIO.SelectToIfcString(StatusTime, Database)},{ImportIO.SelectToIfcString(ActualDuration, Database)},{ImportIO.SelectToIfcString(ActualStart, Database)},{ImportIO.SelectToIfcString(ActualFinish, Database)},{ImportIO.SelectToIfcString(RemainingTime, Database)},{ImportIO.ToIfcString(Completion)});";
        }

        /// <summary>
        /// Lazily yields the ids this entity points to: first everything the base class reports,
        /// then the fourteen IfcId attributes declared here, in declaration order. Unset entries
        /// and null ids are skipped, so the sequence can be empty.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            IfcId id_1;
            // The state is checked before Value is read, so an unset or Null entry is never
            // reported even if it holds a leftover id.
            if (ScheduleDuration.Data == DataEntry.Value)
            {
                id_1 = ScheduleDuration.Value;
                // A set entry can still hold IfcId.Null; this check keeps such ids out of the
                // result.
                if (!id_1.IsNull)
                    yield return ScheduleDuration.Value;
            }
            if (ScheduleStart.Data == DataEntry.Value)
            {
                id_1 = ScheduleStart.Value;
                if (!id_1.IsNull)
                    yield return ScheduleStart.Value;
            }
            if (ScheduleFinish.Data == DataEntry.Value)
            {
                id_1 = ScheduleFinish.Value;
                if (!id_1.IsNull)
                    yield return ScheduleFinish.Value;
            }
            if (EarlyStart.Data == DataEntry.Value)
            {
                id_1 = EarlyStart.Value;
                if (!id_1.IsNull)
                    yield return EarlyStart.Value;
            }
            if (EarlyFinish.Data == DataEntry.Value)
            {
                id_1 = EarlyFinish.Value;
                if (!id_1.IsNull)
                    yield return EarlyFinish.Value;
            }
            if (LateStart.Data == DataEntry.Value)
            {
                id_1 = LateStart.Value;
                if (!id_1.IsNull)
                    yield return LateStart.Value;
            }
            if (LateFinish.Data == DataEntry.Value)
            {
                id_1 = LateFinish.Value;
                if (!id_1.IsNull)
                    yield return LateFinish.Value;
            }
            if (FreeFloat.Data == DataEntry.Value)
            {
                id_1 = FreeFloat.Value;
                if (!id_1.IsNull)
                    yield return FreeFloat.Value;
            }
            if (TotalFloat.Data == DataEntry.Value)
            {
                id_1 = TotalFloat.Value;
                if (!id_1.IsNull)
                    yield return TotalFloat.Value;
            }
            if (StatusTime.Data == DataEntry.Value)
            {
                id_1 = StatusTime.Value;
                if (!id_1.IsNull)
                    yield return StatusTime.Value;
            }
            if (ActualDuration.Data == DataEntry.Value)
            {
                id_1 = ActualDuration.Value;
                if (!id_1.IsNull)
                    yield return ActualDuration.Value;
            }
            if (ActualStart.Data == DataEntry.Value)
            {
                id_1 = ActualStart.Value;
                if (!id_1.IsNull)
                    yield return ActualStart.Value;
            }
            if (ActualFinish.Data == DataEntry.Value)
            {
                id_1 = ActualFinish.Value;
                if (!id_1.IsNull)
                    yield return ActualFinish.Value;
            }
            if (RemainingTime.Data == DataEntry.Value)
            {
                id_1 = RemainingTime.Value;
                if (!id_1.IsNull)
                    yield return RemainingTime.Value;
            }
        }

        /// <summary>
        /// Creates a copy of this entity in other. The copy's id and every reference attribute are
        /// passed through map. DataOrigin, DurationType, IsCritical and Completion are copied
        /// unchanged because they are not references. The public constructor recomputes the hash
        /// from the remapped values and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> userDefinedDataOrigin_3 = ImportExtensions.IfcIdCopy(UserDefinedDataOrigin, map);
            Entry<IfcId> scheduleDuration_5 = ImportExtensions.IfcIdCopy(ScheduleDuration, map);
            Entry<IfcId> scheduleStart_6 = ImportExtensions.IfcIdCopy(ScheduleStart, map);
            Entry<IfcId> scheduleFinish_7 = ImportExtensions.IfcIdCopy(ScheduleFinish, map);
            Entry<IfcId> earlyStart_8 = ImportExtensions.IfcIdCopy(EarlyStart, map);
            Entry<IfcId> earlyFinish_9 = ImportExtensions.IfcIdCopy(EarlyFinish, map);
            Entry<IfcId> lateStart_10 = ImportExtensions.IfcIdCopy(LateStart, map);
            Entry<IfcId> lateFinish_11 = ImportExtensions.IfcIdCopy(LateFinish, map);
            Entry<IfcId> freeFloat_12 = ImportExtensions.IfcIdCopy(FreeFloat, map);
            Entry<IfcId> totalFloat_13 = ImportExtensions.IfcIdCopy(TotalFloat, map);
            Entry<IfcId> statusTime_15 = ImportExtensions.IfcIdCopy(StatusTime, map);
            Entry<IfcId> actualDuration_16 = ImportExtensions.IfcIdCopy(ActualDuration, map);
            Entry<IfcId> actualStart_17 = ImportExtensions.IfcIdCopy(ActualStart, map);
            Entry<IfcId> actualFinish_18 = ImportExtensions.IfcIdCopy(ActualFinish, map);
            Entry<IfcId> remainingTime_19 = ImportExtensions.IfcIdCopy(RemainingTime, map);
            // The new object is not kept here; registration in other by the public constructor is
            // its only effect.
            new IfcTaskTime(other, id, name_1, DataOrigin, userDefinedDataOrigin_3, DurationType, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, IsCritical, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, Completion);
        }

        /// <summary>
        /// For this class, same data and same content are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Rejects null, any other type, and any subclass that reports a different ClassId
            // before the field comparison starts.
            if (item == null || !(item is IfcTaskTime x) || IfcClassId.IfcTaskTime != x.ClassId()) return false;
            // All twenty attributes are compared with Entry equality, so references match only
            // when the ids are the same. Two objects that point at different but identical
            // entities differ here; DeepEquals handles that case. ComputeContentHash hashes the
            // same twenty attributes, so equal content gives equal hashes.
            return
                Name == x.Name &&
                DataOrigin == x.DataOrigin &&
                UserDefinedDataOrigin == x.UserDefinedDataOrigin &&
                DurationType == x.DurationType &&
                ScheduleDuration == x.ScheduleDuration &&
                ScheduleStart == x.ScheduleStart &&
                ScheduleFinish == x.ScheduleFinish &&
                EarlyStart == x.EarlyStart &&
                EarlyFinish == x.EarlyFinish &&
                LateStart == x.LateStart &&
                LateFinish == x.LateFinish &&
                FreeFloat == x.FreeFloat &&
                TotalFloat == x.TotalFloat &&
                IsCritical == x.IsCritical &&
                StatusTime == x.StatusTime &&
                ActualDuration == x.ActualDuration &&
                ActualStart == x.ActualStart &&
                ActualFinish == x.ActualFinish &&
                RemainingTime == x.RemainingTime &&
                Completion == x.Completion;
        }

        /// <summary>
        /// Builds a CRC32 over all twenty attributes in declaration order and returns crc.Inverse.
        /// Any change to the attribute list here must be matched in SameContent so that objects it
        /// treats as equal still hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_1);
            // Enums are hashed by hand: the state byte first, then the value byte only when set.
            // An unset attribute and a set one therefore contribute different bytes even when the
            // stored enum value is the same.
            crc.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value) crc.Add((byte)dataOrigin_2.Value);
            ImportIO.Add(crc, userDefinedDataOrigin_3);
            crc.Add((byte)durationType_4.Data);
            if (durationType_4.Data == DataEntry.Value) crc.Add((byte)durationType_4.Value);
            ImportIO.Add(crc, scheduleDuration_5);
            ImportIO.Add(crc, scheduleStart_6);
            ImportIO.Add(crc, scheduleFinish_7);
            ImportIO.Add(crc, earlyStart_8);
            ImportIO.Add(crc, earlyFinish_9);
            ImportIO.Add(crc, lateStart_10);
            ImportIO.Add(crc, lateFinish_11);
            ImportIO.Add(crc, freeFloat_12);
            ImportIO.Add(crc, totalFloat_13);
            ImportIO.Add(crc, isCritical_14);
            ImportIO.Add(crc, statusTime_15);
            ImportIO.Add(crc, actualDuration_16);
            ImportIO.Add(crc, actualStart_17);
            ImportIO.Add(crc, actualFinish_18);
            ImportIO.Add(crc, remainingTime_19);
            ImportIO.Add(crc, completion_20);
            return crc.Inverse;
        }

        #region Equality

        /// <summary>
        /// Reports an empty sequence, so this entity attaches itself as an add-on to no other
        /// entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes content for deep comparison. Reference attributes go through AddDeepHash with
        /// Database and addOns instead of hashing raw ids. Value attributes are hashed as in
        /// ComputeContentHash. Finally the hash of this object's add-on set is added. It follows
        /// the same attribute order and coverage as DeepEquals, so objects that DeepEquals accepts
        /// should give the same deep hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            crc.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value)
                crc.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedDataOrigin, addOns);
            crc.Add((byte)DurationType.Data);
            if (DurationType.Data == DataEntry.Value)
                crc.Add((byte)DurationType.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, ScheduleDuration, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ScheduleStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ScheduleFinish, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EarlyStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EarlyFinish, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LateStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LateFinish, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, FreeFloat, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, TotalFloat, addOns);
            ImportIO.Add(crc, IsCritical);
            ImportDeepComparison.AddDeepHash(crc, Database, StatusTime, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ActualDuration, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ActualStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ActualFinish, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RemainingTime, addOns);
            ImportIO.Add(crc, Completion);
            // Looks up the add-ons recorded for this object's id. A null dictionary or a missing
            // key both give null.
            var localAddOns = addOns is null ? null : addOns.TryGetValue(IfcId, out var a) ? a : null;
            // Mixes in the hash of the add-on set, so two objects with identical attributes but
            // different add-ons can still hash differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute in declaration order and returns false at the first
        /// difference. Reference attributes are resolved in each object's own database, so entities
        /// in different databases, or under different ids, can still compare equal. The add-on sets
        /// are checked last, only after every attribute has matched.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcTaskTime))
                return false;
            var x = (IfcTaskTime)item;
            if (IfcClassId.IfcTaskTime != x.ClassId())
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            // Enum, bool and double attributes are compared directly, with no database lookup.
            if (DataOrigin != x.DataOrigin)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, x.Database, x.UserDefinedDataOrigin, itemAddOns))
                return false;
            if (DurationType != x.DurationType)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleDuration, thisAddOns, x.Database, x.ScheduleDuration, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, x.Database, x.ScheduleStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, x.Database, x.ScheduleFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EarlyStart, thisAddOns, x.Database, x.EarlyStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EarlyFinish, thisAddOns, x.Database, x.EarlyFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LateStart, thisAddOns, x.Database, x.LateStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LateFinish, thisAddOns, x.Database, x.LateFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, FreeFloat, thisAddOns, x.Database, x.FreeFloat, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, x.Database, x.TotalFloat, itemAddOns))
                return false;
            if (IsCritical != x.IsCritical)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, x.Database, x.StatusTime, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualDuration, thisAddOns, x.Database, x.ActualDuration, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, x.Database, x.ActualStart, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, x.Database, x.ActualFinish, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RemainingTime, thisAddOns, x.Database, x.RemainingTime, itemAddOns))
                return false;
            if (Completion != x.Completion)
                return false;
            // As in DeepHash, a null dictionary or an id with no entry gives a null add-on list.
            var localAddOns = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out var a) ? a : null;
            var otherLocalAddOns = itemAddOns is null ? null : itemAddOns.TryGetValue(x.IfcId, out var y) ? y : null;
            // The two add-on lists are compared in their respective databases. This is the last
            // condition, so it decides the result when all attributes match.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, localAddOns, thisAddOns, x.Database, otherLocalAddOns, itemAddOns, true);
        }

        #endregion //Equality
    }
}
