/*
 * Models an IFC4 vibration isolator entity held in an IfcDatabase: it builds instances, parses
 * them from raw attribute strings, writes them back as an IFC line, and copies them between
 * databases. The public constructor hashes every attribute except GlobalId and OwnerHistory and
 * registers the object with AddToDatabase, while the private constructor takes a ready hash and
 * leaves registration to its caller. SpawnDeepCopyTo spawns referenced entities into the target
 * first, reuses an equal entity found by content hash and DeepEquals, and otherwise adds a new one
 * and replays its add-ons. SameData and SameContent compare stored ids, while DeepHash and
 * DeepEquals follow referenced entities through the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static ImportIO;

namespace NotIfc.Ifc4
{
  public sealed class IfcVibrationIsolator : IfcElementComponent
  {
    /// <summary>
    /// The only attribute added beyond the inherited element attributes; as an enum entry, not an
    /// id, it is never remapped during copies and is compared and hashed directly.
    /// </summary>
    readonly public Entry<IfcVibrationIsolatorTypeEnum> PredefinedType;
    override public IfcClassId ClassId() { return IfcClassId.IfcVibrationIsolator; }
    /// <summary>
    /// Standard constructor
    /// </summary>
    public IfcVibrationIsolator 
    (
      IfcDatabase database, IfcId id,
      global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9
    )
      : this
      (
        database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
        predefinedType_9,
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
      )
    { AddToDatabase(); }
    /// <summary>
    /// Constructor with pre-computed content hash
    /// </summary>
    IfcVibrationIsolator 
    (
      IfcDatabase database, IfcId id,
      global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9,
      uint contentHash
    )
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    /// <summary>
    /// Creates and registers a new isolator under the next free id, so if MaxIfcId() returns 41 the
    /// new entity gets id 42.
    /// </summary>
    public static IfcVibrationIsolator Spawn 
    (
      IfcDatabase db,
      global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9
    )
    {
      // Throws rather than create a second entity with a GlobalId already known to the database.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcVibrationIsolator.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcVibrationIsolator
      (
        db, new IfcId(db.MaxIfcId() + 1),
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
        predefinedType_9
      );
    }
    /// <summary>
    /// Expects data to hold the raw attribute strings with index 0 being the GlobalId, which the
    /// caller has already parsed into globalId_1. Each field that fails to parse is logged as an
    /// error and replaced by a null entry. The flag reports whether every field parsed, but the
    /// entity is built and registered in any case.
    /// </summary>
    public static (bool, IfcBase) TryVibrationIsolatorFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, List<string> data)
    {
      string s;
      bool all = true;
      // Missing trailing attributes default to the IFC unset marker, so a list of 4 items gives
      // "$" for indices 4 to 8.
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 8 ? data[8] : "$";
      // The enum field falls back to IfcVibrationIsolatorTypeEnum.NULL instead of IfcId.Null.
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9)) { all = false; Handle(Messages.Type.Error, "IfcVibrationIsolator " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcVibrationIsolatorTypeEnum> from " + s); predefinedType_9 = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL); }
      // The public constructor is used, so a partly failed parse still adds the object to the
      // database, and the caller must check the flag.
      return (all, new IfcVibrationIsolator(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    /// <summary>
    /// Name, Description, ObjectType and Tag are written with SelectToIfcString against Database,
    /// while the other attributes use their own ToIfcString.
    /// </summary>
    override public string ToString() { return IfcId.ToIfcString() + "= IFCVIBRATIONISOLATOR(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }

    /// <summary>
    /// Builds a replacement instance with the same database and IfcId and all other attributes
    /// unchanged. A null id turns into a DataEntry.Null entry, so passing IfcId.Null clears the
    /// placement or representation.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      return new IfcVibrationIsolator
      (
        Database, IfcId,
        GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType
      );
    }

    /// <summary>
    /// PredefinedType holds no id, so the inherited set of referenced ids is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Translates the id and every id-valued attribute through map with IfcIdCopy, while GlobalId
    /// and PredefinedType are kept as they are. The public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name = Name.IfcIdCopy(map);
      Entry<IfcId> description = Description.IfcIdCopy(map);
      Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
      Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> representation = Representation.IfcIdCopy(map);
      Entry<IfcId> tag = Tag.IfcIdCopy(map);
      new IfcVibrationIsolator
      (
        other, id,
        GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag,
        PredefinedType
      );
    }

    public override void SpawnDeepCopyTo
    (
      Dictionary<IfcId, IfcId> map,
      Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns
    )
    {
      // An entity already in map has been copied or matched, so it returns early, which stops
      // repeated work and duplicate entities.
      if (map.ContainsKey(IfcId))
        return;
      // Referenced entities are spawned first, so their target ids exist before the content hash
      // and the equality search are computed.
      Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The GlobalId is kept unless the target already uses it, in which case the target supplies
      // a fresh one.
      QGuid globalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
      // The hash is taken over remapped ids, so it can be compared with hashes of entities already
      // in the target.
      uint hash = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, PredefinedType);
      // The probe has no database and goes through the private constructor, so it is never
      // registered and only serves the lookup by content hash.
      var existingOnes = target.ExistingIfcId(new IfcVibrationIsolator(null, IfcId.Null, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hash));
      if (existingOnes != null)
      { // There are IfcElement with same content hash in target: see if they are really equal
        // With several equal candidates, the one with the lowest id is reused.
        IEnumerable<IfcId> sorted = existingOnes.OrderBy(x => x.Id); // We take the eldest one first
        foreach (IfcId existingId in sorted)
        {
          IfcVibrationIsolator existing = (IfcVibrationIsolator)target.GetObject(existingId);
          if (DeepEquals(thisAddOns, existing, targetAddOns, false))
          { // Found it !
            // Recording the match makes later references to this entity resolve to the existing
            // target object.
            map.Add(IfcId, existingId);
            return;
          }
        }
      }
      // We didn't find any equal
      IfcVibrationIsolator res = new IfcVibrationIsolator(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hash);
      // Needed because the private constructor does not register the object.
      res.AddToDatabase();
      // The map entry is written before add-ons are replayed, which passes them res.IfcId as the
      // hook.
      map.Add(IfcId, res.IfcId);
      // Add-on ids are resolved in the source Database, and ids that resolve to no object are
      // skipped.
      if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnList) && addOnList != null)
        foreach (IfcBase addOn in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
    }

    /// <summary>
    /// Does nothing, since this entity is never an add-on of another object, as AddOnTo also shows.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the checks of SameContent, so two entities differing only
    /// in those are same content but not same data.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcVibrationIsolator casted))
        return false;
      if (GlobalId != casted.GlobalId)
        return false;
      if (OwnerHistory != casted.OwnerHistory)
        return false;
      return SameContent(casted);
    }

    /// <summary>
    /// Compares attribute entries by value, so referenced entities count as equal only when their
    /// ids match, not when their contents match.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      if (!(item is IfcVibrationIsolator casted))
        return false;
      if (Name != casted.Name)
        return false;
      if (Description != casted.Description)
        return false;
      if (ObjectType != casted.ObjectType)
        return false;
      if (ObjectPlacement != casted.ObjectPlacement)
        return false;
      if (Representation != casted.Representation)
        return false;
      if (Tag != casted.Tag)
        return false;
      if (PredefinedType != casted.PredefinedType)
        return false;
      return true;
    }

    /// <summary>
    /// Excludes GlobalId and OwnerHistory, so copies differing only in identity or history share a
    /// hash. For the enum, the entry state byte is always added and the value byte only when a
    /// value is present, which keeps an unset entry distinct from any real value.
    /// </summary>
    static uint ComputeContentHash
    (
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcVibrationIsolatorTypeEnum> predefinedType_9
    )
    {
      var crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      crc32.Add(objectPlacement_6);
      crc32.Add(representation_7);
      crc32.Add(tag_8);
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc32.Add((byte)predefinedType_9.Value);
      return crc32.Inverse;
    }

    override public IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Like ComputeContentHash, but each referenced entity contributes its own deep hash instead of
    /// its id, and the hash of this entity's add-on set is added last. With no add-on list for this
    /// id, null is passed for the set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      crc32.AddDeepHash(Database, ObjectType, addOns);
      crc32.AddDeepHash(Database, ObjectPlacement, addOns);
      crc32.AddDeepHash(Database, Representation, addOns);
      crc32.AddDeepHash(Database, Tag, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte)PredefinedType.Value);
      List<IfcId> toHash;
      toHash = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
      crc32.Add(Database.DeepHashExpressSet(toHash, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash: referenced entities are compared through both databases, which may differ,
    /// and PredefinedType is compared directly. Add-on lists are looked up by each object's own id
    /// in its own dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcVibrationIsolator casted))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns))
        return false;
      if (!Database.DeepEquals(Representation, thisAddOns, casted.Database, casted.Representation, itemAddOns))
        return false;
      if (!Database.DeepEquals(Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns))
        return false;
      if (PredefinedType != casted.PredefinedType)
        return false;
      List<IfcId> toCompare, itemToCompare;
      toCompare = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
      itemToCompare = (itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out List<IfcId> b)) ? b : null;
      // The add-on sets must match as well, which stops an entity with different attached add-ons
      // from being reused during a deep copy.
      return Database.DeepEqualsExpressSet(toCompare, thisAddOns, casted.Database, itemToCompare, itemAddOns, true);
    } // DeepEquals

  }
}
