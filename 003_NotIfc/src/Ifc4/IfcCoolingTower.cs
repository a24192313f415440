/*
 * Holds one IFC cooling tower entity in an IfcDatabase: the product attributes passed to the base
 * constructor plus a predefined-type enum entry. Objects are created by parsing an attribute list
 * from an IFC file, by Spawn under a fresh id, or by copying into another database, and ToString
 * writes the entity back as an IFC line. The public constructor computes a content hash and
 * registers the object, while the private one does neither, so callers can build unregistered
 * probes. Shallow comparison checks attribute values directly, whereas DeepHash and DeepEquals
 * follow references and add-on lists, and SpawnDeepCopyTo relies on them to reuse matching objects
 * in a target database.
 */
using IfcIdEntry = NotIfc.Entry<NotIfc.IfcId>;
using IfcCoolingTowerTypeEnumEntry = NotIfc.Entry<NotIfc.Ifc4.IfcCoolingTowerTypeEnum>;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcCoolingTower: IfcEnergyConversionDevice {
    #nullable disable
    /// <summary>
    /// Set only by the private constructor; the content hash, DeepHash and both equality checks all
    /// include its Data flag as well as its Value.
    /// </summary>
    public readonly IfcCoolingTowerTypeEnumEntry PredefinedType;
    #nullable restore
    public override IfcClassId ClassId() => IfcClassId.IfcCoolingTower;
    #nullable disable
    /// <summary>
    /// The content hash covers attributes 3 to 9 only, so two towers that differ only in GlobalId
    /// or OwnerHistory get the same hash; AddToDatabase runs after the private constructor has
    /// assigned every field.
    /// </summary>
    public IfcCoolingTower(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, IfcIdEntry ownerHistory_2, IfcIdEntry name_3, IfcIdEntry description_4, IfcIdEntry objectType_5, IfcIdEntry objectPlacement_6, IfcIdEntry representation_7, IfcIdEntry tag_8, IfcCoolingTowerTypeEnumEntry predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) => AddToDatabase();
    /// <summary>
    /// Takes a precomputed hash and never calls AddToDatabase, which lets SpawnDeepCopyTo build a
    /// probe with a null database and register the real item itself.
    /// </summary>
    private IfcCoolingTower(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, IfcIdEntry ownerHistory_2, IfcIdEntry name_3, IfcIdEntry description_4, IfcIdEntry objectType_5, IfcIdEntry objectPlacement_6, IfcIdEntry representation_7, IfcIdEntry tag_8, IfcCoolingTowerTypeEnumEntry predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) => PredefinedType = predefinedType_9;
    #nullable restore
    /// <summary>
    /// Throws if the guid is already present; otherwise the id is one past the current maximum,
    /// e.g. MaxIfcId() 41 gives IfcId 42.
    /// </summary>
    public static IfcCoolingTower Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, IfcIdEntry ownerHistory_2, IfcIdEntry name_3, IfcIdEntry description_4, IfcIdEntry objectType_5, IfcIdEntry objectPlacement_6, IfcIdEntry representation_7, IfcIdEntry tag_8, IfcCoolingTowerTypeEnumEntry predefinedType_9)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new System.Exception("IfcCoolingTower.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcCoolingTower(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Slot 0 of data is not read here because the guid arrives already parsed. Each field that
    /// fails to parse is logged, replaced by a null entry and marks the result as failed, but
    /// parsing continues so every bad field is reported in one pass.
    /// </summary>
    public static (bool, IfcBase) TryCoolingTowerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string str;
      // A slot missing from a short list is read as "$": with three items, slots 3 to 8 all become
      // "$".
      str = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry ownerHistory_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry name_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry description_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry objectType_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry objectPlacement_6)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry representation_7)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(str, out IfcIdEntry tag_8)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      str = data.Count > 8 ? data[8] : "$";
      // The enum uses its own parse overload, and on failure it falls back to the NULL enum member
      // instead of IfcId.Null.
      if (!ImportIO.TryFromIfcString(str, out IfcCoolingTowerTypeEnumEntry predefinedType_9)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCoolingTowerTypeEnum> from " + str);
        predefinedType_9 = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL);
      }
      // The object is built through the public constructor and therefore registered even when
      // success is false.
      return (success, new IfcCoolingTower(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    /// <summary>
    /// Name, Description, ObjectType and Tag are written with SelectToIfcString, which is given the
    /// Database, while the guid, OwnerHistory, ObjectPlacement, Representation and PredefinedType
    /// are written directly.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCCOOLINGTOWER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
    /// <summary>
    /// The arguments are swapped relative to the parameter order: objectPlacementId goes into the
    /// placement slot and representationId into the representation slot. A null id becomes a
    /// DataEntry.Null entry. The public constructor recomputes the hash and calls AddToDatabase
    /// with the same IfcId.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) => new IfcCoolingTower(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    /// <summary>
    /// PredefinedType is an enum, not a reference, so the base list needs no additions.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, including this object's own, is translated through map. GlobalId and
      // PredefinedType are copied unchanged, and the public constructor registers the copy in
      // other.
      var entry = IfcId.IfcIdCopy(map);
      var ownerHistory_2_1 = OwnerHistory.IfcIdCopy(map);
      var name_3_1 = Name.IfcIdCopy(map);
      var description_4_1 = Description.IfcIdCopy(map);
      var objectType_5_1 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6_1 = ObjectPlacement.IfcIdCopy(map);
      var representation_7_1 = Representation.IfcIdCopy(map);
      var tag_8_1 = Tag.IfcIdCopy(map);
      new IfcCoolingTower(other, entry, GlobalId, ownerHistory_2_1, name_3_1, description_4_1, objectType_5_1, objectPlacement_6_1, representation_7_1, tag_8_1, PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // Stops when this object has already been copied, which also keeps repeated or cyclic reach
      // from creating duplicates.
      if (map.ContainsKey(IfcId)) return;

      // Referenced objects are copied first, so the hash and the probe below use their target-side
      // ids.
      var ownerHistory_2_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_3_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_4_1 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectType_5_1 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6_1 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var representation_7_1 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var tag_8_1 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // Keeps the guid unless the target already holds it, in which case a new guid is generated.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();

      var contentHash = ComputeContentHash(name_3_1, description_4_1, objectType_5_1, objectPlacement_6_1, representation_7_1, tag_8_1, PredefinedType);
      // The probe has a null database and is never registered; the target uses it only to list ids
      // with the same content.
      var existing = target.ExistingIfcId(new IfcCoolingTower(null, IfcId.Null, globalId_1, ownerHistory_2_1, name_3_1, description_4_1, objectType_5_1, objectPlacement_6_1, representation_7_1, tag_8_1, PredefinedType, contentHash));
      if (existing != null)
        foreach (IfcId entry in existing.OrderBy(x => x.Id))
        {
          IfcCoolingTower with = (IfcCoolingTower) target.GetObject(entry);
          // Candidates are tried in ascending id order, so the lowest-id item that also matches
          // deeply, add-ons included, is reused, and no new item is created.
          if (!DeepEquals(thisAddOns, with, targetAddOns, false)) continue;

          map.Add(IfcId, entry);
          return;
        }
      // Only reached when no candidate matched. The private constructor is used because the hash
      // is already known, so AddToDatabase is called explicitly.
      var newItem = new IfcCoolingTower(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2_1, name_3_1, description_4_1, objectType_5_1, objectPlacement_6_1, representation_7_1, tag_8_1, PredefinedType, contentHash);
      newItem.AddToDatabase();
      map.Add(IfcId, newItem.IfcId);
      // Add-ons are carried over only for a newly created item, hooked to its new id; a reused
      // match returns before this.
      if (!thisAddOns.TryGetValue(IfcId, out var list) || list == null) return;
      foreach (IfcBase ifcBase in list.Select(id => Database.GetObject(id)).Where(x => x != null))
        ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
    }
    /// <summary>
    /// Does nothing: a cooling tower does not attach itself to another object, which is consistent
    /// with AddOnTo being empty.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}
    public override bool SameData(IIfcBase item)
    {
      // Adds the GlobalId and OwnerHistory checks on top of the content comparison.
      if (item == null || !(item is IfcCoolingTower obj) || GlobalId != obj.GlobalId || OwnerHistory != obj.OwnerHistory) return false;

      return SameContent(obj);
    }
    public override bool SameContent(IIfcBase item)
    {
      //all entries simple; check is valid
      if (item == null || !(item is IfcCoolingTower obj) || Name != obj.Name || Description != obj.Description || ObjectType != obj.ObjectType || ObjectPlacement != obj.ObjectPlacement || Representation != obj.Representation || Tag != obj.Tag) return false;

      // Compares the whole entry, so a null entry and a set value are never equal.
      return PredefinedType == obj.PredefinedType;
    }
    #nullable disable
    /// <summary>
    /// Each entry is folded into a CRC32. For the enum, the Data flag byte is always added, but the
    /// value byte only when Data is Value, so a null entry and a set value hash differently.
    /// </summary>
    private static uint ComputeContentHash(IfcIdEntry name_3, IfcIdEntry description_4, IfcIdEntry objectType_5, IfcIdEntry objectPlacement_6, IfcIdEntry representation_7, IfcIdEntry tag_8, IfcCoolingTowerTypeEnumEntry predefinedType_9)
    {
      var hash = new Obtevia.Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      ImportIO.Add(hash, tag_8);
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
      return hash.Inverse;
    }
    #nullable restore
    // Deep comparison
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Unlike the content hash, each reference is hashed through the objects it points to in
    /// Database, and the add-ons listed for this id are hashed as a set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      //all entries simple; check is valid
      var hash = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      // ids is null when there is no add-on map or no entry for this id.
      var hasOtherAddOns = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasOtherAddOns, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// Compares across two databases: each reference is resolved on its own side, then the enum,
    /// then the two add-on sets. The checks stop at the first difference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      //all entries simple; check is valid
      if (item == null || !(item is IfcCoolingTower other) || !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns) || !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns) || !ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns) || !ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns) || !ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns) || !ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;

      if (PredefinedType != other.PredefinedType) return false;

      var hasThisOtherAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ids1) ? ids1 : null;
      // The other object's add-ons are looked up by its own id in itemAddOns, not by this object's
      // id.
      var hasItemOtherAddOns = itemAddOns != null && itemAddOns.TryGetValue(item.GetIfcId(), out var ids2) ? ids2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, hasThisOtherAddOns, thisAddOns, other.Database, hasItemOtherAddOns, itemAddOns, true);
    }
  }
}
