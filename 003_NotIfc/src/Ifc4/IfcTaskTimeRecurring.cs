/*
 * Holds a recurring task-time record in an IfcDatabase: the inherited task-time attributes plus
 * one added Recurrence reference. Objects enter a database in three ways: parsed from positional
 * attribute strings, created through Spawn (which reuses an existing object with identical
 * content), or copied from another database by AddCopyTo or SpawnDeepCopyTo. A CRC32 content hash
 * over all 21 attributes is computed before construction and passed to the base. ToString,
 * SameContent, DeepHash and DeepEquals all walk the attributes in that same order.
 * Reference-valued attributes are ids into the owning database, so every copy into another
 * database translates them through an id map.
 */
namespace NotIfc.Ifc4;

using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;

public sealed class IfcTaskTimeRecurring : IfcTaskTime
{
	/// <summary>
	/// The only attribute this class adds is an entry pairing a data tag with an id, set once in
	/// the private constructor. Like the inherited id attributes, it takes part in hashing,
	/// equality, writing and copying. ReferencedIfcIds reports it only when its tag is Value and
	/// the id is not null.
	/// </summary>
	public readonly Entry<IfcId> Recurrence;

	public override IfcClassId ClassId() => IfcClassId.IfcTaskTimeRecurring;

	/// <summary>
	/// Computes the content hash from the same arguments and then registers the object with
	/// AddToDatabase, so anything built here is already in the database when construction ends. The
	/// parser and AddCopyTo rely on this and never add their result themselves.
	/// </summary>
	public IfcTaskTimeRecurring(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, Entry<IfcId> recurrence_21) : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Stores the attributes without registering anything, so it can build a search probe with a
	/// null database. It takes a precomputed hash so that Spawn and SpawnDeepCopyTo compute the
	/// hash once and reuse it for both the probe and the stored object.
	/// </summary>
	private IfcTaskTimeRecurring(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, Entry<IfcId> recurrence_21, uint contentHash) : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, contentHash)
	{
		Recurrence = recurrence_21;
	}

	/// <summary>
	/// Returns an existing object with identical content when the database holds one; otherwise it
	/// creates and registers a new one. Calling it again with the same arguments therefore does not
	/// add duplicates.
	/// </summary>
	public static IfcTaskTimeRecurring Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, Entry<IfcId> recurrence_21)
	{
		var hash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21);
		// The probe has a null database and IfcId.Null and comes from the private constructor, so
		// it is never added. It serves only as the search key; a null result means no object with
		// this content exists.
		var sameConetntIds = db.ExistingIfcId(new IfcTaskTimeRecurring(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21, hash));
		if (!(sameConetntIds is null))
			return (IfcTaskTimeRecurring)db.GetObject(new IfcId(sameConetntIds.Select(x => x.Id).Min()));
		// The new id is one past the current maximum, so MaxIfcId 41 gives 42. The private
		// constructor is used so that registration happens exactly once, on the next line.
		var item = new IfcTaskTimeRecurring(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21, hash);
		item.AddToDatabase();
		return item;
	}

	/// <summary>
	/// Builds an object from positional strings: data[0] is attribute 1 through data[20] as
	/// attribute 21, matching the numeric suffix on each local. Every attribute is attempted even
	/// after a failure, so each bad one gets its own log line. Any failure makes the result's flag
	/// false, but the object is still built and registered through the public constructor, with
	/// Null-tagged entries in the failed positions.
	/// </summary>
	public static (bool valid, IfcBase ifcBase) TryTaskTimeRecurringFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
	{
		bool valid = true;
		string s;
		// A list shorter than 21 entries is filled out with "$", the STEP marker for an unset
		// attribute. With 19 items, for example, positions 19 and 20 (Completion and Recurrence)
		// read "$".
		s = 0 < data.Count ? data[0] : "$";
		Entry<IfcId> name_1;
		if (!ImportIO.TryFromIfcString(s, out name_1))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			// The Null-tagged fallback keeps the position filled so construction below can
			// proceed. The failure is reported at Debug level only.
			name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 1 < data.Count ? data[1] : "$";
		Entry<IfcDataOriginEnum> dataOrigin_2;
		if (!ImportIO.TryFromIfcString(s, out dataOrigin_2))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + s);
			dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
		}
		s = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> userDefinedDataOrigin_3;
		if (!ImportIO.TryFromIfcString(s, out userDefinedDataOrigin_3))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 3 < data.Count ? data[3] : "$";
		Entry<IfcTaskDurationEnum> durationType_4;
		if (!ImportIO.TryFromIfcString(s, out durationType_4))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTaskDurationEnum> from " + s);
			durationType_4 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
		}
		s = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> scheduleDuration_5;
		if (!ImportIO.TryFromIfcString(s, out scheduleDuration_5))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			scheduleDuration_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 5 < data.Count ? data[5] : "$";
		Entry<IfcId> scheduleStart_6;
		if (!ImportIO.TryFromIfcString(s, out scheduleStart_6))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			scheduleStart_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 6 < data.Count ? data[6] : "$";
		Entry<IfcId> scheduleFinish_7;
		if (!ImportIO.TryFromIfcString(s, out scheduleFinish_7))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			scheduleFinish_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> earlyStart_8;
		if (!ImportIO.TryFromIfcString(s, out earlyStart_8))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			earlyStart_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 8 < data.Count ? data[8] : "$";
		Entry<IfcId> earlyFinish_9;
		if (!ImportIO.TryFromIfcString(s, out earlyFinish_9))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			earlyFinish_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 9 < data.Count ? data[9] : "$";
		Entry<IfcId> lateStart_10;
		if (!ImportIO.TryFromIfcString(s, out lateStart_10))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			lateStart_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 10 < data.Count ? data[10] : "$";
		Entry<IfcId> lateFinish_11;
		if (!ImportIO.TryFromIfcString(s, out lateFinish_11))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			lateFinish_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 11 < data.Count ? data[11] : "$";
		Entry<IfcId> freeFloat_12;
		if (!ImportIO.TryFromIfcString(s, out freeFloat_12))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			freeFloat_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 12 < data.Count ? data[12] : "$";
		Entry<IfcId> totalFloat_13;
		if (!ImportIO.TryFromIfcString(s, out totalFloat_13))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			totalFloat_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 13 < data.Count ? data[13] : "$";
		Entry<bool> isCritical_14;
		if (!ImportIO.TryFromIfcString(s, out isCritical_14))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
			// The false here is only a placeholder stored beside the Null tag.
			isCritical_14 = new Entry<bool>(DataEntry.Null, false);
		}
		s = 14 < data.Count ? data[14] : "$";
		Entry<IfcId> statusTime_15;
		if (!ImportIO.TryFromIfcString(s, out statusTime_15))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			statusTime_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 15 < data.Count ? data[15] : "$";
		Entry<IfcId> actualDuration_16;
		if (!ImportIO.TryFromIfcString(s, out actualDuration_16))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			actualDuration_16 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 16 < data.Count ? data[16] : "$";
		Entry<IfcId> actualStart_17;
		if (!ImportIO.TryFromIfcString(s, out actualStart_17))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			actualStart_17 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 17 < data.Count ? data[17] : "$";
		Entry<IfcId> actualFinish_18;
		if (!ImportIO.TryFromIfcString(s, out actualFinish_18))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			actualFinish_18 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 18 < data.Count ? data[18] : "$";
		Entry<IfcId> remainingTime_19;
		if (!ImportIO.TryFromIfcString(s, out remainingTime_19))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			remainingTime_19 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = 19 < data.Count ? data[19] : "$";
		Entry<double> completion_20;
		if (!ImportIO.TryFromIfcString(s, out completion_20))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
			// As with the bool above, 0.0 is only a placeholder beside the Null tag.
			completion_20 = new Entry<double>(DataEntry.Null, 0.0);
		}
		s = 20 < data.Count ? data[20] : "$";
		Entry<IfcId> recurrence_21;
		if (!ImportIO.TryFromIfcString(s, out recurrence_21))
		{
			valid = false;
			Messages.Handle(Messages.Type.Debug, "IfcTaskTimeRecurring " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			recurrence_21 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		// The caller's id is used as given, not MaxIfcId plus one, so parsed objects keep the ids
		// from their source data.
		return (valid, new IfcTaskTimeRecurring(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, durationType_4, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, isCritical_14, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, completion_20, recurrence_21));
	}

	/// <summary>
	/// Emits the id, the entity keyword and all 21 attributes in the order the parser reads them.
	/// Most id attributes go through SelectToIfcString, which also receives the database. The enum,
	/// bool and double attributes and Recurrence go through ToIfcString.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCTASKTIMERECURRING(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(DataOrigin) + "," + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," + ImportIO.ToIfcString(DurationType) + "," + ImportIO.SelectToIfcString(ScheduleDuration, Database) + "," + ImportIO.SelectToIfcString(ScheduleStart, Database) + "," + ImportIO.SelectToIfcString(ScheduleFinish, Database) + "," + ImportIO.SelectToIfcString(EarlyStart, Database) + "," + ImportIO.SelectToIfcString(EarlyFinish, Database) + "," + ImportIO.SelectToIfcString(LateStart, Database) + "," + ImportIO.SelectToIfcString(LateFinish, Database) + "," + ImportIO.SelectToIfcString(FreeFloat, Database) + "," + ImportIO.SelectToIfcString(TotalFloat, Database) + "," + ImportIO.ToIfcString(IsCritical) + "," + ImportIO.SelectToIfcString(StatusTime, Database) + "," + ImportIO.SelectToIfcString(ActualDuration, Database) + "," + ImportIO.SelectToIfcString(ActualStart, Database) + "," + ImportIO.SelectToIfcString(ActualFinish, Database) + "," + ImportIO.SelectToIfcString(RemainingTime, Database) + "," + ImportIO.ToIfcString(Completion) + "," + ImportIO.ToIfcString(Recurrence) + ");";

	/// <summary>
	/// Yields the inherited references first, then Recurrence. An unset Recurrence, or one holding
	/// a null id, adds nothing.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (var v in base.ReferencedIfcIds())
		{
			yield return v;
		}
		if (Recurrence.Data == DataEntry.Value)
		{
			var id = Recurrence.Value;
			if (!id.IsNull) yield return Recurrence.Value;
		}
		yield break;
	}

	/// <summary>
	/// Translates this object's own id and every id-valued attribute through map, which is only
	/// read here. Enum, bool and double attributes hold no ids and are passed unchanged. The public
	/// constructor registers the result in other.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var id = SharedExtensions.IfcIdCopy(IfcId, map);
		var name_1 = ImportExtensions.IfcIdCopy(Name, map);
		var userDefinedDataOrigin_3 = ImportExtensions.IfcIdCopy(UserDefinedDataOrigin, map);
		var scheduleDuration_5 = ImportExtensions.IfcIdCopy(ScheduleDuration, map);
		var scheduleStart_6 = ImportExtensions.IfcIdCopy(ScheduleStart, map);
		var scheduleFinish_7 = ImportExtensions.IfcIdCopy(ScheduleFinish, map);
		var earlyStart_8 = ImportExtensions.IfcIdCopy(EarlyStart, map);
		var earlyFinish_9 = ImportExtensions.IfcIdCopy(EarlyFinish, map);
		var lateStart_10 = ImportExtensions.IfcIdCopy(LateStart, map);
		var lateFinish_11 = ImportExtensions.IfcIdCopy(LateFinish, map);
		var freeFloat_12 = ImportExtensions.IfcIdCopy(FreeFloat, map);
		var totalFloat_13 = ImportExtensions.IfcIdCopy(TotalFloat, map);
		var statusTime_15 = ImportExtensions.IfcIdCopy(StatusTime, map);
		var actualDuration_16 = ImportExtensions.IfcIdCopy(ActualDuration, map);
		var actualStart_17 = ImportExtensions.IfcIdCopy(ActualStart, map);
		var actualFinish_18 = ImportExtensions.IfcIdCopy(ActualFinish, map);
		var remainingTime_19 = ImportExtensions.IfcIdCopy(RemainingTime, map);
		var recurrence_21 = ImportExtensions.IfcIdCopy(Recurrence, map);
		new IfcTaskTimeRecurring(other, id, name_1, DataOrigin, userDefinedDataOrigin_3, DurationType, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, IsCritical, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, Completion, recurrence_21);
	}

	/// <summary>
	/// Copies this object, and everything it references, into target, recording each
	/// source-to-target id pair in map. A target object is reused when it deep-equals this one.
	/// </summary>
	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
	{
		// An id already in map has been handled, so it is skipped. Shared references reached along
		// several paths therefore produce a single copy.
		if (!map.ContainsKey(IfcId))
		{
			// Referenced objects are spawned first, so their target ids exist before this object's
			// hash and probe are built from them.
			var name_1 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			var userDefinedDataOrigin_3 = ImportExtensions.IfcIdSpawn(UserDefinedDataOrigin, Database, thisAddOns, target, targetAddOns, map);
			var scheduleDuration_5 = ImportExtensions.IfcIdSpawn(ScheduleDuration, Database, thisAddOns, target, targetAddOns, map);
			var scheduleStart_6 = ImportExtensions.IfcIdSpawn(ScheduleStart, Database, thisAddOns, target, targetAddOns, map);
			var scheduleFinish_7 = ImportExtensions.IfcIdSpawn(ScheduleFinish, Database, thisAddOns, target, targetAddOns, map);
			var earlyStart_8 = ImportExtensions.IfcIdSpawn(EarlyStart, Database, thisAddOns, target, targetAddOns, map);
			var earlyFinish_9 = ImportExtensions.IfcIdSpawn(EarlyFinish, Database, thisAddOns, target, targetAddOns, map);
			var lateStart_10 = ImportExtensions.IfcIdSpawn(LateStart, Database, thisAddOns, target, targetAddOns, map);
			var lateFinish_11 = ImportExtensions.IfcIdSpawn(LateFinish, Database, thisAddOns, target, targetAddOns, map);
			var freeFloat_12 = ImportExtensions.IfcIdSpawn(FreeFloat, Database, thisAddOns, target, targetAddOns, map);
			var totalFloat_13 = ImportExtensions.IfcIdSpawn(TotalFloat, Database, thisAddOns, target, targetAddOns, map);
			var statusTime_15 = ImportExtensions.IfcIdSpawn(StatusTime, Database, thisAddOns, target, targetAddOns, map);
			var actualDuration_16 = ImportExtensions.IfcIdSpawn(ActualDuration, Database, thisAddOns, target, targetAddOns, map);
			var actualStart_17 = ImportExtensions.IfcIdSpawn(ActualStart, Database, thisAddOns, target, targetAddOns, map);
			var actualFinish_18 = ImportExtensions.IfcIdSpawn(ActualFinish, Database, thisAddOns, target, targetAddOns, map);
			var remainingTime_19 = ImportExtensions.IfcIdSpawn(RemainingTime, Database, thisAddOns, target, targetAddOns, map);
			var recurrence_21 = ImportExtensions.IfcIdSpawn(Recurrence, Database, thisAddOns, target, targetAddOns, map);
			// The hash is built from translated target ids, so it matches objects in target rather
			// than in the source database.
			var hash = ComputeContentHash(name_1, DataOrigin, userDefinedDataOrigin_3, DurationType, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, IsCritical, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, Completion, recurrence_21);
			var sameContentIds = target.ExistingIfcId(new IfcTaskTimeRecurring(null, IfcId.Null, name_1, DataOrigin, userDefinedDataOrigin_3, DurationType, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, IsCritical, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, Completion, recurrence_21, hash));
			if (!(sameContentIds is null))
				foreach (var sameContentId in sameContentIds.OrderBy(x => x.Id))
				{
					var sameContentItem = (IfcTaskTimeRecurring)target.GetObject(sameContentId);
					if (DeepEquals(thisAddOns, sameContentItem, targetAddOns, false))
					{
						// Reuse returns before the add-on step, because a match under DeepEquals
						// already has equal add-ons in target.
						map.Add(IfcId, sameContentId);
						return;
					}
				}
			// With no match, a new object gets id MaxIfcId plus one and is registered. The map
			// entry is written before the add-ons are spawned.
			var item = new IfcTaskTimeRecurring(target, new IfcId(target.MaxIfcId() + 1), name_1, DataOrigin, userDefinedDataOrigin_3, DurationType, scheduleDuration_5, scheduleStart_6, scheduleFinish_7, earlyStart_8, earlyFinish_9, lateStart_10, lateFinish_11, freeFloat_12, totalFloat_13, IsCritical, statusTime_15, actualDuration_16, actualStart_17, actualFinish_18, remainingTime_19, Completion, recurrence_21, hash);
			item.AddToDatabase();
			map.Add(IfcId, item.IfcId);
			// Each add-on listed for this id in thisAddOns is spawned onto the new item, which is
			// passed as the hook id. Ids that GetObject cannot resolve are skipped, and a missing
			// or null list spawns nothing.
			if (thisAddOns.TryGetValue(IfcId, out var addOns) && !(addOns is null))
			{
				foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => !(x is null)))
				{
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing, since this entity never attaches to another object as an add-on, matching
	/// AddOnTo returning no ids.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	{
	}

	/// <summary>
	/// For this type, same data means exactly the same as same content.
	/// </summary>
	public override bool SameData(IIfcBase item) => SameContent(item);

	/// <summary>
	/// Compares all 21 attributes with ==, so references are equal only when they name the same id.
	/// Two objects whose referenced objects have equal content but different ids compare unequal
	/// here; DeepEquals handles that case.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is not null && item is IfcTaskTimeRecurring c && Name == c.Name && DataOrigin == c.DataOrigin && UserDefinedDataOrigin == c.UserDefinedDataOrigin && DurationType == c.DurationType && ScheduleDuration == c.ScheduleDuration && ScheduleStart == c.ScheduleStart && ScheduleFinish == c.ScheduleFinish && EarlyStart == c.EarlyStart && EarlyFinish == c.EarlyFinish && LateStart == c.LateStart && LateFinish == c.LateFinish && FreeFloat == c.FreeFloat && TotalFloat == c.TotalFloat && IsCritical == c.IsCritical && StatusTime == c.StatusTime && ActualDuration == c.ActualDuration && ActualStart == c.ActualStart && ActualFinish == c.ActualFinish && RemainingTime == c.RemainingTime && Completion == c.Completion && Recurrence == c.Recurrence)
			return true;
		return false;
	}

	/// <summary>
	/// Feeds all attributes into a CRC32 in declaration order and returns the accumulator's
	/// Inverse. Reordering or adding an attribute changes every resulting hash.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcTaskDurationEnum> durationType_4, Entry<IfcId> scheduleDuration_5, Entry<IfcId> scheduleStart_6, Entry<IfcId> scheduleFinish_7, Entry<IfcId> earlyStart_8, Entry<IfcId> earlyFinish_9, Entry<IfcId> lateStart_10, Entry<IfcId> lateFinish_11, Entry<IfcId> freeFloat_12, Entry<IfcId> totalFloat_13, Entry<bool> isCritical_14, Entry<IfcId> statusTime_15, Entry<IfcId> actualDuration_16, Entry<IfcId> actualStart_17, Entry<IfcId> actualFinish_18, Entry<IfcId> remainingTime_19, Entry<double> completion_20, Entry<IfcId> recurrence_21)
	{
		var c = new Crc32();
		ImportIO.Add(c, name_1);
		// For enum attributes the tag byte is always added, and the value byte only when the tag
		// is Value. Two Null-tagged entries therefore hash alike whatever placeholder member they
		// carry.
		c.Add((byte)dataOrigin_2.Data);
		if (dataOrigin_2.Data == DataEntry.Value)
			c.Add((byte)dataOrigin_2.Value);
		ImportIO.Add(c, userDefinedDataOrigin_3);
		c.Add((byte)durationType_4.Data);
		if (durationType_4.Data == DataEntry.Value)
			c.Add((byte)durationType_4.Value);
		ImportIO.Add(c, scheduleDuration_5);
		ImportIO.Add(c, scheduleStart_6);
		ImportIO.Add(c, scheduleFinish_7);
		ImportIO.Add(c, earlyStart_8);
		ImportIO.Add(c, earlyFinish_9);
		ImportIO.Add(c, lateStart_10);
		ImportIO.Add(c, lateFinish_11);
		ImportIO.Add(c, freeFloat_12);
		ImportIO.Add(c, totalFloat_13);
		ImportIO.Add(c, isCritical_14);
		ImportIO.Add(c, statusTime_15);
		ImportIO.Add(c, actualDuration_16);
		ImportIO.Add(c, actualStart_17);
		ImportIO.Add(c, actualFinish_18);
		ImportIO.Add(c, remainingTime_19);
		ImportIO.Add(c, completion_20);
		ImportIO.Add(c, recurrence_21);

		return c.Inverse;
	}

	/// <summary>
	/// Returns no ids because this object hooks onto no other object.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

	/// <summary>
	/// Uses the same attribute order as ComputeContentHash, but each reference is hashed through
	/// AddDeepHash with this database and addOns. The result therefore depends on what the
	/// referenced objects contain, not on their raw ids. Enum, bool and double attributes are added
	/// directly, as in the content hash.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var c = new Crc32();
		ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
		c.Add((byte)DataOrigin.Data);
		if (DataOrigin.Data == DataEntry.Value)
			c.Add((byte)DataOrigin.Value);
		ImportDeepComparison.AddDeepHash(c, Database, UserDefinedDataOrigin, addOns);
		c.Add((byte)DurationType.Data);
		if (DurationType.Data == DataEntry.Value)
			c.Add((byte)DurationType.Value);
		ImportDeepComparison.AddDeepHash(c, Database, ScheduleDuration, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ScheduleStart, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ScheduleFinish, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, EarlyStart, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, EarlyFinish, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, LateStart, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, LateFinish, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, FreeFloat, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, TotalFloat, addOns);
		ImportIO.Add(c, IsCritical);
		ImportDeepComparison.AddDeepHash(c, Database, StatusTime, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ActualDuration, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ActualStart, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ActualFinish, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, RemainingTime, addOns);
		ImportIO.Add(c, Completion);
		ImportDeepComparison.AddDeepHash(c, Database, Recurrence, addOns);

		// A null addOns dictionary, or one without an entry for this id, passes a null add-on
		// list. The add-on set's hash is then mixed into the total.
		var addOn = !(addOns is null) && addOns.TryGetValue(IfcId, out var _addOn) ? _addOn : null;
		c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

		return c.Inverse;
	}

	/// <summary>
	/// Returns false for null or any other type, then compares attributes in declaration order and
	/// stops at the first difference. References are compared across the two databases through
	/// ImportDeepComparison, so objects with different ids in different databases can still be
	/// equal. Enum, bool and double attributes are compared directly.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item is null) return false;
		var c = item as IfcTaskTimeRecurring;
		if (c is null) return false;

		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
		if (DataOrigin != c.DataOrigin) return false;
		if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, c.Database, c.UserDefinedDataOrigin, itemAddOns)) return false;
		if (DurationType != c.DurationType) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ScheduleDuration, thisAddOns, c.Database, c.ScheduleDuration, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ScheduleStart, thisAddOns, c.Database, c.ScheduleStart, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ScheduleFinish, thisAddOns, c.Database, c.ScheduleFinish, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, EarlyStart, thisAddOns, c.Database, c.EarlyStart, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, EarlyFinish, thisAddOns, c.Database, c.EarlyFinish, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, LateStart, thisAddOns, c.Database, c.LateStart, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, LateFinish, thisAddOns, c.Database, c.LateFinish, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, FreeFloat, thisAddOns, c.Database, c.FreeFloat, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, c.Database, c.TotalFloat, itemAddOns)) return false;
		if (IsCritical != c.IsCritical) return false;
		if (!ImportDeepComparison.DeepEquals(Database, StatusTime, thisAddOns, c.Database, c.StatusTime, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ActualDuration, thisAddOns, c.Database, c.ActualDuration, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ActualStart, thisAddOns, c.Database, c.ActualStart, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ActualFinish, thisAddOns, c.Database, c.ActualFinish, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, RemainingTime, thisAddOns, c.Database, c.RemainingTime, itemAddOns)) return false;
		if (Completion != c.Completion) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Recurrence, thisAddOns, c.Database, c.Recurrence, itemAddOns)) return false;

		// Each side looks up its add-on list in its own dictionary by its own id, and a missing
		// entry becomes null. The two lists are then compared as sets, so equality also requires
		// matching add-ons.
		var addOn = !(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out var _addOn) ? _addOn : null;
		var addOnC = !(itemAddOns is null) && itemAddOns.TryGetValue(c.IfcId, out var _addOnC) ? _addOnC : null;
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, c.Database, addOnC, itemAddOns, true)) return false;

		return true;
	}
}
