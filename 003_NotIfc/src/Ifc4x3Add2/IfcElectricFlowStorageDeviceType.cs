/*
 * Holds one entity record in an IfcDatabase as ten Entry attributes: nine are passed to the base
 * constructor and PredefinedType is declared here. Spawn, the string parser and AddCopyTo each end
 * in the public constructor. That constructor computes a CRC32 content hash and then registers the
 * record with the database. ToString writes the attributes in the same field order the parser
 * reads them. SameData and SameContent compare stored values directly, while DeepHash and
 * DeepEquals pass references through the database and an add-on map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcElectricFlowStorageDeviceType : IfcFlowStorageDeviceType
  {
    /// <summary>
    /// The only attribute this class adds. As an enum it holds no id, so ReferencedIfcIds has
    /// nothing extra to report for it and AddCopyTo carries it over without mapping.
    /// </summary>
    public readonly Entry<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcElectricFlowStorageDeviceType;
    /// <summary>
    /// Public way to build a record. It chains to the private constructor with a content hash made
    /// from every attribute except GlobalId and OwnerHistory, then registers the finished object.
    /// Calling it therefore adds the record to the given database, which Spawn, the parser and
    /// AddCopyTo all depend on.
    /// </summary>
    public IfcElectricFlowStorageDeviceType(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
      : this(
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
    {
      // Registration happens here, after the chained constructor has assigned PredefinedType, so
      // the record is complete when the database receives it.
      AddToDatabase();
    }

    /// <summary>
    /// Assigns fields only and does not register. The hash arrives as a parameter because the
    /// public constructor has to compute it from its arguments inside the constructor chain, before
    /// the base constructor runs.
    /// </summary>
    private IfcElectricFlowStorageDeviceType(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10,
      uint contentHash)
      : base(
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
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Creates a record with a fresh id in db. The id is one above the current maximum, so if
    /// MaxIfcId() returns 41 the new record gets id 42.
    /// </summary>
    public static IfcElectricFlowStorageDeviceType Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
    {
      // A GlobalId may occur only once per database. If it already exists, an exception stops the
      // spawn before any record is built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcElectricFlowStorageDeviceType.Spawn : database already contains guid "
          + globalId_1.IfcGuid);

      return new IfcElectricFlowStorageDeviceType(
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
    /// Builds a record from attribute strings taken from one entity line; the caller has already
    /// parsed id and GlobalId. data[0] is not read here, and data[1] through data[9] feed
    /// OwnerHistory through PredefinedType. A field that fails to parse logs an error, clears valid
    /// and gets a Null entry, and parsing goes on. As a result a record is built and registered
    /// even when the returned flag is false.
    /// </summary>
    public static (bool, IfcBase) TryElectricFlowStorageDeviceTypeFromIfcString(
      IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var valid = true;
      // An index past the end of data is read as "$" instead of throwing. For example, a list with
      // six items leaves RepresentationMaps through PredefinedType to be parsed from "$".
      var num1 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(num1, out ownerHistory_2))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num1);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(num2, out name_3))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num2);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num3 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(num3, out description_4))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num3);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(num4, out applicableOccurrence_5))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num4);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num5 = 5 < data.Count ? data[5] : "$";
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(num5, out hasPropertySets_6))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "
          + num5);
        // Collection attributes fall back to ImportIO.EmptyIfcIdCollection with a Null tag, unlike
        // the IfcId.Null used for single references.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      var num6 = 6 < data.Count ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(num6, out representationMaps_7))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "
          + num6);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      var num7 = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(num7, out tag_8))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num7);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num8 = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(num8, out elementType_9))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num8);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num9 = 9 < data.Count ? data[9] : "$";
      Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(num9, out predefinedType_10))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDeviceType "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricFlowStorageDeviceTypeEnum> from "
          + num9);
        // The enum fallback pairs a Null tag with the NULL member. ComputeContentHash hashes this
        // form as a single tag byte.
        predefinedType_10 = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowStorageDeviceTypeEnum.NULL);
      }

      // Goes through the public constructor, so the record is added to database whatever valid
      // says. Callers learn of parse errors only from the flag and the logged messages.
      return (valid, new IfcElectricFlowStorageDeviceType(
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
    /// Writes the id, the uppercase entity keyword and all ten attributes, comma-separated in parse
    /// order. Name, Description, ApplicableOccurrence, Tag and ElementType go through
    /// SelectToIfcString, which is also given Database. OwnerHistory, the two collections and
    /// PredefinedType use ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICFLOWSTORAGEDEVICETYPE("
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
    }

    /// <summary>
    /// Adds no ids of its own, because the only attribute declared here is an enum.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Copies this record into other, mapping its own id and every reference through map; GlobalId
    /// and PredefinedType are carried over unchanged. The new object is not kept because the public
    /// constructor already registers it in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      var elementType_9 = ElementType.IfcIdCopy(map);
      new IfcElectricFlowStorageDeviceType(
        other,
        ifcId,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        representationMaps_7,
        tag_8,
        elementType_9,
        PredefinedType);
    }

    /// <summary>
    /// Full equality: a different type returns false, then GlobalId and OwnerHistory are checked
    /// before everything SameContent compares.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (!(item is IfcElectricFlowStorageDeviceType ifcElectricFlowStorageDeviceType))
        return false;
      if (GlobalId != ifcElectricFlowStorageDeviceType.GlobalId)
        return false;
      return OwnerHistory == ifcElectricFlowStorageDeviceType.OwnerHistory && SameContent(ifcElectricFlowStorageDeviceType);
    }

    /// <summary>
    /// Compares the attributes that feed ComputeContentHash, in the same order, and stops at the
    /// first difference. HasPropertySets uses the set comparison, matching AddExpressSet in the
    /// hash. RepresentationMaps uses ContentEquals, matching the plain Add there.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (!(item is IfcElectricFlowStorageDeviceType ifcElectricFlowStorageDeviceType))
        return false;
      if (Name != ifcElectricFlowStorageDeviceType.Name)
        return false;
      if (Description != ifcElectricFlowStorageDeviceType.Description)
        return false;
      if (ApplicableOccurrence != ifcElectricFlowStorageDeviceType.ApplicableOccurrence)
        return false;
      if (!HasPropertySets.ContentEqualsExpressSet(ifcElectricFlowStorageDeviceType.HasPropertySets))
        return false;
      if (!RepresentationMaps.ContentEquals(ifcElectricFlowStorageDeviceType.RepresentationMaps))
        return false;
      if (Tag != ifcElectricFlowStorageDeviceType.Tag)
        return false;
      if (ElementType != ifcElectricFlowStorageDeviceType.ElementType)
        return false;
      return PredefinedType == ifcElectricFlowStorageDeviceType.PredefinedType;
    }

    /// <summary>
    /// Folds Name through PredefinedType into a CRC32 and returns its Inverse. GlobalId and
    /// OwnerHistory stay out, so two records that differ only in those two get the same content
    /// hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_10)
    {
      var crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      // An enum entry adds its Data tag byte, plus the enum as a second byte only when that tag is
      // Value. A Null entry therefore adds one byte and a set entry adds two.
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc32.Add((byte)predefinedType_10.Value);
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns no entities for this record to attach to.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Follows the order of ComputeContentHash, but hands each reference to ImportDeepComparison
    /// together with Database and addOns instead of adding it by id. The last step mixes in the
    /// hash of the add-ons listed for this record's IfcId.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn)
    {
      var crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, ElementType, addOns);
      crc32.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte) PredefinedType.Value);
      var itemAdds = new List<IfcId>();
      // fromAddOns is null when no map is given or the map has no entry for this IfcId; otherwise
      // it is that entry's list.
      var fromAddOns = addOns == null
                       || !addOns.TryGetValue(IfcId, out itemAdds)
                       ? null
                       : itemAdds;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, fromAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns false for null or a different type. It then compares each attribute across the two
    /// databases, this side with thisAddOns and item's side with itemAddOns, and returns at the
    /// first mismatch. The add-on lists of both records are compared last.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcElectricFlowStorageDeviceType ifcElectricFlowStorageDeviceType))
        return false;

      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.ApplicableOccurrence, itemAddOns))
        return false;
      // HasPropertySets uses the set variant here as well, keeping DeepEquals in step with
      // DeepHash and SameContent.
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.RepresentationMaps, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.Tag, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)ifcElectricFlowStorageDeviceType.Database, ifcElectricFlowStorageDeviceType.ElementType, itemAddOns))
        return false;
      // PredefinedType holds no reference, so it is compared directly.
      if (PredefinedType != ifcElectricFlowStorageDeviceType.PredefinedType)
        return false;

      var itemAdds = new List<IfcId>();
      var fromAddOns = thisAddOns == null
                       || !thisAddOns.TryGetValue(IfcId, out itemAdds)
                         ? null
                         : itemAdds;
      // The other record's add-ons are looked up in itemAddOns under that record's own IfcId, not
      // in thisAddOns.
      var itemAdds2 = new List<IfcId>();
      var fromAddOns2 = itemAddOns == null
                        || !itemAddOns.TryGetValue(ifcElectricFlowStorageDeviceType.IfcId, out itemAdds2)
                          ? null
                          : itemAdds2;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, fromAddOns, thisAddOns, ifcElectricFlowStorageDeviceType.Database, fromAddOns2, itemAddOns, true);
    }
  }
}
