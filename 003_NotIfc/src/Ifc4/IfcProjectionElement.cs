/// file is auto generated
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
   /// <summary>
   /// Models one IFC4 projection element that lives in an IfcDatabase. Every attribute other than
   /// GlobalId and PredefinedType is held as an id reference into that database. Instances come
   /// from a STEP attribute list, from Spawn, or from copies into another database. A CRC content
   /// hash lets a target database find candidate duplicates, which SameContent and DeepEquals then
   /// confirm. Building an instance through the public constructor registers it in its database at
   /// once, while the private constructor leaves registration to the caller.
   /// </summary>
   public sealed class IfcProjectionElement : IfcFeatureElementAddition
   {
      /// <summary>
      /// Only the private constructor assigns this, so a changed type means building a new
      /// instance.
      /// </summary>
      public readonly Entry<IfcProjectionElementTypeEnum> PredefinedType;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcProjectionElement;
      }
      /// <summary>
      /// Works out the content hash from the arguments before chaining, so callers never supply it,
      /// and then registers the new object in the given database.
      /// </summary>
      public IfcProjectionElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9) :
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Never registers the object. This lets SpawnDeepCopyTo build a throwaway lookup key with a
      /// null database and reuse a hash it has already computed.
      /// </summary>
      private IfcProjectionElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9, uint contentHash) :
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
      {
         PredefinedType = predefinedType_9;
      }
      /// <summary>
      /// Refuses a GlobalId the database already maps to an id. The new id is one past the current
      /// maximum, so with MaxIfcId() at 40 the element becomes #41.
      /// </summary>
      public static IfcProjectionElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9)
      {
         if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcProjectionElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
         return new IfcProjectionElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      }
      /// <summary>
      /// data[0] is not read, because the GlobalId is passed in separately. Items 1 to 8 feed
      /// attributes 2 to 9. A short list pads the missing tail with "$": a list of 5 items reads
      /// indices 5 to 8 as "$".
      /// </summary>
      public static (bool Success, IfcBase Result) TryProjectionElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
         var success = true;
         string i;
         i = 1 < data.Count ? data[(int)(1)] : "$";
         Entry<IfcId> tmp_2;
         // A parse failure does not stop the import. It logs an error, stores a null entry and
         // clears success, and each later attribute gets the same treatment.
         if(!ImportIO.TryFromIfcString(i, out tmp_2)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + i);
            tmp_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string l;
         l = 2 < data.Count ? data[(int)(2)] : "$";
         Entry<IfcId> tmp_3;
         if(!ImportIO.TryFromIfcString(l, out tmp_3)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + l);
            tmp_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string p;
         p = 3 < data.Count ? data[(int)(3)] : "$";
         Entry<IfcId> tmp_4;
         if(!ImportIO.TryFromIfcString(p, out tmp_4)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + p);
            tmp_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string s;
         s = 4 < data.Count ? data[(int)(4)] : "$";
         Entry<IfcId> tmp_5;
         if(!ImportIO.TryFromIfcString(s, out tmp_5)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            tmp_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string t;
         t = 5 < data.Count ? data[(int)(5)] : "$";
         Entry<IfcId> tmp_6;
         if(!ImportIO.TryFromIfcString(t, out tmp_6)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
            tmp_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string u;
         u = 6 < data.Count ? data[(int)(6)] : "$";
         Entry<IfcId> tmp_7;
         if(!ImportIO.TryFromIfcString(u, out tmp_7)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + u);
            tmp_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string v;
         v = 7 < data.Count ? data[(int)(7)] : "$";
         Entry<IfcId> tmp_8;
         if(!ImportIO.TryFromIfcString(v, out tmp_8)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
            tmp_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         string x;
         x = 8 < data.Count ? data[(int)(8)] : "$";
         Entry<IfcProjectionElementTypeEnum> tmp_9;
         if(!ImportIO.TryFromIfcString(x, out tmp_9)) {
            success = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProjectionElementTypeEnum> from " + x);
            tmp_9 = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Null, IfcProjectionElementTypeEnum.NULL);
         }
         // The object is built through the public constructor, so it is already in the database
         // even when success is false.
         return (success, new IfcProjectionElement(database, id, globalId_1, tmp_2, tmp_3, tmp_4, tmp_5, tmp_6, tmp_7, tmp_8, tmp_9));
      }
      /// <summary>
      /// Writes the STEP instance line. The four select-typed attributes need Database to resolve
      /// their referenced values, while the others are written from their ids alone.
      /// </summary>
      public override string ToString() {
         return ImportIO.ToIfcString(IfcId)+"= IFCPROJECTIONELEMENT("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+ImportIO.ToIfcString(ObjectPlacement)+","+ImportIO.ToIfcString(Representation)+","+ImportIO.SelectToIfcString(Tag, Database)+","+ImportIO.ToIfcString(PredefinedType)+");";
      }
      /// <summary>
      /// Returns a fresh instance with the same IfcId and with only placement and representation
      /// replaced. A null id becomes an entry marked Null rather than a Value.
      /// </summary>
      public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcProjectionElement(Database, IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), this.Tag, this.PredefinedType); }
      public override IEnumerable<IfcId> ReferencedIfcIds() {
         return base.ReferencedIfcIds();
      }
      /// <summary>
      /// Remaps this id and every id-valued attribute through map. GlobalId and PredefinedType are
      /// carried over unchanged, and the public constructor registers the copy in the other
      /// database.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
         var thisCopy = IfcId.IfcIdCopy(map) ;
         var tmp_2 = OwnerHistory.IfcIdCopy(map);
         var tmp_3 = Name.IfcIdCopy(map);
         var tmp_4 = Description.IfcIdCopy(map);
         var tmp_5 = ObjectType.IfcIdCopy(map);
         var tmp_6 = ObjectPlacement.IfcIdCopy(map);
         var tmp_7 = Representation.IfcIdCopy(map);
         var tmp_8 = Tag.IfcIdCopy(map);
       new IfcProjectionElement(other, thisCopy , GlobalId , tmp_2 , tmp_3 , tmp_4 , tmp_5 , tmp_6 , tmp_7 , tmp_8 , PredefinedType );
      }
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
         // An element already in map has been copied during this walk, so copying it again would
         // create a duplicate.
         if(map.ContainsKey(IfcId)) return;
         // Referenced objects are spawned first, so that the tmp values are ids that are valid in
         // target.
         var tmp_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tmp_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         // A GlobalId already used in target is swapped for a newly spawned one, so that two
         // elements never share a guid.
         var guidTarget = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
         var contentHash = ComputeContentHash(tmp_3, tmp_4, tmp_5, tmp_6, tmp_7, tmp_8, PredefinedType);
         // This is a probe built without a database, used only as a lookup key. Candidates are
         // ordered by id so that the same match is chosen on every run.
         var existingIds = target.ExistingIfcId(new IfcProjectionElement(null, IfcId.Null, guidTarget , tmp_2 , tmp_3 , tmp_4 , tmp_5 , tmp_6 , tmp_7 , tmp_8 , PredefinedType , contentHash ));
         if(existingIds != null) {
            foreach(var existingId in existingIds.OrderBy(x => x.Id)) {
               var existing = (IfcProjectionElement)target.GetObject(existingId);
               // The first deep match is reused. In that case this element's add-ons are not
               // copied.
               if(DeepEquals(thisAddOns, existing, targetAddOns, false)) { map.Add(IfcId, existingId); return; }
            }
         }
         // The private constructor is used here because the hash is already known, so registration
         // is done explicitly on the next line.
         var udpated = new IfcProjectionElement(target, new IfcId(target.MaxIfcId()+1), guidTarget , tmp_2 , tmp_3 , tmp_4 , tmp_5 , tmp_6 , tmp_7 , tmp_8 , PredefinedType , contentHash );
         udpated.AddToDatabase();
         // The mapping is stored before the add-ons are spawned, so any lookup of this id in map
         // while they are copied finds the new copy.
         map.Add(IfcId, udpated.IfcId);
         List<IfcId> addOns;
         if(thisAddOns.TryGetValue(IfcId, out addOns)) {
            if(addOns == null) return;
            // Add-on ids that no longer resolve to an object in Database are skipped.
            foreach(IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
               addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, udpated.IfcId);
            }
         }
      }
      /// <summary>
      /// Returns without doing anything, because this element does not hook itself onto another
      /// object. AddOnTo below is empty for the same reason.
      /// </summary>
      public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {

         return ;
      }
      /// <summary>
      /// Adds identity, meaning GlobalId and OwnerHistory, to the content check, which compares ids
      /// only and does not follow them.
      /// </summary>
      public override bool SameData(IIfcBase item) {
         if(ReferenceEquals(null, item)) return false;
         if(!(item is IfcProjectionElement x)) return false;
         if(GlobalId != x.GlobalId) return false;
         if(OwnerHistory != x.OwnerHistory) return false;
         return SameContent(x);
      }
      /// <summary>
      /// Compares the same seven fields that ComputeContentHash covers. Objects with the same
      /// content therefore always have the same content hash, though the reverse does not hold.
      /// </summary>
      public override bool SameContent(IIfcBase item) {
         if(ReferenceEquals(null, item)) return false;
         if(!(item is IfcProjectionElement x)) return false;
         if(Name != x.Name) return false;
         if(Description != x.Description) return false;
         if(ObjectType != x.ObjectType) return false;
         if(ObjectPlacement != x.ObjectPlacement) return false;
         if(Representation != x.Representation) return false;
         if(Tag != x.Tag) return false;
         if(PredefinedType != x.PredefinedType) return false;
         return true;
      }
      /// <summary>
      /// Leaves out GlobalId and OwnerHistory, so copies with a different guid or owner can still
      /// be found as duplicates.
      /// </summary>
      private static uint ComputeContentHash(
         Entry<IfcId> name_3, 
         Entry<IfcId> description_4, 
         Entry<IfcId> objectType_5, 
         Entry<IfcId> objectPlacement_6, 
         Entry<IfcId> representation_7, 
         Entry<IfcId> tag_8, 
         Entry<IfcProjectionElementTypeEnum> predefinedType_9 
      )
      {
         var crc = new Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.Add(objectType_5);
         crc.Add(objectPlacement_6);
         crc.Add(representation_7);
         crc.Add(tag_8);
         // The data-state byte is always hashed. The enum value byte is added only when the entry
         // holds a value, so a null entry hashes the same whatever its stored value.
         crc.Add((byte)predefinedType_9.Data);
         if(predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }
         return crc.Inverse;
      }
      // this item references other ifcs in the add on list. This is important to know when deciding what parts to clean out
      public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
      /// <summary>
      /// Follows each reference and hashes the target's deep hash rather than its id. This lets
      /// equal graphs in different databases hash alike. The add-on list registered for this
      /// element in addOns is folded in last.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
         var crc = new Crc32();
         crc.AddDeepHash(Database, Name, addOns);
         crc.AddDeepHash(Database, Description, addOns);
         crc.AddDeepHash(Database, ObjectType, addOns);
         crc.AddDeepHash(Database, ObjectPlacement, addOns);
         crc.AddDeepHash(Database, Representation, addOns);
         crc.AddDeepHash(Database, Tag, addOns);
         crc.Add((byte)PredefinedType.Data);
         if(PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
         var tmp_2 = addOns != null && addOns.TryGetValue(IfcId, out var tmp_73) ? tmp_73 : null ;
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, tmp_2, addOns, true));
         return crc.Inverse;
      }
      /// <summary>
      /// Compares the referenced objects across the two databases, compares PredefinedType
      /// directly, and then compares each element's own add-on list. It uses the same fields as
      /// DeepHash, so deep-equal elements hash alike.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
         if(ReferenceEquals(null, item)) return false;
         if(!(item is IfcProjectionElement casted)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,Name,  thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,Description,  thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,ObjectType,  thisAddOns, casted.Database, casted.ObjectType, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,ObjectPlacement,  thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,Representation,  thisAddOns, casted.Database, casted.Representation, itemAddOns)) return false;
         if(!ImportDeepComparison.DeepEquals(Database,Tag,  thisAddOns, casted.Database, casted.Tag, itemAddOns)) return false;
         if(PredefinedType != casted.PredefinedType) return false;
         // An element with no entry in its add-on map, or a null map, passes a null list to the
         // set comparison.
         var tmp_3 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp_93) ? tmp_93 : null;
         var tmp_4 = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var tmp_95) ? tmp_95 : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, tmp_3, thisAddOns, casted.Database, tmp_4, itemAddOns, true);
      }
   }
}
