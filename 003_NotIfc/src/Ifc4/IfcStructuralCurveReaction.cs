/*
 * Represents one IFC4 structural curve reaction: the attributes it inherits plus a PredefinedType
 * activity enum. It can be built in several ways: parsed from a list of STEP attribute strings,
 * spawned into a database under a fresh id, copied with an id map, or deep-copied into another
 * database. A CRC32 content hash covers every attribute except GlobalId and OwnerHistory. That is
 * the same set SameContent compares, so equal content always gives an equal hash. A deep copy uses
 * that hash to look for candidate duplicates in the target, and DeepEquals then confirms a match
 * before an existing entity is reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
namespace NotIfc.Ifc4 {
// ENTITY
public sealed class IfcStructuralCurveReaction : IfcStructuralReaction {
#region Attributes
/// The predefined types of activities.
public readonly Entry<IfcStructuralCurveActivityTypeEnum> PredefinedType;
#endregion Attributes
public override IfcClassId ClassId() => IfcClassId.IfcStructuralCurveReaction;
/// <summary>
/// Has an empty body, so nothing is spawned when this entity is reached as another entity's add-on;
/// AddOnTo below likewise reports no hosts.
/// </summary>
public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
}
// note this is an existing entity. It can be reference by other entities
// in the dll, input data is guaranteed to passed validation
public IfcStructuralCurveReaction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10) 
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10)) { AddToDatabase(); }
/// <summary>
/// Takes a precomputed hash and, unlike the public constructor, does not call AddToDatabase. This
/// lets SpawnDeepCopyTo build an unregistered probe with a null database, and register a real
/// instance only after a duplicate search fails.
/// </summary>
IfcStructuralCurveReaction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10, uint contentHash) 
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash) {
	PredefinedType = predefinedType_10;
	}
// spawn a new entity
public static IfcStructuralCurveReaction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10) {
		// A GUID that is already present throws rather than creating a second entity with the same
		// GlobalId.
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcStructuralCurveReaction.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one past the current maximum; if MaxIfcId is 41, the entity becomes #42.
		// The public constructor registers it in db.
		return new IfcStructuralCurveReaction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10); }
// create from ifc text
public static (bool,IfcBase) TryStructuralCurveReactionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
// Parsing goes on after a failure, so every field is tried and every error is reported. The entity
// is still built with Null fallbacks, and the caller learns of failures only through ok.
bool ok = true;
// data[0] is not read here because the GlobalId arrives already parsed as globalId_1, so
// OwnerHistory starts at data[1]. A short list yields "$" (unset) instead of an index error: with
// data.Count of 5, data[5] to data[9] are missing and ObjectPlacement onward all become Null.
var val_3 = data.Count>1 ? data[1] : "$";
// On failure the message names this entity's id and the raw text, and the field is replaced by a
// Null entry with a Null id.
if(!ImportIO.TryFromIfcString(val_3, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_3); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_4 = data.Count>2 ? data[2] : "$";
if(!ImportIO.TryFromIfcString(val_4, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_4); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_5 = data.Count>3 ? data[3] : "$";
if(!ImportIO.TryFromIfcString(val_5, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_5); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_6 = data.Count>4 ? data[4] : "$";
if(!ImportIO.TryFromIfcString(val_6, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_6); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_7 = data.Count>5 ? data[5] : "$";
if(!ImportIO.TryFromIfcString(val_7, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_7); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_8 = data.Count>6 ? data[6] : "$";
if(!ImportIO.TryFromIfcString(val_8, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_8); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_9 = data.Count>7 ? data[7] : "$";
if(!ImportIO.TryFromIfcString(val_9, out Entry<IfcId> appliedLoad_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ val_9); appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
var val_10 = data.Count>8 ? data[8] : "$";
// The enum fallbacks use the enum's NULL member together with DataEntry.Null.
if(!ImportIO.TryFromIfcString(val_10, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from "+ val_10); globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL); }
var val_11 = data.Count>9 ? data[9] : "$";
if(!ImportIO.TryFromIfcString(val_11, out Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcStructuralCurveReaction "+ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralCurveActivityTypeEnum> from "+ val_11); predefinedType_10 = new Entry<IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL); }
	// The public constructor is used here, so the result is added to the database even when ok is
	// false.
	return (ok, new IfcStructuralCurveReaction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10)); }
// create STEP data from this, spacing here corresponds to the EXPRESS definition, including the optional $
public override string ToString() => 
		  ImportIO.ToIfcString(IfcId)+ "= IFCSTRUCTURALCURVEREACTION(" 
				+ global::ImportIO.ToIfcString(GlobalId)+"," 
				+ ImportIO.ToIfcString(OwnerHistory)+","
				+ Name.SelectToIfcString(Database)+","
				+ Description.SelectToIfcString(Database)+","
				+ ObjectType.SelectToIfcString(Database)+","
				+ ImportIO.ToIfcString(ObjectPlacement)+","
				+ ImportIO.ToIfcString(Representation)+","
				+ ImportIO.ToIfcString(AppliedLoad)+","
				+ ImportIO.ToIfcString(GlobalOrLocal)+","
				+ ImportIO.ToIfcString(PredefinedType) 
		  + ");" ;

//////////////////////////////////////////////
public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
	// Builds a new instance with the same IfcId and GlobalId, replacing only placement and
	// representation. A null id becomes a Null entry rather than a Value holding a null id.
	// Because the public constructor runs, the content hash is recomputed with the new ids and the
	// instance is registered.
	return new IfcStructuralCurveReaction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, 
			new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), 
			new Entry<IfcId>(representationId.IsNull   ? DataEntry.Null : DataEntry.Value, representationId), 
			AppliedLoad, GlobalOrLocal, PredefinedType);
}

//// returns all ifc id used in this entity, including OwnerHistory and ObjectPlacement
public override IEnumerable<IfcId> ReferencedIfcIds() {
		// Yields only the base ids; PredefinedType is an enum and adds no references.
		foreach (var id in base.ReferencedIfcIds()) yield return id;
	}
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		// This entity's own id and each id-valued attribute are translated through map; GlobalId
		// and both enums are carried over unchanged.
		var ifcid  = IfcId.IfcIdCopy(map);
		var ifcid_3 = OwnerHistory.IfcIdCopy(map);
		var ifcid_4 = Name.IfcIdCopy(map);
		var ifcid_5 = Description.IfcIdCopy(map);
		var ifcid_6 = ObjectType.IfcIdCopy(map);
		var ifcid_7 = ObjectPlacement.IfcIdCopy(map);
		var ifcid_8 = Representation.IfcIdCopy(map);
		var ifcid_9 = AppliedLoad.IfcIdCopy(map);
		new IfcStructuralCurveReaction(other, ifcid, GlobalId, ifcid_3, ifcid_4, ifcid_5, ifcid_6, ifcid_7, ifcid_8, ifcid_9, GlobalOrLocal, PredefinedType); }
//////
public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
  // An entity already in map was copied earlier, so revisiting it through another reference does
  // nothing.
  if (!map.ContainsKey(IfcId)) {
		// Referenced entities are spawned first, so their target-side ids are known before the
		// hash and the duplicate probe are built.
		Entry<IfcId> ifcid_3 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_4 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_6 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_7 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_8 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		Entry<IfcId> ifcid_9 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
		QGuid globalId  = GlobalId;
		// A GUID already used in the target is replaced by a fresh one, so the copy never collides
		// on GlobalId.
		if (target.GetIfcIdForGuid(GlobalId).HasValue) 
		  globalId  = target.SpawnGuid();
		  // The hash uses the mapped target ids, so it matches entities in the target that hold
		  // the same references.
		  uint contentHash = ComputeContentHash(ifcid_4, ifcid_5, ifcid_6, ifcid_7, ifcid_8, ifcid_9, GlobalOrLocal, PredefinedType);
		// The probe has no database and a Null id and is never registered; it only serves the
		// lookup. A null result means no candidates.
		var existing = target.ExistingIfcId(new IfcStructuralCurveReaction(null, IfcId.Null, globalId, ifcid_3, ifcid_4, ifcid_5, ifcid_6, ifcid_7, ifcid_8, ifcid_9, GlobalOrLocal, PredefinedType, contentHash));
		if (existing != null) {
			// Candidates are tried in ascending id order, so the lowest deep-equal id is reused
			// and no new entity is created.
			foreach (var e in existing.OrderBy(x=>x.Id)) {
				var ent = (IfcStructuralCurveReaction)target.GetObject(e);
				// Passing false for callAsAddOn compares as a standalone entity; the target's own
				// add-on map is used for the candidate.
				if (DeepEquals(thisAddOns, ent, targetAddOns, false)) {
					map.Add(IfcId, e);
					return; } } }
		// The private constructor does not register, so AddToDatabase must follow explicitly.
		var by = new IfcStructuralCurveReaction(target, new IfcId(target.MaxIfcId()+1), globalId, ifcid_3, ifcid_4, ifcid_5, ifcid_6, ifcid_7, ifcid_8, ifcid_9, GlobalOrLocal, PredefinedType, contentHash);
		by.AddToDatabase();
		// The mapping is recorded before the add-ons are spawned, so they can find this entity's
		// target id in map.
		map.Add(IfcId, by.IfcId);
		// Only add-ons listed for this entity in the source are spawned, each hooked to the new
		// id. Ids that resolve to no object are skipped.
		if (thisAddOns.TryGetValue(IfcId, out var addons) && addons != null) {
			foreach(var add in addons.Select(id=>Database.GetObject(id)).Where(x=>x!=null)) {
				add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, by.IfcId); } }
  } }

/// <summary>
/// Requires matching GlobalId and OwnerHistory, then defers to SameContent for the rest; null or
/// another type gives false.
/// </summary>
public override bool SameData(IIfcBase item) {
  if (item != null) {
  if (item is IfcStructuralCurveReaction ifc)
	if (GlobalId.Equals(ifc.GlobalId))
		if (OwnerHistory.Equals(ifc.OwnerHistory))
		return SameContent(item); }
	return false; }

/// <summary>
/// A shallow comparison: referenced entities are compared by id entry, not by content. It compares
/// exactly the fields that the content hash covers.
/// </summary>
public override bool SameContent(IIfcBase item) {
  if (item != null) {
  if (item is IfcStructuralCurveReaction ifc)
	if (Name.Equals(ifc.Name))
	if (Description.Equals(ifc.Description))
	if (ObjectType.Equals(ifc.ObjectType))
	if (ObjectPlacement.Equals(ifc.ObjectPlacement))
	if (Representation.Equals(ifc.Representation))
	if (AppliedLoad.Equals(ifc.AppliedLoad))
	if (GlobalOrLocal.Equals(ifc.GlobalOrLocal))
	if (PredefinedType.Equals(ifc.PredefinedType))
		return true; }
	return false; }

/// <summary>
/// Each enum contributes its DataEntry tag, plus a value byte only when the tag is Value. Two Null
/// entries therefore hash alike whatever value they store, while a Null and a Value entry differ.
/// </summary>
private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10) {
	var crc32 = new Crc32();
	crc32.Add(name_3);
	crc32.Add(description_4);
	crc32.Add(objectType_5);
	crc32.Add(objectPlacement_6);
	crc32.Add(representation_7);
	crc32.Add(appliedLoad_8);
	crc32.Add((byte)globalOrLocal_9.Data);
	if (globalOrLocal_9.Data == DataEntry.Value) crc32.Add((byte)globalOrLocal_9.Value);
	crc32.Add((byte)predefinedType_10.Data);
	if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
	return crc32.Inverse; }

/// <summary>
/// Returns an empty sequence, so this entity is never treated as an add-on of another.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

/// <summary>
/// References are hashed by following the entities they point to rather than their raw ids. Equal
/// structures in two databases with different numbering can therefore hash the same. Enums are
/// hashed as in ComputeContentHash, and this entity's add-ons are hashed last as a set.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
	var crc32 = new Crc32();
	ImportDeepComparison.AddDeepHash(crc32, this.Database, Name, addOns);
	ImportDeepComparison.AddDeepHash(crc32, this.Database, Description, addOns);
	ImportDeepComparison.AddDeepHash(crc32, this.Database, ObjectType, addOns);
	ImportDeepComparison.AddDeepHash(crc32, this.Database, ObjectPlacement, addOns);
	ImportDeepComparison.AddDeepHash(crc32, this.Database, Representation, addOns);
	ImportDeepComparison.AddDeepHash(crc32, this.Database, AppliedLoad, addOns);
	crc32.Add((byte)GlobalOrLocal.Data);
	if (GlobalOrLocal.Data == DataEntry.Value) crc32.Add((byte)GlobalOrLocal.Value);
	crc32.Add((byte)PredefinedType.Data);
	if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
	// With no map, or no entry for this id, asAddOn stays null.
	var asAddOn = (List<IfcId>)null; if (addOns != null) { addOns.TryGetValue(IfcId, out asAddOn); }
	crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, asAddOn, addOns, true));
	return crc32.Inverse; }
/// <summary>
/// Mirrors DeepHash, comparing the same fields in the same order, each side resolved in its own
/// database. It returns false at the first mismatch.
/// </summary>
public override bool DeepEquals(
	Dictionary<IfcId, List<IfcId>> thisAddOns,
	IIfcBase item,
	Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
	if (item == null) return false;
    var ifc = item as IfcStructuralCurveReaction;
	if (ifc == null) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns)) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns)) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, ifc.Database, ifc.ObjectType, itemAddOns)) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, ifc.Database, ifc.ObjectPlacement, itemAddOns)) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, ifc.Database, ifc.Representation, itemAddOns)) return false;
	if (!ImportDeepComparison.DeepEquals(this.Database, AppliedLoad, thisAddOns, ifc.Database, ifc.AppliedLoad, itemAddOns)) return false;
	// Enums are compared directly, with no database lookup.
	if (GlobalOrLocal != ifc.GlobalOrLocal) return false;
	if (PredefinedType != ifc.PredefinedType) return false;
	// Each side's add-ons are looked up in its own map under its own IfcId, since the two
	// databases number entities independently.
	var asAddOn = (List<IfcId>)null; if (thisAddOns != null) { thisAddOns.TryGetValue(IfcId, out asAddOn); }
	var asAddOnIfc = (List<IfcId>)null; if (itemAddOns != null) { itemAddOns.TryGetValue(ifc.IfcId, out asAddOnIfc); }
	return SharedDeepComparison.DeepEqualsExpressSet(this.Database, asAddOn, thisAddOns, ifc.Database, asAddOnIfc, itemAddOns, true);
	}
#region Attributes
#endregion Attributes
}

}
