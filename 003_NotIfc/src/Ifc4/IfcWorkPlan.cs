/*
 * Represents one IFC4 work plan record held in an IfcDatabase, and moves it between its STEP text
 * form, its in-memory form and other databases. Import reads the positional attribute strings with
 * TryWorkPlanFromIfcString, and ToString writes them back in the same order. AddCopyTo remaps ids
 * through a caller-supplied map. SpawnDeepCopyTo first spawns every referenced entity and then
 * reuses an equal work plan already in the target, or creates a new one there. A CRC32 content
 * hash over every attribute except GlobalId and OwnerHistory feeds the target lookup, and
 * SameContent, DeepHash and DeepEquals compare the same attributes that the hash covers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
public sealed class IfcWorkPlan : IfcWorkControl {
	/// <summary>
	/// Holds the work plan type, which is the only attribute this class adds to IfcWorkControl. It
	/// is assigned only in the private constructor and is never changed afterwards, so the stored
	/// content hash stays valid.
	/// </summary>
	public readonly Entry<IfcWorkPlanTypeEnum> PredefinedType;
	/// <inheritdoc/>
	public override IfcClassId ClassId() => IfcClassId.IfcWorkPlan;
	/// <summary>
	/// Computes the content hash from the content attributes and then registers the new object in
	/// the database, so every caller of this constructor gets an object that is already stored. The
	/// hash is built from attributes 3 to 14 only, so two plans that differ only in GlobalId or
	/// OwnerHistory get the same hash.
	/// </summary>
	public IfcWorkPlan(
		IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
		Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7,
		Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11,
		Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14)) { AddToDatabase(); }

	/// <summary>
	/// Builds the object with a hash the caller has already computed and does not add it to any
	/// database. SpawnDeepCopyTo uses this to make a probe object with a null database and to
	/// create a spawn that it registers itself.
	/// </summary>
	private IfcWorkPlan(
		IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
		Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7,
		Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11,
		Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, contentHash) {
		PredefinedType = predefinedType_14;
	}

	public static IfcWorkPlan Spawn(
		IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
		Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7,
		Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11,
		Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14) {
		// A GlobalId may belong to only one object in a database. A duplicate is rejected here
		// rather than replacing or shadowing the existing entry.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWorkPlan.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one above the current maximum. For example, a database whose highest id is
		// 41 gives the new plan id 42.
		return new IfcWorkPlan(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14);
	}

	/// <summary>
	/// Index 0 of data is not read here, because the global id arrives already parsed as
	/// globalId_1. Each later index is parsed separately, and a parse failure logs an error, clears
	/// success and substitutes a null entry, so one bad field never stops the others from being
	/// read. The object is still built, and through the public constructor added to the database,
	/// even when success is false.
	/// </summary>
	public static (bool, IfcBase) TryWorkPlanFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		bool success = true;
		string text;
		// Missing trailing attributes are treated as "$", the STEP null token. For example, a list
		// of 5 strings leaves indices 5 to 13 parsed as "$".
		text = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 5 ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> identification_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 6 ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> creationDate_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); creationDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 7 ? data[7] : "$";
		// This fallback uses an empty id collection instead of IfcId.Null because the attribute is
		// a list of references.
		if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> creators_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text); creators_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		text = data.Count > 8 ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> purpose_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); purpose_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 9 ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> duration_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); duration_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 10 ? data[10] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> totalFloat_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); totalFloat_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 11 ? data[11] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> startTime_12)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); startTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 12 ? data[12] : "$";
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> finishTime_13)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text); finishTime_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		text = data.Count > 13 ? data[13] : "$";
		// When the enum text cannot be parsed, the enum's NULL member is stored with a null data
		// flag.
		if (!ImportIO.TryFromIfcString(text, out Entry<IfcWorkPlanTypeEnum> predefinedType_14)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWorkPlanTypeEnum> from " + text); predefinedType_14 = new Entry<IfcWorkPlanTypeEnum>(DataEntry.Null, IfcWorkPlanTypeEnum.NULL); }
		// The returned flag tells the caller whether every field parsed. The object in the tuple
		// exists and is stored either way.
		return (success, new IfcWorkPlan(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14));
	}

	/// <summary>
	/// Writes the attributes in the same positional order that TryWorkPlanFromIfcString reads them.
	/// The select-typed attributes go through SelectToIfcString with the owning database, which the
	/// plain reference attributes do not need.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCWORKPLAN(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(CreationDate, Database) + "," + ImportIO.ToIfcString(Creators) + "," + ImportIO.SelectToIfcString(Purpose, Database) + "," + ImportIO.SelectToIfcString(Duration, Database) + "," + ImportIO.SelectToIfcString(TotalFloat, Database) + "," + ImportIO.SelectToIfcString(StartTime, Database) + "," + ImportIO.SelectToIfcString(FinishTime, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
	/// <summary>
	/// PredefinedType is an enum and holds no references, so the base class's referenced ids are
	/// the complete set.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	/// <summary>
	/// The map must already hold an entry for this object's id and for every id it references. The
	/// copy keeps the same GlobalId and is registered in other by the public constructor.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var id = IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		var identification_6 = Identification.IfcIdCopy(map);
		var creationDate_7 = CreationDate.IfcIdCopy(map);
		var creators_8 = Creators.IfcIdCopy(map);
		var purpose_9 = Purpose.IfcIdCopy(map);
		var duration_10 = Duration.IfcIdCopy(map);
		var totalFloat_11 = TotalFloat.IfcIdCopy(map);
		var startTime_12 = StartTime.IfcIdCopy(map);
		var finishTime_13 = FinishTime.IfcIdCopy(map);
		// PredefinedType is passed unchanged because it contains no ids that would need remapping.
		new IfcWorkPlan(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, PredefinedType);
	}

	public override void SpawnDeepCopyTo(
		Dictionary<IfcId, IfcId> map, 
		Dictionary<IfcId, List<IfcId>> thisAddOns, 
		IfcDatabase target, 
		Dictionary<IfcId, List<IfcId>> targetAddOns) {
		// An id that is already mapped has been copied or matched before. Skipping it keeps an
		// entity that is reached through several references from being spawned twice.
		if (!map.ContainsKey(IfcId)) {
			// Referenced entities are spawned first, and each call returns the target-side entry.
			// This way the hash and the candidate comparison below work on target ids.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var creationDate_7 = CreationDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var creators_8 = Creators.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var purpose_9 = Purpose.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var duration_10 = Duration.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var totalFloat_11 = TotalFloat.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var startTime_12 = StartTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var finishTime_13 = FinishTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The source GlobalId is kept unless the target already uses it, in which case a fresh
			// guid is generated. This keeps the uniqueness rule that Spawn enforces.
			var globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
			var content_hash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, PredefinedType);
			// Builds a probe object with no database and a null id, only to ask the target for ids
			// of existing objects that may match. The probe is never registered.
			var existing = target.ExistingIfcId(new IfcWorkPlan(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, PredefinedType, content_hash));
			if (existing != null) {
				// Candidates are tried in ascending id order, so when several objects match, the
				// same lowest-id object is always chosen.
				foreach (var ifcId_otherCandidate in existing.OrderBy(x => x.Id)) {
					var other_object = (IfcWorkPlan) target.GetObject(ifcId_otherCandidate);
					// A deep-equal candidate is reused: this id is mapped to it and nothing new is
					// created, which removes duplicates across merged databases.
					if (DeepEquals(thisAddOns, other_object, targetAddOns, false)) {
						map.Add(IfcId, ifcId_otherCandidate);
						return;
					}
				}
			}
			// The new object gets the next id after the target's current maximum and reuses the
			// hash computed above.
			var spawn = new IfcWorkPlan(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, PredefinedType, content_hash);
			// Registration is explicit here because the private constructor does not register the
			// object.
			spawn.AddToDatabase();
			// The mapping is recorded before any add-ons are spawned, so add-ons that refer back
			// to this plan can resolve it through the map.
			map.Add(IfcId, spawn.IfcId);
			// Add-ons are objects listed under this id in thisAddOns. Each one that still exists
			// in the source database is spawned and hooked to the new object's id.
			if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null) {
				foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing, because a work plan is never an add-on of another object. This matches AddOnTo
	/// returning no hook ids.
	/// </summary>
	public override void SpawnAddOnTo(
		Dictionary<IfcId, IfcId> map, 
		Dictionary<IfcId, List<IfcId>> thisAddOns, 
		IfcDatabase target, 
		Dictionary<IfcId, List<IfcId>> targetAddOns, 
		IfcId hookId) {
	}

	/// <summary>
	/// Adds identity to the content check: two plans with equal content but a different GlobalId or
	/// OwnerHistory are not the same data.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item == null) return false;
		if (!(item is IfcWorkPlan casted)) return false;
		if(GlobalId != casted.GlobalId) return false;
		if(OwnerHistory != casted.OwnerHistory) return false;
		return SameContent(casted);
	}

	/// <summary>
	/// Compares only the attributes covered by ComputeContentHash. Creators goes through
	/// ContentEqualsExpressSet instead of the != used for single entries, because it is a
	/// collection.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if (item == null) return false;
		if (!(item is IfcWorkPlan casted)) return false;
		if(Name != casted.Name) return false;
		if(Description != casted.Description) return false;
		if(ObjectType != casted.ObjectType) return false;
		if(Identification != casted.Identification) return false;
		if(CreationDate != casted.CreationDate) return false;
		if(!Creators.ContentEqualsExpressSet(casted.Creators)) return false;
		if(Purpose != casted.Purpose) return false;
		if(Duration != casted.Duration) return false;
		if(TotalFloat != casted.TotalFloat) return false;
		if(StartTime != casted.StartTime) return false;
		if(FinishTime != casted.FinishTime) return false;
		if(PredefinedType != casted.PredefinedType) return false;
		return true;
	}

	/// <summary>
	/// The attributes are added in a fixed order, so reordering these calls changes every stored
	/// hash and breaks matching against hashes computed before the change.
	/// </summary>
	private static uint ComputeContentHash(
		Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6,
		Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10,
		Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkPlanTypeEnum> predefinedType_14) {
		var crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		ImportIO.Add(crc, identification_6);
		ImportIO.Add(crc, creationDate_7);
		ImportExtensions.AddExpressSet(crc, creators_8);
		ImportIO.Add(crc, purpose_9);
		ImportIO.Add(crc, duration_10);
		ImportIO.Add(crc, totalFloat_11);
		ImportIO.Add(crc, startTime_12);
		ImportIO.Add(crc, finishTime_13);
		// The data flag byte is always added, and the enum value byte is added only when a value
		// is present. This keeps a null type from hashing the same as any stored value.
		crc.Add((byte) predefinedType_14.Data);
		if (predefinedType_14.Data == DataEntry.Value) crc.Add((byte) predefinedType_14.Value);
		return crc.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Unlike ComputeContentHash, this hash follows references into the database, so two plans
	/// whose referenced entities differ only by id hash alike when the content of those entities
	/// matches.
	/// </summary>
	public override uint DeepHash(
		Dictionary<IfcId, List<IfcId>> addOns,
		bool callAsAddOn) {
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, CreationDate, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Creators, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Purpose, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Duration, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, TotalFloat, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, StartTime, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, FinishTime, addOns);
		crc.Add((byte) PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
		// The add-ons registered under this plan's id also count toward the hash. When there is no
		// add-on map or no entry, null is passed, and the set hash below is computed with that
		// null instead of add-on ids.
		var sub = addOns != null && addOns.TryGetValue(IfcId, out var e) ? e : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, sub, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Mirrors DeepHash attribute by attribute, comparing each side within its own database.
	/// Objects that are deep-equal should therefore also give equal deep hashes.
	/// </summary>
	public override bool DeepEquals(
		Dictionary<IfcId, List<IfcId>> thisAddOns,
		IIfcBase item,
		Dictionary<IfcId, List<IfcId>> itemAddOns,
		bool callAsAddOn) {
		if (item == null) return false;
		if (!(item is IfcWorkPlan casted)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, casted.Database, casted.Identification, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, CreationDate, thisAddOns, casted.Database, casted.CreationDate, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEqualsExpressSet(Database, Creators, thisAddOns, casted.Database, casted.Creators, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, casted.Database, casted.Purpose, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Duration, thisAddOns, casted.Database, casted.Duration, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, casted.Database, casted.TotalFloat, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, casted.Database, casted.StartTime, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, FinishTime, thisAddOns, casted.Database, casted.FinishTime, itemAddOns)) return false;
		// The enum holds no references, so a direct comparison is enough here.
		if (PredefinedType != casted.PredefinedType) return false;
		// After the attributes, the add-on sets attached to each plan must also be deep-equal,
		// each looked up in its own add-on map.
		var thisSub = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var e) ? e : null;
		var itemSub = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var i) ? i : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSub, thisAddOns, casted.Database, itemSub, itemAddOns, true);
	}

}
}
