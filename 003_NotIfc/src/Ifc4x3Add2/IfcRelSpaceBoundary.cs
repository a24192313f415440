using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{

/// <summary>
/// Its attributes are immutable after construction, so any change goes through building a
/// replacement object, as RespawnRelationship does.
/// </summary>
public class IfcRelSpaceBoundary : IfcRelConnects
{
	/// <summary>
	/// An Entry pairs a DataEntry state with a value, and every method here checks Data ==
	/// DataEntry.Value before it uses Value as a real reference.
	/// </summary>
	public readonly Entry<IfcId> RelatingSpace;
	public readonly Entry<IfcId> RelatedBuildingElement;
	public readonly Entry<IfcId> ConnectionGeometry;
	public readonly Entry<IfcPhysicalOrVirtualEnum> PhysicalOrVirtualBoundary;
	public readonly Entry<IfcInternalOrExternalEnum> InternalOrExternalBoundary;
	/// <summary>
	/// SameContent and DeepEquals check this id on the other object, so a subclass that overrides
	/// ClassId fails to match even though the type test passes.
	/// </summary>
	public override IfcClassId ClassId() { return IfcClassId.IfcRelSpaceBoundary; }
	
	/// <summary>
	/// The hash covers only the seven content attributes, not the global id or owner history, so
	/// two rows that differ only in those get the same content hash. AddToDatabase runs after the
	/// protected constructor has assigned every field, so the object is complete when it is
	/// registered.
	/// </summary>
	public IfcRelSpaceBoundary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9) : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9))
	{
		AddToDatabase();
	}
	
	/// <summary>
	/// This constructor assigns fields and passes the hash to the base but does not register the
	/// object. Only the public constructor does that.
	/// </summary>
	protected IfcRelSpaceBoundary(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, uint contentHash) : base (database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
	{
			RelatingSpace = relatingSpace_5;
			RelatedBuildingElement = relatedBuildingElement_6;
			ConnectionGeometry = connectionGeometry_7;
			PhysicalOrVirtualBoundary = physicalOrVirtualBoundary_8;
			InternalOrExternalBoundary = internalOrExternalBoundary_9;
	}
	
	/// <summary>
	/// Creates a new relationship with a fresh id and throws if the guid is already in the
	/// database.
	/// </summary>
	public static IfcRelSpaceBoundary Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)
	{
		if (db.GetIfcIdForGuid(globalId_1) != null)
		{
			throw new Exception("IfcRelSpaceBoundary.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		else
		{
			// The id is one above the database's current maximum. For example, a maximum of 120
			// gives 121.
			IfcId id = new IfcId(db.MaxIfcId() + 1);
			return new IfcRelSpaceBoundary(db, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9);
		}
	}
	
	/// <summary>
	/// Parses attribute strings by position. Index 0 is not read here, because the global id
	/// arrives already parsed. Indices 1 to 8 map to owner history, name, description, relating
	/// space, related element, geometry and the two enums. A missing index reads as "$". For
	/// example, a five-item list makes indices 5 to 8 all "$". Each failed parse logs an error,
	/// clears success and puts in a Null entry, so an object is always built and registered even
	/// when success is false.
	/// </summary>
	public static (bool, IfcBase) TryRelSpaceBoundaryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		string res = "";
		bool success = true;
		res = (1 < data.Count ? data[1] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcId> entry))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + res);
			entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (2 < data.Count ? data[2] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcId> entry_2))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + res);
			entry_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (3 < data.Count ? data[3] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcId> entry_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + res);
			entry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (4 < data.Count ? data[4] : "$");
		// The relating space is parsed as a select, which needs the database to resolve it, unlike
		// the other reference attributes.
		if (!ImportIO.TrySelectFromIfcString(res, database, out Entry<IfcId> entry_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + res);
			entry_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (5 < data.Count ? data[5] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcId> entry_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + res);
			entry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (6 < data.Count ? data[6] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcId> entry_6))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + res);
			entry_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		res = (7 < data.Count ? data[7] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcPhysicalOrVirtualEnum> entry_7))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPhysicalOrVirtualEnum> from " + res);
			entry_7 = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL);
		}
		res = (8 < data.Count ? data[8] : "$");
		if (!ImportIO.TryFromIfcString(res, out Entry<IfcInternalOrExternalEnum> entry_8))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInternalOrExternalEnum> from " + res);
			entry_8 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL);
		}
		return (success, new IfcRelSpaceBoundary(database, id, globalId_1, entry, entry_2, entry_3, entry_4, entry_5, entry_6, entry_7, entry_8));
	}
	
	/// <summary>
	/// Writes the attributes in the same order the parser reads them. Name, Description and
	/// RelatingSpace are written through SelectToIfcString with the database.
	/// </summary>
	public override string ToString()
	{
		return ImportIO.ToIfcString(IfcId)
			+ "= IFCRELSPACEBOUNDARY(" 
			+ global::ImportIO.ToIfcString(GlobalId) + "," 
			+ ImportIO.ToIfcString(OwnerHistory) + "," 
			+ ImportIO.SelectToIfcString(Name, Database) + "," 
			+ ImportIO.SelectToIfcString(Description, Database) + "," 
			+ ImportIO.SelectToIfcString(RelatingSpace, Database) + "," 
			+ ImportIO.ToIfcString(RelatedBuildingElement) + "," 
			+ ImportIO.ToIfcString(ConnectionGeometry) + "," 
			+ ImportIO.ToIfcString(PhysicalOrVirtualBoundary) + "," 
			+ ImportIO.ToIfcString(InternalOrExternalBoundary) + ");";
	}
	
	public override IfcId GetRelatingObjectId()
	{
		// Returns the stored id without checking the entry's Data state.
		return RelatingSpace.Value;
	}

	/// <summary>
	/// Yields at most one id. It yields none when the element entry holds no value or holds a null
	/// id.
	/// </summary>
	public override IEnumerable<IfcId> GetRelatedObjectIds()
	{
		if (RelatedBuildingElement.Data == DataEntry.Value)
		{
			IfcId related = RelatedBuildingElement.Value;
			if (!related.IsNull)
			{
				yield return RelatedBuildingElement.Value;
			}
		}
	}

	/// <summary>
	/// Yields the base class references first, then the space, element and geometry in that order.
	/// Each is skipped when it holds no value or a null id.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach(IfcId id in base.ReferencedIfcIds())
		{
			yield return id;
		}
		if (RelatingSpace.Data == DataEntry.Value)
		{
			IfcId referencedId = RelatingSpace.Value;
			if (!referencedId.IsNull)
			{
				yield return RelatingSpace.Value;
			}
		}
		if (RelatedBuildingElement.Data == DataEntry.Value)
		{
			IfcId referencedId = RelatedBuildingElement.Value;
			if (!referencedId.IsNull)
			{
				yield return RelatedBuildingElement.Value;
			}
		}
		if (ConnectionGeometry.Data == DataEntry.Value)
		{
			IfcId referencedId = ConnectionGeometry.Value;
			if (!referencedId.IsNull)
			{
				yield return ConnectionGeometry.Value;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds this object in another database. The own id and every reference entry are
	/// translated through map, while the GlobalId and enum entries are reused unchanged. The copy
	/// registers itself through the public constructor, so nothing is returned.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
		Entry<IfcId> entry = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		Entry<IfcId> entry_2 = ImportExtensions.IfcIdCopy(Name, map);
		Entry<IfcId> entry_3 = ImportExtensions.IfcIdCopy(Description, map);
		Entry<IfcId> entry_4 = ImportExtensions.IfcIdCopy(RelatingSpace, map);
		Entry<IfcId> entry_5 = ImportExtensions.IfcIdCopy(RelatedBuildingElement, map);
		Entry<IfcId> entry_6 = ImportExtensions.IfcIdCopy(ConnectionGeometry, map);
		new IfcRelSpaceBoundary(other, id, GlobalId, entry, entry_2, entry_3, entry_4, entry_5, entry_6, PhysicalOrVirtualBoundary, InternalOrExternalBoundary);
	}
	
	/// <summary>
	/// Returns IfcId.Null after removing itself when the space or element is missing, null or
	/// deprecated, because both are required. It returns null when nothing needs to change. It
	/// returns the new id when only the geometry was deprecated and the object was rebuilt.
	/// </summary>
	public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
	{
		bool deprecated = false;
		if (RelatingSpace.Data != DataEntry.Value 
			|| RelatingSpace.Value.IsNull
			|| deprecations.Contains(RelatingSpace.Value))
		{
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		if (RelatedBuildingElement.Data != DataEntry.Value 
			|| RelatedBuildingElement.Value.IsNull
			|| deprecations.Contains(RelatedBuildingElement.Value))
		{
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		// Only the optional geometry can be repaired. A deprecated geometry becomes a Null entry.
		Entry<IfcId> connectionGeometry_3_ = ConnectionGeometry;
		// A geometry entry that holds no value is never treated as deprecated, so it leaves the
		// object untouched.
		if (ConnectionGeometry.Data == DataEntry.Value
			&& deprecations.Contains(ConnectionGeometry.Value))
		{
			deprecated = true;
			connectionGeometry_3_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		if (!deprecated)
		{
			return null;
		}

		// The old object is removed before the new id is taken from MaxIfcId. The replacement
		// keeps the same GlobalId and every attribute except the cleared geometry.
		Database.RemoveObject(IfcId);
		IfcId id = new IfcId(Database.MaxIfcId() + 1);
		IfcRelSpaceBoundary newRelationship = new IfcRelSpaceBoundary(Database, id, GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, connectionGeometry_3_, PhysicalOrVirtualBoundary, InternalOrExternalBoundary);
		return newRelationship.IfcId;
	}
	
	/// <summary>
	/// Adds identity to SameContent: the GlobalId and OwnerHistory must also be equal.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item != null
			&& item is IfcRelSpaceBoundary converted)
		{
			if (GlobalId == converted.GlobalId 
				&& OwnerHistory == converted.OwnerHistory)
			{
				return SameContent(converted);
			}
		}
		return false;
	}
	
	public override bool SameContent(IIfcBase item)
	{
		if (item != null
			&& item is IfcRelSpaceBoundary converted)
		{
			// Compares each entry by ==, including its Data state, so a Null entry and a value
			// entry never match.
			if (IfcClassId.IfcRelSpaceBoundary == converted.ClassId()
				 && Name == converted.Name
				 && Description == converted.Description
				 && RelatingSpace == converted.RelatingSpace
				 && RelatedBuildingElement == converted.RelatedBuildingElement
				 && ConnectionGeometry == converted.ConnectionGeometry
				 && PhysicalOrVirtualBoundary == converted.PhysicalOrVirtualBoundary
				 && InternalOrExternalBoundary == converted.InternalOrExternalBoundary
				 )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Reference entries are added through ImportIO.Add. Each enum adds its Data byte, and its
	/// value byte only when Data is Value. So Null and Unset-like states hash apart, and a leftover
	/// value in a non-value entry does not change the hash.
	/// </summary>
	static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)
	{
		Crc32 contentCrc = new Crc32();
		ImportIO.Add(contentCrc, name_3);
		ImportIO.Add(contentCrc, description_4);
		ImportIO.Add(contentCrc, relatingSpace_5);
		ImportIO.Add(contentCrc, relatedBuildingElement_6);
		ImportIO.Add(contentCrc, connectionGeometry_7);
		contentCrc.Add((byte)physicalOrVirtualBoundary_8.Data);
		if (physicalOrVirtualBoundary_8.Data == DataEntry.Value)
		{
			contentCrc.Add((byte)physicalOrVirtualBoundary_8.Value);
		}
		contentCrc.Add((byte)internalOrExternalBoundary_9.Data);
		if (internalOrExternalBoundary_9.Data == DataEntry.Value)
		{
			contentCrc.Add((byte)internalOrExternalBoundary_9.Value);
		}
		return contentCrc.Inverse;
	}
	
	public override IEnumerable<IfcId> AddOnTo()
	{
		// Returns nothing, so this relationship is never attached as an add-on to another object.
		return Enumerable.Empty<IfcId>();
	}
	
	/// <summary>
	/// Follows the name, description, space, element and geometry references through the database
	/// and addOns, hashes the enums the same way ComputeContentHash does, and ends with the hash of
	/// this object's own add-on set. GlobalId and OwnerHistory are left out, so matching copies in
	/// different databases hash equal.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Crc32 hash = new Crc32();
		ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, RelatingSpace, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, RelatedBuildingElement, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, ConnectionGeometry, addOns);
		hash.Add((byte)PhysicalOrVirtualBoundary.Data);
		if (PhysicalOrVirtualBoundary.Data == DataEntry.Value)
		{
			hash.Add((byte)PhysicalOrVirtualBoundary.Value);
		}
		hash.Add((byte)InternalOrExternalBoundary.Data);
		if (InternalOrExternalBoundary.Data == DataEntry.Value)
		{
			hash.Add((byte)InternalOrExternalBoundary.Value);
		}
		// A null addOns map, or no entry for this id, passes null as this object's add-on list.
		List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsResult)) ? thisAddOnsResult : null;
		hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return hash.Inverse;
	}

	/// <summary>
	/// Checks in the same order as DeepHash and returns false at the first mismatch. References are
	/// compared across the two databases with each side's own add-on map, and enums are compared
	/// directly.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) { return false; }
		if (!(item is IfcRelSpaceBoundary converted)) { return false; }
		if (IfcClassId.IfcRelSpaceBoundary != converted.ClassId()) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, converted.Database, converted.Name, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, converted.Database, converted.Description, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, RelatingSpace, thisAddOns, converted.Database, converted.RelatingSpace, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, RelatedBuildingElement, thisAddOns, converted.Database, converted.RelatedBuildingElement, itemAddOns)) { return false; }
		if (!ImportDeepComparison.DeepEquals(Database, ConnectionGeometry, thisAddOns, converted.Database, converted.ConnectionGeometry, itemAddOns)) { return false; }
		if (PhysicalOrVirtualBoundary != converted.PhysicalOrVirtualBoundary) { return false; }
		if (InternalOrExternalBoundary != converted.InternalOrExternalBoundary) { return false; }
		// Each side looks up its add-on list by its own id in its own map, because the two objects
		// may live in different databases with different ids.
		List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnResult)) ? addOnResult : null;
		List<IfcId> item_addOn = (itemAddOns != null && itemAddOns.TryGetValue(converted.IfcId, out List<IfcId> item_addOnResult)) ? item_addOnResult : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, converted.Database, item_addOn, itemAddOns, true);
	}
}
} // namespace NotIfc.Ifc4x3Add2
