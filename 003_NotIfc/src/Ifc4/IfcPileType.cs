/*
 * Holds one pile type record in an IfcDatabase: the inherited building-element-type attributes
 * plus a PredefinedType enum. Records are made by Spawn (new record with a fresh id), by
 * TryPileTypeFromIfcString (parsed text fields), or by AddCopyTo and SpawnDeepCopyTo (rebuilt in
 * another database, with references rewritten through a shared old-to-new id map). The public
 * constructor computes a content hash over every attribute except GlobalId and OwnerHistory and
 * registers the object with AddToDatabase. The private constructor takes a ready hash and does not
 * register, so SpawnDeepCopyTo can build an unregistered probe for lookups. SameData and
 * SameContent compare stored values; DeepHash and DeepEquals follow references and add-ons through
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4{
  public sealed class IfcPileType : IfcBuildingElementType{
    /// <summary>
    /// The only attribute added at this level; it is an enum rather than an id, so copy methods
    /// pass it through unchanged and it needs no remapping.
    /// </summary>
    public readonly Entry<IfcPileTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcPileType;
    /// <summary>
    /// Every path through this constructor adds the object to the given database, including parsing
    /// and AddCopyTo, so the id passed in must be one the caller means to register.
    /// </summary>
    public IfcPileType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcPileTypeEnum> predefinedType_10)
     :this(database, id, globalId_1, ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10,
      ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10)){
      AddToDatabase();
    }
    /// <summary>
    /// Does not call AddToDatabase, and database may be null, as in the lookup probe built in
    /// SpawnDeepCopyTo.
    /// </summary>
    private IfcPileType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcPileTypeEnum> predefinedType_10, uint contentHash)
    :base(database, id, globalId_1, ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, contentHash){
      PredefinedType = predefinedType_10;
    }
    public static IfcPileType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcPileTypeEnum> predefinedType_10) {
      // A GlobalId already present in the database is rejected with an exception rather than
      // reused.
      if (db.GetIfcIdForGuid(globalId_1)!=null) throw new System.Exception("IfcPileType.Spawn : database already contains guid "+globalId_1.IfcGuid);
      // The new id is one past the database's current maximum, e.g. a maximum of 41 gives id 42.
      return new IfcPileType(db, new IfcId(db.MaxIfcId()+1) , globalId_1, ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10);
    }
    /// <summary>
    /// data[0] is not read here, since the guid arrives separately as globalId_1; data[1] through
    /// data[9] feed attributes 2 to 10 in order.
    /// </summary>
    public static (bool success, IfcBase result) TryPileTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data){
      var success = true;
      string s;
      // Missing trailing fields are read as "$", the STEP mark for an unset value, so a list of 5
      // strings leaves indices 5 to 9 as "$".
      s = data.Count > 1 ? (data[1]) : "$";
      // A parse failure logs a warning, clears success and substitutes a null entry, but parsing
      // continues with the next field.
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 2 ? (data[2]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 3 ? (data[3]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 4 ? (data[4]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 5 ? (data[5]) : "$";
      // For collections the fallback is a null entry holding an empty collection rather than a
      // null id.
      if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s ); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);}
      s = data.Count > 6 ? (data[6]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s ); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);}
      s = data.Count > 7 ? (data[7]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); tag_8 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 8 ? (data[8]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + s ); elementType_9 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);}
      s = data.Count > 9 ? (data[9]) : "$";
      // The enum fallback is a null entry carrying IfcPileTypeEnum.NULL.
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcPileTypeEnum> predefinedType_10)){success=false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPileType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcPileTypeEnum> from " + s ); predefinedType_10 = new Entry<IfcPileTypeEnum>(DataEntry.Null,IfcPileTypeEnum.NULL);}
      // The object is built and added to the database even when success is false, so the caller
      // decides what to do with a partly parsed record.
      return (success, new IfcPileType(database, id, globalId_1, ownerHistory_2, name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10));
    }
    /// <summary>
    /// Writes the attributes in the same order that TryPileTypeFromIfcString reads them; the
    /// id-valued attributes other than OwnerHistory go through SelectToIfcString with the database,
    /// while OwnerHistory and the two collections are written from the entry alone.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPILETYPE(" 
         + global::ImportIO.ToIfcString(GlobalId) + "," 
         + ImportIO.ToIfcString(OwnerHistory) + ","
         + ImportIO.SelectToIfcString(Name, Database) + ","
         + ImportIO.SelectToIfcString(Description, Database) + ","
         + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
         + ImportIO.ToIfcString(HasPropertySets) + ","
         + ImportIO.ToIfcString(RepresentationMaps) + ","
         + ImportIO.SelectToIfcString(Tag, Database) + ","
         + ImportIO.SelectToIfcString(ElementType, Database) + ","
         + ImportIO.ToIfcString(PredefinedType) + ");";    
    /// <summary>
    /// PredefinedType holds no id, so the base set of references is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds(){
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Every id, the record's own included, is translated through map, so the map must already hold
    /// entries for all of them. GlobalId is kept as is, and unlike Spawn there is no duplicate-guid
    /// check before the constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other){
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      new IfcPileType(other, id, GlobalId, ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns){
      // Once this record is in map it has been copied or matched already, so repeated or recursive
      // calls do nothing.
      if (!map.ContainsKey(IfcId))
      {
        // References are spawned first, depth first, so their target ids exist before the content
        // hash and the match search below use them.
        var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // The source guid is kept unless the target already uses it; in that case the target
        // supplies a new one.
        var globalId = (target.GetIfcIdForGuid(GlobalId)==null)?GlobalId:target.SpawnGuid();
        // GlobalId and OwnerHistory are not in the hash, so a target record that differs only in
        // those can still be matched.
        var contentHash = ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType);
        // An unregistered probe, with a null database and a null id, used only to find target
        // records whose content matches.
        var existing = target.ExistingIfcId(new IfcPileType(null, IfcId.Null, globalId, ownerHistory_2, name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType,contentHash));
        // Candidates are tried in ascending id order, so the lowest matching id wins. DeepEquals
        // confirms each one, because an equal hash does not prove equal content or equal add-ons.
        if (existing!=null) foreach (var e in existing.OrderBy(x=>x.Id)) {
          var b = (IfcPileType)target.GetObject(e);
          // A candidate whose references or add-ons differ is skipped.
          if (!DeepEquals(thisAddOns, b, targetAddOns, false)) continue;
          map.Add(this.IfcId, e);
          return;
        }
        // No match was found, so a real copy is made with the next free target id and registered
        // just below.
        var copy = new IfcPileType(target, new IfcId(target.MaxIfcId()+1), globalId, ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,PredefinedType,contentHash);
        copy.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, and each add-on is hooked to
        // copy.IfcId.
        map.Add(IfcId, copy.IfcId);
        // Add-on ids that no longer resolve to an object in the source database are skipped.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns!=null)
          foreach (var id in addOns.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
            id.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
      }
    }
    /// <summary>
    /// Empty because a pile type hooks onto nothing; AddOnTo returns no ids.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId){}
    /// <summary>
    /// Stricter than SameContent: GlobalId and OwnerHistory must also match.
    /// </summary>
    public override bool SameData(IIfcBase item){
      if (item==null) return false;
      if (!(item is IfcPileType i))  return false;
      if (GlobalId!=i.GlobalId) return false;
      if (OwnerHistory!=i.OwnerHistory) return false;
      return SameContent(i);
    }
    public override bool SameContent(IIfcBase item){
      if (item==null) return false;
      if (!(item is IfcPileType i))  return false;
      if (Name!=i.Name) return false;
      if (Description!=i.Description) return false;
      if (ApplicableOccurrence!=i.ApplicableOccurrence) return false;
      // HasPropertySets uses the set comparison and RepresentationMaps the ordinary one, matching
      // how ComputeContentHash hashes each, so equal content gives an equal hash.
      if (!HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets)) return false;
      if (!RepresentationMaps.ContentEquals(i.RepresentationMaps)) return false;
      if (Tag!=i.Tag) return false;
      if (ElementType!=i.ElementType) return false;
      if (PredefinedType!=i.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// Covers the same attributes that SameContent checks, in the same order, leaving out GlobalId
    /// and OwnerHistory.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcPileTypeEnum> predefinedType_10){
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The entry's data tag is always hashed, but the enum value only when the tag is Value, so
      // unset entries hash alike whatever value they store.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data==DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
      // The result is read from the CRC's Inverse property.
      return crc.Inverse;
    }
    /// <summary>
    /// A pile type is never an add-on of another record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Like ComputeContentHash, but each reference is hashed by what it points to in Database
    /// rather than by its id, so the result can be compared across databases with different
    /// numbering. The add-ons attached to this record are hashed last, as a set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data==DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      // With no add-on map, or no entry for this id, a null list is passed on.
      List<IfcId> a = (addOns!=null && addOns.TryGetValue(IfcId, out List<IfcId> add_))?add_:null;
      crc.Add(Database.DeepHashExpressSet(a, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Compares records that may sit in different databases, following references in each record's
    /// own database; GlobalId and OwnerHistory are ignored, as in DeepHash.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn){
      if (!(item is IfcPileType i))  return false;
      if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
      if (PredefinedType!=i.PredefinedType) return false;
      // The add-on lists are looked up under each record's own id, and either may be null.
      List<IfcId> a1 = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out List<IfcId> add1))?add1:null;
      List<IfcId> a2 = (itemAddOns!=null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> add2))?add2:null;
      // The add-ons are compared as sets, with true passed for the add-on flag, as in DeepHash.
      return Database.DeepEqualsExpressSet(a1, thisAddOns, i.Database, a2, itemAddOns, true);
    }
  }
}
