/*
 * Represents one IFC4 air terminal box type record held in an IfcDatabase, adding a PredefinedType
 * enum entry to the fields inherited from IfcFlowControllerType. It can be built directly, spawned
 * with a fresh id, or parsed from the split field strings of a STEP line, and ToString writes it
 * back in that form. A content hash over every field except GlobalId and OwnerHistory is computed
 * before the base constructor runs and stays in step with SameContent. Copying to another database
 * goes either through a caller-supplied id map (AddCopyTo) or through SpawnDeepCopyTo.
 * SpawnDeepCopyTo spawns referenced records first, reuses a deep-equal record already in the
 * target if one exists, and then carries over the add-ons hooked to this id.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4
{
  /// <summary>
  /// Sealed leaf type whose only own data is PredefinedType; all reference fields and the database
  /// link live in the base class.
  /// </summary>
  public sealed class IfcAirTerminalBoxType : IfcFlowControllerType
  {
    /// <summary>
    /// An Entry carries a Data state next to its Value, so an unset or null enum differs from a
    /// present one in hashing and comparison.
    /// </summary>
    public readonly Entry<Ifc4.IfcAirTerminalBoxTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcAirTerminalBoxType;

    #region Constructors
    /// <summary>
    /// Computes the content hash from the eight content fields, hands it to the private
    /// constructor, and then registers the finished object in its database. Parsing and AddCopyTo
    /// both use this constructor, so they always add to a database.
    /// </summary>
    public IfcAirTerminalBoxType(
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
      Entry<Ifc4.IfcAirTerminalBoxTypeEnum> predefinedType_10) : this(
        database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(
          name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
        ))
    {
      // Runs only after the chained constructor has set PredefinedType, so the object is complete
      // when the database sees it.
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, which lets SpawnDeepCopyTo build a probe with a null database,
    /// or build a record and add it explicitly once it is ready.
    /// </summary>
    private IfcAirTerminalBoxType(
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
      Entry<Ifc4.IfcAirTerminalBoxTypeEnum> predefinedType_10,
      uint contentHash) : base(
        database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      // The base constructor has already received the hash that includes this value, so
      // PredefinedType must not change after construction.
      PredefinedType = predefinedType_10;
    }

    // Create a new instance of IfcAirTerminalBoxType and add it to the database.
    // Throws an exception if database already contains the globalId.
    public static IfcAirTerminalBoxType Spawn(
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
      Entry<Ifc4.IfcAirTerminalBoxTypeEnum> predefinedType_10)
    {
      // A GUID already present in the database raises a plain System.Exception, and nothing is
      // created.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcAirTerminalBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, so a database whose highest id is 41 gives the
      // new record id 42.
      return new IfcAirTerminalBoxType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    // Create a new instance of IfcAirTerminalBoxType from string (typically from ifc file or step string)
    // Returns false if error occured.
    public static (bool, IfcBase) TryAirTerminalBoxTypeFromIfcString(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      List<string> data)
    {
      // Stays true only if every field parses. Parsing continues after a failure, so each bad
      // field gets its own warning and an object is still returned.
      var success = true;
      // 1 ownerHistory
      var @ownerHistory_2 = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(@ownerHistory_2, out Entry<IfcId> ownerHistory_2_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @ownerHistory_2);
        // An unparsable reference becomes a Null entry pointing at IfcId.Null rather than aborting
        // the record.
        ownerHistory_2_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 2 name
      var @name_3 = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(@name_3, out Entry<IfcId> name_3_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @name_3);
        name_3_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 3 description
      var @description_4 = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(@description_4, out Entry<IfcId> description_4_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @description_4);
        description_4_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 4 applicableOccurrence
      var @applicableOccurrence_5 = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(@applicableOccurrence_5, out Entry<IfcId> applicableOccurrence_5_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @applicableOccurrence_5);
        applicableOccurrence_5_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 5 hasPropertySets
      var @hasPropertySets_6 = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(@hasPropertySets_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + @hasPropertySets_6);
        // Collection fields fall back to a Null entry holding the shared empty id collection
        // instead of a null reference.
        hasPropertySets_6_v = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // 6 representationMaps
      var @representationMaps_7 = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(@representationMaps_7, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + @representationMaps_7);
        representationMaps_7_v = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // 7 tag
      var @tag_8 = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(@tag_8, out Entry<IfcId> tag_8_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @tag_8);
        tag_8_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 8 elementType
      var @elementType_9 = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(@elementType_9, out Entry<IfcId> elementType_9_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + @elementType_9);
        elementType_9_v = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // 9 predefinedType
      var @predefinedType_10 = 9 < data.Count ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(@predefinedType_10, out Entry<Ifc4.IfcAirTerminalBoxTypeEnum> predefinedType_10_v))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAirTerminalBoxTypeEnum> from " + @predefinedType_10);
        // The enum falls back to a Null entry with the NULL member.
        predefinedType_10_v = new Entry<Ifc4.IfcAirTerminalBoxTypeEnum>(DataEntry.Null, Ifc4.IfcAirTerminalBoxTypeEnum.NULL);
      }
      // The record is built with the registering constructor even when success is false, so a
      // partly parsed record still enters the database and the caller must check the flag.
      return (success, new IfcAirTerminalBoxType(
        database, id, globalId_1, ownerHistory_2_v, name_3_v, description_4_v, applicableOccurrence_5_v, hasPropertySets_6_v, representationMaps_7_v, tag_8_v, elementType_9_v, predefinedType_10_v));
    }
    #endregion Constructors

    #region Functions
    // Avoid implicit StringBuilder for performance
    public override string ToString() => @ImportIO.ToIfcString(this.IfcId) + "= IFCAIRTERMINALBOXTYPE(" +
      global::ImportIO.ToIfcString(GlobalId) + "," +
      ImportIO.ToIfcString(OwnerHistory) + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
      ImportIO.ToIfcString(HasPropertySets) + "," +
      ImportIO.ToIfcString(RepresentationMaps) + "," +
      ImportIO.SelectToIfcString(Tag, Database) + "," +
      ImportIO.SelectToIfcString(ElementType, Database) + "," +
      ImportIO.ToIfcString(PredefinedType) + ");";

    // Cannot have chain within this class
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    // Copy constructor for copying to other databases, where ids are preserved by using the same new id.
    // Referenced objects are not created automatically from map.
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this record's own, is translated through the caller's map, so the map
      // must already hold entries for all references. Referenced objects are not created here.
      var newId = this.IfcId.IfcIdCopy(map);
      var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var newName_3 = Name.IfcIdCopy(map);
      var newDescription_4 = Description.IfcIdCopy(map);
      var newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      var newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      var newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
      var newTag_8 = Tag.IfcIdCopy(map);
      var newElementType_9 = ElementType.IfcIdCopy(map);
      // GlobalId and PredefinedType are passed through unchanged because neither is an id
      // reference. The public constructor adds the copy to the other database.
      new IfcAirTerminalBoxType(
        other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
    }

    // Check if item references anything that is missing in target and create it. Then create a copy
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An id already in the map has been copied or matched before, so a repeated call returns
      // without doing anything.
      if (!map.ContainsKey(this.IfcId))
      {
        // store new or existing variants of all added items
        var spawnOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnApplicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnHasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnRepresentationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var spawnElementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // if the globalid already exist, make a new one
        var spawnGlobalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        // Hashes the target-side references with the same field order as ComputeContentHash, so
        // the probe and any stored record with the same content share a hash.
        var thish = ComputeContentHash(spawnName_3, spawnDescription_4, spawnApplicableOccurrence_5, spawnHasPropertySets_6, spawnRepresentationMaps_7, spawnTag_8, spawnElementType_9, PredefinedType);

        // The probe has no database and a Null id and is never registered; it only serves as a
        // lookup key for candidates with matching content.
        var existingIds = target.ExistingIfcId(new IfcAirTerminalBoxType(null, IfcId.Null, spawnGlobalId_1, spawnOwnerHistory_2, spawnName_3, spawnDescription_4, spawnApplicableOccurrence_5, spawnHasPropertySets_6, spawnRepresentationMaps_7, spawnTag_8, spawnElementType_9, PredefinedType, thish));
        if (existingIds != null)
        {
          // Candidates are tried in ascending id order, so when several deep-equal records exist
          // the lowest id is reused.
          foreach (var existingId in existingIds.OrderBy(x => x.Id))
          {
            var ex = (IfcAirTerminalBoxType)target.GetObject(existingId);
            // A deep-equal record in the target is mapped to this id and the method returns, so no
            // new record is created and no add-ons are spawned.
            if (DeepEquals(thisAddOns, ex, targetAddOns, false))
            {
              map.Add(this.IfcId, existingId);
              return;
            }
          }
        }

        // Takes the next free id in the target and passes the already computed hash to the
        // non-registering constructor.
        var add = new IfcAirTerminalBoxType(
          target, new IfcId(target.MaxIfcId()+1), spawnGlobalId_1, spawnOwnerHistory_2, spawnName_3, spawnDescription_4, spawnApplicableOccurrence_5, spawnHasPropertySets_6, spawnRepresentationMaps_7, spawnTag_8, spawnElementType_9, PredefinedType, thish);
        // Registration is explicit here because the private constructor does not add to the
        // database.
        add.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, and each add-on receives the new id
        // as its hook.
        map.Add(this.IfcId, add.IfcId);
        // A missing or null add-on list is skipped, and add-on ids that resolve to no object in
        // the source database are filtered out.
        if (thisAddOns.TryGetValue(this.IfcId, out var thisHooks) && thisHooks != null)
        {
          foreach (var item in thisHooks.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, add.IfcId);
          }
        }
      }
    }

    // Create item to be referenced from hook
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the content comparison; these are exactly the two fields
    /// left out of the content hash.
    /// </summary>
    public override bool SameData(IIfcBase item) =>
      item is IfcAirTerminalBoxType v &&
       GlobalId == v.GlobalId && OwnerHistory == v.OwnerHistory && SameContent(v);

    /// <summary>
    /// Uses the same fields as ComputeContentHash. HasPropertySets uses the ExpressSet comparison,
    /// matching AddExpressSet in the hash, while RepresentationMaps uses the plain one, matching
    /// the plain Add.
    /// </summary>
    public override bool SameContent(IIfcBase item) =>
      item is IfcAirTerminalBoxType v &&
       Name == v.Name && Description == v.Description && ApplicableOccurrence == v.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(v.HasPropertySets) && RepresentationMaps.ContentEquals(v.RepresentationMaps) && Tag == v.Tag && ElementType == v.ElementType &&
       PredefinedType == v.PredefinedType;

    // Compute the instance content hash for use in sets and dictionary. Only used at construction.
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> applicableOccurrence_5,
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
      Entry<IfcId> tag_8,
      Entry<IfcId> elementType_9,
      Entry<Ifc4.IfcAirTerminalBoxTypeEnum> predefinedType_10)
    {
      // Two records differing only in GlobalId or OwnerHistory produce the same hash, which agrees
      // with SameContent.
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(applicableOccurrence_5);
      crc.AddExpressSet(hasPropertySets_6);
      crc.Add(representationMaps_7);
      crc.Add(tag_8);
      crc.Add(elementType_9);
      // The Data state byte is always hashed, but the enum byte only when a value is present, so
      // non-value entries hash alike whatever Value holds.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
      {
        crc.Add((byte)predefinedType_10.Value);
      }
      // Returns the CRC's Inverse as the final hash.
      return crc.Inverse;
    }

    /// <summary>
    /// Returns no ids, so this record is never hooked as an add-on onto another record.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    // Compute the hash content hash for use in deep test equals. Ids are not considered.
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Hashes resolved referenced content through Database instead of raw ids, so equal
      // structures in different databases can hash the same.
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
      {
        crc.Add((byte)PredefinedType.Value);
      }

      // The add-ons hooked to this id are hashed as one set with callAsAddOn true; a null
      // dictionary or a missing entry passes null.
      var thisHooks = addOns != null && addOns.TryGetValue(this.IfcId, out var hooks) ? hooks : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisHooks, addOns, true));

      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // A null item or an item of another type is never equal.
      if (item == null) return false;
      if (!(item is IfcAirTerminalBoxType v)) return false;
      // Each reference is compared by resolved content across the two databases, and the method
      // stops at the first mismatch.
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, v.Database, v.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, v.Database, v.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, v.Database, v.ApplicableOccurrence, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, v.Database, v.HasPropertySets, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, v.Database, v.RepresentationMaps, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, v.Database, v.Tag, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, v.Database, v.ElementType, itemAddOns)) return false;
      // The enum entry is compared directly because it holds no reference.
      if (PredefinedType != v.PredefinedType) return false;

      // Each side looks up its add-on list by its own id in its own dictionary, and the two lists
      // are compared as sets, with null standing for no add-ons.
      var thisAdds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisHooks) ? thisHooks : null;
      var itemAdds = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out var itemHooks) ? itemHooks : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, v.Database, itemAdds, itemAddOns, true);
    }
    #endregion Functions
  }
} // NotIfc.Ifc4
