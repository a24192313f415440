/*
 * Represents a stair flight type record held in an IfcDatabase, adding a PredefinedType enum entry
 * to the inherited type attributes. Instances come from three routes: Spawn makes a new record
 * with the next free id, TryStairFlightTypeFromIfcString builds one from split attribute strings,
 * and AddCopyTo rebuilds one in another database with remapped ids. All three go through the
 * public constructor, which hashes the content attributes and then registers the object with its
 * database. ToString writes the record back in step-file form. SameData, SameContent, DeepHash and
 * DeepEquals compare records at increasing depth, with the hash and the comparisons covering the
 * same attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

public sealed class IfcStairFlightType : IfcBuiltElementType {

	/// <summary>
	/// Holds an entry whose Data says whether a value is present. It carries no id, so it is never
	/// remapped in AddCopyTo and adds nothing to ReferencedIfcIds, but it takes part in the hashes
	/// and every comparison.
	/// </summary>
	public readonly Entry<IfcStairFlightTypeEnum> PredefinedType;

	public override IfcClassId ClassId() { return IfcClassId.IfcStairFlightType; }

	/// <summary>
	/// The content hash is computed from every attribute except GlobalId and OwnerHistory before
	/// chaining. AddToDatabase runs only after the base constructor and the PredefinedType
	/// assignment, so the record is complete when it is registered.
	/// </summary>
	public IfcStairFlightType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Takes the precomputed hash so that the base constructor receives it together with the
	/// inherited attributes.
	/// </summary>
	private IfcStairFlightType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
	{
		PredefinedType = predefinedType_10;
	}

	/// <summary>
	/// A new record takes the id one above the database's current maximum; for example, if
	/// MaxIfcId() is 41, the new id is 42.
	/// </summary>
	public static IfcStairFlightType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
	{
		// A guid may map to only one record, so a repeated guid throws before any id is used.
		if (db.GetIfcIdForGuid(globalId_1).HasValue)
			throw new Exception("IfcStairFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		return new IfcStairFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}

	/// <summary>
	/// Each attribute is read from data at its position in the record. Index 0 is never read
	/// because the global id arrives separately. A failed parse logs an error, sets the flag to
	/// false and substitutes a Null entry, so parsing continues and a record is built either way.
	/// </summary>
	public static (bool, IfcBase) TryStairFlightTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		var result = true;
		// Indexes past the end of data are read as the step-file token "$". For a list of 5 items,
		// attributes 5 to 9 all take "$".
		var attribute = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> ownerHistory_2))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> name_3))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> description_4))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> applicableOccurrence_5))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attribute);
			// Collection attributes fall back to the shared empty id collection, not to a null id.
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		attribute = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attribute);
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}
		attribute = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> tag_8))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcId> elementType_9))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attribute);
			elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}
		attribute = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(attribute, out Entry<IfcStairFlightTypeEnum> predefinedType_10))
		{
			result = false;
			Messages.Handle(Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStairFlightTypeEnum> from " + attribute);
			// Enum attributes fall back to the enum's NULL member with Data set to Null.
			predefinedType_10 = new Entry<IfcStairFlightTypeEnum>(DataEntry.Null, IfcStairFlightTypeEnum.NULL);
		}
		// The record is constructed, and so added to the database, even when result is false. The
		// caller receives the flag beside it.
		return (result, new IfcStairFlightType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
	}

	/// <summary>
	/// Fields are written in the same order the parser reads them. Name, Description,
	/// ApplicableOccurrence, Tag and ElementType are rendered through SelectToIfcString with the
	/// database, and the remaining fields are rendered by their own ToIfcString.
	/// </summary>
	public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSTAIRFLIGHTTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }

	/// <summary>
	/// PredefinedType holds no id, so the inherited references are the full set.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

	/// <summary>
	/// Every id-bearing attribute, including the record's own id, is translated through map.
	/// GlobalId and PredefinedType are copied unchanged. The public constructor adds the copy to
	/// other, so no further step is needed.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// The locals shadow the members, so the inherited values are read through base and this.
		var IfcId = this.IfcId.IfcIdCopy(map);
		var OwnerHistory = base.OwnerHistory.IfcIdCopy(map);
		var Name = base.Name.IfcIdCopy(map);
		var Description = base.Description.IfcIdCopy(map);
		var ApplicableOccurrence = base.ApplicableOccurrence.IfcIdCopy(map);
		var HasPropertySets = base.HasPropertySets.IfcIdCopy(map);
		var RepresentationMaps = base.RepresentationMaps.IfcIdCopy(map);
		var Tag = base.Tag.IfcIdCopy(map);
		var ElementType = base.ElementType.IfcIdCopy(map);
		var newItem = new IfcStairFlightType(other, IfcId, this.GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, this.PredefinedType);
	}

	/// <summary>
	/// Checks the identity attributes GlobalId and OwnerHistory first, then defers to SameContent
	/// for the rest.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is null) 
			return false;
		var used_item = item as IfcStairFlightType;
		if (used_item is null) 
			return false;
		if (this.GlobalId != used_item.GlobalId) 
			return false;
		if (this.OwnerHistory != used_item.OwnerHistory) 
			return false;
		return SameContent(used_item);
	}

	/// <summary>
	/// Compares the same attributes that ComputeContentHash covers. HasPropertySets uses the set
	/// comparison ContentEqualsExpressSet, while RepresentationMaps uses ContentEquals, matching
	/// the AddExpressSet and Add split in the hash.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is null) 
			return false;
		var used_item = item as IfcStairFlightType;
		if (used_item is null) 
			return false;
		if (this.Name != used_item.Name) 
			return false;
		if (this.Description != used_item.Description) 
			return false;
		if (this.ApplicableOccurrence != used_item.ApplicableOccurrence) 
			return false;
		if (!HasPropertySets.ContentEqualsExpressSet(used_item.HasPropertySets)) 
			return false;
		if (!RepresentationMaps.ContentEquals(used_item.RepresentationMaps)) 
			return false;
		if (this.Tag != used_item.Tag) 
			return false;
		if (this.ElementType != used_item.ElementType) 
			return false;
		if (this.PredefinedType != used_item.PredefinedType) 
			return false;
		return true;
	}

	/// <summary>
	/// Records that are equal under SameContent feed the same sequence into the hash.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10)
	{
		var hash = new Crc32();
		hash.Add(name_3);
		hash.Add(description_4);
		hash.Add(applicableOccurrence_5);
		hash.AddExpressSet(hasPropertySets_6);
		hash.Add(representationMaps_7);
		hash.Add(tag_8);
		hash.Add(elementType_9);
		// The presence byte is added first, and the value byte only when Data is Value. This way a
		// present value is never hashed as the bare flag of an absent one.
		hash.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value)
			hash.Add((byte)predefinedType_10.Value);
		return hash.Inverse;
	}

	/// <summary>
	/// This type attaches itself to no other record.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

	/// <summary>
	/// Referenced records are hashed through AddDeepHash with the addOns map, so their content
	/// counts rather than their ids.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var hash = new Crc32();
		hash.AddDeepHash(this.Database, this.Name, addOns);
		hash.AddDeepHash(this.Database, this.Description, addOns);
		hash.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
		hash.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
		hash.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
		hash.AddDeepHash(this.Database, this.Tag, addOns);
		hash.AddDeepHash(this.Database, this.ElementType, addOns);
		hash.Add((byte)this.PredefinedType.Data);
		if (this.PredefinedType.Data == DataEntry.Value)
		{
			hash.Add((byte)this.PredefinedType.Value);
		};
		// The add-on list for this id is null when addOns is null or has no entry for this id.
		// That list is hashed as a set after the attributes.
		List<IfcId> myAddOn = (addOns is not null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
		hash.Add(this.Database.DeepHashExpressSet(myAddOn, addOns, true));
		return hash.Inverse;
	}

	/// <summary>
	/// Each side's references are resolved in its own database, so records in different databases
	/// can match.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item is null) 
			return false;
		var used_item = item as IfcStairFlightType;
		if (used_item is null) 
			return false;
		if (!this.Database.DeepEquals(this.Name, thisAddOns, used_item.Database, used_item.Name, itemAddOns)) 
			return false;
		if (!this.Database.DeepEquals(this.Description, thisAddOns, used_item.Database, used_item.Description, itemAddOns)) 
			return false;
		if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, used_item.Database, used_item.ApplicableOccurrence, itemAddOns)) 
			return false;
		if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, used_item.Database, used_item.HasPropertySets, itemAddOns)) 
			return false;
		if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, used_item.Database, used_item.RepresentationMaps, itemAddOns)) 
			return false;
		if (!this.Database.DeepEquals(this.Tag, thisAddOns, used_item.Database, used_item.Tag, itemAddOns)) 
			return false;
		if (!this.Database.DeepEquals(this.ElementType, thisAddOns, used_item.Database, used_item.ElementType, itemAddOns)) 
			return false;
		// PredefinedType holds no reference, so it is compared directly.
		if (this.PredefinedType != used_item.PredefinedType) 
			return false;
		// Each record's add-on list is looked up by its own id in its own map, with null when
		// absent. The two lists are then compared as sets across both databases.
		List<IfcId> myAddOn = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var myV)) ? myV : null;
		List<IfcId> itsAddOn = (itemAddOns is not null && itemAddOns.TryGetValue(used_item.IfcId, out var itsV)) ? itsV : null;
		if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOn, thisAddOns, used_item.Database, itsAddOn, itemAddOns, true))
			return false;
		return true;
	}

}

} // end namespace Ifc4x3Add2
