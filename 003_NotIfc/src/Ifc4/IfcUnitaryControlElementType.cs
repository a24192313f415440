/*
 * Models one IFC4 unitary control element type record held in an IfcDatabase, adding a
 * PredefinedType enum entry to the attributes handled by the base class. Objects are built from
 * parsed text fields, written back as a single STEP-style line, compared by content or deeply, and
 * copied into other databases. Every construction path computes a CRC32 content hash over the
 * attributes from Name onward, leaving out GlobalId and OwnerHistory. SpawnDeepCopyTo relies on
 * the shared id map: it copies referenced objects first, then reuses an equal object already in
 * the target or adds a new one and replays its add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
  public sealed class IfcUnitaryControlElementType : IfcDistributionControlElementType {
    /// <summary>
    /// Holds a DataEntry state alongside the enum value. The hash and ToString read Value only as
    /// this entry's payload, while equality compares the whole entry.
    /// </summary>
    public readonly Entry<IfcUnitaryControlElementTypeEnum> /*IfcUnitaryControlElementTypeEnum*/ PredefinedType;
    public override IfcClassId ClassId() {
      return IfcClassId.IfcUnitaryControlElementType;
    }
    /// <summary>
    /// Public entry point for building a registered object: it computes the content hash, chains to
    /// the private constructor and then adds itself to the database.
    /// </summary>
    public IfcUnitaryControlElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> /* :IfcOwnerHistory OPTIONAL */ ownerHistory_2, Entry<IfcId> /* :IfcLabel OPTIONAL */ name_3, Entry<IfcId> /* :IfcText OPTIONAL */ description_4, Entry<IfcId> /* :IfcLabel OPTIONAL */ applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>> representationMaps_7, Entry<IfcId> /* :IfcLabel OPTIONAL */ tag_8, Entry<IfcId> /* :IfcLabel OPTIONAL */ elementType_9, Entry<IfcUnitaryControlElementTypeEnum> /*IfcUnitaryControlElementTypeEnum*/ predefinedType_10)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
      // Runs after the chained constructor has set every field, so the database receives a fully
      // built object.
      AddToDatabase();
    }
    /// <summary>
    /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses this to
    /// build a lookup probe with a null database and IfcId.Null, and to build a target object
    /// before adding it explicitly.
    /// </summary>
    IfcUnitaryControlElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> /* :IfcOwnerHistory OPTIONAL */ ownerHistory_2, Entry<IfcId> /* :IfcLabel OPTIONAL */ name_3, Entry<IfcId> /* :IfcText OPTIONAL */ description_4, Entry<IfcId> /* :IfcLabel OPTIONAL */ applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>> representationMaps_7, Entry<IfcId> /* :IfcLabel OPTIONAL */ tag_8, Entry<IfcId> /* :IfcLabel OPTIONAL */ elementType_9, Entry<IfcUnitaryControlElementTypeEnum> /*IfcUnitaryControlElementTypeEnum*/ predefinedType_10, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      PredefinedType = predefinedType_10;
    }
    /// <summary>
    /// Rejects a guid that is already present, then assigns the next free id as MaxIfcId() + 1;
    /// with a current maximum of 41, the new object gets id 42.
    /// </summary>
    public static IfcUnitaryControlElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> /* :IfcOwnerHistory OPTIONAL */ ownerHistory_2, Entry<IfcId> /* :IfcLabel OPTIONAL */ name_3, Entry<IfcId> /* :IfcText OPTIONAL */ description_4, Entry<IfcId> /* :IfcLabel OPTIONAL */ applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>> representationMaps_7, Entry<IfcId> /* :IfcLabel OPTIONAL */ tag_8, Entry<IfcId> /* :IfcLabel OPTIONAL */ elementType_9, Entry<IfcUnitaryControlElementTypeEnum> /*IfcUnitaryControlElementTypeEnum*/ predefinedType_10) {
      if (db.GetIfcIdForGuid(globalId_1).HasValue) {
        throw new Exception("IfcUnitaryControlElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcUnitaryControlElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// The guid arrives separately, so data[0] is not read; fields 1 through 9 map in order onto
    /// owner history through predefined type. Each field that fails to parse is logged, clears
    /// success and is replaced by a Null entry, so an object is still returned alongside the flag.
    /// </summary>
    public static (bool, IfcBase) TryUnitaryControlElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      // A list that is too short is read as if the missing trailing fields were "$"; with
      // data.Count of 5, fields 5 to 9 all take this fallback.
      string current = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> applicableOccurrence_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + current);
        // A failed collection parse falls back to the shared empty id collection rather than null,
        // so later set and list operations still get a collection.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      current = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + current);
        representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      current = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> tag_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> elementType_9)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      current = (9 < data.Count) ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10)) {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcUnitaryControlElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcUnitaryControlElementTypeEnum> from " + current);
        // The enum fallback pairs a Null state with the NULL member, which ComputeContentHash
        // treats like any other Null entry.
        predefinedType_10 = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Null, IfcUnitaryControlElementTypeEnum.NULL);
      }
      // The public constructor is used here, so the object is added to the database even when
      // success is false.
      return (success, new IfcUnitaryControlElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    /// <summary>
    /// Writes the attributes in the same order TryUnitaryControlElementTypeFromIfcString reads
    /// them. Select-typed label and text entries are passed the Database for rendering, while owner
    /// history, the two collections and the enum use the plain overloads.
    /// </summary>
    public override string ToString() {
      var ownerHistory_2 = ImportIO.ToIfcString(OwnerHistory);
      var name_3 = ImportIO.SelectToIfcString(Name, Database);
      var description_4 = ImportIO.SelectToIfcString(Description, Database);
      var applicableOccurrence_5 = ImportIO.SelectToIfcString(ApplicableOccurrence, Database);
      var hasPropertySets_6 = ImportIO.ToIfcString(HasPropertySets);
      var representationMaps_7 = ImportIO.ToIfcString(RepresentationMaps);
      var tag_8 = ImportIO.SelectToIfcString(Tag, Database);
      var elementType_9 = ImportIO.SelectToIfcString(ElementType, Database);
      var predefinedType_10 = ImportIO.ToIfcString(PredefinedType);
      return ImportIO.ToIfcString(IfcId) + "= IFCUNITARYCONTROLELEMENTTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ownerHistory_2 + "," + name_3 + "," + description_4 + "," + applicableOccurrence_5 + "," + hasPropertySets_6 + "," + representationMaps_7 + "," + tag_8 + "," + elementType_9 + "," + predefinedType_10 + ");";
    }

    /// <summary>
    /// PredefinedType holds no id, so the references reported are just those of the base
    /// attributes.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Rebuilds the object in the other database, translating its own id and every referenced id
    /// through map. GlobalId and PredefinedType carry over unchanged, and the public constructor
    /// registers the copy.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> /* =0=:IfcOwnerHistory OPTIONAL */ ownerHistory_2 = NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
      Entry<IfcId> /* =1=:IfcLabel OPTIONAL */ name_3 = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> /* =2=:IfcText OPTIONAL */ description_4 = NotIfc.ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> /* =3=:IfcLabel OPTIONAL */ applicableOccurrence_5 = NotIfc.ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
      Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>> /* =4=:SET [1:?] OF IfcPropertySetDefinition */ hasPropertySets_6 = NotIfc.ImportExtensions.IfcIdCopy(HasPropertySets, map);
      Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>> /* =5=:LIST [1:?] OF IfcRepresentationMap */ representationMaps_7 = NotIfc.ImportExtensions.IfcIdCopy(RepresentationMaps, map);
      Entry<IfcId> /* =6=:IfcLabel OPTIONAL */ tag_8 = NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
      Entry<IfcId> /* =7=:IfcLabel OPTIONAL */ elementType_9 = NotIfc.ImportExtensions.IfcIdCopy(ElementType, map);
      new IfcUnitaryControlElementType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // The map guard makes repeated or recursive calls for the same source object a no-op once it
      // has been mapped.
      if (!map.ContainsKey(IfcId)) {
        // Referenced objects are spawned first, so the entries below already hold target-side ids;
        // the hash and the equality lookup then work on target ids.
        Entry<IfcId>  /* =0=:IfcOwnerHistory OPTIONAL */ ownerHistory_2 = NotIfc.ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId>  /* =1=:IfcLabel OPTIONAL */ name_3 = NotIfc.ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId>  /* =2=:IfcText OPTIONAL */ description_4 = NotIfc.ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId>  /* =3=:IfcLabel OPTIONAL */ applicableOccurrence_5 = NotIfc.ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>>  /* =4=:SET [1:?] OF IfcPropertySetDefinition */ hasPropertySets_6 = NotIfc.ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
        Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>>  /* =5=:LIST [1:?] OF IfcRepresentationMap */ representationMaps_7 = NotIfc.ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId>  /* =6=:IfcLabel OPTIONAL */ tag_8 = NotIfc.ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId>  /* =7=:IfcLabel OPTIONAL */ elementType_9 = NotIfc.ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
        // A guid that is already taken in the target is replaced with a fresh one instead of being
        // duplicated.
        QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        uint hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        // This probe has no database and no id and is never registered; it only carries the
        // content and hash passed to ExistingIfcId.
        var existingIDs = target.ExistingIfcId(new IfcUnitaryControlElementType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash));
        if (existingIDs != null) {
          // Candidates are checked in ascending id order, so with candidates 17 and 9, 9 is tested
          // first and the lowest deep-equal id is reused.
          foreach (IfcId id in existingIDs.OrderBy(x => x.Id)) {
            // The deep comparison also covers add-ons, so an object whose add-ons differ is not
            // merged even when its own attributes match.
            if (DeepEquals(thisAddOns, (IfcUnitaryControlElementType) target.GetObject(id), targetAddOns, callAsAddOn: false)) {
              map.Add(IfcId, id);
              return;
            }
          }
        }
        var newAttr = new IfcUnitaryControlElementType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash);
        // The private constructor skips registration, so the new object is added here explicitly.
        newAttr.AddToDatabase();
        // The mapping is recorded before add-ons are replayed, so add-ons that refer back to this
        // object can resolve it through map.
        map.Add(IfcId, newAttr.IfcId);
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null) {
          // Add-on ids that no longer resolve to an object are skipped.
          foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newAttr.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// Does nothing, and AddOnTo returns no hosts, so this type never attaches itself as an add-on
    /// to another object.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

    /// <summary>
    /// Identity-level equality: it requires the same GlobalId and OwnerHistory, plus everything
    /// SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return item is IfcUnitaryControlElementType elem
        && GlobalId == elem.GlobalId
        && OwnerHistory == elem.OwnerHistory
        && SameContent(elem);
    }
    /// <summary>
    /// HasPropertySets uses the ExpressSet helper, in line with its SET declaration, and
    /// RepresentationMaps uses plain ContentEquals, in line with its LIST declaration.
    /// ComputeContentHash draws the same distinction, so the two must be changed together.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      return item is IfcUnitaryControlElementType elem
        && this.Name == elem.Name
        && this.Description == elem.Description
        && this.ApplicableOccurrence == elem.ApplicableOccurrence
        && this.HasPropertySets.ContentEqualsExpressSet(elem.HasPropertySets)
        && this.RepresentationMaps.ContentEquals(elem.RepresentationMaps)
        && this.Tag == elem.Tag
        && this.ElementType == elem.ElementType
        && this.PredefinedType == elem.PredefinedType;
    }
    /// <summary>
    /// Covers the same attributes SameContent compares and leaves out GlobalId and OwnerHistory, so
    /// objects that differ only in identity produce the same hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId /* :IfcPropertySetDefinition */>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId /* :IfcRepresentationMap */>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10) {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(applicableOccurrence_5);
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      crc32.Add(tag_8);
      crc32.Add(elementType_9);
      // The state byte is always added, but the value byte only when the state is Value, so two
      // Null entries hash the same whatever enum member they store.
      crc32.Add((byte) predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte) predefinedType_10.Value); }
      return crc32.Inverse;
    }

    /// <summary>
    /// No hosts: this type is never an add-on of another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Referenced objects are hashed through their deep hashes in Database rather than by raw id.
    /// Equal structures in different databases can therefore hash equally, which matches the way
    /// DeepEquals compares them.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
      crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc.AddDeepHash(Database, RepresentationMaps, addOns);
      crc.AddDeepHash(Database, Tag, addOns);
      crc.AddDeepHash(Database, ElementType, addOns);
      crc.Add((byte) PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte) PredefinedType.Value); }
      // This object has no add-ons when the dictionary is null or holds no entry for its id. That
      // null list is still hashed as a set, together with the add-ons dictionary.
      List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Walks the attributes in the same order as DeepHash and returns false at the first mismatch.
    /// Referenced attributes are resolved across the two databases, while GlobalId and OwnerHistory
    /// are not compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (!(item is IfcUnitaryControlElementType attr)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, attr.Database, attr.Name, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Description, thisAddOns, attr.Database, attr.Description, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, attr.Database, attr.ApplicableOccurrence, itemAddOns)) { return false; }
      if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, attr.Database, attr.HasPropertySets, itemAddOns)) { return false; }
      if (!Database.DeepEquals(RepresentationMaps, thisAddOns, attr.Database, attr.RepresentationMaps, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Tag, thisAddOns, attr.Database, attr.Tag, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ElementType, thisAddOns, attr.Database, attr.ElementType, itemAddOns)) { return false; }
      // The enum entry holds no reference, so it is compared directly, state and value together.
      if (PredefinedType != attr.PredefinedType) { return false; }
      // Each side looks up its own add-ons in its own dictionary, and a missing dictionary or
      // entry yields null. The two lists are then compared as sets across the databases.
      List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ownFound) ? ownFound : null;
      List<IfcId> attrAddOns = itemAddOns != null && itemAddOns.TryGetValue(attr.IfcId, out List<IfcId> attrFound) ? attrFound : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, attr.Database, attrAddOns, itemAddOns, true);
    }
  }
}
