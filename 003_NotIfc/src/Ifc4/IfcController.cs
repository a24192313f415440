/*
 * Represents a controller element: a global id, owner history, six further inherited references
 * and a predefined type enum, registered in an IfcDatabase. It is built by text parsing, Spawn,
 * id-remapping copy and deep copy across databases, and each path ends in the public or private
 * constructor. Because it carries a global id, Spawn refuses a guid the database already maps, and
 * the deep copy generates a fresh guid when the target holds it. The content hash and SameContent
 * leave out the global id and owner history, which SameData checks on top. As a result, entities
 * that differ only in those two attributes share a hash and compare content-equal.
 */
using PVOid = System.UInt32;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4 {
#pragma warning disable S1192 // Inline strings can be replaced with references
public sealed class IfcController
	: IfcDistributionControlElement {

#region Attributes
	/// <summary>
	/// The only attribute added at this level; all others come from the base classes.
	/// </summary>
	public readonly Entry<IfcControllerTypeEnum> PredefinedType;
#endregion

#region Implementations

	public override IfcClassId ClassId() { return IfcClassId.IfcController; }
#endregion

#region GEOMETRY

#endregion

#region Constructors
	/// <summary>
	/// Hashes only Name through PredefinedType, omitting the global id and owner history, then
	/// registers the instance in the database.
	/// </summary>
	public IfcController(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcControllerTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
  { AddToDatabase(); }

	/// <summary>
	/// Does not register the instance; it serves both for lookup probes with a null database and
	/// for entities registered explicitly afterwards.
	/// </summary>
	private IfcController(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcControllerTypeEnum> predefinedType_9, PVOid contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
		PredefinedType = predefinedType_9;
	}

	/// <summary>Throws if the database already contains an entity with the given guid.</summary>
	[System.Diagnostics.Contracts.Pure] public static IfcController Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcControllerTypeEnum> predefinedType_9) {
		// No existing entity is reused here. A guid the database already maps throws; otherwise
		// the entity gets the id one above the current maximum.
		if(db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcController.Spawn : database already contains guid "+globalId_1.IfcGuid);

		// The public constructor computes the hash and registers the entity.
		return new IfcController(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	}

  /// <summary>
  /// Reads fields from positions 1 to 8; position 0 is skipped because the global id arrives
  /// already parsed as globalId_1. A missing position counts as "$". Each failure logs an error
  /// naming the entity id, substitutes a null entry and sets success to false. The entity is still
  /// built and registered, so callers must check the flag, not the returned object.
  /// </summary>
  static public (bool, IfcBase) TryControllerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
    string s;
    bool success = true;
    s = (1 < data.Count) ? data[1] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> OwnerHistory)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      OwnerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (2 < data.Count) ? data[2] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (3 < data.Count) ? data[3] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Description)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (4 < data.Count) ? data[4] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ObjectType)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      ObjectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (5 < data.Count) ? data[5] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ObjectPlacement)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      ObjectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (6 < data.Count) ? data[6] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Representation)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (7 < data.Count) ? data[7] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> Tag)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
      Tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    s = (8 < data.Count) ? data[8] : "$";
    if(!ImportIO.TryFromIfcString(s, out Entry<IfcControllerTypeEnum> PredefinedType_1)) {
      success = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcController "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcControllerTypeEnum> from "+s);
      PredefinedType_1 = new Entry<IfcControllerTypeEnum>(DataEntry.Null, IfcControllerTypeEnum.NULL);
    }
    return (success, new IfcController(database, id, globalId_1, OwnerHistory, Name, Description, ObjectType, ObjectPlacement, Representation, Tag, PredefinedType_1));
  }

	/// <summary>
	/// Writes the nine attributes in parse order. Name, Description, ObjectType and Tag go through
	/// the select writer with the database, while the owner history, placement and representation
	/// are written as plain ids.
	/// </summary>
	public override string ToString() {
		return ImportIO.ToIfcString(this.IfcId)+
			"= IFCCONTROLLER("+
			global::ImportIO.ToIfcString(GlobalId)+","+
			ImportIO.ToIfcString(OwnerHistory)+","+
			ImportIO.SelectToIfcString(Name, Database)+","+
			ImportIO.SelectToIfcString(Description, Database)+","+
			ImportIO.SelectToIfcString(ObjectType, Database)+","+
			ImportIO.ToIfcString(ObjectPlacement)+","+
			ImportIO.ToIfcString(Representation)+","+
			ImportIO.SelectToIfcString(Tag, Database)+","+
			ImportIO.ToIfcString(PredefinedType)
			+");";
	}
	/// <summary>
	/// Returns a new controller with the same id and other attributes but the given placement and
	/// representation. A null id becomes a null entry rather than a reference. Because the public
	/// constructor is used, the new object is registered in Database under this entity's id.
	/// </summary>
	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
		return new IfcController(Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), this.Tag, this.PredefinedType);
	}
	/// <summary>
	/// Adds nothing to the inherited references, since PredefinedType is an enum value.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		return base.ReferencedIfcIds();
	}


//--------------------------------------------------------
// BASIC INTERFACE
//--------------------------------------------------------
	public override void AddCopyTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, IfcDatabase other) {
		// Remaps the id and every reference through map. The global id and predefined type are
		// copied unchanged, so the target receives the same guid.
		var id = this.IfcId.IfcIdCopy(map);
		var OwnerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var Name_3 = ImportExtensions.IfcIdCopy(Name, map);
		var Description_4 = ImportExtensions.IfcIdCopy(Description, map);
		var ObjectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
		var ObjectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
		var Representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
		var Tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
		new IfcController(other, id, GlobalId, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, Tag_8, PredefinedType);
	}
	public override void SpawnDeepCopyTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		// An entity already in map returns at once, so one reached through several references is
		// copied only once.
		if(map.ContainsKey(this.IfcId)) return;
		// Referenced entities are spawned first, so their target ids feed the hash and the lookup
		// below.
		var OwnerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
		var Name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
		var Description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
		var ObjectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
		var ObjectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
		var Representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
		var Tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
		// Keeps the source guid unless the target already maps it to an entity. In that case a new
		// guid is generated, so the new entity does not collide with an existing one.
		var GlobalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

		// The hash omits the guid, so a reused candidate may carry a guid different from
		// GlobalId_1.
		var contentHash = ComputeContentHash(Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, Tag_8, PredefinedType);
		var other = target.ExistingIfcId(new IfcController(null, IfcId.Null, GlobalId_1, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, Tag_8, PredefinedType, contentHash));
		if(other != null)
			foreach(var oi in other.OrderBy(x => x.Id)) {
				var oo = (IfcController)target.GetObject(oi);
				if(DeepEquals(thisAddOns, oo, targetAddOns, false)) { map.Add(this.IfcId, oi); return; }
			}

		// A new entity takes the id after the target's current maximum, e.g. a maximum of 40 gives
		// 41.
		var item = new IfcController(target, new IfcId(target.MaxIfcId() + 1), GlobalId_1, OwnerHistory_2, Name_3, Description_4, ObjectType_5, ObjectPlacement_6, Representation_7, Tag_8, PredefinedType, contentHash);
		item.AddToDatabase();
		map.Add(this.IfcId, item.IfcId);
		// Add-ons listed for the source id are spawned onto the new target entity; this step is
		// skipped when an existing entity was reused.
		if(thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
			foreach(var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
				addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
	}

	/// <summary>
	/// Has an empty body, and AddOnTo returns no hosts, so there is nothing to attach.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId /*fromId*/, IfcId /*toId*/> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}

	/// <summary>Too complicated to explain what this means here (it is a shallow comparison of instance data).</summary>
	public override bool SameData(IIfcBase item) {
		// Requires exact equality of the guid and owner history, then defers to SameContent for
		// the rest.
		if(item == null) return false;
		var s = item as IfcController;
		if(s == null) return false;
		if(GlobalId != s.GlobalId) return false;
		if(OwnerHistory != s.OwnerHistory) return false;
		return SameContent(s);
	}
	/// <summary>
	/// Compares the stored entries, so references are equal only when they hold the same ids; the
	/// guid and owner history are ignored here.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if(item == null) return false;
		var s = item as IfcController;
		if(s == null) return false;
		if(Name != s.Name) return false;
		if(Description != s.Description) return false;
		if(ObjectType != s.ObjectType) return false;
		if(ObjectPlacement != s.ObjectPlacement) return false;
		if(Representation != s.Representation) return false;
		if(Tag != s.Tag) return false;
		if(PredefinedType != s.PredefinedType) return false;
		return true;
	}

	/// <summary>
	/// Hashes the six references in attribute order, then the enum's state byte and, only when set,
	/// its value byte. It covers the same attributes SameContent compares, which lets ExistingIfcId
	/// find content-equal candidates.
	/// </summary>
	private static PVOid ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcControllerTypeEnum> predefinedType_9) {
		var hash = new Obtevia.Crc32();
		ImportIO.Add(hash, name_3);
		ImportIO.Add(hash, description_4);
		ImportIO.Add(hash, objectType_5);
		ImportIO.Add(hash, objectPlacement_6);
		ImportIO.Add(hash, representation_7);
		ImportIO.Add(hash, tag_8);
		hash.Add((byte)predefinedType_9.Data);
		if(predefinedType_9.Data == DataEntry.Value)
			hash.Add((byte)predefinedType_9.Value);
		return hash.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Owner history and guid are left out, as in the content hash. The six references are hashed
	/// by the content they reach, and add-ons listed for this id are folded in; a null addOns map
	/// means none.
	/// </summary>
	public override PVOid DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		var hash = new Obtevia.Crc32();
		hash.AddDeepHash(Database, Name, addOns);
		hash.AddDeepHash(Database, Description, addOns);
		hash.AddDeepHash(Database, ObjectType, addOns);
		hash.AddDeepHash(Database, ObjectPlacement, addOns);
		hash.AddDeepHash(Database, Representation, addOns);
		hash.AddDeepHash(Database, Tag, addOns);
		hash.Add((byte)PredefinedType.Data);
		if(PredefinedType.Data == DataEntry.Value)
			hash.Add((byte)PredefinedType.Value);
		var deepAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
		hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepAddOns, addOns, true));
		return hash.Inverse;
	}
	/// <summary>
	/// Mirrors DeepHash: references are compared by content across both databases, the enum by
	/// value, then the two add-on lists. Guid and owner history play no part, so the deep copy can
	/// reuse a target entity with a different guid.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, /*nullable*/ IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if(item == null) return false;
		var s = item as IfcController;
		if(s == null) return false;
		if(false == Database.DeepEquals(Name, thisAddOns, s.Database, s.Name, itemAddOns)) return false;
		if(false == Database.DeepEquals(Description, thisAddOns, s.Database, s.Description, itemAddOns)) return false;
		if(false == Database.DeepEquals(ObjectType, thisAddOns, s.Database, s.ObjectType, itemAddOns)) return false;
		if(false == Database.DeepEquals(ObjectPlacement, thisAddOns, s.Database, s.ObjectPlacement, itemAddOns)) return false;
		if(false == Database.DeepEquals(Representation, thisAddOns, s.Database, s.Representation, itemAddOns)) return false;
		if(false == Database.DeepEquals(Tag, thisAddOns, s.Database, s.Tag, itemAddOns)) return false;
		if(PredefinedType != s.PredefinedType) return false;
		var deepAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list) ? list : null;
		var itemDeepAddOns = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out var itemList) ? itemList : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, deepAddOns, thisAddOns, s.Database, itemDeepAddOns, itemAddOns, true);
	}
#endregion
} // IfcController


#pragma warning restore S1192 // Inline strings can be replaced with references
} // Ifc4
