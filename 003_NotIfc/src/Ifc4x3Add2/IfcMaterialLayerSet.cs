/*
 * Represents an IFC material layer set record held in an IfcDatabase: an ordered list of ids of
 * layer objects, plus ids for a name and a description, each wrapped in an Entry that marks
 * whether a value is present. Records are made in three ways: parsed from the argument strings of
 * a STEP line, copied into another database with ids remapped, or created by Spawn, which reuses
 * an existing record with equal content before allocating a new id. A content hash of the three
 * entries is computed before the base constructor runs. SameContent, ReferencedIfcIds, DeepHash
 * and DeepEquals let the database find duplicates and compare graphs across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Obtevia;

using NotIfc.IfcCommon;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcMaterialLayerSet : IfcMaterialDefinition, IMaterialLayerSet
  {
    /// <summary>
    /// Ids of the layer objects; GetMaterialLayers resolves them through the database on each read.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> MaterialLayers;
    /// <summary>
    /// Name and description hold ids rather than text, and the string is fetched from the database
    /// only when a getter is read.
    /// </summary>
    public readonly Entry<IfcId> LayerSetName;
    public readonly Entry<IfcId> Description;

    public override IfcClassId ClassId() { return IfcClassId.IfcMaterialLayerSet; }

    /// <summary>
    /// Yields null whenever the entry's Data is anything other than DataEntry.Value.
    /// </summary>
    public string GetLayerSetName => LayerSetName.Data == DataEntry.Value ? Database.GetString(LayerSetName.Value) : null;
    public string GetDescription => Description.Data == DataEntry.Value ? Database.GetString(Description.Value) : null;
    /// <summary>
    /// OfType drops nulls and objects that are not IMaterialLayer, so the result can be shorter
    /// than MaterialLayers.Value.
    /// </summary>
    public IEnumerable<IMaterialLayer> GetMaterialLayers => MaterialLayers.Data == DataEntry.Value ? MaterialLayers.Value.Select(Database.GetObject).OfType<IMaterialLayer>() : null;

    /// <summary>
    /// Used by parsing and by AddCopyTo, where the id is already chosen; unlike the private
    /// constructor, it registers the object in the database.
    /// </summary>
    public IfcMaterialLayerSet(IfcDatabase database,
      IfcId id,
      Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
      Entry<IfcId> layerSetName_2,
      Entry<IfcId> description_3)
      : this(database, id, materialLayers_1, layerSetName_2, description_3, ComputeContentHash(materialLayers_1, layerSetName_2, description_3))
    {
      // Runs after the chained constructor, so all fields and the content hash are set before the
      // object is registered.
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, which lets Spawn build a lookup probe with a null database.
    /// </summary>
    IfcMaterialLayerSet(IfcDatabase database,
      IfcId id,
      Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
      Entry<IfcId> layerSetName_2,
      Entry<IfcId> description_3,
      uint contentHash)
      : base(database, id, contentHash)
    {
      MaterialLayers = materialLayers_1;
      LayerSetName = layerSetName_2;
      Description = description_3;
    }

    public static IfcMaterialLayerSet Spawn(IfcDatabase db,
      Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
      Entry<IfcId> layerSetName_2,
      Entry<IfcId> description_3)
    {
      uint contentHash = ComputeContentHash(materialLayers_1, layerSetName_2, description_3);

      // The probe carries IfcId.Null and no database; it serves only to ask for ids of records
      // with equal content and is never added.
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcMaterialLayerSet(null, IfcId.Null,
        materialLayers_1,
        layerSetName_2,
        description_3,
        contentHash));

      if (existingIds != null)
      {
        // With several matches the smallest id wins, e.g. matches #12 and #40 return #12.
        var id = new IfcId(existingIds.Select(x => x.Id).Min());

        return (IfcMaterialLayerSet)db.GetObject(id);
      }
      else
      {
        // A fresh id is one above the current maximum, e.g. a maximum of 57 gives #58.
        var s = new IfcMaterialLayerSet(db, new IfcId(db.MaxIfcId() + 1),
          materialLayers_1,
          layerSetName_2,
          description_3,
          contentHash);

        // Needed because the private constructor does not register the object.
        s.AddToDatabase();

        return s;
      }
    }

    /// <summary>
    /// A position past the end of data is treated as "$". A failed parse logs an error, substitutes
    /// a Null entry and continues, so every bad argument is reported. The object is still created
    /// and registered when success is false.
    /// </summary>
    public static (bool, IfcBase) TryMaterialLayerSetFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      bool success = true;
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> materialLayers_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        materialLayers_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> layerSetName_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        layerSetName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcMaterialLayerSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (success, new IfcMaterialLayerSet(database, id, materialLayers_1, layerSetName_2, description_3));
    }

    public override string ToString()
    {
      // Name and description are written through SelectToIfcString with the database, while the
      // layer list is written directly.
      return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALLAYERSET("
        + ImportIO.ToIfcString(MaterialLayers) + ","
        + ImportIO.SelectToIfcString(LayerSetName, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ");";
    }

    #region SameContent
    /// <summary>
    /// Skips absent entries and null ids, yielding layers first, then name, then description.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (MaterialLayers.Data == DataEntry.Value && MaterialLayers.Value != null)
        foreach (var id in MaterialLayers.Value.Where(id => !id.IsNull))
          yield return id;

      if (LayerSetName.Data == DataEntry.Value && !LayerSetName.Value.IsNull)
        yield return LayerSetName.Value;

      if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
        yield return Description.Value;

    }
    /// <summary>
    /// Every id, including the record's own, is translated through map; the public constructor
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId iid_ = this.IfcId.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> materialLayers_1 = MaterialLayers.IfcIdCopy(map);
      Entry<IfcId> layerSetName_2 = LayerSetName.IfcIdCopy(map);
      Entry<IfcId> description_3 = Description.IfcIdCopy(map);


      new IfcMaterialLayerSet(other, iid_, materialLayers_1, layerSetName_2, description_3);
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      // The layer lists are compared with ContentEquals, and the two single ids with ==.
      if (item is IfcMaterialLayerSet typedItem
        && MaterialLayers.ContentEquals(typedItem.MaterialLayers)
        && LayerSetName == typedItem.LayerSetName
        && Description == typedItem.Description)
        return true;

      return false;
    }

    /// <summary>
    /// Entries are added in constructor-argument order, and the result is passed to the base
    /// constructor for real objects and for the Spawn probe alike.
    /// </summary>
    static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> materialLayers_1,
      Entry<IfcId> layerSetName_2,
      Entry<IfcId> description_3)
    {
      var crc32 = new Crc32();
      crc32.Add(materialLayers_1);
      crc32.Add(layerSetName_2);
      crc32.Add(description_3);
      return crc32.Inverse;
    }
    #endregion SameContent

    #region DeepEquals
    /// <summary>
    /// The record attaches to no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Each entry is deep-hashed against the database and addOns. Then the hash of the inverse
    /// add-on set listed under this record's id is added.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, MaterialLayers, addOns);
      crc32.AddDeepHash(Database, LayerSetName, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      // ?? binds tighter than ?:, so this reads (addOns?.TryGetValue(...) ?? false) ? inverseIds :
      // null. A null addOns or a missing key gives null.
      var inverseAddOn = addOns?.TryGetValue(IfcId, out List<IfcId> inverseIds) ?? false ? inverseIds : null;
      crc32.Add(Database.DeepHashExpressSet(inverseAddOn, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Checks fields in order and returns false at the first mismatch; it compares the inverse
    /// add-on sets of both records only when all fields match.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;

      if (item is not IfcMaterialLayerSet typedItem)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, MaterialLayers, thisAddOns, typedItem.Database, typedItem.MaterialLayers, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LayerSetName, thisAddOns, typedItem.Database, typedItem.LayerSetName, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      var thisInverseAddOn = thisAddOns?.TryGetValue(IfcId, out List<IfcId> thisInverseIds) ?? false ? thisInverseIds : null;
      var itemInverseAddOn = itemAddOns?.TryGetValue(typedItem.IfcId, out List<IfcId> itemInverseIds) ?? false ? itemInverseIds : null;
      return Database.DeepEqualsExpressSet(thisInverseAddOn, thisAddOns, typedItem.Database, itemInverseAddOn, itemAddOns, true);
    }

    #endregion DeepEquals



  }

}
