/*
 * Represents one flow-instrument type record stored in an IfcDatabase. It carries the inherited
 * type attributes plus a PredefinedType entry. Records are created by Spawn, by parsing positional
 * string fields, or by copying into another database, and ToString writes them back in the same
 * field order the parser reads. A CRC32 content hash is computed at construction over every
 * attribute except GlobalId and OwnerHistory, matching the fields SameContent compares.
 * SpawnDeepCopyTo uses the shared map dictionary to record source-to-target ids, and reuses a
 * deep-equal target record instead of adding a duplicate.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4 {
  /// <summary>
  /// Adds exactly one attribute, PredefinedType, to the base type; every other attribute, the id,
  /// the guid and the database live in the base class.
  /// </summary>
  public sealed class IfcFlowInstrumentType : IfcDistributionControlElementType
  {
    /// <summary>
    /// Assigned only in the private constructor. Data says whether the entry holds a value, and
    /// Value is only read when Data is DataEntry.Value. The field takes part in the content hash,
    /// DeepHash, SameContent and DeepEquals, but not in ReferencedIfcIds, because it is an enum
    /// rather than a reference.
    /// </summary>
    public readonly Entry<IfcFlowInstrumentTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcFlowInstrumentType; }

    /// <summary>
    /// Computes the content hash from the attributes before chaining, then registers the new object
    /// through AddToDatabase, so constructing through this overload has the side effect of adding
    /// to the database.
    /// </summary>
    public IfcFlowInstrumentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
            , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)
            ) { AddToDatabase(); }

    /// <summary>
    /// Does not register the object, which lets SpawnDeepCopyTo build an unattached probe with a
    /// null database and add the real copy explicitly afterwards; the caller must supply a hash
    /// consistent with the attributes.
    /// </summary>
    private IfcFlowInstrumentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    { PredefinedType = predefinedType_10; }

    /// <summary>
    /// Rejects a guid that the database already maps to an id, throwing instead of returning null.
    /// The new id is one past the current maximum; for example, a database whose highest id is 41
    /// gives the new record id 42.
    /// </summary>
    public static IfcFlowInstrumentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcFlowInstrumentType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      return new IfcFlowInstrumentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Reads data by position starting at index 1, because the guid arrives separately as
    /// globalId_1 and data[0] is not read here. A missing position is treated as the text "$", so a
    /// five-item list feeds "$" to attributes 5 through 9. A field that fails to parse logs an
    /// error, clears allOk and falls back to a null entry, so the record is always built and
    /// registered, and the caller learns of any failure only through the returned flag.
    /// </summary>
    public static (bool, IfcBase) TryFlowInstrumentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) { bool allOk = true; string parse;
      parse = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(parse, out ownerHistory_2)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      parse = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(parse, out name_3)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      parse = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(parse, out description_4)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      parse = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(parse, out applicableOccurrence_5)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // Collection attributes fall back to a null entry wrapping an empty id collection rather
      // than a null collection, so later copy and hash code can enumerate the value without a null
      // check.
      parse = (5 < data.Count) ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(parse, out hasPropertySets_6)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parse); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      parse = (6 < data.Count) ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(parse, out representationMaps_7)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + parse); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      parse = (7 < data.Count) ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(parse, out tag_8)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      parse = (8 < data.Count) ? data[8] : "$"; Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(parse, out elementType_9)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parse); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // The enum fallback pairs DataEntry.Null with IfcFlowInstrumentTypeEnum.NULL, and the
      // content hash then adds only the flag byte for it.
      parse = (9 < data.Count) ? data[9] : "$"; Entry<IfcFlowInstrumentTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(parse, out predefinedType_10)) { allOk = false; Messages.Handle(Messages.Type.ERROR, "IfcFlowInstrumentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFlowInstrumentTypeEnum> from " + parse); predefinedType_10 = new Entry<IfcFlowInstrumentTypeEnum>(DataEntry.Null, IfcFlowInstrumentTypeEnum.NULL); }
      return (allOk, new IfcFlowInstrumentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
        )); }

    /// <summary>
    /// Emits the attributes in the same order the parser reads them, with the guid first.
    /// Select-typed attributes go through SelectToIfcString with the database, which they need in
    /// order to resolve how the referenced value is written.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(this.IfcId) + "= IFCFLOWINSTRUMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// No extra references beyond the base attributes, since PredefinedType holds an enum rather
    /// than an id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

    /// <summary>
    /// Translates this record's id and every reference through map while keeping GlobalId and
    /// PredefinedType unchanged. The public constructor recomputes the hash from the remapped ids
    /// and registers the copy in other, so every referenced id must already have an entry in map.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId ifcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_c = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_c = Name.IfcIdCopy(map);
      Entry<IfcId> description_c = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_c = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_c = HasPropertySets.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> representationMaps_c = RepresentationMaps.IfcIdCopy(map);
      Entry<IfcId> tag_c = Tag.IfcIdCopy(map);
      Entry<IfcId> elementType_c = ElementType.IfcIdCopy(map);
      IfcFlowInstrumentType newIfcFlowInstrumentType = new IfcFlowInstrumentType(other, ifcId, this.GlobalId, ownerHistory_c, name_c, description_c, applicableOccurrence_c, hasPropertySets_c, representationMaps_c, tag_c, elementType_c, this.PredefinedType
        );
    }

    /// <summary>
    /// A source id already in map has been handled, so repeated calls for it do nothing. References
    /// are spawned first so that their target ids are known before this record's hash and probe are
    /// built.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        Entry<IfcId> ownerHistory_c = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_c = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_c = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> applicableOccurrence_c = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_c = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId>> representationMaps_c = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> tag_c = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> elementType_c = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source guid unless the target already uses it, in which case the target issues
        // a fresh guid.
        QGuid newGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        UInt32 newContentHash = ComputeContentHash(name_c, description_c, applicableOccurrence_c, hasPropertySets_c, representationMaps_c, tag_c, elementType_c, this.PredefinedType);
        // The probe is never registered, since it has a null database and a null id; it exists
        // only so the target can look up records with matching content.
        var existing = target.ExistingIfcId(new IfcFlowInstrumentType(null, IfcId.Null, newGuid, ownerHistory_c, name_c, description_c, applicableOccurrence_c, hasPropertySets_c, representationMaps_c, tag_c, elementType_c, this.PredefinedType, newContentHash));
        if (existing != null)
        {
          // Ordering by Id makes the choice deterministic: the lowest-numbered deep-equal
          // candidate wins.
          foreach (var candidate in existing.OrderBy(x => x.Id))
          {
            IfcFlowInstrumentType existingItem = (IfcFlowInstrumentType)target.GetObject(candidate);
            if (DeepEquals(thisAddOns, existingItem, targetAddOns, false))
            {
              // On reuse, map points at the existing target record and no add-ons of this record
              // are copied.
              map.Add(this.IfcId, candidate);
              return;
            }
          }
        }
        // Uses the private constructor with the precomputed hash, so the explicit AddToDatabase on
        // the next line is what registers the record.
        IfcFlowInstrumentType newItem = new IfcFlowInstrumentType(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_c, name_c, description_c, applicableOccurrence_c, hasPropertySets_c, representationMaps_c, tag_c, elementType_c, this.PredefinedType, newContentHash);
        newItem.AddToDatabase();
        // The map entry is written before the add-ons are spawned, so they can resolve this
        // record's new id as their hook.
        map.Add(this.IfcId, newItem.IfcId);
        // Add-on ids that no longer resolve in the source database are skipped; each remaining
        // add-on is attached to newItem.IfcId.
        if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) { foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) { item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId); } }
      }
    }

    /// <summary>
    /// Intentionally empty: AddOnTo returns nothing, so this type never hangs off another record as
    /// an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    { }

    /// <summary>
    /// Identity check: GlobalId and OwnerHistory must match before the remaining attributes are
    /// compared through SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcFlowInstrumentType otherIfcFlowInstrumentType)
        {
          if (GlobalId == otherIfcFlowInstrumentType.GlobalId) { if (OwnerHistory == otherIfcFlowInstrumentType.OwnerHistory) { return this.SameContent(otherIfcFlowInstrumentType); } }
        }
      }
      return false;
    }

    /// <summary>
    /// Compares the same attributes the content hash covers. HasPropertySets goes through the set
    /// comparison and RepresentationMaps through the plain one, which mirrors the AddExpressSet and
    /// Add pairing in ComputeContentHash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcFlowInstrumentType otherIfcFlowInstrumentType)
        {
          if (Name == otherIfcFlowInstrumentType.Name) { if (Description == otherIfcFlowInstrumentType.Description) { if (ApplicableOccurrence == otherIfcFlowInstrumentType.ApplicableOccurrence) { if (HasPropertySets.ContentEqualsExpressSet(otherIfcFlowInstrumentType.HasPropertySets)) { if (RepresentationMaps.ContentEquals(otherIfcFlowInstrumentType.RepresentationMaps)) { if (Tag == otherIfcFlowInstrumentType.Tag) { if (ElementType == otherIfcFlowInstrumentType.ElementType) { if (PredefinedType == otherIfcFlowInstrumentType.PredefinedType) { return true; } } } } } } } }
        }
      }
      return false;
    }

    /// <summary>
    /// Feeds a CRC32 in a fixed attribute order and leaves out GlobalId and OwnerHistory, so two
    /// records that differ only in those fields get the same hash.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
    {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
      ImportExtensions.Add(crc32, representationMaps_7);
      ImportIO.Add(crc32, tag_8);
      ImportIO.Add(crc32, elementType_9);
      // Adds the Data flag byte first, then the value byte only when a value is present. A null
      // entry therefore contributes one byte and a set entry contributes two.
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_10.Value); }
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Unlike the content hash, this follows each reference into Database through
    /// ImportDeepComparison, so equal structures hash alike even when their ids differ.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ElementType, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); }
      List<IfcId> collection_0;
      // When addOns is null or has no entry for this id, a null list is passed on and the add-on
      // contribution comes from SharedDeepComparison's handling of null.
      collection_0 = (addOns != null && addOns.TryGetValue(this.IfcId, out var r_addOns)) ? r_addOns : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, collection_0, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns at the first differing attribute, in the same order DeepHash uses. GlobalId and
    /// OwnerHistory are not compared, and the add-ons attached to each side are compared last as
    /// sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      if (!(item is IfcFlowInstrumentType other)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) { return false; }
      // PredefinedType holds no reference, so it is compared directly instead of through the deep
      // helpers.
      if (PredefinedType != other.PredefinedType) { return false; }
      List<IfcId> thisItems, otherItems;
      thisItems = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var item_0) ? item_0 : null;
      otherItems = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemOther_0) ? itemOther_0 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisItems, thisAddOns, other.Database, otherItems, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
