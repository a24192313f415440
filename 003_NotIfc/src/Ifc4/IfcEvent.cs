namespace NotIfc.Ifc4
{
using QGuid = Obtevia.QGuid;
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;
using static ImportIO;

/// <summary>
/// Event process that adds four attributes to IfcProcess. PredefinedType and EventTriggerType hold
/// enum values, and the other two hold ids into the same database.
/// </summary>
public sealed class IfcEvent : IfcProcess {
	public readonly Entry<IfcEventTypeEnum> PredefinedType;
	public readonly Entry<IfcEventTriggerTypeEnum> EventTriggerType;
	public readonly Entry<IfcId> UserDefinedEventTriggerType;
	public readonly Entry<IfcId> EventOccurenceTime;

	/* file related constructor */
	public override IfcClassId ClassId() { return IfcClassId.IfcEvent; }
	/// <summary>
	/// File constructor. The content hash covers every attribute except GlobalId and OwnerHistory,
	/// so two events that differ only in those hash alike.
	/// </summary>
	public IfcEvent(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11)) {
			// Only this constructor registers the object. The private one leaves it out of any
			// database, so it can also serve as a lookup probe.
			AddToDatabase();
		}

	/// <summary>
	/// Takes a precomputed hash and does not call AddToDatabase. Callers that need the object
	/// stored must add it themselves.
	/// </summary>
	private IfcEvent(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash) {
		PredefinedType = predefinedType_8;
		EventTriggerType = eventTriggerType_9;
		UserDefinedEventTriggerType = userDefinedEventTriggerType_10;
		EventOccurenceTime = eventOccurenceTime_11;
	}

	/* user related constructor */
	public static IfcEvent Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11) {
		// GlobalId must be unique within a database, so a second object with the same guid is
		// refused rather than overwritten.
		if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcEvent.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one past the current maximum, e.g. a maximum of 41 gives 42.
		return new IfcEvent(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11);
	}

	/* object into .Ifc file format */

	public static (bool, IfcBase) TryEventFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
		// A failed field clears success but parsing goes on, so every bad field is reported and
		// the object is still built.
		bool success = true;
		//in class IfcRoot.GlobalId = globalId_1 : Entry<IfcGloballyUniqueId>
		//in class IfcRoot.OwnerHistory = ownerHistory_2 : Entry<IfcOwnerHistory>
		string ownerHistoryStr = 1 < data.Count ? data[1] : "$";
		// On failure the field becomes an unset Null entry, so the constructor always gets a
		// usable value.
		if (!ImportIO.TryFromIfcString(ownerHistoryStr, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ownerHistoryStr}"); ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcRoot.Name = name_3 : Entry<IfcLabel>
		string nameStr = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(nameStr, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {nameStr}"); name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcRoot.Description = description_4 : Entry<IfcText>
		string descriptionStr = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(descriptionStr, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {descriptionStr}"); description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcObject.ObjectType = objectType_5 : Entry<IfcLabel>
		string objectTypeStr = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(objectTypeStr, out Entry<IfcId> objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {objectTypeStr}"); objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcProcess.Identification = identification_6 : Entry<IfcIdentifier>
		string identificationStr = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(identificationStr, out Entry<IfcId> identification_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {identificationStr}"); identification_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcProcess.LongDescription = longDescription_7 : Entry<IfcText>
		string longDescriptionStr = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(longDescriptionStr, out Entry<IfcId> longDescription_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {longDescriptionStr}"); longDescription_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcEvent.PredefinedType = predefinedType_8 : Entry<IfcEventTypeEnum>
		string predefinedTypeStr = 7 < data.Count ? data[7] : "$";
		// Enum fields fall back to their NULL member, not IfcId.Null.
		if (!ImportIO.TryFromIfcString(predefinedTypeStr, out Entry<IfcEventTypeEnum> predefinedType_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcEventTypeEnum> from {predefinedTypeStr}"); predefinedType_8 = new Entry<IfcEventTypeEnum>( DataEntry.Null, IfcEventTypeEnum.NULL);}
		//in class IfcEvent.EventTriggerType = eventTriggerType_9 : Entry<IfcEventTriggerTypeEnum>
		string eventTriggerTypeStr = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(eventTriggerTypeStr, out Entry<IfcEventTriggerTypeEnum> eventTriggerType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcEventTriggerTypeEnum> from {eventTriggerTypeStr}"); eventTriggerType_9 = new Entry<IfcEventTriggerTypeEnum>( DataEntry.Null, IfcEventTriggerTypeEnum.NULL);}
		//in class IfcEvent.UserDefinedEventTriggerType = userDefinedEventTriggerType_10 : Entry<IfcLabel>
		string userDefinedEventTriggerTypeStr = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(userDefinedEventTriggerTypeStr, out Entry<IfcId> userDefinedEventTriggerType_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {userDefinedEventTriggerTypeStr}"); userDefinedEventTriggerType_10 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		//in class IfcEvent.EventOccurenceTime = eventOccurenceTime_11 : Entry<IfcDateTimeSelect>
		string eventOccurenceTimeStr = 10 < data.Count ? data[10] : "$";
		if (!ImportIO.TryFromIfcString(eventOccurenceTimeStr, out Entry<IfcId> eventOccurenceTime_11)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, $"IfcEvent {id.ToIfcString()} : Cannot parse Entry<IfcId> from {eventOccurenceTimeStr}"); eventOccurenceTime_11 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
		// The object is created and registered even when success is false. The flag only tells the
		// caller that some fields were replaced.
		return (success, new IfcEvent(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, eventTriggerType_9, userDefinedEventTriggerType_10, eventOccurenceTime_11));
	}
	/// <summary>
	/// The attribute order must match the indices read in TryEventFromIfcString. Enum fields and
	/// OwnerHistory are written directly, and the select-typed fields are resolved through
	/// Database.
	/// </summary>
	public override string ToString() { return $"{IfcId.ToIfcString()}= IFCEVENT({(global::ImportIO.ToIfcString(GlobalId))},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{Identification.SelectToIfcString(Database)},{LongDescription.SelectToIfcString(Database)},{PredefinedType.ToIfcString()},{EventTriggerType.ToIfcString()},{UserDefinedEventTriggerType.SelectToIfcString(Database)},{EventOccurenceTime.SelectToIfcString(Database)});"; }

	/* handling references */
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		// The base references come first. The two enum fields hold no ids and are not listed.
		foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
		// Only set entries with a non-null id count as references.
		if (UserDefinedEventTriggerType.Data == DataEntry.Value) { IfcId id = UserDefinedEventTriggerType.Value; if (!id.IsNull) yield return UserDefinedEventTriggerType.Value; }
		if (EventOccurenceTime.Data == DataEntry.Value) { IfcId id = EventOccurenceTime.Value; if (!id.IsNull) yield return EventOccurenceTime.Value; }
	}

	/* higher order copy (to grow copies and views (recursively)) */
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		IfcId idCopy = IfcId.IfcIdCopy(map); //important to do first to ensure mapping is correct for recursive objects
		Entry<IfcId> ownerHistory_2C = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> name_3C = Name.IfcIdCopy(map);
		Entry<IfcId> description_4C = Description.IfcIdCopy(map);
		Entry<IfcId> objectType_5C = ObjectType.IfcIdCopy(map);
		Entry<IfcId> identification_6C = Identification.IfcIdCopy(map);
		Entry<IfcId> longDescription_7C = LongDescription.IfcIdCopy(map);
		Entry<IfcId> userDefinedEventTriggerType_10C = UserDefinedEventTriggerType.IfcIdCopy(map);
		Entry<IfcId> eventOccurenceTime_11C = EventOccurenceTime.IfcIdCopy(map);
		// Enum fields hold no ids, so they are copied unchanged. The constructor registers the
		// copy in other under the original GlobalId.
		new IfcEvent(other, idCopy, GlobalId, ownerHistory_2C, name_3C, description_4C, objectType_5C, identification_6C, longDescription_7C, PredefinedType, EventTriggerType, userDefinedEventTriggerType_10C, eventOccurenceTime_11C);
	}

	/* copy that handles also all underlying data (which are added and returned as map) */
	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		// An object already in map was copied before. Returning here stops repeated copies and
		// endless recursion on cycles.
		if (map.ContainsKey(this.IfcId)) return;
		// References are spawned first, so the hash and the lookup below use their ids in target.
		Entry<IfcId> ownerHistory_2C = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); //note c# type inference is not powerfull enough (to infer that entry simply does not contain a sharable type)
		Entry<IfcId> name_3C = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> description_4C = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> objectType_5C = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> identification_6C = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> longDescription_7C = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> userDefinedEventTriggerType_10C = UserDefinedEventTriggerType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> eventOccurenceTime_11C = EventOccurenceTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		// The GlobalId is kept when target does not have it yet. Otherwise a fresh guid avoids a
		// clash.
		QGuid targetGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
		// The hash uses the mapped ids, so it can match objects that already exist in target.
		uint contentHash = ComputeContentHash(name_3C, description_4C, objectType_5C, identification_6C, longDescription_7C, PredefinedType, EventTriggerType, userDefinedEventTriggerType_10C, eventOccurenceTime_11C);
		// The probe has a null database and a null id and is never registered. It only carries the
		// content and hash used for the lookup.
		IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcEvent(null, IfcId.Null, targetGuid, ownerHistory_2C, name_3C, description_4C, objectType_5C, identification_6C, longDescription_7C, PredefinedType, EventTriggerType, userDefinedEventTriggerType_10C, eventOccurenceTime_11C, contentHash));
		// Candidates are tried in ascending id order, so the lowest matching id is reused every
		// time.
		if (existing != null) foreach (IfcId eId in existing.OrderBy(x => x.Id)) {
			IfcEvent e = (IfcEvent)target.GetObject(eId);
			if (DeepEquals(thisAddOns, e, targetAddOns, false)) { //note that we ditch all "add-ons" for this object, as future objects cannot refer to them directly (via a map)
				map.Add(this.IfcId, eId);
				return;
			}
		}
		// The private constructor does not register the object, hence the explicit AddToDatabase
		// that follows.
		IfcEvent obj = new IfcEvent(target, new IfcId(target.MaxIfcId() + 1), targetGuid, ownerHistory_2C, name_3C, description_4C, objectType_5C, identification_6C, longDescription_7C, PredefinedType, EventTriggerType, userDefinedEventTriggerType_10C, eventOccurenceTime_11C, contentHash);
		obj.AddToDatabase();
		// The mapping is added before the add-ons are spawned, so add-ons that point back at this
		// object resolve to the new id.
		map.Add(this.IfcId, obj.IfcId);
		// Add-ons are copied only when a new object was made, and ids that no longer resolve are
		// skipped.
		if (thisAddOns.TryGetValue(this.IfcId, out var itemObjs)) if (itemObjs != null) foreach (IfcBase item in itemObjs.Select(id => Database.GetObject(id)).Where(x => x != null)) {
			item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, obj.IfcId);
		}
	}
	/// <summary>
	/// Empty because AddOnTo yields nothing, so an IfcEvent never hangs off another object.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { } //copy add-ons refering to this object

	/* Checking for equality of content and data. Two checks:  */
	public override bool SameData(IIfcBase item) {
		if (item == null) return false; //fast and simple checks first
		// SameData also requires the same GlobalId and OwnerHistory. SameContent checks only the
		// fields that go into the content hash.
		if (item is IfcEvent x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory) return SameContent(x); //then, be specific
		return false; //fallback
	}
	public override bool SameContent(IIfcBase item) { //then, be specific
		if (item == null) return false; //fast and simple checks first
		// Entries are compared as stored, so referenced ids must be equal; the referenced objects
		// themselves are not compared.
		if (item is IfcEvent x && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && Identification == x.Identification && LongDescription == x.LongDescription && PredefinedType == x.PredefinedType && EventTriggerType == x.EventTriggerType && UserDefinedEventTriggerType == x.UserDefinedEventTriggerType && EventOccurenceTime == x.EventOccurenceTime) return true;
		return false; //fallback
	}
	/// <summary>
	/// The fields and their order match SameContent. Objects that are equal there therefore hash
	/// alike, which ExistingIfcId lookups depend on.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcEventTypeEnum> predefinedType_8, Entry<IfcEventTriggerTypeEnum> eventTriggerType_9, Entry<IfcId> userDefinedEventTriggerType_10, Entry<IfcId> eventOccurenceTime_11) {
		Crc32 crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(objectType_5);
		crc.Add(identification_6);
		crc.Add(longDescription_7);
		// The data state goes in before the value, so an unset entry and a set one hash
		// differently even when the value bytes would match.
		crc.Add((byte)(predefinedType_8.Data));
		if (predefinedType_8.Data == DataEntry.Value) crc.Add((byte)(predefinedType_8.Value));
		crc.Add((byte)(eventTriggerType_9.Data));
		if (eventTriggerType_9.Data == DataEntry.Value) crc.Add((byte)(eventTriggerType_9.Value));
		crc.Add(userDefinedEventTriggerType_10);
		crc.Add(eventOccurenceTime_11);
		return crc.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
	/// <summary>
	/// Unlike the content hash, this follows references into their content and includes this
	/// object's add-ons.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		Crc32 crc = new Crc32();
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Identification, addOns);
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, LongDescription, addOns);
		crc.Add((byte)(PredefinedType.Data));
		if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)(PredefinedType.Value));
		crc.Add((byte)(EventTriggerType.Data));
		if (EventTriggerType.Data == DataEntry.Value) crc.Add((byte)(EventTriggerType.Value));
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, UserDefinedEventTriggerType, addOns);
		ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, EventOccurenceTime, addOns);
		// A missing add-on map or entry passes null, which is hashed as an empty set.
		List<IfcId> item = addOns != null && addOns.TryGetValue(this.IfcId, out var it) ? it : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, item, addOns, true));
		return crc.Inverse;
	}
	/// <summary>
	/// Checks the same fields in the same order as DeepHash, and ends with the add-on sets of both
	/// sides.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) return false;
		if (!(item is IfcEvent x)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)x.Database, x.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Identification, thisAddOns, (IfcDataStorage)x.Database, x.Identification, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, LongDescription, thisAddOns, (IfcDataStorage)x.Database, x.LongDescription, itemAddOns)) return false;
		// Enum entries hold no references, so a direct comparison is enough.
		if (x.PredefinedType != PredefinedType) return false;
		if (x.EventTriggerType != EventTriggerType) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, UserDefinedEventTriggerType, thisAddOns, (IfcDataStorage)x.Database, x.UserDefinedEventTriggerType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EventOccurenceTime, thisAddOns, (IfcDataStorage)x.Database, x.EventOccurenceTime, itemAddOns)) return false;
		// Each side looks up its add-ons in its own map, using its own id.
		List<IfcId> item1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var it1) ? it1 : null;
		List<IfcId> item2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var it2) ? it2 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, item1, thisAddOns, x.Database, item2, itemAddOns, true);
	}
}

}
#nullable restore
