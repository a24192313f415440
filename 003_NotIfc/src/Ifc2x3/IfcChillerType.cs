/*
 * Holds one chiller type entity and its PredefinedType enum, and ties it to an IfcDatabase.
 * Entities come from parsing attribute strings, from Spawn with a fresh id, or from copying into
 * another database with id translation, and ToString writes each back as one IFCCHILLERTYPE line.
 * Besides single references the entity carries two id lists, HasPropertySets and
 * RepresentationMaps, which are handled differently throughout: HasPropertySets goes through the
 * ExpressSet variants of the hash and comparison helpers, and RepresentationMaps through the plain
 * ones. The content hash, SameContent, DeepHash and DeepEquals all follow that split, so a change
 * to how one list is compared has to be made in all four.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// PredefinedType is the only field stored here; every other attribute is handed through the base
  /// constructor to IfcEnergyConversionDeviceType.
  /// </summary>
  public sealed class IfcChillerType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Holds IfcChillerTypeEnum.NULL in a Null entry when parsing fails.
    /// </summary>
    public readonly Entry<IfcChillerTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcChillerType; }

    /// <summary>
    /// Computes the content hash from every attribute except GlobalId and OwnerHistory, hands it
    /// down through the private constructor, and calls AddToDatabase only once PredefinedType is
    /// set.
    /// </summary>
    public IfcChillerType(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcChillerTypeEnum> predefinedType_10) :
      this(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10,
        ComputeContentHash(
          name_3,
          description_4,
          applicableOccurrence_5,
          hasPropertySets_6,
          representationMaps_7,
          tag_8,
          elementType_9,
          predefinedType_10))
    { AddToDatabase(); }

    /// <summary>
    /// Private so that the content hash always comes from ComputeContentHash over the same
    /// arguments and cannot be supplied separately.
    /// </summary>
    private IfcChillerType(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcChillerTypeEnum> predefinedType_10,
      uint contentHash) :
      base(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        contentHash)
    {
      // This must be set before the public constructor's AddToDatabase call, because the hash
      // passed to the base already covers it.
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Creates and registers a new entity under an id one above the current maximum; if MaxIfcId
    /// returns 99, for example, the new entity gets 100.
    /// </summary>
    public static IfcChillerType Spawn(
      IfcDatabase db,
      Obtevia.QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcChillerTypeEnum> predefinedType_10)
    {
      // A GUID already in the database makes Spawn throw, so no second entity with that GUID is
      // built through this path.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcChillerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcChillerType(
        db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        predefinedType_10);
    }

    /// <summary>
    /// Rebuilds an entity from the attribute strings of one parsed line, where data[1] to data[9]
    /// map in order to OwnerHistory through PredefinedType; the GUID arrives already parsed, so
    /// data[0] is not read.
    /// </summary>
    public static (bool, IfcBase) TryChillerTypeFromIfcString(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      List<string> data)
    {
      var success = true;
      string d;

      // Any position past the end of data reads as "$", the STEP token for an unset attribute; a
      // row of 4 items, for example, leaves positions 4 to 9 as "$".
      d = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(d, out ownerHistory_2))
      {
        // A failed field logs a warning and clears success but does not stop the parse, so the
        // remaining fields are still read.
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(d, out name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(d, out description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(d, out applicableOccurrence_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(d, out hasPropertySets_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
        // A list that fails to parse falls back to a Null entry holding
        // ImportIO.EmptyIfcIdCollection, not a collection built from the bad string.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      d = 6 < data.Count ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(d, out representationMaps_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      d = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(d, out tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(d, out elementType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      d = 9 < data.Count ? data[9] : "$";
      Entry<IfcChillerTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(d, out predefinedType_10))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcChillerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcChillerTypeEnum> from " + d);
        // An enum that fails to parse falls back to a Null entry holding IfcChillerTypeEnum.NULL.
        predefinedType_10 = new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL);
      }

      // The entity is built, and so registered, even when success is false; the caller must check
      // the flag to know that some fields are fallbacks.
      return (
        success,
        new IfcChillerType(
          database,
          id,
          globalId_1,
          ownerHistory_2,
          name_3,
          description_4,
          applicableOccurrence_5,
          hasPropertySets_6,
          representationMaps_7,
          tag_8,
          elementType_9,
          predefinedType_10));
    }

    /// <summary>
    /// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
    /// SelectToIfcString with the database; OwnerHistory, the two lists and the enum use plain
    /// ToIfcString.
    /// </summary>
    public override string ToString() =>
          IfcId.ToIfcString() + "= IFCCHILLERTYPE("
      + GlobalId.ToIfcString() + ","
      + OwnerHistory.ToIfcString() + ","
      + Name.SelectToIfcString(Database) + ","
      + Description.SelectToIfcString(Database) + ","
      + ApplicableOccurrence.SelectToIfcString(Database) + ","
      + HasPropertySets.ToIfcString() + ","
      + RepresentationMaps.ToIfcString() + ","
      + Tag.SelectToIfcString(Database) + ","
      + ElementType.SelectToIfcString(Database) + ","
      + PredefinedType.ToIfcString()
      + ");";

    /// <summary>
    /// PredefinedType is an enum and names no entity, so the base attributes are the only source of
    /// referenced ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// Copies into another database, translating this entity's id, each single reference and both
    /// id lists through map, while the GUID and PredefinedType are reused as they are. The public
    /// constructor registers the copy in other, so nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var elementCopy = IfcId.IfcIdCopy(map);
      var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
      var nameCopy = Name.IfcIdCopy(map);
      var descriptionCopy = Description.IfcIdCopy(map);
      var applicableOccurrenceCopy = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySetsCopy = HasPropertySets.IfcIdCopy(map);
      var representationMapsCopy = RepresentationMaps.IfcIdCopy(map);
      var tagCopy = Tag.IfcIdCopy(map);
      var elementTypeCopy = ElementType.IfcIdCopy(map);

      new IfcChillerType(
        other,
        elementCopy,
        GlobalId,
        ownerHistoryCopy,
        nameCopy,
        descriptionCopy,
        applicableOccurrenceCopy,
        hasPropertySetsCopy,
        representationMapsCopy,
        tagCopy,
        elementTypeCopy,
        PredefinedType);
    }

    /// <summary>
    /// Full equality: GlobalId and OwnerHistory must match as well, on top of everything
    /// SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      IfcChillerType other;
      return
           item is not null
        && (object)(other = item as IfcChillerType) is not null
        && GlobalId == other.GlobalId
        && OwnerHistory == other.OwnerHistory
        && SameContent(other);
    }
    /// <summary>
    /// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
    /// ContentEquals, matching AddExpressSet and Add in ComputeContentHash; the two have to change
    /// together.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      IfcChillerType other;
      return
           item is not null
        && (object)(other = item as IfcChillerType) is not null
        && Name == other.Name
        && Description == other.Description
        && ApplicableOccurrence == other.ApplicableOccurrence
        && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
        && RepresentationMaps.ContentEquals(other.RepresentationMaps)
        && Tag == other.Tag
        && ElementType == other.ElementType
        && PredefinedType == other.PredefinedType;
    }

    /// <summary>
    /// Feeds the content attributes to the CRC in a fixed order, with HasPropertySets through
    /// AddExpressSet; the result is passed to the base as the content hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcChillerTypeEnum> predefinedType_10)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The enum adds its state byte, and its value byte only when the entry holds a value. Any
      // entry not in DataEntry.Value therefore adds one byte whatever sits in Value, and a set
      // entry adds two.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Hashes through references: each id-valued attribute and both lists go through the database
    /// with the add-on map, HasPropertySets through AddDeepHashExpressSet. The enum is added as in
    /// ComputeContentHash, and the add-on list stored under this entity's own id is hashed last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      // A null map, or no entry for this id, passes null, which covers entities with no add-ons.
      crc.Add(
        Database.DeepHashExpressSet(
          addOns is not null
            && addOns.TryGetValue(IfcId, out var thisAddOns)
            ? thisAddOns
            : null,
          addOns,
          true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash field by field and returns false at the first mismatch, with
    /// HasPropertySets compared through DeepEqualsExpressSet and RepresentationMaps through plain
    /// DeepEquals.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item is null)
        return false;
      IfcChillerType item_cast;
      if ((object)(item_cast = item as IfcChillerType) is null)
        return false;

      if (!Database.DeepEquals(Name, thisAddOns, item_cast.Database, item_cast.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, item_cast.Database, item_cast.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_cast.Database, item_cast.ApplicableOccurrence, itemAddOns))
        return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_cast.Database, item_cast.HasPropertySets, itemAddOns))
        return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, item_cast.Database, item_cast.RepresentationMaps, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, item_cast.Database, item_cast.Tag, itemAddOns))
        return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, item_cast.Database, item_cast.ElementType, itemAddOns))
        return false;
      // The enum needs no database lookup and is compared directly with the Entry operator.
      if (PredefinedType != item_cast.PredefinedType)
        return false;
      // The add-on lists come last, each looked up under its own entity's id, with null when the
      // map is null or holds no entry for that id.
      return Database.DeepEqualsExpressSet(
        thisAddOns is not null
          && thisAddOns.TryGetValue(IfcId, out var addOns0)
          ? addOns0
          : null,
        thisAddOns,
        item_cast.Database,
        itemAddOns is not null
          && itemAddOns.TryGetValue(item_cast.IfcId, out var addOns1)
          ? addOns1
          : null,
        itemAddOns,
        true);
    }
  }
}
