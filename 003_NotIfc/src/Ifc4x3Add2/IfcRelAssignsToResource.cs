/*
 * Represents one resource-assignment relationship in an IfcDatabase: a relating resource id plus
 * the related-object list inherited from IfcRelAssigns. Spawn, the IFC text parser
 * TryRelAssignsToResourceFromIfcString and AddCopyTo all end in the public constructor, which
 * computes a CRC32 content hash and registers the object through AddToDatabase. ToString writes
 * the record back as one IFC text line in the order the parser reads it. RespawnRelationship
 * deletes or rebuilds the relation when referenced ids are deprecated. SameData and SameContent
 * compare stored values directly, while DeepHash and DeepEquals compare the objects those values
 * refer to.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelAssignsToResource : IfcRelAssigns
	{
/// <summary>
/// Id of the resource the related objects are assigned to; when parsing fails it is an unset Entry
/// holding IfcId.Null.
/// </summary>
public readonly Entry<IfcId> RelatingResource;

public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToResource; }
/// <summary>
/// Hashes only Name, Description, RelatedObjects, RelatedObjectsType and RelatingResource, so
/// GlobalId and OwnerHistory never affect the content hash. The body then calls AddToDatabase, so
/// every object built through this constructor is registered in the given database.
/// </summary>
public IfcRelAssignsToResource(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<bool> relatedObjectsType_6,Entry<IfcId> relatingResource_7): this(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingResource_7,	ComputeContentHash(name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingResource_7))
{
AddToDatabase() ;}
/// <summary>
/// Only assigns the field; the public constructor registers the object after this returns.
/// </summary>
IfcRelAssignsToResource(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<bool> relatedObjectsType_6,Entry<IfcId> relatingResource_7, uint contentHash): base(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6, contentHash)
{
RelatingResource=relatingResource_7;
}

public static IfcRelAssignsToResource Spawn(IfcDatabase db,Obtevia. QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<bool> relatedObjectsType_6,Entry<IfcId> relatingResource_7)
{
// A GlobalId may appear only once per database, so spawning a duplicate throws instead of
// replacing the existing entry.
if(db.GetIfcIdForGuid(globalId_1)!=null) { throw new Exception("IfcRelAssignsToResource.Spawn : database already contains guid "+globalId_1.IfcGuid);} 
// New ids are one past the current maximum: if the highest id is 41, the new relation gets 42.
return new IfcRelAssignsToResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7);
}
/// <summary>
/// Reads attributes from data[1] to data[6]; the GlobalId arrives already parsed. A missing index
/// falls back to "$", the IFC marker for an unset value. A field that fails to parse is logged,
/// replaced by a null Entry and makes the returned bool false, but the object is still built and
/// registered, so callers get a partial relation together with false.
/// </summary>
public static (bool, IfcBase) TryRelAssignsToResourceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
{
 var result = true;
string s;
s = data.Count>1? data[1] :"$"; Entry<IfcId> ownerHistory_2; 
if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);ownerHistory_2=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>2? data[2] :"$"; Entry<IfcId> name_3; 
if (!ImportIO.TryFromIfcString(s, out name_3)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);name_3=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>3? data[3] :"$"; Entry<IfcId> description_4; 
if (!ImportIO.TryFromIfcString(s, out description_4)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);description_4=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>4? data[4] :"$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5; 
if (!ImportIO.TryFromIfcString(s, out relatedObjects_5)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);relatedObjects_5=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,NotIfc.ImportIO.EmptyIfcIdCollection);} 
s = data.Count>5? data[5] :"$"; Entry<bool> relatedObjectsType_6; 
if (!ImportIO.TryFromIfcString(s, out relatedObjectsType_6)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<bool> from "+s);relatedObjectsType_6=new Entry<bool>(DataEntry.Null,false);} 
s = data.Count>6? data[6] :"$"; Entry<IfcId> relatingResource_7; 
// Unlike the plain id fields above, RelatingResource goes through the SELECT parser with the
// database, which matches SelectToIfcString in ToString.
if (!ImportIO.TrySelectFromIfcString(s,database, out relatingResource_7)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssignsToResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<SELECT (IfcId)> from "+s);relatingResource_7=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
return (result, new IfcRelAssignsToResource(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingResource_7));
}
public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTORESOURCE(" +global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name,Database)+","+ImportIO.SelectToIfcString(Description,Database)+","+ImportIO.ToIfcString(RelatedObjects)+","+ImportIO.ToIfcString(RelatedObjectsType)+","+ImportIO.SelectToIfcString(RelatingResource,Database)+");"; }

public override IfcId GetRelatingObjectId()
{
	return RelatingResource.Value;
}

public override IEnumerable<IfcId> GetRelatedObjectIds()
{
	// An unset or null list yields nothing, and null ids inside the list are skipped.
	if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
		foreach(var relatedObjectsId in RelatedObjects.Value.Where(id => !id.IsNull))
			yield return relatedObjectsId;
	}
}

public override IEnumerable<IfcId> ReferencedIfcIds()
{
	// Yields the base ids first, then RelatingResource, but only when it is set and not
	// IfcId.Null.
	foreach(var id in base.ReferencedIfcIds()) { yield return id; }
	if (RelatingResource.Data == DataEntry.Value) {
		var relatingResourceId = RelatingResource.Value;
	if (!relatingResourceId.IsNull) { yield return RelatingResource.Value; }}
}

/// <summary>
/// Rebuilds this relation in another database. Every id is translated through map by IfcIdCopy,
/// while GlobalId and RelatedObjectsType are copied unchanged, and the public constructor registers
/// the copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
	var ifcId_1 = IfcId.IfcIdCopy(map);
	var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
	var name_3 = Name.IfcIdCopy(map);
	var description_4 = Description.IfcIdCopy(map);
	var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
	var relatingResource_7 = RelatingResource.IfcIdCopy(map);
	new IfcRelAssignsToResource(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7);
}

/// <summary>
/// The result means one of three things: IfcId.Null means the relation was deleted, null means
/// nothing changed, and any other id is the id of a replacement. Example: RelatedObjects [#5,#6,#7]
/// with deprecations {#6} leads to a new relation with [#5,#7]. With deprecations {#5,#6,#7}, or an
/// empty or unset list, the relation is only removed.
/// </summary>
public override IfcId?RespawnRelationship(HashSet<IfcId> deprecations)
{
bool respawn=false;
if (RelatedObjects.Data!=DataEntry.Value ||  RelatedObjects.Value==null || RelatedObjects.Value.Count==0 || RelatedObjects.Value.All(id=>deprecations.Contains(id)))
{
    this.Database.RemoveObject(IfcId);
    return NotIfc.IfcId.Null;
}
var relatedObjects_5=RelatedObjects;
// A filtered list is built, and a respawn requested, only when at least one related id is
// deprecated.
if ( RelatedObjects.Value.Any(id=>deprecations.Contains(id)))
	{
     relatedObjects_5= new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
   respawn= true;
}
   // The relation is deleted when RelatingResource is unset, null or deprecated, even if its
   // related list was just filtered.
   if (RelatingResource.Data!=DataEntry.Value 
    	|| RelatingResource.Value.IsNull
		|| deprecations.Contains(RelatingResource.Value))
    {
      this.Database.RemoveObject(IfcId);
        return NotIfc.IfcId.Null;   
    }

if (!respawn)
{
return null;// dont respawn world is good.
}
    // The old entry is removed before the replacement is created under a fresh id. The replacement
    // keeps the same GlobalId, OwnerHistory, Name, Description and RelatingResource.
    this.Database.RemoveObject(IfcId);
	var objectRelated =relatedObjects_5;
var newrel = new IfcRelAssignsToResource(this.Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, objectRelated,RelatedObjectsType, RelatingResource);
return newrel.IfcId;
}
public override bool SameData(IIfcBase item) {
		if (item != null) {
			if (item is IfcRelAssignsToResource itemCasted) {
				// Equal to SameContent plus GlobalId and OwnerHistory; an item of any other class
				// gives false.
				return 
				GlobalId == itemCasted.GlobalId &&
				OwnerHistory == itemCasted.OwnerHistory &&
				SameContent(itemCasted);
			}
		}
		return false;
	}

public override bool SameContent(IIfcBase item) {
		if (item != null) {
			if (item is IfcRelAssignsToResource itemCasted) {
				// RelatedObjects is compared with ContentEqualsExpressSet, the counterpart of
				// AddExpressSet in ComputeContentHash.
				return 
				Name == itemCasted.Name &&
				Description == itemCasted.Description &&
				RelatedObjects.ContentEqualsExpressSet(itemCasted.RelatedObjects) &&
				RelatedObjectsType == itemCasted.RelatedObjectsType &&
				RelatingResource == itemCasted.RelatingResource;
			}
		}
		return false;
	}
/// <summary>
/// Covers in a fixed order the same five fields that SameContent compares. A field added to one of
/// them must be added to the other, or equal content may no longer give an equal hash.
/// </summary>
private static uint ComputeContentHash(
Entry<IfcId> name_3,
Entry<IfcId> description_4,
Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,
Entry<bool> relatedObjectsType_6,
Entry<IfcId> relatingResource_7)
{
var hash=new Obtevia.Crc32();
hash.Add(name_3);
hash.Add(description_4);
hash.AddExpressSet(relatedObjects_5);
hash.Add(relatedObjectsType_6);
hash.Add(relatingResource_7);
return hash.Inverse;
}
/// <summary>
/// This relation never attaches itself as an add-on to other objects.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
/// <summary>
/// Follows ComputeContentHash, but id fields are hashed through the database with AddDeepHash
/// rather than by raw value. Afterwards it hashes the add-on list stored in addOns under this
/// object's id, or null if there is none. callAsAddOn is not read here.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
	var hash = new Obtevia.Crc32();
	hash.AddDeepHash(Database, Name, addOns);
	hash.AddDeepHash(Database, Description, addOns);
	hash.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
	hash.Add(RelatedObjectsType);
	hash.AddDeepHash(Database, RelatingResource, addOns);
	List<IfcId> uncompreachedAddons = null;
	var gotAddOns = addOns != null && addOns.TryGetValue(IfcId, out uncompreachedAddons);
	hash.Add(Database.DeepHashExpressSet(gotAddOns ? uncompreachedAddons : null, addOns, true));
	return hash.Inverse;
}
/// <summary>
/// Checks the fields in the same order and with the same deep or plain handling as DeepHash, and
/// returns false at the first mismatch. It then compares the add-on lists that each side's map
/// holds for its own id.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
	if (item == null) { return false; }
	if (!(item is IfcRelAssignsToResource itemCompared)) { return false; }
	if (!Database.DeepEquals(Name, thisAddOns, itemCompared.Database, itemCompared.Name, itemAddOns)) { return false; }
	if (!Database.DeepEquals(Description, thisAddOns, itemCompared.Database, itemCompared.Description, itemAddOns)) { return false; }
	if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, itemCompared.Database, itemCompared.RelatedObjects, itemAddOns)) { return false; }
	if (RelatedObjectsType != itemCompared.RelatedObjectsType) { return false; }
	if (!Database.DeepEquals(RelatingResource, thisAddOns, itemCompared.Database, itemCompared.RelatingResource, itemAddOns)) { return false; }
	List <IfcId> uncomparedAddons = null;
	var gotAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out uncomparedAddons);
	List<IfcId> otherUncomparedAddons = null;
	var otherGotAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemCompared.IfcId, out otherUncomparedAddons);
	return Database.DeepEqualsExpressSet(gotAddOns ? uncomparedAddons : null, thisAddOns, itemCompared.Database, otherGotAddOns ? otherUncomparedAddons : null, itemAddOns, true);
}
	}
}
