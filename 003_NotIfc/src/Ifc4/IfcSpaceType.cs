/*
 * Represents an IFC4 space type held in an IfcDatabase: it adds a predefined-type enum and a
 * long-name reference to the inherited type attributes. Objects are made in one of four ways.
 * Spawn creates a new object with a fresh id. TrySpaceTypeFromIfcString parses a list of attribute
 * strings. AddCopyTo and SpawnDeepCopyTo bring an object into another database. ComputeContentHash
 * and DeepHash feed the same content attributes into a CRC32 that SameContent and DeepEquals
 * compare; GlobalId and OwnerHistory are left out. SpawnDeepCopyTo uses that hash to look for an
 * equal object in the target before it creates one. ToString writes the attributes in the order
 * the parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;
namespace NotIfc.Ifc4{
public sealed class IfcSpaceType:IfcSpatialStructureElementType{
public sealed override IfcClassId ClassId(){return IfcClassId.IfcSpaceType;}
/// <summary>
/// Holds a data state together with an enum value; it holds no reference, so it is never remapped
/// during copies.
/// </summary>
public readonly Entry<IfcSpaceTypeEnum> PredefinedType;
/// <summary>
/// Holds a reference id; ReferencedIfcIds reports it only when the state is Value and the id is not
/// null.
/// </summary>
public readonly Entry<IfcId> LongName;
/// <summary>
/// Computes the content hash from every attribute except the guid and owner history, chains to the
/// private constructor, and then registers the object in the database.
/// </summary>
public IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
:this(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,longName_11,
ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11)){
// This runs after the chained constructor has set PredefinedType and LongName, so the database
// receives a fully built object.
AddToDatabase();}
/// <summary>
/// Does not register the object. SpawnDeepCopyTo uses it with a null database to build a lookup
/// probe, and with the target database before calling AddToDatabase itself.
/// </summary>
IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11, uint contentHash)
:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
{PredefinedType=predefinedType_10;LongName=longName_11;}
/// <summary>
/// Fails if the guid is already in db. The new id is one above the current maximum: with MaxIfcId()
/// at 41, the object gets id 42.
/// </summary>
public static IfcSpaceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11){
if (db.GetIfcIdForGuid(globalId_1).HasValue)
throw new Exception("IfcSpaceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
return new IfcSpaceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11);}
/// <summary>
/// The guid arrives separately as globalId_1, and the attributes are read from data[1] to data[10].
/// A failed parse logs an error, sets result to false and substitutes a Null entry. An object is
/// therefore always built and added to the database, even when result is false.
/// </summary>
public static (bool, IfcBase) TrySpaceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data){
var result = true;
// Missing trailing items are parsed as "$". For example, a list of 6 items makes data[6] to
// data[10] all read "$".
var itemstring = (1<data.Count)? data[1]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> ownerHistory_2)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (2<data.Count)? data[2]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> name_3)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (3<data.Count)? data[3]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> description_4)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (4<data.Count)? data[4]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> applicableOccurrence_5)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (5<data.Count)? data[5]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemstring);
// A failed collection parse falls back to an empty id collection, not to null.
hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
itemstring = (6<data.Count)? data[6]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemstring);
representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
itemstring = (7<data.Count)? data[7]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> tag_8)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
tag_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (8<data.Count)? data[8]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> elementType_9)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
elementType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
itemstring = (9<data.Count)? data[9]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcSpaceTypeEnum> predefinedType_10)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<Ifc4.IfcSpaceTypeEnum> from " + itemstring);
predefinedType_10 = new Entry<IfcSpaceTypeEnum>( DataEntry.Null, IfcSpaceTypeEnum.NULL);}
itemstring = (10<data.Count)? data[10]: "$";
if (!ImportIO.TryFromIfcString(itemstring, out Entry<IfcId> longName_11)){result = false;
        Messages.Handle(Messages.Type.Error, "IfcSpaceType " + ImportIO.ToIfcString(id)  + " : Cannot parse Entry<IfcId> from " + itemstring);
longName_11 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);}
// This uses the public constructor, so the object joins the database whatever result holds.
return (result, new IfcSpaceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11));}
/// <summary>
/// Select-typed references go through SelectToIfcString with the Database, while the guid, owner
/// history, collections and enum go through ToIfcString. The order matches the parser's indices 1
/// to 10.
/// </summary>
public override string ToString(){return ImportIO.ToIfcString(this.IfcId)+ "= IFCSPACETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.SelectToIfcString(LongName, Database) + ");";}
/// <summary>
/// Adds LongName to the base references; PredefinedType is an enum and adds nothing.
/// </summary>
public override IEnumerable<IfcId> ReferencedIfcIds(){
foreach (var item in base.ReferencedIfcIds()){yield return item;}
if (LongName.Data == DataEntry.Value) { var x = LongName.Value; if (!x.IsNull){yield return LongName.Value;}}
}

/// <summary>
/// Maps this object's own id and each of its references through map, and keeps GlobalId and
/// PredefinedType unchanged. The public constructor adds the result to other.
/// </summary>
public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
var ifcIdCopy = IfcId.IfcIdCopy(map); 
var ownerHistory2IfcIdCopy = OwnerHistory.IfcIdCopy(map);
var name3IfcIdCopy = Name.IfcIdCopy(map);
var description4IfcIdCopy = Description.IfcIdCopy(map);
var applicableOccurrence5IfcIdCopy = ApplicableOccurrence.IfcIdCopy(map);
var hasPropertySets6IfcIdCopy = HasPropertySets.IfcIdCopy(map);
var representationMaps7IfcIdCopy = RepresentationMaps.IfcIdCopy(map);
var tag8IfcIdCopy = Tag.IfcIdCopy(map);
var elementType9IfcIdCopy = ElementType.IfcIdCopy(map);
var longName11IfcIdCopy = LongName.IfcIdCopy(map);
new IfcSpaceType(other, ifcIdCopy, GlobalId, ownerHistory2IfcIdCopy, name3IfcIdCopy, description4IfcIdCopy, applicableOccurrence5IfcIdCopy, hasPropertySets6IfcIdCopy, representationMaps7IfcIdCopy, tag8IfcIdCopy,elementType9IfcIdCopy,  PredefinedType, longName11IfcIdCopy);}
/// <summary>
/// Does nothing if this id is already mapped. Otherwise it spawns each referenced object into the
/// target first, so that every reference has a target id. It then reuses a deep-equal existing
/// object or creates a new one, and in both cases records the pairing in map.
/// </summary>
public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns){
if (!map.ContainsKey(IfcId)){
var ownerHistory2IfcIdSpawn = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var name3IfcIdSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var description4IfcIdSpawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var applicableOccurrence5IfcIdSpawn = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var hasPropertySets6IfcIdSpawn = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var representationMaps7IfcIdSpawn = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var tag8IfcIdSpawn = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var elementType9IfcIdSpawn = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
var longName11IfcIdSpawn = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
// If the guid already exists in the target, the copy gets a new guid from target.SpawnGuid.
var equalGuidIfcId = target.GetIfcIdForGuid(GlobalId);
var globalId1Spawn = equalGuidIfcId.HasValue ? target.SpawnGuid() : GlobalId;
// The hash is built from the target-side references, so it can match hashes of objects already in
// the target.
var contentHash = ComputeContentHash(name3IfcIdSpawn, description4IfcIdSpawn, applicableOccurrence5IfcIdSpawn, hasPropertySets6IfcIdSpawn, representationMaps7IfcIdSpawn, tag8IfcIdSpawn,elementType9IfcIdSpawn,  PredefinedType, longName11IfcIdSpawn);
// The probe has a null database and a Null id; it only carries attributes and the hash for the
// ExistingIfcId lookup.
var anExisting = target.ExistingIfcId(new IfcSpaceType(null, IfcId.Null, globalId1Spawn, ownerHistory2IfcIdSpawn, name3IfcIdSpawn, description4IfcIdSpawn, applicableOccurrence5IfcIdSpawn, hasPropertySets6IfcIdSpawn, representationMaps7IfcIdSpawn, tag8IfcIdSpawn,elementType9IfcIdSpawn,  PredefinedType, longName11IfcIdSpawn, contentHash));
IfcSpaceType spawn;
// Candidates are checked in ascending id order, so the lowest-id deep-equal match wins. A match is
// mapped, and no new object or add-ons are created.
if (anExisting != null){foreach (var item in anExisting.OrderBy(x => x.Id)){
var existing = (IfcSpaceType) target.GetObject(item);
// The false argument is passed as callAsAddOn.
if (DeepEquals(thisAddOns,existing, targetAddOns, false)) {map.Add(IfcId, item); return;}}}
// The new id is one above the target's current maximum id.
spawn = new IfcSpaceType(target, new IfcId(target.MaxIfcId()+1), globalId1Spawn, ownerHistory2IfcIdSpawn, name3IfcIdSpawn, description4IfcIdSpawn, applicableOccurrence5IfcIdSpawn, hasPropertySets6IfcIdSpawn, representationMaps7IfcIdSpawn, tag8IfcIdSpawn, elementType9IfcIdSpawn, PredefinedType, longName11IfcIdSpawn, contentHash);
spawn.AddToDatabase();
// The mapping is recorded before add-ons are spawned, so add-ons that point back to this object
// resolve to spawn.
map.Add(IfcId, spawn.IfcId);
// thisAddOns lists the objects attached to this id. A missing or null list, or ids with no object
// in Database, are skipped.
if (thisAddOns.TryGetValue(IfcId, out List<IfcId> dependendent) && dependendent != null){
foreach (var item in dependendent.Select(id => Database.GetObject(id)).Where(x => x != null))
{item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);}}}
}
/// <summary>
/// Empty body: calling it does nothing, and AddOnTo reports no hosts for this type.
/// </summary>
public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
{
}
/// <summary>
/// Checks identity attributes (guid and owner history) and then delegates to SameContent.
/// </summary>
public override bool SameData(IIfcBase item)
{
if (item == null) return false;
if (!(item is IfcSpaceType x)) return false;
if (GlobalId != x.GlobalId) return false;
if (OwnerHistory != x.OwnerHistory) return false;
return SameContent(x);
}
/// <summary>
/// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses ContentEquals. This
/// matches AddExpressSet and Add in ComputeContentHash, so equal content gives an equal hash.
/// </summary>
public override bool SameContent(IIfcBase item)
{
if (item == null) return false;
if (!(item is IfcSpaceType x)) return false;
if(Name != x.Name) return false;
if(Description != x.Description) return false;
if(ApplicableOccurrence != x.ApplicableOccurrence) return false;
if (!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)) return false;
if (!RepresentationMaps.ContentEquals(x.RepresentationMaps)) return false;
if(Tag != x.Tag) return false;
if(ElementType != x.ElementType) return false;
if(PredefinedType != x.PredefinedType) return false;
if(LongName != x.LongName) return false;
return true;}
        /// <summary>
        /// Attributes are fed in declaration order. GlobalId and OwnerHistory are excluded, so
        /// objects that differ only in those have the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The state byte is always added, and the value byte only when the state is Value. So
            // a Null entry and a Value entry never feed the same bytes.
            crc.Add((byte) predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)crc.Add((byte) predefinedType_10.Value);
            ImportIO.Add(crc, longName_11);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

/// <summary>
/// Works like ComputeContentHash, except that references are hashed through the objects they point
/// to in Database. It also folds in a hash of this object's add-on list.
/// </summary>
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { 
 var hash = new Obtevia.Crc32();
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, RepresentationMaps, addOns);
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Tag, addOns);
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ElementType, addOns);
hash.Add((byte) PredefinedType.Data);
if (PredefinedType.Data == DataEntry.Value) {
hash.Add((byte) PredefinedType.Value);
}
ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, LongName, addOns);
// This is null when addOns is null or has no entry for this id.
List<IfcId> Assignments_4 = (addOns == null || !addOns.TryGetValue(IfcId, out var ipart))?null: ipart;
hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, Assignments_4, addOns, true));
return hash.Inverse;}


/// <summary>
/// Compares attribute by attribute and returns false at the first mismatch. Each side's references
/// are resolved in its own database. PredefinedType is compared directly because it holds no
/// reference.
/// </summary>
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
if (item == null) return false;
if (!(item is IfcSpaceType x)) return false;
{var a = Name; var b = x.Name; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = Description; var b = x.Description; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = ApplicableOccurrence; var b = x.ApplicableOccurrence; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = HasPropertySets; var b = x.HasPropertySets; 
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, x.Database, b, itemAddOns)) return false;}
{var a = RepresentationMaps; var b = x.RepresentationMaps; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = Tag; var b = x.Tag; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = ElementType; var b = x.ElementType; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
{var a = PredefinedType; var b = x.PredefinedType; 
if (a != b) return false;}
{var a = LongName; var b = x.LongName; 
if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, a, thisAddOns, (IfcDataStorage)x.Database, b, itemAddOns)) return false;}
// Each side's add-on list is looked up in its own dictionary under its own id, then the two lists
// are compared as sets.
List<IfcId> Assignments_4 = (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out var ipart))?null: ipart;
            List<IfcId> Assignments_4b = (itemAddOns == null || !itemAddOns.TryGetValue(x.IfcId, out var ipartitem))?null: ipartitem;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, Assignments_4, thisAddOns, x.Database, Assignments_4b, itemAddOns, true);}
}}
