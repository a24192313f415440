/*
 * Represents a scheduling-time record with four dates, each held as a reference to another record,
 * on top of the base name and data-origin attributes. It has no guid, so Spawn reuses an existing
 * record with identical content instead of adding a duplicate. Spawn builds an unregistered probe
 * with the private constructor, asks the database for matches, and registers a new object only
 * when none is found. Parsing and copying go through the public constructor, which always
 * registers. Shallow comparison, content hashing, deep hashing and deep equality all cover the
 * same seven attributes in the same order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// This entity is used to represent information about the actual and scheduled dates associated with events in an activity.
	/// </summary>
	public sealed class IfcEventTime : IfcSchedulingTime
	{
		/// <summary>
		/// The four dates are ids of other records, and each is considered only when its entry
		/// state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcId> ActualDate;
		public readonly Entry<IfcId> EarlyDate;
		public readonly Entry<IfcId> LateDate;
		public readonly Entry<IfcId> ScheduleDate;

		public override IfcClassId ClassId() { return IfcClassId.IfcEventTime; }

		/// <summary>
		/// Hashes all seven attributes, then registers the object. Parsing and AddCopyTo rely on
		/// this to place the record in the database.
		/// </summary>
		public IfcEventTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
			: this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7)) 
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, which lets Spawn build a probe with a null database and a
		/// null id just to look up matches.
		/// </summary>
		private IfcEventTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7, uint contentHash)
			: base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
		{
			ActualDate = actualDate_4;
			EarlyDate = earlyDate_5;
			LateDate = lateDate_6;
			ScheduleDate = scheduleDate_7;
		}

		/// <summary>
		/// Returns an existing record with equal content if the database has one, otherwise a newly
		/// registered one.
		/// </summary>
		public static IfcEventTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
		{
			uint contentHash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7);
			// The probe carries the precomputed hash and every attribute, so ExistingIfcId can
			// match by content. A null result means there is no match.
			var candidates = db.ExistingIfcId(new IfcEventTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, contentHash));

			if (candidates != null)
			{
				// When several records match, the smallest id wins: candidates 12 and 7 return the
				// object at 7, so repeated calls settle on the same record.
				return (IfcEventTime)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
			}
			// A fresh id is one past the current maximum. The private constructor is used here, so
			// AddToDatabase must be called explicitly.
			var newIfcEventTime = new IfcEventTime(db, new IfcId((Int32)(db.MaxIfcId() + 1)), name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7, contentHash);
			newIfcEventTime.AddToDatabase();
			return newIfcEventTime;
		}

		/// <summary>
		/// Parses the seven attributes from data starting at index 0, and globalId_1 is not used.
		/// Slots past the end of data read as "$". A slot that fails to parse is reported, clears
		/// the flag and becomes a null entry, with the enum DataOrigin falling back to its NULL
		/// member.
		/// </summary>
		public static (bool, IfcBase) TryEventTimeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string parameter;
			bool success = true;
			
			parameter = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> name_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcDataOriginEnum> dataOrigin_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDataOriginEnum> from " + parameter);
				dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
			}

			parameter = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> userDefinedDataOrigin_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> actualDate_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				actualDate_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> earlyDate_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				earlyDate_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> lateDate_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				lateDate_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> scheduleDate_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEventTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				scheduleDate_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}


			// Built and registered even after parse errors, so the flag is the only sign of
			// failure.
			return (success, new IfcEventTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, actualDate_4, earlyDate_5, lateDate_6, scheduleDate_7));
		}

		/// <summary>
		/// Writes the record in schema order. DataOrigin is an enum written directly, and every
		/// other attribute is rendered through the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEVENTTIME(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.ToIfcString(DataOrigin) + "," + ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," + ImportIO.SelectToIfcString(ActualDate, Database) + "," + ImportIO.SelectToIfcString(EarlyDate, Database) + "," + ImportIO.SelectToIfcString(LateDate, Database) + "," + ImportIO.SelectToIfcString(ScheduleDate, Database) + ");";
		}

		/// <summary>
		/// Yields base references first, then each present, non-null date in the order actual,
		/// early, late, schedule.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) { yield return id; }
			if (ActualDate.Data == DataEntry.Value)
			{
				IfcId temp = ActualDate.Value;
				if (!temp.IsNull) { yield return ActualDate.Value; }
			}
			if (EarlyDate.Data == DataEntry.Value)
			{
				IfcId temp = EarlyDate.Value;
				if (!temp.IsNull) { yield return EarlyDate.Value; }
			}
			if (LateDate.Data == DataEntry.Value)
			{
				IfcId temp = LateDate.Value;
				if (!temp.IsNull) { yield return LateDate.Value; }
			}
			if (ScheduleDate.Data == DataEntry.Value)
			{
				IfcId temp = ScheduleDate.Value;
				if (!temp.IsNull) { yield return ScheduleDate.Value; }
			}
		}

		/// <summary>
		/// Recreates the record in other, passing its id and each id-valued attribute through map.
		/// DataOrigin is copied unchanged, and the public constructor registers the copy.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId IfcId_temp = IfcId.IfcIdCopy(map);
			Entry<IfcId> Name_temp = Name.IfcIdCopy(map);
			Entry<IfcId> UserDefinedDataOrigin_temp = UserDefinedDataOrigin.IfcIdCopy(map);
			Entry<IfcId> ActualDate_temp = ActualDate.IfcIdCopy(map);
			Entry<IfcId> EarlyDate_temp = EarlyDate.IfcIdCopy(map);
			Entry<IfcId> LateDate_temp = LateDate.IfcIdCopy(map);
			Entry<IfcId> ScheduleDate_temp = ScheduleDate.IfcIdCopy(map);
			new IfcEventTime(other, IfcId_temp, Name_temp, DataOrigin, UserDefinedDataOrigin_temp, ActualDate_temp, EarlyDate_temp, LateDate_temp, ScheduleDate_temp);
		}

		/// <summary>
		/// With no guid or owner history, full data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Compares stored entries, so equal dates held under different ids compare unequal.
		/// DeepEquals is the check that looks through references.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcEventTime)) { return false; }
			IfcEventTime other = item as IfcEventTime;
			if (Name != other.Name) { return false; }
			if (DataOrigin != other.DataOrigin) { return false; }
			if (UserDefinedDataOrigin != other.UserDefinedDataOrigin) { return false; }
			if (ActualDate != other.ActualDate) { return false; }
			if (EarlyDate != other.EarlyDate) { return false; }
			if (LateDate != other.LateDate) { return false; }
			if (ScheduleDate != other.ScheduleDate) { return false; }
			return true;
		}

		/// <summary>
		/// Uses the same attribute order as SameContent. The enum always adds its state byte and
		/// adds its value byte only when set, so unset and set DataOrigin values enter the hash as
		/// different byte sequences.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> actualDate_4, Entry<IfcId> earlyDate_5, Entry<IfcId> lateDate_6, Entry<IfcId> scheduleDate_7)
		{
			Crc32 crc32_temp = new Crc32();
			crc32_temp.Add(name_1);
			crc32_temp.Add((byte)dataOrigin_2.Data);
			if (dataOrigin_2.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)dataOrigin_2.Value);
			}
			crc32_temp.Add(userDefinedDataOrigin_3);
			crc32_temp.Add(actualDate_4);
			crc32_temp.Add(earlyDate_5);
			crc32_temp.Add(lateDate_6);
			crc32_temp.Add(scheduleDate_7);
			return crc32_temp.Inverse;
		}

		/// <summary>
		/// Not an add-on to any other record, so nothing is returned.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each id-valued attribute into Database, so records with equal referenced content
		/// but different ids hash alike. It then mixes in the add-on list keyed by this record's
		/// id, which is null when the dictionary or the key is missing.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32_temp = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, Name, addOns);
			crc32_temp.Add((byte)DataOrigin.Data);
			if (DataOrigin.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)DataOrigin.Value);
			}
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, UserDefinedDataOrigin, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, ActualDate, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, EarlyDate, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, LateDate, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, ScheduleDate, addOns);
			List<IfcId> associatedElements_Addon_List = addOns is null ? null : addOns.TryGetValue(IfcId, out List<IfcId> associatedElements_Addon_List_temp) ? associatedElements_Addon_List_temp : null;
			crc32_temp.Add(SharedDeepComparison.DeepHashExpressSet(Database, associatedElements_Addon_List, addOns, true));

			return crc32_temp.Inverse;
		}

		/// <summary>
		/// Checks attributes in DeepHash order and stops at the first difference. Before the set
		/// comparison, each add-on list is looked up by its record's own id in its own dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcEventTime)) { return false; }
			IfcEventTime other = item as IfcEventTime;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (DataOrigin != other.DataOrigin) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, other.Database, other.UserDefinedDataOrigin, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ActualDate, thisAddOns, other.Database, other.ActualDate, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, EarlyDate, thisAddOns, other.Database, other.EarlyDate, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LateDate, thisAddOns, other.Database, other.LateDate, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ScheduleDate, thisAddOns, other.Database, other.ScheduleDate, itemAddOns)) { return false; }
			List<IfcId> thisAddOns_associatedElements_Addon_List = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_associatedElements_Addon_List_temp) ? thisAddOns_associatedElements_Addon_List_temp : null;
			List<IfcId> itemAddOns_associatedElements_Addon_List = itemAddOns is null ? null : itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOns_associatedElements_Addon_List_temp) ? itemAddOns_associatedElements_Addon_List_temp : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_associatedElements_Addon_List, thisAddOns, other.Database, itemAddOns_associatedElements_Addon_List, itemAddOns, true)) { return false; }

			return true;
		}
	}
}
