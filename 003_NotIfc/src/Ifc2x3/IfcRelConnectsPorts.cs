/*
 * Represents a relationship joining two ports, with an optional element that realizes the
 * connection, all held as id references inside an IfcDatabase. Parsing, Spawn, copying and
 * respawning all create objects through the public constructor. That constructor computes a
 * content hash over Name, Description and the three references, then registers the object. In
 * RespawnRelationship, a missing or deprecated port removes the relationship outright, while a
 * deprecated realizing element only causes a rebuild under a new id with that reference cleared.
 * Serialization, id reporting and shallow and deep comparison all walk the attributes in one fixed
 * order.
 */
namespace NotIfc.Ifc2x3
{
public sealed class IfcRelConnectsPorts : IfcRelConnects
{
	
	
	
	/// <summary>
	/// Each reference is an Entry whose Data says whether an id is set. RealizingElement is the
	/// only one whose deprecation RespawnRelationship survives.
	/// </summary>
	public readonly Entry<IfcId> RelatingPort;
	public readonly Entry<IfcId> RelatedPort;
	public readonly Entry<IfcId> RealizingElement;
	
	
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcRelConnectsPorts;
	}
	
	/// <summary>
	/// The hash argument is evaluated before the private constructor runs and leaves out GlobalId
	/// and OwnerHistory. AddToDatabase comes after the fields are assigned, so the registered
	/// object is complete.
	/// </summary>
	public IfcRelConnectsPorts(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7, ComputeContentHash(name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Assigns fields without registering; only the public constructor adds the object to the
	/// database.
	/// </summary>
	private IfcRelConnectsPorts(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
	{
		
		RelatingPort = relatingPort_5;
		RelatedPort = relatedPort_6;
		RealizingElement = realizingElement_7;
	}
	
	public static IfcRelConnectsPorts Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7)
	{
		// Fails before building anything when the guid already maps to an id.
		if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcRelConnectsPorts.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// Takes the next id above the maximum, e.g. maximum 41 gives #42.
		return new IfcRelConnectsPorts(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7);
	}
	
	/// <summary>
	/// The global id is parsed by the caller, so reading starts at index 1, and the realizing
	/// element is at index 6. Missing trailing indexes read as "$", e.g. a list of 6 entries leaves
	/// RealizingElement as "$". A failed parse logs, clears success and substitutes an unset entry,
	/// but the object is still built and registered, so callers must check the flag.
	/// </summary>
	public static (bool, IfcBase) TryRelConnectsPortsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
	{
		var step = "";
		var success = true;
		step = (1 < data.Count) ? data[1] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> ownerHistory_2)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (2 < data.Count) ? data[2] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> name_3)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (3 < data.Count) ? data[3] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> description_4)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (4 < data.Count) ? data[4] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> relatingPort_5)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			relatingPort_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (5 < data.Count) ? data[5] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> relatedPort_6)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			relatedPort_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (6 < data.Count) ? data[6] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> realizingElement_7)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPorts " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			realizingElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (success, new IfcRelConnectsPorts(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7));
	}
	
	public override string ToString()
	{
		// Attribute order matches the parser indexes; Name and Description are written through the
		// select form, which needs the database.
		return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSPORTS(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingPort) + "," + ImportIO.ToIfcString(RelatedPort) + "," + ImportIO.ToIfcString(RealizingElement) + ");";
	}
	
	public override IfcId GetRelatingObjectId()
	{
		return RelatingPort.Value;
	}
	
	public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
	{
		// Only RelatedPort counts as a related object; RealizingElement is reported by
		// ReferencedIfcIds alone.
		if(RelatedPort.Data == DataEntry.Value && !RelatedPort.Value.IsNull) yield return RelatedPort.Value;
	}
	
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Base references first, then the two ports and the realizing element, each only when set
		// and non-null.
		foreach(var item in base.ReferencedIfcIds()) yield return item;
		if(RelatingPort.Data == DataEntry.Value && !RelatingPort.Value.IsNull) yield return RelatingPort.Value;
		if(RelatedPort.Data == DataEntry.Value && !RelatedPort.Value.IsNull) yield return RelatedPort.Value;
		if(RealizingElement.Data == DataEntry.Value && !RealizingElement.Value.IsNull) yield return RealizingElement.Value;
	}
	
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// All ids, including this object's own, are translated through map, and GlobalId is kept.
		// The public constructor registers the copy in other.
		var this_1 = SharedExtensions.IfcIdCopy(IfcId, map);
		var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_3 = ImportExtensions.IfcIdCopy(Name, map);
		var description_4 = ImportExtensions.IfcIdCopy(Description, map);
		var relatingPort_5 = ImportExtensions.IfcIdCopy(RelatingPort, map);
		var relatedPort_6 = ImportExtensions.IfcIdCopy(RelatedPort, map);
		var realizingElement_7 = ImportExtensions.IfcIdCopy(RealizingElement, map);
		new IfcRelConnectsPorts(other, this_1, GlobalId, ownerHistory_2, name_3, description_4, relatingPort_5, relatedPort_6, realizingElement_7);
	}
	
	public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
	{
		// Result codes: null means unchanged, IfcId.Null means removed, and any other id is the
		// replacement.
		var changed = false;
		// A port that is unset, null or deprecated removes the relationship at once, before the
		// realizing element is examined.
		if(RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value)) {
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		if(RelatedPort.Data != DataEntry.Value || RelatedPort.Value.IsNull || deprecations.Contains(RelatedPort.Value)) {
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		var realizingElement_7 = RealizingElement;
		// A deprecated realizing element is not fatal. The entry is cleared to an unset one, and a
		// new relationship is built in place of this one.
		if(RealizingElement.Data == DataEntry.Value && deprecations.Contains(RealizingElement.Value)) {
			changed = true;
			realizingElement_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		// Nothing deprecated, so the object stays as it is.
		if(!changed) return null;
		// The constructor is called directly, skipping Spawn's guid check, because the replacement
		// keeps this GlobalId. Example: with RealizingElement #7 deprecated and a highest
		// remaining id of 50, this object is removed and #51 is built with the same GlobalId,
		// ports, name and description, an unset realizing element, and 51 returned.
		Database.RemoveObject(IfcId);
		return new IfcRelConnectsPorts(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingPort, RelatedPort, realizingElement_7).IfcId;
	}
	
	public override bool SameData(IIfcBase item)
	{
		if(item == null) return false;
		if(!(item is IfcRelConnectsPorts item_cast)) return false;
		// Adds identity (GlobalId, OwnerHistory) to the content checks.
		if(GlobalId != item_cast.GlobalId) return false;
		if(OwnerHistory != item_cast.OwnerHistory) return false;
		return SameContent(item_cast);
	}
	public override bool SameContent(IIfcBase item)
	{
		// Compares exactly the five attributes fed to ComputeContentHash, so objects equal here
		// share a content hash.
		if(item == null) return false;
		if(!(item is IfcRelConnectsPorts item_cast)) return false;
		if(Name != item_cast.Name) return false;
		if(Description != item_cast.Description) return false;
		if(RelatingPort != item_cast.RelatingPort) return false;
		if(RelatedPort != item_cast.RelatedPort) return false;
		return RealizingElement == item_cast.RealizingElement;
	}
	static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedPort_6, Entry<IfcId> realizingElement_7)
	{
		// Field order is fixed; reordering these calls changes every computed hash.
		Obtevia.Crc32 crc_order4 = new Obtevia.Crc32();
		ImportIO.Add(crc_order4, name_3);
		ImportIO.Add(crc_order4, description_4);
		ImportIO.Add(crc_order4, relatingPort_5);
		ImportIO.Add(crc_order4, relatedPort_6);
		ImportIO.Add(crc_order4, realizingElement_7);
		return crc_order4.Inverse;
	}
	/// <summary>
	/// Empty, so this relationship is not attached as an add-on to any other object.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		// Fields are hashed in the same order DeepEquals compares them, and the add-on list for
		// this id is null when addOns is null or lacks the id.
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatingPort, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatedPort, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RealizingElement, addOns);
		var add_ons = addOns != null && addOns.TryGetValue(IfcId, out var found_add_ons) ? found_add_ons : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add_ons, addOns, true));
		return crc.Inverse;
	}
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if(item == null) return false;
		if(!(item is IfcRelConnectsPorts item_cast)) return false;
		// Returns at the first differing field. Each side resolves its references in its own
		// database, so the two objects can come from different databases.
		if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_cast.Database, item_cast.Name, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_cast.Database, item_cast.Description, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatingPort, thisAddOns, item_cast.Database, item_cast.RelatingPort, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatedPort, thisAddOns, item_cast.Database, item_cast.RelatedPort, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RealizingElement, thisAddOns, item_cast.Database, item_cast.RealizingElement, itemAddOns)) return false;
		var this_add_ons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_found) ? this_found : null;
		var item_add_ons = itemAddOns != null && itemAddOns.TryGetValue(item_cast.IfcId, out var item_found) ? item_found : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, this_add_ons, thisAddOns, item_cast.Database, item_add_ons, itemAddOns, true);
	}
}
} // End namespace NotIfc.Ifc2x3
