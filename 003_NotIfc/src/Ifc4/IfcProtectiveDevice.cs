/*
 * Models an IFC4 protective device as an entity of an IfcDatabase. It covers creating the device,
 * parsing it from a list of IFC parameter strings, writing it back out, and copying it into
 * another database, with hashes and equality checks used for that copying. The public constructor
 * computes a content hash over every attribute except GlobalId and OwnerHistory and then registers
 * the object. The private constructor only stores the values, so lookup-only instances never enter
 * a database. SpawnDeepCopyTo copies referenced items first. It then reuses a target item whose
 * content hash matches and which passes DeepEquals, or else creates a new item and copies its
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Obtevia;



namespace NotIfc.Ifc4
{
  public sealed class IfcProtectiveDevice : IfcFlowController
  {
    /// <summary>
    /// Stored as an Entry, so it carries a data flag next to the enum value; ComputeContentHash,
    /// DeepHash and ToString all read both parts.
    /// </summary>
    public readonly Entry<IfcProtectiveDeviceTypeEnum> PredefinedType;
    
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcProtectiveDevice;
    }
    /// <summary>
    /// Computes the content hash from the attributes before chaining to the private constructor,
    /// then registers the finished object. Every instance built through this overload is therefore
    /// added to the database it was given.
    /// </summary>
    public IfcProtectiveDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Accepts an already computed hash and does not call AddToDatabase, so SpawnDeepCopyTo can
    /// build a lookup key with a null database, or add an item itself once its id is chosen.
    /// </summary>
    IfcProtectiveDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    // static spawn method (used for example in import)
    public static IfcProtectiveDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9)
    {
      // Refuses to create a second entity with a GlobalId that the database already maps to an
      // IfcId, and throws instead.
      var globalIdAlreadyExists = db.GetIfcIdForGuid(globalId_1).HasValue;
      if (globalIdAlreadyExists)
      {
        throw new Exception("IfcProtectiveDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      // The new id is one past the current maximum; for example, a maximum of 41 gives 42. The
      // public constructor then adds the object.
      var s = new IfcProtectiveDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      return s;
    }
    
    /// <summary>
    /// Index 0 of data is never read, because the global id arrives separately as globalId_1. Any
    /// index past the end is read as "$". For example, with only 5 strings, indexes 5 to 8 are all
    /// parsed from "$".
    /// </summary>
    public static (bool, IfcBase) TryProtectiveDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool allGood=true;
      string tmp;
      
      tmp = data.Count>1?data[1]:"$";
      // A failed parse logs an error, clears allGood and substitutes a null entry, so parsing
      // carries on through the remaining attributes instead of stopping.
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> ownerHistory)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); ownerHistory = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>2?data[2]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> name)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); name = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>3?data[3]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> description)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); description = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>4?data[4]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> objectType)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); objectType = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>5?data[5]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> objectPlacement)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); objectPlacement = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>6?data[6]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> representation)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); representation = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>7?data[7]:"$";
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> tag)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+tmp); tag = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);}
      
      tmp = data.Count>8?data[8]:"$";
      // The enum attribute falls back to IfcProtectiveDeviceTypeEnum.NULL with a null flag,
      // matching the fallback pattern of the reference attributes.
      if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcProtectiveDeviceTypeEnum> predefinedType)) { allGood=false; Messages.Handle(Messages.Type.Error,"IfcProtectiveDevice " + ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcProtectiveDeviceTypeEnum> from "+tmp); predefinedType = new Entry<IfcProtectiveDeviceTypeEnum>(DataEntry.Null,IfcProtectiveDeviceTypeEnum.NULL);}
      
      // The object is built and registered through the public constructor even when allGood is
      // false, so callers must check the flag to learn that fallback values were used.
      return (allGood, new IfcProtectiveDevice(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType));
    }
    
    public override string ToString()
    {
      // Writes the attributes in the same order as the parser's indexes. Name, Description,
      // ObjectType and Tag go through SelectToIfcString, which is also given the database, while
      // the other references use plain ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCPROTECTIVEDEVICE("+ 
      global::ImportIO.ToIfcString(GlobalId) + "," +
      ImportIO.ToIfcString(OwnerHistory) + "," +
      ImportIO.SelectToIfcString(Name,Database) + "," +
      ImportIO.SelectToIfcString(Description,Database) + "," +
      ImportIO.SelectToIfcString(ObjectType,Database) + "," +
      ImportIO.ToIfcString(ObjectPlacement) + "," +
      ImportIO
      .ToIfcString(Representation) + "," +
      ImportIO.SelectToIfcString(Tag,Database) + "," +
      ImportIO.ToIfcString(PredefinedType) + ");" ;
    }
    
    public override IfcProduct UpdateWithGeometry(IfcId representationId,IfcId objectPlacementId)
    {
      // Builds a replacement instance that keeps the same IfcId and GlobalId. A null id becomes an
      // entry flagged Null; any other id becomes an entry flagged Value. Because the public
      // constructor is used, the replacement is also passed to AddToDatabase.
      return new IfcProtectiveDevice(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value, representationId), Tag, PredefinedType);
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The only attribute this class adds is an enum, so it adds no references to the ones the
      // base class reports.
      return base.ReferencedIfcIds();
    }


    
    /// <summary>
    /// Unlike SpawnDeepCopyTo, this does no duplicate search. It keeps GlobalId unchanged and
    /// translates every id, including its own, through the given map. It relies on the public
    /// constructor to add the copy to other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var myId = IfcId.IfcIdCopy(map);
      var ownerHistory = OwnerHistory.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var objectType = ObjectType.IfcIdCopy(map);
      var objectPlacement = ObjectPlacement.IfcIdCopy(map);
      var representation = Representation.IfcIdCopy(map);
      var tag = Tag.IfcIdCopy(map);
      // PredefinedType is an enum rather than a reference, so it is copied without translation.
      new IfcProtectiveDevice(other, myId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns ,IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
    {
      
      // An id that is already mapped has been copied or matched before, so shared references are
      // handled only once.
      if (!map.ContainsKey(IfcId))
      {
        // Referenced items are spawned before this one, so the ids used for hashing and
        // construction already exist in the target.
        var ownerHistory_copy = OwnerHistory.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var name_copy = Name.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var description_copy = Description.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var objectType_copy = ObjectType.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var objectPlacement_copy = ObjectPlacement.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var representation_copy = Representation.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        var tag_copy = Tag.IfcIdSpawn(Database,thisAddOns, target, targetAddOns, map);
        
        // globalId cannot be preserved on spawn, since we may already have spawned it
        var globalId_copy=target.GetIfcIdForGuid(GlobalId).HasValue?target.SpawnGuid():GlobalId ;
        
        // We need to check if we already have a similar item there, and if so return that IfcId
        var contentHash = ComputeContentHash(name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy,PredefinedType);
        // This lookalike has no database and a null id, and is never registered; it serves only as
        // a key for finding target items with the same content hash.
        var lookalike = new IfcProtectiveDevice(null, NotIfc.IfcId.Null, globalId_copy, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy,PredefinedType, contentHash);
        // A null result means there are no candidates, and control falls through to creating a new
        // item.
        var existingItems = target.ExistingIfcId(lookalike);
        
        if (existingItems!=null)
        {
          // sort existingItemIds
          foreach (var existingId in existingItems.OrderBy(x => x.Id))
          {
            // Candidates are checked in ascending id order and the first deep match wins, so
            // repeated copies of the same source resolve to the same target item.
            var existingItem = (IfcProtectiveDevice)target.GetObject(existingId);
            // Compares this source item with the candidate across the two databases, including
            // referenced content and add-ons.
            if (DeepEquals(thisAddOns, existingItem, targetAddOns, false))
            {
              map.Add(IfcId,existingId);
              return;
            }
          }
        }
        // nothing found, spawn new item in target
        var newItem = new IfcProtectiveDevice(target, new IfcId(target.MaxIfcId()+1), globalId_copy, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, tag_copy,PredefinedType, contentHash);
        // Registration is explicit here because the private constructor does not add the item
        // itself.
        newItem.AddToDatabase();
        // The mapping is recorded before add-ons are processed, and the map is handed to each
        // add-on's SpawnAddOnTo.
        map.Add(IfcId,newItem.IfcId);
        
        // process addOns
        if (thisAddOns.TryGetValue(IfcId, out var addOns))
        {
          if (addOns != null)
          {
            // Add-on ids that no longer resolve to an object in the source database are skipped.
            var targets = addOns.Select( id => Database.GetObject(id)).Where( x => x != null);
            foreach (var addOnSource in targets)
            {
              addOnSource.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
            }
          }
        }
      }

    }
    /// <summary>
    /// Does nothing, which matches AddOnTo returning an empty sequence: this entity is never
    /// attached to another as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    // data comparison
    public override bool SameData(IIfcBase item)
    {
      if (item!=null)
      {
        // Identity requires an equal GlobalId and OwnerHistory; the remaining attributes are then
        // checked by SameContent.
        if (item is IfcProtectiveDevice other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
        {
          return SameContent(other);
        }
      }

      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item!=null)
      {
        // Compares the entries with ==, not by following references, so equal content held under
        // different ids counts as different.
        if (item is IfcProtectiveDevice other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag)
        {
          return PredefinedType == other.PredefinedType;
        }
      }

      return false;
    }

    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProtectiveDeviceTypeEnum> predefinedType_9)
    {
      // The hash covers the same attributes that SameContent compares, so items that SameContent
      // reports as equal hash alike.
      var hash = new Crc32();
    
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(objectType_5);
      hash.Add(objectPlacement_6);
      hash.Add(representation_7);
      hash.Add(tag_8);
      // The flag byte is always hashed, but the value byte only when the flag is Value. A null
      // entry therefore hashes the same whatever enum value it holds.
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
      {
        hash.Add((byte) predefinedType_9.Value);
      }
      return hash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      // Unlike ComputeContentHash, this follows each reference through the database, so equal
      // content under different ids gives the same hash.
      var newHash = new Crc32();
      newHash.AddDeepHash(Database, Name, addOns);
      newHash.AddDeepHash(Database, Description, addOns);
      newHash.AddDeepHash(Database, ObjectType, addOns);
      newHash.AddDeepHash(Database, ObjectPlacement, addOns);
      newHash.AddDeepHash(Database, Representation, addOns);
      newHash.AddDeepHash(Database, Tag, addOns);
    
      newHash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
      {
        newHash.Add((byte)PredefinedType.Value);
      }

      // An item with no recorded add-ons passes a null bucket, which is hashed as its add-on set.
      var bucket = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> add) ? add : null);
      newHash.Add(Database.DeepHashExpressSet(bucket, addOns,true));
      
      return newHash.Inverse;
    }
    
    public override bool DeepEquals (Dictionary<IfcId,List<IfcId>> thisAddOns ,IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // if passed item is null, we are not equal
      if (item == null) return false;
      // test if passed item is of same dataType (check also null)
      if (!(item is IfcProtectiveDevice other)) return false;
      
      // Each reference is compared by content across the two databases, and the method returns
      // false at the first mismatch.
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      // The enum entry is compared directly, since it refers to nothing else.
      if (PredefinedType != other.PredefinedType) return false;
      
      
      // The add-on lists of both items are looked up under each item's own id, and a missing list
      // becomes null before the two are compared as sets.
      var bucket = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> add) ? add : null);
      var bucket2 = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> add2) ? add2 : null);
      return Database.DeepEqualsExpressSet(bucket, thisAddOns,other.Database,bucket2,itemAddOns,true);
    }
  }
  
}
