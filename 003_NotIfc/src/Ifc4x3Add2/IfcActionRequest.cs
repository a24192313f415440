/*
 * Holds one action-request entity in an IfcDatabase and converts it between parsed text fields, an
 * in-memory object and its serialized text. Every path that creates an object (Spawn, the parser,
 * AddCopyTo) ends in the public constructor. That constructor computes a CRC32 content hash over
 * the attributes from Name onwards, passes it to the base class and then calls AddToDatabase.
 * SameData and SameContent compare the stored entries directly. DeepHash and DeepEquals instead
 * follow the referenced entities through ImportDeepComparison, together with the add-on lists
 * keyed by IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
/// <summary>
/// Sealed, so the `is IfcActionRequest` tests in SameContent and DeepEquals already pin the exact
/// type and need no ClassId check.
/// </summary>
public sealed class IfcActionRequest : IfcControl
{
	/// <summary>
	/// An enum entry rather than an id, so hashing and comparison use its Data flag and raw value
	/// instead of resolving anything through the database.
	/// </summary>
	public readonly Entry<IfcActionRequestTypeEnum> PredefinedType;
	/// <summary>
	/// Status and LongDescription hold ids of other entities, and ReferencedIfcIds reports them
	/// when they are set.
	/// </summary>
	public readonly Entry<IfcId> Status;
	public readonly Entry<IfcId> LongDescription;

	public override IfcClassId ClassId() => IfcClassId.IfcActionRequest;

	/// <summary>
	/// Computes the content hash from Name to LongDescription, leaving out GlobalId and
	/// OwnerHistory, and chains to the private constructor so that every field is assigned before
	/// the body runs.
	/// </summary>
	public IfcActionRequest(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> identification_6,
		Entry<IfcActionRequestTypeEnum> predefinedType_7,
		Entry<IfcId> status_8,
		Entry<IfcId> longDescription_9)
		: this(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			identification_6,
			predefinedType_7,
			status_8,
			longDescription_9,
			ComputeContentHash(
				name_3,
				description_4,
				objectType_5,
				identification_6,
				predefinedType_7,
				status_8,
				longDescription_9))
	{
		// Runs only after the chained constructor has set all fields, so the database receives a
		// fully populated object.
		AddToDatabase();
	}

	/// <summary>
	/// Takes a precomputed hash and does not register the object; registration happens only in the
	/// public constructor's body.
	/// </summary>
	private IfcActionRequest(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> identification_6,
		Entry<IfcActionRequestTypeEnum> predefinedType_7,
		Entry<IfcId> status_8,
		Entry<IfcId> longDescription_9,
		uint contentHash)
		: base(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			identification_6,
			contentHash)
	{
		PredefinedType = predefinedType_7;
		Status = status_8;
		LongDescription = longDescription_9;
	}

	public static IfcActionRequest Spawn(
		IfcDatabase db,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> identification_6,
		Entry<IfcActionRequestTypeEnum> predefinedType_7,
		Entry<IfcId> status_8,
		Entry<IfcId> longDescription_9)
	{
		// A GlobalId that already maps to an id makes this throw, so one database never gets two
		// objects with the same GlobalId.
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcActionRequest.Spawn : database already contains guid " + globalId_1.IfcGuid);

		// The new id is one past the current maximum, so if MaxIfcId returns 41 the object gets id
		// 42.
		return new IfcActionRequest(
			db,
			new IfcId(db.MaxIfcId() + 1),
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			identification_6,
			predefinedType_7,
			status_8,
			longDescription_9);
	}

	/// <summary>
	/// Index 0 of data is not read here, because the GlobalId arrives already parsed; indices 1 to
	/// 8 fill attributes 2 to 9 in order.
	/// </summary>
	public static (bool, IfcBase) TryActionRequestFromIfcString(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		List<string> data)
	{
		// A failed attribute clears this flag and logs an error, but parsing goes on and that slot
		// gets a Null entry, so the caller always gets an object along with the flag.
		var allGood = true;

		// A short list is padded with "$". With five items, for example, indices 5 to 8 are all
		// parsed from "$".
		var data1 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> senOwnerHistory_2))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data1);
			senOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data2 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> senName_3))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data2);
			senName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data3 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> senDescription_4))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data3);
			senDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data4 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> senObjectType_5))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data4);
			senObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data5 = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> senIdentification_6))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data5);
			senIdentification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data6 = 6 < data.Count ? data[6] : "$";
		// The enum attribute uses its own parser overload, and on failure it falls back to a Null
		// entry that carries IfcActionRequestTypeEnum.NULL.
		if (!ImportIO.TryFromIfcString(data6, out Entry<IfcActionRequestTypeEnum> senPredefinedType_7))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcActionRequestTypeEnum> from " + data6);
			senPredefinedType_7 = new Entry<IfcActionRequestTypeEnum>(DataEntry.Null, IfcActionRequestTypeEnum.NULL);
		}

		var data7 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(data7, out Entry<IfcId> senStatus_8))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data7);
			senStatus_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data8 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(data8, out Entry<IfcId> senLongDescription_9))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data8);
			senLongDescription_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		// Built even when allGood is false, so the constructor registers a partly null object in
		// the database either way.
		return (allGood, new IfcActionRequest(
			database,
			id,
			globalId_1,
			senOwnerHistory_2,
			senName_3,
			senDescription_4,
			senObjectType_5,
			senIdentification_6,
			senPredefinedType_7,
			senStatus_8,
			senLongDescription_9));
	}

	/// <summary>
	/// GlobalId, OwnerHistory and PredefinedType are written with ToIfcString; the other attributes
	/// go through SelectToIfcString with the database. The attributes are written in the same order
	/// as the parser reads them.
	/// </summary>
	public override string ToString() => IfcId.ToIfcString() + "= IFCACTIONREQUEST(" +
		GlobalId.ToIfcString() + "," +
		OwnerHistory.ToIfcString() + "," +
		Name.SelectToIfcString(Database) + "," +
		Description.SelectToIfcString(Database) + "," +
		ObjectType.SelectToIfcString(Database) + "," +
		Identification.SelectToIfcString(Database) + "," +
		PredefinedType.ToIfcString() + "," +
		Status.SelectToIfcString(Database) + "," +
		LongDescription.SelectToIfcString(Database) + ");";

	/// <summary>
	/// Returns the base class's ids first, then Status and LongDescription, each only when its
	/// entry holds a value and that id is not null.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (var item in base.ReferencedIfcIds())
			yield return item;

		if (Status.Data == DataEntry.Value &&
			!Status.Value.IsNull)
			yield return Status.Value;

		if (LongDescription.Data == DataEntry.Value &&
			!LongDescription.Value.IsNull)
			yield return LongDescription.Value;
	}

	/// <summary>
	/// Creates the copy in the other database through the public constructor, which registers it;
	/// the new object is not returned.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// The object's own id is remapped along with every id-bearing entry, while GlobalId and
		// PredefinedType are carried over unchanged.
		var senId = SharedExtensions.IfcIdCopy(IfcId, map);

		var senOwnerHistory = OwnerHistory.IfcIdCopy(map);

		var senName = Name.IfcIdCopy(map);

		var senDescription = Description.IfcIdCopy(map);

		var senObjectType = ObjectType.IfcIdCopy(map);

		var senIdentification = Identification.IfcIdCopy(map);

		var senStatus = Status.IfcIdCopy(map);

		var senLongDescription = LongDescription.IfcIdCopy(map);

		new IfcActionRequest(
			other,
			senId,
			GlobalId,
			senOwnerHistory,
			senName,
			senDescription,
			senObjectType,
			senIdentification,
			PredefinedType,
			senStatus,
			senLongDescription);
	}

	/// <summary>
	/// Adds GlobalId and OwnerHistory to the attributes that SameContent checks.
	/// </summary>
	public override bool SameData(IIfcBase item) => item is not null &&
		item is IfcActionRequest other &&
		GlobalId == other.GlobalId &&
		OwnerHistory == other.OwnerHistory &&
		SameContent(other);

	/// <summary>
	/// Uses == on the stored entries, so two ids pointing at distinct but identical entities count
	/// as different; DeepEquals covers that case.
	/// </summary>
	public override bool SameContent(IIfcBase item) => item is not null &&
		item is IfcActionRequest other &&
		Name == other.Name &&
		Description == other.Description &&
		ObjectType == other.ObjectType &&
		Identification == other.Identification &&
		PredefinedType == other.PredefinedType &&
		Status == other.Status &&
		LongDescription == other.LongDescription;

	/// <summary>
	/// The order in which attributes are added matters: reordering these calls changes every hash.
	/// </summary>
	private static uint ComputeContentHash(
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> identification_6,
		Entry<IfcActionRequestTypeEnum> predefinedType_7,
		Entry<IfcId> status_8,
		Entry<IfcId> longDescription_9)
	{
		var c = new Crc32();
		ImportIO.Add(c, name_3);
		ImportIO.Add(c, description_4);
		ImportIO.Add(c, objectType_5);
		ImportIO.Add(c, identification_6);
		// The Data flag byte is always added, and the value byte only when Data is Value, so a
		// Null entry hashes the same whatever its Value field holds.
		c.Add((byte)predefinedType_7.Data);
		if (predefinedType_7.Data == DataEntry.Value)
			c.Add((byte)predefinedType_7.Value);
		ImportIO.Add(c, status_8);
		ImportIO.Add(c, longDescription_9);
		return c.Inverse;
	}

	/// <summary>
	/// Returns no ids, so this entity is never treated as an add-on of another.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes each referenced attribute deeply in the same order as ComputeContentHash, then adds a
	/// hash of this object's add-on list, or of null when addOns has no list under this IfcId.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var c = new Crc32();
		ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, Identification, addOns);
		c.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
			c.Add((byte)PredefinedType.Value);
		ImportDeepComparison.AddDeepHash(c, Database, Status, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, LongDescription, addOns);
		var thisAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> item))
			? item
			: null;
		c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return c.Inverse;
	}

	/// <summary>
	/// Stops at the first attribute that differs, checked in hash order; PredefinedType is compared
	/// by value because it references nothing.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item is null ||
			item is not IfcActionRequest other)
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
			return false;
		if (PredefinedType != other.PredefinedType)
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, other.Database, other.Status, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns))
			return false;
		// Each side's add-on list is looked up under its own IfcId in its own dictionary, because
		// the two objects may live in different databases with different ids.
		var itemThisAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisItem))
			? thisItem
			: null;
		var itemOtherAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherItem))
			? otherItem
			: null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, itemThisAddOns, thisAddOns, other.Database, itemOtherAddOns, itemAddOns, true);
	}

}
}
