/*
 * Represents an air terminal: eight attributes handled by the base class plus a predefined type
 * held here. The public constructor computes a content hash over everything except GlobalId and
 * OwnerHistory and then registers the entity. Spawn refuses a GlobalId the database already holds
 * and otherwise assigns the next free id; it does no content-based reuse. The parse method reads
 * fields 1 to 8 by position, because the GlobalId arrives already parsed. SameData adds the
 * GlobalId and OwnerHistory checks on top of SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed partial class IfcAirTerminal : IfcFlowTerminal
  {
    /// <summary>
    /// An entry can be null; parsing then stores IfcAirTerminalTypeEnum.NULL as its placeholder
    /// value.
    /// </summary>
    public readonly Entry<IfcAirTerminalTypeEnum> PredefinedType;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcAirTerminal;
    }


    /// <summary>
    /// GlobalId and OwnerHistory are passed to the base class but left out of the hash, so entities
    /// that differ only there share a content hash.
    /// </summary>
    public IfcAirTerminal(IfcDatabase database, IfcId id, 
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9) 
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
             ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }


    /// <summary>
    /// Sets PredefinedType only after the base constructor runs, and the public constructor
    /// registers the entity only after that.
    /// </summary>
    private IfcAirTerminal(IfcDatabase database, IfcId id, 
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9,
      uint contentHash) 
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }


    public static IfcAirTerminal Spawn(IfcDatabase db, 
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9) 
    {
      // Throws when the database already has an entity with this GlobalId, so a second Spawn with
      // the same guid fails.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception("IfcAirTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, for example 41 when MaxIfcId returns 40.
      return new IfcAirTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }


    public static (bool, IfcBase) TryAirTerminalFromIfcString(IfcDatabase database, IfcId id, 
       QGuid globalId_1, List<string> data)
    {
      string str;

      bool flag = true;

      // Index 0 holds the GlobalId, so parsing starts at 1. A field past the end is read as "$". A
      // failure logs a warning, sets flag to false and stores a null entry.
      str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcAirTerminalTypeEnum> predefinedType_9))
      {
        flag = false;
        Messages.Handle(Messages.Type.Warning, "IfcAirTerminal " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAirTerminalTypeEnum> from " + str);
        // A predefined type that cannot be read becomes a null entry with the NULL placeholder.
        predefinedType_9 = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL);
      }

      // The entity is registered even if some fields failed, so the caller must check the returned
      // flag.
      return (flag, new IfcAirTerminal(database, 
      id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }


    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written through the database with
      // SelectToIfcString, while the other ids are written directly.
      return this.IfcId.ToIfcString() + "= IFCAIRTERMINAL(" + 
        GlobalId.ToIfcString() + "," + 
        OwnerHistory.ToIfcString() + "," + 
        Name.SelectToIfcString(Database) + "," + 
        Description.SelectToIfcString(Database) + "," + 
        ObjectType.SelectToIfcString(Database) + "," + 
        ObjectPlacement.ToIfcString() + "," + 
        Representation.ToIfcString() + "," + 
        Tag.SelectToIfcString(Database) + "," + 
        PredefinedType.ToIfcString() + ");";
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newIfcId = this.IfcId.IfcIdCopy(map);
      var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var newName = Name.IfcIdCopy(map);
      var newDescription = Description.IfcIdCopy(map);
      var newObjectType = ObjectType.IfcIdCopy(map);
      var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      var newRepresentation = Representation.IfcIdCopy(map);
      var newTag = Tag.IfcIdCopy(map);
      // GlobalId and PredefinedType are copied as they are and the ids are remapped through map.
      // The public constructor registers the copy without Spawn's GlobalId check.
      new IfcAirTerminal(other, 
      newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
    }


    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcAirTerminal item1)
      {
        // Identity fields are checked first, and only when they match does the comparison go on to
        // the content attributes.
        if (GlobalId == (item1).GlobalId &&
        OwnerHistory == (item1).OwnerHistory) return SameContent(item);
      }
      return false;
    }


    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcAirTerminal item1)
      {
        // Compares the same seven attributes that ComputeContentHash covers.
        if (Name == (item1).Name &&
        Description == (item1).Description &&
        ObjectType == (item1).ObjectType &&
        ObjectPlacement == (item1).ObjectPlacement &&
        Representation == (item1).Representation &&
        Tag == (item1).Tag &&
        PredefinedType == (item1).PredefinedType) return true;
      }
      return false;
    }


    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9)
    {
      Crc32 c = new Crc32();
      ImportIO.Add(c, name_3);
      ImportIO.Add(c, description_4);
      ImportIO.Add(c, objectType_5);
      ImportIO.Add(c, objectPlacement_6);
      ImportIO.Add(c, representation_7);
      ImportIO.Add(c, tag_8);
      // The data flag is hashed on its own, so a null entry and a valued entry differ. A null
      // entry adds one byte and a valued entry adds two, with the enum cast to a byte.
      c.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        c.Add((byte)predefinedType_9.Value);
      return c.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
  }
}
