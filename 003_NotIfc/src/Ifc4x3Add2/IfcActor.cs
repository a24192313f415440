/*
 * Holds one actor entity in an IfcDatabase, with one id-valued attribute, TheActor, on top of the
 * object base class. Creation, parsing, copying, hashing and comparison follow the same pattern as
 * the other generated entities. The public constructor hashes the content and calls AddToDatabase,
 * Spawn picks the next free id, and the parser tolerates failures by storing Null entries. The
 * class is not sealed, so equality checks also compare ClassId to keep derived instances apart.
 * IsActingUpon finds the relationships that point back at this actor by scanning the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
/// <summary>
/// Left unsealed and given a protected constructor, so derived classes can pass in their own
/// content hash.
/// </summary>
public class IfcActor : IfcObject
{
	public readonly Entry<IfcId> TheActor;

	public override IfcClassId ClassId() => IfcClassId.IfcActor;

	public IfcActor(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> theActor_6)
		: this(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			theActor_6,
			ComputeContentHash(
				name_3,
				description_4,
				objectType_5,
				theActor_6))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Does not call AddToDatabase; only the public constructor's body registers the object.
	/// </summary>
	protected IfcActor(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> theActor_6,
		uint contentHash)
		: base(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			contentHash)
	{
		TheActor = theActor_6;
	}

	public static IfcActor Spawn(
		IfcDatabase db,
		QGuid globalId_1,
		Entry<IfcId> ownerHistory_2,
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> theActor_6)
	{
		// Throws when the GlobalId is already present; otherwise the new id is MaxIfcId() + 1.
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcActor.Spawn : database already contains guid " + globalId_1.IfcGuid);

		return new IfcActor(
			db,
			new IfcId(db.MaxIfcId() + 1),
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			theActor_6);
	}

	public static (bool, IfcBase) TryActorFromIfcString(
		IfcDatabase database,
		IfcId id,
		QGuid globalId_1,
		List<string> data)
	{
		// A failed attribute clears the flag, logs an error and leaves a Null entry, so an object
		// is still built and registered.
		var allGood = true;

		var data1 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> senOwnerHistory_2))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data1);
			senOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data2 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> senName_3))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data2);
			senName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data3 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> senDescription_4))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data3);
			senDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data4 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> senObjectType_5))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + data4);
			senObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		var data5 = 5 < data.Count ? data[5] : "$";
		// TheActor is parsed with the SELECT parser, which also receives the database, unlike the
		// plain id parser used for the earlier attributes.
		if (!ImportIO.TrySelectFromIfcString(data5, database, out Entry<IfcId> senTheActor_6))
		{
			allGood = false;
			Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + data5);
			senTheActor_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		return (allGood, new IfcActor(
			database,
			id,
			globalId_1,
			senOwnerHistory_2,
			senName_3,
			senDescription_4,
			senObjectType_5,
			senTheActor_6));
	}

	public override string ToString() => IfcId.ToIfcString() + "= IFCACTOR(" +
		GlobalId.ToIfcString() + "," +
		OwnerHistory.ToIfcString() + "," +
		Name.SelectToIfcString(Database) + "," +
		Description.SelectToIfcString(Database) + "," +
		ObjectType.SelectToIfcString(Database) + "," +
		TheActor.SelectToIfcString(Database) + ");";

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (var item in base.ReferencedIfcIds())
			yield return item;

		// Yields TheActor only when its entry holds a value and that id is not null.
		if (TheActor.Data == DataEntry.Value)
		{
			var item = TheActor.Value;
			if (!item.IsNull)
				yield return TheActor.Value;
		}
	}

	/// <summary>
	/// Remaps the object's own id and every id-bearing entry through map, keeps GlobalId, and
	/// registers the copy in the other database without returning it.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var senId = SharedExtensions.IfcIdCopy(IfcId, map);

		var senOwnerHistory = OwnerHistory.IfcIdCopy(map);

		var senName = Name.IfcIdCopy(map);

		var senDescription = Description.IfcIdCopy(map);

		var senObjectType = ObjectType.IfcIdCopy(map);

		var senTheActor = TheActor.IfcIdCopy(map);

		new IfcActor(
			other,
			senId,
			GlobalId,
			senOwnerHistory,
			senName,
			senDescription,
			senObjectType,
			senTheActor);
	}

	public override bool SameData(IIfcBase item) => item is not null &&
		item is IfcActor other &&
		GlobalId == other.GlobalId &&
		OwnerHistory == other.OwnerHistory &&
		SameContent(other);

	/// <summary>
	/// The ClassId test rejects instances of derived classes, which pass the `is IfcActor` check
	/// but have a different ClassId.
	/// </summary>
	public override bool SameContent(IIfcBase item) => item is not null &&
		item is IfcActor other &&
		IfcClassId.IfcActor == other.ClassId() &&
		Name == other.Name &&
		Description == other.Description &&
		ObjectType == other.ObjectType &&
		TheActor == other.TheActor;

	/// <summary>
	/// The attributes are hashed in this fixed order, and GlobalId and OwnerHistory are left out.
	/// </summary>
	private static uint ComputeContentHash(
		Entry<IfcId> name_3,
		Entry<IfcId> description_4,
		Entry<IfcId> objectType_5,
		Entry<IfcId> theActor_6)
	{
		var c = new Crc32();
		ImportIO.Add(c, name_3);
		ImportIO.Add(c, description_4);
		ImportIO.Add(c, objectType_5);
		ImportIO.Add(c, theActor_6);
		return c.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes each attribute deeply, then the add-on list stored under this IfcId, or null when
	/// there is none.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var c = new Crc32();
		ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(c, Database, TheActor, addOns);
		var thisAddOns = (addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> item))
			? item
			: null;
		c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return c.Inverse;
	}

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item is null ||
			item is not IfcActor other)
		{
			return false;
		}
		// Matches the ClassId check in SameContent, so a derived instance never deep-equals a
		// plain actor.
		if (IfcClassId.IfcActor != other.ClassId())
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, TheActor, thisAddOns, other.Database, other.TheActor, itemAddOns))
			return false;
		var itemThisAddOns = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisItem))
			? thisItem
			: null;
		var itemOtherAddOns = (itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherItem))
			? otherItem
			: null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, itemThisAddOns, thisAddOns, other.Database, itemOtherAddOns, itemAddOns, true);
	}

	/// <summary>
	/// Enumerates every IfcRelAssignsToActor in the database on each use and keeps those whose
	/// RelatingActor holds this IfcId, so the cost grows with the number of such relationships.
	/// </summary>
	public IEnumerable<IfcRelAssignsToActor> IsActingUpon =>
		Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToActor)
		.Select(x => (IfcRelAssignsToActor)x)
		.Where(x => x.RelatingActor.Data == DataEntry.Value && x.RelatingActor.Value == IfcId);

}
}
