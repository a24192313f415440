/*
 * Represents an IFC4 material layer that adds an offset direction and a list of offset values,
 * kept as a record in an IfcDatabase under an IfcId. A record is made in one of four ways: the
 * public constructor registers it at once; Spawn first reuses an equal record; the parser builds
 * one from positional attribute text; the copy methods build one in another database. A CRC32
 * content hash over all nine attributes is computed before construction and handed to the base
 * class. Lookups through ExistingIfcId pass an unregistered probe instance that has a null
 * database, a null id and that hash. Deep hashing and deep equality follow referenced ids into
 * their databases and take in the add-on lists keyed by this record's id, and SpawnDeepCopyTo uses
 * them to merge records into a target database.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4 {
  public sealed class IfcMaterialLayerWithOffsets : IfcMaterialLayer {
    /// <summary>
    /// Which layer-set direction the offsets apply along; a plain value with no entity reference,
    /// so it is copied unchanged between databases.
    /// </summary>
    public readonly Entry<IfcLayerSetDirectionEnum> OffsetDirection;
    /// <summary>
    /// Offset amounts as a read-only collection; compared by content in SameContent and DeepEquals
    /// rather than by reference.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<double>> OffsetValues;
    public override IfcClassId ClassId() { return IfcClassId.IfcMaterialLayerWithOffsets; }
    /// <summary>
    /// Computes the content hash itself and then calls AddToDatabase, so the caller must supply an
    /// id that is free in the database; the parser and AddCopyTo rely on this.
    /// </summary>
    public IfcMaterialLayerWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9) : this(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9)) { AddToDatabase(); }
    /// <summary>
    /// Does not register the instance, which lets Spawn and the deep copy build probe objects with
    /// a null database and add real results themselves.
    /// </summary>
    private IfcMaterialLayerWithOffsets(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9, uint contentHash) : base(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, contentHash) { OffsetDirection = offsetDirection_8;
      OffsetValues = offsetValues_9;
    }
    /// <summary>
    /// Returns an existing record with equal content when ExistingIfcId finds one, otherwise
    /// appends a new record; with MaxIfcId() returning 41, the new record gets id 42.
    /// </summary>
    public static IfcMaterialLayerWithOffsets Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9) {
      UInt32 contentHash = ComputeContentHash(material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9);
      IEnumerable<IfcId> scan = db.ExistingIfcId(new IfcMaterialLayerWithOffsets(null, IfcId.Null, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, contentHash));
      // A null scan means no match. When several ids match, the one with the smallest Id is
      // returned, so repeated calls with the same attributes give the same object.
      if (scan != null) return (IfcMaterialLayerWithOffsets)db.GetObject(new IfcId(scan.Select(x => x.Id).Min()));
      IfcMaterialLayerWithOffsets result = new IfcMaterialLayerWithOffsets(db, new IfcId(db.MaxIfcId() + 1), material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9, contentHash);
      result.AddToDatabase();
      return result;
    }
    /// <summary>
    /// data holds attribute texts by position. Each attribute that fails to parse clears success,
    /// logs a warning naming the entity id and the text, and is replaced by a Null-marked entry.
    /// Parsing then goes on, so every bad attribute is reported in one pass.
    /// </summary>
    public static (Boolean, IfcBase) TryMaterialLayerWithOffsetsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<String> data) {
      String strVar;
      Boolean success = true;
      // Positions past the end of data are treated as "$"; with seven items, offsetDirection and
      // offsetValues both read "$".
      strVar = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<IfcId> material_1)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strVar);
        material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      } 
      strVar = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<double> layerThickness_2)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<double> from " + strVar);
        layerThickness_2 = new Entry<double>(DataEntry.Null, 0);
      } 
      strVar = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<LOGICAL> isVentilated_3)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + strVar);
        isVentilated_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      } 
      strVar = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<IfcId> name_4)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strVar);
        name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      } 
      strVar = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<IfcId> description_5)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strVar);
        description_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      } 
      strVar = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<IfcId> category_6)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + strVar);
        category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      } 
      strVar = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<int> priority_7)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<int> from " + strVar);
        priority_7 = new Entry<int>(DataEntry.Null, 0);
      } 
      strVar = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<Ifc4.IfcLayerSetDirectionEnum> offsetDirection_8)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcLayerSetDirectionEnum> from " + strVar);
        offsetDirection_8 = new Entry<IfcLayerSetDirectionEnum>(DataEntry.Null, IfcLayerSetDirectionEnum.NULL);
      } 
      strVar = 8 < data.Count ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(strVar, out Entry<ReadOnlyCollection<double>> offsetValues_9)) {
        success = false;
        Messages.Handle(Messages.Type.Warning, "IfcMaterialLayerWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + strVar);
        // The fallback for a failed collection is ImportIO's shared empty collection, marked Null.
        offsetValues_9 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
      } 
      // The record is built and registered through the public constructor even when success is
      // false, so the caller must check the flag to tell a clean parse from a patched one.
      return (success, new IfcMaterialLayerWithOffsets(database, id, material_1, layerThickness_2, isVentilated_3, name_4, description_5, category_6, priority_7, offsetDirection_8, offsetValues_9));
    }
    public override String ToString() {
      // Writes attributes in the order the parser reads them. Name, Description and Category go
      // through SelectToIfcString with the database, while the rest use plain ToIfcString.
      return this.IfcId.ToIfcString() + "= IFCMATERIALLAYERWITHOFFSETS(" + Material.ToIfcString() + "," +  LayerThickness.ToIfcString() + "," +  IsVentilated.ToIfcString() + "," +  Name.SelectToIfcString(Database) + "," +  Description.SelectToIfcString(Database) + "," +  Category.SelectToIfcString(Database) + "," +  Priority.ToIfcString() + "," +  OffsetDirection.ToIfcString() + "," +  OffsetValues.ToIfcString() + ");";
    }
    /// <summary>
    /// The two added attributes hold no ids, so the base list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Remaps this id and the four id-valued attributes through map and passes value attributes as
    /// they are. The public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId _id_ = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> material_1_ = Material.IfcIdCopy(map);
      Entry<IfcId> name_4_ = Name.IfcIdCopy(map);
      Entry<IfcId> description_5_ = Description.IfcIdCopy(map);
      Entry<IfcId> category_6_ = Category.IfcIdCopy(map);
      new IfcMaterialLayerWithOffsets(other, _id_, material_1_, LayerThickness, IsVentilated, name_4_, description_5_, category_6_, Priority, OffsetDirection, OffsetValues);
    }
    /// <summary>
    /// Records already in map are skipped, so a record reached along several reference paths is
    /// copied once.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(this.IfcId)) {
        // Referenced records are spawned first so their target ids exist before the content hash
        // and the match scan.
        Entry<IfcId> material_1_ = Material.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_4_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_5_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> category_6_ = Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        UInt32 contentHash = ComputeContentHash(material_1_, LayerThickness, IsVentilated, name_4_, description_5_, category_6_, Priority, OffsetDirection, OffsetValues);
        IEnumerable<IfcId> scan = target.ExistingIfcId(new IfcMaterialLayerWithOffsets(null, IfcId.Null, material_1_, LayerThickness, IsVentilated, name_4_, description_5_, category_6_, Priority, OffsetDirection, OffsetValues, contentHash));
        if (scan != null) {
          // Candidates are tried in ascending id order. The first one that is deep-equal,
          // including its add-ons, is reused and no new record is made.
          foreach (IfcId thatId in scan.OrderBy(x => x.Id)) {
            IfcMaterialLayerWithOffsets that = (IfcMaterialLayerWithOffsets)target.GetObject(thatId);
            if (DeepEquals(thisAddOns, that, targetAddOns, false)) {
              map.Add(this.IfcId, thatId);
              return;
            }
          }
        }
        // No candidate matched, so the record is appended after the target's highest id.
        IfcMaterialLayerWithOffsets result = new IfcMaterialLayerWithOffsets(target, new IfcId(target.MaxIfcId() + 1), material_1_, LayerThickness, IsVentilated, name_4_, description_5_, category_6_, Priority, OffsetDirection, OffsetValues, contentHash);
        result.AddToDatabase();
        // The mapping is recorded before add-ons are spawned so they can resolve this record
        // through map and hookId.
        map.Add(this.IfcId, result.IfcId);
        List<IfcId> addOns;
        if (thisAddOns.TryGetValue(this.IfcId, out addOns)) {
          if (addOns != null) {
            // Add-on ids that no longer resolve to an object in this database are dropped.
            foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
              addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
          }
        }
      }
    }
    /// <summary>
    /// Has an empty body, so this entity contributes nothing when it is reached as an add-on of
    /// another record.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }
    public override Boolean SameData(IIfcBase item) { return SameContent(item); }
    /// <summary>
    /// References are compared by id only, not by what they point to. Returns false when item is of
    /// another type.
    /// </summary>
    public override Boolean SameContent(IIfcBase item) {
      if (item is IfcMaterialLayerWithOffsets that) {
        if (this.Material != that.Material) return false;
        if (this.LayerThickness != that.LayerThickness) return false;
        if (this.IsVentilated != that.IsVentilated) return false;
        if (this.Name != that.Name) return false;
        if (this.Description != that.Description) return false;
        if (this.Category != that.Category) return false;
        if (this.Priority != that.Priority) return false;
        if (this.OffsetDirection != that.OffsetDirection) return false;
        if (!this.OffsetValues.ContentEquals(that.OffsetValues)) return false;
        return true;
      }
      return false;
    }
    /// <summary>
    /// The order and encoding here must stay the same wherever the hash is computed, that is in the
    /// constructor, Spawn and SpawnDeepCopyTo, or probe lookups will miss equal records.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> category_6, Entry<int> priority_7, Entry<IfcLayerSetDirectionEnum> offsetDirection_8, Entry<ReadOnlyCollection<double>> offsetValues_9) {
      Crc32 contentHash = new Crc32();
      contentHash.Add(material_1);
      contentHash.Add(layerThickness_2);
      contentHash.Add(isVentilated_3);
      contentHash.Add(name_4);
      contentHash.Add(description_5);
      contentHash.Add(category_6);
      contentHash.Add(priority_7);
      // The direction adds its data marker byte and then its value byte only when the marker is
      // Value, so two Null entries with different stored values hash alike.
      contentHash.Add((byte)offsetDirection_8.Data);
      if (offsetDirection_8.Data == DataEntry.Value) contentHash.Add((byte)offsetDirection_8.Value); 
      contentHash.Add(offsetValues_9);
      return contentHash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Referenced records are hashed through their own deep hashes, and the add-on set keyed by
    /// this id is added last. Two records that differ only in id then hash alike.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
      Crc32 result = new Crc32();
      result.AddDeepHash(Database, Material, addOns);
      result.Add(LayerThickness);
      result.Add(IsVentilated);
      result.AddDeepHash(Database, Name, addOns);
      result.AddDeepHash(Database, Description, addOns);
      result.AddDeepHash(Database, Category, addOns);
      result.Add(Priority);
      result.Add((Byte)OffsetDirection.Data);
      if (OffsetDirection.Data == DataEntry.Value) result.Add((Byte)OffsetDirection.Value); 
      result.Add(OffsetValues);
      List<IfcId> _addOn_3;
      // A missing dictionary or a missing key both yield a null add-on list.
      _addOn_3 = addOns != null && addOns.TryGetValue(this.IfcId, out var list_3) ? list_3 : null;
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOn_3, addOns, true));
      return result.Inverse;
    }
    /// <summary>
    /// Checks the same attributes as DeepHash, in the same order. References and add-on lists are
    /// resolved in each side's own database and dictionary, so the two records may come from
    /// different databases.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcMaterialLayerWithOffsets that)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Material, thisAddOns, that.Database, that.Material, itemAddOns)) return false;
      if (this.LayerThickness != that.LayerThickness) return false;
      if (this.IsVentilated != that.IsVentilated) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Category, thisAddOns, that.Database, that.Category, itemAddOns)) return false;
      if (this.Priority != that.Priority) return false;
      if (this.OffsetDirection != that.OffsetDirection) return false;
      if (!this.OffsetValues.ContentEquals(that.OffsetValues)) return false;
      List<IfcId> _addOn_3;
      _addOn_3 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list_3) ? list_3 : null;
      List<IfcId> _addOn_that_3;
      _addOn_that_3 = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var list_that_3) ? list_that_3 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _addOn_3, thisAddOns, that.Database, _addOn_that_3, itemAddOns, true)) return false;
      return true;
    }
  }
}
