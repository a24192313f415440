/*
 * Holds one cable carrier segment record in an IfcDatabase and converts it to and from its text
 * form. Instances are built from parsed text fields, by Spawn under a fresh id, or by AddCopyTo as
 * a remapped copy in another database. The public constructor computes a CRC32 content hash before
 * the base constructor runs, then calls AddToDatabase; the private constructor only assigns
 * fields. Equality works at three levels: SameContent compares fields directly, SameData also
 * compares GlobalId and OwnerHistory, and DeepHash/DeepEquals resolve referenced entries through
 * each side's database and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obtevia;

#nullable enable
#pragma warning disable CS8019 // ignore unused imports

namespace NotIfc.Ifc4x3Add2;

public sealed class IfcCableCarrierSegment : IfcFlowSegment
{
	/// <summary>
	/// Only field this class adds; it is assigned once in the private constructor, and every hash
	/// and equality method below includes it.
	/// </summary>
	public readonly Entry<IfcCableCarrierSegmentTypeEnum> PredefinedType;

	public override IfcClassId ClassId() => IfcClassId.IfcCableCarrierSegment;

	#region creators

	/// <summary>
	/// The content hash is computed from the same arguments passed on, so the stored hash always
	/// matches the fields. AddToDatabase runs only after PredefinedType is set, so registration
	/// sees a fully built object.
	/// </summary>
	public IfcCableCarrierSegment(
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
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9)
	 : this(
		database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
		ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
	) { AddToDatabase(); }

	/// <summary>
	/// Does not register the object; the shown code reaches it only through the public constructor,
	/// which registers afterwards.
	/// </summary>
	IfcCableCarrierSegment(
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
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9,
	 uint contentHash
	) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
		this.PredefinedType = predefinedType_9;
	}

	/// <summary>
	/// Fails with an exception if the GUID is already in db. The new id is one past the current
	/// maximum, so a maximum of #41 gives #42.
	/// </summary>
	public static IfcCableCarrierSegment Spawn(
		IfcDatabase db,
	 QGuid globalId_1,
	 Entry<IfcId> ownerHistory_2,
	 Entry<IfcId> name_3,
	 Entry<IfcId> description_4,
	 Entry<IfcId> objectType_5,
	 Entry<IfcId> objectPlacement_6,
	 Entry<IfcId> representation_7,
	 Entry<IfcId> tag_8,
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9) {
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcCableCarrierSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcCableCarrierSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	}

	/// <summary>
	/// A missing index is read as "$". On failure it logs an error, clears success and returns a
	/// null entry so the object can still be built. It never sets success back to true, so one bad
	/// field marks the whole record.
	/// </summary>
	static Entry<IfcId> ParseIdEntry(IfcId id, List<string> data, int index, ref bool success) {
		var s = index < data.Count ? data[index] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> entry)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			entry = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		return entry;
	}

	/// <summary>
	/// data[0] is not read because the GUID arrives already parsed as globalId_1, so attribute n
	/// sits at data[n-1]. The object is always constructed, and registered, even when success is
	/// false, with null entries in place of unparsable fields. For example, a list of only 8 items
	/// reads the predefined type as "$".
	/// </summary>
	public static (bool success, IfcBase item) TryCableCarrierSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		var success = true;
		var ownerHistory_2 = ParseIdEntry(id, data, 1, ref success);
		var name_3 = ParseIdEntry(id, data, 2, ref success);
		var description_4 = ParseIdEntry(id, data, 3, ref success);
		var objectType_5 = ParseIdEntry(id, data, 4, ref success);
		var objectPlacement_6 = ParseIdEntry(id, data, 5, ref success);
		var representation_7 = ParseIdEntry(id, data, 6, ref success);
		var tag_8 = ParseIdEntry(id, data, 7, ref success);
		// The enum attribute is parsed inline because ParseIdEntry handles only Entry<IfcId>; its
		// fallback is a null entry holding NULL.
		var s_9 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(s_9, out Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableCarrierSegmentTypeEnum> from " + s_9);
			predefinedType_9 = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL);
		}
		return (success, new IfcCableCarrierSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
	}
	#endregion

	#region ToIfcString

	/// <summary>
	/// Writes attributes in the order the parser reads them. Name, Description, ObjectType and Tag
	/// are formatted through SelectToIfcString with the Database, and the rest through plain
	/// ToIfcString.
	/// </summary>
	public override string ToString() {
		var sb = new StringBuilder();
		sb.Append(this.IfcId.ToIfcString());
		sb.Append("= IFCCABLECARRIERSEGMENT");
		sb.Append('(');
		sb.Append(this.GlobalId.ToIfcString());
		sb.Append(',');
		sb.Append(OwnerHistory.ToIfcString());
		sb.Append(',');
		sb.Append(Name.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(Description.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(ObjectType.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(ObjectPlacement.ToIfcString());
		sb.Append(',');
		sb.Append(Representation.ToIfcString());
		sb.Append(',');
		sb.Append(Tag.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(PredefinedType.ToIfcString());
		sb.Append(");");
		return sb.ToString();
	}
	#endregion
	#region reference handling
	/// <summary>
	/// PredefinedType is an enum and holds no ids, so no references are added beyond the base.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	/// <summary>
	/// Every id, including this object's own, is remapped through map. GlobalId and PredefinedType
	/// are carried over unchanged. The public constructor registers the copy in other, so the
	/// returned instance is not kept.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var ifcId = this.IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var objectType_5 = ObjectType.IfcIdCopy(map);
		var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		var representation_7 = Representation.IfcIdCopy(map);
		var tag_8 = Tag.IfcIdCopy(map);
		new IfcCableCarrierSegment(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
	}
	#endregion
	#region equality
	/// <summary>
	/// Adds the identity fields, GlobalId and OwnerHistory, on top of SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item == null)
			return false;
		return item is IfcCableCarrierSegment typed
			&& GlobalId == typed.GlobalId
			&& OwnerHistory == typed.OwnerHistory
			&& SameContent(typed);
	}

	/// <summary>
	/// Leaves out GlobalId and OwnerHistory, matching the fields that ComputeContentHash covers.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if (item == null)
			return false;
		return item is IfcCableCarrierSegment typed
			&& Name == typed.Name
			&& Description == typed.Description
			&& ObjectType == typed.ObjectType
			&& ObjectPlacement == typed.ObjectPlacement
			&& Representation == typed.Representation
			&& Tag == typed.Tag
			&& PredefinedType == typed.PredefinedType
		;
	}

	/// <summary>
	/// The enum is hashed as its state byte, followed by its value byte only when the state is
	/// Value. An entry without a value therefore contributes its state alone.
	/// </summary>
	private static uint ComputeContentHash(
			 Entry<IfcId> name_3,
			 Entry<IfcId> description_4,
			 Entry<IfcId> objectType_5,
			 Entry<IfcId> objectPlacement_6,
			 Entry<IfcId> representation_7,
			 Entry<IfcId> tag_8,
			 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9) {
		var crc32 = new Crc32();
		crc32.Add(name_3);
		crc32.Add(description_4);
		crc32.Add(objectType_5);
		crc32.Add(objectPlacement_6);
		crc32.Add(representation_7);
		crc32.Add(tag_8);
		crc32.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value)
			crc32.Add((byte)predefinedType_9.Value);
		return crc32.Inverse;
	}
	#endregion

	#region AddOn
	/// <summary>
	/// Returns an empty sequence because this entity attaches as an add-on to nothing.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	#endregion
	#region Deep Hash and Equality
	/// <summary>
	/// Referenced entries are hashed through the Database by their content rather than their ids,
	/// so copies with different ids can hash alike. Add-ons registered under this IfcId are then
	/// folded in; a null dictionary or a missing key leaves myAddOns null.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
		var crc32 = new Crc32();
		crc32.AddDeepHash(Database, Name, addOns);
		crc32.AddDeepHash(Database, Description, addOns);
		crc32.AddDeepHash(Database, ObjectType, addOns);
		crc32.AddDeepHash(Database, ObjectPlacement, addOns);
		crc32.AddDeepHash(Database, Representation, addOns);
		crc32.AddDeepHash(Database, Tag, addOns);
		crc32.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
			crc32.Add((byte)PredefinedType.Value);
		List<IfcId>? myAddOns = null;
		if (addOns != null)
			addOns!.TryGetValue(this.IfcId, out myAddOns);
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
		return crc32.Inverse;
	}

	/// <summary>
	/// Checks the fields in the same order as DeepHash, resolving each side in its own database,
	/// and returns false at the first mismatch. Each side's add-on list is looked up by that side's
	/// own IfcId.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
		if (item == null)
			return false;
		if (item is not IfcCableCarrierSegment typed)
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
			return false;
		if (PredefinedType != typed.PredefinedType)
			return false;
		List<IfcId>? myAddOns = default;
		if (thisAddOns != null)
			thisAddOns!.TryGetValue(this.IfcId, out myAddOns);
		List<IfcId>? theirAddOns = default;
		if (itemAddOns != null)
			itemAddOns!.TryGetValue(typed.IfcId, out theirAddOns);
		return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, typed.Database, theirAddOns, itemAddOns, true);
	}
	#endregion
	}
