/*
 * Holds one building element part of an Ifc2x3 model inside an IfcDatabase and supports creating
 * it, parsing it from split STEP attribute strings, writing it back as a STEP line, copying it to
 * another database and comparing it. Every construction path runs through the private constructor,
 * which hands the base class a CRC32 content hash of all attributes except the guid and owner
 * history. Only the public constructor then registers the instance with AddToDatabase. SameData
 * and SameContent compare stored entries directly, while DeepHash and DeepEquals follow references
 * and fold in add-on entities listed for this IfcId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

public sealed class IfcBuildingElementPart : IfcBuildingElementComponent
{
	public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementPart; }
		
	/// <summary>
	/// The content hash is computed inside the constructor initializer so it is ready when the base
	/// constructor runs; it covers the same six attributes that SameContent compares.
	/// </summary>
	public IfcBuildingElementPart
	(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8
	)
	: this
	(
		database,
		id,
		globalId_1,
		ownerHistory_2,
		name_3,
		description_4,
		objectType_5,
		objectPlacement_6,
		representation_7,
		tag_8,
		ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)
	)
	{
		// Registration runs only after the whole constructor chain has finished, so the database
		// never receives a half-built object.
		AddToDatabase();
	}

	/// <summary>
	/// Does not register the instance; callers that need a registered entity go through the public
	/// constructor.
	/// </summary>
	private IfcBuildingElementPart
	(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8,
		uint contentHash
	)
	: base
	(
		database,
		id,
		globalId_1,
		ownerHistory_2,
		name_3,
		description_4,
		objectType_5,
		objectPlacement_6,
		representation_7,
		tag_8,
		contentHash
	)
	{
	}

	public static IfcBuildingElementPart Spawn
	(
		IfcDatabase db,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8
	)
	{
		// A guid already present in db is an error, not a lookup: Spawn throws instead of
		// returning the existing entity.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcBuildingElementPart.Spawn : database already contains guid " + globalId_1.IfcGuid); }
		// The new id is one past the current maximum, e.g. MaxIfcId() of 41 gives IfcId 42.
		return new IfcBuildingElementPart(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
	}

	/// <summary>
	/// data holds the split attributes of one STEP record; index 0 is the guid, already parsed into
	/// globalId_1, so reading starts at 1. A failed attribute is logged, set to a Null entry and
	/// clears the flag, but parsing goes on and an object is still built and registered, so callers
	/// must check the bool.
	/// </summary>
	public static (bool, IfcBase value) TryBuildingElementPartFromIfcString
	(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		List<string> data
	)
	{
		bool success = true;
		string str;
	   
		// Missing trailing attributes are read as "$", the STEP unset marker; with data.Count of
		// 5, indices 5 to 7 all yield "$".
		str = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementPart " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (success, new IfcBuildingElementPart(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
	}

	/// <summary>
	/// Name, Description, ObjectType and Tag are written with SelectToIfcString and the database,
	/// the other references with plain ToIfcString.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCBUILDINGELEMENTPART(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");";

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	/// <summary>
	/// The copy registers itself in other through the public constructor; GlobalId is carried over
	/// unchanged and, unlike Spawn, no duplicate-guid check is made.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var id = IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		var representation_7 = Representation.IfcIdCopy(map);
		var tag_8 = Tag.IfcIdCopy(map);
		new IfcBuildingElementPart(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
	}
	
	/// <summary>
	/// Compares stored entries with ==, so referenced entities are not looked into.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcBuildingElementPart item2)
			return GlobalId == item2.GlobalId && OwnerHistory == item2.OwnerHistory && SameContent(item);
		return false;
	}

	/// <summary>
	/// Returns true if all properties/fields are identical to the other item, not considering guid and ownerhistory.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcBuildingElementPart item2)
			return
				Name == item2.Name &&
				Description == item2.Description &&
				ObjectType == item2.ObjectType &&
				ObjectPlacement == item2.ObjectPlacement &&
				Representation == item2.Representation &&
				Tag == item2.Tag;
		return false;
	}

	/// <summary>
	/// The order of the Add calls is part of the hash: reordering them gives different values for
	/// the same data.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
	{
		var crc = new Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		ImportIO.Add(crc, objectPlacement_6);
		ImportIO.Add(crc, representation_7);
		ImportIO.Add(crc, tag_8);
		return crc.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

	/// <summary>
	/// Each attribute contributes the deep hash of what it refers to, and the add-on list for this
	/// IfcId is hashed last. It must cover the same data as DeepEquals so that deeply equal
	/// entities hash alike.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc = new Crc32();

		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);

		// A null addOns map and a missing key both pass a null list on.
		var deepAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l1) ? l1 : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepAddOns, addOns, true));

		return crc.Inverse;
	}

	/// <summary>
	/// Checks attributes in the same order as DeepHash and stops at the first mismatch; each side
	/// passes its own Database and add-on map, so the two items may sit in different databases.
	/// </summary>
	public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) { return false; }
		if (item is IfcBuildingElementPart ifcBuildingElementPart == false) { return false; }

		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.Name, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.Description, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.ObjectType, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.ObjectPlacement, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.Representation, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcBuildingElementPart.Database, ifcBuildingElementPart.Tag, itemAddOns)) { return false; }

		// Add-on lists are compared last, with a missing list on either side passed as null.
		var deepAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1 : null;
		var itemDeepAddOns = itemAddOns != null && itemAddOns.TryGetValue(ifcBuildingElementPart.IfcId, out var l2) ? l2 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, deepAddOns, thisAddOns, ifcBuildingElementPart.Database, itemDeepAddOns, itemAddOns, true);
	}
}

} // namespace NotIfc.Ifc2x3
