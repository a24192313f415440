/*
 * Models a work-time entry with a name, a data-origin enum, a user-defined origin and three
 * references for the recurrence pattern, start and finish, all held as readonly entries. Objects
 * are created in one of three ways. The public constructor computes a CRC32 content hash and
 * registers the object. Spawn first looks for an equal stored object and reuses it. The parser
 * turns STEP text fields into entries. The constructors, parser, ToString, content hash, deep hash
 * and deep equality all use the same attribute order, so a change to one must be mirrored in the
 * others.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2 {

    /// <summary>
    /// IfcWorkTime represents information about the recurring pattern of work in a production calendar. The pattern may be recurring daily, weekly, monthly, relative to the position within the month, or by a more complex set of rules.
    /// </summary>
    public sealed class IfcWorkTime : IfcSchedulingTime {

        /// <summary>
        /// IfcRecurrencePattern: Identifies the recurrence pattern of the work schedule. If no pattern is provided the StartDate and FinishDate should be used for the scheduling data.
        /// </summary>
        public readonly Entry<IfcId> RecurrencePattern;

        /// <summary>
        /// IfcDate : References when this work time starts.
        /// </summary>
        public readonly Entry<IfcId> StartDate;

        /// <summary>
        /// IfcDate : References when this work time finishes.
        /// </summary>
        public readonly Entry<IfcId> FinishDate;

        /// <inheritdoc/>
        public override IfcClassId ClassId() => IfcClassId.IfcWorkTime;

        /// <summary>
        /// Constructs IfcWorkTime from the readonly attributes of the IFC schema (in the specified order).
        /// </summary>
        public IfcWorkTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> startDate_5, Entry<IfcId> finishDate_6) : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6)) { AddToDatabase(); }

        /// <summary>
        /// [Deduplicates] Constructs IfcWorkTime from the readonly attributes of the IFC schema (in the specified order), with an explicit contentHash.
        /// </summary>
        private IfcWorkTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> startDate_5, Entry<IfcId> finishDate_6, uint contentHash) : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash) {
            // Only the three attributes added here are stored; the first three and the content
            // hash go to the base constructor. This constructor does not register the object,
            // which lets Spawn build a detached probe with a null database.
            RecurrencePattern = recurrencePattern_4;
            StartDate = startDate_5;
            FinishDate = finishDate_6;
        }

        /// <summary>
        /// [Deduplicates] Creates a new, frozen IfcWorkTime or returns a matching IfcWorkTime from the database.
        /// </summary>
        public static IfcWorkTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> startDate_5, Entry<IfcId> finishDate_6) {
            // The hash is computed once and passed to both the probe and any new object, so the
            // lookup and the stored object use the same value.
            var contentHash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6);
            // The probe has a null database and IfcId.Null and serves only as a search key for
            // ExistingIfcId.
            var matches = db.ExistingIfcId(new IfcWorkTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6, contentHash));
            // When several stored objects match, the smallest id wins: matches with ids 17 and 9
            // return object 9. A null result is treated as no match.
            if (matches != null) return (IfcWorkTime)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            // New ids continue after the current maximum, so if MaxIfcId returns 41 the object
            // gets 42. The private constructor avoids recomputing the hash, which is why
            // AddToDatabase is called explicitly on the next line.
            var newObj = new IfcWorkTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        /// <summary>
        /// [Parses] Tries to read the IFC spf data as an IfcWorkTime.
        /// </summary>
        public static (bool, IfcBase) TryWorkTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
            // Parsing never stops at a bad field. Each failure logs an error, clears allOk and
            // substitutes a Null entry, so the caller still gets an object together with the flag.
            var allOk = true;
            string s;
            // Fields missing from a short list are read as "$", the STEP unset marker. With only
            // four fields, for example, indices 4 and 5 are both parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$";
            // DataOrigin is the only enum attribute, so its fallback uses the enum's NULL member
            // instead of IfcId.Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcDataOriginEnum> dataOrigin_2)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + s); dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedDataOrigin_3)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> recurrencePattern_4)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); recurrencePattern_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> startDate_5)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); startDate_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> finishDate_6)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); finishDate_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The public constructor is used, so the parsed object is registered under the
            // caller's id even when allOk is false.
            return (allOk, new IfcWorkTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6));
        }

        /// <inheritdoc/>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCWORKTIME(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(DataOrigin) + "," + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," + ImportIO.ToIfcString(RecurrencePattern) + "," + ImportIO.SelectToIfcString(StartDate, Database) + "," + ImportIO.SelectToIfcString(FinishDate, Database) + ");";

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Base references come first, then the three own references. An entry contributes only
            // when it holds a value whose id is not null.
            foreach (var refId in base.ReferencedIfcIds()) yield return refId;
            if (RecurrencePattern.Data == DataEntry.Value) { var tmp = RecurrencePattern.Value; if (!tmp.IsNull) yield return RecurrencePattern.Value; }
            if (StartDate.Data == DataEntry.Value) { var tmp = StartDate.Value; if (!tmp.IsNull) yield return StartDate.Value; }
            if (FinishDate.Data == DataEntry.Value) { var tmp = FinishDate.Value; if (!tmp.IsNull) yield return FinishDate.Value; }
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The object's own id and every reference are translated through map, so the copy
            // points at the copied counterparts in the other database.
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var name_1 = Name.IfcIdCopy(map);
            var userDefinedDataOrigin_3 = UserDefinedDataOrigin.IfcIdCopy(map);
            var recurrencePattern_4 = RecurrencePattern.IfcIdCopy(map);
            var startDate_5 = StartDate.IfcIdCopy(map);
            var finishDate_6 = FinishDate.IfcIdCopy(map);
            // DataOrigin is an enum value rather than a reference, so it is passed unchanged. The
            // public constructor registers the copy in other.
            new IfcWorkTime(other, newId, name_1, DataOrigin, userDefinedDataOrigin_3, recurrencePattern_4, startDate_5, finishDate_6);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item) => item is IfcWorkTime o && Name == o.Name && DataOrigin == o.DataOrigin && UserDefinedDataOrigin == o.UserDefinedDataOrigin && RecurrencePattern == o.RecurrencePattern && StartDate == o.StartDate && FinishDate == o.FinishDate;

        /// <summary>
        /// Folds the six attributes into a CRC32 in constructor order. Changing that order changes
        /// every hash and therefore which objects Spawn treats as matches.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> startDate_5, Entry<IfcId> finishDate_6) {
            var hash = new Crc32();
            ImportIO.Add(hash, name_1);
            // The Data state byte is hashed first and the enum byte only when a value is present,
            // so a Null entry hashes the same whatever enum value it carries.
            hash.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value) hash.Add((byte)dataOrigin_2.Value);
            ImportIO.Add(hash, userDefinedDataOrigin_3);
            ImportIO.Add(hash, recurrencePattern_4);
            ImportIO.Add(hash, startDate_5);
            ImportIO.Add(hash, finishDate_6);
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Unlike the content hash, each reference is hashed through Database by what it points
            // to. Two objects with equal referenced content but different ids can therefore hash
            // alike.
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            hash.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value) hash.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, UserDefinedDataOrigin, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RecurrencePattern, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, StartDate, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, FinishDate, addOns);
            // The add-ons registered under this object's id are hashed last. A null addOns map or
            // a missing key passes null to the set hash.
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Checks follow the DeepHash order and return false at the first difference.
            // DataOrigin is compared directly because it holds no reference.
            if (!(item is IfcWorkTime o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (DataOrigin != o.DataOrigin) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, o.Database, o.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RecurrencePattern, thisAddOns, o.Database, o.RecurrencePattern, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, StartDate, thisAddOns, o.Database, o.StartDate, itemAddOns)) return false;
            // Once every attribute agrees, the add-on lists of both objects, each looked up by
            // that object's own id in its own map, decide the result.
            if (!ImportDeepComparison.DeepEquals(Database, FinishDate, thisAddOns, o.Database, o.FinishDate, itemAddOns)) return false;            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var y) ? y : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, o.Database, otherAddOns, itemAddOns, true);
        }
    }
}
