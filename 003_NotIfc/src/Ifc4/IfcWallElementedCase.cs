/*
 * Models one wall entity that lives in an IfcDatabase. It can be spawned fresh, parsed from field
 * strings, written back as one text line, rebuilt with new geometry references, or copied into
 * another database. The public constructor derives a content hash from every field except GlobalId
 * and OwnerHistory and then calls AddToDatabase. The private constructor takes a ready hash and
 * skips registration, which lets SpawnDeepCopyTo build a lookup probe and register its real copy
 * on its own. Copying threads one old-to-new id map through all referenced entities. Equality
 * comes in three strengths: SameData, SameContent and DeepEquals, the last paired with DeepHash.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcWallElementedCase : IfcWall
  {
    public override IfcClassId ClassId() => IfcClassId.IfcWallElementedCase;

    /// <summary>
    /// Chains to the private constructor with a hash computed from Name through PredefinedType. Two
    /// instances that differ only in GlobalId or OwnerHistory therefore get the same content hash.
    /// </summary>
    public IfcWallElementedCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // Runs after the chained constructor has finished, so every field is set before the instance
      // is handed to AddToDatabase.
      AddToDatabase();
    }

    /// <summary>
    /// Takes the hash as given and does not call AddToDatabase. SpawnDeepCopyTo uses it for a probe
    /// built with a null database, and for the copy it registers itself.
    /// </summary>
    private IfcWallElementedCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
    {
    }

    /// <summary>
    /// Spawns a new unique realization of the entity. If another realization with same data exists, the database will ensure that a unique realization will be returned instead. Use NotIfc.ImportHelper for help adding conversions of names, etc and select reference type. Make sure references exist. Be aware of inverse references.
    /// </summary>
    public static IfcWallElementedCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
    {
      // A reused GlobalId throws before any new id is taken, so a failed Spawn leaves MaxIfcId as
      // it was.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception($"IfcWallElementedCase.Spawn : database already contains guid {globalId_1.IfcGuid}");

      // The new id is one above the database's current maximum; for example, a MaxIfcId of 41
      // gives the wall id 42.
      return new IfcWallElementedCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>
    /// Reads data[1] to data[8] in the order OwnerHistory, Name, Description, ObjectType,
    /// ObjectPlacement, Representation, Tag, PredefinedType; data[0] is not read, since the
    /// GlobalId comes in separately. Each field that fails to parse logs a warning, becomes a Null
    /// entry and clears success, but parsing carries on. The object is built in every case.
    /// </summary>
    public static (bool, IfcBase) TryWallElementedCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string s;
      bool success = true;
      // Missing trailing fields read as "$". For example, a list with Count 5 leaves indices 5 to
      // 8 as "$".
      s = 1 < data.Count ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        // The Null fallback keeps the entity buildable, so one bad field does not drop the whole
        // record.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 6 < data.Count ? data[6] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 7 < data.Count ? data[7] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 8 < data.Count ? data[8] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcWallTypeEnum> predefinedType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.WARNING, $"IfcWallElementedCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcWallTypeEnum> from {s}");
        // The enum field falls back to the NULL member paired with a Null entry state.
        predefinedType_9 = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL);
      }

      // Uses the public constructor, so the entity is hashed and registered under the given id
      // even when success is false.
      return (success, new IfcWallElementedCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    /// <summary>
    /// Writes the id, the IFCWALLELEMENTEDCASE keyword and the ten attributes in the same order the
    /// parser reads them. Name, Description, ObjectType and Tag go through SelectToIfcString with
    /// the Database; the other attributes go through ToIfcString.
    /// </summary>
    public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCWALLELEMENTEDCASE(" +
      $"{(global::ImportIO.ToIfcString(GlobalId))}," +
      $"{ImportIO.ToIfcString(OwnerHistory)}," +
      $"{ImportIO.SelectToIfcString(Name, Database)}," +
      $"{ImportIO.SelectToIfcString(Description, Database)}," +
      $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
      $"{ImportIO.ToIfcString(ObjectPlacement)}," +
      $"{ImportIO.ToIfcString(Representation)}," +
      $"{ImportIO.SelectToIfcString(Tag, Database)}," +
      $"{ImportIO.ToIfcString(PredefinedType)});";

    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // Keeps IfcId, GlobalId and the other fields, and swaps in the two geometry ids. A null id
      // becomes a Null entry and any other id a Value entry. Because this goes through the public
      // constructor, the result is hashed and passed to AddToDatabase under the existing IfcId.
      return new IfcWallElementedCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    }

    /// ENTITY IfcWallElementedCase ReferencedIfcIds
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The wall adds no references beyond those the base class reports.
      return base.ReferencedIfcIds();
    }

    /// ENTITY IfcWallElementedCase AddCopyTo
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each id reference is translated through map by IfcIdCopy. GlobalId and the PredefinedType
      // enum carry over unchanged.
      var tIfcId = IfcId.IfcIdCopy(map);
      var tOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var tName_3 = Name.IfcIdCopy(map);
      var tDescription_4 = Description.IfcIdCopy(map);
      var tObjectType_5 = ObjectType.IfcIdCopy(map);
      var tObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var tRepresentation_7 = Representation.IfcIdCopy(map);
      var tTag_8 = Tag.IfcIdCopy(map);

      // The constructor registers the copy in other itself; the method returns nothing.
      var x = new IfcWallElementedCase(other,
        tIfcId,
        GlobalId,
        tOwnerHistory_2,
        tName_3,
        tDescription_4,
        tObjectType_5,
        tObjectPlacement_6,
        tRepresentation_7,
        tTag_8,
        PredefinedType);
    }

    /// ENTITY IfcWallElementedCase SpawnDeepCopyTo
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // The map also serves as a visited set: an entity already copied is skipped, so a shared
      // source entity yields one target entity.
      if (!map.ContainsKey(IfcId))
      {
        // References are spawned first, so their target ids are known before the hash is computed
        // and the duplicate search runs.
        var newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source GlobalId unless the target already holds it; in that case a fresh guid
        // is spawned.
        var newGlobalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        // Hashes the translated references, so the value is comparable with hashes of entities
        // already in the target.
        var newcontentHash = ComputeContentHash(
          newName_3,
          newDescription_4,
          newObjectType_5,
          newObjectPlacement_6,
          newRepresentation_7,
          newTag_8,
          PredefinedType);

        // This probe has a null database and a Null id, and the private constructor does not
        // register it. It only serves as the key for ExistingIfcId.
        var found = target.ExistingIfcId(new IfcWallElementedCase(null, IfcId.Null, newGlobalId_1, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, PredefinedType, newcontentHash));
        if (found != null)
        {
          // Candidates are tried in ascending id order, so the lowest-id deep-equal match wins. A
          // match is only recorded in the map: no new entity is created and no add-ons are
          // spawned.
          foreach (var id in found.OrderBy(x => x.Id))
          {
            var t = (IfcWallElementedCase)target.GetObject(id);
            if (DeepEquals(thisAddOns, t, targetAddOns, false))
            {
              map.Add(IfcId, id);
              return;
            }
          }
        }
        // A new entity takes the target's maximum id plus one, and the hash computed above is
        // reused.
        var newIfcWallElementedCase = new IfcWallElementedCase(target,
          new IfcId(target.MaxIfcId() + 1),
          newGlobalId_1,
          newOwnerHistory_2,
          newName_3,
          newDescription_4,
          newObjectType_5,
          newObjectPlacement_6,
          newRepresentation_7,
          newTag_8,
          PredefinedType, newcontentHash);
        newIfcWallElementedCase.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so they can resolve this entity
        // through map.
        map.Add(IfcId, newIfcWallElementedCase.IfcId);
        // Add-on ids listed for this entity are looked up in the source Database; ids with no
        // object are skipped. Each remaining add-on is spawned into the target and hooked to the
        // new id.
        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
        {
          if (addOns != null)
            foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
            {
              item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcWallElementedCase.IfcId);
            }
        }
      }
    }

    /// ENTITY IfcWallElementedCase SpawnAddOnTo
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// ENTITY IfcWallElementedCase SameData
    public override bool SameData(IIfcBase item)
    {
      // Requires the same type, an equal GlobalId and an equal OwnerHistory, then defers to
      // SameContent for the remaining fields.
      if (item != null && (item is IfcWallElementedCase t && GlobalId == t.GlobalId))
      {
		if(OwnerHistory != t.OwnerHistory) return false;
        return SameContent(t);
      }
      return false;
    }

    /// ENTITY IfcWallElementedCase SameContent
    public override bool SameContent(IIfcBase item)
    {
      // Compares exactly the fields that ComputeContentHash covers, so items equal here also hash
      // alike.
      if (item != null && (item is IfcWallElementedCase t))
      {
		if(Name != t.Name) return false;
		if(Description != t.Description) return false;
		if(ObjectType != t.ObjectType) return false;
		if(ObjectPlacement != t.ObjectPlacement) return false;
		if(Representation != t.Representation) return false;
		if(Tag != t.Tag) return false;
        return PredefinedType == t.PredefinedType;
      }
      return false;
    }

    /// <summary>
    /// Feeds the six id entries, then the enum's state byte. The enum value byte is added only when
    /// the state is Value, so a non-Value entry contributes the same single byte whatever enum it
    /// stores.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
    {
      var hash = new Crc32();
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

    /// ENTITY IfcWallElementedCase AddOnTo
    public override IEnumerable<IfcId> AddOnTo()
    {
      // The wall never acts as an add-on to another entity.
      return Enumerable.Empty<IfcId>();
    }

    /// ENTITY IfcWallElementedCase DeepHash
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Covers the same fields as the content hash, but follows each reference through
      // AddDeepHash. It then folds in a hash of this entity's add-on list; that list is null when
      // addOns is null or has no entry for this id.
      var hash = new Crc32();
	  ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
	  ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
	  ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
	  ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
	  ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
	  ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

      return hash.Inverse;
    }

    /// ENTITY IfcWallElementedCase DeepEquals
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Checks the same fields in the same order as DeepHash, resolving each side in its own
      // database, and stops at the first mismatch.
      if (item == null) return false;
      if (!(item is IfcWallElementedCase t)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, t.Database, t.Representation, itemAddOns)) return false;
	  if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, t.Database, t.Tag, itemAddOns)) return false;
      // The enum holds no reference, so a direct comparison is enough.
      if (PredefinedType != t.PredefinedType) return false; //Enum
      // Each side looks up its own add-on list by its own id; a missing dictionary or entry gives
      // null before the set comparison.
      var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
      var tAddOns = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> l2) ? l2 : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, t.Database, tAddOns, itemAddOns, true)) return false;

      return true;
    }
  }
}
