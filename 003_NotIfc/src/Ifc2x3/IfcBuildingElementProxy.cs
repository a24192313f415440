/*
 * Holds one building element proxy of an Ifc2x3 model inside an IfcDatabase: the inherited element
 * attributes plus one enum-valued CompositionType. It supports parsing, STEP output, copying
 * between databases, and shallow and deep comparison. The private constructor receives a CRC32
 * content hash of every attribute except the guid and owner history, passes it to the
 * IfcBuildingElement base, and stores CompositionType; the public constructor then adds the
 * instance to the database. CompositionType holds no reference, so it is copied unchanged and
 * compared directly, whereas the other attributes are remapped or followed through
 * ImportDeepComparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

public sealed class IfcBuildingElementProxy : IfcBuildingElement
{
	public override IfcClassId ClassId() { return IfcClassId.IfcBuildingElementProxy; }
	
	/// <summary>
	/// Not an id reference, so copy, deep comparison and hashing treat it as a plain value; its
	/// Data part tells whether a Value is present.
	/// </summary>
	public readonly Entry<IfcElementCompositionEnum> CompositionType;

	/// <summary>
	/// Computes the content hash from the seven non-identity attributes, including
	/// compositionType_9, before the base constructor runs.
	/// </summary>
	public IfcBuildingElementProxy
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
		Entry<IfcElementCompositionEnum> compositionType_9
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
		compositionType_9,
		ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, compositionType_9)
	)
	{
		// Called after CompositionType is assigned in the private constructor, so the registered
		// instance is complete.
		AddToDatabase();
	}

	/// <summary>
	/// Builds without registering; only the public constructor adds the instance to the database.
	/// </summary>
	private IfcBuildingElementProxy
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
		Entry<IfcElementCompositionEnum> compositionType_9,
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
		// Set after the base constructor returns, so it is not yet available while the base
		// constructor runs.
		CompositionType = compositionType_9;
	}

	public static IfcBuildingElementProxy Spawn
	(
		IfcDatabase db,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> objectPlacement_6,
		Entry<IfcId> representation_7,
		Entry<IfcId> tag_8,
		Entry<IfcElementCompositionEnum> compositionType_9
	)
	{
		// Spawn refuses a guid that db already knows, throwing rather than reusing the existing
		// entity.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcBuildingElementProxy.Spawn : database already contains guid " + globalId_1.IfcGuid); }
		// Allocates the next id: if MaxIfcId() returns 99, the new proxy gets IfcId 100.
		return new IfcBuildingElementProxy(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, compositionType_9);
	}

	/// <summary>
	/// Reads indices 1 to 8 of one split STEP record; index 0, the guid, comes in already parsed.
	/// Every failure is logged and replaced by a Null entry, and the object is still constructed
	/// and registered, so the returned bool is the only sign of a bad record.
	/// </summary>
	public static (bool, IfcBase value) TryBuildingElementProxyFromIfcString
	(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		List<string> data
	)
	{
		bool success = true;
		string str;
	   
		// Short records are padded with "$", the STEP unset marker; a record of 8 fields reads
		// index 8, CompositionType, as "$".
		str = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		str = 8 < data.Count ? data[8] : "$";
		// The one attribute parsed as an enum rather than an id reference; on failure the fallback
		// pairs DataEntry.Null with IfcElementCompositionEnum.NULL.
		if (!ImportIO.TryFromIfcString(str, out Entry<IfcElementCompositionEnum> compositionType_9))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcElementCompositionEnum> from " + str);
			compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
		}
		return (success, new IfcBuildingElementProxy(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, compositionType_9));
	}

	/// <summary>
	/// CompositionType is written last, after Tag, matching its position in the parsed record.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCBUILDINGELEMENTPROXY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(CompositionType) + ");";

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}

	/// <summary>
	/// Only id-bearing attributes pass through map; CompositionType is handed over as is. The new
	/// instance registers itself in other, and the guid is reused without Spawn's duplicate check.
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
		new IfcBuildingElementProxy(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, CompositionType);
	}
	
	/// <summary>
	/// Compares entries with ==, not following references; guid and owner history must match too.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcBuildingElementProxy item2)
			return GlobalId == item2.GlobalId && OwnerHistory == item2.OwnerHistory && SameContent(item);
		return false;
	}

	/// <summary>
	/// Returns true if all properties/fields are identical to the other item, not considering guid and ownerhistory.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		// Compares the same seven attributes that ComputeContentHash covers, so equal content
		// gives equal hashes.
		if (item is IfcBuildingElementProxy item2)
			return
				Name == item2.Name &&
				Description == item2.Description &&
				ObjectType == item2.ObjectType &&
				ObjectPlacement == item2.ObjectPlacement &&
				Representation == item2.Representation &&
				Tag == item2.Tag &&
				CompositionType == item2.CompositionType;
		return false;
	}

	/// <summary>
	/// Hashes the six references via ImportIO.Add, then CompositionType as one byte for Data and,
	/// only when Data is Value, one byte for Value.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElementCompositionEnum> compositionType_9)
	{
		var crc = new Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		ImportIO.Add(crc, objectPlacement_6);
		ImportIO.Add(crc, representation_7);
		ImportIO.Add(crc, tag_8);
		crc.Add((byte)compositionType_9.Data);
		// Because Value is skipped for entries that are not Value, two such entries with the same
		// Data hash alike whatever Value they hold.
		if (compositionType_9.Data == DataEntry.Value)
			crc.Add((byte)compositionType_9.Value);
		return crc.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

	/// <summary>
	/// Follows each reference for its deep hash, adds CompositionType exactly as ComputeContentHash
	/// does, then appends the hash of this IfcId's add-on list from addOns.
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
		crc.Add((byte)CompositionType.Data);
		if (CompositionType.Data == DataEntry.Value)
			crc.Add((byte)CompositionType.Value);
		// A null map, or no entry for this IfcId, passes null to DeepHashExpressSet.
		var deepAddOns = addOns != null && addOns.TryGetValue(IfcId, out var l1) ? l1 : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepAddOns, addOns, true));

		return crc.Inverse;
	}

	/// <summary>
	/// Mirrors DeepHash attribute for attribute and returns at the first difference, so both must
	/// change together when attributes are added.
	/// </summary>
	public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) { return false; }
		if (item is IfcBuildingElementProxy ifcBuildingElementProxy == false) { return false; }

		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.Name, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.Description, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.ObjectType, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.ObjectPlacement, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.Representation, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcBuildingElementProxy.Database, ifcBuildingElementProxy.Tag, itemAddOns)) { return false; }
		// Compared with != directly, as the enum holds no reference to follow into either
		// database.
		if (CompositionType != ifcBuildingElementProxy.CompositionType) { return false; }

		// Add-on lists are compared last; each side looks up its own IfcId in its own map.
		var deepAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1 : null;
		var itemDeepAddOns = itemAddOns != null && itemAddOns.TryGetValue(ifcBuildingElementProxy.IfcId, out var l2) ? l2 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, deepAddOns, thisAddOns, ifcBuildingElementProxy.Database, itemDeepAddOns, itemAddOns, true);
	}
}

} // namespace NotIfc.Ifc2x3
