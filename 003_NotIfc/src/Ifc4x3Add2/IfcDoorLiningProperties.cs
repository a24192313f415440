/*
 * Holds one door-lining property set inside an IfcDatabase, with thirteen attributes beyond those
 * the base class holds. Entities enter a database in three ways: Spawn picks the next free id and
 * rejects a GUID already present, the parser builds one at a given id from a list of attribute
 * strings, and AddCopyTo rebuilds one in another database with its references remapped. All three
 * go through the public constructor, which computes a content hash and then registers the entity.
 * ToString writes the attributes in the order the parser reads them. SameData and SameContent
 * compare stored values directly, while DeepHash and DeepEquals follow references and add-on lists
 * through helper classes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace NotIfc.Ifc4x3Add2
{
  [SuppressMessage("ReSharper", "ArrangeObjectCreationWhenTypeNotEvident")]
  sealed public class IfcDoorLiningProperties : IfcPreDefinedPropertySet
  {
    #region exposed properties
    /// <summary>
    /// These fields are assigned only in the private constructor, and the content hash given to the
    /// base class is computed from the same values just before that.
    /// </summary>
    public readonly Entry<double> LiningDepth;
    public readonly Entry<double> LiningThickness;
    public readonly Entry<double> ThresholdDepth;
    public readonly Entry<double> ThresholdThickness;
    public readonly Entry<double> TransomThickness;
    public readonly Entry<double> TransomOffset;
    public readonly Entry<double> LiningOffset;
    public readonly Entry<double> ThresholdOffset;
    public readonly Entry<double> CasingThickness;
    public readonly Entry<double> CasingDepth;
    /// <summary>
    /// ShapeAspectStyle is the only IfcId-valued field declared here, so it is the only one
    /// remapped in AddCopyTo, reported by ReferencedIfcIds, and compared by following the reference
    /// in DeepHash and DeepEquals.
    /// </summary>
    public readonly Entry<IfcId> ShapeAspectStyle;
    public readonly Entry<double> LiningToPanelOffsetX;
    public readonly Entry<double> LiningToPanelOffsetY;
    #endregion

    #region BASE
    /// <summary>
    /// Returns a fixed class tag, so every instance reports the same ClassId whatever its data.
    /// </summary>
    override public IfcClassId ClassId() { return IfcClassId.IfcDoorLiningProperties; } 
    #endregion

    #region constructor
    /// <summary>
    /// Hashes name, description and the thirteen local fields but not globalId or ownerHistory, so
    /// two entities that differ only in GUID or owner history get the same content hash.
    /// AddToDatabase runs in the body, after the base constructor and every field assignment, so
    /// the entity is registered only once fully initialised.
    /// </summary>
    public IfcDoorLiningProperties(
      IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6,
      Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9,
      Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12,
      Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15,
      Entry<double> liningToPanelOffsetX_16, Entry<double> liningToPanelOffsetY_17) :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6,
        thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11,
        thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16,
        liningToPanelOffsetY_17, 
        ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7,
          thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12,
          casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16,
          liningToPanelOffsetY_17)) { AddToDatabase(); }
    /// <summary>
    /// Takes an already computed hash and does no registration itself; only the public constructor
    /// chains to it, which keeps hashing and registration tied together.
    /// </summary>
    IfcDoorLiningProperties(
      IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
      Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6,
      Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9,
      Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12,
      Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15,
      Entry<double> liningToPanelOffsetX_16, Entry<double> liningToPanelOffsetY_17, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      LiningDepth = liningDepth_5;
      LiningThickness = liningThickness_6;
      ThresholdDepth = thresholdDepth_7;
      ThresholdThickness = thresholdThickness_8;
      TransomThickness = transomThickness_9;
      TransomOffset = transomOffset_10;
      LiningOffset = liningOffset_11;
      ThresholdOffset = thresholdOffset_12;
      CasingThickness = casingThickness_13;
      CasingDepth = casingDepth_14;
      ShapeAspectStyle = shapeAspectStyle_15;
      LiningToPanelOffsetX = liningToPanelOffsetX_16;
      LiningToPanelOffsetY = liningToPanelOffsetY_17;
    }
    #endregion

    #region Spawn
    /// <summary>
    /// Creates a new entity with a fresh id in db; the caller supplies every attribute, including
    /// the GUID.
    /// </summary>
    static public IfcDoorLiningProperties Spawn(
      IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
      Entry<double> liningDepth_5, Entry<double> liningThickness_6, Entry<double> thresholdDepth_7,
      Entry<double> thresholdThickness_8, Entry<double> transomThickness_9, Entry<double> transomOffset_10,
      Entry<double> liningOffset_11, Entry<double> thresholdOffset_12, Entry<double> casingThickness_13,
      Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15, Entry<double> liningToPanelOffsetX_16,
      Entry<double> liningToPanelOffsetY_17)
    {
      // A GUID that already maps to an id in db is refused with a plain Exception naming it, so
      // one database never holds two entities with the same GUID through this path.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception($"IfcDoorLiningProperties.Spawn : database already contains guid {globalId_1.IfcGuid}");
      // The new id is one above the current maximum: if the highest id in db is 41, this entity
      // gets 42. Because the constructor registers it, a following Spawn sees 42 as the maximum
      // and hands out 43.
      return new IfcDoorLiningProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17);
    }
    #endregion

    #region TryFromIfcString
    /// <summary>
    /// Reads data indices 1 to 16 as the sixteen attributes after the GUID, which arrives already
    /// parsed as globalId_1; index 0 is not read. Each failed attribute sets goodParse to false,
    /// logs an error naming this entity's id and the bad text, and falls back to a Null entry.
    /// Parsing then continues, so every bad attribute is reported and an entity is still built.
    /// </summary>
    static public (bool goodParse, IfcBase Ent) TryDoorLiningPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      string val;
      bool goodParse = true;
      // An index past the end of the list is read as "$"; with ten items, indices 10 to 16 all get
      // "$", so a short list goes through the same parse call as an explicit unset attribute.
      val = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> ownerHistory_2))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val}");
        // The fallback Null entry keeps the constructor call below valid when the text could not
        // be parsed.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      val = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> name_3))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      val = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> description_4))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val}");
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      val = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> liningDepth_5))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        // Double attributes fall back to a Null entry carrying default, which is 0.0; reference
        // attributes fall back to IfcId.Null instead.
        liningDepth_5 = new Entry<double>(DataEntry.Null, default);
      }
      val = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> liningThickness_6))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        liningThickness_6 = new Entry<double>(DataEntry.Null, default);
      }
      val = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> thresholdDepth_7))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        thresholdDepth_7 = new Entry<double>(DataEntry.Null, default);
      }
      val = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> thresholdThickness_8))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        thresholdThickness_8 = new Entry<double>(DataEntry.Null, default);
      }
      val = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> transomThickness_9))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        transomThickness_9 = new Entry<double>(DataEntry.Null, default);
      }
      val = (9 < data.Count) ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> transomOffset_10))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        transomOffset_10 = new Entry<double>(DataEntry.Null, default);
      }
      val = (10 < data.Count) ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> liningOffset_11))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        liningOffset_11 = new Entry<double>(DataEntry.Null, default);
      }
      val = (11 < data.Count) ? data[11] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> thresholdOffset_12))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        thresholdOffset_12 = new Entry<double>(DataEntry.Null, default);
      }
      val = (12 < data.Count) ? data[12] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> casingThickness_13))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        casingThickness_13 = new Entry<double>(DataEntry.Null, default);
      }
      val = (13 < data.Count) ? data[13] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> casingDepth_14))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        casingDepth_14 = new Entry<double>(DataEntry.Null, default);
      }
      val = (14 < data.Count) ? data[14] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> shapeAspectStyle_15))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {val}");
        shapeAspectStyle_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      val = (15 < data.Count) ? data[15] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> liningToPanelOffsetX_16))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        liningToPanelOffsetX_16 = new Entry<double>(DataEntry.Null, default);
      }
      val = (16 < data.Count) ? data[16] : "$";
      if (!ImportIO.TryFromIfcString(val, out Entry<double> liningToPanelOffsetY_17))
      {
        goodParse = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDoorLiningProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {val}");
        liningToPanelOffsetY_17 = new Entry<double>(DataEntry.Null, default);
      }
      // Built, and registered by the public constructor, even when goodParse is false, so a caller
      // that discards a bad parse still has the entity in the database.
      var ent = new IfcDoorLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17);
      return (goodParse, ent);
    }
    #endregion

    #region ToString
    /// <summary>
    /// Writes the id, then "= IFCDOORLININGPROPERTIES(", then the GUID and the sixteen attributes
    /// in the order the parser reads them, so the output can be parsed back into the same fields.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCDOORLININGPROPERTIES(" + global::ImportIO.ToIfcString(GlobalId)
        + "," + ImportIO.ToIfcString(OwnerHistory)
        + "," + ImportIO.SelectToIfcString(Name, Database)
        + "," + ImportIO.SelectToIfcString(Description, Database)
        + "," + ImportIO.ToIfcString(LiningDepth)
        + "," + ImportIO.ToIfcString(LiningThickness)
        + "," + ImportIO.ToIfcString(ThresholdDepth)
        + "," + ImportIO.ToIfcString(ThresholdThickness)
        + "," + ImportIO.ToIfcString(TransomThickness)
        + "," + ImportIO.ToIfcString(TransomOffset)
        + "," + ImportIO.ToIfcString(LiningOffset)
        + "," + ImportIO.ToIfcString(ThresholdOffset)
        + "," + ImportIO.ToIfcString(CasingThickness)
        + "," + ImportIO.ToIfcString(CasingDepth)
        + "," + ImportIO.ToIfcString(ShapeAspectStyle)
        + "," + ImportIO.ToIfcString(LiningToPanelOffsetX)
        + "," + ImportIO.ToIfcString(LiningToPanelOffsetY)
        + ");";
    } 
    #endregion

    #region Referenced
    /// <summary>
    /// Yields the base class's references first, then ShapeAspectStyle only when it holds a value
    /// and that id is not null; an unset or null style adds nothing, and the double fields never
    /// add an id.
    /// </summary>
    override public IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      if (ShapeAspectStyle.Data == DataEntry.Value && !ShapeAspectStyle.Value.IsNull)
        yield return ShapeAspectStyle.Value;
    } 
    #endregion

    #region AddCopyTo
    /// <summary>
    /// map translates ids in this database to ids in other. This entity's own id and each reference
    /// go through IfcIdCopy, while the doubles and the GUID are passed on unchanged.
    /// </summary>
    override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var shapeAspectStyle_15 = ShapeAspectStyle.IfcIdCopy(map);
      // The result is not kept because the public constructor has already added the copy to other.
      new IfcDoorLiningProperties(
        other, id, GlobalId, ownerHistory_2, name_3, description_4, LiningDepth, LiningThickness, ThresholdDepth,
        ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset, CasingThickness,
        CasingDepth, shapeAspectStyle_15, LiningToPanelOffsetX, LiningToPanelOffsetY);
    } 
    #endregion

    #region Same
    /// <summary>
    /// Adds the GUID and owner history to the SameContent check, the same two values the content
    /// hash leaves out.
    /// </summary>
    override public bool SameData(IIfcBase item) =>
      item is not null && item is IfcDoorLiningProperties { } same && 
        GlobalId == same.GlobalId && OwnerHistory == same.OwnerHistory && SameContent(same);

    /// <summary>
    /// Compares exactly the fields that feed ComputeContentHash. References are compared as stored
    /// ids, so equal content in different databases with different ids is not the same here;
    /// DeepEquals handles that case.
    /// </summary>
    override public bool SameContent(IIfcBase item) =>
      item is not null && item is IfcDoorLiningProperties same &&
        Name == same.Name && Description == same.Description && LiningDepth == same.LiningDepth &&
        LiningThickness == same.LiningThickness && ThresholdDepth == same.ThresholdDepth &&
        ThresholdThickness == same.ThresholdThickness && TransomThickness == same.TransomThickness &&
        TransomOffset == same.TransomOffset && LiningOffset == same.LiningOffset &&
        ThresholdOffset == same.ThresholdOffset && CasingThickness == same.CasingThickness &&
        CasingDepth == same.CasingDepth && ShapeAspectStyle == same.ShapeAspectStyle &&
        LiningToPanelOffsetX == same.LiningToPanelOffsetX && LiningToPanelOffsetY == same.LiningToPanelOffsetY;
    #endregion

    #region ComputeContentHash
    /// <summary>
    /// Feeds the fields into one CRC in a fixed order. Changing the order or the set of fields
    /// changes every hash this constructor produces.
    /// </summary>
    static uint ComputeContentHash(
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> liningDepth_5, Entry<double> liningThickness_6,
      Entry<double> thresholdDepth_7, Entry<double> thresholdThickness_8, Entry<double> transomThickness_9,
      Entry<double> transomOffset_10, Entry<double> liningOffset_11, Entry<double> thresholdOffset_12,
      Entry<double> casingThickness_13, Entry<double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15,
      Entry<double> liningToPanelOffsetX_16, Entry<double> liningToPanelOffsetY_17)
    {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(liningDepth_5);
      crc.Add(liningThickness_6);
      crc.Add(thresholdDepth_7);
      crc.Add(thresholdThickness_8);
      crc.Add(transomThickness_9);
      crc.Add(transomOffset_10);
      crc.Add(liningOffset_11);
      crc.Add(thresholdOffset_12);
      crc.Add(casingThickness_13);
      crc.Add(casingDepth_14);
      crc.Add(shapeAspectStyle_15);
      crc.Add(liningToPanelOffsetX_16);
      crc.Add(liningToPanelOffsetY_17);
      return crc.Inverse;
    } 
    #endregion

    #region DeepEquals
    /// <summary>
    /// Returns an empty list, so this entity names no other entities as ones it attaches to as an
    /// add-on.
    /// </summary>
    override public IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Uses the same field order as ComputeContentHash but hashes Name, Description and
    /// ShapeAspectStyle by following them into the database with AddDeepHash, so equal structures
    /// in different databases can hash alike. GUID and owner history are left out.
    /// </summary>
    override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      crc.Add(LiningDepth);
      crc.Add(LiningThickness);
      crc.Add(ThresholdDepth);
      crc.Add(ThresholdThickness);
      crc.Add(TransomThickness);
      crc.Add(TransomOffset);
      crc.Add(LiningOffset);
      crc.Add(ThresholdOffset);
      crc.Add(CasingThickness);
      crc.Add(CasingDepth);
      ImportDeepComparison.AddDeepHash(crc, Database, ShapeAspectStyle, addOns);
      crc.Add(LiningToPanelOffsetX);
      crc.Add(LiningToPanelOffsetY);
      // Add-ons for this entity are looked up by its own IfcId; a null dictionary or a missing key
      // both give null.
      List<IfcId> thisAddOns = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> res) ? res : null;
      // The add-on list is hashed as a set, and that value goes into the same CRC as the fields.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
      return crc.Inverse;
    } 
    
    /// <summary>
    /// Checks the fields in the order DeepHash uses and returns false at the first mismatch.
    /// References are compared across the two databases with Database.DeepEquals, so different ids
    /// can still match, and the doubles use !=. GUID and owner history are not compared, which
    /// matches DeepHash, so deep-equal entities also get equal deep hashes.
    /// </summary>
    override public bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null || item is not IfcDoorLiningProperties typed) return false;
      if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
      if (LiningDepth != typed.LiningDepth) return false;
      if (LiningThickness != typed.LiningThickness) return false;
      if (ThresholdDepth != typed.ThresholdDepth) return false;
      if (ThresholdThickness != typed.ThresholdThickness) return false;
      if (TransomThickness != typed.TransomThickness) return false;
      if (TransomOffset != typed.TransomOffset) return false;
      if (LiningOffset != typed.LiningOffset) return false;
      if (ThresholdOffset != typed.ThresholdOffset) return false;
      if (CasingThickness != typed.CasingThickness) return false;
      if (CasingDepth != typed.CasingDepth) return false;
      if (!Database.DeepEquals(ShapeAspectStyle, thisAddOns, typed.Database, typed.ShapeAspectStyle, itemAddOns))
        return false;
      if (LiningToPanelOffsetX != typed.LiningToPanelOffsetX) return false;
      if (LiningToPanelOffsetY != typed.LiningToPanelOffsetY) return false;
      // Each side's add-ons are looked up by its own id in its own dictionary, because the two
      // entities can sit in different databases with different ids.
      var thisDeep = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> res) ? res : null;
      var thatDeep = itemAddOns is not null && itemAddOns.TryGetValue(typed.IfcId, out var resThat) ? resThat : null;
      // The add-on lists are compared as sets across both databases, which matches how DeepHash
      // hashes them.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDeep, thisAddOns, typed.Database, thatDeep, itemAddOns, true);
    } 
    #endregion
  }
}
