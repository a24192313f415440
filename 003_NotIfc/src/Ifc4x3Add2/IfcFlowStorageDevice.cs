/*
 * Represents one flow-storage-device entity stored in an IfcDatabase. Building through the public
 * constructor hashes six attributes with CRC32 and registers the object. Spawn allocates the next
 * id after refusing a guid the database already has, and the string factory turns parsed STEP
 * fields back into an instance. ToString serializes to a STEP line, and AddCopyTo rebuilds the
 * entity in another database via an id map. The content hash, SameContent, DeepHash and DeepEquals
 * all walk Name, Description, ObjectType, ObjectPlacement, Representation and Tag in that order,
 * while GlobalId and OwnerHistory are compared only in SameData.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Declares no attributes; all values travel up to IfcDistributionFlowElement, and this class
  /// provides the class id and the per-class parse, write, copy, hash and compare logic.
  /// </summary>
  public class IfcFlowStorageDevice : IfcDistributionFlowElement
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcFlowStorageDevice;
    }

    /// <summary>
    /// The hash over name through tag is computed before the protected constructor runs.
    /// Registration through AddToDatabase happens in the body, after all base constructors have
    /// completed. GlobalId and OwnerHistory play no part in the hash.
    /// </summary>
    public IfcFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) { AddToDatabase(); }
    /// <summary>
    /// Accepts a precomputed hash and leaves out AddToDatabase, so this path alone does not
    /// register the object.
    /// </summary>
    protected IfcFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    public static IfcFlowStorageDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      // Throws when the guid is already in db, before any id is taken.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFlowStorageDevice.Spawn : database already contains guid " + globalId_1.IfcGuid + "");
      // Uses one more than the highest existing id. For example, with MaxIfcId 99 the new entity
      // gets id 100, and the public constructor adds it to db.
      return new IfcFlowStorageDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// The GlobalId at index 0 has already been decoded into globalId_1, so only indices 1 to 7 are
    /// parsed here. Any field that cannot be parsed is logged at INFO, set to a null entry and
    /// turns success false. The entity is built and registered regardless, so the returned flag is
    /// the only sign of trouble.
    /// </summary>
    public static (bool, IfcBase) TryFlowStorageDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string s;

      // Missing trailing fields default to "$", the STEP unset marker. With data.Count of 3, every
      // field from description onward reads "$".
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        // The null substitute keeps the remaining fields and the construction going after one bad
        // field.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
      {
        success = false;
        Messages.Handle(Messages.Type.INFO, "IfcFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s + "");
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      return (success, new IfcFlowStorageDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }

    public override string ToString()
    {
      // Emits the attributes in schema order. Name, Description, ObjectType and Tag are written
      // via SelectToIfcString with the database, and OwnerHistory, ObjectPlacement and
      // Representation via plain ToIfcString.
      return "" + IfcId.ToIfcString() + "= IFCFLOWSTORAGEDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ObjectType.SelectToIfcString(Database) + ","
        + ObjectPlacement.ToIfcString() + ","
        + Representation.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// No own attributes, so this returns whatever the base reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Every id, the entity's own and each reference, is mapped through map, but GlobalId is copied
    /// as is. The public constructor registers the result in other, so nothing needs to be
    /// returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId tId = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> tOwnerHistory = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> tName = Name.IfcIdCopy(map);
      Entry<IfcId> tDescription = Description.IfcIdCopy(map);
      Entry<IfcId> tObjectType = ObjectType.IfcIdCopy(map);
      Entry<IfcId> tObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      Entry<IfcId> tRepresentation = Representation.IfcIdCopy(map);
      Entry<IfcId> tTag = Tag.IfcIdCopy(map);
      new IfcFlowStorageDevice(other, tId, GlobalId, tOwnerHistory, tName, tDescription, tObjectType, tObjectPlacement, tRepresentation, tTag);
    }

    /// <summary>
    /// Strict equality: GlobalId and OwnerHistory must match before SameContent is consulted.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcFlowStorageDevice typed)) return false;
      if (GlobalId != typed.GlobalId) return false;
      if (OwnerHistory != typed.OwnerHistory) return false;
      return SameContent(typed);
    }

    /// <summary>
    /// Checks only the six hashed attributes, so entities with different guids or owner histories
    /// may still compare equal here.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcFlowStorageDevice typed)) return false;
      // Rules out subclasses that passed the type test but report another ClassId.
      if (IfcClassId.IfcFlowStorageDevice != typed.ClassId()) return false;
      if (Name != typed.Name) return false;
      if (Description != typed.Description) return false;
      if (ObjectType != typed.ObjectType) return false;
      if (ObjectPlacement != typed.ObjectPlacement) return false;
      if (Representation != typed.Representation) return false;
      if (Tag != typed.Tag) return false;
      return true;
    }

    /// <summary>
    /// CRC32 over the six entries in schema order, returning Inverse. The Add order must match
    /// across calls for hashes to stay comparable.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
      Crc32 s = new Crc32();
      s.Add(name_3);
      s.Add(description_4);
      s.Add(objectType_5);
      s.Add(objectPlacement_6);
      s.Add(representation_7);
      s.Add(tag_8);
      return s.Inverse;
    }

    /// <summary>
    /// This entity is never registered as an add-on to another id.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Deep hash following references: each attribute is hashed through AddDeepHash with this
    /// database and addOns, in DeepEquals order. The add-on ids stored under this entity's id are
    /// then hashed via DeepHashExpressSet.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 s = new Crc32();
      s.AddDeepHash(Database, Name, addOns);
      s.AddDeepHash(Database, Description, addOns);
      s.AddDeepHash(Database, ObjectType, addOns);
      s.AddDeepHash(Database, ObjectPlacement, addOns);
      s.AddDeepHash(Database, Representation, addOns);
      s.AddDeepHash(Database, Tag, addOns);
      List<IfcId> tFound;
      // If addOns is null or has no list for this id, null goes to DeepHashExpressSet.
      List<IfcId> tThis = addOns != null && addOns.TryGetValue(IfcId, out tFound) ? tFound : null;
      s.Add(Database.DeepHashExpressSet(tThis, addOns, true));
      return s.Inverse;
    }

    /// <summary>
    /// Compares two entities attribute by attribute through their referenced entities, each
    /// resolved in its own database, then compares both add-on lists with DeepEqualsExpressSet.
    /// Returns false at the first difference.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcFlowStorageDevice typed)) return false;
      if (IfcClassId.IfcFlowStorageDevice != typed.ClassId()) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) return false;
      List<IfcId> tFound;
      List<IfcId> tThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out tFound) ? tFound : null;
      // The other entity's add-ons are looked up by its own id in its own map, since ids need not
      // agree between databases.
      List<IfcId> tItem = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> tFoundItem) ? tFoundItem : null;
      if (!Database.DeepEqualsExpressSet(tThis, thisAddOns, typed.Database, tItem, itemAddOns, true)) return false;
      return true;
    }
  }
}
