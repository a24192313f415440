/*
 * Holds an IFC4 beam type record stored in an IfcDatabase and handles its whole life cycle:
 * parsing it from string fields, creating it with a fresh id, writing it back as a STEP line,
 * copying it into another database, and comparing it shallowly or deeply. Every construction path
 * hands the base class a CRC32 content hash built from all fields except GlobalId and
 * OwnerHistory. The public constructor registers the new object in its database, while the private
 * one does not. That lets SpawnDeepCopyTo build an unregistered probe with a null database to look
 * up matches, and register a real copy only when no match is found. Deep copying spawns the
 * referenced objects first, records each source-to-target id in the shared map, and then spawns
 * the object's add-ons against the new copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
  using EntryIfcId = Entry<IfcId>;
  using EntryofReadOnlyCollectionofIfcId = Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>;
  using EntryofIfcBeamTypeEnum = Entry<IfcBeamTypeEnum>;

  /// <summary>
  /// A beam type adds only PredefinedType to the fields held by IfcBuildingElementType; all other
  /// attributes and the stored content hash live in the base class.
  /// </summary>
  public sealed class IfcBeamType : IfcBuildingElementType
  {
    /// <summary>
    /// The enum wrapped in an Entry whose Data says whether a value is present; only when Data is
    /// DataEntry.Value is the enum itself significant for hashing.
    /// </summary>
    public readonly EntryofIfcBeamTypeEnum PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcBeamType;
    }

    /// <summary>
    /// Computes the content hash from name through predefinedType, leaving out globalId and
    /// ownerHistory, then chains to the private constructor; every object built this way ends up
    /// registered.
    /// </summary>
    public IfcBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, EntryIfcId ownerHistory_2, EntryIfcId name_3, EntryIfcId description_4, EntryIfcId applicableOccurrence_5, EntryofReadOnlyCollectionofIfcId hasPropertySets_6, EntryofReadOnlyCollectionofIfcId representationMaps_7, EntryIfcId tag_8, EntryIfcId elementType_9, EntryofIfcBeamTypeEnum predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      // Runs after the chained constructor has assigned PredefinedType, so the object is complete
      // when it is added to the database.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not register the object, so callers can build throwaway
    /// probes or decide for themselves when to call AddToDatabase.
    /// </summary>
    private IfcBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, EntryIfcId ownerHistory_2, EntryIfcId name_3, EntryIfcId description_4, EntryIfcId applicableOccurrence_5, EntryofReadOnlyCollectionofIfcId hasPropertySets_6, EntryofReadOnlyCollectionofIfcId representationMaps_7, EntryIfcId tag_8, EntryIfcId elementType_9, EntryofIfcBeamTypeEnum predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Throws if the guid is already used in db. Otherwise the new id is one past the database
    /// maximum (max 41 gives 42), and the public constructor registers the object.
    /// </summary>
    public static IfcBeamType Spawn(IfcDatabase db, QGuid globalId_1, EntryIfcId ownerHistory_2, EntryIfcId name_3, EntryIfcId description_4, EntryIfcId applicableOccurrence_5, EntryofReadOnlyCollectionofIfcId hasPropertySets_6, EntryofReadOnlyCollectionofIfcId representationMaps_7, EntryIfcId tag_8, EntryIfcId elementType_9, EntryofIfcBeamTypeEnum predefinedType_10)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcBeamType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcBeamType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads data[1] through data[9] as OwnerHistory through PredefinedType; the guid arrives
    /// separately as globalId_1, so data[0] is not read here. A field that fails to parse logs a
    /// warning, clears success and gets a null fallback, and parsing continues. An object is
    /// therefore always constructed and registered, even when the returned flag is false.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryBeamTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
                // Missing trailing fields are replaced by the STEP unset token; with 5 items in
                // data, indices 5 to 9 all become "$".
                string thisEntry = (1<data.Count) ?data[1]:"$";
                EntryIfcId ownerHistory2;
                if (!ImportIO.TryFromIfcString(thisEntry, out ownerHistory2))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    ownerHistory2 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (2<data.Count) ?data[2]:"$";
                EntryIfcId name3;
                if (!ImportIO.TryFromIfcString(thisEntry, out name3))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    name3 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (3<data.Count) ?data[3]:"$";
                EntryIfcId description4;
                if (!ImportIO.TryFromIfcString(thisEntry, out description4))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    description4 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (4<data.Count) ?data[4]:"$";
                EntryIfcId applicableOccurrence5;
                if (!ImportIO.TryFromIfcString(thisEntry, out applicableOccurrence5))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    applicableOccurrence5 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (5<data.Count) ?data[5]:"$";
                EntryofReadOnlyCollectionofIfcId hasPropertySets6;
                if (!ImportIO.TryFromIfcString(thisEntry, out hasPropertySets6))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + thisEntry);
                    // Collection fallbacks use the shared empty collection rather than null, so
                    // later hashing and comparison can still iterate them.
                    hasPropertySets6 = new EntryofReadOnlyCollectionofIfcId(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }

          thisEntry = (6<data.Count) ?data[6]:"$";
                EntryofReadOnlyCollectionofIfcId representationMaps7;
                if (!ImportIO.TryFromIfcString(thisEntry, out representationMaps7))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + thisEntry);
                    representationMaps7 = new EntryofReadOnlyCollectionofIfcId(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
                }

          thisEntry = (7<data.Count) ?data[7]:"$";
                EntryIfcId tag8;
                if (!ImportIO.TryFromIfcString(thisEntry, out tag8))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    tag8 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (8<data.Count) ?data[8]:"$";
                EntryIfcId elementType9;
                if (!ImportIO.TryFromIfcString(thisEntry, out elementType9))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + thisEntry);
                    elementType9 = new EntryIfcId(DataEntry.Null,IfcId.Null);
                }

          thisEntry = (9<data.Count) ?data[9]:"$";
                EntryofIfcBeamTypeEnum predefinedType10;
                if (!ImportIO.TryFromIfcString(thisEntry, out predefinedType10))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBeamType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcBeamTypeEnum> from " + thisEntry);
                    // The enum fallback pairs DataEntry.Null with IfcBeamTypeEnum.NULL, so the
                    // hash adds only the state byte for it.
                    predefinedType10 = new EntryofIfcBeamTypeEnum(DataEntry.Null, IfcBeamTypeEnum.NULL);
                }

      // Uses the public constructor, so the parsed object is added to the database whatever the
      // value of success.
      return new ValueTuple<bool, IfcBase>(success, new IfcBeamType(database, id, globalId_1, 
        ownerHistory2, 
        name3, 
        description4, 
        applicableOccurrence5, 
        hasPropertySets6, 
        representationMaps7, 
        tag8, 
        elementType9, 
        predefinedType10));
    }

    /// <summary>
    /// Writes the fields in the same order that TryBeamTypeFromIfcString reads them. The single-id
    /// attributes go through SelectToIfcString with the database, while OwnerHistory, the two
    /// collections and the enum are written directly.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId)
 +"= IFCBEAMTYPE("

 +global::ImportIO.ToIfcString(GlobalId)+","
 +ImportIO.ToIfcString(OwnerHistory)+","
 +ImportIO.SelectToIfcString(Name,Database) +","
 +ImportIO.SelectToIfcString(Description,Database) +","
 +ImportIO.SelectToIfcString(ApplicableOccurrence,Database) +","
 +ImportIO.ToIfcString(HasPropertySets)+","
 +ImportIO.ToIfcString(RepresentationMaps)+","
 +ImportIO.SelectToIfcString(Tag,Database) +","
 +ImportIO.SelectToIfcString(ElementType,Database) +","
 +ImportIO.ToIfcString(PredefinedType)
+");";
    }

    /// <summary>
    /// PredefinedType holds no ids, so the references reported are exactly those collected by the
    /// base class.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Rewrites the object's own id and every id-bearing field through map, and carries GlobalId
    /// and PredefinedType over unchanged. The public constructor then registers the copy in other
    /// and recomputes its hash from the remapped fields.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyId  = SharedExtensions.IfcIdCopy(IfcId, map);
      var copyEntry_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
  var copyEntry_3 = ImportExtensions.IfcIdCopy(Name, map);
  var copyEntry_4 = ImportExtensions.IfcIdCopy(Description, map);
  var copyEntry_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
  var copyEntry_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
  var copyEntry_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
  var copyEntry_8 = ImportExtensions.IfcIdCopy(Tag, map);
  var copyEntry_9 = ImportExtensions.IfcIdCopy(ElementType, map);
      new IfcBeamType(other, 
        copyId, 
        GlobalId,
        copyEntry_2,
copyEntry_3,
copyEntry_4,
copyEntry_5,
copyEntry_6,
copyEntry_7,
copyEntry_8,
copyEntry_9,
PredefinedType);
    }


    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
  // map holds the source ids already copied, so a second call for this object, for example when it
  // is reached through another reference, does nothing.
  if(!map.ContainsKey(this.IfcId))
  {
  // The referenced objects are spawned into target before this object, which gives their
  // target-side ids to use in the copy and records them in map.
  var owerHistoryCopy = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
  var nameCopy = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
  var descriptionCopy = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
  var applicableOccurrenceCopy = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
  var hasPropertySetsCopy = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
  var representationMapsCopy = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
  var tagCopy = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
  var elementTypeCopy = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
      // Keeps the source guid unless target already uses it, in which case target supplies a fresh
      // one.
      var globalId = target.GetIfcIdForGuid(GlobalId).HasValue?target.SpawnGuid():GlobalId;
      // The hash is taken over the remapped references, so it is comparable with the hashes of
      // objects already in target.
      var contentHash = ComputeContentHash(nameCopy, descriptionCopy, applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy, PredefinedType);

      // replace or add object with the same guid and data in the target database
      var existingIfcIds = target.ExistingIfcId(new IfcBeamType(null, IfcId.Null, 
        globalId, 
        owerHistoryCopy,
nameCopy,
descriptionCopy,
applicableOccurrenceCopy,
hasPropertySetsCopy,
representationMapsCopy,
tagCopy,
elementTypeCopy,
PredefinedType, contentHash));
      if(null != existingIfcIds)
      {
        // in case of multiple found object in target, we need to pick in stable order and in priority the first without addOn
        foreach (var id in existingIfcIds.OrderBy(x=>x.Id))
        {
          var found = (IfcBeamType)target.GetObject(id);
          // A candidate counts as found only if it matches deeply, add-ons included; the first
          // match in ascending id order is mapped and reused, and no new object or add-on is
          // created.
          if(DeepEquals(thisAddOns, found, targetAddOns, false))
          {
            map.Add(IfcId,id);
            return;
          }
        }
      }
      // The private constructor with the precomputed hash is used here, so registration happens
      // explicitly on the next line, at id max+1 in target.
      var copy = new IfcBeamType(target, 
        new IfcId(target.MaxIfcId() + 1),
globalId,
owerHistoryCopy,
nameCopy,
descriptionCopy,
applicableOccurrenceCopy,
hasPropertySetsCopy,
representationMapsCopy,
tagCopy,
elementTypeCopy,
PredefinedType, contentHash);
        copy.AddToDatabase();
        // The mapping is recorded before the add-ons are spawned, and each add-on is given the
        // copy's id as its hook.
        map.Add(IfcId, copy.IfcId);
          List<IfcId> addOns;
          if(thisAddOns.TryGetValue(IfcId, out addOns))
          {
            if(null!=addOns)
            {
              // Add-on ids that no longer resolve to an object in the source database are skipped.
              foreach (var addOn in addOns.Select(id=>Database.GetObject(id)).Where(x=>null!=x))
              {
                addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
              }
            }
          }

      }

    }
    /// <summary>
    /// A beam type is never attached to another object as an add-on, which matches AddOnTo
    /// returning nothing, so there is nothing to spawn.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Identity plus content: GlobalId and OwnerHistory must be equal before SameContent is
    /// consulted. A null item or another type gives false.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if(null!=item)
      {
        var it = item as IfcBeamType;
        if(null!=it)
        {
          if(GlobalId==it.GlobalId)
          {
            if(OwnerHistory==it.OwnerHistory)
            {
              return SameContent(it);
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Compares the same fields that ComputeContentHash covers. HasPropertySets uses the set
    /// comparison and RepresentationMaps the plain one, which mirrors AddExpressSet versus Add in
    /// the hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if(null!=item)
      {
        var it = item as IfcBeamType;
        if(null!=it)
        {
        if(Name==it.Name)
        {
        if(Description==it.Description)
        {
        if(ApplicableOccurrence==it.ApplicableOccurrence)
        {
        if(ImportExtensions.ContentEqualsExpressSet(HasPropertySets, it.HasPropertySets))
        {
        if(ImportExtensions.ContentEquals(RepresentationMaps, it.RepresentationMaps))
        {
        if(Tag==it.Tag)
        {
        if(ElementType==it.ElementType)
        {
        if(PredefinedType==it.PredefinedType)
        {
              return true;
        }
        }
        }
        }
        }
        }
        }
        }
        }
      }
      return false;
    }
    /// <summary>
    /// Feeds a CRC32 with the content fields in a fixed order and returns its Inverse. GlobalId and
    /// OwnerHistory are left out, so two records that differ only in those fields get the same
    /// hash.
    /// </summary>
    private static uint ComputeContentHash(EntryIfcId name_3, EntryIfcId description_4, EntryIfcId applicableOccurrence_5, EntryofReadOnlyCollectionofIfcId hasPropertySets_6, EntryofReadOnlyCollectionofIfcId representationMaps_7, EntryIfcId tag_8, EntryIfcId elementType_9, EntryofIfcBeamTypeEnum predefinedType_10)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
    ImportIO.Add(crc, description_4);
    ImportIO.Add(crc, applicableOccurrence_5);
    ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
    ImportExtensions.Add(crc, representationMaps_7);
    ImportIO.Add(crc, tag_8);
    ImportIO.Add(crc, elementType_9);
    // The state byte is always added and the enum byte only when a value is present. A set value
    // therefore contributes two bytes and a null one contributes one, which keeps the two cases
    // apart.
    crc.Add((byte)predefinedType_10.Data);
    if (predefinedType_10.Data == DataEntry.Value)
      crc.Add((byte)predefinedType_10.Value);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Like ComputeContentHash, but each reference is followed into Database and hashed by content,
    /// and the hash of this object's add-on list is then folded in.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Obtevia.Crc32();
ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
    hash.Add((byte)PredefinedType.Data);
    if (PredefinedType.Data == DataEntry.Value)
      hash.Add((byte)(PredefinedType.Value));
  List<IfcId> thisAddOns = null;
  // A null addOns dictionary, or one with no entry for this id, is treated as having no add-ons
  // and passes null to the set hash.
  var thisAddOns_exists = addOns!=null && addOns.TryGetValue(IfcId, out thisAddOns);
  var thisAddOns_hash = thisAddOns_exists?thisAddOns:null;
  hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns_hash, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// Compares field by field across two databases, possibly different ones, following references
    /// and returning false at the first difference. It then compares the two objects' add-on lists
    /// as sets, looking up each list under its own object's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(null==item)
        return false;
      var it = item as IfcBeamType;
      if(null==it)
        return false;
    if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, it.Database, it.Name, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, it.Database, it.Description, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, it.Database, it.ApplicableOccurrence, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, it.Database, it.HasPropertySets, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, it.Database, it.RepresentationMaps, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, it.Database, it.Tag, itemAddOns))
      return false;
    if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, it.Database, it.ElementType, itemAddOns))
      return false;
    // PredefinedType carries no reference, so a direct value comparison is enough.
    if(PredefinedType!=it.PredefinedType)
      return false;
  List<IfcId> selfAddOns = null;
  var selfAddOns_exists = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out selfAddOns);
  var selfAddOns_compare = selfAddOns_exists?selfAddOns:null;
  List<IfcId> copyAddOns = null;
  // The item's add-ons are looked up under it.IfcId in itemAddOns, because ids in the two
  // databases need not match.
  var copyAddOns_exists = itemAddOns!=null && itemAddOns.TryGetValue(it.IfcId, out copyAddOns);
  var copyAddOns_compare = copyAddOns_exists?copyAddOns:null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns_compare, thisAddOns, it.Database, copyAddOns_compare, itemAddOns, true);
    }
  }
}
