/*
 * Represents one electric generator entity held in an IfcDatabase. It is built in one of three
 * ways: directly, through Spawn with a fresh id, or by parsing a list of field strings. It can be
 * written back out as a single STEP-style line, copied into another database through an old-to-new
 * id map, or deep-copied so that an equal instance already in the target is reused. A content
 * hash, a deep hash and several equality checks let callers match instances. Every path that
 * builds or compares an instance handles the same fields in the same order: owner history, name,
 * description, object type, placement, representation, tag and predefined type.
 */
using NotIfc;
using Obtevia;
using System.Linq;

using System.Collections.Generic;
using System;

namespace NotIfc.Ifc4
{
  public sealed class IfcElectricGenerator : IfcEnergyConversionDevice
  {
    /// <summary>
    /// The only field this class adds to its base. It takes part in the content hash, the deep
    /// hash, both equality checks and the serialized line.
    /// </summary>
    public readonly Entry<IfcElectricGeneratorTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcElectricGenerator;

    /// <summary>
    /// Computes the content hash from every field except GlobalId and OwnerHistory, then calls
    /// AddToDatabase. Every other path that uses this overload therefore adds its result to the
    /// given database.
    /// </summary>
    public IfcElectricGenerator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not call AddToDatabase. SpawnDeepCopyTo uses it to build a
    /// detached probe instance and to add a new instance itself.
    /// </summary>
    private IfcElectricGenerator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      this.PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// The new id is one past the database's current maximum, so a maximum of 41 gives id 42. A
    /// guid already mapped in the database throws instead of creating a duplicate.
    /// </summary>
    public static IfcElectricGenerator Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9)
    {
      if (!db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        return new IfcElectricGenerator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      }
      else
      {
        throw new System.Exception("IfcElectricGenerator.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
    }

    /// <summary>
    /// Index 0 of data is not read; the global id arrives already parsed. Each failed field logs an
    /// error, falls back to a null entry and clears success, but parsing carries on so that every
    /// bad field is reported.
    /// </summary>
    public static (bool, IfcBase) TryElectricGeneratorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;

      // Missing trailing fields read as "$". For example, a list of 8 items leaves v8 as "$".
      string v1 = data.Count <= 1 ? "$" : data[1];
      if (!ImportIO.TryFromIfcString(v1, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v1);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v2 = data.Count <= 2 ? "$" : data[2];
      if (!ImportIO.TryFromIfcString(v2, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v2);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v3 = data.Count <= 3 ? "$" : data[3];
      if (!ImportIO.TryFromIfcString(v3, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v3);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v4 = data.Count <= 4 ? "$" : data[4];
      if (!ImportIO.TryFromIfcString(v4, out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v4);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v5 = data.Count <= 5 ? "$" : data[5];
      if (!ImportIO.TryFromIfcString(v5, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v5);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v6 = data.Count <= 6 ? "$" : data[6];
      if (!ImportIO.TryFromIfcString(v6, out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v6);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v7 = data.Count <= 7 ? "$" : data[7];
      if (!ImportIO.TryFromIfcString(v7, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + v7);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string v8 = data.Count <= 8 ? "$" : data[8];
      if (!ImportIO.TryFromIfcString(v8, out Entry<IfcElectricGeneratorTypeEnum> predefinedType_9))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcElectricGeneratorTypeEnum> from " + v8);
        // The enum fallback uses the NULL member, where the other fields use IfcId.Null.
        predefinedType_9 = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL);
      }

      // An instance is built and added even when success is false, so callers must check the flag.
      return (success, new IfcElectricGenerator(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
      // database, while the other references use plain ToIfcString. The argument order matches the
      // index order that the parser reads.
      return $"{IfcId.ToIfcString()}= IFCELECTRICGENERATOR({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
    }
    /// <summary>
    /// Returns a new object with the same IfcId instead of changing this one, whose fields are
    /// readonly. A null id is stored as a Null entry; any other id is stored as a Value entry.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      return new IfcElectricGenerator(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), this.Tag, this.PredefinedType);
    }
    /// <summary>
    /// PredefinedType is an enum, so it adds no references beyond the base ones.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() =>  base.ReferencedIfcIds();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The references are remapped through map. GlobalId and PredefinedType are carried over as
      // they are.
      IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> newOwnerHistory = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
      Entry<IfcId> newName = ImportExtensions.IfcIdCopy(this.Name, map);
      Entry<IfcId> newDescription = ImportExtensions.IfcIdCopy(this.Description, map);
      Entry<IfcId> newObjectType = ImportExtensions.IfcIdCopy(this.ObjectType, map);
      Entry<IfcId> newObjectPlacement = ImportExtensions.IfcIdCopy(this.ObjectPlacement, map);
      Entry<IfcId> newRepresentation = ImportExtensions.IfcIdCopy(this.Representation, map);
      Entry<IfcId> newTag = ImportExtensions.IfcIdCopy(this.Tag, map);
      // Building through the public constructor is what adds the copy to the other database.
      var res = new IfcElectricGenerator(other, ifcId, this.GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, this.PredefinedType);

    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An entity already in map has been copied before, so it is skipped rather than duplicated.
      if (!map.ContainsKey(this.IfcId))
      {
	      // Referenced entities are spawned first so that their target ids are known before the
	      // hash and the match lookup.
	      Entry<IfcId> newOwnerHistory = ImportExtensions.IfcIdSpawn(this.OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newName = ImportExtensions.IfcIdSpawn(this.Name, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newDescription = ImportExtensions.IfcIdSpawn(this.Description, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newObjectType = ImportExtensions.IfcIdSpawn(this.ObjectType, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newObjectPlacement = ImportExtensions.IfcIdSpawn(this.ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newRepresentation = ImportExtensions.IfcIdSpawn(this.Representation, Database, thisAddOns, target, targetAddOns, map);
	      Entry<IfcId> newTag = ImportExtensions.IfcIdSpawn(this.Tag, Database, thisAddOns, target, targetAddOns, map);
        // A guid that already exists in the target gets a fresh one, so the copy cannot collide
        // with it.
        bool rebuildGlobalId = target.GetIfcIdForGuid(this.GlobalId).HasValue;
        QGuid newGlobalId = rebuildGlobalId ? target.SpawnGuid() : this.GlobalId;
        // The hash leaves out GlobalId and OwnerHistory, so an existing target instance can match
        // even when its guid differs.
        uint newContentHash = ComputeContentHash(newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, this.PredefinedType);

        // The probe has a null database and is never added. It only serves as a key for finding
        // candidates whose content hash matches.
        var existingIfcId = target.ExistingIfcId(new IfcElectricGenerator(null, IfcId.Null, newGlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, this.PredefinedType, newContentHash));
        if (existingIfcId != null)
        {
          // Candidates are tried in ascending id order, so the lowest deep-equal id wins.
          foreach (var id in existingIfcId.OrderBy(x => x.Id))
          {
            var oldInstance = (IfcElectricGenerator)target.GetObject(id);
            // A deep match maps this entity to the existing one and returns without creating or
            // adding anything.
            if (DeepEquals(thisAddOns, oldInstance, targetAddOns, false))
            {
              map.Add(this.IfcId, id);
              return;
            }
          }
        }

        // The new id is one past the target's maximum. This constructor does not add the instance,
        // hence the explicit call on the next line.
        IfcElectricGenerator newInstance = new IfcElectricGenerator(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, this.PredefinedType, newContentHash);
	      newInstance.AddToDatabase();
        // The mapping is recorded before add-ons are spawned, so they can already resolve this
        // entity through map.
        map.Add(this.IfcId, newInstance.IfcId);
        // Add-ons listed for this entity in the source are spawned onto the new instance. Ids that
        // GetObject resolves to null are skipped.
        if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIfcIds) && addOnIfcIds != null)
        {
          foreach(var ifcBase in addOnIfcIds.Select(id => this.Database.GetObject(id)).Where(x => x != null))
          {
            ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
          }
        }
      }
    }

    /// <summary>
    /// When copied as an add-on, this type does nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {

    }

    /// <summary>
    /// Extends SameContent by also requiring equal GlobalId and OwnerHistory.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcElectricGenerator c)
      {
        if (this.GlobalId == c.GlobalId && this.OwnerHistory == c.OwnerHistory)
        {
          return this.SameContent(c);
        }
      }

      return false;
    }

    /// <summary>
    /// Compares the same fields that feed the content hash, using ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcElectricGenerator c)
      {
        if (this.Name == c.Name && this.Description == c.Description && this.ObjectType == c.ObjectType && this.ObjectPlacement == c.ObjectPlacement && this.Representation == c.Representation && this.Tag == c.Tag && this.PredefinedType == c.PredefinedType)
        {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// PredefinedType adds its Data tag, and adds its enum byte only when Data is Value. Two
    /// entries with non-Value tags therefore hash the same whatever Value they hold.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9)
    {
      var crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);

      return crc.Inverse;
    }

    /// <summary>
    /// This type is attached to no other entity as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike ComputeContentHash, which uses the reference entries, the referenced entities are
    /// hashed by AddDeepHash through the database, and this entity's add-on set is folded in as
    /// well.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      crc.AddDeepHash(this.Database, this.Name, addOns);
      crc.AddDeepHash(this.Database, this.Description, addOns);
      crc.AddDeepHash(this.Database, this.ObjectType, addOns);
      crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
      crc.AddDeepHash(this.Database, this.Representation, addOns);
      crc.AddDeepHash(this.Database, this.Tag, addOns);

      crc.Add((byte)this.PredefinedType.Data);
      if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
      List<IfcId> ours;
      // TryGetValue fills ours on success. The empty branch keeps that value, and a missing or
      // null dictionary passes null on to DeepHashExpressSet.
      if (addOns != null && addOns.TryGetValue(this.IfcId, out ours))
      {

      }
      else
      {
        ours = null;
      }
      crc.Add(this.Database.DeepHashExpressSet(ours, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Checks fail fast in field order. References are compared through each side's own database,
    /// PredefinedType is compared directly, and then the two add-on sets are compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcElectricGenerator c)) return false;
      if (!this.Database.DeepEquals(this.Name, thisAddOns, c.Database, c.Name, itemAddOns)){ return false;}
      if (!this.Database.DeepEquals(this.Description, thisAddOns, c.Database, c.Description, itemAddOns)){ return false;}
      if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns)){ return false;}
      if (!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns)){ return false;}
      if (!this.Database.DeepEquals(this.Representation, thisAddOns, c.Database, c.Representation, itemAddOns)){ return false;}
      if (!this.Database.DeepEquals(this.Tag, thisAddOns, c.Database, c.Tag, itemAddOns)){ return false;}
      if (this.PredefinedType != c.PredefinedType){ return false;}
      List<IfcId> ours;
      // Each side's add-on list is looked up under its own IfcId, with null when it is absent.
      if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out ours)){}else{ours = null;}
      List<IfcId> theirs;
      if (itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out theirs)){}else{theirs = null;}
      if (!this.Database.DeepEqualsExpressSet(ours, thisAddOns, c.Database, theirs, itemAddOns, true)) return false;

      return true;
    }

  }
}
