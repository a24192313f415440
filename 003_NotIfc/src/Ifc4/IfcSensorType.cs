/*
 * Models an IFC sensor type record held in an IfcDatabase, with every attribute kept as an Entry
 * so that missing or null values survive a round trip. Records are created in one of four ways:
 * built directly, spawned with a fresh id, parsed from the attribute strings of a STEP line, or
 * copied into another database. When a record is deep-copied, its references are copied first,
 * then the target database is searched for an equal record to reuse before a new one is added. The
 * content hash, SameContent, DeepHash and DeepEquals all cover the same attributes, and GlobalId
 * and OwnerHistory are left out of all four, so these methods must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4 {
public sealed class IfcSensorType : IfcDistributionControlElementType {
/// <summary>
/// Enum attribute with no id reference, so it is copied as is by AddCopyTo and SpawnDeepCopyTo and
/// is left out of ReferencedIfcIds.
/// </summary>
public readonly Entry<IfcSensorTypeEnum> PredefinedType;
public override IfcClassId ClassId() {return IfcClassId.IfcSensorType;}
/// <summary>
/// Public constructor: computes the content hash from the attributes and registers the new object
/// in the database, so every call has that side effect on the given database.
/// </summary>
public IfcSensorType(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
:this(database,id,globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
{ AddToDatabase();}
/// <summary>
/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on this to
/// build a probe with a null database, and to add a new item only after it has decided to keep it.
/// </summary>
IfcSensorType(IfcDatabase database,IfcId id,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10, uint contentHash)
:base(database,id,globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,contentHash)
{
PredefinedType=predefinedType_10;
}
/// <summary>
/// Rejects a GlobalId that the database already holds, then assigns the next id after the current
/// maximum. For example, with MaxIfcId() at 41 the new record gets id 42.
/// </summary>
public static IfcSensorType Spawn(IfcDatabase db,Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
{
if(db.GetIfcIdForGuid(globalId_1)!=null)throw new Exception("IfcSensorType.Spawn : database already contains guid "+globalId_1.IfcGuid);
return new IfcSensorType(db,new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , predefinedType_10);
}
/// <summary>
/// Positions 1 to 9 of data hold the attributes after GlobalId, which the caller has already parsed
/// and passes in. A field that fails to parse logs a warning and falls back to a null entry, so an
/// object is always built. Because the public constructor is used, it is also always added to the
/// database, and the bool only reports whether every field parsed.
/// </summary>
public static (bool, IfcBase) TrySensorTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
{
string s;
bool allParsed = true;
// Missing trailing positions read as "$", the STEP null token. For example, with 6 strings,
// positions 6 to 9 parse as "$" instead of throwing.
s = 1 <data.Count ? data[1] : "$";
Entry<IfcId> ownerHistory_2;
if(!ImportIO.TryFromIfcString(s,out ownerHistory_2))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 2 <data.Count ? data[2] : "$";
Entry<IfcId> name_3;
if(!ImportIO.TryFromIfcString(s,out name_3))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 3 <data.Count ? data[3] : "$";
Entry<IfcId> description_4;
if(!ImportIO.TryFromIfcString(s,out description_4))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 4 <data.Count ? data[4] : "$";
Entry<IfcId> applicableOccurrence_5;
if(!ImportIO.TryFromIfcString(s,out applicableOccurrence_5))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 5 <data.Count ? data[5] : "$";
Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
if(!ImportIO.TryFromIfcString(s,out hasPropertySets_6))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
// An unparseable set falls back to a null entry holding the shared empty collection, not a null
// reference, so later set operations can still enumerate it.
hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
}
s = 6 <data.Count ? data[6] : "$";
Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
if(!ImportIO.TryFromIfcString(s,out representationMaps_7))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
}
s = 7 <data.Count ? data[7] : "$";
Entry<IfcId> tag_8;
if(!ImportIO.TryFromIfcString(s,out tag_8))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 8 <data.Count ? data[8] : "$";
Entry<IfcId> elementType_9;
if(!ImportIO.TryFromIfcString(s,out elementType_9))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+s);
elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
}
s = 9 <data.Count ? data[9] : "$";
Entry<IfcSensorTypeEnum> predefinedType_10;
if(!ImportIO.TryFromIfcString(s,out predefinedType_10))
{
allParsed = false;
Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning,"IfcSensorType "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcSensorTypeEnum> from "+s);
predefinedType_10 = new Entry<IfcSensorTypeEnum>(DataEntry.Null, IfcSensorTypeEnum.NULL);
}
return (allParsed,new IfcSensorType(database,id,globalId_1,ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
}
/// <summary>
/// Writes the record as a STEP instance line, with the attributes in the same order that
/// TrySensorTypeFromIfcString reads them. Name, Description, ApplicableOccurrence, Tag and
/// ElementType go through SelectToIfcString with the database.
/// </summary>
public override string ToString()
{
return IfcId.ToIfcString()+"= IFCSENSORTYPE("
+GlobalId.ToIfcString()+","
+OwnerHistory.ToIfcString()+","
+Name.SelectToIfcString(Database)+","
+Description.SelectToIfcString(Database)+","
+ApplicableOccurrence.SelectToIfcString(Database)+","
+HasPropertySets.ToIfcString()+","
+RepresentationMaps.ToIfcString()+","
+Tag.SelectToIfcString(Database)+","
+ElementType.SelectToIfcString(Database)+","
+PredefinedType.ToIfcString()+");";
}
/// <summary>
/// No ids are added beyond the base class's, because PredefinedType holds no reference.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds()
{
return base.ReferencedIfcIds();
}
/// <summary>
/// Every id, including this object's own, is translated through map, so map must already hold
/// entries for all referenced ids. GlobalId is kept unchanged, and the public constructor registers
/// the copy in other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
      var ifcIdCopy = this.IfcId.IfcIdCopy(map);
      var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
      var nameCopy = Name.IfcIdCopy(map);
      var descriptionCopy = Description.IfcIdCopy(map);
      var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySetsCopy = HasPropertySets.IfcIdCopy(map);
      var representationMapsCopy = RepresentationMaps.IfcIdCopy(map);
      var tagCopy = Tag.IfcIdCopy(map);
      var elementTypeCopy = ElementType.IfcIdCopy(map);
      var ifcSensorType = new IfcSensorType(other, ifcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);
}
/// <summary>
/// The check on map makes this method run at most once per source id, which also ends recursion
/// through shared references. Referenced objects are spawned first, because the probe and the new
/// item need their ids in the target database.
/// </summary>
public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
{
      if(!map.ContainsKey(this.IfcId))
      {
      var ownerHistorySpawn = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var nameSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var descriptionSpawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var applicableOccurrenceSpawn = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var hasPropertySetsSpawn = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var representationMapsSpawn = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var tagSpawn = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var elementTypeSpawn = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // On a GUID clash in the target, a fresh GUID is used so that the new record does not
      // duplicate an existing one.
      var globalId = target.GetIfcIdForGuid(GlobalId)!=null? target.SpawnGuid(): GlobalId;
      var contentHash=ComputeContentHash(nameSpawn, descriptionSpawn, applicableOccurrenceSpawn, hasPropertySetsSpawn, representationMapsSpawn, tagSpawn, elementTypeSpawn, PredefinedType);
      {
      // The probe is built with the private constructor and a null database, so it only feeds the
      // lookup of candidate ids and is never stored.
      var existing=target.ExistingIfcId(new IfcSensorType(null, NotIfc.IfcId.Null, globalId, ownerHistorySpawn, nameSpawn, descriptionSpawn, applicableOccurrenceSpawn, hasPropertySetsSpawn, representationMapsSpawn, tagSpawn, elementTypeSpawn, PredefinedType, contentHash));
      // Candidates are tried in ascending id order, so when several match, the lowest id is always
      // the one reused. A candidate is accepted only if DeepEquals confirms it, including its
      // add-ons.
      if(existing!=null) foreach(var id in existing.OrderBy(x=>x.Id))
      {
      var item=(IfcSensorType)target.GetObject(id);
      if(DeepEquals(thisAddOns,item,targetAddOns,callAsAddOn:false))
      {
      map.Add(this.IfcId, id);
      return;
      }
      }
      }
      var newItem = new IfcSensorType(target, new IfcId(target.MaxIfcId()+1), globalId, ownerHistorySpawn, nameSpawn, descriptionSpawn, applicableOccurrenceSpawn, hasPropertySetsSpawn, representationMapsSpawn, tagSpawn, elementTypeSpawn, PredefinedType,contentHash);
      // Needed because the private constructor does not register the item.
      newItem.AddToDatabase();
      // The mapping is recorded before add-ons are spawned, so add-ons that refer back to this
      // record find its new id in map.
      map.Add(this.IfcId, newItem.IfcId);
      // Add-ons attached to this id in the source are spawned onto the new item, and ids whose
      // object is missing from the source database are skipped.
      if(thisAddOns.TryGetValue(this.IfcId, out var addOnids))if(addOnids!=null)foreach(IfcBase addOn in addOnids.Select(id=>Database.GetObject(id)).Where(x=>x!=null))addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns ,newItem.IfcId);
      }
}
/// <summary>
/// Left empty, matching AddOnTo returning nothing: this record never attaches to another record as
/// an add-on.
/// </summary>
public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
{
}
/// <summary>
/// Adds the identity fields, GlobalId and OwnerHistory, to the content comparison. Objects of any
/// other type compare unequal.
/// </summary>
public override bool SameData(IIfcBase item)
{
if(item==null) return false;
      var ifcItem=item as IfcSensorType;
      if(ifcItem==null) return false;
if(GlobalId!= ifcItem.GlobalId) return false;
if(OwnerHistory!= ifcItem.OwnerHistory) return false;
return SameContent(ifcItem);
}
/// <summary>
/// Compares the same attributes that ComputeContentHash covers. HasPropertySets uses the set
/// comparison, matching AddExpressSet in the hash, while RepresentationMaps uses plain
/// ContentEquals, matching the plain Add.
/// </summary>
public override bool SameContent(IIfcBase item)
{
if(item==null) return false;
      var ifcItem=item as IfcSensorType;
      if(ifcItem==null) return false;
if(Name!= ifcItem.Name) return false;
if(Description!= ifcItem.Description) return false;
if(ApplicableOccurrence!= ifcItem.ApplicableOccurrence) return false;
if(!HasPropertySets.ContentEqualsExpressSet(ifcItem.HasPropertySets)) return false;
if(!RepresentationMaps.ContentEquals(ifcItem.RepresentationMaps)) return false;
if(Tag!= ifcItem.Tag) return false;
if(ElementType!= ifcItem.ElementType) return false;
if(PredefinedType!= ifcItem.PredefinedType) return false;
return true;
}
/// <summary>
/// GlobalId and OwnerHistory are excluded, so two records that differ only in those get the same
/// hash. That is what lets SpawnDeepCopyTo find equal content under a different GUID.
/// </summary>
static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSensorTypeEnum> predefinedType_10)
{
var crc=new Obtevia.Crc32();
crc.Add(name_3);
crc.Add(description_4);
crc.Add(applicableOccurrence_5);
crc.AddExpressSet(hasPropertySets_6);
crc.Add(representationMaps_7);
crc.Add(tag_8);
crc.Add(elementType_9);
// The entry state is hashed first, and the enum value is added only when a value is present. A
// null entry with a leftover NULL value therefore hashes by its state alone.
crc.Add((byte)predefinedType_10.Data);
if(predefinedType_10.Data==DataEntry.Value)crc.Add((byte)predefinedType_10.Value);
return crc.Inverse;
}
/// <summary>
/// Returns nothing: this record is never an add-on of another record.
/// </summary>
public override IEnumerable<IfcId> AddOnTo()
{
return Enumerable.Empty<IfcId>();
}
/// <summary>
/// Unlike the content hash, this follows references through the database, so the result depends on
/// the referenced objects and not on their ids. The add-ons attached to this id are hashed in as
/// well.
/// </summary>
public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
{
var crc=new Obtevia.Crc32();
crc.AddDeepHash(Database, Name,addOns);
crc.AddDeepHash(Database, Description,addOns);
crc.AddDeepHash(Database, ApplicableOccurrence,addOns);
crc.AddDeepHashExpressSet(Database, HasPropertySets,addOns);
crc.AddDeepHash(Database, RepresentationMaps,addOns);
crc.AddDeepHash(Database, Tag,addOns);
crc.AddDeepHash(Database, ElementType,addOns);
crc.Add((byte)PredefinedType.Data);
if(PredefinedType.Data==DataEntry.Value)crc.Add((byte)PredefinedType.Value);
// With no add-on dictionary, or no entry for this id, null is passed on as the add-on list.
List<IfcId> typeOfAddOn=addOns==null?null:addOns.TryGetValue(IfcId,out var temp)?temp:null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, typeOfAddOn,addOns,true));
return crc.Inverse;
}
/// <summary>
/// Compares attribute by attribute across the two objects' own databases, in the same order as
/// DeepHash, and returns at the first difference. The add-on lists of both objects, looked up by
/// their own ids, are then compared as sets.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns,bool callAsAddOn)
{
      if(item==null) return false;
var itemIfc=item as IfcSensorType;
      if(itemIfc==null) return false;
if(!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns,itemIfc.Database,itemIfc.Name,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns,itemIfc.Database,itemIfc.Description,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEquals(Database,ApplicableOccurrence,thisAddOns,itemIfc.Database,itemIfc.ApplicableOccurrence,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEqualsExpressSet(Database,HasPropertySets,thisAddOns,itemIfc.Database, itemIfc.HasPropertySets,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEquals(Database,RepresentationMaps,thisAddOns,itemIfc.Database,itemIfc.RepresentationMaps,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns,itemIfc.Database,itemIfc.Tag,itemAddOns)) return false;
if(!ImportDeepComparison.DeepEquals(Database,ElementType,thisAddOns,itemIfc.Database,itemIfc.ElementType,itemAddOns)) return false;
if(PredefinedType!= itemIfc.PredefinedType) return false;
List<IfcId> typeOfAddOn=thisAddOns==null?null:thisAddOns.TryGetValue(IfcId,out var t1)?t1:null;
List<IfcId> itemOfAddOn=itemAddOns==null?null:itemAddOns.TryGetValue(itemIfc.IfcId,out var t2)?t2:null;
return SharedDeepComparison.DeepEqualsExpressSet(Database,typeOfAddOn,thisAddOns,itemIfc.Database,itemOfAddOn,itemAddOns,true);
}
}}
