/*
 * Holds one vehicle entity as an immutable record, reads it from parsed attribute strings, writes
 * it back as one text line, copies it into another database and compares it with other instances.
 * The public constructor hashes every attribute except GlobalId and OwnerHistory, hands that hash
 * through the private constructor to the base type and then registers the instance with
 * AddToDatabase. Spawn and AddCopyTo create through that path, while the parser uses the private
 * constructor and leaves the new instance unregistered. SameContent checks the attributes that
 * feed the content hash, and DeepHash and DeepEquals walk the same ones, following references
 * through the database and the add-on lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Only PredefinedType is stored here; the other eight attributes are passed to and held by the
  /// base type.
  /// </summary>
  public sealed class IfcVehicle : IfcTransportationDevice
  {
    /// <summary>
    /// The Entry's Data state tells whether Value holds a set member; the hashing code below reads
    /// Value only in the Value state.
    /// </summary>
    public readonly Entry<IfcVehicleTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcVehicle;
    }



    #region Constructors

    // Constructor for regular instances.
    //   Use this to add new instance to a database.
    public IfcVehicle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVehicleTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // Runs after the private constructor has set PredefinedType, so the instance is complete
      // when it is registered; the content hash was computed from the arguments before the base
      // constructor ran.
      AddToDatabase();
      return;
    }

    // Constructor for temporary instances. The instance is not added to the database.
    private IfcVehicle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVehicleTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    // Spawn does not guarantee that the id is unique in the database.
    public static IfcVehicle Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVehicleTypeEnum> predefinedType_9)
    {
      // A GlobalId already present in db stops creation with an exception before any id is chosen.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcVehicle.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum, e.g. a maximum of 120 gives 121.
      IfcId id = new IfcId(db.MaxIfcId() + 1);
      // Goes through the public constructor, so the new instance is also added to db.
      return new IfcVehicle(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Reads attributes 1 to 8 from data; index 0 is skipped because the GlobalId arrives already
    /// parsed in globalId_1, and any index past the end is read as "$", so a five-item list leaves
    /// indices 5 to 8 as "$". Each failed parse logs an error, clears ok and substitutes a Null
    /// entry, so parsing continues and an instance is always returned, unregistered, with the flag
    /// telling the caller whether every attribute parsed.
    /// </summary>
    public static (bool, IfcBase) TryVehicleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string item;
      bool ok = true;

      item = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        // The Null fallback lets later attributes still be read and the instance still be built
        // after a bad field.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectPlacement_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> representation_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcVehicleTypeEnum> predefinedType_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicle {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcVehicleTypeEnum> from {item}");
        // For the enumerated attribute the fallback uses the NULL member in place of a null id.
        predefinedType_9 = new Entry<IfcVehicleTypeEnum>(DataEntry.Null, IfcVehicleTypeEnum.NULL);
      }

      return (ok, new IfcVehicle(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    #endregion



    #region ToString
    public override string ToString()
    {
      // Writes the attributes in the order the parser reads them, GlobalId first; Name,
      // Description, ObjectType and Tag go through SelectToIfcString with the database, the others
      // through ToIfcString.
      return $"{this.IfcId.ToIfcString()}= IFCVEHICLE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
    }
    #endregion



    /// <summary>
    /// PredefinedType holds no id, so the referenced ids are those of the base attributes.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


    #region Copy
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this instance's own, is translated through map while GlobalId is kept
      // unchanged; the public constructor then registers the copy in other.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
      Entry<IfcVehicleTypeEnum> predefinedType_9 = PredefinedType;
      new IfcVehicle(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    #endregion



    #region SameData, SameContent
    /// <summary>
    /// True only when GlobalId and OwnerHistory match and SameContent holds; a null item or one of
    /// another type gives false.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        IfcVehicle other = item as IfcVehicle;
        if (other != null)
          if (GlobalId == other.GlobalId)
            if (OwnerHistory == other.OwnerHistory)
              return SameContent(other);
      }
      return false;
    }

    /// <summary>
    /// Compares the seven attributes fed to ComputeContentHash and ignores GlobalId and
    /// OwnerHistory, so instances with different GlobalIds can still have the same content.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        IfcVehicle other = item as IfcVehicle;
        if (other != null)
          if (Name == other.Name)
            if (Description == other.Description)
              if (ObjectType == other.ObjectType)
                if (ObjectPlacement == other.ObjectPlacement)
                  if (Representation == other.Representation)
                    if (Tag == other.Tag)
                      if (PredefinedType == other.PredefinedType)
                        return true;
      }
      return false;
    }
    #endregion

    /// <summary>
    /// Feeds the seven content attributes into one CRC-32 in a fixed order; changing that order or
    /// set changes the hash of every instance and must be matched in SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVehicleTypeEnum> predefinedType_9)
    {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, objectType_5);
      ImportIO.Add(crc32, objectPlacement_6);
      ImportIO.Add(crc32, representation_7);
      ImportIO.Add(crc32, tag_8);
      // The state byte is always added and the member only in the Value state, so an unset entry
      // hashes the same whatever member it carries.
      if (predefinedType_9.Data == DataEntry.Value)
      {
        crc32.Add((byte)predefinedType_9.Data);
        crc32.Add((byte)predefinedType_9.Value);
      }
      else
      {
        crc32.Add((byte)predefinedType_9.Data);
      }

      return crc32.Inverse;
    }

    /// <summary>
    /// This entity names no instances that it attaches to as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    #region DeepHash, DeepEquals
    /// <summary>
    /// Hashes each content attribute through AddDeepHash with the database and add-on map, then the
    /// PredefinedType bytes as in ComputeContentHash, then the add-on set registered under this
    /// instance's id; GlobalId and OwnerHistory are left out.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Tag, addOns);
      if (PredefinedType.Data == DataEntry.Value)
      {
        crc32.Add((byte)PredefinedType.Data);
        crc32.Add((byte)PredefinedType.Value);
      }
      else
      {
        crc32.Add((byte)PredefinedType.Data);
      }

      // A null map or no entry for this id gives a null list, which is still passed on to be
      // hashed.
      List<IfcId> addOn = ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> value)) ? value : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks the same attributes in the same order as DeepHash and returns false at the first
    /// difference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!((item as IfcVehicle) is IfcVehicle other))
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns) == false)
        return false;
      // Compared directly because the enumerated value references nothing in the database.
      if (PredefinedType != other.PredefinedType)
        return false;

      // Each side's add-on list is looked up in its own map by its own id, since the two instances
      // may sit in different databases under different ids.
      List<IfcId> thisAddOn = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisValue)) ? thisValue : null;
      List<IfcId> otherAddOn = ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherValue)) ? otherValue : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true))
        return false;

      return true;
    }
    #endregion
  }
}
