/*
 * Represents one cost schedule entity of an IFC2x3 STEP data set, stored in an IfcDatabase under
 * an IfcId. It holds eight attributes on top of those inherited: seven id-valued entries, where
 * TargetUsers is a collection of ids, and one enum. Objects are created by Spawn, by
 * TryCostScheduleFromIfcString during import, or by AddCopyTo, and each path ends in the public
 * constructor, which hashes the content and registers the object. Serialisation, reference
 * listing, copying, content hashing, shallow and deep equality and deep hashing must each handle
 * every attribute, in the order the attributes are parsed. Adding or reordering an attribute means
 * changing each of these methods.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using NotIfc;
using Obtevia;
namespace NotIfc.Ifc2x3 {
/// <summary>
/// The IfcCostSchedule defines the attributes for a cost schedule within a nesting tree of cost schedules, which represent individual cost schedules. This is to allow a cost schedule to represent the cost schedule as a whole, or one or more tree applications of cost schedules. Every cost schedule object may consist of nested cost schedules. On the upper level it describes the overall content of all nested cost schedules, or the root cost element. The concrete occurrence or type attributes are inherited from the abstract supertype IfcControl.
/// HISTORY: New entity in IFC2x2 Addendum 2.
/// </summary>
public sealed class IfcCostSchedule : IfcControl {
	public override IfcClassId ClassId() => IfcClassId.IfcCostSchedule;

	/// <summary>
	/// Computes the content hash from every attribute except GlobalId and OwnerHistory and chains
	/// to the private constructor. AddToDatabase runs only after that constructor has assigned this
	/// class's fields, so the object is complete when it is registered.
	/// </summary>
	public IfcCostSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> submittedBy_6, Entry<IfcId> preparedBy_7, Entry<IfcId> submittedOn_8, Entry<IfcId> status_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> targetUsers_10, Entry<IfcId> updateDate_11, Entry<IfcId> iD_12, Entry<IfcCostScheduleTypeEnum> predefinedType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, predefinedType_13, ComputeContentHash(name_3, description_4, objectType_5, submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, predefinedType_13)) =>
		AddToDatabase();

	/// <summary>
	/// Assigns the eight attributes of this class with a tuple assignment. It does not register the
	/// object; that is left to the public constructor.
	/// </summary>
	private IfcCostSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> submittedBy_6, Entry<IfcId> preparedBy_7, Entry<IfcId> submittedOn_8, Entry<IfcId> status_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> targetUsers_10, Entry<IfcId> updateDate_11, Entry<IfcId> iD_12, Entry<IfcCostScheduleTypeEnum> predefinedType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) => 
		(SubmittedBy, PreparedBy, SubmittedOn, Status, TargetUsers, UpdateDate, ID, PredefinedType) = 
		(submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, predefinedType_13);

	/// <summary>
	/// Throws if the guid is already registered. Otherwise the new id is one past the largest id in
	/// use, so a database whose highest id is 41 gets 42.
	/// </summary>
	public static IfcCostSchedule Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> submittedBy_6, Entry<IfcId> preparedBy_7, Entry<IfcId> submittedOn_8, Entry<IfcId> status_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> targetUsers_10, Entry<IfcId> updateDate_11, Entry<IfcId> iD_12, Entry<IfcCostScheduleTypeEnum> predefinedType_13) {
		if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcCostSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcCostSchedule(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, predefinedType_13);
	}

	/// <summary>
	/// Reads attribute positions 1 to 12 of one entity. Position 0 is skipped because the global id
	/// is passed in already parsed.
	/// </summary>
	public static (bool,IfcBase) TryCostScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		var goodData = true;
		string tmpString;

		// A missing position is read as "$", the STEP notation for an unset attribute. A list of
		// ten strings leaves updateDate, iD and predefinedType unset. A failure logs an error,
		// clears goodData and substitutes a null entry, and parsing continues with the next
		// attribute.
		tmpString = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> ownerHistory_2)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> name_3)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> description_4)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> objectType_5)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 5 ? data[5] : "$";
		// SubmittedBy, PreparedBy, SubmittedOn, TargetUsers and UpdateDate go through the select
		// parser, which also receives the database. Their error messages are labelled SELECT.
		if (!ImportIO.TrySelectFromIfcString(tmpString, database, out Entry<IfcId> submittedBy_6)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + tmpString);
			submittedBy_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 6 ? data[6] : "$";
		if (!ImportIO.TrySelectFromIfcString(tmpString, database, out Entry<IfcId> preparedBy_7)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + tmpString);
			preparedBy_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 7 ? data[7] : "$";
		if (!ImportIO.TrySelectFromIfcString(tmpString, database, out Entry<IfcId> submittedOn_8)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + tmpString);
			submittedOn_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 8 ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> status_9)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			status_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 9 ? data[9] : "$";
		// On failure the collection entry keeps ImportIO.EmptyIfcIdCollection as its value rather
		// than a null reference.
		if (!ImportIO.TrySelectFromIfcString(tmpString, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> targetUsers_10)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + tmpString);
			targetUsers_10 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}

		tmpString = data.Count > 10 ? data[10] : "$";
		if (!ImportIO.TrySelectFromIfcString(tmpString, database, out Entry<IfcId> updateDate_11)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + tmpString);
			updateDate_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 11 ? data[11] : "$";
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcId> iD_12)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmpString);
			iD_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		tmpString = data.Count > 12 ? data[12] : "$";
		// The enum attribute falls back to IfcCostScheduleTypeEnum.NULL with a null data state.
		if (!ImportIO.TryFromIfcString(tmpString, out Entry<IfcCostScheduleTypeEnum> predefinedType_13)) {
			goodData = false;
			Messages.Handle(Messages.Type.Error, "IfcCostSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCostScheduleTypeEnum> from " + tmpString);
			predefinedType_13 = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Null, IfcCostScheduleTypeEnum.NULL);
		}

		// The object is built and registered even if goodData is false. The flag only reports that
		// some attribute was replaced.
		return (goodData, new IfcCostSchedule(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, predefinedType_13));
	}

	/// <summary>
	/// Writes the id, "= ", the keyword and the attributes in the same positional order the parser
	/// reads them, so output can be parsed back into the same attribute slots. Only OwnerHistory
	/// and PredefinedType use the non-select writer.
	/// </summary>
	public override string ToString() =>
		ImportIO.ToIfcString(IfcId) + "= " + 
		"IFCCOSTSCHEDULE(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			ImportIO.SelectToIfcString(SubmittedBy, Database) + "," +
			ImportIO.SelectToIfcString(PreparedBy, Database) + "," +
			ImportIO.SelectToIfcString(SubmittedOn, Database) + "," +
			ImportIO.SelectToIfcString(Status, Database) + "," +
			ImportIO.SelectToIfcString(TargetUsers, Database) + "," +
			ImportIO.SelectToIfcString(UpdateDate, Database) + "," +
			ImportIO.SelectToIfcString(ID, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) +
		");";

	/// <summary>
	/// Each Entry carries a data state and a value. Code here reads Value only when Data is
	/// DataEntry.Value; otherwise the value is a placeholder such as IfcId.Null.
	/// </summary>
	public readonly Entry<IfcId> SubmittedBy;
	public readonly Entry<IfcId> PreparedBy;
	public readonly Entry<IfcId> SubmittedOn;
	public readonly Entry<IfcId> Status;
	public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> TargetUsers;
	public readonly Entry<IfcId> UpdateDate;
	public readonly Entry<IfcId> ID;
	public readonly Entry<IfcCostScheduleTypeEnum> PredefinedType;

	/// <summary>
	/// Yields the base ids first, then each of this class's id attributes that holds a value and a
	/// non-null id. PredefinedType is an enum and contributes nothing.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
		if (SubmittedBy.Data == DataEntry.Value) { var id = SubmittedBy.Value; if (!id.IsNull) yield return SubmittedBy.Value; }
		if (PreparedBy.Data == DataEntry.Value) { var id = PreparedBy.Value; if (!id.IsNull) yield return PreparedBy.Value; }
		if (SubmittedOn.Data == DataEntry.Value) { var id = SubmittedOn.Value; if (!id.IsNull) yield return SubmittedOn.Value; }
		if (Status.Data == DataEntry.Value) { var id = Status.Value; if (!id.IsNull) yield return Status.Value; }
		// Null ids inside the collection are filtered out individually, and a null collection
		// yields nothing.
		if (TargetUsers.Data == DataEntry.Value && TargetUsers.Value != null) foreach (var id in TargetUsers.Value.Where(id => !id.IsNull)) yield return id;
		if (UpdateDate.Data == DataEntry.Value) { var id = UpdateDate.Value; if (!id.IsNull) yield return UpdateDate.Value; }
		if (ID.Data == DataEntry.Value) { var id = ID.Value; if (!id.IsNull) yield return ID.Value; }
		yield break;
	}

	/// <summary>
	/// The copy's own id and every id-valued attribute are translated through map. GlobalId is
	/// reused unchanged, so the copy in other keeps the same guid.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
		var new_id = IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		var submittedBy_6 = SubmittedBy.IfcIdCopy(map);
		var preparedBy_7 = PreparedBy.IfcIdCopy(map);
		var submittedOn_8 = SubmittedOn.IfcIdCopy(map);
		var status_9 = Status.IfcIdCopy(map);
		var targetUsers_10 = TargetUsers.IfcIdCopy(map);
		var updateDate_11 = UpdateDate.IfcIdCopy(map);
		var iD_12 = ID.IfcIdCopy(map);
		// PredefinedType holds no id, so it is passed through without mapping.
		new IfcCostSchedule(other, new_id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, submittedBy_6, preparedBy_7, submittedOn_8, status_9, targetUsers_10, updateDate_11, iD_12, PredefinedType);
	}

	/// <summary>
	/// Adds GlobalId and OwnerHistory to the content check, so two schedules can match in content
	/// while failing SameData.
	/// </summary>
	public override bool SameData(IIfcBase item) =>
		item is IfcCostSchedule other &&
		GlobalId == other.GlobalId &&
		OwnerHistory == other.OwnerHistory &&
		SameContent(other);

	/// <summary>
	/// Compares the same attributes, in the same order, that ComputeContentHash hashes. TargetUsers
	/// is compared with ContentEqualsExpressSet rather than ==, matching the AddExpressSet call in
	/// the hash.
	/// </summary>
	public override bool SameContent(IIfcBase item) =>
		item is IfcCostSchedule other &&
		Name == other.Name &&
		Description == other.Description &&
		ObjectType == other.ObjectType &&
		SubmittedBy == other.SubmittedBy &&
		PreparedBy == other.PreparedBy &&
		SubmittedOn == other.SubmittedOn &&
		Status == other.Status &&
		TargetUsers.ContentEqualsExpressSet(other.TargetUsers) &&
		UpdateDate == other.UpdateDate &&
		ID == other.ID &&
		PredefinedType == other.PredefinedType;

	/// <summary>
	/// The hash has to stay consistent with SameContent. An attribute that is added to one and not
	/// the other would let content-equal schedules hash differently.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> submittedBy_6, Entry<IfcId> preparedBy_7, Entry<IfcId> submittedOn_8, Entry<IfcId> status_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> targetUsers_10, Entry<IfcId> updateDate_11, Entry<IfcId> iD_12, Entry<IfcCostScheduleTypeEnum> predefinedType_13) {
		var crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(objectType_5);
		crc.Add(submittedBy_6);
		crc.Add(preparedBy_7);
		crc.Add(submittedOn_8);
		crc.Add(status_9);
		crc.AddExpressSet(targetUsers_10);
		crc.Add(updateDate_11);
		crc.Add(iD_12);
		// The data state byte is always added, and the enum byte only when a value is present. An
		// unset entry therefore contributes one byte and a set entry two, so the hash does not
		// depend on the placeholder value of an unset entry.
		crc.Add((byte) predefinedType_13.Data);
		if (predefinedType_13.Data == DataEntry.Value) crc.Add((byte) predefinedType_13.Value);
		return crc.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

	/// <summary>
	/// Hashes the entities that the id attributes point to rather than the ids themselves, so
	/// equivalent structures in different databases can hash alike. TargetUsers uses the ExpressSet
	/// variant, and the enum is added the same way as in ComputeContentHash.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
		var crc = new Crc32();
		crc.AddDeepHash(Database, Name, addOns);
		crc.AddDeepHash(Database, Description, addOns);
		crc.AddDeepHash(Database, ObjectType, addOns);
		crc.AddDeepHash(Database, SubmittedBy, addOns);
		crc.AddDeepHash(Database, PreparedBy, addOns);
		crc.AddDeepHash(Database, SubmittedOn, addOns);
		crc.AddDeepHash(Database, Status, addOns);
		crc.AddDeepHashExpressSet(Database, TargetUsers, addOns);
		crc.AddDeepHash(Database, UpdateDate, addOns);
		crc.AddDeepHash(Database, ID, addOns);
		crc.Add((byte) PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
		// The add-on list stored under this object's IfcId is hashed last. A missing dictionary or
		// a missing entry passes null to DeepHashExpressSet.
		var list = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnList) ? addOnList : null;
		crc.Add(Database.DeepHashExpressSet(list, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Follows DeepHash attribute by attribute and returns false at the first mismatch. Each id
	/// attribute is resolved in its own object's database.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) return false;
		if (!(item is IfcCostSchedule other)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, SubmittedBy, thisAddOns, other.Database, other.SubmittedBy, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, PreparedBy, thisAddOns, other.Database, other.PreparedBy, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, SubmittedOn, thisAddOns, other.Database, other.SubmittedOn, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, other.Database, other.Status, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, TargetUsers, thisAddOns, other.Database, other.TargetUsers, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, UpdateDate, thisAddOns, other.Database, other.UpdateDate, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ID, thisAddOns, other.Database, other.ID, itemAddOns)) return false;
		// The enum is compared directly, since it refers to no other entity.
		if (PredefinedType != other.PredefinedType) return false;
		// Each side's add-on list is looked up under that side's own IfcId, so the two objects may
		// have different ids.
		var list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnList) ? thisAddOnList : null;
		var otherList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOnList) ? otherAddOnList : null;
		return Database.DeepEqualsExpressSet(list, thisAddOns, other.Database, otherList, itemAddOns, true);
	}
}
}
