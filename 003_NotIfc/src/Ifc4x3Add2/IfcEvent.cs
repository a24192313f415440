/*
 * Represents an event record in a database of exchange-format records: a process subtype with a
 * predefined type, a trigger type, and two attributes that hold references to other records. New
 * objects come from three places: Spawn for brand-new events, TryEventFromIfcString for parsed
 * records, and AddCopyTo when copying into another database. Each of these goes through the public
 * constructor, which hashes the content and registers the object. Comparison works at two depths.
 * SameData and SameContent compare the stored entries directly. DeepHash and DeepEquals follow
 * references through the owning database and also take in add-on lists keyed by this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcEvent : IfcProcess
	{
		/// <summary>
		/// Each attribute is an Entry that pairs a DataEntry state with a value. The value counts
		/// only when Data is DataEntry.Value, and ReferencedIfcIds and both hashes check that
		/// before reading it.
		/// </summary>
		public readonly Entry<IfcEventTypeEnum> PredefinedType;
		/// <summary>
		/// Enum-valued like PredefinedType, so it is written, hashed and compared directly rather
		/// than resolved through the database.
		/// </summary>
		public readonly Entry<IfcEventTriggerTypeEnum> EventTriggerType;
		/// <summary>
		/// Holds the id of another record rather than the value itself. ToString renders it through
		/// the database, and ReferencedIfcIds reports it as a dependency.
		/// </summary>
		public readonly Entry<IfcId> UserDefinedEventTriggerType;
		/// <summary>
		/// Also the id of another record, handled like UserDefinedEventTriggerType in output,
		/// references, copying and deep comparison.
		/// </summary>
		public readonly Entry<IfcId> EventOccurenceTime;

		public override IfcClassId ClassId() { return IfcClassId.IfcEvent; }

		/// <summary>
		/// Computes the content hash before the object exists, from every attribute except GlobalId
		/// and OwnerHistory, so the hash matches what SameContent compares. Two events that differ
		/// only in those two fields get the same hash.
		/// </summary>
		public IfcEvent(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11)) 
		{
			// Registration runs after all fields are set, so the database sees a complete object.
			// Spawn, parsing and copying all end here.
			AddToDatabase();
		}

		/// <summary>
		/// Only sets fields and passes the hash to the base. It does not register the object, and
		/// it is reached only through the public constructor.
		/// </summary>
		private IfcEvent(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash)
		{
			PredefinedType = predefinedType_8;
			EventTriggerType = eventTriggerType_9;
			UserDefinedEventTriggerType = userDefinedEventTriggerType_10;
			EventOccurenceTime = eventOccurenceTime_11;
		}

		/// <summary>
		/// Creates a new event with a fresh id in db and refuses any guid the database already
		/// holds.
		/// </summary>
		public static IfcEvent Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11)
		{
			// The type pattern matches only when the lookup returns an id. An unknown guid passes,
			// and a known one throws before anything is built.
			if (db.GetIfcIdForGuid(globalId_1) is IfcId) { throw new Exception("IfcEvent.Spawn : database already contains guid " + globalId_1.IfcGuid); }

			// The new id is one past the current maximum: a database whose highest id is 41 gives
			// this event 42. The public constructor then registers it.
			return new IfcEvent(db, new IfcId((Int32)(db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11);
		}

		/// <summary>
		/// Builds an event from the split attribute strings of one record. data[0] is not read
		/// here, because the guid arrives separately as globalId_1. Each later slot is parsed in
		/// schema order, and a slot past the end of data is read as "$". For example, a record with
		/// 9 items leaves the last two attributes as whatever "$" parses to.
		/// </summary>
		public static (bool, IfcBase) TryEventFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string parameter;
			bool success = true;
			
			parameter = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> ownerHistory_2))
			{
				// A parse failure does not stop the remaining attributes. The error is reported,
				// the flag is cleared, and the attribute falls back to a null entry so
				// construction can still go ahead.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> longDescription_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcEventTypeEnum> predefinedType_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcEventTypeEnum> from " + parameter);
				// Enum attributes fall back to the enum's NULL member instead of a null id.
				predefinedType_8 = new Entry<IfcEventTypeEnum>(DataEntry.Null, IfcEventTypeEnum.NULL);
			}

			parameter = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcEventTriggerTypeEnum> eventTriggerType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcEventTriggerTypeEnum> from " + parameter);
				eventTriggerType_9 = new Entry<IfcEventTriggerTypeEnum>(DataEntry.Null, IfcEventTriggerTypeEnum.NULL);
			}

			parameter = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> userDefinedEventTriggerType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				userDefinedEventTriggerType_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			parameter = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> eventOccurenceTime_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEvent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
				eventOccurenceTime_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}


			// The object is built and registered even when success is false. Callers must check
			// the flag, not the returned object, to know whether every attribute parsed.
			return (success, new IfcEvent(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11));
		}

		/// <summary>
		/// Writes the record in the exchange text format with attributes in schema order.
		/// Select-typed attributes go through the database so the referenced value can be rendered;
		/// owner history and enums are written directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEVENT(" + GlobalId.ToIfcString() + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(LongDescription, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(EventTriggerType) + "," + ImportIO.SelectToIfcString(UserDefinedEventTriggerType, Database) + "," + ImportIO.SelectToIfcString(EventOccurenceTime, Database) + ");";
		}

		/// <summary>
		/// Yields the ids this event points to: base attributes first, then its own two id-valued
		/// attributes, each only when present and not a null id. An event with both set adds two
		/// ids after the base ones.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) { yield return id; }
			if (UserDefinedEventTriggerType.Data == DataEntry.Value)
			{
				IfcId temp = UserDefinedEventTriggerType.Value;
				if (!temp.IsNull) { yield return UserDefinedEventTriggerType.Value; }
			}
			if (EventOccurenceTime.Data == DataEntry.Value)
			{
				IfcId temp = EventOccurenceTime.Value;
				if (!temp.IsNull) { yield return EventOccurenceTime.Value; }
			}
		}

		/// <summary>
		/// Rebuilds this event in other, passing its own id and each id-valued attribute through
		/// map. GlobalId and the two enums are carried over unchanged, and the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId IfcId_temp = IfcId.IfcIdCopy(map);
			Entry<IfcId> OwnerHistory_temp = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> Name_temp = Name.IfcIdCopy(map);
			Entry<IfcId> Description_temp = Description.IfcIdCopy(map);
			Entry<IfcId> ObjectType_temp = ObjectType.IfcIdCopy(map);
			Entry<IfcId> Identification_temp = Identification.IfcIdCopy(map);
			Entry<IfcId> LongDescription_temp = LongDescription.IfcIdCopy(map);
			Entry<IfcId> UserDefinedEventTriggerType_temp = UserDefinedEventTriggerType.IfcIdCopy(map);
			Entry<IfcId> EventOccurenceTime_temp = EventOccurenceTime.IfcIdCopy(map);
			new IfcEvent(other, IfcId_temp, GlobalId, OwnerHistory_temp, Name_temp, Description_temp, ObjectType_temp, Identification_temp, LongDescription_temp, PredefinedType, EventTriggerType, UserDefinedEventTriggerType_temp, EventOccurenceTime_temp);
		}

		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match, and SameContent
		/// checks the remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcEvent)) { return false; }
			IfcEvent other = item as IfcEvent;
			if (GlobalId != other.GlobalId) { return false; }
			if (OwnerHistory != other.OwnerHistory) { return false; }
			if (!SameContent(other)) { return false; }
			return true;
		}

		/// <summary>
		/// Compares stored entries directly, so two events that refer to different ids with equal
		/// content are unequal here. GlobalId and OwnerHistory are left out, matching
		/// ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcEvent)) { return false; }
			IfcEvent other = item as IfcEvent;
			if (Name != other.Name) { return false; }
			if (Description != other.Description) { return false; }
			if (ObjectType != other.ObjectType) { return false; }
			if (Identification != other.Identification) { return false; }
			if (LongDescription != other.LongDescription) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			if (EventTriggerType != other.EventTriggerType) { return false; }
			if (UserDefinedEventTriggerType != other.UserDefinedEventTriggerType) { return false; }
			if (EventOccurenceTime != other.EventOccurenceTime) { return false; }
			return true;
		}

		/// <summary>
		/// Feeds the content attributes to CRC-32 in schema order, so reordering these calls would
		/// change every computed hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11)
		{
			Crc32 crc32_temp = new Crc32();
			crc32_temp.Add(name_3);
			crc32_temp.Add(description_4);
			crc32_temp.Add(objectType_5);
			crc32_temp.Add(identification_6);
			crc32_temp.Add(longDescription_7);
			// For an enum, the state byte is always added and the value byte only when a value is
			// present. An unset PredefinedType contributes one byte and a set one contributes two,
			// so the two cases hash through different byte sequences.
			crc32_temp.Add((byte)predefinedType_8.Data);
			if (predefinedType_8.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)predefinedType_8.Value);
			}
			crc32_temp.Add((byte)eventTriggerType_9.Data);
			if (eventTriggerType_9.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)eventTriggerType_9.Value);
			}
			crc32_temp.Add(userDefinedEventTriggerType_10);
			crc32_temp.Add(eventOccurenceTime_11);
			return crc32_temp.Inverse;
		}

		/// <summary>
		/// An event is not attached as an add-on to any other record, so this yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes content by following each id-valued attribute into Database through AddDeepHash,
		/// so events whose referenced content is equal hash alike even under different ids. Enums
		/// are mixed in the same way as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32_temp = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, LongDescription, addOns);
			crc32_temp.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)PredefinedType.Value);
			}
			crc32_temp.Add((byte)EventTriggerType.Data);
			if (EventTriggerType.Data == DataEntry.Value)
			{
				crc32_temp.Add((byte)EventTriggerType.Value);
			}
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, UserDefinedEventTriggerType, addOns);
			ImportDeepComparison.AddDeepHash(crc32_temp, Database, EventOccurenceTime, addOns);
			// Looks up this event's add-on list by its own id. A null dictionary and a missing key
			// both give null, which is still passed on to DeepHashExpressSet.
			List<IfcId> associatedElements_Addon_List = addOns is null ? null : addOns.TryGetValue(IfcId, out List<IfcId> associatedElements_Addon_List_temp) ? associatedElements_Addon_List_temp : null;
			crc32_temp.Add(SharedDeepComparison.DeepHashExpressSet(Database, associatedElements_Addon_List, addOns, true));

			return crc32_temp.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash in the same attribute order and returns false at the first difference.
		/// Referenced values are compared across the two databases, and enums are compared
		/// directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcEvent)) { return false; }
			IfcEvent other = item as IfcEvent;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			if (EventTriggerType != other.EventTriggerType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedEventTriggerType, thisAddOns, other.Database, other.UserDefinedEventTriggerType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, EventOccurenceTime, thisAddOns, other.Database, other.EventOccurenceTime, itemAddOns)) { return false; }
			List<IfcId> thisAddOns_associatedElements_Addon_List = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_associatedElements_Addon_List_temp) ? thisAddOns_associatedElements_Addon_List_temp : null;
			// Looks up the other side's add-on list by other.IfcId in itemAddOns, since the two
			// events may carry different ids in their own databases.
			List<IfcId> itemAddOns_associatedElements_Addon_List = itemAddOns is null ? null : itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemAddOns_associatedElements_Addon_List_temp) ? itemAddOns_associatedElements_Addon_List_temp : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_associatedElements_Addon_List, thisAddOns, other.Database, itemAddOns_associatedElements_Addon_List, itemAddOns, true)) { return false; }

			return true;
		}
	}
}
