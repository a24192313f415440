/*
 * Holds one relationship record that joins a relating element and a related element, and adds two
 * integer priority lists and two connection-type enums to the attributes the base class keeps.
 * Records come into being in four ways: through Spawn with a fresh id, through parsing attribute
 * strings, through AddCopyTo, and through SpawnDeepCopyTo. SpawnDeepCopyTo also reuses a matching
 * record in the target when one exists. RespawnRelationship rebuilds or removes the record when
 * objects it refers to are deprecated. SameData and SameContent compare attribute values directly,
 * while DeepHash and DeepEquals follow references into the database and include registered
 * add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4 {
 /// <summary>
 /// The first nine attributes, ending with RelatedElement, are handed to IfcRelConnectsElements;
 /// this class stores only attributes 8 to 11.
 /// </summary>
 public sealed class IfcRelConnectsPathElements : IfcRelConnectsElements {
  /// <summary>
  /// Each Entry pairs a DataEntry state with a value, and the code reads Value only after checking
  /// that Data is DataEntry.Value.
  /// </summary>
  public readonly Entry<ReadOnlyCollection<int>> RelatingPriorities;
  public readonly Entry<ReadOnlyCollection<int>> RelatedPriorities;
  /// <summary>
  /// Related comes before Relating here, as attribute 10 before 11; the constructors, the parser
  /// and ToString all keep this order.
  /// </summary>
  public readonly Entry<IfcConnectionTypeEnum> RelatedConnectionType;
  public readonly Entry<IfcConnectionTypeEnum> RelatingConnectionType;
  public override IfcClassId ClassId() { return IfcClassId.IfcRelConnectsPathElements; }
  /// <summary>
  /// Computes the content hash from every attribute except globalId and ownerHistory, then
  /// registers the object. Spawn, the parser, AddCopyTo and RespawnRelationship all build through
  /// this constructor.
  /// </summary>
  public IfcRelConnectsPathElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11) 
 : this(database, id, globalId_1, ownerHistory_2 , name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11, ComputeContentHash(name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11)) { 
  // Runs only after the private constructor has set every field, so the registered object is
  // complete.
  AddToDatabase();
 }
 
 /// <summary>
 /// Takes a precomputed hash and does not register. This lets SpawnDeepCopyTo build a probe with a
 /// null database and add the real copy itself.
 /// </summary>
 private IfcRelConnectsPathElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11, uint contentHash)
 : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, contentHash)
  {
  RelatingPriorities=relatingPriorities_8;
  RelatedPriorities=relatedPriorities_9;
  RelatedConnectionType=relatedConnectionType_10;
  RelatingConnectionType=relatingConnectionType_11;
 }
 
 /// <summary>
 /// Creates a new record in db with the next free id. For example, if MaxIfcId returns 41, the new
 /// record gets id 42.
 /// </summary>
 public static IfcRelConnectsPathElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11) 
 {
  // A guid may appear only once per database, so a second Spawn with the same guid throws before
  // any id is taken.
  if(db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRelConnectsPathElements.Spawn : database already contains guid " + globalId_1.IfcGuid); }
  return new IfcRelConnectsPathElements(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2 , name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11);
 }
 
 
 /// <summary>
 /// Index 0 of data is the global id, already parsed into globalId_1, so attribute parsing starts
 /// at index 1. An attribute that fails to parse logs an error, clears success and is replaced by a
 /// null entry, so the record is still built. For example, with only eight strings in data, indices
 /// 8, 9 and 10 read as "$".
 /// </summary>
 public static (bool,IfcBase) TryRelConnectsPathElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) 
 {

  bool success = true;
  
  // "$" is the STEP file notation for an unset attribute, so a missing trailing string is treated
  // as unset.
  string s = 1 < data.Count ? data[1] : "$";
  Entry<IfcId> ownerHistory_2; if(!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 2 < data.Count ? data[2] : "$";
  Entry<IfcId> name_3; if(!ImportIO.TryFromIfcString(s, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 3 < data.Count ? data[3] : "$";
  Entry<IfcId> description_4; if(!ImportIO.TryFromIfcString(s, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 4 < data.Count ? data[4] : "$";
  Entry<IfcId> connectionGeometry_5; if(!ImportIO.TryFromIfcString(s, out connectionGeometry_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 5 < data.Count ? data[5] : "$";
  Entry<IfcId> relatingElement_6; if(!ImportIO.TryFromIfcString(s, out relatingElement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); relatingElement_6 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 6 < data.Count ? data[6] : "$";
  Entry<IfcId> relatedElement_7; if(!ImportIO.TryFromIfcString(s, out relatedElement_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); relatedElement_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null); }
  s = 7 < data.Count ? data[7] : "$";
  // A failed list falls back to a null entry that holds the shared empty Int32 collection, so
  // Value is never a null reference.
  Entry<ReadOnlyCollection<int>> relatingPriorities_8; if(!ImportIO.TryFromIfcString(s, out relatingPriorities_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s); relatingPriorities_8 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
  s = 8 < data.Count ? data[8] : "$";
  Entry<ReadOnlyCollection<int>> relatedPriorities_9; if(!ImportIO.TryFromIfcString(s, out relatedPriorities_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s); relatedPriorities_9 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
  s = 9 < data.Count ? data[9] : "$";
  // A failed enum falls back to a null entry that holds IfcConnectionTypeEnum.NULL.
  Entry<IfcConnectionTypeEnum> relatedConnectionType_10; if(!ImportIO.TryFromIfcString(s, out relatedConnectionType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConnectionTypeEnum> from " + s); relatedConnectionType_10 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null,IfcConnectionTypeEnum.NULL); }
  s = 10 < data.Count ? data[10] : "$";
  Entry<IfcConnectionTypeEnum> relatingConnectionType_11; if(!ImportIO.TryFromIfcString(s, out relatingConnectionType_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelConnectsPathElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConnectionTypeEnum> from " + s); relatingConnectionType_11 = new Entry<IfcConnectionTypeEnum>(DataEntry.Null,IfcConnectionTypeEnum.NULL); }
  // The object is built and registered through the public constructor even when success is false.
  // The caller receives the flag next to the object.
  return (success, new IfcRelConnectsPathElements(database, id, globalId_1, ownerHistory_2 , name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, relatingPriorities_8, relatedPriorities_9, relatedConnectionType_10, relatingConnectionType_11));
 }
 
 
 /// <summary>
 /// Writes the attributes in the same order the parser reads them. Name and Description go through
 /// SelectToIfcString with the database, and the other attributes are written directly.
 /// </summary>
 public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELCONNECTSPATHELEMENTS(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(ConnectionGeometry) + "," + ImportIO.ToIfcString(RelatingElement) + "," + ImportIO.ToIfcString(RelatedElement) + "," + ImportIO.ToIfcString(RelatingPriorities) + "," + ImportIO.ToIfcString(RelatedPriorities) + "," + ImportIO.ToIfcString(RelatedConnectionType) + "," + ImportIO.ToIfcString(RelatingConnectionType) + ");"; }
 
 
 /// <summary>
 /// Returns RelatingElement.Value without checking its Data state.
 /// </summary>
 public override IfcId GetRelatingObjectId() {  
  return RelatingElement.Value;  }

 /// <summary>
 /// Yields at most one id: only when RelatedElement holds a value that is not the null id, and
 /// nothing otherwise.
 /// </summary>
 public override IEnumerable<IfcId> GetRelatedObjectIds() {  
  if(RelatedElement.Data == DataEntry.Value)
  {
  IfcId id = RelatedElement.Value;
  {
   if(!id.IsNull)  yield return RelatedElement.Value;
  }
  }
 }

 /// <summary>
 /// The priority lists and enums hold no ids, so the references are exactly those of the base
 /// class.
 /// </summary>
 public override IEnumerable<IfcId> ReferencedIfcIds() {
  return base.ReferencedIfcIds();
 }
 
  /// <summary>
  /// Maps this record's id and each id attribute through map into other. GlobalId, the priority
  /// lists and the enums are passed as they are. The public constructor registers the result in
  /// other.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
  IfcId copyId = SharedExtensions.IfcIdCopy(IfcId,map);
  Entry<IfcId> copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory,map);
  Entry<IfcId> copyName = ImportExtensions.IfcIdCopy(Name,map);
  Entry<IfcId> copyDescription = ImportExtensions.IfcIdCopy(Description,map);
  Entry<IfcId> copyConnectionGeometry = ImportExtensions.IfcIdCopy(ConnectionGeometry,map);
  Entry<IfcId> copyRelatingElement = ImportExtensions.IfcIdCopy(RelatingElement,map);
  Entry<IfcId> copyRelatedElement = ImportExtensions.IfcIdCopy(RelatedElement,map);
    new IfcRelConnectsPathElements(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyConnectionGeometry, copyRelatingElement, copyRelatedElement,  RelatingPriorities,  RelatedPriorities,  RelatedConnectionType,  RelatingConnectionType);
 }
 
 /// <summary>
 /// map doubles as a visited set, so a record that has already been copied is skipped. Referenced
 /// objects are spawned into target first so their new ids are known. A probe record is then
 /// checked against existing target records, and the first one proven deep-equal is reused;
 /// otherwise a new record is added and its add-ons follow.
 /// </summary>
 public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns) {
  if(!map.ContainsKey(IfcId)) {
   Entry<IfcId> ownerHistory_2_copy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target,  targetAddOns, map);
   Entry<IfcId> name_3_copy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target,  targetAddOns, map);
   Entry<IfcId> description_4_copy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target,  targetAddOns, map);
   Entry<IfcId> connectionGeometry_5_copy = ImportExtensions.IfcIdSpawn(ConnectionGeometry, Database, thisAddOns, target,  targetAddOns, map);
   Entry<IfcId> relatingElement_6_copy = ImportExtensions.IfcIdSpawn(RelatingElement, Database, thisAddOns, target,  targetAddOns, map);
   Entry<IfcId> relatedElement_7_copy = ImportExtensions.IfcIdSpawn(RelatedElement, Database, thisAddOns, target,  targetAddOns, map);
   // Keeps the source guid when target does not yet use it, and otherwise asks target for a new
   // one.
   QGuid copyGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
   uint contentHash = ComputeContentHash(name_3_copy, description_4_copy, connectionGeometry_5_copy, relatingElement_6_copy, relatedElement_7_copy, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType );
   // The probe has a null database and the null id but carries the hash of the remapped
   // references, so only its content takes part in the lookup.
   var existingMatches = target.ExistingIfcId(new IfcRelConnectsPathElements(null, IfcId.Null, copyGuid, ownerHistory_2_copy , name_3_copy, description_4_copy, connectionGeometry_5_copy, relatingElement_6_copy, relatedElement_7_copy, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType, contentHash));
   if (existingMatches != null) {
    foreach (var existingMatch in existingMatches.OrderBy(x => x.Id)) { // use id for deterministic finding in relations
     var em = (IfcRelConnectsPathElements)target.GetObject(existingMatch);
     // Compares this source record against the candidate, using the add-on lists of each side.
     bool proven = DeepEquals(thisAddOns, em, targetAddOns, false); // Checking equality here is important up front, so any addons will know their relation to us and can compare that
     // Recording the match before returning makes later references to this id resolve to the
     // existing target record.
     if (proven) { map.Add(IfcId,existingMatch); return; }
    }
   }
   // The new id is one above target's current maximum. This constructor does not register, so
   // AddToDatabase is called explicitly on the next line.
   var item = new IfcRelConnectsPathElements(target, new IfcId(target.MaxIfcId()+1), copyGuid, ownerHistory_2_copy, name_3_copy, description_4_copy, connectionGeometry_5_copy, relatingElement_6_copy, relatedElement_7_copy, RelatingPriorities, RelatedPriorities, RelatedConnectionType, RelatingConnectionType, contentHash);
   item.AddToDatabase();
   // The mapping is added before the add-ons are spawned, so add-ons that hook back to this id
   // find the copy.
   map.Add(IfcId, item.IfcId);
   // Add-on ids that no longer resolve in the source database are dropped by the null filter.
   List<IfcId> addOnIds; if(thisAddOns.TryGetValue(IfcId, out addOnIds) == true && addOnIds != null) {
   foreach (IfcBase addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null) ) { 
    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId); 
    }}
  }
 }
 
 /// <summary>
 /// Does nothing for this type, which matches AddOnTo returning no hosts.
 /// </summary>
 public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId) {
 
 }
 
 /// <summary>
 /// Returns null when nothing changed, IfcId.Null when the record removed itself, or the id of a
 /// rebuilt record. ConnectionGeometry is optional and is cleared, while the two elements are
 /// mandatory.
 /// </summary>
 public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
  bool changed = false;
  
  Entry<IfcId> respawnConnectionGeometry_5 = ConnectionGeometry;
  // Only a deprecated geometry reference counts as a change; an unset or null geometry is left
  // alone.
  if(ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value)) {
   changed = true;
   // Keeps the Data state but points to the null id.
   respawnConnectionGeometry_5 = new Entry<IfcId>(ConnectionGeometry.Data, IfcId.Null);
  }
  
  // These mandatory checks run after the geometry check, so removal wins over a rebuild even when
  // the geometry also changed.
  if( RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value)) { // Mandatory input removed from ifc - self destruct
   Database.RemoveObject(IfcId);
   return IfcId.Null;
  }
  if( RelatedElement.Data != DataEntry.Value || RelatedElement.Value.IsNull || deprecations.Contains(RelatedElement.Value)) { // Mandatory input removed from ifc - self destruct
   Database.RemoveObject(IfcId);
   return IfcId.Null;
  }
  
  // Null tells the caller that the record stays as it is under its current id.
  if(changed == false) { return null; }
  
  // The old record is removed before the replacement is built. The replacement keeps GlobalId and
  // every other attribute, changes only ConnectionGeometry, and takes MaxIfcId+1 as its id.
  Database.RemoveObject(IfcId);
  return (new IfcRelConnectsPathElements(Database,new IfcId(Database.MaxIfcId()+1), GlobalId,  OwnerHistory,  Name,  Description, respawnConnectionGeometry_5,  RelatingElement,  RelatedElement,  RelatingPriorities,  RelatedPriorities,  RelatedConnectionType,  RelatingConnectionType)).IfcId;
 }
 
 /// <summary>
 /// Requires GlobalId and OwnerHistory to match as well as everything SameContent checks.
 /// </summary>
 public override bool SameData (IIfcBase item)  { 
  if(item != null && item is IfcRelConnectsPathElements) 
  { 
   IfcRelConnectsPathElements x = (IfcRelConnectsPathElements)item; 
   if(GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory) { 
   return SameContent(x); 
   }
  }
  return false;
 }
 
 /// <summary>
 /// Entry attributes are compared with ==, while the priority lists go through ContentEquals so
 /// that their elements are compared.
 /// </summary>
 public override bool SameContent (IIfcBase item) { 
  if(item != null && item is IfcRelConnectsPathElements) 
  { 
   IfcRelConnectsPathElements x = (IfcRelConnectsPathElements)item; 
   if(
   Name == x.Name &&   Description == x.Description &&   ConnectionGeometry == x.ConnectionGeometry &&   RelatingElement == x.RelatingElement &&   RelatedElement == x.RelatedElement &&   ImportExtensions.ContentEquals(RelatingPriorities, x.RelatingPriorities) &&   ImportExtensions.ContentEquals(RelatedPriorities, x.RelatedPriorities) &&   RelatedConnectionType == x.RelatedConnectionType &&   RelatingConnectionType == x.RelatingConnectionType
   ) { return true; }
  }
  return false;
 }
 
 
 /// <summary>
 /// Hashes the same attributes SameContent compares, in attribute order, so GlobalId and
 /// OwnerHistory never affect it. The enum value byte is added only when Data is Value, so two
 /// unset entries hash alike whatever Value they hold.
 /// </summary>
 private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<int>> relatingPriorities_8, Entry<ReadOnlyCollection<int>> relatedPriorities_9, Entry<IfcConnectionTypeEnum> relatedConnectionType_10, Entry<IfcConnectionTypeEnum> relatingConnectionType_11 ) {
  Crc32 crc = new Crc32();
  ImportIO.Add(crc, name_3);
  ImportIO.Add(crc, description_4);
  ImportIO.Add(crc, connectionGeometry_5);
  ImportIO.Add(crc, relatingElement_6);
  ImportIO.Add(crc, relatedElement_7);
  ImportExtensions.Add(crc, relatingPriorities_8);
  ImportExtensions.Add(crc, relatedPriorities_9);
  crc.Add((byte)relatedConnectionType_10.Data);
  if(relatedConnectionType_10.Data == DataEntry.Value) { crc.Add((byte)relatedConnectionType_10.Value); }
  crc.Add((byte)relatingConnectionType_11.Data);
  if(relatingConnectionType_11.Data == DataEntry.Value) { crc.Add((byte)relatingConnectionType_11.Value); }
  return crc.Inverse;
 }
 
 /// <summary>
 /// This relationship is never an add-on of another object, so the sequence is empty.
 /// </summary>
 public override IEnumerable<IfcId> AddOnTo() {
  return Enumerable.Empty<IfcId>();
 }
 
 /// <summary>
 /// Unlike ComputeContentHash, reference attributes are hashed through the objects they point to,
 /// so equal content under different ids gives the same hash. OwnerHistory is left out, and the
 /// add-on set is hashed last.
 /// </summary>
 public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
  Crc32 crc = new Crc32();
  ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
  ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
  ImportDeepComparison.AddDeepHash(crc, Database, ConnectionGeometry, addOns);
  ImportDeepComparison.AddDeepHash(crc, Database, RelatingElement, addOns);
  ImportDeepComparison.AddDeepHash(crc, Database, RelatedElement, addOns);
  ImportExtensions.Add(crc, RelatingPriorities);
  ImportExtensions.Add(crc, RelatedPriorities);
  crc.Add((byte)RelatedConnectionType.Data);
  if(RelatedConnectionType.Data == DataEntry.Value)
  { 
   crc.Add((byte)RelatedConnectionType.Value);
  }
  crc.Add((byte)RelatingConnectionType.Data);
  if(RelatingConnectionType.Data == DataEntry.Value)
  { 
   crc.Add((byte)RelatingConnectionType.Value);
  }
  // A null addOns dictionary or a missing entry passes a null list on to the set hash.
  List<IfcId> _list; var l = (addOns != null && addOns.TryGetValue(IfcId, out _list)) ? _list : null;
  crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));
  return crc.Inverse;
 }
 
 /// <summary>
 /// Checks attributes in the same order as DeepHash and returns false at the first difference. The
 /// records may live in different databases, and each side is resolved in its own database with its
 /// own add-on dictionary.
 /// </summary>
 public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
  if(item == null || !(item is IfcRelConnectsPathElements)) { return false; }
  IfcRelConnectsPathElements i = (IfcRelConnectsPathElements)item;
  if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
  if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
  if(!ImportDeepComparison.DeepEquals(Database, ConnectionGeometry, thisAddOns, i.Database, i.ConnectionGeometry, itemAddOns)) { return false; }
  if(!ImportDeepComparison.DeepEquals(Database, RelatingElement, thisAddOns, i.Database, i.RelatingElement, itemAddOns)) { return false; }
  if(!ImportDeepComparison.DeepEquals(Database, RelatedElement, thisAddOns, i.Database, i.RelatedElement, itemAddOns)) { return false; }
  if(!ImportExtensions.ContentEquals(RelatingPriorities, i.RelatingPriorities))
  {
   return false;
  }
  if(!ImportExtensions.ContentEquals(RelatedPriorities, i.RelatedPriorities))
  {
   return false;
  }
  if(RelatedConnectionType != i.RelatedConnectionType)
  {
   return false;
  }
  if(RelatingConnectionType != i.RelatingConnectionType)
  {
   return false;
  }
  // Each side looks up add-ons under its own id, because the two records can carry different ids.
  List<IfcId> _list1; var l1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out _list1)) ? _list1 : null;
  List<IfcId> _list2; var l2 = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out _list2)) ? _list2 : null;
  // The add-on lists are compared as sets, so their order does not matter to the result.
  return SharedDeepComparison.DeepEqualsExpressSet(Database, l1, thisAddOns, i.Database, l2, itemAddOns, true);
 }
 }
}
