/*
 * Represents a medical-device entity in an IfcDatabase and adds a predefined-type enum to the
 * attributes inherited from IfcFlowTerminal. Instances are created in three ways: by Spawn with a
 * fresh id, by parsing a STEP attribute list, or by copying into another database. Each
 * constructor path computes a CRC content hash over the attributes from Name onward and passes it
 * to the base. SpawnDeepCopyTo copies referenced entities first and looks up candidates in the
 * target with a hash-bearing probe. It reuses a deep-equal match if one exists and otherwise adds
 * a new entity, recording the old-to-new id mapping.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System;
using System.Linq;
using System.Collections.Generic;
using ImportIO = global::ImportIO;
#pragma warning disable 1591
namespace NotIfc.Ifc4
{

public sealed class IfcMedicalDevice : IfcFlowTerminal
{
	/// <summary>
	/// Readonly, so a changed type needs a new instance; it is the only attribute this class adds
	/// to the hash and comparisons.
	/// </summary>
	public readonly Entry<IfcMedicalDeviceTypeEnum> PredefinedType;
	public override IfcClassId ClassId() => IfcClassId.IfcMedicalDevice;
	/// <summary>
	/// Hashes every attribute except the global id and owner history, then registers the instance
	/// through AddToDatabase. Constructing through this overload therefore always adds the object
	/// to the given database.
	/// </summary>
	public IfcMedicalDevice(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMedicalDeviceTypeEnum> predefinedType_9) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9,ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Takes a precomputed hash and does not register the instance. SpawnDeepCopyTo relies on this
	/// to build an unregistered probe with a null database, and it registers real copies
	/// explicitly.
	/// </summary>
	IfcMedicalDevice(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMedicalDeviceTypeEnum> predefinedType_9, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,contentHash)
	{
		PredefinedType = predefinedType_9;

	}

	/// <summary>
	/// The new id is one past the database maximum, so a maximum of 41 gives 42. A duplicate global
	/// id throws before anything is built.
	/// </summary>
	public static IfcMedicalDevice Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMedicalDeviceTypeEnum> predefinedType_9)
	{
		if(db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcMedicalDevice.Spawn : database already contains guid "+globalId_1.IfcGuid);
		return new IfcMedicalDevice(db,new IfcId(db.MaxIfcId()+1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9);
	}
	/// <summary>
	/// The caller has already parsed the global id, so data[1] through data[8] map to attributes 2
	/// through 9. Positions past the end of the list are read as "$", the STEP null token; a
	/// five-item list, for example, leaves attributes 6 to 9 null. A parse failure logs an error,
	/// substitutes a null entry and clears success, but parsing continues.
	/// </summary>
	public static (bool, IfcBase) TryMedicalDeviceFromIfcString(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, List<string> data)
	{
		bool success=true;
		string s;
		s = data.Count > 1 ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 2 ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(s, out name_3))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 3 ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(s, out description_4))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 4 ? data[4] : "$";
		Entry<IfcId> objectType_5;
		if (!ImportIO.TryFromIfcString(s, out objectType_5))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 5 ? data[5] : "$";
		Entry<IfcId> objectPlacement_6;
		if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 6 ? data[6] : "$";
		Entry<IfcId> representation_7;
		if (!ImportIO.TryFromIfcString(s, out representation_7))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 7 ? data[7] : "$";
		Entry<IfcId> tag_8;
		if (!ImportIO.TryFromIfcString(s, out tag_8))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		s = data.Count > 8 ? data[8] : "$";
		Entry<IfcMedicalDeviceTypeEnum> predefinedType_9;
		if (!ImportIO.TryFromIfcString(s, out predefinedType_9))
		{
			success=false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMedicalDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMedicalDeviceTypeEnum> from " + s);
			// The enum fallback uses the NULL member, whereas the id attributes fall back to
			// IfcId.Null.
			predefinedType_9 = new Entry<IfcMedicalDeviceTypeEnum>(DataEntry.Null, IfcMedicalDeviceTypeEnum.NULL);
		}
		// Goes through the registering constructor, so the entity enters the database even when
		// success is false.
		return (success, new IfcMedicalDevice(database, id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9));
	}
	/// <summary>
	/// Writes attributes in STEP order. The four select-typed attributes need the database to
	/// serialise their referenced values.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId)+"= IFCMEDICALDEVICE("+global::ImportIO.ToIfcString(this.GlobalId)+","+ImportIO.ToIfcString(this.OwnerHistory)+","+ImportIO.SelectToIfcString(this.Name,this.Database)+","+ImportIO.SelectToIfcString(this.Description,this.Database)+","+ImportIO.SelectToIfcString(this.ObjectType,this.Database)+","+ImportIO.ToIfcString(this.ObjectPlacement)+","+ImportIO.ToIfcString(this.Representation)+","+ImportIO.SelectToIfcString(this.Tag,this.Database)+","+ImportIO.ToIfcString(this.PredefinedType)+");";
	/// <summary>
	/// Keeps this IfcId and rebuilds the instance through the registering constructor, which also
	/// recomputes the content hash. A null id becomes an entry whose kind is DataEntry.Null rather
	/// than a stored Null value.
	/// </summary>
	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcMedicalDevice(Database,this.IfcId,GlobalId,OwnerHistory,Name,Description,ObjectType,new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value,objectPlacementId),new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value,representationId),Tag,PredefinedType);
	/// <summary>
	/// PredefinedType is an enum and not a reference, so the base list is complete.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	/// <summary>
	/// Each id attribute and this entity's own id are translated through map. The global id and the
	/// predefined type are carried over unchanged.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
	{
		var id = this.IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		var representation_7 = Representation.IfcIdCopy(map);
		var tag_8 = Tag.IfcIdCopy(map);
		new IfcMedicalDevice(other, id,GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType);
	}
	/// <summary>
	/// Rebuilds this entity in target, reusing a structurally equal existing entity where one is
	/// found.
	/// </summary>
	public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns)
	{
		// Stops if this entity was already mapped, so an entity reached along several reference
		// paths is copied only once.
		if(map.ContainsKey(this.IfcId)) return;
		// Referenced entities are spawned first, so the target ids they return can be hashed and
		// compared below.
		var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var name_3 = Name.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var description_4 = Description.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var objectType_5 = ObjectType.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var representation_7 = Representation.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		var tag_8 = Tag.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
		// Reuses the original guid unless the target already holds it; in that case the target
		// issues a fresh one.
		var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
		uint contentHash = ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType);
		// The probe is built with the private constructor, so it carries the hash for the lookup
		// without being registered anywhere.
		var existing = target.ExistingIfcId(new IfcMedicalDevice(null,IfcId.Null,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType,contentHash));
		if(existing!=null)
		{
			foreach(var id in existing.OrderBy(x=>x.Id))
			{
				var exist = (IfcMedicalDevice) target.GetObject(id);
				if (!DeepEquals(thisAddOns, exist, targetAddOns, false)) continue;
				map.Add(this.IfcId,id);
				return;
			}
		}
		// Registration is explicit because the private constructor does not register.
		var copy = new IfcMedicalDevice(target, new IfcId(target.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType,contentHash);
		copy.AddToDatabase();
		map.Add(this.IfcId,copy.IfcId);
		// Add-ons are attached to the new copy's id; entries with null objects are skipped.
		if (thisAddOns.TryGetValue(this.IfcId, out var addOn) && addOn != null)
		{
			foreach (var add in addOn.Select(id => Database.GetObject(id)).Where(x => x != null))
			{
				add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns,copy.IfcId);
			}
		}
	}
	/// <summary>
	/// Nothing happens when this entity is spawned as another entity's add-on.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
	{
		
	}
	/// <summary>
	/// Extends SameContent with the global id and owner history; entries are compared with their !=
	/// operator.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item == null) return false;
		if(!(item is IfcMedicalDevice other)) return false;
		if(this.GlobalId!=other.GlobalId) return false;
		if(this.OwnerHistory!=other.OwnerHistory) return false;
		return SameContent(other);
	}
	/// <summary>
	/// Compares exactly the attributes covered by ComputeContentHash, so entities that match here
	/// also share a content hash.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item == null) return false;
		if(!(item is IfcMedicalDevice other)) return false;
		if(this.Name!=other.Name) return false;
		if(this.Description!=other.Description) return false;
		if(this.ObjectType!=other.ObjectType) return false;
		if(this.ObjectPlacement!=other.ObjectPlacement) return false;
		if(this.Representation!=other.Representation) return false;
		if(this.Tag!=other.Tag) return false;
		if(this.PredefinedType!=other.PredefinedType) return false;
		return true;
	}
	/// <summary>
	/// The id entries are added whole. The enum contributes its kind byte, and its value byte only
	/// when Data is DataEntry.Value, so a null entry hashes the same whatever value it holds.
	/// </summary>
	static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMedicalDeviceTypeEnum> predefinedType_9)
	{
		var crc = new Obtevia.Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(objectType_5);
		crc.Add(objectPlacement_6);
		crc.Add(representation_7);
		crc.Add(tag_8);
		crc.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data==DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
		return crc.Inverse; 
	}
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	/// <summary>
	/// Hashes the referenced entities' content through the database instead of raw ids, so equal
	/// structures in databases with different ids can hash alike. This entity's add-ons are then
	/// folded in as a set.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
	{
		var hash = new Obtevia.Crc32();
		hash.AddDeepHash(Database, Name, addOns);
		hash.AddDeepHash(Database, Description, addOns);
		hash.AddDeepHash(Database, ObjectType, addOns);
		hash.AddDeepHash(Database, ObjectPlacement, addOns);
		hash.AddDeepHash(Database, Representation, addOns);
		hash.AddDeepHash(Database, Tag, addOns);
		hash.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
		// A null dictionary or a missing key leaves the add-on list null.
		if (!(addOns!=null && addOns.TryGetValue(IfcId, out var addOn2))) addOn2 = null;
		hash.Add(Database.DeepHashExpressSet(addOn2, addOns, true));
		return hash.Inverse;
	}
	/// <summary>
	/// Walks the same attributes as DeepHash, each resolved in its own database, then compares both
	/// entities' add-on lists.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
	{
		if(item==null) return false;
		if(!(item is IfcMedicalDevice it)) return false;
		if (!Database.DeepEquals(Name, thisAddOns, it.Database, it.Name, itemAddOns)) return false;
		if (!Database.DeepEquals(Description, thisAddOns, it.Database, it.Description, itemAddOns)) return false;
		if (!Database.DeepEquals(ObjectType, thisAddOns, it.Database, it.ObjectType, itemAddOns)) return false;
		if (!Database.DeepEquals(ObjectPlacement, thisAddOns, it.Database, it.ObjectPlacement, itemAddOns)) return false;
		if (!Database.DeepEquals(Representation, thisAddOns, it.Database, it.Representation, itemAddOns)) return false;
		if (!Database.DeepEquals(Tag, thisAddOns, it.Database, it.Tag, itemAddOns)) return false;
		if(this.PredefinedType!=it.PredefinedType) return false;
		List<IfcId> addOn;
		// A null dictionary or an absent entry gives a null list for that side.
		if (!(thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out addOn))) addOn = null;
		List<IfcId> itemAddOn;
		if (!(itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId, out itemAddOn))) itemAddOn = null;
		return Database.DeepEqualsExpressSet(addOn, thisAddOns, it.Database, itemAddOn, itemAddOns, true);
	}
}
}
