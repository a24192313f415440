/*
 * Represents one approval association in an IfcDatabase: a RelatingApproval id plus the
 * related-object list inherited from IfcRelAssociates. Construction, parsing, copying, writing,
 * respawning and comparison follow the same routes as in IfcRelAssignsToResource, ending in the
 * public constructor that hashes the content and registers the object. Unlike that class, AddOnTo
 * declares this relation an add-on of each related object. DeepHash and DeepEquals then leave
 * RelatedObjects out when they are called as an add-on.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRelAssociatesApproval : IfcRelAssociates
	{
/// <summary>
/// Id of the associated approval; when parsing fails it is an unset Entry holding IfcId.Null.
/// </summary>
public readonly Entry<IfcId> RelatingApproval;

public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesApproval; }
/// <summary>
/// Hashes Name, Description, RelatedObjects and RelatingApproval, but not GlobalId or OwnerHistory,
/// then registers the object through AddToDatabase.
/// </summary>
public IfcRelAssociatesApproval(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcId> relatingApproval_6): this(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatingApproval_6,	ComputeContentHash(name_3,description_4,relatedObjects_5,relatingApproval_6))
{
AddToDatabase() ;}
/// <summary>
/// Only assigns the field; registration is left to the public constructor.
/// </summary>
IfcRelAssociatesApproval(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcId> relatingApproval_6, uint contentHash): base(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5, contentHash)
{
RelatingApproval=relatingApproval_6;
}

public static IfcRelAssociatesApproval Spawn(IfcDatabase db,Obtevia. QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcId> relatingApproval_6)
{
// A duplicate GlobalId throws instead of replacing the existing entry.
if(db.GetIfcIdForGuid(globalId_1)!=null) { throw new Exception("IfcRelAssociatesApproval.Spawn : database already contains guid "+globalId_1.IfcGuid);} 
// Takes the next id after the current maximum, e.g. 42 when the highest is 41.
return new IfcRelAssociatesApproval(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
}
/// <summary>
/// Reads data[1] to data[5], with "$" for missing indexes. A failed field is logged, replaced by a
/// null Entry and sets the returned bool to false, while the relation is still built and
/// registered.
/// </summary>
public static (bool, IfcBase) TryRelAssociatesApprovalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
{
 var result = true;
string s;
s = data.Count>1? data[1] :"$"; Entry<IfcId> ownerHistory_2; 
if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssociatesApproval "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);ownerHistory_2=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>2? data[2] :"$"; Entry<IfcId> name_3; 
if (!ImportIO.TryFromIfcString(s, out name_3)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssociatesApproval "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);name_3=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>3? data[3] :"$"; Entry<IfcId> description_4; 
if (!ImportIO.TryFromIfcString(s, out description_4)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssociatesApproval "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);description_4=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
s = data.Count>4? data[4] :"$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5; 
// Here it is RelatedObjects that uses the SELECT parser with the database; on failure it becomes a
// null Entry holding ImportIO.EmptyIfcIdCollection.
if (!ImportIO.TrySelectFromIfcString(s,database, out relatedObjects_5)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssociatesApproval "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<SELECT (IfcId)> from "+s);relatedObjects_5=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,NotIfc.ImportIO.EmptyIfcIdCollection);} 
s = data.Count>5? data[5] :"$"; Entry<IfcId> relatingApproval_6; 
// RelatingApproval is parsed as a plain id, without the database.
if (!ImportIO.TryFromIfcString(s, out relatingApproval_6)) { result=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,"IfcRelAssociatesApproval "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);relatingApproval_6=new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);} 
return (result, new IfcRelAssociatesApproval(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatingApproval_6));
}
/// <summary>
/// Writes RelatedObjects with SelectToIfcString and RelatingApproval plainly, matching how the
/// parser reads them.
/// </summary>
public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESAPPROVAL(" +global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name,Database)+","+ImportIO.SelectToIfcString(Description,Database)+","+ImportIO.SelectToIfcString(RelatedObjects,Database)+","+ImportIO.ToIfcString(RelatingApproval)+");"; }

public override IfcId GetRelatingObjectId()
{
	return RelatingApproval.Value;
}

public override IEnumerable<IfcId> GetRelatedObjectIds()
{
	// Gives the same ids as the base ReferencedIfcIds adds: nothing for an unset or null list, and
	// no null ids.
	if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
		foreach(var relatedObjectsId in RelatedObjects.Value.Where(id => !id.IsNull))
			yield return relatedObjectsId;
	}
}

public override IEnumerable<IfcId> ReferencedIfcIds()
{
	// IfcRelAssociates already yields RelatedObjects, so only RelatingApproval is added here, when
	// it is set and not null.
	foreach(var id in base.ReferencedIfcIds()) { yield return id; }
	if (RelatingApproval.Data == DataEntry.Value) {
		var relatingApprovalId = RelatingApproval.Value;
	if (!relatingApprovalId.IsNull) { yield return RelatingApproval.Value; }}
}

/// <summary>
/// Maps every id through map with IfcIdCopy and keeps GlobalId; the public constructor registers
/// the copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
	var ifcId_1 = IfcId.IfcIdCopy(map);
	var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
	var name_3 = Name.IfcIdCopy(map);
	var description_4 = Description.IfcIdCopy(map);
	var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
	var relatingApproval_6 = RelatingApproval.IfcIdCopy(map);
	new IfcRelAssociatesApproval(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingApproval_6);
}

/// <summary>
/// Returns IfcId.Null after deleting, null when unchanged, or the replacement's id. Example:
/// [#8,#9] with deprecations {#9} gives a new relation over [#8]. With {#8,#9}, or a deprecated
/// approval, the relation is only removed.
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
if ( RelatedObjects.Value.Any(id=>deprecations.Contains(id)))
	{
     relatedObjects_5= new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
   respawn= true;
}
   // A relation without a valid approval is deleted, even if its related list was just filtered.
   if (RelatingApproval.Data!=DataEntry.Value 
    	|| RelatingApproval.Value.IsNull
		|| deprecations.Contains(RelatingApproval.Value))
    {
      this.Database.RemoveObject(IfcId);
        return NotIfc.IfcId.Null;   
    }

if (!respawn)
{
return null;// dont respawn world is good.
}
    // The old entry is removed before the replacement, which reuses GlobalId and the other values,
    // is created under a fresh id.
    this.Database.RemoveObject(IfcId);
	var objectRelated =relatedObjects_5;
var newrel = new IfcRelAssociatesApproval(this.Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, objectRelated, RelatingApproval);
return newrel.IfcId;
}
/// <summary>
/// Adds GlobalId and OwnerHistory to SameContent; an item of any other class gives false.
/// </summary>
public override bool SameData(IIfcBase item) {
		if (item != null) {
			if (item is IfcRelAssociatesApproval itemCasted) {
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
			if (item is IfcRelAssociatesApproval itemCasted) {
				return 
				Name == itemCasted.Name &&
				Description == itemCasted.Description &&
				RelatedObjects.ContentEqualsExpressSet(itemCasted.RelatedObjects) &&
				RelatingApproval == itemCasted.RelatingApproval;
			}
		}
		return false;
	}
/// <summary>
/// Hashes the same four fields SameContent compares, in a fixed order, so equal content gives an
/// equal hash.
/// </summary>
private static uint ComputeContentHash(
Entry<IfcId> name_3,
Entry<IfcId> description_4,
Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,
Entry<IfcId> relatingApproval_6)
{
var hash=new Obtevia.Crc32();
hash.Add(name_3);
hash.Add(description_4);
hash.AddExpressSet(relatedObjects_5);
hash.Add(relatingApproval_6);
return hash.Inverse;
}
/// <summary>
/// Attaches this relation as an add-on to every non-null related id; gives nothing when the list is
/// unset.
/// </summary>
public override IEnumerable<IfcId> AddOnTo() { return RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null ? RelatedObjects.Value.Where(id => !id.IsNull) :Enumerable.Empty<IfcId>(); }
/// <summary>
/// When callAsAddOn is true, RelatedObjects is left out, so hashing this relation as an add-on of
/// an object does not hash that object's list back in. The add-on list stored under this id is
/// hashed last.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
	var hash = new Obtevia.Crc32();
	hash.AddDeepHash(Database, Name, addOns);
	hash.AddDeepHash(Database, Description, addOns);
	if (!callAsAddOn){
	hash.AddDeepHashExpressSet(Database, RelatedObjects, addOns);}
	hash.AddDeepHash(Database, RelatingApproval, addOns);
	List<IfcId> uncompreachedAddons = null;
	var gotAddOns = addOns != null && addOns.TryGetValue(IfcId, out uncompreachedAddons);
	hash.Add(Database.DeepHashExpressSet(gotAddOns ? uncompreachedAddons : null, addOns, true));
	return hash.Inverse;
}
/// <summary>
/// Mirrors DeepHash. RelatedObjects is compared only when callAsAddOn is false, and each side's
/// add-on list, looked up in its own map, is compared last.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
	if (item == null) { return false; }
	if (!(item is IfcRelAssociatesApproval itemCompared)) { return false; }
	if (!Database.DeepEquals(Name, thisAddOns, itemCompared.Database, itemCompared.Name, itemAddOns)) { return false; }
	if (!Database.DeepEquals(Description, thisAddOns, itemCompared.Database, itemCompared.Description, itemAddOns)) { return false; }
	if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, itemCompared.Database, itemCompared.RelatedObjects, itemAddOns)) { return false; }
	if (!Database.DeepEquals(RelatingApproval, thisAddOns, itemCompared.Database, itemCompared.RelatingApproval, itemAddOns)) { return false; }
	List <IfcId> uncomparedAddons = null;
	var gotAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out uncomparedAddons);
	List<IfcId> otherUncomparedAddons = null;
	var otherGotAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemCompared.IfcId, out otherUncomparedAddons);
	return Database.DeepEqualsExpressSet(gotAddOns ? uncomparedAddons : null, thisAddOns, itemCompared.Database, otherGotAddOns ? otherUncomparedAddons : null, itemAddOns, true);
}
	}
}
