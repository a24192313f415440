/*
 * Represents a relationship linking one port to one element, both held as id references inside an
 * IfcDatabase. Objects are built by parsing STEP attribute strings, by Spawn with a fresh id, or
 * by copying into another database. Every one of these paths ends in the public constructor, which
 * computes a content hash and registers the object. A built object writes itself back as a STEP
 * line and reports the ids it refers to. It removes itself when either end is missing or
 * deprecated. Its shallow comparisons (SameData, SameContent) and deep comparisons (DeepHash,
 * DeepEquals) all cover the same four content attributes in the same order.
 */
namespace NotIfc.Ifc2x3
{
public sealed class IfcRelConnectsPortToElement : IfcRelConnects
{
	
	
	
	/// <summary>
	/// Both ends are Entry values whose Data says whether an id is actually set, so every reader
	/// below checks Data == DataEntry.Value and IsNull before treating Value as a reference.
	/// </summary>
	public readonly Entry<IfcId> RelatingPort;
	public readonly Entry<IfcId> RelatedElement;
	
	
	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcRelConnectsPortToElement;
	}
	
	/// <summary>
	/// The content hash is evaluated as an argument before the private constructor runs, so it
	/// covers Name, Description and both ends but not GlobalId or OwnerHistory. AddToDatabase runs
	/// last, after the fields are assigned, so the object it registers is already complete.
	/// </summary>
	public IfcRelConnectsPortToElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6, ComputeContentHash(name_3, description_4, relatingPort_5, relatedElement_6))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Assigns fields only and does not register the object; it exists so the hash is computed once
	/// and handed to the base.
	/// </summary>
	private IfcRelConnectsPortToElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
	{
		
		RelatingPort = relatingPort_5;
		RelatedElement = relatedElement_6;
	}
	
	public static IfcRelConnectsPortToElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6)
	{
		// A guid already mapped in the database is rejected before any object is built or any id
		// is used.
		if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcRelConnectsPortToElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one above the current maximum, e.g. a maximum of 41 gives #42.
		return new IfcRelConnectsPortToElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6);
	}
	
	/// <summary>
	/// Index 0 of data is not read because the global id arrives already parsed. Any later index
	/// missing from a short list is read as "$", e.g. a list of 4 entries leaves both ends as "$".
	/// A failed parse logs an error, clears success and substitutes an unset entry, so the object
	/// is still built and, through the public constructor, registered; callers must check the flag.
	/// </summary>
	public static (bool, IfcBase) TryRelConnectsPortToElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
	{
		var step = "";
		var success = true;
		step = (1 < data.Count) ? data[1] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> ownerHistory_2)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPortToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (2 < data.Count) ? data[2] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> name_3)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPortToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (3 < data.Count) ? data[3] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> description_4)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPortToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (4 < data.Count) ? data[4] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> relatingPort_5)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPortToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			relatingPort_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		step = (5 < data.Count) ? data[5] : "$";
		if(!ImportIO.TryFromIfcString(step, out Entry<IfcId> relatedElement_6)) { 
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelConnectsPortToElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step); 
			relatedElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (success, new IfcRelConnectsPortToElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6));
	}
	
	public override string ToString()
	{
		// Attribute order matches the constructor and the parser indexes; Name and Description go
		// through the select form, which needs the database.
		return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSPORTTOELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingPort) + "," + ImportIO.ToIfcString(RelatedElement) + ");";
	}
	
	public override IfcId GetRelatingObjectId()
	{
		return RelatingPort.Value;
	}
	
	public override System.Collections.Generic.IEnumerable<IfcId> GetRelatedObjectIds()
	{
		// Yields at most one id, and nothing when the element is unset or null.
		if(RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
	}
	
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Base references come first, then the port and the element, each only when set.
		foreach(var item in base.ReferencedIfcIds()) yield return item;
		if(RelatingPort.Data == DataEntry.Value && !RelatingPort.Value.IsNull) yield return RelatingPort.Value;
		if(RelatedElement.Data == DataEntry.Value && !RelatedElement.Value.IsNull) yield return RelatedElement.Value;
	}
	
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Every id, this object's own included, is translated through map, while the GlobalId is
		// kept as is; the public constructor registers the copy in other.
		var this_1 = SharedExtensions.IfcIdCopy(IfcId, map);
		var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_3 = ImportExtensions.IfcIdCopy(Name, map);
		var description_4 = ImportExtensions.IfcIdCopy(Description, map);
		var relatingPort_5 = ImportExtensions.IfcIdCopy(RelatingPort, map);
		var relatedElement_6 = ImportExtensions.IfcIdCopy(RelatedElement, map);
		new IfcRelConnectsPortToElement(other, this_1, GlobalId, ownerHistory_2, name_3, description_4, relatingPort_5, relatedElement_6);
	}
	
	public override IfcId? RespawnRelationship(System.Collections.Generic.HashSet<IfcId> deprecations)
	{
		// Returning IfcId.Null reports that this relationship was removed, and returning null
		// reports it unchanged; either end being unset, null or listed in deprecations removes it.
		if(RelatingPort.Data != DataEntry.Value || RelatingPort.Value.IsNull || deprecations.Contains(RelatingPort.Value)) {
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		if(RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value)) {
			Database.RemoveObject(IfcId);
			return IfcId.Null;
		}
		return null;
	}
	
	public override bool SameData(IIfcBase item)
	{
		if(item == null) return false;
		if(!(item is IfcRelConnectsPortToElement item_cast)) return false;
		// Adds identity (GlobalId, OwnerHistory) on top of the content checks.
		if(GlobalId != item_cast.GlobalId) return false;
		if(OwnerHistory != item_cast.OwnerHistory) return false;
		return SameContent(item_cast);
	}
	/// <summary>
	/// Compares exactly the attributes fed to ComputeContentHash, so objects equal here also
	/// produce the same content hash.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if(item == null) return false;
		if(!(item is IfcRelConnectsPortToElement item_cast)) return false;
		if(Name != item_cast.Name) return false;
		if(Description != item_cast.Description) return false;
		if(RelatingPort != item_cast.RelatingPort) return false;
		return RelatedElement == item_cast.RelatedElement;
	}
	static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingPort_5, Entry<IfcId> relatedElement_6)
	{
		// Fields are fed in a fixed order; reordering these calls changes every computed hash.
		Obtevia.Crc32 crc_order4 = new Obtevia.Crc32();
		ImportIO.Add(crc_order4, name_3);
		ImportIO.Add(crc_order4, description_4);
		ImportIO.Add(crc_order4, relatingPort_5);
		ImportIO.Add(crc_order4, relatedElement_6);
		return crc_order4.Inverse;
	}
	/// <summary>
	/// Empty, so this relationship is not attached as an add-on to any other object.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc = new Obtevia.Crc32();
		// Fields are hashed in the same order DeepEquals checks them. The add-on list for this id
		// is null when addOns is null or has no entry for it.
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatingPort, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, RelatedElement, addOns);
		var add_ons = addOns != null && addOns.TryGetValue(IfcId, out var found_add_ons) ? found_add_ons : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, add_ons, addOns, true));
		return crc.Inverse;
	}
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if(item == null) return false;
		if(!(item is IfcRelConnectsPortToElement item_cast)) return false;
		// Stops at the first differing field. Each side is resolved in its own database, so the
		// two objects may belong to different databases.
		if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_cast.Database, item_cast.Name, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_cast.Database, item_cast.Description, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatingPort, thisAddOns, item_cast.Database, item_cast.RelatingPort, itemAddOns)) return false;
		if(!ImportDeepComparison.DeepEquals(Database, RelatedElement, thisAddOns, item_cast.Database, item_cast.RelatedElement, itemAddOns)) return false;
		var this_add_ons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var this_found) ? this_found : null;
		var item_add_ons = itemAddOns != null && itemAddOns.TryGetValue(item_cast.IfcId, out var item_found) ? item_found : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, this_add_ons, thisAddOns, item_cast.Database, item_add_ons, itemAddOns, true);
	}
}
} // End namespace NotIfc.Ifc2x3
