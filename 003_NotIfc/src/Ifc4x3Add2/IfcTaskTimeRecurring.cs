/*
 * Defines a task-time entity that adds one more reference, Recurrence, to the inherited task-time
 * attributes, and gives it construction, parsing, text output, copying and comparison. Objects can
 * enter a database in three ways. The public constructor, used by the parser and by AddCopyTo,
 * computes a CRC-32 content hash and calls AddToDatabase. Spawn first asks the database for an
 * object with the same content and reuses the lowest-numbered match. The private constructor only
 * builds the object. Attribute order 1 to 21 is shared by the constructors, the parser's token
 * indices 0 to 20, ToString, the content hash and the comparisons, so adding or moving an
 * attribute means changing all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4x3Add2
{
   /// <summary>
   /// Holds the 20 task-time attributes through IfcTaskTime and stores only Recurrence itself.
   /// Because the class is sealed, the pattern matches in SameContent and DeepEquals accept exactly
   /// this type and no subclass.
   /// </summary>
   public sealed class IfcTaskTimeRecurring : IfcTaskTime
   {
      #region Attributes set
      /// <summary>
      /// The twenty-first attribute and the only one this class stores. It is readonly and set once
      /// in the private constructor, so the content hash passed in at construction stays matched to
      /// it.
      /// </summary>
      public readonly Entry<IfcId> Recurrence;
      #endregion

      /// <summary>
      /// Returns the fixed class tag for this type; no attribute affects it.
      /// </summary>
      public override IfcClassId ClassId() { return IfcClassId.IfcTaskTimeRecurring; }

      /// <summary>
      /// Builds and registers an object under a caller-chosen id. The content hash is computed from
      /// the same 21 arguments and handed to the private constructor, and then AddToDatabase runs.
      /// Unlike Spawn, it does not look for an existing match, so parsing or copying can leave two
      /// objects with identical content under different ids.
      /// </summary>
      public IfcTaskTimeRecurring(IfcDatabase database, IfcId id,
         Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, 
         Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4,
         Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, 
         Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, 
         Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, 
         Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, 
         Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, 
         Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, 
         Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, 
         Entry<IfcId> remainingTime_19, Entry<double> completion_20, Entry<IfcId> recurrence_21)
         : this(database, id, 
         name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,
         scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
         earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
         totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
         actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21,
         ComputeContentHash(name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,
         scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
         earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
         totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
         actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21))
      { AddToDatabase(); }
      
      /// <summary>
      /// Stores everything without registering: the base receives the first 20 attributes and the
      /// precomputed hash, and only Recurrence is kept here. Spawn uses it both for its probe
      /// object, with a null database and IfcId.Null, and for the new object, which Spawn then
      /// registers itself.
      /// </summary>
      private IfcTaskTimeRecurring(IfcDatabase database, IfcId id,
         Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, 
         Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4,
         Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, 
         Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, 
         Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, 
         Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, 
         Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, 
         Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, 
         Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, 
         Entry<IfcId> remainingTime_19, Entry<double> completion_20, 
         Entry<IfcId> recurrence_21, uint contentHash)
         : base(database, id, 
         name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,
         scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
         earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
         totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
         actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20, 
         contentHash)
      { Recurrence = recurrence_21; }

      /// <summary>
      /// Returns an object in db that has these attributes, creating one only when the database
      /// reports no match. Example: if ExistingIfcId yields ids 12 and 7, the object with id 7 is
      /// returned. If it yields null and MaxIfcId returns 41, a new object is created with id 42.
      /// </summary>
      public static IfcTaskTimeRecurring Spawn(IfcDatabase db, Entry<IfcId> name_1, 
         Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, 
         Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, 
         Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, 
         Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, 
         Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, 
         Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, 
         Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, 
         Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, 
         Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, 
         Entry<double> completion_20, Entry<IfcId> recurrence_21)
      {
         // Computed once and shared by the probe and the new object, so both carry the same hash
         // the public constructor would compute for these arguments.
         uint contentHash = ComputeContentHash(name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,
            scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
            earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
            totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
            actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21);
         // The probe goes through the private constructor, so it is never added to any database;
         // it only describes the wanted content to ExistingIfcId.
         IEnumerable<IfcId> existingIds = db.ExistingIfcId(
            new IfcTaskTimeRecurring(null, IfcId.Null, name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  
            durationType_4,  scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
            earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
            totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
            actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21,  
            contentHash));
         // Among several matches the smallest numeric Id wins, so repeated calls with the same
         // arguments return the same object as long as the set of matches is unchanged.
         if (existingIds != null) return (IfcTaskTimeRecurring)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
         // The new id is one above the current maximum, so it lies above every id MaxIfcId
         // reports.
         IfcTaskTimeRecurring newItem = new IfcTaskTimeRecurring(db, new IfcId(db.MaxIfcId() + 1),
            name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,  scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
             earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
             totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
             actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21,
             contentHash);
         // Needed because the private constructor skips registration; without this call the
         // returned object would not be in db.
         newItem.AddToDatabase();
         return newItem; 
      }
      
      /// <summary>
      /// Builds an object from the attribute tokens of one record, with data[0] holding attribute 1
      /// and data[20] holding attribute 21; tokens past index 20 are ignored. Every field is tried
      /// even after an earlier one fails, so a single call logs each bad token, and each failed
      /// field becomes a Null entry. The object is built and registered through the public
      /// constructor whatever the validity flag says, so the caller must check the first tuple
      /// item.
      /// </summary>
      public static (bool, IfcBase) TryTaskTimeRecurringFromIfcString(
         IfcDatabase database, IfcId id, QGuid c, List<string> data)
      {
         // Starts true and can only turn false, so one bad token marks the whole record invalid.
         bool isValid = true;
         // An absent token is replaced by "$", so a list shorter than 21 items is parsed field by
         // field instead of throwing. For example, with 19 tokens, Completion and Recurrence are
         // both read from "$".
         string p = 0 < data.Count ? data[0] : "$";
         // On failure the message names the entity id and the raw token, isValid turns false, and
         // the out value is overwritten with a Null entry so the constructor still receives a
         // defined argument.
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> name_1))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 1 < data.Count ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcDataOriginEnum> dataOrigin_2))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + p);
            // Enum fields fall back to the enum's NULL member with a Null data state.
            dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
         }
         p = 2 < data.Count ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> userDefinedDataOrigin_3))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 3 < data.Count ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcTaskDurationEnum> durationType_4))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTaskDurationEnum> from " + p);
            durationType_4 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
         }
         p = 4 < data.Count ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> scheduleDuration_5))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            scheduleDuration_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 5 < data.Count ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> scheduleStart_6))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            scheduleStart_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 6 < data.Count ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> scheduleFinish_7))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            scheduleFinish_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 7 < data.Count ? data[7] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> earlyStart_8))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            earlyStart_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 8 < data.Count ? data[8] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> earlyFinish_9))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            earlyFinish_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 9 < data.Count ? data[9] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> lateStart_10))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            lateStart_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 10 < data.Count ? data[10] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> lateFinish_11))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            lateFinish_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 11 < data.Count ? data[11] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> freeFloat_12))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            freeFloat_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 12 < data.Count ? data[12] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> totalFloat_13))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            totalFloat_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 13 < data.Count ? data[13] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<bool> isCritical_14))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + p);
            // The bool fallback holds false, but its Null data state marks it as unset.
            isCritical_14 = new Entry<bool>(DataEntry.Null, false);
         }
         p = 14 < data.Count ? data[14] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> statusTime_15))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            statusTime_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 15 < data.Count ? data[15] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> actualDuration_16))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            actualDuration_16 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 16 < data.Count ? data[16] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> actualStart_17))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            actualStart_17 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 17 < data.Count ? data[17] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> actualFinish_18))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            actualFinish_18 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 18 < data.Count ? data[18] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> remainingTime_19))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            remainingTime_19 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         p = 19 < data.Count ? data[19] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<double> completion_20))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + p);
            // Completion falls back to 0 with a Null state, so a failed parse differs from a
            // parsed 0 only by its Data state.
            completion_20 = new Entry<double>(DataEntry.Null, 0);
         }
         // Recurrence is the last token read, at index 20.
         p = 20 < data.Count ? data[20] : "$";
         if (!ImportIO.TryFromIfcString(p, out Entry<IfcId> recurrence_21))
         { isValid = false;
            Messages.Handle(Messages.Type.Error, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            recurrence_21 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         // Returns the validity flag together with the object; by this point the object is already
         // in database, because the public constructor called AddToDatabase.
         return (isValid, new IfcTaskTimeRecurring(database, id,  name_1,  dataOrigin_2,  userDefinedDataOrigin_3,  durationType_4,
            scheduleDuration_5,  scheduleStart_6,  scheduleFinish_7,  earlyStart_8,
            earlyFinish_9,  lateStart_10,  lateFinish_11,  freeFloat_12,
            totalFloat_13,  isCritical_14,  statusTime_15,  actualDuration_16,
            actualStart_17,  actualFinish_18,  remainingTime_19,  completion_20,  recurrence_21));
      }

      /// <summary>
      /// Writes the object as one line: its id, "= IFCTASKTIMERECURRING(", the 21 attributes
      /// separated by commas in parser order, and a closing ");".
      /// </summary>
      public override string ToString()
      {
         // Reference attributes go through SelectToIfcString with Database, while DataOrigin,
         // DurationType, IsCritical, Completion and Recurrence go through ToIfcString with no
         // database. Keep this order in step with the parser indices, or a written line would read
         // back with its attributes shifted.
         return ImportIO.ToIfcString(IfcId) + "= IFCTASKTIMERECURRING(" + ImportIO.SelectToIfcString(Name, Database) + 
            "," + ImportIO.ToIfcString(DataOrigin) + "," + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + 
            "," + ImportIO.ToIfcString(DurationType) + "," + ImportIO.SelectToIfcString(ScheduleDuration, Database) + 
            "," + ImportIO.SelectToIfcString(ScheduleStart, Database) + 
            "," + ImportIO.SelectToIfcString(ScheduleFinish, Database) + 
            "," + ImportIO.SelectToIfcString(EarlyStart, Database) + "," + ImportIO.SelectToIfcString(EarlyFinish, Database) + 
            "," + ImportIO.SelectToIfcString(LateStart, Database) + 
            "," + ImportIO.SelectToIfcString(LateFinish, Database) + 
            "," + ImportIO.SelectToIfcString(FreeFloat, Database) + 
            "," + ImportIO.SelectToIfcString(TotalFloat, Database) + "," + ImportIO.ToIfcString(IsCritical) + 
            "," + ImportIO.SelectToIfcString(StatusTime, Database) + 
            "," + ImportIO.SelectToIfcString(ActualDuration, Database) + 
            "," + ImportIO.SelectToIfcString(ActualStart, Database) + 
            "," + ImportIO.SelectToIfcString(ActualFinish, Database) + 
            "," + ImportIO.SelectToIfcString(RemainingTime, Database) + 
            "," + ImportIO.ToIfcString(Completion) + "," + ImportIO.ToIfcString(Recurrence) + ");";
      }

      /// <summary>
      /// Lists the ids this object points at: first whatever the base yields, then Recurrence.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Inherited references come first, so a caller sees them before Recurrence.
         foreach (IfcId i in base.ReferencedIfcIds()) yield return i;
         // Recurrence is yielded only when its entry holds a value and that value is not the null
         // id; an unset or null reference adds nothing.
         if (Recurrence.Data == DataEntry.Value)
         { IfcId id = Recurrence.Value; if (!id.IsNull) yield return Recurrence.Value; }  
      } 
      
      /// <summary>
      /// Creates a copy of this object in other, with its own id and every reference entry
      /// translated through the map, while DataOrigin, DurationType, IsCritical and Completion are
      /// passed on unchanged. The copy goes through the public constructor, so its hash is
      /// recomputed from the translated references and it is registered in other. Nothing is
      /// returned.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // The object's own id goes through SharedExtensions.IfcIdCopy, while the reference
         // entries below use ImportExtensions.IfcIdCopy, which takes and returns Entry values.
         IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
         Entry<IfcId> newName = ImportExtensions.IfcIdCopy(Name, map);
         Entry<IfcId> newUserDefinedDataOrigin = ImportExtensions.IfcIdCopy(UserDefinedDataOrigin, map);
         Entry<IfcId> newScheduleDuration = ImportExtensions.IfcIdCopy(ScheduleDuration, map);
         Entry<IfcId> newScheduleStart = ImportExtensions.IfcIdCopy(ScheduleStart, map);
         Entry<IfcId> newScheduleFinish = ImportExtensions.IfcIdCopy(ScheduleFinish, map);
         Entry<IfcId> newEarlyStart = ImportExtensions.IfcIdCopy(EarlyStart, map);
         Entry<IfcId> newEarlyFinish = ImportExtensions.IfcIdCopy(EarlyFinish, map);
         Entry<IfcId> newLateStart = ImportExtensions.IfcIdCopy(LateStart, map);
         Entry<IfcId> newLateFinish = ImportExtensions.IfcIdCopy(LateFinish, map);
         Entry<IfcId> newFreeFloat = ImportExtensions.IfcIdCopy(FreeFloat, map);
         Entry<IfcId> newTotalFloat = ImportExtensions.IfcIdCopy(TotalFloat, map);
         Entry<IfcId> newStatusTime = ImportExtensions.IfcIdCopy(StatusTime, map);
         Entry<IfcId> newActualDuration = ImportExtensions.IfcIdCopy(ActualDuration, map);
         Entry<IfcId> newActualStart = ImportExtensions.IfcIdCopy(ActualStart, map);
         Entry<IfcId> newActualFinish = ImportExtensions.IfcIdCopy(ActualFinish, map);
         Entry<IfcId> newRemainingTime = ImportExtensions.IfcIdCopy(RemainingTime, map);
         // Recurrence is translated through the same map as the inherited references.
         Entry<IfcId> newRecurrence = ImportExtensions.IfcIdCopy(Recurrence, map);
         new IfcTaskTimeRecurring(other, newId, 
            newName,  DataOrigin,  newUserDefinedDataOrigin,  DurationType,
            newScheduleDuration,  newScheduleStart,  newScheduleFinish,  newEarlyStart,
            newEarlyFinish,  newLateStart,  newLateFinish,  newFreeFloat,
            newTotalFloat,  IsCritical,  newStatusTime,  newActualDuration,
            newActualStart,  newActualFinish,  newRemainingTime,  Completion,  newRecurrence);
      } 

      /// <summary>
      /// Here, sameness of data is the same test as sameness of content.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         return SameContent(item);
      }

      /// <summary>
      /// Compares all 21 attributes with the Entry inequality operator and stops at the first
      /// difference. The object's own IfcId and Database are not compared, so two objects with
      /// different ids, even in different databases, count as equal when their entries match.
      /// References are compared as ids, not by what they point at; DeepEquals follows them
      /// instead.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if (item == null) return false;
         if (!(item is IfcTaskTimeRecurring t)) return false;
         if (Name != t.Name) return false;
         if (DataOrigin != t.DataOrigin) return false;
         if (UserDefinedDataOrigin != t.UserDefinedDataOrigin) return false;
         if (DurationType != t.DurationType) return false;
         if (ScheduleDuration != t.ScheduleDuration) return false;
         if (ScheduleStart != t.ScheduleStart) return false;
         if (ScheduleFinish != t.ScheduleFinish) return false;
         if (EarlyStart != t.EarlyStart) return false;
         if (EarlyFinish != t.EarlyFinish) return false;
         if (LateStart != t.LateStart) return false;
         if (LateFinish != t.LateFinish) return false;
         if (FreeFloat != t.FreeFloat) return false;
         if (TotalFloat != t.TotalFloat) return false;
         if (IsCritical != t.IsCritical) return false;
         if (StatusTime != t.StatusTime) return false;
         if (ActualDuration != t.ActualDuration) return false;
         if (ActualStart != t.ActualStart) return false;
         if (ActualFinish != t.ActualFinish) return false;
         if (RemainingTime != t.RemainingTime) return false;
         if (Completion != t.Completion) return false;
         if (Recurrence != t.Recurrence) return false;
         return true;
      }

      /// <summary>
      /// Hashes the 21 attributes, in constructor order, into one CRC-32 value that the
      /// constructors store. Reordering these steps or changing how any attribute is added changes
      /// every resulting hash.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_1, 
         Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, 
         Entry<IfcTaskDurationEnum> durationType_4,
         Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, 
         Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, 
         Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, 
         Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, 
         Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, 
         Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, 
         Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, 
         Entry<double> completion_20, Entry<IfcId> recurrence_21)
      {
         // A fresh accumulator for each call, so nothing carries over between calls.
         Crc32 crc32 = new Crc32();
         ImportIO.Add(crc32, name_1);
         // Enum entries are added by hand. The Data state byte always goes in, and the value byte
         // follows only when the state is Value. As a result, two unset entries hash alike
         // whatever enum member they carry, and an unset entry contributes a different state byte
         // than a set one.
         crc32.Add((byte)dataOrigin_2.Data);
         if (dataOrigin_2.Data == DataEntry.Value) crc32.Add((byte)dataOrigin_2.Value);
         ImportIO.Add(crc32, userDefinedDataOrigin_3);
         // The duration type follows the same two-step pattern.
         crc32.Add((byte)durationType_4.Data);
         if (durationType_4.Data == DataEntry.Value) crc32.Add((byte)durationType_4.Value);
         ImportIO.Add(crc32, scheduleDuration_5);
         ImportIO.Add(crc32, scheduleStart_6);
         ImportIO.Add(crc32, scheduleFinish_7);
         ImportIO.Add(crc32, earlyStart_8);
         ImportIO.Add(crc32, earlyFinish_9);
         ImportIO.Add(crc32, lateStart_10);
         ImportIO.Add(crc32, lateFinish_11);
         ImportIO.Add(crc32, freeFloat_12);
         ImportIO.Add(crc32, totalFloat_13);
         // Bool and double entries go through ImportIO.Add, as the references do.
         ImportIO.Add(crc32, isCritical_14);
         ImportIO.Add(crc32, statusTime_15);
         ImportIO.Add(crc32, actualDuration_16);
         ImportIO.Add(crc32, actualStart_17);
         ImportIO.Add(crc32, actualFinish_18);
         ImportIO.Add(crc32, remainingTime_19);
         ImportIO.Add(crc32, completion_20);
         ImportIO.Add(crc32, recurrence_21);
         // The accumulator's Inverse is what gets stored as the content hash.
         return crc32.Inverse;
      }
      
      /// <summary>
      /// This type yields no ids here.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      { return Enumerable.Empty<IfcId>(); }

      /// <summary>
      /// Hashes content through references rather than id numbers. Each reference goes through
      /// AddDeepHash with this object's Database and the add-on map, while the enums, IsCritical
      /// and Completion are added exactly as in ComputeContentHash. The attribute order matches
      /// DeepEquals; keep it that way so that objects DeepEquals accepts are hashed over the same
      /// attributes.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         Crc32 crc32 = new Crc32();
         ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
         crc32.Add((byte)DataOrigin.Data);
         if (DataOrigin.Data == DataEntry.Value) crc32.Add((byte)DataOrigin.Value);
         ImportDeepComparison.AddDeepHash(crc32, Database, UserDefinedDataOrigin, addOns);
         crc32.Add((byte)DurationType.Data);
         if (DurationType.Data == DataEntry.Value) crc32.Add((byte)DurationType.Value);
         ImportDeepComparison.AddDeepHash(crc32, Database, ScheduleDuration, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, ScheduleStart, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, ScheduleFinish, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, EarlyStart, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, EarlyFinish, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, LateStart, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, LateFinish, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, FreeFloat, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, TotalFloat, addOns);
         ImportIO.Add(crc32, IsCritical);
         ImportDeepComparison.AddDeepHash(crc32, Database, StatusTime, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, ActualDuration, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, ActualStart, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, ActualFinish, addOns);
         ImportDeepComparison.AddDeepHash(crc32, Database, RemainingTime, addOns);
         ImportIO.Add(crc32, Completion);
         ImportDeepComparison.AddDeepHash(crc32, Database, Recurrence, addOns);
         // The add-on list for this object's id is null when there is no map or the map has no
         // entry for the id; both cases reach DeepHashExpressSet as null.
         List<IfcId> thisAddOns = (addOns != null) && addOns.TryGetValue(IfcId, 
            out List<IfcId> thisAddOnList) ? thisAddOnList : null;
         // The hash of the add-on set is folded in last, after all 21 attributes.
         crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return crc32.Inverse;
      }
      
      /// <summary>
      /// Compares two objects attribute by attribute, following references in each object's own
      /// Database, so objects from two databases with different id numbering can still be equal. It
      /// returns false at the first mismatch, and the enums, IsCritical and Completion are compared
      /// directly as in SameContent.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
         IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item== null) return false;
         if (!(item is IfcTaskTimeRecurring o)) return false;
         // Each side is resolved against its own database and add-on map: this object with
         // thisAddOns, the other with itemAddOns.
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
         if (DataOrigin != o.DataOrigin) return false;
         if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, o.Database, o.UserDefinedDataOrigin, itemAddOns)) return false;
         if (DurationType != o.DurationType) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ScheduleDuration, thisAddOns, o.Database, o.ScheduleDuration, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, o.Database, o.ScheduleStart, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, o.Database, o.ScheduleFinish, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, EarlyStart, thisAddOns, o.Database, o.EarlyStart, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, EarlyFinish, thisAddOns, o.Database, o.EarlyFinish, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, LateStart, thisAddOns, o.Database, o.LateStart, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, LateFinish, thisAddOns, o.Database, o.LateFinish, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, FreeFloat, thisAddOns, o.Database, o.FreeFloat, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, o.Database, o.TotalFloat, itemAddOns)) return false;
         if (IsCritical != o.IsCritical) return false;
         if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, o.Database, o.StatusTime, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ActualDuration, thisAddOns, o.Database, o.ActualDuration, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, o.Database, o.ActualStart, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, o.Database, o.ActualFinish, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, RemainingTime, thisAddOns, o.Database, o.RemainingTime, itemAddOns)) return false;
         if (Completion != o.Completion) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Recurrence, thisAddOns, o.Database, o.Recurrence, itemAddOns)) return false;
         // Each add-on list is looked up under its own object's id in its own map, and is null
         // when absent.
         List<IfcId> thisAddOnList = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, 
            out List<IfcId> thisAddOnL) ? thisAddOnL : null;
         List<IfcId> otherAddOnList = (itemAddOns != null) && itemAddOns.TryGetValue(o.IfcId, 
            out List<IfcId> otherAddOnL) ? otherAddOnL : null;
         // The add-on sets are compared last, only after all 21 attributes have matched.
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, o.Database, otherAddOnList, itemAddOns, true);
      }
   }
}
