/*
 * Holds one vehicle type entity as an immutable record with the same life cycle as the vehicle
 * occurrence: the public constructor hashes all attributes except GlobalId and OwnerHistory and
 * registers the instance, Spawn and AddCopyTo create through it, and the parser builds
 * unregistered instances through the private constructor. Beside single references it carries two
 * id collections, HasPropertySets and RepresentationMaps, which are kept apart throughout: the
 * first always goes through the ExpressSet variants of hashing and comparison, the second through
 * the plain ones. SameData, SameContent, DeepHash and DeepEquals cover the same attribute groups,
 * with the instance's add-on set folded into the deep checks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Only PredefinedType is stored here; the other nine attributes, including both id collections,
  /// are passed to and held by the base type.
  /// </summary>
  public sealed class IfcVehicleType : IfcTransportationDeviceType
  {
    /// <summary>
    /// The Entry's Data state tells whether Value holds a set member; the hashing code below reads
    /// Value only in the Value state.
    /// </summary>
    public readonly Entry<IfcVehicleTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcVehicleType;
    }



    #region Constructors

    // Constructor for regular instances.
    //   Use this to add new instance to a database.
    public IfcVehicleType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVehicleTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Runs after PredefinedType is set, so the instance is complete when registered; the content
      // hash was computed from the arguments before the base constructor ran.
      AddToDatabase();
      return;
    }

    // Constructor for temporary instances. The instance is not added to the database.
    private IfcVehicleType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVehicleTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    // Spawn does not guarantee that the id is unique in the database.
    public static IfcVehicleType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVehicleTypeEnum> predefinedType_10)
    {
      // A GlobalId already present in db stops creation with an exception before any id is chosen.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcVehicleType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one above the current maximum, e.g. a maximum of 57 gives 58.
      IfcId id = new IfcId(db.MaxIfcId() + 1);
      // Goes through the public constructor, so the new instance is also added to db.
      return new IfcVehicleType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads attributes 1 to 9 from data, skipping index 0 because the GlobalId arrives already
    /// parsed; any index past the end is read as "$", so a seven-item list leaves indices 7 to 9 as
    /// "$". Every failed parse logs an error, clears ok and substitutes a Null entry, so an
    /// unregistered instance is always returned and the flag tells the caller whether every
    /// attribute parsed.
    /// </summary>
    public static (bool, IfcBase) TryVehicleTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string item;
      // Stays true only if all nine attributes parse.
      bool ok = true;

      item = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        // The Null fallback lets later attributes still be read and the instance still be built
        // after a bad field.
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> applicableOccurrence_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
        // A failed collection is stored as a Null entry around the shared empty collection rather
        // than a null reference, so code that reads the collection still gets an object.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      item = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
        // Same fallback as HasPropertySets, again holding the shared empty collection.
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      item = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> elementType_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {item}");
        elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }

      item = (9 < data.Count) ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcVehicleTypeEnum> predefinedType_10))
      {
        ok = false;
        Messages.Handle(Messages.Type.Error, $"IfcVehicleType {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcVehicleTypeEnum> from {item}");
        // For the enumerated attribute the fallback uses the NULL member in place of a null id.
        predefinedType_10 = new Entry<IfcVehicleTypeEnum>(DataEntry.Null, IfcVehicleTypeEnum.NULL);
      }

      // The content hash is computed from the final values, fallbacks included.
      return (ok, new IfcVehicleType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }
    #endregion



    #region ToString
    public override string ToString()
    {
      // Writes the attributes in the order the parser reads them; Name, Description,
      // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the database,
      // while both collections and the remaining attributes go through ToIfcString.
      return $"{this.IfcId.ToIfcString()}= IFCVEHICLETYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
    }
    #endregion



    /// <summary>
    /// PredefinedType holds no id, so the referenced ids are those of the base attributes.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


    #region Copy
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, this instance's own and each one inside both collections, is translated through
      // map, while GlobalId is kept unchanged and the public constructor registers the copy in
      // other.
      IfcId id = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
      // Copied as is because an enumerated value references no instance.
      Entry<IfcVehicleTypeEnum> predefinedType_10 = PredefinedType;
      new IfcVehicleType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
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
        IfcVehicleType other = item as IfcVehicleType;
        if (other != null)
          if (GlobalId == other.GlobalId)
            if (OwnerHistory == other.OwnerHistory)
              return SameContent(other);
      }
      return false;
    }

    /// <summary>
    /// Compares the eight attributes fed to ComputeContentHash, with HasPropertySets through
    /// ContentEqualsExpressSet and RepresentationMaps through ContentEquals, and ignores GlobalId
    /// and OwnerHistory.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        IfcVehicleType other = item as IfcVehicleType;
        if (other != null)
          if (Name == other.Name)
            if (Description == other.Description)
              if (ApplicableOccurrence == other.ApplicableOccurrence)
                if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
                  if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
                    if (Tag == other.Tag)
                      if (ElementType == other.ElementType)
                        if (PredefinedType == other.PredefinedType)
                          return true;
      }
      return false;
    }
    #endregion

    /// <summary>
    /// Feeds the eight content attributes into one CRC-32 in a fixed order; changing that order or
    /// set changes the hash of every instance and must be matched in SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcVehicleTypeEnum> predefinedType_10)
    {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      // HasPropertySets goes through AddExpressSet and RepresentationMaps through Add; each must
      // stay paired with the comparison SameContent uses for the same attribute.
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      // The state byte is always added and the member only in the Value state, so an unset entry
      // hashes the same whatever member it carries.
      if (predefinedType_10.Data == DataEntry.Value)
      {
        crc32.Add((byte)predefinedType_10.Data);
        crc32.Add((byte)predefinedType_10.Value);
      }
      else
      {
        crc32.Add((byte)predefinedType_10.Data);
      }

      return crc32.Inverse;
    }

    /// <summary>
    /// This entity names no instances that it attaches to as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    #region DeepHash, DeepEquals
    /// <summary>
    /// Hashes each content attribute with the database and add-on map, then the PredefinedType
    /// bytes as in ComputeContentHash, then the add-on set registered under this instance's id;
    /// GlobalId and OwnerHistory are left out.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
      // HasPropertySets takes the ExpressSet variant, which receives the database without the cast
      // the other calls use.
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ElementType, addOns);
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
      if (!((item as IfcVehicleType) is IfcVehicleType other))
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns) == false)
        return false;

      // HasPropertySets is compared with the ExpressSet variant, matching how DeepHash treats it,
      // while RepresentationMaps below uses the plain one.
      if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns) == false)
        return false;

      if (ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns) == false)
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
