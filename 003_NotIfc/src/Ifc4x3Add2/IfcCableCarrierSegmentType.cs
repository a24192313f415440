/*
 * Holds one cable carrier segment type record in an IfcDatabase and converts it to and from its
 * text form. It follows the same flow as the occurrence class: parse or Spawn or copy, hash the
 * content, then register through the public constructor. It also carries two id collections,
 * HasPropertySets and RepresentationMaps, which are treated differently. HasPropertySets goes
 * through the ExpressSet variants in every hash and equality method. RepresentationMaps goes
 * through the plain collection variants. Any change to one of these pairings must be made in
 * SameContent, ComputeContentHash, DeepHash and DeepEquals together, or equal objects could hash
 * differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Obtevia;

#nullable enable
#pragma warning disable CS8019 // ignore unused imports

namespace NotIfc.Ifc4x3Add2;

public sealed class IfcCableCarrierSegmentType : IfcFlowSegmentType
{
	/// <summary>
	/// Only field this class adds; it is assigned once in the private constructor, and every hash
	/// and equality method below includes it.
	/// </summary>
	public readonly Entry<IfcCableCarrierSegmentTypeEnum> PredefinedType;
	
	#region class specific members
	
	
	#endregion

	/// <summary>
	/// Returns the class tag for this record type.
	/// </summary>
	public override IfcClassId ClassId() => IfcClassId.IfcCableCarrierSegmentType;

	#region creators

	/// <summary>
	/// The hash is computed from the same arguments before the base constructor stores them, so the
	/// stored hash matches the fields. AddToDatabase runs only after PredefinedType is assigned.
	/// </summary>
	public IfcCableCarrierSegmentType(
		IfcDatabase database,
	 IfcId id,
	 QGuid globalId_1,
	 Entry<IfcId> ownerHistory_2,
	 Entry<IfcId> name_3,
	 Entry<IfcId> description_4,
	 Entry<IfcId> applicableOccurrence_5,
	 Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
	 Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
	 Entry<IfcId> tag_8,
	 Entry<IfcId> elementType_9,
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10)
	 : this(
		database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
		ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
	) { AddToDatabase(); }
	
	/// <summary>
	/// Only assigns fields and does not register; it is reached only through the public constructor
	/// in the shown code.
	/// </summary>
	IfcCableCarrierSegmentType(
		IfcDatabase database,
		IfcId id,
	 QGuid globalId_1,
	 Entry<IfcId> ownerHistory_2,
	 Entry<IfcId> name_3,
	 Entry<IfcId> description_4,
	 Entry<IfcId> applicableOccurrence_5,
	 Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
	 Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
	 Entry<IfcId> tag_8,
	 Entry<IfcId> elementType_9,
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10,
	 uint contentHash
	) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
		this.PredefinedType = predefinedType_10;
	}

	/// <summary>
	/// Throws if the GUID is already present in db. Otherwise it takes the next id after the
	/// current maximum, so a maximum of #9 gives #10, and the public constructor registers the new
	/// object.
	/// </summary>
	public static IfcCableCarrierSegmentType Spawn(
		IfcDatabase db,
	 QGuid globalId_1,
	 Entry<IfcId> ownerHistory_2,
	 Entry<IfcId> name_3,
	 Entry<IfcId> description_4,
	 Entry<IfcId> applicableOccurrence_5,
	 Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
	 Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
	 Entry<IfcId> tag_8,
	 Entry<IfcId> elementType_9,
	 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10) {
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcCableCarrierSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcCableCarrierSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}
	
	/// <summary>
	/// The GUID arrives already parsed, so attribute n is read from data[n-1] and data[0] is
	/// skipped. Any index past the end of the list is read as "$". Each failure logs an error,
	/// clears success for good and substitutes a null entry: NotIfc.IfcId.Null for single ids, the
	/// shared empty collection for lists, and NULL for the enum. The object is built and registered
	/// even when success is false.
	/// </summary>
	public static (bool success, IfcBase item) TryCableCarrierSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		var success = true;
		var s_2 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> ownerHistory_2)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_3 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> name_3)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_3);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_4 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s_4, out Entry<IfcId> description_4)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_4);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_5 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s_5, out Entry<IfcId> applicableOccurrence_5)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_5);
			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_6 = 5 < data.Count ? data[5] : "$";
		// A collection that fails to parse falls back to ImportIO.EmptyIfcIdCollection with a Null
		// state.
		if (!ImportIO.TryFromIfcString(s_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_6);
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		var s_7 = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_7);
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		var s_8 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s_8, out Entry<IfcId> tag_8)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_8);
			tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_9 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(s_9, out Entry<IfcId> elementType_9)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_9);
			elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		var s_10 = 9 < data.Count ? data[9] : "$";
		// This is the last attribute. A list of 9 items or fewer yields "$" here.
		if (!ImportIO.TryFromIfcString(s_10, out Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10)) {
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableCarrierSegmentTypeEnum> from " + s_10);
			predefinedType_10 = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL);
		}
		return (success, new IfcCableCarrierSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
	}
	#endregion

	#region ToIfcString

	/// <summary>
	/// Writes attributes in the order the parser reads them. Name, Description,
	/// ApplicableOccurrence, Tag and ElementType are formatted with SelectToIfcString against the
	/// Database; the two collections, OwnerHistory and the enum use plain ToIfcString.
	/// </summary>
	public override string ToString() {
		var sb = new StringBuilder();
		sb.Append(this.IfcId.ToIfcString());
		sb.Append("= IFCCABLECARRIERSEGMENTTYPE");
		sb.Append('(');
		sb.Append(this.GlobalId.ToIfcString());
		sb.Append(',');
		sb.Append(OwnerHistory.ToIfcString());
		sb.Append(',');
		sb.Append(Name.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(Description.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(ApplicableOccurrence.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(HasPropertySets.ToIfcString());
		sb.Append(',');
		sb.Append(RepresentationMaps.ToIfcString());
		sb.Append(',');
		sb.Append(Tag.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(ElementType.SelectToIfcString(Database));
		sb.Append(',');
		sb.Append(PredefinedType.ToIfcString());
		sb.Append(");");
		return sb.ToString();
	}
	#endregion
	#region reference handling
	/// <summary>
	/// Adds nothing beyond what the base class reports.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	/// <summary>
	/// Both collections are remapped through map along with every single id and this object's own
	/// id. GlobalId and PredefinedType are copied as is, and the public constructor registers the
	/// copy in other.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var ifcId = this.IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
		var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
		var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
		var tag_8 = Tag.IfcIdCopy(map);
		var elementType_9 = ElementType.IfcIdCopy(map);
		new IfcCableCarrierSegmentType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
	}
	#endregion
	#region equality
	/// <summary>
	/// The !(item is not T typed) form tests the same thing as item is T typed, so typed is
	/// assigned whenever the chain continues.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item == null)
			return false;
		return !(item is not IfcCableCarrierSegmentType typed) 
			&& GlobalId == typed.GlobalId
			&& OwnerHistory == typed.OwnerHistory
			&& SameContent(typed);
	}

	/// <summary>
	/// HasPropertySets is compared with the set variant and RepresentationMaps with plain
	/// ContentEquals. GlobalId and OwnerHistory are left out, matching ComputeContentHash.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if (item == null)
			return false;
		return item is IfcCableCarrierSegmentType typed
			&& Name == typed.Name
			&& Description == typed.Description
			&& ApplicableOccurrence == typed.ApplicableOccurrence
			&& HasPropertySets.ContentEqualsExpressSet(typed.HasPropertySets)
			&& RepresentationMaps.ContentEquals(typed.RepresentationMaps)
			&& Tag == typed.Tag
			&& ElementType == typed.ElementType
			&& PredefinedType == typed.PredefinedType
		;
	}

	/// <summary>
	/// Uses the same field set and the same set/collection split as SameContent. The enum adds its
	/// state byte, plus a value byte only when the state is Value.
	/// </summary>
	private static uint ComputeContentHash(
			 Entry<IfcId> name_3,
			 Entry<IfcId> description_4,
			 Entry<IfcId> applicableOccurrence_5,
			 Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			 Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			 Entry<IfcId> tag_8,
			 Entry<IfcId> elementType_9,
			 Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10) {
		var crc32 = new Crc32();
		crc32.Add(name_3);
		crc32.Add(description_4);
		crc32.Add(applicableOccurrence_5);
		crc32.AddExpressSet(hasPropertySets_6);
		crc32.Add(representationMaps_7);
		crc32.Add(tag_8);
		crc32.Add(elementType_9);
		crc32.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
			crc32.Add((byte)predefinedType_10.Value);
		return crc32.Inverse;
	}
	#endregion

	#region AddOn
	/// <summary>
	/// Returns an empty sequence because this type attaches as an add-on to nothing.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
	#endregion
	#region Deep Hash and Equality
	/// <summary>
	/// Hashes referenced entries through the Database by content, using the set variant for
	/// HasPropertySets. It then adds the add-ons registered under this IfcId, or a null list when
	/// the dictionary or the key is missing.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
		var crc32 = new Crc32();
		crc32.AddDeepHash(Database, Name, addOns);
		crc32.AddDeepHash(Database, Description, addOns);
		crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
		crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
		crc32.AddDeepHash(Database, RepresentationMaps, addOns);
		crc32.AddDeepHash(Database, Tag, addOns);
		crc32.AddDeepHash(Database, ElementType, addOns);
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
	/// Mirrors DeepHash field by field with the same set/collection split, resolving each side in
	/// its own database and stopping at the first mismatch. It then compares the two add-on lists,
	/// each found under its own object's IfcId.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
		if (item == null)
			return false;
		if (item is not IfcCableCarrierSegmentType typed)
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
			return false;
		if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns))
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
