/*
 * Represents one air terminal box type entity in an IfcDatabase, with the same life cycle as the
 * occurrence class. The public constructor hashes every attribute except GlobalId and OwnerHistory
 * and registers the instance; Spawn assigns the next free id; the string importer rebuilds an
 * entity under a given id. Two collection attributes take different helpers: HasPropertySets uses
 * the ExpressSet variants for hashing and comparison, RepresentationMaps the plain ones. Content
 * hash with SameContent, and DeepHash with DeepEquals, each cover the same fields in the same
 * order.
 */
#pragma warning disable CS0162

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcAirTerminalBoxType: IfcFlowControllerType
  {
    /// <summary>
    /// Enum entry added on top of the flow controller type base. It holds no reference, so it is
    /// hashed as bytes and compared with ==.
    /// </summary>
    public readonly Entry<IfcAirTerminalBoxTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcAirTerminalBoxType;

    /// <summary>
    /// Hashes the arguments first, then registers the entity in the body, after the chained
    /// constructor has set every field including PredefinedType.
    /// </summary>
    public IfcAirTerminalBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) => AddToDatabase();

    /// <summary>
    /// Receives a ready hash and leaves registration to the public constructor, which is its only
    /// caller.
    /// </summary>
    IfcAirTerminalBoxType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) { PredefinedType = predefinedType_10; }

    /// <summary>
    /// A GlobalId already mapped in db throws before anything is created. Otherwise, if db holds
    /// ids up to 7, the new type gets id 8.
    /// </summary>
    public static IfcAirTerminalBoxType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10) => db.GetIfcIdForGuid(globalId_1).HasValue ? throw new System.Exception("IfcAirTerminalBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid) : new IfcAirTerminalBoxType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

    /// <summary>
    /// data[0] is skipped because the guid comes in parsed. Positions 1 to 9 feed OwnerHistory
    /// through PredefinedType in attribute order, and absent positions read as "$".
    /// </summary>
    public static (bool, IfcBase) TryAirTerminalBoxTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var success = true;
      var input0 = 1 < data.Count ? data[1] : "$";
      // On a parse failure the error is reported, success turns false and a Null entry is
      // substituted, so later attributes are still parsed.
      if (!ImportIO.TryFromIfcString(input0, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input0);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input1 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(input1, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input1);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input2 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(input2, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input2);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input3 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(input3, out Entry<IfcId> applicableOccurrence_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input3);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input4 = 5 < data.Count ? data[5] : "$";
      // A failed collection parse falls back to ImportIO.EmptyIfcIdCollection, not a null
      // reference. Code reading the value of this Null entry still gets an empty collection.
      if (!ImportIO.TryFromIfcString(input4, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input4);
        hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var input5 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(input5, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + input5);
        representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      var input6 = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(input6, out Entry<IfcId> tag_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input6);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input7 = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(input7, out Entry<IfcId> elementType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input7);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var input8 = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(input8, out Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminalBoxType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAirTerminalBoxTypeEnum> from " + input8);
        // The enum fallback is IfcAirTerminalBoxTypeEnum.NULL, because the id fallback does not
        // fit this entry type.
        predefinedType_10 = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
      }
      // The entity is built and registered even when success is false, so the flag is the only
      // sign of a damaged import.
      return (success, new IfcAirTerminalBoxType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <summary>
    /// Written in importer order. HasPropertySets and RepresentationMaps use plain ToIfcString; the
    /// single-id select attributes pass the database to SelectToIfcString.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCAIRTERMINALBOXTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";

    /// <summary>
    /// The collections belong to the base, and PredefinedType holds no id, so the base already
    /// reports every reference.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    /// <summary>
    /// All id-bearing attributes, the two collections included, are translated through map;
    /// GlobalId and PredefinedType pass unchanged. The constructor registers the copy in other, so
    /// the result is discarded.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      var ifcId_0 = IfcId.IfcIdCopy(map);
      var ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
      var name_2 = Name.IfcIdCopy(map);
      var description_3 = Description.IfcIdCopy(map);
      var applicableOccurrence_4 = ApplicableOccurrence.IfcIdCopy(map);
      var hasPropertySets_5 = HasPropertySets.IfcIdCopy(map);
      var representationMaps_6 = RepresentationMaps.IfcIdCopy(map);
      var tag_7 = Tag.IfcIdCopy(map);
      var elementType_8 = ElementType.IfcIdCopy(map);
      _ = new IfcAirTerminalBoxType(other, ifcId_0, GlobalId, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, PredefinedType);
    }

    /// <summary>
    /// SameContent plus GlobalId and OwnerHistory; content alone ignores identity.
    /// </summary>
    public override bool SameData(IIfcBase item) => item is not null && item is IfcAirTerminalBoxType result && GlobalId == result.GlobalId && OwnerHistory == result.OwnerHistory && SameContent(result);

    /// <summary>
    /// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses ContentEquals.
    /// ComputeContentHash pairs them with AddExpressSet and Add, and these pairs must stay matched
    /// so entities equal here hash equally.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is not null && item is IfcAirTerminalBoxType result && Name == result.Name && Description == result.Description && ApplicableOccurrence == result.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(result.HasPropertySets) && RepresentationMaps.ContentEquals(result.RepresentationMaps) && Tag == result.Tag && ElementType == result.ElementType && PredefinedType == result.PredefinedType;

    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10)
    {
      var result = new Obtevia.Crc32();

      result.Add(name_3);

      result.Add(description_4);

      result.Add(applicableOccurrence_5);
      // Hashing counterpart of ContentEqualsExpressSet. Switching one without the other lets
      // entities that compare equal produce different hashes.
      result.AddExpressSet(hasPropertySets_6);

      result.Add(representationMaps_7);

      result.Add(tag_8);

      result.Add(elementType_9);

      // Presence flag first, enum byte only when present, so Null and a present value never feed
      // the same bytes.
      result.Add((byte)(predefinedType_10.Data));
      if (predefinedType_10.Data == DataEntry.Value)
        result.Add((byte)(predefinedType_10.Value));
      return result.Inverse;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// Referenced attributes are hashed through the entities they point to, resolved in Database
    /// with addOns, rather than by raw id.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) 
    {
      var result = new Obtevia.Crc32();

      result.AddDeepHash(Database, Name, addOns);

      result.AddDeepHash(Database, Description, addOns);

      result.AddDeepHash(Database, ApplicableOccurrence, addOns);
      // HasPropertySets again uses the set variant, matching DeepEqualsExpressSet in DeepEquals.
      result.AddDeepHashExpressSet(Database, HasPropertySets, addOns);

      result.AddDeepHash(Database, RepresentationMaps, addOns);

      result.AddDeepHash(Database, Tag, addOns);

      result.AddDeepHash(Database, ElementType, addOns);

      result.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value)
        result.Add((byte)(PredefinedType.Value));

      // The add-on list under this entity's IfcId is folded in last. Null is hashed when addOns is
      // null or lacks the key.
      var myAddOns = addOns is not null && addOns.TryGetValue(IfcId, out var list) ? list : null;
      result.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Follows DeepHash field order and stops at the first mismatch. Each side resolves references
    /// in its own database with its own add-on dictionary.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) 
    {
      if (item is null)
        return false;
      if (item is not IfcAirTerminalBoxType itemIfcAirTerminalBoxType)
        return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.ApplicableOccurrence, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.HasPropertySets, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.RepresentationMaps, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.Tag, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemIfcAirTerminalBoxType.Database, itemIfcAirTerminalBoxType.ElementType, itemAddOns))
        return false;
      if (PredefinedType != (itemIfcAirTerminalBoxType.PredefinedType))
        return false;

      // Each side's add-on list is looked up under its own IfcId. A missing dictionary or key
      // yields null for that side before the final set comparison.
      var myAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
      var otherAddOns = itemAddOns is not null && itemAddOns.TryGetValue(itemIfcAirTerminalBoxType.IfcId, out var otherList) ? otherList : null;
      return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, itemIfcAirTerminalBoxType.Database, otherAddOns, itemAddOns, true);
    }
  }
}
