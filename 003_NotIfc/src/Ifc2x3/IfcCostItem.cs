/*
 * Represents one cost item entity of an IFC2x3 STEP data set, stored in an IfcDatabase under an
 * IfcId. Objects are created by Spawn, by TryCostItemFromIfcString during import, or by AddCopyTo
 * into another database. Each of these paths ends in the public constructor, which hashes Name,
 * Description and ObjectType and then registers the object. The class adds no attributes of its
 * own, so equality, hashing, copying and serialisation cover only the inherited GlobalId,
 * OwnerHistory, Name, Description and ObjectType.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using NotIfc;
using Obtevia;
namespace NotIfc.Ifc2x3 {
/// <summary>
/// The IfcCostItem defines the attributes for a cost item within a cost item nesting tree. It is used to describe costs for areas, spaces, or similar that form part of a cost item tree or a complete cost item structure. The concrete occurrence or type attributes are inherited from the abstract supertype IfcControl.
/// HISTORY: new entity in IFC2x3.
/// </summary>
public sealed class IfcCostItem : IfcControl {
	public override IfcClassId ClassId() => IfcClassId.IfcCostItem;

	/// <summary>
	/// The content hash has to exist before the base constructor runs, so it is passed in through
	/// the private constructor. AddToDatabase is called only after construction completes, so every
	/// public construction, including import and copy, registers the object.
	/// </summary>
	public IfcCostItem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5)) =>
		AddToDatabase();

	private IfcCostItem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
	}

	/// <summary>
	/// Throws if the guid is already registered. Otherwise the new id is one past the largest id in
	/// use, so a database whose highest id is 41 gets 42.
	/// </summary>
	public static IfcCostItem Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
		if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCostItem.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcCostItem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
	}

	/// <summary>
	/// Parses the attribute strings of one entity. Index 0 is not read because the global id is
	/// already parsed into globalId_1.
	/// </summary>
	public static (bool,IfcBase) TryCostItemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		var goodData = true;
		string tmpString;

		// Positions past the end of the list are read as "$", the STEP notation for an unset
		// attribute, so a list of three strings leaves description and objectType unset.
		tmpString = data.Count > 1 ? data[1] : "$";
		// A parse failure is logged, clears goodData and falls back to a null entry instead of
		// stopping, so every later attribute is still read.
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> ownerHistory_2)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> name_3)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> description_4)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> objectType_5)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		// The object is built and registered even when goodData is false; the flag only tells the
		// caller that some attribute was replaced by a null entry.
		return (goodData, new IfcCostItem(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
	}

	public override string ToString() =>
		ImportIO.ToIfcString(IfcId) + "= " + 
		"IFCCOSTITEM(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) +
		");";

	/// <summary>
	/// Adds no references beyond those the base implementation yields.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
		yield break;
	}

	/// <summary>
	/// The copy's own id and each referenced id are translated through map, while GlobalId is
	/// reused unchanged. The public constructor then registers the copy in other.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
		var new_id = IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		new IfcCostItem(other, new_id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5);
	}

	public override bool SameData(IIfcBase item) =>
		item is IfcCostItem other &&
		GlobalId == other.GlobalId &&
		OwnerHistory == other.OwnerHistory &&
		SameContent(other);

	/// <summary>
	/// Leaves out GlobalId and OwnerHistory and checks the same three attributes that
	/// ComputeContentHash hashes, so content equality and the content hash cover the same data.
	/// </summary>
	public override bool SameContent(IIfcBase item) =>
		item is IfcCostItem other &&
		Name == other.Name &&
		Description == other.Description &&
		ObjectType == other.ObjectType;

	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
		var crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(objectType_5);
		return crc.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes the entities behind the three attributes rather than their ids. It then folds in a
	/// hash of the add-on list stored under this object's IfcId, or of null when addOns has no
	/// entry for it.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
		var crc = new Crc32();
		crc.AddDeepHash(Database, Name, addOns);
		crc.AddDeepHash(Database, Description, addOns);
		crc.AddDeepHash(Database, ObjectType, addOns);
		var list = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnList) ? addOnList : null;
		crc.Add(Database.DeepHashExpressSet(list, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Mirrors DeepHash: it compares the referenced entities across the two databases and returns
	/// at the first mismatch. It then compares the add-on lists looked up under each object's own
	/// id.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) return false;
		if (!(item is IfcCostItem other)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
		var list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList) ? thisAddOnList : null;
		var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOnList) ? otherAddOnList : null;
		return Database.DeepEqualsExpressSet(list, thisAddOns, other.Database, otherList, itemAddOns, true);
	}
}
}
