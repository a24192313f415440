/*
 * Represents how a material layer set is applied: the id of a layer set, plus a layer direction, a
 * direction sense, an offset from the reference line and a reference extent, each in an Entry that
 * marks a value as present or not. Only ForLayerSet refers to another record, so it is the only
 * field remapped on copy, reported by ReferencedIfcIds and deep-compared across databases; the two
 * enums and two doubles are compared and hashed directly. Construction follows the same pattern as
 * IfcMaterialLayerSet: parse from STEP arguments, copy with an id map, or Spawn, which looks up an
 * equal record by content before allocating a new id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

using NotIfc.IfcCommon;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition, IMaterialLayerSetUsage
  {
    /// <summary>
    /// The only field holding a reference to another record.
    /// </summary>
    public readonly Entry<IfcId> ForLayerSet;
    public readonly Entry<IfcLayerSetDirectionEnum> LayerSetDirection;
    public readonly Entry<IfcDirectionSenseEnum> DirectionSense;
    public readonly Entry<double> OffsetFromReferenceLine;
    public readonly Entry<double> ReferenceExtent;

    public override IfcClassId ClassId() { return IfcClassId.IfcMaterialLayerSetUsage; }

    /// <summary>
    /// Yields null both when the entry is absent and when the referenced object is not an
    /// IMaterialLayerSet.
    /// </summary>
    public IMaterialLayerSet LayerSet => ForLayerSet.Data == DataEntry.Value ? Database.GetObject(ForLayerSet.Value) as IMaterialLayerSet : null;
    /// <summary>
    /// The cast keeps the underlying number, so the IfcCommon member is chosen by numeric value,
    /// not by name. An absent entry gives NULL.
    /// </summary>
    public NotIfc.IfcCommon.IfcLayerSetDirectionEnum GetLayerSetDirection => LayerSetDirection.Data == DataEntry.Value ? (NotIfc.IfcCommon.IfcLayerSetDirectionEnum)LayerSetDirection.Value : NotIfc.IfcCommon.IfcLayerSetDirectionEnum.NULL;

    /// <summary>
    /// Direction sense goes through MicroIfcConversion.Convert instead of a cast; an absent entry
    /// gives NULL.
    /// </summary>
    public NotIfc.IfcCommon.IfcDirectionSenseEnum GetDirectionSense => DirectionSense.Data == DataEntry.Value ? MicroIfcConversion.Convert(DirectionSense.Value) : NotIfc.IfcCommon.IfcDirectionSenseEnum.NULL;
    /// <summary>
    /// An absent offset reads as 0, the same as an explicit zero.
    /// </summary>
    public double GetOffsetFromReferenceLine => OffsetFromReferenceLine.Data == DataEntry.Value ? OffsetFromReferenceLine.Value : 0;
    /// <summary>
    /// An absent extent reads as 0, not null; only ReferenceExtent.Data tells absence apart from an
    /// explicit 0.
    /// </summary>
    public double? GetReferenceExtent => ReferenceExtent.Data == DataEntry.Value ? ReferenceExtent.Value : 0;

    /// <summary>
    /// Used by parsing and by AddCopyTo with a chosen id; the content hash is computed before the
    /// chained constructor and the object is registered afterwards.
    /// </summary>
    public IfcMaterialLayerSetUsage(IfcDatabase database,
      IfcId id,
      Entry<IfcId> forLayerSet_1,
      Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
      Entry<IfcDirectionSenseEnum> directionSense_3,
      Entry<double> offsetFromReferenceLine_4,
      Entry<double> referenceExtent_5)
      : this(database, id, forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, referenceExtent_5, ComputeContentHash(forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, referenceExtent_5))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, so Spawn can use it for a probe with a null database.
    /// </summary>
    IfcMaterialLayerSetUsage(IfcDatabase database,
      IfcId id,
      Entry<IfcId> forLayerSet_1,
      Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
      Entry<IfcDirectionSenseEnum> directionSense_3,
      Entry<double> offsetFromReferenceLine_4,
      Entry<double> referenceExtent_5,
      uint contentHash)
      : base(database, id, contentHash)
    {
      ForLayerSet = forLayerSet_1;
      LayerSetDirection = layerSetDirection_2;
      DirectionSense = directionSense_3;
      OffsetFromReferenceLine = offsetFromReferenceLine_4;
      ReferenceExtent = referenceExtent_5;
    }

    public static IfcMaterialLayerSetUsage Spawn(IfcDatabase db,
      Entry<IfcId> forLayerSet_1,
      Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
      Entry<IfcDirectionSenseEnum> directionSense_3,
      Entry<double> offsetFromReferenceLine_4,
      Entry<double> referenceExtent_5)
    {
      uint contentHash = ComputeContentHash(forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, referenceExtent_5);

      // The probe has IfcId.Null and no database and exists only to look up records with equal
      // content.
      IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcMaterialLayerSetUsage(null, IfcId.Null,
        forLayerSet_1,
        layerSetDirection_2,
        directionSense_3,
        offsetFromReferenceLine_4,
        referenceExtent_5,
        contentHash));

      if (existingIds != null)
      {
        // The lowest matching id is returned, e.g. matches #7 and #31 return #7.
        var id = new IfcId(existingIds.Select(x => x.Id).Min());

        return (IfcMaterialLayerSetUsage)db.GetObject(id);
      }
      else
      {
        // New id is the database maximum plus one, e.g. 120 gives #121.
        var s = new IfcMaterialLayerSetUsage(db, new IfcId(db.MaxIfcId() + 1),
          forLayerSet_1,
          layerSetDirection_2,
          directionSense_3,
          offsetFromReferenceLine_4,
          referenceExtent_5,
          contentHash);

        // Registered here because the private constructor skips registration.
        s.AddToDatabase();

        return s;
      }
    }

    /// <summary>
    /// Five positions are read in order, and a missing one counts as "$". Each failure logs an
    /// error and falls back to a Null entry (enums carry NULL, doubles carry 0), then parsing
    /// continues so every bad argument is reported. The record is built and registered even when
    /// success is false.
    /// </summary>
    public static (bool, IfcBase) TryMaterialLayerSetUsageFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      string s;
      bool success = true;
      s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> forLayerSet_1))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        forLayerSet_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcLayerSetDirectionEnum> layerSetDirection_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLayerSetDirectionEnum> from " + s);
        layerSetDirection_2 = new Entry<IfcLayerSetDirectionEnum>(DataEntry.Null, IfcLayerSetDirectionEnum.NULL);
      }

      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcDirectionSenseEnum> directionSense_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDirectionSenseEnum> from " + s);
        directionSense_3 = new Entry<IfcDirectionSenseEnum>(DataEntry.Null, IfcDirectionSenseEnum.NULL);
      }

      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> offsetFromReferenceLine_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
        offsetFromReferenceLine_4 = new Entry<double>(DataEntry.Null, 0);
      }

      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> referenceExtent_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
        referenceExtent_5 = new Entry<double>(DataEntry.Null, 0);
      }

      // The public constructor registers the record, so a partly failed parse still adds it to the
      // database.
      return (success, new IfcMaterialLayerSetUsage(database, id, forLayerSet_1, layerSetDirection_2, directionSense_3, offsetFromReferenceLine_4, referenceExtent_5));
    }

    public override string ToString()
    {
      // All five entries go through ToIfcString without the database, since none needs a lookup to
      // be written.
      return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALLAYERSETUSAGE("
        + ImportIO.ToIfcString(ForLayerSet) + ","
        + ImportIO.ToIfcString(LayerSetDirection) + ","
        + ImportIO.ToIfcString(DirectionSense) + ","
        + ImportIO.ToIfcString(OffsetFromReferenceLine) + ","
        + ImportIO.ToIfcString(ReferenceExtent) + ");";
    }

    #region SameContent
    /// <summary>
    /// Yields at most one id, the layer set, and only when it is present and not null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (ForLayerSet.Data == DataEntry.Value && !ForLayerSet.Value.IsNull)
        yield return ForLayerSet.Value;

    }
    /// <summary>
    /// Only ForLayerSet is translated through map; the enum and double entries hold no ids and are
    /// passed on unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId iid_ = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> forLayerSet_1 = ForLayerSet.IfcIdCopy(map);


      new IfcMaterialLayerSetUsage(other, iid_, forLayerSet_1, LayerSetDirection, DirectionSense, OffsetFromReferenceLine, ReferenceExtent);
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
    {
      // All five entries are compared with ==, and the layer set id is compared by value rather
      // than by the referenced content.
      if (item is IfcMaterialLayerSetUsage typedItem
        && ForLayerSet == typedItem.ForLayerSet
        && LayerSetDirection == typedItem.LayerSetDirection
        && DirectionSense == typedItem.DirectionSense
        && OffsetFromReferenceLine == typedItem.OffsetFromReferenceLine
        && ReferenceExtent == typedItem.ReferenceExtent)
        return true;

      return false;
    }

    /// <summary>
    /// Used for the base content hash of both real objects and the Spawn probe.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> forLayerSet_1,
      Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
      Entry<IfcDirectionSenseEnum> directionSense_3,
      Entry<double> offsetFromReferenceLine_4,
      Entry<double> referenceExtent_5)
    {
      var crc32 = new Crc32();
      crc32.Add(forLayerSet_1);
      // An enum entry adds its Data byte, and its value byte only when present. An absent entry
      // therefore contributes one byte whatever Value it carries, so a Null entry holding NULL
      // hashes like one holding any other member.
      crc32.Add((byte)layerSetDirection_2.Data); if (layerSetDirection_2.Data == DataEntry.Value) crc32.Add((byte)layerSetDirection_2.Value);
      crc32.Add((byte)directionSense_3.Data); if (directionSense_3.Data == DataEntry.Value) crc32.Add((byte)directionSense_3.Value);
      crc32.Add(offsetFromReferenceLine_4);
      crc32.Add(referenceExtent_5);
      return crc32.Inverse;
    }
    #endregion SameContent

    #region DeepEquals
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// ForLayerSet is deep-hashed through the database, and the other four entries are hashed
    /// exactly as in ComputeContentHash. Then the hash of this record's inverse add-on set is
    /// added.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, ForLayerSet, addOns);
      crc32.Add((byte)LayerSetDirection.Data); if (LayerSetDirection.Data == DataEntry.Value) crc32.Add((byte)LayerSetDirection.Value);
      crc32.Add((byte)DirectionSense.Data); if (DirectionSense.Data == DataEntry.Value) crc32.Add((byte)DirectionSense.Value);
      crc32.Add(OffsetFromReferenceLine);
      crc32.Add(ReferenceExtent);
      // ?? binds tighter than ?:, so a null addOns or a missing key yields a null list rather than
      // an exception.
      var inverseAddOn = addOns?.TryGetValue(IfcId, out List<IfcId> inverseIds) ?? false ? inverseIds : null;
      crc32.Add(Database.DeepHashExpressSet(inverseAddOn, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Only ForLayerSet is compared across databases by content. The other entries must match with
    /// !=, and the inverse add-on sets are compared last, only after every field matches.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;

      if (item is not IfcMaterialLayerSetUsage typedItem)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ForLayerSet, thisAddOns, typedItem.Database, typedItem.ForLayerSet, itemAddOns)) return false;
      if (LayerSetDirection != typedItem.LayerSetDirection) return false;
      if (DirectionSense != typedItem.DirectionSense) return false;
      if (OffsetFromReferenceLine != typedItem.OffsetFromReferenceLine) return false;
      if (ReferenceExtent != typedItem.ReferenceExtent) return false;
      var thisInverseAddOn = thisAddOns?.TryGetValue(IfcId, out List<IfcId> thisInverseIds) ?? false ? thisInverseIds : null;
      var itemInverseAddOn = itemAddOns?.TryGetValue(typedItem.IfcId, out List<IfcId> itemInverseIds) ?? false ? itemInverseIds : null;
      return Database.DeepEqualsExpressSet(thisInverseAddOn, thisAddOns, typedItem.Database, itemInverseAddOn, itemAddOns, true);
    }

    #endregion DeepEquals



  }

}
