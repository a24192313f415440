/*
 * Represents an IFC4 material list whose only attribute is an ordered collection of referenced
 * material ids, kept in an IfcDatabase under an IfcId. It follows the same life cycle as the other
 * entity records. The public constructor registers at once, Spawn reuses the lowest-id record with
 * equal content, the parser reads one positional attribute, and the copy methods remap or spawn
 * the referenced ids into another database. A CRC32 hash of the collection is computed before
 * construction and used to probe ExistingIfcId. The deep hash and deep equality follow each
 * referenced material and the add-on list keyed by this record's id.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4 {
  public sealed class IfcMaterialList : IfcBase, IIfcMaterialSelect, IMaterialSelect {
    /// <summary>
    /// Ids of the listed materials; they are the only references this record holds.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Materials;
    public override IfcClassId ClassId() { return IfcClassId.IfcMaterialList; }
    /// <summary>
    /// Registers itself through AddToDatabase, so the given id must be free.
    /// </summary>
    public IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1) : this(database, id, materials_1, ComputeContentHash(materials_1)) { AddToDatabase(); }
    private IfcMaterialList(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> materials_1, uint contentHash) : base(database, id, contentHash) { Materials = materials_1;
    }
    /// <summary>
    /// Returns the existing equal record with the smallest id, otherwise appends at MaxIfcId()+1.
    /// </summary>
    public static IfcMaterialList Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> materials_1) {
      UInt32 contentHash = ComputeContentHash(materials_1);
      IEnumerable<IfcId> scan = db.ExistingIfcId(new IfcMaterialList(null, IfcId.Null, materials_1, contentHash));
      if (scan != null) return (IfcMaterialList)db.GetObject(new IfcId(scan.Select(x => x.Id).Min()));
      IfcMaterialList result = new IfcMaterialList(db, new IfcId(db.MaxIfcId() + 1), materials_1, contentHash);
      result.AddToDatabase();
      return result;
    }
    public static (Boolean, IfcBase) TryMaterialListFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data) {
      String strVar;
      Boolean success = true;
      // An empty data list reads as "$". A failed parse logs a warning and gives a Null entry
      // holding the shared empty id collection, and the record is still built and registered.
      strVar = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<ReadOnlyCollection<IfcId>> materials_1)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialList " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strVar);
        materials_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      } 
      return (success, new IfcMaterialList(database, id, materials_1));
    }
    public override String ToString() {
      return this.IfcId.ToIfcString() + "= IFCMATERIALLIST(" + Materials.ToIfcString() + ");";
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Yields ids only when the entry holds a value and the collection is not null, and skips
      // null ids; a collection of #5, a null id and #7 yields #5 and #7.
      if (Materials.Data == DataEntry.Value && Materials.Value != null) foreach (IfcId foreignId in Materials.Value.Where(id => !id.IsNull)) yield return foreignId;
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId _id_ = this.IfcId.IfcIdCopy(map);
      // Remaps each listed id through map; the public constructor then registers the copy in
      // other.
      Entry<ReadOnlyCollection<IfcId>> materials_1_ = Materials.IfcIdCopy(map);
      new IfcMaterialList(other, _id_, materials_1_);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        // Spawns every listed material into the target first, so the hash and the match scan see
        // target ids.
        Entry<ReadOnlyCollection<IfcId>> materials_1_ = Materials.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        UInt32 contentHash = ComputeContentHash(materials_1_);
        IEnumerable<IfcId> scan = target.ExistingIfcId(new IfcMaterialList(null, IfcId.Null, materials_1_, contentHash));
        if (scan != null) {
          // The first candidate, in ascending id order, that is deep-equal with add-ons taken into
          // account is mapped instead of creating a new record.
          foreach (IfcId thatId in scan.OrderBy(x => x.Id)) {
            IfcMaterialList that = (IfcMaterialList)target.GetObject(thatId);
            if (DeepEquals(thisAddOns, that, targetAddOns, false)) {
              map.Add(this.IfcId, thatId);
              return;
            }
          }
        }
        IfcMaterialList result = new IfcMaterialList(target, new IfcId(target.MaxIfcId() + 1), materials_1_, contentHash);
        result.AddToDatabase();
        // The map entry is written before add-ons are spawned so they can hook onto the new id.
        map.Add(this.IfcId, result.IfcId);
        List<IfcId> addOns;
        if (thisAddOns.TryGetValue(this.IfcId, out addOns)) {
          if (addOns != null) {
            foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
              addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
          }
        }
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }
    public override Boolean SameData(IIfcBase item) { return SameContent(item); }
    public override Boolean SameContent(IIfcBase item) {
      if (item is IfcMaterialList that) {
        // Compares the id collections by content; item types other than material list give false.
        if (!this.Materials.ContentEquals(that.Materials)) return false;
        return true;
      }
      return false;
    }
    private static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materials_1) {
      Crc32 contentHash = new Crc32();
      contentHash.Add(materials_1);
      return contentHash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Deep-hashes the referenced materials, then the add-on set keyed by this id; a missing
    /// dictionary or key adds the hash of a null list.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
      Crc32 result = new Crc32();
      result.AddDeepHash(Database, Materials, addOns);
      List<IfcId> _addOn_1;
      _addOn_1 = addOns != null && addOns.TryGetValue(this.IfcId, out var list_1) ? list_1 : null;
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOn_1, addOns, true));
      return result.Inverse;
    }
    /// <summary>
    /// Compares the referenced materials across both databases and then both add-on lists, each
    /// taken from its own side's dictionary.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcMaterialList that)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Materials, thisAddOns, that.Database, that.Materials, itemAddOns)) return false;
      List<IfcId> _addOn_1;
      _addOn_1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list_1) ? list_1 : null;
      List<IfcId> _addOn_that_1;
      _addOn_that_1 = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var list_that_1) ? list_that_1 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _addOn_1, thisAddOns, that.Database, _addOn_that_1, itemAddOns, true)) return false;
      return true;
    }
  }
}
