/*
 * Holds one entity record in an IfcDatabase as nine Entry attributes: eight go to the base
 * constructor and PredefinedType is declared here. Spawn, the string parser and AddCopyTo all end
 * in the public constructor. It computes a CRC32 content hash of every attribute except GlobalId
 * and OwnerHistory and then registers the record. ToString writes the attributes in the order the
 * parser reads data[1] to data[8]. SameData and SameContent compare stored values, while DeepHash
 * and DeepEquals resolve references through the database and an add-on map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcElectricFlowTreatmentDevice : IfcFlowTreatmentDevice
  {
    /// <summary>
    /// The one attribute added at this level. It is an enum, so no id mapping or reference lookup
    /// applies to it.
    /// </summary>
    public readonly Entry<IfcElectricFlowTreatmentDeviceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcElectricFlowTreatmentDevice;
    /// <summary>
    /// Chains to the private constructor with a hash of Name through PredefinedType, then registers
    /// the record in database. Every path that creates a record relies on this registration side
    /// effect.
    /// </summary>
    public IfcElectricFlowTreatmentDevice(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_9)
      : this(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9,
        ComputeContentHash(
          name_3,
          description_4,
          objectType_5,
          objectPlacement_6,
          representation_7,
          tag_8,
          predefinedType_9))
    {
      // Runs after PredefinedType is assigned in the chained constructor, so the record handed to
      // the database is complete.
      AddToDatabase();
    }

    /// <summary>
    /// Sets PredefinedType and passes the rest, together with the precomputed hash, to the base
    /// constructor; it does not register the record.
    /// </summary>
    private IfcElectricFlowTreatmentDevice(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_9,
      uint contentHash)
      : base(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        contentHash)
    {
      PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Refuses a GlobalId the database already holds. Otherwise it assigns the next id after
    /// MaxIfcId(), so a database whose highest id is 7 gives the new record id 8.
    /// </summary>
    public static IfcElectricFlowTreatmentDevice Spawn(
      IfcDatabase db,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_9)
    {
      // Throws before construction, so a duplicate GlobalId leaves the database unchanged by this
      // call.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcElectricFlowTreatmentDevice.Spawn : database already contains guid "
          + globalId_1.IfcGuid);

      return new IfcElectricFlowTreatmentDevice(
        db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9);
    }

    /// <summary>
    /// Parses data[1] through data[8] into OwnerHistory through PredefinedType; the caller supplies
    /// id and GlobalId. Each field that fails logs an error naming this entity and id, clears valid
    /// and falls back to a Null entry. The record is still built and added to database, so the flag
    /// is the only signal of a partial parse.
    /// </summary>
    public static (bool, IfcBase) TryElectricFlowTreatmentDeviceFromIfcString(
      IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var valid = true;
      // Missing trailing fields read as "$". With seven items, data[7] and data[8] do not exist,
      // so Tag and PredefinedType are parsed from "$".
      var num1 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(num1, out ownerHistory_2))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num1);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num2 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(num2, out name_3))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num2);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num3 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(num3, out description_4))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num3);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num4 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(num4, out objectType_5))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num4);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num5 = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(num5, out objectPlacement_6))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num5);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num6 = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(num6, out representation_7))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num6);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num7 = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(num7, out tag_8))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + num7);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      var num8 = 8 < data.Count ? data[8] : "$";
      Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_9;
      if (!ImportIO.TryFromIfcString(num8, out predefinedType_9))
      {
        valid = false;
        Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDevice "
          + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricFlowTreatmentDeviceTypeEnum> from "
          + num8);
        // The enum fallback is a Null tag with the NULL member, which hashes as a single tag byte.
        predefinedType_9 = new Entry<IfcElectricFlowTreatmentDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowTreatmentDeviceTypeEnum.NULL);
      }

      // Built through the public constructor, so it is registered in database even when valid is
      // false.
      return (valid, new IfcElectricFlowTreatmentDevice(
        database,
        id,
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        predefinedType_9));
    }

    /// <summary>
    /// Emits the id, the uppercase entity keyword and the nine attributes in parse order. Name,
    /// Description, ObjectType and Tag are written with SelectToIfcString, which is also given
    /// Database. ObjectPlacement, Representation, OwnerHistory and PredefinedType use ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICFLOWTREATMENTDEVICE("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + ImportIO.ToIfcString(OwnerHistory) + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
        + ImportIO.ToIfcString(ObjectPlacement) + ","
        + ImportIO.ToIfcString(Representation) + ","
        + ImportIO.SelectToIfcString(Tag, Database) + ","
        + ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Reports only the base class's ids; PredefinedType is an enum and contributes none.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Maps this record's id and each reference through map, keeps GlobalId and PredefinedType
    /// unchanged, and builds the copy in other. Construction registers the copy there, so the new
    /// object is not stored.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      new IfcElectricFlowTreatmentDevice(
        other,
        ifcId,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8,
        PredefinedType);
    }

    /// <summary>
    /// A different type returns false. Then GlobalId and OwnerHistory must match, followed by every
    /// attribute SameContent checks.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (!(item is IfcElectricFlowTreatmentDevice ifcElectricFlowTreatmentDevice))
        return false;
      if (GlobalId != ifcElectricFlowTreatmentDevice.GlobalId)
        return false;
      return OwnerHistory == ifcElectricFlowTreatmentDevice.OwnerHistory && SameContent(ifcElectricFlowTreatmentDevice);
    }

    /// <summary>
    /// Checks Name through PredefinedType, the attributes that feed ComputeContentHash, stopping at
    /// the first mismatch. All of them are single entries compared with the equality operators.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (!(item is IfcElectricFlowTreatmentDevice ifcElectricFlowTreatmentDevice))
        return false;
      if (Name != ifcElectricFlowTreatmentDevice.Name)
        return false;
      if (Description != ifcElectricFlowTreatmentDevice.Description)
        return false;
      if (ObjectType != ifcElectricFlowTreatmentDevice.ObjectType)
        return false;
      if (ObjectPlacement != ifcElectricFlowTreatmentDevice.ObjectPlacement)
        return false;
      if (Representation != ifcElectricFlowTreatmentDevice.Representation)
        return false;
      if (Tag != ifcElectricFlowTreatmentDevice.Tag)
        return false;
      return PredefinedType == ifcElectricFlowTreatmentDevice.PredefinedType;
    }

    /// <summary>
    /// Adds the six references and the enum to a CRC32 and returns its Inverse. GlobalId and
    /// OwnerHistory are left out, so records that differ only there share a content hash.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> objectType_5,
      Entry<IfcId> objectPlacement_6,
      Entry<IfcId> representation_7,
      Entry<IfcId> tag_8,
      Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_9)
    {
      var crc32 = new Crc32();
      ImportIO.Add(crc32, name_3);
      ImportIO.Add(crc32, description_4);
      ImportIO.Add(crc32, objectType_5);
      ImportIO.Add(crc32, objectPlacement_6);
      ImportIO.Add(crc32, representation_7);
      ImportIO.Add(crc32, tag_8);
      // The Data tag byte always goes in; the enum byte is added only when the tag is Value. A
      // Null entry thus contributes one byte and a set entry two.
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value)
        crc32.Add((byte)predefinedType_9.Value);
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns no entities for this record to attach to.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Mirrors ComputeContentHash, but each reference is passed to ImportDeepComparison with
    /// Database and addOns rather than added by id. It then folds in the hash of the add-ons listed
    /// for this record's IfcId, or of null when addOns is null or has no such entry.
    /// </summary>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns,
      bool callAsAddOn)
    {
      var crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage) Database, Tag, addOns);
      crc32.Add((byte) PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc32.Add((byte) PredefinedType.Value);
      var itemAdds = new List<IfcId>();
      var fromAddOns = addOns == null
                       || !addOns.TryGetValue(IfcId, out itemAdds)
                       ? null
                       : itemAdds;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, fromAddOns, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>
    /// Returns false for null or another type. It then compares each reference across both
    /// databases, each side with its own add-on map, checks PredefinedType, and finally compares
    /// the add-on lists of the two records.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!(item is IfcElectricFlowTreatmentDevice ifcElectricFlowTreatmentDevice))
        return false;

      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.ObjectType, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.ObjectPlacement, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.Representation, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)ifcElectricFlowTreatmentDevice.Database, ifcElectricFlowTreatmentDevice.Tag, itemAddOns))
        return false;
      // PredefinedType carries no reference, so direct equality is enough.
      if (PredefinedType != ifcElectricFlowTreatmentDevice.PredefinedType)
        return false;

      var itemAdds = new List<IfcId>();
      var fromAddOns = thisAddOns == null
                       || !thisAddOns.TryGetValue(IfcId, out itemAdds)
                         ? null
                         : itemAdds;
      // The other record's add-ons are fetched from itemAddOns under that record's IfcId; they
      // stay null when that map is null or lacks the entry.
      var itemAdds2 = new List<IfcId>();
      var fromAddOns2 = itemAddOns == null
                        || !itemAddOns.TryGetValue(ifcElectricFlowTreatmentDevice.IfcId, out itemAdds2)
                          ? null
                          : itemAdds2;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, fromAddOns, thisAddOns, ifcElectricFlowTreatmentDevice.Database, fromAddOns2, itemAddOns, true);
    }
  }
}
