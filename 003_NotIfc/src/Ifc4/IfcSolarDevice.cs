/*
 * Represents one solar-device record in an in-memory database of numbered entities. It can build
 * the record from parsed text fields, write it back as one text line, and copy it into another
 * database, either by remapping ids or by a deep copy that reuses matching objects. The public
 * constructor hashes every field except the global id and owner history, then registers the
 * object. The private constructor only stores fields, which lets the deep copy build an
 * unregistered probe. Equality comes in three strengths: SameData, SameContent, and the pair
 * DeepHash/DeepEquals, which compare referenced fields through their databases and add-on lists.
 */
namespace NotIfc.Ifc4 {
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class IfcSolarDevice : IfcEnergyConversionDevice
{
	/// <summary>
	/// The only field this class adds, and the ninth positional value in the text form; it holds an
	/// enum rather than an id, so the copy methods pass it through unchanged instead of remapping
	/// it.
	/// </summary>
	public readonly Entry<IfcSolarDeviceTypeEnum> PredefinedType;
	public override IfcClassId ClassId() { return IfcClassId.IfcSolarDevice; }
	/// <summary>
	/// Hashes fields 3 to 9 before chaining, then calls AddToDatabase, so every object built this
	/// way (Spawn, parsing, UpdateWithGeometry, AddCopyTo) is registered in the given database.
	/// </summary>
	public IfcSolarDevice( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9 ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Takes a precomputed hash and does not register the object; SpawnDeepCopyTo uses it with a
	/// null database to build a lookup probe, and registers its real copy explicitly.
	/// </summary>
	private IfcSolarDevice( IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
	{
PredefinedType = predefinedType_9;
	}
	public static IfcSolarDevice Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9 )
	{
// A guid already in the database raises an exception; otherwise the new id is one past the current
// maximum, e.g. a maximum of 41 gives id 42.
if (db.GetIfcIdForGuid(globalId_1) != null)
{
	throw new Exception("IfcSolarDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
}
		return new IfcSolarDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	}
	/// <summary>
	/// Reads positions 1 to 8 of data in the order ToString writes them; position 0 is not read
	/// here, since the global id arrives separately. Any missing trailing position is parsed as
	/// "$", so a list of 5 items reads "$" for positions 5 to 8. A failed parse logs an error, sets
	/// the result flag to false and substitutes a null entry, so the object is still built and
	/// registered even when false is returned.
	/// </summary>
	public static (bool,IfcBase) TrySolarDeviceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data )
	{
		bool r = true;
		string a;
		a = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2;
		if (!ImportIO.TryFromIfcString(a, out ownerHistory_2))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3;
		if (!ImportIO.TryFromIfcString(a, out name_3))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4;
		if (!ImportIO.TryFromIfcString(a, out description_4))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> objectType_5;
		if (!ImportIO.TryFromIfcString(a, out objectType_5))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 5 < data.Count ? data[5] : "$";
		Entry<IfcId> objectPlacement_6;
		if (!ImportIO.TryFromIfcString(a, out objectPlacement_6))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 6 < data.Count ? data[6] : "$";
		Entry<IfcId> representation_7;
		if (!ImportIO.TryFromIfcString(a, out representation_7))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> tag_8;
		if (!ImportIO.TryFromIfcString(a, out tag_8))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + a);
	tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
}
		a = 8 < data.Count ? data[8] : "$";
		Entry<IfcSolarDeviceTypeEnum> predefinedType_9;
		if (!ImportIO.TryFromIfcString(a, out predefinedType_9))
{
	r = false;
	Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDevice " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcSolarDeviceTypeEnum> from " + a);
	predefinedType_9 = new Entry<IfcSolarDeviceTypeEnum>(DataEntry.Null, IfcSolarDeviceTypeEnum.NULL);
}
		return ((r), new IfcSolarDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
	}
	/// <summary>
	/// The field order must match the parse order in TrySolarDeviceFromIfcString. The text-like
	/// fields Name, Description, ObjectType and Tag are written with SelectToIfcString against
	/// Database; the id fields are written with ToIfcString.
	/// </summary>
	public override string ToString()
	{
		return ""
			+ this.IfcId.ToIfcString() + "= IFCSOLARDEVICE("
			+ GlobalId.ToIfcString() + ","
			+ OwnerHistory.ToIfcString() + ","
			+ Name.SelectToIfcString(Database) + ","
			+ Description.SelectToIfcString(Database) + ","
			+ ObjectType.SelectToIfcString(Database) + ","
			+ ObjectPlacement.ToIfcString() + ","
			+ Representation.ToIfcString() + ","
			+ Tag.SelectToIfcString(Database) + ","
			+ PredefinedType.ToIfcString() + ");";
	}
	/// <summary>
	/// Keeps this object's id and every field except placement and representation. Each new entry
	/// is flagged Null when its id is null and Value otherwise. Because the public constructor is
	/// used, the result is registered in Database.
	/// </summary>
	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
	{
		return new IfcSolarDevice(Database, this.IfcId, GlobalId
, OwnerHistory
, Name
, Description
, ObjectType
, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId)
, new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId)
, Tag
, PredefinedType
);
	}
	/// <summary>
	/// PredefinedType is an enum, so this type adds no references beyond those its base reports.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Maps this object's id and each id field through map, keeping GlobalId and PredefinedType as
	/// they are. The public constructor registers the copy in other.
	/// </summary>
	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		var Id2 = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> OwnerHistory2 = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> Name2 = Name.IfcIdCopy(map);
		Entry<IfcId> Description2 = Description.IfcIdCopy(map);
		Entry<IfcId> ObjectType2 = ObjectType.IfcIdCopy(map);
		Entry<IfcId> ObjectPlacement2 = ObjectPlacement.IfcIdCopy(map);
		Entry<IfcId> Representation2 = Representation.IfcIdCopy(map);
		Entry<IfcId> Tag2 = Tag.IfcIdCopy(map);
		new IfcSolarDevice(other, Id2, GlobalId, OwnerHistory2 , Name2 , Description2 , ObjectType2 , ObjectPlacement2 , Representation2 , Tag2 , PredefinedType);
	}
	public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
	{
		// An object already in map is skipped, so an object reached through several references is
		// copied only once.
		if (!map.ContainsKey(this.IfcId))
		{
			// Referenced objects are spawned first, so their target ids are known before the hash
			// and the duplicate lookup below.
			Entry<IfcId> OwnerHistory2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> Name2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> Description2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> ObjectType2 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> ObjectPlacement2 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> Representation2 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> Tag2 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If the guid is already taken in target, the copy gets a fresh guid.
			Obtevia.QGuid GlobalId2 = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
			var hash = ComputeContentHash(Name2, Description2, ObjectType2, ObjectPlacement2, Representation2, Tag2, PredefinedType);
			// The probe lives in no database. The target's candidate matches are tried in
			// ascending id order, and the first one that passes DeepEquals is recorded in map and
			// reused, so no new object is created.
			var existing = target.ExistingIfcId(new IfcSolarDevice(null, IfcId.Null, GlobalId2, OwnerHistory2 , Name2 , Description2 , ObjectType2 , ObjectPlacement2 , Representation2 , Tag2 , PredefinedType, hash));
			if (existing != null)
			{
				foreach (var id in existing.OrderBy(x => x.Id))
				{
					IfcSolarDevice c = (IfcSolarDevice)target.GetObject(id);
					if (DeepEquals(thisAddOns, c, targetAddOns, false))
					{
						map.Add(this.IfcId, id);
						return;
					}
				}
			}
			// No match was found, so the copy gets the next free id in target. The private
			// constructor needs the explicit AddToDatabase call, and the map entry is added before
			// the add-ons are spawned.
			var IfcSolarDevice = new IfcSolarDevice(target, new IfcId(target.MaxIfcId() + 1), GlobalId2, OwnerHistory2 , Name2 , Description2 , ObjectType2 , ObjectPlacement2 , Representation2 , Tag2 , PredefinedType, hash);
			IfcSolarDevice.AddToDatabase();
			map.Add(this.IfcId, IfcSolarDevice.IfcId);
			if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns_) && addOns_ != null)
			{
				// Add-on ids of this object that do not resolve in Database are skipped; each
				// remaining add-on is spawned onto the new copy's id.
				foreach (var x in addOns_.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, IfcSolarDevice.IfcId);
				}
			}
		}
	}
	/// <summary>
	/// Does nothing: AddOnTo returns no hosts for this type, so it is never attached to another
	/// object.
	/// </summary>
	public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
	{
	}
	/// <summary>
	/// Stricter than SameContent, because it also requires the same global id and owner history.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		return item != null
			&& item is IfcSolarDevice other
			&& GlobalId == other.GlobalId
			&& OwnerHistory == other.OwnerHistory
			&& SameContent(other);
	}
	/// <summary>
	/// Compares exactly the fields ComputeContentHash covers, so two objects that pass this test
	/// have equal content hashes.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		return item != null
			&& item is IfcSolarDevice other
			&& Name == other.Name
			&& Description == other.Description
			&& ObjectType == other.ObjectType
			&& ObjectPlacement == other.ObjectPlacement
			&& Representation == other.Representation
			&& Tag == other.Tag
			&& PredefinedType == other.PredefinedType;
	}
	/// <summary>
	/// Leaves out the global id and owner history, so copies that differ only in those share a
	/// hash. The enum entry adds its flag byte, plus a value byte only when it is set: a null entry
	/// adds one byte and a set entry adds two.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSolarDeviceTypeEnum> predefinedType_9 )
	{
		var crc = new Obtevia.Crc32();
crc.Add(name_3);
crc.Add(description_4);
crc.Add(objectType_5);
crc.Add(objectPlacement_6);
crc.Add(representation_7);
crc.Add(tag_8);
crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
		return crc.Inverse;
	}
	/// <summary>
	/// An empty sequence marks this type as standalone rather than an add-on of another object.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Referenced fields are hashed by their deep content, not by raw id, so equal structures in
	/// different databases can hash alike. This object's add-ons are hashed as a set; a null
	/// dictionary, or one with no entry for this id, passes null.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc = new Obtevia.Crc32();
		crc.AddDeepHash(Database, Name, addOns);
		crc.AddDeepHash(Database, Description, addOns);
		crc.AddDeepHash(Database, ObjectType, addOns);
		crc.AddDeepHash(Database, ObjectPlacement, addOns);
		crc.AddDeepHash(Database, Representation, addOns);
		crc.AddDeepHash(Database, Tag, addOns);
		crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
		List<IfcId> myAddOns, itsAddOns = null;
		myAddOns = (addOns != null) && addOns.TryGetValue(this.IfcId, out itsAddOns) ? itsAddOns : null;
		crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
		return crc.Inverse;
	}
	/// <summary>
	/// Returns false at the first field that differs. PredefinedType is compared directly, while
	/// the id fields are compared through both databases. The add-on lists are then compared as
	/// sets, with a missing entry on either side passed as null.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
			return false;
		if (!(item is IfcSolarDevice y))
			return false;
		if (!Database.DeepEquals(Name, thisAddOns, y.Database, y.Name, itemAddOns))
			return false;
		if (!Database.DeepEquals(Description, thisAddOns, y.Database, y.Description, itemAddOns))
			return false;
		if (!Database.DeepEquals(ObjectType, thisAddOns, y.Database, y.ObjectType, itemAddOns))
			return false;
		if (!Database.DeepEquals(ObjectPlacement, thisAddOns, y.Database, y.ObjectPlacement, itemAddOns))
			return false;
		if (!Database.DeepEquals(Representation, thisAddOns, y.Database, y.Representation, itemAddOns))
			return false;
		if (!Database.DeepEquals(Tag, thisAddOns, y.Database, y.Tag, itemAddOns))
			return false;
		if (PredefinedType != y.PredefinedType)
			return false;
		List<IfcId> myAddOns, itsAddOns = null;
		myAddOns = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out itsAddOns) ? itsAddOns : null;
		List<IfcId> yAddOns, itssAddOns = null;
		yAddOns = (itemAddOns != null) && itemAddOns.TryGetValue(y.IfcId, out itssAddOns) ? itssAddOns : null;
		return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, y.Database, yAddOns, itemAddOns, true);
	}
} // IfcSolarDevice
} // namespace NotIfc.Ifc4
