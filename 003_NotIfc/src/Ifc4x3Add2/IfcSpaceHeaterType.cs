using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// The space heater type defines the type information of elements that are used to heat up interior spaces, which includes the commonly known radiators, but may also include electric space heaters other types of heating devices. The latter are less common found and may be covered by the subtype USERDEFINED.
  /// HISTORY: New entity in IFC4.
  /// NOTE This object is intended for special purpose only. For typical use, see IfcEnergyConversionDeviceType.
  /// </summary>
  public sealed class IfcSpaceHeaterType : IfcFlowTerminalType
  {
    /// <summary>
    /// Predefined generic types for a space heater which are specific to the type definition.
    /// </summary>
    public readonly Entry<IfcSpaceHeaterTypeEnum> PredefinedType;

    /// <inheritdoc/>
    public override IfcClassId ClassId() => IfcClassId.IfcSpaceHeaterType;

    /// <summary>
    /// Constructor that computes the content hash and adds the entity to the database.
    /// CONCEPTUAL NOTE A particular space heater driven by medium carried in space heater (such as a hot water heater), is an instance of IfcSpaceHeater. IfcSpaceHeaterType contains no attributes beyond those already given at the IfcTypeObject level.
    /// </summary>
    /// <param name="database">The database to which this entity belongs.</param>
    /// <param name="id">The entity's unique ID.</param>
    /// <param name="globalId_1">Global Id for this object occurrence.</param>
    /// <param name="ownerHistory_2">Owner history of this object occurrence.</param>
    /// <param name="name_3">Name of this entity.</param>
    /// <param name="description_4">Description providing further details of this entity.</param>
    /// <param name="applicableOccurrence_5">Identifies the occurrence that will be created from this type.</param>
    /// <param name="hasPropertySets_6">Property set definitions in the form of IfcPropertySetDefinition that define the additional properties.</param>
    /// <param name="representationMaps_7">Defines the shape representations of the type by use of a set of IfcRepresentationMaps (repeated usage of same representation). Only representations of the shape aspect (as indicated by use of IfcShapeAspect) are permitted. This includes 'Body', 'Facetation', 'Reference', 'CoG', and similar shape aspects as indicated by the list of pre-defined subtypes of IfcShapeAspect. These representation items define the shape of the type, when instantiating the corresponding occurrence objects. It is header by IfcTypeObject.HasPropertySets.
    /// NOTE For application of more than one representation to the type definition please refer to IfcProductRepresentation.
    /// HISTORY: As of IFC4 only IfcShapeAspects are permitted.</param>
    /// <param name="tag_8">The tag (label), the identification number, which should appear on the physical instance of the type as well as on the occurrence.</param>
    /// <param name="elementType_9">Optional designation of the element type according to the project library or manufacturer's catalogue, further specified by PredefinedType.
    /// HISTORY: New attribute in IFC4. </param>
    /// <param name="predefinedType_10">Predefined generic types for a space heater which are specific to the type definition.</param>
    public IfcSpaceHeaterType(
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
        Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
    : this(
          database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
          predefinedType_10,
          ComputeContentHash(
            name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
            predefinedType_10))
    {
      // Every creation path (Spawn, parsing and AddCopyTo) goes through this constructor, so each
      // of them registers the entity in the database it was given.
      AddToDatabase();
    }

    /// <inheritdoc/>
    IfcSpaceHeaterType(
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
        Entry<IfcSpaceHeaterTypeEnum> predefinedType_10,
        uint contentHash)
    : base(
          database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
          contentHash)
    {
      // The content hash is worked out before this constructor runs and is passed to the base, so
      // the base gets it before PredefinedType is assigned here.
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Spawns a new instance of IfcSpaceHeaterType, with Id one higher that the current maximum Id in the database.
    /// </summary>
    /// <param name="db">Database to which the spawned instance is added.</param>
    /// <param name="globalId_1">Global Id for this object occurrence.</param>
    /// <param name="ownerHistory_2">Owner history of this object occurrence.</param>
    /// <param name="name_3">Name of this entity.</param>
    /// <param name="description_4">Description providing further details of this entity.</param>
    /// <param name="applicableOccurrence_5">Identifies the occurrence that will be created from this type.</param>
    /// <param name="hasPropertySets_6">Property set definitions in the form of IfcPropertySetDefinition that define the additional properties.</param>
    /// <param name="representationMaps_7">Defines the shape representations of the type by use of a set of IfcRepresentationMaps (repeated usage of same representation). Only representations of the shape aspect (as indicated by use of IfcShapeAspect) are permitted. This includes 'Body', 'Facetation', 'Reference', 'CoG', and similar shape aspects as indicated by the list of pre-defined subtypes of IfcShapeAspect. These representation items define the shape of the type, when instantiating the corresponding occurrence objects. It is header by IfcTypeObject.HasPropertySets.
    /// NOTE For application of more than one representation to the type definition please refer to IfcProductRepresentation.
    /// HISTORY: As of IFC4 only IfcShapeAspects are permitted.</param>
    /// <param name="tag_8">The tag (label), the identification number, which should appear on the physical instance of the type as well as on the occurrence.</param>
    /// <param name="elementType_9">Optional designation of the element type according to the project library or manufacturer's catalogue, further specified by PredefinedType.
    /// HISTORY: New attribute in IFC4. </param>
    /// <param name="predefinedType_10">Predefined generic types for a space heater which are specific to the type definition.</param>
    public static IfcSpaceHeaterType Spawn(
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
        Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
    {
      // A GlobalId may appear only once per database. A duplicate throws instead of creating a
      // second entity.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception($"{nameof(IfcSpaceHeaterType)}.Spawn : database already contains guid {globalId_1.IfcGuid}");
      // The new Id is one above the current maximum. If the database's maximum is 41, the spawned
      // entity gets Id 42.
      return new IfcSpaceHeaterType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6,
                   representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <inheritdoc/>
    public static (bool success, IfcBase item)
    TrySpaceHeaterTypeFromIfcString(
        IfcDatabase database,
        IfcId id,
        QGuid globalId_1,
        List<string> data)
    {
      var success = true;
      // Index 0 holds the GlobalId, which arrives already parsed as globalId_1. A field missing
      // from a short record is read as "$" (unset), so a record with only four fields still
      // parses, and the remaining attributes become unset.
      var str = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
      {
        // A field that fails to parse does not stop parsing. The flag records the failure, a
        // warning is logged, and the attribute is replaced with an unset entry.
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> "
        + $"from {str}");
        // An unparsable collection falls back to an unset entry holding an empty collection, never
        // a null reference, so later set operations still have a collection to work on.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> "
        + $"from {str}");
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      str = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcSpaceHeaterTypeEnum> predefinedType_10))
      {
        success = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceHeaterType)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum> "
        + $"from {str}");
        // An unparsable enum falls back to unset with the NULL member. Its hash then contributes
        // only the Data flag.
        predefinedType_10 = new Entry<IfcSpaceHeaterTypeEnum>(DataEntry.Null, IfcSpaceHeaterTypeEnum.NULL);
      }
      // The entity is built and added to the database even when success is false. Callers must
      // check the flag to tell a complete record from one with substituted defaults.
      return (success, new IfcSpaceHeaterType(
                 database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
                 hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <inheritdoc/>
    public override string ToString() =>
    $"{ImportIO.ToIfcString(IfcId)}= {nameof(IfcSpaceHeaterType).ToUpper()}(" +
    $"{(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)});";

    /// <inheritdoc/>
    public override IEnumerable<IfcId> ReferencedIfcIds() =>
      base.ReferencedIfcIds();

    /// <inheritdoc/>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every Id is translated through map into the numbering of the target database, including
      // this entity's own Id.
      var idCopy = IfcId.IfcIdCopy(map);
      var ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
      var name_3Copy = Name.IfcIdCopy(map);
      var description_4Copy = Description.IfcIdCopy(map);
      var applicableOccurrence_5Copy = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_6Copy = HasPropertySets.IfcIdCopy(map);
      var representationMaps_7Copy = RepresentationMaps.IfcIdCopy(map);
      var tag_8Copy = Tag.IfcIdCopy(map);
      var elementType_9Copy = ElementType.IfcIdCopy(map);
      // GlobalId and PredefinedType are copied unchanged because they hold no Id. The constructor
      // adds the copy to other, so the result does not need to be kept.
      new IfcSpaceHeaterType(other, idCopy, GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, applicableOccurrence_5Copy,
              hasPropertySets_6Copy, representationMaps_7Copy, tag_8Copy, elementType_9Copy, PredefinedType);
    }

    /// <inheritdoc/>
    public override bool SameData(IIfcBase item) =>
            item != null
            && item is IfcSpaceHeaterType ent
            && GlobalId == ent.GlobalId
            && OwnerHistory == ent.OwnerHistory
            && SameContent(ent);

    /// <inheritdoc/>
    public override bool SameContent(IIfcBase item) =>
              item != null &&
              item is IfcSpaceHeaterType x &&
              Name == x.Name && Description == x.Description
              && ApplicableOccurrence == x.ApplicableOccurrence
              && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)
              && RepresentationMaps.ContentEquals(x.RepresentationMaps)
              && Tag == x.Tag
              && ElementType == x.ElementType
              && PredefinedType == x.PredefinedType
        ;

    /// <summary>
    /// Hashes the same fields SameContent compares, and leaves out GlobalId and OwnerHistory as
    /// SameContent does. Entities with equal content therefore get equal hashes. If a field is
    /// added to or removed from one of them, change the other to match.
    /// </summary>
    private static uint ComputeContentHash(
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> applicableOccurrence_5,
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
        Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
        Entry<IfcId> tag_8,
        Entry<IfcId> elementType_9,
        Entry<IfcSpaceHeaterTypeEnum> predefinedType_10)
    {
      var hash = new Crc32();
      hash.Add(name_3);
      hash.Add(description_4);
      hash.Add(applicableOccurrence_5);
      // HasPropertySets is hashed as a set, so reordering its members leaves the hash unchanged.
      // RepresentationMaps on the next line is hashed in order. This matches
      // ContentEqualsExpressSet versus ContentEquals in SameContent.
      hash.AddExpressSet(hasPropertySets_6);
      hash.Add(representationMaps_7);
      hash.Add(tag_8);
      hash.Add(elementType_9);
      // The Data flag goes in first so that an unset entry and a set entry hash differently. The
      // enum value follows only when one is present, as a single byte.
      hash.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        hash.Add((byte)predefinedType_10.Value);
      return hash.Inverse;
    }

    /// <inheritdoc/>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <inheritdoc />
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns = null, bool callAsAddOn = false)
    {
      var hash = new Crc32();
      // Referenced entities are followed through Database and hashed by their own content rather
      // than by Id. Equal structures in databases with different numbering therefore hash alike.
      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
      hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      hash.AddDeepHash(Database, RepresentationMaps, addOns);
      hash.AddDeepHash(Database, Tag, addOns);
      hash.AddDeepHash(Database, ElementType, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        hash.Add((byte)PredefinedType.Value);
      // Add-ons are looked up by this entity's Id. When addOns is null or has no entry for it,
      // null is passed on. They are then hashed as a set, so their order does not matter.
      var addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out var aThis) ? aThis : null;
      // The final true marks these entities as being hashed as add-ons.
      hash.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
      return hash.Inverse;
    }

    /// <inheritdoc />
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
    {
      // A null item or one of another class is never deep-equal, whatever its content.
      if (item == null)
        return false;
      if (!(item is IfcSpaceHeaterType ent))
        return false;
      // Fields are compared in the same order and with the same set-versus-list treatment as
      // DeepHash. This keeps deep-equal entities at equal deep hashes.
      if (!Database.DeepEquals(Name, thisAddOns, ent.Database, ent.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, ent.Database, ent.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ent.Database, ent.ApplicableOccurrence, itemAddOns))
        return false;
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ent.Database, ent.HasPropertySets, itemAddOns))
        return false;
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ent.Database, ent.RepresentationMaps, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, ent.Database, ent.Tag, itemAddOns))
        return false;
      if (!Database.DeepEquals(ElementType, thisAddOns, ent.Database, ent.ElementType, itemAddOns))
        return false;
      // PredefinedType holds no reference, so it is compared directly without going through either
      // database.
      if (PredefinedType != ent.PredefinedType)
        return false;
      // Each side looks up its add-ons with its own Id in its own dictionary, because the two
      // entities may come from databases with different numbering.
      var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aThis) ? aThis : null;
      var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var aOfItem) ? aOfItem : null;
      // Add-ons are compared as sets, so two entities with the same add-ons in a different order
      // are still deep-equal.
      if (!Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, ent.Database, addOnsOfItem, itemAddOns, true))
        return false;
      return true;
    }
  }
}
