/*
 * Represents one cable carrier segment record stored in an IfcDatabase, with a fixed set of
 * reference attributes and a PredefinedType enum. Instances are created in four ways: by Spawn, by
 * parsing a row of attribute strings, by copying into another database with an id map, or by
 * deep-copying with deduplication against the target's existing objects. A content hash over every
 * attribute except GlobalId and OwnerHistory is computed when the object is built, and the same
 * attribute set defines SameContent. DeepHash and DeepEquals go further by following references
 * through the owning database and by including add-on objects keyed by this object's id.
 */
namespace NotIfc.Ifc4 {
  using System;
  using System.Collections.Generic;
  using System.Linq;


  using Obtevia;

  /// <summary>IFCCABLECARRIERSEGMENT (https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcCableCarrierSegment.htm)</summary>
  public sealed class IfcCableCarrierSegment : IfcFlowSegment {
    /// <summary>
    /// Enum attribute written last by ToString and included in the content hash, SameContent and
    /// DeepEquals; when parsing fails it holds a Null entry with value NULL.
    /// </summary>
    public readonly Entry<IfcCableCarrierSegmentTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcCableCarrierSegment; }
    
    /// <summary>
    /// Computes the content hash from the attributes, then registers the new object through
    /// AddToDatabase, so every object built by this constructor is immediately part of its
    /// database.
    /// </summary>
    public IfcCableCarrierSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not call AddToDatabase, which lets SpawnDeepCopyTo build a
    /// lookup probe with a null database and decide separately whether to register a real copy.
    /// </summary>
    IfcCableCarrierSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Assigns the next free id, one above the current maximum (for example 41 gives 42);
    /// registration happens in the public constructor.
    /// </summary>
    public static IfcCableCarrierSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9) {
      // A GlobalId may appear only once per database, so a duplicate throws before any object is
      // built.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcCableCarrierSegment.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      return new IfcCableCarrierSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Parses attribute strings where data index 1 through 8 map to OwnerHistory through
    /// PredefinedType; the GlobalId arrives already parsed. Every attribute is tried even after an
    /// earlier failure, so one call reports every bad field.
    /// </summary>
    public static (bool, IfcBase) TryCableCarrierSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      string pAttr;
      // A short row is padded with "$", the null marker; with five strings, indices 5 to 8 parse
      // as null entries rather than failing.
      pAttr = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        // On a parse error the field becomes a Null entry so the object can still be built;
        // success stays false for the caller.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> name_3)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> description_4)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> objectType_5)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> objectPlacement_6)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> representation_7)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcId> tag_8)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {pAttr}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      pAttr = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(pAttr, out Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9)) {
        success = false;
        Messages.Handle(Messages.Type.ERROR, $"IfcCableCarrierSegment {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcCableCarrierSegmentTypeEnum> from {pAttr}");
        predefinedType_9 = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL);
      }
      // The object is built and registered through the public constructor even when success is
      // false, so a partly parsed record still enters the database.
      return (success, new IfcCableCarrierSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }    

    /// <summary>
    /// Produces one line of the form "#id= IFCCABLECARRIERSEGMENT(...);" in attribute order; Name,
    /// Description, ObjectType and Tag go through SelectToIfcString with the database, while the
    /// other references are written by ToIfcString alone.
    /// </summary>
    public override string ToString() {return this.IfcId.ToIfcString() + "= IFCCABLECARRIERSEGMENT("
      + GlobalId.ToIfcString()                   + ","
      + OwnerHistory.ToIfcString()               + ","
      + Name.SelectToIfcString(Database)         + ","
      + Description.SelectToIfcString(Database)  + ","
      + ObjectType.SelectToIfcString(Database)   + ","
      + ObjectPlacement.ToIfcString()            + ","
      + Representation.ToIfcString()             + ","
      + Tag.SelectToIfcString(Database)          + ","
      + PredefinedType.ToIfcString()             + ");";
    }

    /// <summary>
    /// Returns a new object with the same IfcId and all other attributes kept, swapping in the
    /// given placement and representation; a null id becomes a Null entry and any other id a Value
    /// entry. The public constructor recomputes the hash and calls AddToDatabase.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcCableCarrierSegment(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType); }

    /// <summary>
    /// PredefinedType is an enum, so this type adds no referenced ids beyond those the base
    /// reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

    /// <summary>
    /// Remaps this id and each reference through map, keeps GlobalId and PredefinedType as they
    /// are, and registers the result in other through the public constructor, which hashes the
    /// remapped entries.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId newIfcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> newName = Name.IfcIdCopy(map);
      Entry<IfcId> newDescription = Description.IfcIdCopy(map);
      Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
      Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
      Entry<IfcId> newTag = Tag.IfcIdCopy(map);
      new IfcCableCarrierSegment(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
    }

    /// <summary>
    /// Copies this object and everything it references into target, reusing an equal existing
    /// object where one is found; map records source id to target id and also serves as the guard
    /// against copying the same object twice.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        // References are spawned first so their target ids are known before this object's hash and
        // probe are built.
        Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> newTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the GlobalId unless target already uses it, in which case a fresh one is spawned.
        var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        uint newContentHash = ComputeContentHash(newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
        // The probe uses a null database and is never registered; it only serves as the key for
        // ExistingIfcId to find candidates with matching content.
        var candidates = target.ExistingIfcId(new IfcCableCarrierSegment(null, IfcId.Null, newGuid, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, newContentHash));

        if (candidates != null) {
          bool found = false;
          // Candidates are tried in ascending id order, so when several match, the lowest id is
          // reused and the result does not depend on the collection's order.
          foreach (var candidate in candidates.OrderBy(x => x.Id)) {
            IfcCableCarrierSegment candidateObject = (IfcCableCarrierSegment)target.GetObject(candidate);
            // Content hash matches can collide, so a full DeepEquals across both databases
            // decides; a match is mapped and nothing new is created.
            if (DeepEquals(thisAddOns, candidateObject, targetAddOns, false)) {
              map.Add(this.IfcId, candidate);
              found = true;
              break;
            }
          }
          if (found) { return; }
        }

        var newObject = new IfcCableCarrierSegment(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, newContentHash);

        // The private constructor does not register, so the copy is added explicitly here.
        newObject.AddToDatabase();

        // The mapping is stored before add-ons are spawned, so any lookup of this id during that
        // step finds the copy instead of starting another.
        map.Add(this.IfcId, newObject.IfcId);
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnList)) {
          if (thisAddOnList != null) {
            // Add-on ids whose objects are missing from the source database are skipped; each
            // remaining one is attached to the new object's id as its hook.
            foreach (IfcBase id in thisAddOnList.Select(id => Database.GetObject(id)).Where(x => x != null)) {
              id.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
            }
          }
        }
      }
    }

    /// <summary>
    /// This type never acts as an add-on to another object, matching AddOnTo returning nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    /// <summary>
    /// Equal data means equal GlobalId and OwnerHistory plus equal content as defined by
    /// SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item != null) {
        if (item is IfcCableCarrierSegment other) {
          if (GlobalId != other.GlobalId) { return false; }
          if (OwnerHistory != other.OwnerHistory) { return false; }
          return SameContent(other);
        }
      }
      return false;
    }

    /// <summary>
    /// Compares exactly the attributes fed into ComputeContentHash, so objects with equal content
    /// also have equal hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item != null) {
        if (item is IfcCableCarrierSegment other) {
          if (Name != other.Name) { return false; }
          if (Description != other.Description) { return false; }
          if (ObjectType != other.ObjectType) { return false; }
          if (ObjectPlacement != other.ObjectPlacement) { return false; }
          if (Representation != other.Representation) { return false; }
          if (Tag != other.Tag) { return false; }
          if (PredefinedType != other.PredefinedType) { return false; }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// CRC32 over the six reference entries and the enum; GlobalId and OwnerHistory are left out so
    /// copies under a new guid can hash alike.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_9) {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      // The entry state byte is added first and the value byte only for a Value entry, so a null
      // type and a set type hash differently.
      crc.Add((byte) predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }
      return crc.Inverse;
    }



    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Unlike the content hash, references are hashed through the database by what they point to,
    /// and the add-on set stored under this id is hashed too; a null addOns map or a missing key
    /// hashes as a null set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 codeBuilder = new Crc32();
      codeBuilder.AddDeepHash(Database, Name, addOns);
      codeBuilder.AddDeepHash(Database, Description, addOns);
      codeBuilder.AddDeepHash(Database, ObjectType, addOns);
      codeBuilder.AddDeepHash(Database, ObjectPlacement, addOns);
      codeBuilder.AddDeepHash(Database, Representation, addOns);
      codeBuilder.AddDeepHash(Database, Tag, addOns);
      codeBuilder.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) { codeBuilder.Add((byte) PredefinedType.Value); }
      List<IfcId> addOnSet;
      addOnSet = addOns != null && addOns.TryGetValue(this.IfcId, out var ica0) ? ica0 : null;
      codeBuilder.Add(Database.DeepHashExpressSet(addOnSet, addOns, true));
      return codeBuilder.Inverse;
    }

    /// <summary>
    /// Compares this object in its own database with an object in another database, following each
    /// reference, comparing PredefinedType directly and then the add-on sets keyed by each object's
    /// own id. GlobalId and OwnerHistory are not compared, which lets SpawnDeepCopyTo match objects
    /// that carry different guids.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcCableCarrierSegment other)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
      if (PredefinedType != other.PredefinedType) { return false; }
      List<IfcId> addOnSet;
      addOnSet = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ica8) ? ica8 : null;
      List<IfcId> otherAddOnSet;
      otherAddOnSet = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var ica9) ? ica9 : null;
      if (!Database.DeepEqualsExpressSet(addOnSet, thisAddOns, other.Database, otherAddOnSet, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
