using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// <para>IfcRelAggregates defines decompositions of objects into multiple parts.
  /// 
  /// One example for aggregation is the decomposition of a building into its constituting spaces or the subdivision
  /// of IfcUnitAssignment into IfcMeasureWithUnit. The relationship is established through
  /// IfcRelAggregates.</para> 
  /// <para></para>
  /// <pre>
  /// NOTE
  /// Elements that are aggregated into a whole by the IfcRelAggregate relationship have independent occurrence or lifecycle. In case of the
  /// deletion of the aggregate the constituting objects remain and fulfill their functionality independently. Example is the deletion of a building
  /// and still having the core walls and curtain walls still existing.
  /// </pre>
  /// <para></para><para></para>
  /// <pre>
  /// IfcRelAggregates
  ///   SELF\IfcRelDecomposes.RelatingObject : IfcObjectDefinition
  ///     IfcContext
  ///       IfcProject
  ///     IfcElement
  ///       IfcBuildingElement
  ///       IfcDistributionElement
  ///       IfcFurnishingElement
  ///       IfcTransportElement
  ///     IfcPositioningElement
  ///     IfcSpatialElement
  ///       IfcSpatialStructureElement
  ///       IfcSpatialZone
  ///     IfcElementType
  ///     IfcGroup
  ///     IfcDistributionPort
  ///     IfcDocumentInformationRelationship
  ///     IfcReference
  ///   SELF\IfcRelDecomposes.RelatedObjects
  ///     SET [1:?] OF IfcObjectDefinition
  /// </pre>
  /// <summary>
  /// ENTITY inherits from IfcRelDecomposes ( see ISO/CD 10303-11:1991(E) Publicly Available Specification (PAS) [EXPRESS schema] and ISO/CD 16739:1999[P12-
  /// PART28] Publicly Available Specification (PAS) [EXPRESS-G schema] for complete listing)
  /// </summary>
  public sealed class IfcRelAggregates : IfcRelDecomposes
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcRelAggregates;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IfcRelAggregates"/> class. Will add `this` to the IIfcProject and calculate the content hash.
    /// </summary>
    /// <param name="database">The IIfcProject to which this instance belongs.</param>
    /// <param name="id">The id that identifies this instance in the IIfcProject.</param>
    /// <param name="globalId_1">attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2">attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3">attribute IfcRoot.Name</param>
    /// <param name="description_4">attribute IfcRoot.Description</param>
    /// <param name="relatingObject_5">attribute IfcRelDecomposes.RelatingObject</param>
    /// <param name="relatedObjects_6">attribute IfcRelDecomposes.RelatedObjects</param>
    public IfcRelAggregates(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, ComputeContentHash(name_3, description_4, relatingObject_5, relatedObjects_6))
    {
      AddToDatabase();
    }

    /// <summary>
    /// The content hash is computed once from the attribute values and passed in, so the attributes
    /// must not change after construction or the hash goes stale.
    /// </summary>
    private IfcRelAggregates(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6, contentHash)
    {
    }

    /// <summary>
    /// Spawns a new instance and adds it to the database.
    /// </summary>
    /// <param name="db">The database the instance is added to.</param>
    /// <param name="globalId_1">attribute IfcRoot.GlobalId</param>
    /// <param name="ownerHistory_2">attribute IfcRoot.OwnerHistory</param>
    /// <param name="name_3">attribute IfcRoot.Name</param>
    /// <param name="description_4">attribute IfcRoot.Description</param>
    /// <param name="relatingObject_5">attribute IfcRelDecomposes.RelatingObject</param>
    /// <param name="relatedObjects_6">attribute IfcRelDecomposes.RelatedObjects</param>
    public static IfcRelAggregates Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
    {
      // Spawn refuses a GlobalId already present, so two records can never share a guid; the parse
      // and copy paths build through the constructor and skip this check.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcRelAggregates.Spawn : database already contains guid " + globalId_1.IfcGuid);

      // The new id is one past the current highest, e.g. a highest id of 41 gives 42; this assumes
      // ids are dense enough that no gap reuse is needed.
      return new IfcRelAggregates(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingObject_5, relatedObjects_6);
    }

    public static (bool, IfcBase) TryRelAggregatesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var success = true;
      // A missing trailing field is read as "$", the unset marker, so a short record parses as
      // unset attributes rather than failing on the index.
      var a_1 = (1 < data.Count) ? data[1] : "$";
      // Index 0 holds the GlobalId, which the caller has already parsed, so parsing starts at
      // index 1.
      if (!ImportIO.TryFromIfcString(a_1, out Entry<IfcId> v_1))
      {
        // A bad field is logged and replaced by a Null entry, and parsing goes on, so one record
        // yields an object together with a false flag instead of aborting the import.
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_1);
        v_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_2 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(a_2, out Entry<IfcId> v_2))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_2);
        v_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_3 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(a_3, out Entry<IfcId> v_3))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_3);
        v_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_4 = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(a_4, out Entry<IfcId> v_4))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + a_4);
        v_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      var a_5 = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(a_5, out Entry<ReadOnlyCollection<IfcId>> v_5))
      {
        success = false;
        Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAggregates " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + a_5);
        // The fallback uses the shared empty collection rather than null, so later readers that
        // check Value for null still see a usable collection.
        v_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The instance is built and added to the database even when success is false; the caller
      // decides what to do with the flag.
      return (success, new IfcRelAggregates(database, id, globalId_1, v_1, v_2, v_3, v_4, v_5));
    }

    public override string ToString()
    {
      // The field order follows the schema attribute order and must match the indices read in
      // TryRelAggregatesFromIfcString, or a written file will not read back.
      return ImportIO.ToIfcString(IfcId) + "= IFCRELAGGREGATES(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingObject) + "," + ImportIO.ToIfcString(RelatedObjects) + ");";
    }

    public override IfcId GetRelatingObjectId()
    {
      // This reads Value without checking Data, so an unset RelatingObject returns whatever id the
      // entry holds, usually IfcId.Null.
      return RelatingObject.Value;
    }

    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      // Unset entries and null ids are skipped, so a caller sees only real references and may get
      // an empty sequence.
      if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
        foreach (var id in RelatedObjects.Value.Where((id) => !id.IsNull))
          yield return id;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Adds a copy of this instance to the targeted database if its IfcId is not already present.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The map translates ids of this database into ids of the other one; every reference goes
      // through it so the copy points at the copied items.
      var a_1 = SharedExtensions.IfcIdCopy(IfcId, map);
      var a_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var a_3 = ImportExtensions.IfcIdCopy(Name, map);
      var a_4 = ImportExtensions.IfcIdCopy(Description, map);
      var a_5 = ImportExtensions.IfcIdCopy(RelatingObject, map);
      var a_6 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
      // GlobalId is kept as is, so the copy is still recognised as the same record in the other
      // model.
      new IfcRelAggregates(other, a_1, GlobalId, a_2, a_3, a_4, a_5, a_6);
    }

    /// <summary>
    /// Attempts to create a modified version of itself to connect the spatial structure and transformed based on the deprecations set.
    /// </summary>
    /// <param name="deprecations">Collection containing all IfcIds of duplicates of spatial structure and placements in the database.</param>
    /// <returns>The IfcId of the respawned element, IfcId.Null for removed elements, and null if the IfcId didn't need to be changed.</returns>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      var relatedObjectsChanged = false;
      var a_6 = RelatedObjects;
      // Without a valid whole the record has no meaning, so it is removed outright and IfcId.Null
      // is returned.
      if (RelatingObject.Data != DataEntry.Value || RelatingObject.Value.IsNull || deprecations.Contains(RelatingObject.Value))
      { // RelatingObject deprecated or unset
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // The schema needs at least one part (SET [1:?]), so a record with no part left after
      // filtering is removed instead of rebuilt with an empty set.
      if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All((id) => deprecations.Contains(id)))
      { // RelatedObjects empty or all deprecated
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // Example: parts {5, 7, 9} with 7 deprecated become {5, 9}; order is kept and the new set is
      // never empty, because of the check above.
      if (RelatedObjects.Value.Any((id) => deprecations.Contains(id)))
      { // At least one RelatedObject with at least one non deprecation, filter out deprecations
        a_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where((id) => !deprecations.Contains(id)).ToArray()));
        relatedObjectsChanged = true;
      }
      // Returning null tells the caller the record was left as it was and its id is still valid.
      if (!relatedObjectsChanged)
        return null;

      // The old record is removed before the replacement is created, so the GlobalId is reused
      // without two live records holding it; the replacement gets a fresh id.
      Database.RemoveObject(IfcId);
      return new IfcRelAggregates(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingObject, a_6).IfcId;
    }
    /// <summary>
    /// Checks that this is functionally the same as the other item, to ensure the files will remain comparable.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null)
        return false;

      var castItem = item as IfcRelAggregates;
      if (castItem == null)
        return false;
      // SameData adds the identity fields, GlobalId and OwnerHistory, to the checks of
      // SameContent.
      if (GlobalId != castItem.GlobalId)
        return false;
      if (OwnerHistory != castItem.OwnerHistory)
        return false;
      return (SameContent(castItem));
    }
    /// <summary>
    /// Checks that this is functionally the same as the other item, to ensure the files will remain comparable.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;

      var castItem = item as IfcRelAggregates;
      if (castItem == null)
        return false;
      if (Name != castItem.Name)
        return false;
      if (Description != castItem.Description)
        return false;
      if (RelatingObject != castItem.RelatingObject)
        return false;
      // The parts are compared as a set, so the same ids in a different order still count as
      // equal.
      if (!ImportExtensions.ContentEqualsExpressSet(RelatedObjects, castItem.RelatedObjects))
        return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6)
    {
      // The hash covers the same fields as SameContent, so records that SameContent finds equal
      // also hash alike; the parts are added order-independently for the same reason.
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, relatingObject_5);
      ImportExtensions.AddExpressSet(crc, relatedObjects_6);
      return crc.Inverse;
    }

    /// <summary>
    /// Gets a list of element IfcIds the IfcRelationship is implicitly located into when it's not in a building structure otherwise.
    /// </summary>
    /// <returns>Null if independent from any other object. Empty list if related to parentless implicit objects, such as group, element type or system for example. Containing list of IfcIds if related to objects with their own placements.</returns>
    public override IEnumerable<IfcId> AddOnTo()
    {
      // An unset or null whole gives an empty list rather than null, meaning the record depends on
      // no placed item.
      if (RelatingObject.Data != DataEntry.Value)
        return Enumerable.Empty<IfcId>();

      if (RelatingObject.Value.IsNull)
        return Enumerable.Empty<IfcId>();

      return new IfcId[] { RelatingObject.Value };
    }
    /// <summary>
    /// Recursively calculates a hash from this object and the ones it references, order insensitive on relationship lists.<br/>
    /// Does not validate the structure of the object, other methods should be used for such cases.<br/>
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      // When hashed as an add-on of its whole, the whole is left out; including it would recurse
      // back into the object that is doing the hashing.
      if (!callAsAddOn)
        ImportDeepComparison.AddDeepHash(crc, Database, RelatingObject, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedObjects, addOns);
      var addHere = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> add)) ? add : null;
      // Add-ons attached to this record are hashed as an unordered set too, so their order does
      // not change the result.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addHere, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks similarity of this object and another object recursively, while ignoring all lists with arbitrary order.<br/>
    /// Does not validate the structure of the object, other methods should be used for such cases.<br/>
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var castItem = item as IfcRelAggregates;
      if (castItem == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
        return false;
      // The whole is skipped in add-on mode for the same reason as in DeepHash, so the two stay
      // consistent.
      if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, RelatingObject, thisAddOns, castItem.Database, castItem.RelatingObject, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, castItem.Database, castItem.RelatedObjects, itemAddOns))
        return false;
      var thisAddHere = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAdd)) ? thisAdd : null;
      var itemAddHere = (itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out List<IfcId> itemAdd)) ? itemAdd : null;
      // Both sides' add-ons are looked up under each object's own id, since the two databases may
      // number items differently.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddHere, thisAddOns, castItem.Database, itemAddHere, itemAddOns, true);
    }
  }
}
