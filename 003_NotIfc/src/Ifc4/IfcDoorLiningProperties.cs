/*
 * Models door lining properties as an entity stored in an IfcDatabase: thirteen attributes, on top
 * of the name, description, owner history and GUID the base class holds. New objects come from
 * Spawn (fresh id, GUID checked for uniqueness), from text import, from AddCopyTo and from
 * SpawnDeepCopyTo into another database. Every one of these paths ends in the private constructor
 * with a CRC content hash over name, description and the thirteen attributes. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals each cover that same attribute set, and the
 * deep-spawn lookup of existing objects depends on them agreeing. ToString writes attributes in
 * the order the import parser reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
  public sealed class IfcDoorLiningProperties : IfcPreDefinedPropertySet
  {
    /// <summary>
    /// Reports this type's class identifier, which the database can use to tell entity kinds apart
    /// without type checks.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcDoorLiningProperties; }

    /// <summary>
    /// Twelve of the thirteen attributes are Entry&lt;Double&gt; measurements that are copied by
    /// value between databases; only ShapeAspectStyle is an IfcId reference that has to be remapped
    /// or spawned. All are readonly and assigned once in the private constructor, so they can't be
    /// reassigned after the content hash has been computed from them.
    /// </summary>
    public readonly Entry<Double> LiningDepth;
    public readonly Entry<Double> LiningThickness;
    public readonly Entry<Double> ThresholdDepth;
    public readonly Entry<Double> ThresholdThickness;
    public readonly Entry<Double> TransomThickness;
    public readonly Entry<Double> TransomOffset;
    public readonly Entry<Double> LiningOffset;
    public readonly Entry<Double> ThresholdOffset;
    public readonly Entry<Double> CasingThickness;
    public readonly Entry<Double> CasingDepth;
    /// <summary>
    /// The only attribute of this type holding a reference to another object, so it is the only one
    /// that appears in ReferencedIfcIds and in the id remapping of AddCopyTo and SpawnDeepCopyTo.
    /// </summary>
    public readonly Entry<IfcId> ShapeAspectStyle;
    public readonly Entry<Double> LiningToPanelOffsetX;
    public readonly Entry<Double> LiningToPanelOffsetY;

    public IfcDoorLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Double> liningDepth_5, Entry<Double> liningThickness_6,
      Entry<Double> thresholdDepth_7, Entry<Double> thresholdThickness_8, Entry<Double> transomThickness_9,
      Entry<Double> transomOffset_10, Entry<Double> liningOffset_11, Entry<Double> thresholdOffset_12,
      Entry<Double> casingThickness_13, Entry<Double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15,
      Entry<Double> liningToPanelOffsetX_16, Entry<Double> liningToPanelOffsetY_17)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, liningDepth_5, liningThickness_6,
        thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12,
        casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17,
        ComputeContentHash(name_3, description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8,
        transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12,
        casingThickness_13, casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17))
    {
      // The public constructor registers the object in its database right after the hash has been
      // computed; the private constructor does not, which lets SpawnDeepCopyTo build a throwaway
      // probe with a null database.
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash so that callers that already have one (SpawnDeepCopyTo) don't
    /// compute it twice; it stores the fields only and doesn't touch the database.
    /// </summary>
    private IfcDoorLiningProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Double> liningDepth_5, Entry<Double> liningThickness_6,
      Entry<Double> thresholdDepth_7, Entry<Double> thresholdThickness_8, Entry<Double> transomThickness_9,
      Entry<Double> transomOffset_10, Entry<Double> liningOffset_11, Entry<Double> thresholdOffset_12,
      Entry<Double> casingThickness_13, Entry<Double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15,
      Entry<Double> liningToPanelOffsetX_16, Entry<Double> liningToPanelOffsetY_17, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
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

    public static IfcDoorLiningProperties Spawn(IfcDatabase db, QGuid globalId_1,
      Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<Double> liningDepth_5,
      Entry<Double> liningThickness_6, Entry<Double> thresholdDepth_7, Entry<Double> thresholdThickness_8, Entry<Double> transomThickness_9,
      Entry<Double> transomOffset_10, Entry<Double> liningOffset_11, Entry<Double> thresholdOffset_12, Entry<Double> casingThickness_13,
      Entry<Double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15, Entry<Double> liningToPanelOffsetX_16, Entry<Double> liningToPanelOffsetY_17)
    {
      // A GUID that is already present aborts with a plain Exception before any id is taken, so a
      // failed Spawn leaves the database unchanged.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"IfcDoorLiningProperties.Spawn : database already contains guid {globalId_1.IfcGuid}");

      // The new id is one above the current maximum, for example 42 when the highest existing id
      // is 41; the public constructor then adds the object to db.
      return new IfcDoorLiningProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3,
        description_4, liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13,
        casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17);
    }

    /// <summary>
    /// Index 0 of data isn't read here; the GUID arrives already parsed as globalId_1, and data[1]
    /// to data[16] map in order to owner history through LiningToPanelOffsetY.
    /// </summary>
    public static (bool,IfcBase) TryDoorLiningPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // A short data list is padded with "$" for every missing trailing attribute; with data.Count
      // of 5, s0 to s3 come from data[1..4] and s4 to s15 are all "$".
      string s0 = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      // A parse failure doesn't stop the import: it logs an error naming this entity's id, clears
      // success and substitutes a Null entry (IfcId.Null or 0.0), so every bad attribute is
      // reported in one pass. The blocks below repeat this pattern, one per attribute.
      if (!ImportIO.TryFromIfcString(s0, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s0}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      string s1 = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s1, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s1}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      string s2 = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s2, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s2}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      string s3 = data.Count > 4 ? data[4] : "$";
      Entry<Double> liningDepth_5;
      if (!ImportIO.TryFromIfcString(s3, out liningDepth_5)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s3}"); liningDepth_5 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s4 = data.Count > 5 ? data[5] : "$";
      Entry<Double> liningThickness_6;
      if (!ImportIO.TryFromIfcString(s4, out liningThickness_6)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s4}"); liningThickness_6 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s5 = data.Count > 6 ? data[6] : "$";
      Entry<Double> thresholdDepth_7;
      if (!ImportIO.TryFromIfcString(s5, out thresholdDepth_7)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s5}"); thresholdDepth_7 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s6 = data.Count > 7 ? data[7] : "$";
      Entry<Double> thresholdThickness_8;
      if (!ImportIO.TryFromIfcString(s6, out thresholdThickness_8)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s6}"); thresholdThickness_8 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s7 = data.Count > 8 ? data[8] : "$";
      Entry<Double> transomThickness_9;
      if (!ImportIO.TryFromIfcString(s7, out transomThickness_9)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s7}"); transomThickness_9 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s8 = data.Count > 9 ? data[9] : "$";
      Entry<Double> transomOffset_10;
      if (!ImportIO.TryFromIfcString(s8, out transomOffset_10)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s8}"); transomOffset_10 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s9 = data.Count > 10 ? data[10] : "$";
      Entry<Double> liningOffset_11;
      if (!ImportIO.TryFromIfcString(s9, out liningOffset_11)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s9}"); liningOffset_11 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s10 = data.Count > 11 ? data[11] : "$";
      Entry<Double> thresholdOffset_12;
      if (!ImportIO.TryFromIfcString(s10, out thresholdOffset_12)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s10}"); thresholdOffset_12 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s11 = data.Count > 12 ? data[12] : "$";
      Entry<Double> casingThickness_13;
      if (!ImportIO.TryFromIfcString(s11, out casingThickness_13)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s11}"); casingThickness_13 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s12 = data.Count > 13 ? data[13] : "$";
      Entry<Double> casingDepth_14;
      if (!ImportIO.TryFromIfcString(s12, out casingDepth_14)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s12}"); casingDepth_14 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s13 = data.Count > 14 ? data[14] : "$";
      Entry<IfcId> shapeAspectStyle_15;
      // ShapeAspectStyle is parsed as a reference like the first three attributes, so its fallback
      // is IfcId.Null and not 0.0.
      if (!ImportIO.TryFromIfcString(s13, out shapeAspectStyle_15)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s13}"); shapeAspectStyle_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

      string s14 = data.Count > 15 ? data[15] : "$";
      Entry<Double> liningToPanelOffsetX_16;
      if (!ImportIO.TryFromIfcString(s14, out liningToPanelOffsetX_16)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s14}"); liningToPanelOffsetX_16 = new Entry<Double>(DataEntry.Null, 0.0); }

      string s15 = data.Count > 16 ? data[16] : "$";
      Entry<Double> liningToPanelOffsetY_17;
      if (!ImportIO.TryFromIfcString(s15, out liningToPanelOffsetY_17)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDoorLiningProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s15}"); liningToPanelOffsetY_17 = new Entry<Double>(DataEntry.Null, 0.0); }

      // The object is created and added to the database even when success is false, so the caller
      // receives a registered object with Null entries alongside the failure flag and has to
      // decide what to do with it.
      IfcBase newObject = new IfcDoorLiningProperties(database, id, globalId_1, ownerHistory_2, name_3, description_4,
      liningDepth_5, liningThickness_6, thresholdDepth_7, thresholdThickness_8, transomThickness_9, transomOffset_10, liningOffset_11, thresholdOffset_12, casingThickness_13,
      casingDepth_14, shapeAspectStyle_15, liningToPanelOffsetX_16, liningToPanelOffsetY_17);

      return (success, newObject);
    }

    public override string ToString()
    {
      // Attributes are written in the same order the import reads them, which keeps text
      // round-trips stable. Name and Description go through SelectToIfcString with the database,
      // while every other entry formats itself.
      return $"{IfcId.ToIfcString()}= IFCDOORLININGPROPERTIES({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)}," +
        $"{LiningDepth.ToIfcString()},{LiningThickness.ToIfcString()},{ThresholdDepth.ToIfcString()},{ThresholdThickness.ToIfcString()},{TransomThickness.ToIfcString()},{TransomOffset.ToIfcString()},{LiningOffset.ToIfcString()},{ThresholdOffset.ToIfcString()},{CasingThickness.ToIfcString()},{CasingDepth.ToIfcString()}," +
        $"{ShapeAspectStyle.ToIfcString()},{LiningToPanelOffsetX.ToIfcString()},{LiningToPanelOffsetY.ToIfcString()});";
    }

    /// <summary>
    /// Yields the base class's references first and then ShapeAspectStyle; no other attribute of
    /// this type holds an id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId id in base.ReferencedIfcIds())
        yield return id;

      // The value is read only when the entry is in the Value state, and a null id is skipped, so
      // unset or null references never reach callers walking the reference graph.
      if (ShapeAspectStyle.Data == DataEntry.Value) { IfcId ifcId = ShapeAspectStyle.Value; if (!ifcId.IsNull) yield return ShapeAspectStyle.Value; }
    }

    /// <summary>
    /// Copies this object into other under the id that map gives for it; the copy keeps the same
    /// GlobalId and is added to other by the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
    {
      // Only the object's own id and its four reference entries go through map. The measurements
      // are passed on unchanged, and the new object's content hash is recomputed from the
      // translated references.
      IfcId ifcIdCopy = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> nameCopy = Name.IfcIdCopy(map);
      Entry<IfcId> descriptionCopy = Description.IfcIdCopy(map);
      Entry<IfcId> shapeAspectStyleCopy = ShapeAspectStyle.IfcIdCopy(map);

      new IfcDoorLiningProperties(other, ifcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy,
      LiningDepth, LiningThickness, ThresholdDepth, ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset, CasingThickness,
      CasingDepth, shapeAspectStyleCopy, LiningToPanelOffsetX, LiningToPanelOffsetY);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An object whose id is already in map was spawned or matched earlier in this walk, so
      // shared objects are produced once and repeated visits return at once.
      if (!map.ContainsKey(IfcId))
      {
        // References are spawned into target first so that their target ids exist before the hash
        // and the probe object below are built from them.
        Entry<IfcId> spawnedOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> spawnedName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> spawnedDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> spawnedShapeAspectStyle = ShapeAspectStyle.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        // The source GUID is kept unless target already holds it, in which case target supplies a
        // fresh one.
        QGuid newGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        // The hash is computed over the spawned references, not the source ones, so it matches
        // objects already stored in target.
        uint entityHash = ComputeContentHash(spawnedName, spawnedDescription, LiningDepth, LiningThickness, ThresholdDepth, ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset, CasingThickness, CasingDepth, spawnedShapeAspectStyle, LiningToPanelOffsetX, LiningToPanelOffsetY);

        // The probe has a null database and IfcId.Null and is never added anywhere; ExistingIfcId
        // uses it only to find candidate ids in target with matching content.
        var existingSet = target.ExistingIfcId(new IfcDoorLiningProperties(null, IfcId.Null, newGuid, spawnedOwnerHistory, spawnedName, spawnedDescription,
          LiningDepth, LiningThickness, ThresholdDepth, ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset, CasingThickness,
          CasingDepth, spawnedShapeAspectStyle, LiningToPanelOffsetX, LiningToPanelOffsetY, contentHash: entityHash));
        if (existingSet != null)
        {
          // Candidates are visited by ascending Id, so when several are deep-equal the one with
          // the lowest id is reused and the outcome does not depend on collection order.
          foreach (var existingElement in existingSet.OrderBy(x => x.Id))
          {
            var existingValue = (IfcDoorLiningProperties)target.GetObject(existingElement);
            // The comparison is between this source object in its own database and the candidate
            // in target, each with its own add-on dictionary. A match only records the mapping and
            // returns, so no new object is created and no add-ons are spawned.
            if (DeepEquals(thisAddOns, existingValue, targetAddOns, false))
            {
              map.Add(IfcId, existingElement);
              return;
            }
          }
        }

        // Without a match, a new object gets the next free id in target and reuses the hash
        // already computed instead of computing it again.
        var newObject = new IfcDoorLiningProperties(target, new IfcId(target.MaxIfcId() + 1), newGuid,
          spawnedOwnerHistory, spawnedName, spawnedDescription, LiningDepth, LiningThickness, ThresholdDepth, ThresholdThickness, TransomThickness, TransomOffset, LiningOffset, ThresholdOffset,
          CasingThickness, CasingDepth, spawnedShapeAspectStyle,
          LiningToPanelOffsetX, LiningToPanelOffsetY, contentHash: entityHash);
        newObject.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so map already holds this object
        // when each add-on's SpawnAddOnTo runs with the new id as hookId.
        map.Add(IfcId, newObject.IfcId);

        // Add-ons are looked up by the source id in thisAddOns and resolved in the source
        // database; a null list or ids that don't resolve to objects are skipped.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
        {
          foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
        }
      }
    }

    /// <summary>
    /// This type never hooks onto another object as an add-on (AddOnTo is empty), so there is
    /// nothing to do when asked to spawn as one.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      return;
    }

    /// <summary>
    /// Identity-level equality: GlobalId and OwnerHistory have to match first, and then everything
    /// SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        IfcDoorLiningProperties other = item as IfcDoorLiningProperties;
        if (other != null)
        {
          if (GlobalId != other.GlobalId) return false;
          if (OwnerHistory != other.OwnerHistory) return false;
          return SameContent(other);
        }
      }
      return false;
    }

    /// <summary>
    /// Compares name, description and the thirteen attributes but not GlobalId or OwnerHistory, the
    /// same set ComputeContentHash covers, so two objects that differ only in GUID or owner history
    /// count as equal here and get the same content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        IfcDoorLiningProperties other = item as IfcDoorLiningProperties;
        if (other != null)
        {
          if (Name != other.Name) return false;
          if (Description != other.Description) return false;
          if (LiningDepth != other.LiningDepth) return false;
          if (LiningThickness != other.LiningThickness) return false;
          if (ThresholdDepth != other.ThresholdDepth) return false;
          if (ThresholdThickness != other.ThresholdThickness) return false;
          if (TransomThickness != other.TransomThickness) return false;
          if (TransomOffset != other.TransomOffset) return false;
          if (LiningOffset != other.LiningOffset) return false;
          if (ThresholdOffset != other.ThresholdOffset) return false;
          if (CasingThickness != other.CasingThickness) return false;
          if (CasingDepth != other.CasingDepth) return false;
          if (ShapeAspectStyle != other.ShapeAspectStyle) return false;
          if (LiningToPanelOffsetX != other.LiningToPanelOffsetX) return false;
          if (LiningToPanelOffsetY != other.LiningToPanelOffsetY) return false;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Feeds the attributes into a CRC32 in a fixed order; reordering the calls changes every
    /// stored hash, so it must stay in step with the order used by the constructor callers and
    /// SameContent's field set.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
      Entry<Double> liningDepth_5, Entry<Double> liningThickness_6, Entry<Double> thresholdDepth_7, Entry<Double> thresholdThickness_8, Entry<Double> transomThickness_9,
      Entry<Double> transomOffset_10, Entry<Double> liningOffset_11, Entry<Double> thresholdOffset_12, Entry<Double> casingThickness_13,
      Entry<Double> casingDepth_14, Entry<IfcId> shapeAspectStyle_15, Entry<Double> liningToPanelOffsetX_16, Entry<Double> liningToPanelOffsetY_17)
    {
      Crc32 crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, liningDepth_5);
      ImportIO.Add(crc, liningThickness_6);
      ImportIO.Add(crc, thresholdDepth_7);
      ImportIO.Add(crc, thresholdThickness_8);
      ImportIO.Add(crc, transomThickness_9);
      ImportIO.Add(crc, transomOffset_10);
      ImportIO.Add(crc, liningOffset_11);
      ImportIO.Add(crc, thresholdOffset_12);
      ImportIO.Add(crc, casingThickness_13);
      ImportIO.Add(crc, casingDepth_14);
      ImportIO.Add(crc, shapeAspectStyle_15);
      ImportIO.Add(crc, liningToPanelOffsetX_16);
      ImportIO.Add(crc, liningToPanelOffsetY_17);
      // The hash is read from crc.Inverse once all fifteen entries have been added.
      return crc.Inverse;
    }

    /// <summary>
    /// Returns an empty sequence because this type is not attached to any other object as an
    /// add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
        
    /// <summary>
    /// Unlike the content hash, references are hashed through the objects they point to in
    /// Database, so equal structures held under different ids in different databases can hash
    /// alike. DeepEquals checks the same fields, so objects it calls equal produce equal deep
    /// hashes.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportIO.Add(hash, LiningDepth);
      ImportIO.Add(hash, LiningThickness);
      ImportIO.Add(hash, ThresholdDepth);
      ImportIO.Add(hash, ThresholdThickness);
      ImportIO.Add(hash, TransomThickness);
      ImportIO.Add(hash, TransomOffset);
      ImportIO.Add(hash, LiningOffset);
      ImportIO.Add(hash, ThresholdOffset);
      ImportIO.Add(hash, CasingThickness);
      ImportIO.Add(hash, CasingDepth);
      ImportDeepComparison.AddDeepHash(hash, Database, ShapeAspectStyle, addOns);
      ImportIO.Add(hash, LiningToPanelOffsetX);
      ImportIO.Add(hash, LiningToPanelOffsetY);
      // Add-ons are found by this object's id; a null dictionary or a missing key gives a null
      // list, which is passed on to DeepHashExpressSet as is.
      List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns) ? foundAddOns : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
      return hash.Inverse;
    }
    /// <summary>
    /// References are compared through each side's own database, and the measurements are compared
    /// directly. The add-on sets are compared last, each looked up by its own object's id in its
    /// own dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var other = item as IfcDoorLiningProperties;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (LiningDepth != other.LiningDepth) return false;
      if (LiningThickness != other.LiningThickness) return false;
      if (ThresholdDepth != other.ThresholdDepth) return false;
      if (ThresholdThickness != other.ThresholdThickness) return false;
      if (TransomThickness != other.TransomThickness) return false;
      if (TransomOffset != other.TransomOffset) return false;
      if (LiningOffset != other.LiningOffset) return false;
      if (ThresholdOffset != other.ThresholdOffset) return false;
      if (CasingThickness != other.CasingThickness) return false;
      if (CasingDepth != other.CasingDepth) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ShapeAspectStyle, thisAddOns, other.Database, other.ShapeAspectStyle, itemAddOns)) return false;
      if (LiningToPanelOffsetX != other.LiningToPanelOffsetX) return false;
      if (LiningToPanelOffsetY != other.LiningToPanelOffsetY) return false;
      // Both lookups tolerate a null dictionary and a missing key by passing null to
      // DeepEqualsExpressSet, mirroring how DeepHash finds the add-on list.
      List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundThis) ? foundThis : null;
      List<IfcId> otherAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> foundOther) ? foundOther : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, otherAddOnIds, itemAddOns, true);
    }
  }
}
