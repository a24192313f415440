/*
 * Represents one protective device tripping unit type record held in an IfcDatabase, and converts
 * it to and from its text line form. The record is built by Spawn for new data, by
 * TryProtectiveDeviceTrippingUnitTypeFromIfcString when reading a file, or by AddCopyTo when
 * copying between databases. ComputeContentHash, SameContent and DeepEquals all cover the same
 * fields and leave out GlobalId and OwnerHistory, so matching records share a content hash.
 * DeepHash and DeepEquals follow referenced records through the owning Database and also take in
 * the add-on records listed for this id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
namespace NotIfc.Ifc4x3Add2
{
public sealed  class IfcProtectiveDeviceTrippingUnitType : Ifc4x3Add2.IfcDistributionControlElementType{
		/// <summary>
		/// Hides the base class field of the same name with this type's own enum; the value holds
		/// no record ids, so it is never remapped during copies.
		/// </summary>
		new public readonly Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> PredefinedType;
		public  override IfcClassId ClassId() { return IfcClassId.IfcProtectiveDeviceTrippingUnitType; }
	/// <summary>
	/// Computes the content hash from the arguments before the base constructor runs, then
	/// registers the finished record with the database through AddToDatabase.
	/// </summary>
	public  IfcProtectiveDeviceTrippingUnitType(IfcDatabase database, IfcId id , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10) : 
	   	base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	{
		PredefinedType = predefinedType_10;
		AddToDatabase(); 
	}

	/// <summary>
	/// Takes an already computed content hash and, unlike the public constructor, does not call
	/// AddToDatabase.
	/// </summary>
	IfcProtectiveDeviceTrippingUnitType(IfcDatabase database, IfcId id , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10, uint contentHash) : 
	   	base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
	}

	/// <summary>
	/// Creates a new record with the next free id. For example, if MaxIfcId() returns 41, the new
	/// record gets id 42.
	/// </summary>
	public static IfcProtectiveDeviceTrippingUnitType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10)
	{
		// A GUID may appear only once per database, so a duplicate throws before any record is
		// built.
		if(db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcProtectiveDeviceTrippingUnitType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
		return new IfcProtectiveDeviceTrippingUnitType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}

	/// <summary>
	/// Reads fields from data[1] to data[9] in the same order that ToString writes them; data[0] is
	/// not read here, because its GUID arrives already parsed as globalId_1.
	/// </summary>
	public new static (bool passed, IfcBase result) TryProtectiveDeviceTrippingUnitTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		// Parsing continues after a bad field so that every failure gets logged. The record is
		// still built, using null entries, and passed is returned as false.
		bool passed = true;
		string s;
		// A missing trailing field is read as "$", the unset marker, so a short list with 5 items
		// leaves fields 5 to 9 as "$" instead of failing on the index.
		s = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> ownerHistory_2; if(!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> name_3; if(!ImportIO.TryFromIfcString(s, out name_3)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> description_4; if(!ImportIO.TryFromIfcString(s, out description_4)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> applicableOccurrence_5; if(!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 5 < data.Count ? data[5] : "$";
		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if(!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
			// Set-valued fields fall back to the shared empty id collection, not to a null
			// reference.
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		s = 6 < data.Count ? data[6] : "$";
		Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if(!ImportIO.TryFromIfcString(s, out representationMaps_7)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		s = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> tag_8; if(!ImportIO.TryFromIfcString(s, out tag_8)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 8 < data.Count ? data[8] : "$";
		Entry<IfcId> elementType_9; if(!ImportIO.TryFromIfcString(s, out elementType_9)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 9 < data.Count ? data[9] : "$";
		Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10; if(!ImportIO.TryFromIfcString(s, out predefinedType_10)) { passed = false; Messages.Handle(Messages.Type.ERROR, "IfcProtectiveDeviceTrippingUnitType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> from " + s);
			predefinedType_10 = new Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum>(DataEntry.Null, NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum.NULL); }
		// Because the public constructor is used, the record is added to the database even when
		// passed is false.
		return (passed, new IfcProtectiveDeviceTrippingUnitType(database,id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
	}

	/// <summary>
	/// Writes fields in the same order the parser reads them. The reference-or-value fields go
	/// through SelectToIfcString with the Database, while the plain references and the enum use
	/// ToIfcString.
	/// </summary>
	public override string ToString()
	{
		return IfcId.ToIfcString() + "= IFCPROTECTIVEDEVICETRIPPINGUNITTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
	}

	/// <summary>
	/// This type adds no reference fields of its own, since PredefinedType is an enum, so the base
	/// list of referenced ids is complete.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}
	/// <summary>
	/// Maps this record's id and each id it references through map, then builds the copy in other.
	/// The public constructor registers the copy there. GlobalId and PredefinedType are carried
	/// over unchanged.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		IfcId id_1 = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		Entry<IfcId> name_3 = Name.IfcIdCopy(map);
		Entry<IfcId> description_4 = Description.IfcIdCopy(map);
		Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
		Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
		Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
		new IfcProtectiveDeviceTrippingUnitType (other, id_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
	}
	/// <summary>
	/// Needs the same GUID and owner history on top of the content match. Two copies of one record
	/// with different GUIDs can be SameContent but not SameData.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item == null) { return false; }
		IfcProtectiveDeviceTrippingUnitType second = item as IfcProtectiveDeviceTrippingUnitType;
		if (second == null) { return false; }
		if (GlobalId != second.GlobalId) { return false; }
		if (OwnerHistory != second.OwnerHistory) { return false; }
		return SameContent(second);
	}

	public override bool SameContent(IIfcBase item)
	{
		if (item == null) { return false; }
		IfcProtectiveDeviceTrippingUnitType second = item as IfcProtectiveDeviceTrippingUnitType;
		if (second == null) { return false; }
		// Uses the same fields as ComputeContentHash. HasPropertySets uses the ExpressSet
		// comparison and RepresentationMaps the plain one, matching how each field is hashed.
		if (Name != second.Name) { return false; }
		if (Description != second.Description) { return false; }
		if (ApplicableOccurrence != second.ApplicableOccurrence) { return false; }
		if (!HasPropertySets.ContentEqualsExpressSet(second.HasPropertySets)) { return false; }
		if (!RepresentationMaps.ContentEquals(second.RepresentationMaps)) { return false; }
		if (Tag != second.Tag) { return false; }
		if (ElementType != second.ElementType) { return false; }
		if (PredefinedType != second.PredefinedType) { return false; }
		return true;
	}

	/// <summary>
	/// Feeds the content fields into a CRC32 in a fixed order and returns crc.Inverse. Changing the
	/// order or the field list changes every stored hash.
	/// </summary>
	static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<NotIfc.Ifc4x3Add2.IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType_10)
	{
		Crc32 crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(applicableOccurrence_5);
		crc.AddExpressSet(hasPropertySets_6);
		crc.Add(representationMaps_7);
		crc.Add(tag_8);
		crc.Add(elementType_9);
		// Hashes the Data tag byte first and adds the enum byte only when Data is Value. An unset
		// entry contributes one byte whatever its Value holds, and a set entry contributes two.
		crc.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
		return crc.Inverse;
	}

	/// <summary>
	/// Returns an empty list because this type is never an add-on attached to another record.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Unlike ComputeContentHash, this hashes the records that the fields point to, looked up
	/// through Database, not the raw ids. Equal structures in different databases can therefore
	/// hash alike.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Crc32 crc = new Crc32();
		crc.AddDeepHash(Database, Name, addOns);
		crc.AddDeepHash(Database, Description, addOns);
		crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
		crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
		crc.AddDeepHash(Database, RepresentationMaps, addOns);
		crc.AddDeepHash(Database, Tag, addOns);
		crc.AddDeepHash(Database, ElementType, addOns);
		crc.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
		// Looks up the add-ons listed for this record's id. A null map or a missing key gives
		// null, which is passed on to DeepHashExpressSet.
		List<IfcId> thisAddOnTo = addOns == null ? null : addOns.TryGetValue(IfcId, out var value) ? value : null;
		// Hashes the add-on records as a set and adds that hash as one more value into this
		// record's CRC.
		crc.Add(Database.DeepHashExpressSet(thisAddOnTo, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Compares fields by following references in each record's own database, so the two records
	/// may live in different databases with different ids.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) { return false; }
		IfcProtectiveDeviceTrippingUnitType second = item as IfcProtectiveDeviceTrippingUnitType;
		if (second == null) { return false; }
		if (!Database.DeepEquals(Name, thisAddOns, second.Database, second.Name, itemAddOns)) { return false; }
		if (!Database.DeepEquals(Description, thisAddOns, second.Database, second.Description, itemAddOns)) { return false; }
		if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, second.Database, second.ApplicableOccurrence, itemAddOns)) { return false; }
		if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, second.Database, second.HasPropertySets, itemAddOns)) { return false; }
		if (!Database.DeepEquals(RepresentationMaps, thisAddOns, second.Database, second.RepresentationMaps, itemAddOns)) { return false; }
		if (!Database.DeepEquals(Tag, thisAddOns, second.Database, second.Tag, itemAddOns)) { return false; }
		if (!Database.DeepEquals(ElementType, thisAddOns, second.Database, second.ElementType, itemAddOns)) { return false; }
		// The enum holds no references, so a direct comparison is enough here.
		if (PredefinedType != second.PredefinedType) { return false; }
		// Finds each side's add-on list in its own map, keyed by that side's id. A null map or a
		// missing key gives null before the two lists are compared as sets.
		List<IfcId> thisAddOnTo = thisAddOns == null ? null : thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
		List<IfcId> itemAddOnTo = itemAddOns == null ? null : itemAddOns.TryGetValue(second.IfcId, out var itemValue) ? itemValue : null;
		return Database.DeepEqualsExpressSet(thisAddOnTo, thisAddOns, second.Database, itemAddOnTo, itemAddOns, true);
	}

}
}
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword
