/*
 * Represents an IFC4 engine type record held in an IfcDatabase: it is parsed from a list of
 * attribute strings, written back as a single entity line, copied into another database with its
 * ids remapped, or deep-copied with reuse of an equal object already in the target. A CRC32
 * content hash covers every attribute except GlobalId and OwnerHistory. The public constructor
 * computes that hash and registers the object, while the private one takes a ready hash and does
 * not register, which lets deep copying build a detached probe. SameData and SameContent compare
 * attributes as stored, whereas DeepHash and DeepEquals follow references and add-on lists across
 * databases.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
/// <summary>
/// Adds only PredefinedType to the inherited type attributes, and every override here handles that
/// one extra attribute next to the base ones.
/// </summary>
public sealed class IfcEngineType : IfcEnergyConversionDeviceType {
  /// <summary>
  /// An enum value, not a reference, so it is hashed and compared directly and copied unchanged; it
  /// is never remapped through an id map.
  /// </summary>
  public readonly Entry<IfcEngineTypeEnum> PredefinedType;
  public override IfcClassId ClassId() {
    return IfcClassId.IfcEngineType;
  }
  /// <summary>
  /// Computes the content hash from name through predefined type, so two objects that differ only
  /// in GlobalId or OwnerHistory hash the same, then registers the object in the given database.
  /// </summary>
  public IfcEngineType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
    AddToDatabase();
  }
  /// <summary>
  /// Stores the attributes without registering, so callers must call AddToDatabase themselves if
  /// the object is to live in the database; with a null database it serves as a lookup probe.
  /// </summary>
  IfcEngineType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
    PredefinedType = predefinedType_10;
  }
  /// <summary>
  /// New objects get the id one above the current maximum, so with MaxIfcId returning 41 the engine
  /// type becomes 42.
  /// </summary>
  public static IfcEngineType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEngineTypeEnum> predefinedType_10) {
    // A GUID may occur only once per database, so a taken GUID throws instead of creating a second
    // object.
    if (db.GetIfcIdForGuid(globalId_1).HasValue) {
      throw new System.Exception("IfcEngineType.Spawn : database already contains guid " + globalId_1.IfcGuid);
    }
    return new IfcEngineType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
  }
  /// <summary>
  /// Attributes are read by position, from data[1] for OwnerHistory up to data[9] for
  /// PredefinedType; the GUID arrives already parsed and data[0] is not read. Each attribute that
  /// fails to parse logs an error, clears ok and falls back to a null entry, so an object is always
  /// built and registered and the flag alone reports a partial parse.
  /// </summary>
  public static (bool, IfcBase) TryEngineTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
    string s;
    bool ok = true;
    // An index past the end is read as "$", so a list with only 8 items yields null Tag... rather,
    // null ElementType and PredefinedType, instead of throwing.
    s = 1 < data.Count ? data[1] : "$";
    Entry<IfcId> ownerHistory_2;
    if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 2 < data.Count ? data[2] : "$";
    Entry<IfcId> name_3;
    if (!ImportIO.TryFromIfcString(s, out name_3)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 3 < data.Count ? data[3] : "$";
    Entry<IfcId> description_4;
    if (!ImportIO.TryFromIfcString(s, out description_4)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 4 < data.Count ? data[4] : "$";
    Entry<IfcId> applicableOccurrence_5;
    if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 5 < data.Count ? data[5] : "$";
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
    if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
      // Collection attributes fall back to a null entry holding the shared empty id collection
      // rather than a null id.
      hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
    }
    s = 6 < data.Count ? data[6] : "$";
    Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
    if (!ImportIO.TryFromIfcString(s, out representationMaps_7)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
      representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
    }
    s = 7 < data.Count ? data[7] : "$";
    Entry<IfcId> tag_8;
    if (!ImportIO.TryFromIfcString(s, out tag_8)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 8 < data.Count ? data[8] : "$";
    Entry<IfcId> elementType_9;
    if (!ImportIO.TryFromIfcString(s, out elementType_9)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
      elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
    }
    s = 9 < data.Count ? data[9] : "$";
    Entry<IfcEngineTypeEnum> predefinedType_10;
    if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) {
      ok = false;
      Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEngineType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcEngineTypeEnum> from " + s);
      // The enum fallback pairs a null entry with the NULL member, so the hash later sees only the
      // null state byte.
      predefinedType_10 = new Entry<IfcEngineTypeEnum>(DataEntry.Null, IfcEngineTypeEnum.NULL);
    }
    // The public constructor is used here, so even a result with ok false is already in the
    // database.
    return (ok, new IfcEngineType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
  }
  /// <summary>
  /// GlobalId comes first and the rest follow the same order the parser reads from data[1] to
  /// data[9]. Select-typed attributes go through SelectToIfcString with the database, while plain
  /// references, the collections and the enum use ToIfcString.
  /// </summary>
  public override string ToString() {
    return
      ImportIO.ToIfcString(IfcId) + "= IFCENGINETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + 
      ImportIO.ToIfcString(OwnerHistory) + "," + 
      ImportIO.SelectToIfcString(Name, Database) + "," + 
      ImportIO.SelectToIfcString(Description, Database) + "," + 
      ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + 
      ImportIO.ToIfcString(HasPropertySets) + "," + 
      ImportIO.ToIfcString(RepresentationMaps) + "," + 
      ImportIO.SelectToIfcString(Tag, Database) + "," + 
      ImportIO.SelectToIfcString(ElementType, Database) + "," + 
      ImportIO.ToIfcString(PredefinedType) + ");";
  }
  /// <summary>
  /// PredefinedType holds no id, so the set of references is exactly the base one.
  /// </summary>
  public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
    return base.ReferencedIfcIds();
  }
  /// <summary>
  /// Every id-bearing attribute, the object's own id included, is translated through map, while
  /// GlobalId and PredefinedType carry over unchanged. The public constructor registers the copy in
  /// other, so the discarded result is still stored there.
  /// </summary>
  public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
    var id = IfcId.IfcIdCopy(map);
    var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
    var name_copy = Name.IfcIdCopy(map);
    var description_copy = Description.IfcIdCopy(map);
    var applicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
    var hasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
    var representationMaps_copy = RepresentationMaps.IfcIdCopy(map);
    var tag_copy = Tag.IfcIdCopy(map);
    var elementType_copy = ElementType.IfcIdCopy(map);
    var _ = new IfcEngineType(other, id, GlobalId, ownerHistory_copy, name_copy, description_copy, applicableOccurrence_copy, hasPropertySets_copy, representationMaps_copy, tag_copy, elementType_copy, PredefinedType);
  }
  /// <summary>
  /// Runs only for objects not yet in map, so an object reached through several paths is copied
  /// once. Referenced attributes are spawned first so the new object holds target ids; then an
  /// equal object already in target is reused if found, and otherwise a new one is created and its
  /// add-ons copied.
  /// </summary>
  public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
    if (!map.ContainsKey(IfcId)) {
      var ownerHistory_spawn = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_spawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_spawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var applicableOccurrence_spawn = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var hasPropertySets_spawn = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var representationMaps_spawn = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var tag_spawn = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var elementType_spawn = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The GUID is kept unless the target already uses it, in which case a fresh one is drawn
      // from the target.
      var globalId_spawn = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      // Hashed over the spawned target ids, so the hash matches objects that already live in
      // target.
      var contentHash = ComputeContentHash(name_spawn, description_spawn, applicableOccurrence_spawn, hasPropertySets_spawn, representationMaps_spawn, tag_spawn, elementType_spawn, PredefinedType);
      // The probe has no database and a null id and is built with the private constructor, so it
      // is never registered; it only carries the hash and attributes for the lookup.
      var existing = target.ExistingIfcId(new IfcEngineType(null, IfcId.Null, globalId_spawn, ownerHistory_spawn, name_spawn, description_spawn, applicableOccurrence_spawn, hasPropertySets_spawn, representationMaps_spawn, tag_spawn, elementType_spawn, PredefinedType, contentHash));
      if (existing != null) {
        // Candidates are tried in ascending id order, so when several match, the lowest id is
        // always the one reused.
        foreach (var existingId in existing.OrderBy(x => x.Id)) {
          var item = (IfcEngineType)target.GetObject(existingId);
          // The deep comparison runs against the source object and its add-ons, not against the
          // probe, so references are compared by what they point to in each database.
          if (DeepEquals(thisAddOns, item, targetAddOns, false)) {
            // Mapping to the existing object and returning skips creation, so no duplicate is
            // added to target.
            map.Add(IfcId, existingId);
            return;
          }
        }
      }
      // The precomputed hash is reused and registration follows in a separate step.
      var r = new IfcEngineType(target, new IfcId(target.MaxIfcId() + 1), globalId_spawn, ownerHistory_spawn, name_spawn, description_spawn, applicableOccurrence_spawn, hasPropertySets_spawn, representationMaps_spawn, tag_spawn, elementType_spawn, PredefinedType, contentHash);
      r.AddToDatabase();
      // The mapping is recorded before add-ons are spawned, and they receive the new id as their
      // hook.
      map.Add(IfcId, r.IfcId);
      List<IfcId> addOns_2;
      // A missing or null add-on list, and add-on ids with no object behind them, are skipped.
      if (thisAddOns.TryGetValue(IfcId, out addOns_2) && addOns_2 != null)
        foreach (var item in addOns_2.Select(id => Database.GetObject(id)).Where(x => x != null))
          item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
    }
  }
  /// <summary>
  /// Does nothing, matching AddOnTo returning no hooks for this type.
  /// </summary>
  public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
  }
  /// <summary>
  /// Stricter than SameContent: GlobalId and OwnerHistory must also match before the remaining
  /// attributes are compared.
  /// </summary>
  public override bool SameData(IIfcBase item) {
    if (item == null) return false;
    var i = item as IfcEngineType;
    if (i != null && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory) {
      return SameContent(i);
    }
    return false;
  }
  public override bool SameContent(IIfcBase item) {
    if (item == null) return false;
    var i = item as IfcEngineType;
    // HasPropertySets uses the express-set comparison and RepresentationMaps the plain one,
    // mirroring how ComputeContentHash hashes each of them, so equal content gives equal hashes.
    if (i != null && Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) && RepresentationMaps.ContentEquals(i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType) {
      return true;
    }
    return false;
  }
  /// <summary>
  /// Feeds the attributes in a fixed order and returns hasher.Inverse; changing the order or the
  /// set of attributes changes every stored hash, and it must stay in step with SameContent.
  /// </summary>
  static System.UInt32 ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> applicableOccurrence_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,Entry<IfcId> tag_8,Entry<IfcId> elementType_9,Entry<IfcEngineTypeEnum> predefinedType_10) {
    var hasher = new Obtevia.Crc32();
    ImportIO.Add(hasher, name_3);
    ImportIO.Add(hasher, description_4);
    ImportIO.Add(hasher, applicableOccurrence_5);
    ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
    ImportExtensions.Add(hasher, representationMaps_7);
    ImportIO.Add(hasher, tag_8);
    ImportIO.Add(hasher, elementType_9);
    // The entry state is hashed before any value, so a null entry and an entry holding a value
    // always feed different byte sequences.
    hasher.Add((byte)predefinedType_10.Data);
    if (predefinedType_10.Data == DataEntry.Value) {
      // The enum is cast to a byte, so only its low eight bits reach the hash.
      hasher.Add((byte)predefinedType_10.Value);
    }
    return hasher.Inverse;
  }
  /// <summary>
  /// No hooks, so this type is never attached as an add-on to another object.
  /// </summary>
  public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
    return System.Linq.Enumerable.Empty<IfcId>();
  }
  /// <summary>
  /// Uses the same attribute order as ComputeContentHash, but each reference contributes the deep
  /// hash of what it points to in this database, so equal structures in different databases can
  /// hash alike. The hash of the add-on list attached to this id is appended last.
  /// </summary>
  public override System.UInt32 DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
    var hasher = new Obtevia.Crc32();
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Name, addOns);
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Description, addOns);
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
    ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, RepresentationMaps, addOns);
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Tag, addOns);
    ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ElementType, addOns);
    hasher.Add((byte)PredefinedType.Data);
    if (PredefinedType.Data == DataEntry.Value) {
      hasher.Add((byte)PredefinedType.Value);
    }
    List<IfcId> me;
    // A null dictionary or an id without an entry both give a null list, which is passed on as is.
    me = addOns != null && addOns.TryGetValue(IfcId, out var meTemp) ? meTemp : null;
    hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, me, addOns, true));
    return hasher.Inverse;
  }
  /// <summary>
  /// GlobalId and OwnerHistory are ignored, so a copy that received a fresh GUID still matches its
  /// source. The first differing attribute returns false before any later, possibly costlier,
  /// comparisons run; add-on lists are compared last.
  /// </summary>
  public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
    if (item == null) return false;
    var other = item as IfcEngineType;
    if (other == null) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
    if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
    // The enum is compared directly, with no database lookup.
    if (PredefinedType != other.PredefinedType) return false;
    List<IfcId> addOns, itemAddOns_2;
    // Each side looks up its add-on list by its own id in its own dictionary, giving null when
    // either is absent.
    addOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnsTemp) ? addOnsTemp : null;
    itemAddOns_2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddOnsTemp) ? itemAddOnsTemp : null;
    return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, other.Database, itemAddOns_2, itemAddOns, true);
  }
}
}
