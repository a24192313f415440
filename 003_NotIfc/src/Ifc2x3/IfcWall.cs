/*
 * Models a wall entity with eight positional attributes: a global id and seven reference entries,
 * all passed to the building-element base class. Parsing, writing, copying, hashing and comparison
 * are specialised here for the wall class. The public constructor stores the new object in its
 * database, while the protected one only initialises and leaves storage to its caller. Identity is
 * split in two: SameData also checks the global id and owner history, but the content hash,
 * SameContent, DeepHash and DeepEquals cover only the remaining six entries. Spawn always creates
 * a fresh wall with the next free id and rejects a global id the database already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public class IfcWall : IfcBuildingElement
  {
    public override IfcClassId ClassId() { return IfcClassId.IfcWall; }

    /// <summary>
    /// Hashes only the six content entries, leaving out the global id and owner history, then adds
    /// the object to the database.
    /// </summary>
    public IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    : this(database, id, 
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
      AddToDatabase();
    }

    /// <summary>
    /// This constructor does not add the object, so a derived class can supply its own content hash
    /// and call AddToDatabase itself.
    /// </summary>
    protected IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
    : base(database, id, 
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        contentHash)
    {
    }

    /// <summary>
    /// Walls are never deduplicated by content. Spawn throws if the global id is already mapped;
    /// otherwise it allocates the id one past the current maximum.
    /// </summary>
    public static IfcWall Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception ("IfcWall.Spawn : database already contains guid "+globalId_1.IfcGuid);
      return new IfcWall(db, new IfcId(db.MaxIfcId() + 1), 
          globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// Position 0 holds the global id, which arrives already parsed as globalId_1, so reading
    /// starts at index 1. Each of the seven reference fields falls back to "$" when absent. A parse
    /// failure is logged, replaced by a Null entry holding IfcId.Null, and clears ok, yet the wall
    /// is still built and stored. For example, a list of four strings leaves positions 4 to 7 as
    /// "$".
    /// </summary>
    public static (bool, IfcBase) TryWallFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      string value;

      value = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_4))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectType_5))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectPlacement_6))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> representation_7))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> tag_8))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+      value);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (ok, new IfcWall(database, id, 
          globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }

    public override string ToString()
    {
      // Writes attributes in positional order. Name, Description, ObjectType and Tag go through
      // SelectToIfcString with the database; owner history, placement and representation are
      // written directly.
      return ImportIO.ToIfcString(IfcId) + "= IFCWALL("
        +global::ImportIO.ToIfcString(GlobalId)+","+
        ImportIO.ToIfcString(OwnerHistory)+","+
        ImportIO.SelectToIfcString(Name, Database)+","+
        ImportIO.SelectToIfcString(Description, Database)+","+
        ImportIO.SelectToIfcString(ObjectType, Database)+","+
        ImportIO.ToIfcString(ObjectPlacement)+","+
        ImportIO.ToIfcString(Representation)+","+
        ImportIO.SelectToIfcString(Tag, Database)+");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // A wall reports no references beyond those the base class returns.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every reference entry is remapped through map, and the global id is carried over
      // unchanged. The constructor call below adds the copy to other.
      var ownerHistory_2copy = OwnerHistory.IfcIdCopy(map);
      var name_3copy = Name.IfcIdCopy(map);
      var description_4copy = Description.IfcIdCopy(map);
      var objectType_5copy = ObjectType.IfcIdCopy(map);
      var objectPlacement_6copy = ObjectPlacement.IfcIdCopy(map);
      var representation_7copy = Representation.IfcIdCopy(map);
      var tag_8copy = Tag.IfcIdCopy(map);
      new IfcWall(other, IfcId.IfcIdCopy(map),
          GlobalId, ownerHistory_2copy, name_3copy, description_4copy, objectType_5copy, objectPlacement_6copy, representation_7copy, tag_8copy);
    }

    public override bool SameData(IIfcBase item)
    {
      // Data equality adds the global id and owner history on top of content equality.
      return item != null && item is IfcWall typedItem && GlobalId == typedItem.GlobalId && OwnerHistory == typedItem.OwnerHistory && SameContent(typedItem);
    }

    public override bool SameContent(IIfcBase item)
    {
      // The type test also accepts derived classes, so the ClassId check limits a match to objects
      // that report exactly the wall class.
      return item != null && item is IfcWall typedItem && IfcClassId.IfcWall == typedItem.ClassId() && Name == typedItem.Name && Description == typedItem.Description && ObjectType == typedItem.ObjectType && ObjectPlacement == typedItem.ObjectPlacement && Representation == typedItem.Representation && Tag == typedItem.Tag
          ;
    }

    /// <summary>
    /// Covers the six content entries in attribute order. Because the global id and owner history
    /// are left out, walls that differ only in those two hash alike.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      Obtevia.Crc32 computedValue = new Obtevia.Crc32();
      computedValue.Add(name_3);
      computedValue.Add(description_4);
      computedValue.Add(objectType_5);
      computedValue.Add(objectPlacement_6);
      computedValue.Add(representation_7);
      computedValue.Add(tag_8);
      return computedValue.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      // A wall attaches to no other entity.
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var computedValue = new Obtevia.Crc32();
      // Hashes each content entry through Database with the add-on map, in the same order as the
      // content hash; the global id and owner history are not included.
      computedValue.AddDeepHash(Database, Name, addOns);
      computedValue.AddDeepHash(Database, Description, addOns);
      computedValue.AddDeepHash(Database, ObjectType, addOns);
      computedValue.AddDeepHash(Database, ObjectPlacement, addOns);
      computedValue.AddDeepHash(Database, Representation, addOns);
      computedValue.AddDeepHash(Database, Tag, addOns);
      // Folds in the add-ons listed under this wall's id; a null map or a missing entry passes
      // null on.
      var selfAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp0)) ? tmp0 : null;
      computedValue.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
      return computedValue.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcWall typedItem))
        return false;
      // As in SameContent, a derived object that reports another class id never matches.
      if (IfcClassId.IfcWall != typedItem.ClassId())
        return false;
      // Each reference is resolved through its own side's database, so the walls may come from
      // different databases. The first mismatch ends the comparison.
      if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
       return false;
      if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
       return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns))
       return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns))
       return false;
      if (!Database.DeepEquals(Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns))
       return false;
      if (!Database.DeepEquals(Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
       return false;
      // The add-on lists, looked up by each wall's own id in its own map, are compared last, after
      // every attribute has matched.
      var selfAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp0)) ? tmp0 : null;
      var other = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> tmp1)) ? tmp1 : null;
      return Database.DeepEqualsExpressSet(selfAddOns, thisAddOns,
        typedItem.Database, other, itemAddOns, true);
    }
  }
  
}
