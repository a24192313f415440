/*
 * Represents one IFC4 unitary-equipment entity inside an IfcDatabase and handles its whole life
 * cycle there: creating new items, parsing them from STEP attribute strings, writing them back
 * out, and copying them into other databases. Every instance carries a CRC32 content hash built
 * from every attribute except GlobalId and OwnerHistory, and the equality checks leave out the
 * same two fields, so a hash lookup and an equality test agree on which items match. Deep copying
 * spawns each referenced entity first, then reuses an equal item already in the target or adds a
 * new one, then carries over hosted add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;
namespace NotIfc.Ifc4
{
  public sealed class IfcUnitaryEquipment : IfcEnergyConversionDevice
  {
    public readonly Entry<IfcUnitaryEquipmentTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryEquipment; }
    /// <summary>
    /// Only this public constructor registers the item through AddToDatabase, after the private one
    /// has stored the fields and the hash. Parsing, geometry updates and AddCopyTo all go through
    /// here, so each of them puts a new item into its database.
    /// </summary>
    public IfcUnitaryEquipment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Stores the fields without registering the item. SpawnDeepCopyTo uses it both for a throwaway
    /// probe and for a copy it registers itself.
    /// </summary>
    IfcUnitaryEquipment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    public static IfcUnitaryEquipment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9)
    {
      // A GlobalId may appear only once per database, so a duplicate is rejected here before any
      // id is taken.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      throw new Exception("IfcUnitaryEquipment.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the database's current maximum, e.g. 41 when the highest id is 40.
      return new IfcUnitaryEquipment(db,new IfcId(db.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9);
    }
    /// <summary>
    /// data holds the raw STEP attributes in order. Index 0 (the GlobalId) arrives already parsed
    /// as globalId_1, so parsing starts at index 1. A list that is too short acts as if the missing
    /// attributes were "$" (unset).
    /// </summary>
    public static (bool Success,IfcBase Item) TryUnitaryEquipmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      // A bad attribute does not stop parsing. The error is logged, the attribute becomes a Null
      // entry, and the item is still built and registered. The caller sees the failure only
      // through Success being false.
      bool ok_ = true;
      s = 1 < data.Count ? data[1] : "$";
      // probe attributes
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s,out ownerHistory_2))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s,out name_3))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s,out description_4))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(s,out objectType_5))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(s,out objectPlacement_6))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(s,out representation_7))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        representation_7 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(s,out tag_8))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
      }
      s = 8 < data.Count ? data[8] : "$";
      Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9;
      if (!ImportIO.TryFromIfcString(s,out predefinedType_9))
      {
        ok_ = false;
        Messages.Handle(Messages.Type.Error,"IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcUnitaryEquipmentTypeEnum> from " + s);
        predefinedType_9 = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null,IfcUnitaryEquipmentTypeEnum.NULL);
      }
      return (ok_,new IfcUnitaryEquipment(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9));
    }
    /// <summary>
    /// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
    /// database, while the other references use plain ToIfcString. The attribute order here matches
    /// the parse order in TryUnitaryEquipmentFromIfcString.
    /// </summary>
    public override string ToString() { return IfcId.ToIfcString() + "= IFCUNITARYEQUIPMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
    /// <summary>
    /// Builds a replacement item with the same IfcId and GlobalId and the new placement and
    /// representation. A null id gives a Null entry rather than a Value entry that holds a null id.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      return new IfcUnitaryEquipment(Database,IfcId,GlobalId,OwnerHistory,Name,Description,ObjectType,new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,objectPlacementId),new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value,representationId),Tag,PredefinedType);
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Every id reference is remapped through map into the other database. PredefinedType is an
    /// enum, not a reference, so it is passed through unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      IfcId copy_IfcId = IfcId.IfcIdCopy(map);
      Entry<IfcId> copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> copy_Name = Name.IfcIdCopy(map);
      Entry<IfcId> copy_Description = Description.IfcIdCopy(map);
      Entry<IfcId> copy_ObjectType = ObjectType.IfcIdCopy(map);
      Entry<IfcId> copy_ObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> copy_Representation = Representation.IfcIdCopy(map);
      Entry<IfcId> copy_Tag = Tag.IfcIdCopy(map);
      new IfcUnitaryEquipment(other,copy_IfcId,GlobalId,copy_OwnerHistory,copy_Name,copy_Description,copy_ObjectType,copy_ObjectPlacement,copy_Representation,copy_Tag,PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
    {
      // If this item is already in map, it has been copied or matched earlier, so nothing more is
      // done. This also stops the recursion when references lead back here.
      if (!map.ContainsKey(IfcId))
      {
        // Referenced entities are spawned first, so the entries below already point at ids in the
        // target database.
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> name_3 = Name.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> description_4 = Description.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
        // If the GlobalId is already taken in the target, the copy gets a fresh GUID so that it
        // can still be added.
        QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        // The probe object has no database and a Null id and is never registered. It only supplies
        // the content hash and fields that ExistingIfcId uses to find candidates.
        IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcUnitaryEquipment(null,IfcId.Null,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType,contentHash));
        if (existing is { })
        foreach (IfcId x_ in existing.OrderBy(x => x.Id))
        {
          IfcUnitaryEquipment x = (IfcUnitaryEquipment)target.GetObject(x_);
          if (DeepEquals(thisAddOns,x,targetAddOns,false))
          {
            map.Add(IfcId,x_);
            return; // item present in target
          }
        }
        // No equal item was found, so a real copy is made with the next free id. The private
        // constructor does not register it, which is why AddToDatabase is called here explicitly.
        IfcUnitaryEquipment copy = new IfcUnitaryEquipment(target,new IfcId(target.MaxIfcId() + 1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,PredefinedType,contentHash);
        copy.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so any add-on that leads back to
        // this item finds it in map.
        map.Add(IfcId,copy.IfcId);
        if (thisAddOns.TryGetValue(IfcId,out var list) && (list is { }))
        foreach (IfcBase hosted in list.Select(id => Database.GetObject(id)).Where(x => x is { }))
        {
          // Each hosted item that still resolves in the source database is attached to the new
          // copy, with copy.IfcId as the hook.
          hosted.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,copy.IfcId);
        }
      }
    }
    /// <summary>
    /// This item hooks onto nothing (AddOnTo is empty), so the body is empty and the call does
    /// nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item)
    {
      // SameData is stricter than SameContent: it also requires the same GlobalId and
      // OwnerHistory.
      if (item is { } && item is IfcUnitaryEquipment _item && GlobalId == _item.GlobalId && OwnerHistory == _item.OwnerHistory)
        return SameContent(_item);
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      // Compares the attribute entries directly, not the entities they point to. DeepEquals is the
      // one that follows references.
      if (item is { } && item is IfcUnitaryEquipment _item && Name == _item.Name && Description == _item.Description && ObjectType == _item.ObjectType && ObjectPlacement == _item.ObjectPlacement && Representation == _item.Representation && Tag == _item.Tag && PredefinedType == _item.PredefinedType)
        return true;
      return false;
    }
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9)
    {
      Crc32 result = new Crc32();
      result.Add(name_3);
      result.Add(description_4);
      result.Add(objectType_5);
      result.Add(objectPlacement_6);
      result.Add(representation_7);
      result.Add(tag_8);
      // The enum is hashed as its Data flag, followed by its value byte only when a value is
      // present. An unset or null type therefore hashes differently from any real value, and a
      // leftover value byte adds nothing.
      result.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        result.Add((byte)predefinedType_9.Value);
      return result.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike the content hash, this follows each reference through the database and folds in the
    /// hash of the item's add-on set, so two items whose references point to equal entities hash
    /// the same even when their ids differ.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 hash = new Crc32();
      hash.AddDeepHash(Database,Name,addOns);
      hash.AddDeepHash(Database,Description,addOns);
      hash.AddDeepHash(Database,ObjectType,addOns);
      hash.AddDeepHash(Database,ObjectPlacement,addOns);
      hash.AddDeepHash(Database,Representation,addOns);
      hash.AddDeepHash(Database,Tag,addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      // A null addOns dictionary, or a missing entry for this id, gives a null list for
      // DeepHashExpressSet.
      List<IfcId> r_list = addOns is { } && addOns.TryGetValue(IfcId,out var _list) ? _list : null;
      hash.Add(Database.DeepHashExpressSet(r_list,addOns,true));
      return hash.Inverse;
    }
    /// <summary>
    /// Returns false at the first attribute that differs. GlobalId and OwnerHistory are not
    /// compared, just as the hashes leave them out. That lets SpawnDeepCopyTo match an item whose
    /// GUID was reassigned.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      IfcUnitaryEquipment _item = item as IfcUnitaryEquipment;
      if (_item is null) return false;
      if (!Database.DeepEquals(Name,thisAddOns,_item.Database,_item.Name,itemAddOns)) return false;
      if (!Database.DeepEquals(Description,thisAddOns,_item.Database,_item.Description,itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType,thisAddOns,_item.Database,_item.ObjectType,itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement,thisAddOns,_item.Database,_item.ObjectPlacement,itemAddOns)) return false;
      if (!Database.DeepEquals(Representation,thisAddOns,_item.Database,_item.Representation,itemAddOns)) return false;
      if (!Database.DeepEquals(Tag,thisAddOns,_item.Database,_item.Tag,itemAddOns)) return false;
      if (PredefinedType != _item.PredefinedType) return false;
      // Each side looks up its own add-on list in its own dictionary and by its own id, since the
      // two items can live in different databases.
      List<IfcId> r_list = thisAddOns is { } && thisAddOns.TryGetValue(IfcId,out var _list) ? _list : null;
      List<IfcId> itemr_list = itemAddOns is { } && itemAddOns.TryGetValue(_item.IfcId,out var itemr) ? itemr : null;
      return Database.DeepEqualsExpressSet(r_list,thisAddOns,_item.Database,itemr_list,itemAddOns,true);
    }
  } // IfcUnitaryEquipment
} // namespace
