/*
 * Represents one IFC4 civil element record inside an IfcDatabase. It is built from parsed STEP
 * argument strings, written back as an IFCCIVILELEMENT line, and copied into other databases. The
 * public constructor computes a CRC32 content hash over the six fields other than GlobalId and
 * OwnerHistory, then registers the object. The private constructor only stores fields, which suits
 * probe objects that must stay out of a database. Deep copy first passes every reference through
 * IfcIdSpawn, then reuses an equal object already in the target or creates a new one, and finally
 * carries over add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
  /// <summary>
  /// A civil element is a general class for all civil elements.
  /// </summary>
  public sealed class IfcCivilElement : IfcElement
  {
    public override IfcClassId ClassId() 
    {
      return IfcClassId.IfcCivilElement;
    }

    /// <summary>
    /// Derives the content hash from the six content entries, then calls AddToDatabase after the
    /// base constructor has run. Every object built this way is registered at once, so callers that
    /// need an unregistered instance must use the private overload.
    /// </summary>
    public IfcCivilElement(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8)) 
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it for a
    /// probe with a null database, and for the real copy, which it then adds explicitly.
    /// </summary>
    private IfcCivilElement(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8, uint contentHash) : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,contentHash)
    {
    }

    /// <summary>
    /// The new id is one above the database's current maximum, e.g. a maximum of 41 gives 42. A
    /// duplicate guid throws here, but the parsing path below does no such check.
    /// </summary>
    public static IfcCivilElement Spawn(IfcDatabase db,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8) 
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCivilElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcCivilElement(db,new IfcId(db.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
    }
    
    /// <summary>
    /// Reads argument positions 1 to 7; position 0 is not read because globalId_1 arrives already
    /// parsed. Every field is attempted even after an earlier failure, so all parse errors are
    /// reported. ok is false if any field failed, yet an object is still built and registered, with
    /// null entries in the failed slots.
    /// </summary>
    public static (bool Ok,IfcBase Value) TryCivilElementFromIfcString(IfcDatabase database,IfcId id,QGuid globalId_1, List<string> data) 
    {
      var ok = true;
      // A missing position counts as "$", the IFC null marker. For example, with data.Count of 3,
      // positions 3 to 7 all default to "$".
      var ifcString = 1 < data.Count ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        // The null fallback lets construction continue, so one bad argument does not stop the
        // whole record from loading.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 2 < data.Count ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        name_3 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 3 < data.Count ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        description_4 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 4 < data.Count ? data[4] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        objectType_5 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 5 < data.Count ? data[5] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectPlacement_6)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 6 < data.Count ? data[6] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representation_7)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        representation_7 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      ifcString = 7 < data.Count ? data[7] : "$";
      if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tag_8)) 
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, "IfcCivilElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
        tag_8 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }

      return (ok,new IfcCivilElement(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8));
    }
    
    /// <summary>
    /// Attributes are written in schema order. Name, Description, ObjectType and Tag are written
    /// with SelectToIfcString and the owning Database, while OwnerHistory, ObjectPlacement and
    /// Representation are written with plain ToIfcString.
    /// </summary>
    public override string ToString() 
    {
      return
      ImportIO.ToIfcString(IfcId) + "= IFCCIVILELEMENT("  +
      GlobalId.ToIfcString() + ","  +
      OwnerHistory.ToIfcString() + ","  +
      Name.SelectToIfcString(Database) + ","  +
      Description.SelectToIfcString(Database) + ","  +
      ObjectType.SelectToIfcString(Database) + ","  +
      ObjectPlacement.ToIfcString() + ","  +
      Representation.ToIfcString() + ","  +
      Tag.SelectToIfcString(Database) +      ");";

    }

    /// <summary>
    /// Keeps IfcId, GlobalId and the other fields, and swaps in the given placement and
    /// representation. A null id becomes an entry flagged DataEntry.Null rather than a value.
    /// Because this goes through the public constructor, the result is passed to AddToDatabase
    /// under the same IfcId.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      return new IfcCivilElement(Database,IfcId,GlobalId,OwnerHistory,Name,Description,ObjectType,new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,objectPlacementId),new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value,representationId),Tag);
    }

    /// <summary>
    /// Adds no references beyond those the base class reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Remaps the own id and each reference through map, keeping GlobalId unchanged. The public
    /// constructor registers the new object in other, so nothing more is done with obj.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var obj = new IfcCivilElement(other,id,GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns)
    {
      // An id already in map has been copied or matched before, so returning here prevents
      // duplicates when several objects share this one.
      if(map.ContainsKey(IfcId)) return;

      // References are spawned first so that the mapped target ids are available for the content
      // hash and the existence check below.
      var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var name_3 = Name.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var description_4 = Description.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var objectType_5 = ObjectType.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var representation_7 = Representation.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);
      var tag_8 = Tag.IfcIdSpawn(Database,thisAddOns, target,targetAddOns,map);

      // The source guid is kept unless the target already holds it, in which case a fresh guid is
      // used.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      var contentHash = ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
      // The probe has a null database and a null id and is never registered. It only asks the
      // target which ids carry equal content.
      var existing = target.ExistingIfcId(new IfcCivilElement(null,NotIfc.IfcId.Null,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,contentHash));
      if (existing != null)
      {
        // Candidates are tried in ascending id order, so the lowest deeply equal id is reused and
        // no new object is created.
        foreach (var item in existing.OrderBy(x => x.Id))
        {
          var ifcItem = (IfcCivilElement)target.GetObject(item);
          if (DeepEquals(thisAddOns, ifcItem, targetAddOns, false))
          {
            map.Add(IfcId,item);
            return;
          }
        }
      }

      // The id is the target maximum plus one. AddToDatabase must be called explicitly because the
      // private constructor does not register, and the map entry is added only after registration.
      var copy = new IfcCivilElement(target,new IfcId(target.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,contentHash);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      // Each source add-on of this object that resolves to an existing object is spawned into the
      // target, hooked to the copy's new id. A missing or null add-on list is skipped.
      if ((thisAddOns.TryGetValue(IfcId, out var addOns) && (addOns != null)))
        foreach (var item in addOns.Select(id1 => Database.GetObject(id1)).Where(x => x != null))
          item.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,copy.IfcId);
    }

    /// <summary>
    /// Does nothing, since AddOnTo returns no ids and this element hooks onto nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns,IfcId hookId)
    {
    }

    /// <summary>
    /// Identity check: equal GlobalId and OwnerHistory on top of the content comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;

      if (!(item is IfcCivilElement content)) return false;
      if (GlobalId != content.GlobalId) return false;
      if (OwnerHistory != content.OwnerHistory) return false;
      return SameContent(content);
    }

    /// <summary>
    /// Compares exactly the six entries that ComputeContentHash covers, so objects this method
    /// treats as equal also get equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
    
      if (!(item is IfcCivilElement content)) return false;
      if (Name != content.Name) return false;
      if (Description != content.Description) return false;
      if (ObjectType != content.ObjectType) return false;
      if (ObjectPlacement != content.ObjectPlacement) return false;
      if (Representation != content.Representation) return false;
      return Tag == content.Tag;
    }

    /// <summary>
    /// Entries are fed in a fixed order. The hash passed for the probe lookup must be built the
    /// same way as hashes computed at construction, or equal content would not be found.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      return crc.Inverse;
    }

    /// <summary>
    /// An empty sequence: this element is not an add-on of any other object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Folds in the deep hashes of the referenced objects, then a hash of this object's add-on set,
    /// which is null when no entry exists. GlobalId and OwnerHistory are left out, so copies
    /// differing only in those fields hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.AddDeepHash(Database,Name, addOns);
      crc.AddDeepHash(Database,Description, addOns);
      crc.AddDeepHash(Database,ObjectType, addOns);
      crc.AddDeepHash(Database,ObjectPlacement, addOns);
      crc.AddDeepHash(Database,Representation, addOns);
      crc.AddDeepHash(Database,Tag, addOns);
      var thisAddOns = addOns != null && (addOns.TryGetValue(IfcId, out var addOn2) && (addOn2 != null)) ? addOn2 : null;
      crc.Add(Database.DeepHashExpressSet(thisAddOns,addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares each reference across the two databases, then compares the add-on sets, covering
    /// the same fields as DeepHash. Any mismatch returns false immediately.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcCivilElement typedItem)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,Name,thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,Description,thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,ObjectType,thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,ObjectPlacement,thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,Representation,thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database,Tag,thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
      // A missing dictionary, a missing key or a null list all become null, so these cases are
      // compared the same way.
      var ownAddOns = thisAddOns != null && (thisAddOns.TryGetValue(IfcId, out var addOn)) && (addOn != null) ? addOn : null;
      var otherAddOns = itemAddOns != null && (itemAddOns.TryGetValue(typedItem.IfcId, out var addOn2)) && (addOn2 != null) ? addOn2 : null;
      return Database.DeepEqualsExpressSet(ownAddOns,thisAddOns, typedItem.Database,otherAddOns, itemAddOns, true);
    }
  }
}
