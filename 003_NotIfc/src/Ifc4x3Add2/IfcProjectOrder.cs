/*
 * Represents one project-order entity inside an IfcDatabase: reading it from a STEP attribute
 * list, creating new instances with a fresh id, writing it back as STEP text, copying it into
 * another database with remapped ids, and comparing instances shallowly or deeply. It stores
 * PredefinedType, Status and LongDescription itself and passes the other attributes to its base
 * class. The public constructor hashes the seven content attributes and then adds the object to
 * its database, so parsing, Spawn and copying all register their result. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same attributes in the same order, and
 * none of them uses GlobalId or OwnerHistory.
 */
using static NotIfc.ImportDeepComparison;
using static ImportIO;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcProjectOrder
   : IfcControl
  {
    /// <summary>
    /// An enum entry, not a reference: it is copied unchanged, hashed by its data state and value,
    /// and compared directly rather than through the database.
    /// </summary>
    public readonly Entry<IfcProjectOrderTypeEnum> PredefinedType;
    /// <summary>
    /// Status and LongDescription are references, so they are remapped on copy and reported by
    /// ReferencedIfcIds when set.
    /// </summary>
    public readonly Entry<IfcId> Status;
    public readonly Entry<IfcId> LongDescription;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcProjectOrder;
    }

    /// <summary>
    /// Chains through the private overload so the content hash can be computed from the arguments
    /// before construction. AddToDatabase runs only after the three own fields are assigned.
    /// </summary>
    public IfcProjectOrder(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcProjectOrderTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9))
    {
      AddToDatabase();
    }

    /// <summary>
    /// The base class takes the inherited attributes and the hash; this overload stores the three
    /// own fields and does not add the object to the database.
    /// </summary>
    private IfcProjectOrder(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcProjectOrderTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
    {
      PredefinedType = predefinedType_7;
      Status = status_8;
      LongDescription = longDescription_9;
    }
    /// <summary>
    /// Creates a new instance with id MaxIfcId() + 1; for example, a maximum of 41 gives id 42.
    /// Throws if the GUID is already in the database, which keeps GUIDs unique there.
    /// </summary>
    public static IfcProjectOrder Spawn(IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> identification_6,
      Entry<IfcProjectOrderTypeEnum> predefinedType_7,
      Entry<IfcId> status_8,
      Entry<IfcId> longDescription_9)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcProjectOrder.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcProjectOrder(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
    }

    /// <summary>
    /// Builds an instance from the split attributes of one STEP line. Index 0 is skipped because
    /// the GlobalId arrives already parsed, and a missing index is read as "$", the STEP marker for
    /// an unset value. Each failed field clears ok, logs a warning and falls back to a Null entry.
    /// The object is still built and added to the database, so the flag is the only sign of bad
    /// input.
    /// </summary>
    public static (bool, IfcBase) TryProjectOrderFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool ok = true;
      string str = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(str, out name_3)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(str, out description_4)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(str, out objectType_5)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> identification_6;
      if (!ImportIO.TryFromIfcString(str, out identification_6)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 6 < data.Count ? data[6] : "$";
      Entry<IfcProjectOrderTypeEnum> predefinedType_7;
      // An enum that fails to parse falls back to the NULL member with a Null data state.
      if (!ImportIO.TryFromIfcString(str, out predefinedType_7)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProjectOrderTypeEnum> from " + str); predefinedType_7 = new Entry<IfcProjectOrderTypeEnum>(DataEntry.Null, IfcProjectOrderTypeEnum.NULL); }
      str = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> status_8;
      if (!ImportIO.TryFromIfcString(str, out status_8)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); status_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      str = 8 < data.Count ? data[8] : "$";
      Entry<IfcId> longDescription_9;
      if (!ImportIO.TryFromIfcString(str, out longDescription_9)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcProjectOrder " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); longDescription_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      return (ok, new IfcProjectOrder(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9));
    }

    public override string ToString()
    {
      // The attribute order matches the parse indices 1 to 8, so the written line can be read
      // back. PredefinedType and OwnerHistory are written from their own values, and the other
      // attributes go through SelectToIfcString with the database.
      return IfcId.ToIfcString() + "= IFCPROJECTORDER("
       + GlobalId.ToIfcString() + ","
       + OwnerHistory.ToIfcString() + ","
       + Name.SelectToIfcString(Database) + ","
       + Description.SelectToIfcString(Database) + ","
       + ObjectType.SelectToIfcString(Database) + ","
       + Identification.SelectToIfcString(Database) + ","
       + PredefinedType.ToIfcString() + ","
       + Status.SelectToIfcString(Database) + ","
       + LongDescription.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// Yields the base-class references first, then Status and LongDescription only when they hold
    /// a value with a non-null id. For example, a set Status with an unset LongDescription adds
    /// just the Status id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId e in base.ReferencedIfcIds())
        yield return e;
      if (Status.Data == DataEntry.Value)
      {
        IfcId s = Status.Value;
        if (!s.IsNull)
          yield return Status.Value;
      }
      if (LongDescription.Data == DataEntry.Value)
      {
        IfcId l = LongDescription.Value;
        if (!l.IsNull)
          yield return LongDescription.Value;
      }
    }

    /// <summary>
    /// Translates the object's own id and each reference through map, so referenced objects must
    /// already be mapped. GlobalId is kept unchanged, and the public constructor adds the copy to
    /// other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
      Entry<IfcId> identification_6 = Identification.IfcIdCopy(map);
      // An enum holds no id, so it is taken over without mapping.
      Entry<IfcProjectOrderTypeEnum> predefinedType_7 = PredefinedType;
      Entry<IfcId> status_8 = Status.IfcIdCopy(map);
      Entry<IfcId> longDescription_9 = LongDescription.IfcIdCopy(map);
      new IfcProjectOrder(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
    }

    /// <summary>
    /// Full identity check: the type, GlobalId and OwnerHistory must match before the content
    /// comparison runs.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item is IfcProjectOrder t)
        if (GlobalId == t.GlobalId)
          if (OwnerHistory == t.OwnerHistory)
            return SameContent(t);
      return false;
    }

    /// <summary>
    /// Compares exactly the attributes that ComputeContentHash hashes, so objects that compare
    /// equal here always share a content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcProjectOrder t)
        if (Name == t.Name)
          if (Description == t.Description)
            if (ObjectType == t.ObjectType)
              if (Identification == t.Identification)
                if (PredefinedType == t.PredefinedType)
                  if (Status == t.Status)
                    if (LongDescription == t.LongDescription)
                      return true;
      return false;
    }

    /// <summary>
    /// PredefinedType contributes its data-state byte, then its value byte only when it holds a
    /// value. An unset entry therefore adds a single byte, and whatever sits in its Value field
    /// cannot change the hash. The order of the Add calls fixes the resulting number.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcProjectOrderTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3); crc.Add(description_4); crc.Add(objectType_5); crc.Add(identification_6);
      crc.Add((byte)predefinedType_7.Data);
      if (predefinedType_7.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_7.Value);
      crc.Add(status_8); crc.Add(longDescription_9);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Combines the deep hashes of the reference attributes, each resolved through Database and
    /// addOns, with a hash of the add-on list filed under this object's id. The list is null when
    /// addOns is null or has no entry for this id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, Identification, addOns);
      // The enum has nothing to resolve, so it is hashed the same way as in ComputeContentHash to
      // keep both hashes consistent.
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      crc.AddDeepHash(Database, Status, addOns);
      crc.AddDeepHash(Database, LongDescription, addOns);
      List<IfcId> internalAddOns = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> r) ? r : null;
      crc.Add(Database.DeepHashExpressSet(internalAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Mirrors DeepHash attribute by attribute. Each reference is resolved in its own database with
    /// its own add-on map, so objects in two different databases can compare equal even though
    /// their ids differ.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null)
        return false;
      IfcProjectOrder other = item as IfcProjectOrder;
      if (other is null)
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
        return false;
      if (!Database.DeepEquals(Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
        return false;
      // The enum is compared with plain entry inequality, because it has no reference to resolve
      // in either database.
      if (PredefinedType != other.PredefinedType)
        return false;
      if (!Database.DeepEquals(Status, thisAddOns, other.Database, other.Status, itemAddOns))
        return false;
      if (!Database.DeepEquals(LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns))
        return false;
      // Finally, the add-on lists filed under each object's id are compared as sets, and a missing
      // entry counts as a null list.
      List<IfcId> thisInternalAddOns = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisR) ? thisR : null;
      List<IfcId> itemInternalAddOns = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemR) ? itemR : null;
      return Database.DeepEqualsExpressSet(thisInternalAddOns, thisAddOns, other.Database, itemInternalAddOns, itemAddOns, true);
    }
  }
}
